/*
 * Holds the formatting for one data row at a 1-based Index, built either from separate flag
 * strings or from a single format string.
 */
using Dorrinex.App.Global.Office.Transfer.Helper;

namespace Dorrinex.App.Global.Office.Transfer.Excel.Base
{
  public class Row
  {
    private const string Formatcombination = "Formatkombination";

    public Row(string index, string isBold, string isItalic, string isGray, string isDecimal = "false")
    {
      Index = index.ToInt() + 1;
      IsBold = isBold.ToBool();
      IsItalic = isItalic.ToBool();
      IsGray = isGray.ToBool();
      IsDecimal = isDecimal.ToBool();
    }

    public Row(string index, string format)
    {
      Index = index.ToInt() + 1;
      // The prefix is removed first because it contains an "F": "FormatkombinationFK" leaves "FK",
      // which sets bold and italic, while the prefix alone sets neither. IsGray and IsDecimal stay
      // false here.
      IsBold = format.Replace(Formatcombination, string.Empty).Contains("F");
      IsItalic = format.Replace(Formatcombination, string.Empty).Contains("K");
    }

    public int Index { get; }
    public bool IsBold { get; }
    public bool IsItalic { get; }
    public bool IsGray { get; }
    public bool IsDecimal { get; }
  }
}
