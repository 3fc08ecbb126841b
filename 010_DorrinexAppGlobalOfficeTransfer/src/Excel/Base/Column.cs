/*
 * Describes one worksheet column, built either from explicit flag strings or from a width and a
 * format string. It turns those settings into the Excel column width and number-format code that
 * the exporters apply to the column's data range.
 */
using Dorrinex.App.Global.Office.Transfer.Helper;
using OfficeOpenXml.Style;
using System;

namespace Dorrinex.App.Global.Office.Transfer.Excel.Base
{
  public class Column
  {
    private const string Text = "text";
    private const string Number = "number.";
    private const double Factor = 1.3;

    public Column(
      string index,
      string horizontalAlignment,
      string isNumber,
      string isPercent,
      string predecimal,
      string postdecimal)
    {
      Index = index.ToInt() + 1;
      HorizontalAlignment = horizontalAlignment.ToExcelHorizontalAlignment();
      IsNumber = isNumber.ToBool();
      IsPercent = isPercent.ToBool();
      PreDecimal = predecimal.ToInt();
      PostDecimal = postdecimal.ToInt();
    }

    public Column(
      string index,
      string horizontalAlignment,
      string width,
      string format)
    {
      Index = index.ToInt() + 1;
      HorizontalAlignment = horizontalAlignment.ToExcelHorizontalAlignment();
      // Only the exact lowercase "text" marks a non-numeric column, and this constructor never
      // makes a percent column.
      IsNumber = !format.Equals(Text);
      IsPercent = false;
      // Here the width string is stored in PreDecimal, so Width scales it like a digit count.
      PreDecimal = width.ToInt();
      // A format such as "number.2" leaves "2" once the prefix is removed, giving two decimals;
      // "text" parses to 0.
      PostDecimal = format.Replace(Number, string.Empty).ToInt();
    }

    public int Index { get; }
    public ExcelHorizontalAlignment HorizontalAlignment { get; }
    public bool IsNumber { get; }
    public bool IsPercent { get; }
    public int PreDecimal { get; }
    public int PostDecimal { get; }

    /// <summary>
    /// PreDecimal 10 gives a width of 13, and a percent column adds 2 more, giving 15.
    /// </summary>
    public double Width => PreDecimal * Factor + (IsPercent ? 2 : 0);

    public string Format(bool groupSeparator)
    {
      return Format(groupSeparator, 0);
    }

    public string Format(bool groupSeparator, int postDecimalOverride)
    {
      // The larger of PostDecimal and the override wins. With a separator, two decimals and
      // percent the code is "#,##0.00%"; with no separator, no decimals and no percent it is "0".
      var pDecimal = Math.Max(PostDecimal, postDecimalOverride);
      var format = groupSeparator ? "#,##0" : "0";

      if (pDecimal > 0)
      {
        format += ".";

        for (var i = 0; i < pDecimal; i++)
        {
          format += "0";
        }
      }

      format += IsPercent ? "%" : string.Empty;

      return format;
    }
  }
}
