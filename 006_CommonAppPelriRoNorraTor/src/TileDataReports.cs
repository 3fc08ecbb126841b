/*
 * Holds one titled report group of rows, each with a label, display text, bar percentage and
 * color.
 */
using System.Collections.Generic;

namespace Common.App.PelriRo.NorraTor
{
  internal class TileDataReports : TileData
  {
    public TileDataReports()
    {
      Rows = new List<TileRow>();
    }

    public string Title { get; set; }

    public List<TileRow> Rows { get; set; }

    /// <summary>
    /// Appends the new row at the end, so rows serialize in call order, and returns it for further
    /// changes.
    /// </summary>
    public TileRow AddRow(string title, string value, int percent, Tile.Colors color)
    {
      TileRow row = new TileRow
      {
        Title = title,
        Value = value,
        Percent = percent,
        Color = color
      };
      Rows.Add(row);
      return row;
    }
  };

  internal class TileRow
  {
    public string Title { get; set; }

    public string Value { get; set; }

    public int Percent { get; set; }

    public Tile.Colors Color { get; set; }
  }
}
