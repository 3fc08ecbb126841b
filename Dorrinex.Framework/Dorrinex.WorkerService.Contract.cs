namespace Dorrinex.WorkerService.Contract
{
    /// <summary>
    /// Basis der Kommandozeilen der Windows-Dienste; der Parser füllt die Felder der Ableitungen.
    /// </summary>
    public class WindowsServiceCommandLine
    {
    }
}
