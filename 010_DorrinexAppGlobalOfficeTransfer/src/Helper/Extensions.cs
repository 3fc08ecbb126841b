/*
 * String helpers that turn the text parameters passed to the exporters into booleans, integers,
 * alignments and cell text.
 */
using OfficeOpenXml.Style;

namespace Dorrinex.App.Global.Office.Transfer.Helper
{
  public static class Extensions
  {
    public static bool ToBool(this string value)
    {
      // Only "true" or "1", ignoring case, give true, and a null string throws.
      return value.ToLower().Equals("true") || value.ToLower().Equals("1");
    }

    public static int ToInt(this string value)
    {
      // Unparsable or null input yields 0, so a bad index becomes the first row or column once the
      // callers add 1.
      int.TryParse(value, out int r);

      return r;
    }

    public static ExcelHorizontalAlignment ToExcelHorizontalAlignment(this string value)
    {
      var h = ExcelHorizontalAlignment.General;

      // Unknown values keep General alignment.
      switch (value.ToLower())
      {
        case "left":
          h = ExcelHorizontalAlignment.Left;
          break;

        case "right":
          h = ExcelHorizontalAlignment.Right;
          break;

        case "center":
          h = ExcelHorizontalAlignment.Center;
          break;
      }

      return h;
    }

    public static string Substitute(this string value)
    {
      // Restores double quotes and apostrophes from their numeric character references.
      return value
        .Replace("&#34;", "\"")
        .Replace("&#39;", "'");
    }
  }
}
