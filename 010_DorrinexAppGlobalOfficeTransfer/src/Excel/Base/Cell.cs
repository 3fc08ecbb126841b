/*
 * Holds one value for a 1-based sheet row X and column Y, both read from 0-based index strings. A
 * cell is either a number, scaled down when it is a percent, or text with two character references
 * restored; Value returns whichever was set.
 */
using Dorrinex.App.Global.Office.Transfer.Helper;
using System;

namespace Dorrinex.App.Global.Office.Transfer.Excel.Base
{
  public class Cell
  {
    private readonly bool _isPercent;
    private readonly double _originalValue;
    private readonly double _value;
    private readonly string _valueStr;

    public Cell(string x, string y, double value, bool isPercent)
    {
      X = x.ToInt() + 1;
      Y = y.ToInt() + 1;

      _originalValue = value;
      _isPercent = isPercent;
      // Excel percent formats multiply by 100, so 12.5 is stored as 0.125 and later shows as
      // 12.5%.
      _value = isPercent ? value / 100 : value;
    }

    public Cell(string x, string y, string value)
    {
      X = x.ToInt() + 1;
      Y = y.ToInt() + 1;

      _valueStr = value.Substitute();
    }

    public int X { get; }
    public int Y { get; }

    public object Value
    {
      get
      {
        if (_valueStr != null)
        {
          return _valueStr;
        }

        // Every read of a numeric cell prints its percent flag and original value to the console.
        Console.WriteLine(@"IsPercent: {0}, Original value: {1}",
          _isPercent, _originalValue);

        return _value;
      }
    }
  }
}
