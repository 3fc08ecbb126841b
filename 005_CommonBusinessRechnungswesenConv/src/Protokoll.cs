using System;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv
{
    /// <summary>
    /// Protokoll der Konvertierung: jeder Eintrag geht mit Quelle und Schweregrad auf die Konsole,
    /// wie die übrigen Meldungen dieses Ordners.
    /// </summary>
    public static class Protokoll
    {
        public static void LogEintrag(string quelle, string text, Schweregrad schweregrad)
        {
            Console.WriteLine("{0} [{1}] {2}: {3}", DateTime.Now, schweregrad, quelle, text);
        }
    }
}
