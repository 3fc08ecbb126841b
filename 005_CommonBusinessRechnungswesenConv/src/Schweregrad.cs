/*
 * Severity levels for log entries; Unterkonto logs finished reads as Protokoll.
 */
namespace Common.Business.Rechnungswesen.Convert.MtaToCsv
{
    public enum Schweregrad
    {
        Hinweis,
        Warnung,
        Fehler,
        Protokoll
    }
}
