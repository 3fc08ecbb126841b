namespace Common.Business.Rechnungswesen.Convert.MtaToCsv
{
//Ergebnis-Werte
    public enum Result
    {
        // Success as default value
        Success = 0,
        // Fault
        Fault = -1
    }
}
