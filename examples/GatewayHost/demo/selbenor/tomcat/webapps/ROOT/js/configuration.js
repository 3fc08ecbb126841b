// Wird beim Start des Dienstes mit der Adresse der Anwendung ueberschrieben.
var configuration = {};
