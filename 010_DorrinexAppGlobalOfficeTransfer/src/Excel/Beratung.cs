/*
 * Exporter whose callers set the sheet name, titles and period, register columns with up to four
 * header texts each, and then pass values cell by cell; LoadAnsicht writes the file. Header texts
 * go to sheet rows 1 to 4, and FixedRowsCount becomes the deepest header row used, so all data
 * rows shift below the headers. DoWork then applies column alignment, widths and number formats,
 * shades the header rows and styles the registered rows. Unless the legacy head is on, it also
 * fills the printed page header from Title.
 */
using Dorrinex.App.Global.Office.Transfer.Excel.Base;
using Dorrinex.App.Global.Office.Transfer.Helper;
using OfficeOpenXml.Style;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorrinex.App.Global.Office.Transfer.Excel
{
  public class Beratung : Provider
  {
    /// <summary>
    /// Header cells are kept apart from Cells so they are written without the FixedRowsCount
    /// offset; CleanUp does not clear this list.
    /// </summary>
    protected readonly List<Cell> TitleCells = new List<Cell>();

    public int SetAnsichtRange(string rows, string columns)
    {
      var r = 0;

      try
      {
        RowsCount = rows.ToInt();
        ColumnsCount = columns.ToInt();
      }
      catch (Exception)
      {
        r = -1;
      }

      return r;
    }

    public int SetMandant(string clientNumber, string clientName)
    {
      var r = 0;

      try
      {
        Title.ClientNumber = clientNumber;
        Title.ClientName = clientName;

        // The sheet name is the number, a space and the name, cut to 31 characters; SetAbschnitt
        // appends to it afterwards, so this call must come first.
        TableName = clientNumber + " " + clientName;

        if (TableName.Length > TableNameLength)
        {
          TableName = TableName.Substring(0, TableNameLength);
        }
      }
      catch (Exception)
      {
        r = -1;
      }

      return r;
    }

    public int SetWJ(string from, string to)
    {
      var r = 0;

      try
      {
        // The two values are joined with " - " for the right page header.
        Title.Year = from + " - " + to;
      }
      catch (Exception)
      {
        r = -1;
      }

      return r;
    }

    public int SetPeriode(string period)
    {
      var r = 0;

      try
      {
        Title.Period = period;
      }
      catch (Exception)
      {
        r = -1;
      }

      return r;
    }

    /// <summary>
    /// Sets the Definition.
    /// </summary>
    /// <param name="definition">Example: "Ansicht: Beratung"</param>
    /// <returns>Integer value</returns>
    public int SetDefinition(string definition)
    {
      var r = 0;

      try
      {
        Title.Title1 = definition;
      }
      catch (Exception)
      {
        r = -1;
      }

      return r;
    }

    public int SetAbschnitt(string section)
    {
      var r = 0;

      try
      {
        Title.Title2 = section;

        // The district is the single character at position 5, so "Kost 3" gives "3" and the sheet
        // name gains " (3)".
        if (section.StartsWith("Kost") && section.Length > 5)
        {
          Title.District = section.Substring(5, 1);
          TableName += " (" + Title.District + ")";
        }
      }
      catch (Exception)
      {
        r = -1;
      }

      return r;
    }

    public int AddSpalte(
      string columnIndex, 
      string title1, 
      string title2, 
      string title3, 
      string title4,
      string horizontalAlignment, 
      string width, 
      string format)
    {
      var r = 0;

      try
      {
        // Each non-empty title fills header row 0 to 3 of this column and raises FixedRowsCount to
        // that row number plus one. A column with titles 1 and 2 therefore leaves FixedRowsCount
        // at 2 or higher.
        if (!string.IsNullOrEmpty(title1))
        {
          if (FixedRowsCount < 1)
          {
            FixedRowsCount = 1;
          }

          // Cell takes the row first, so "0" becomes sheet row 1 and a columnIndex of "0" becomes
          // column A.
          TitleCells.Add(new Cell("0", columnIndex, title1));
        }

        if (!string.IsNullOrEmpty(title2))
        {
          if (FixedRowsCount < 2)
          {
            FixedRowsCount = 2;
          }

          TitleCells.Add(new Cell("1", columnIndex, title2));
        }

        if (!string.IsNullOrEmpty(title3))
        {
          if (FixedRowsCount < 3)
          {
            FixedRowsCount = 3;
          }

          TitleCells.Add(new Cell("2", columnIndex, title3));
        }

        if (!string.IsNullOrEmpty(title4))
        {
          if (FixedRowsCount < 4)
          {
            FixedRowsCount = 4;
          }

          TitleCells.Add(new Cell("3", columnIndex, title4));
        }

        // The width/format Column constructor is used, so these columns are never percent.
        Columns.Add(new Column(columnIndex, horizontalAlignment, width, format));
      }
      catch (Exception)
      {
        r = -1;
      }

      return r;
    }

    public int AddZeile(string rowIndex, string format)
    {
      var r = 0;

      try
      {
        // The row index counts data rows only; DoWork adds FixedRowsCount when styling it.
        Rows.Add(new Row(rowIndex, format));
      }
      catch (Exception)
      {
        r = -1;
      }

      return r;
    }

    public override int SetWert(string rowIndex, string colIndex, string value)
    {
      var r = 0;

      try
      {
        var col = colIndex.ToInt();
        // Columns is searched by list position, so this finds the right column only when columns
        // were added in index order; columns from AddSpalte always have IsPercent false.
        var isPercent = col < Columns.Count && Columns[col].IsPercent;

        // double.TryParse uses the current thread culture. Anything it cannot parse, including an
        // empty string, is kept as text.
        if (double.TryParse(value, out var dVal))
        {
          Cells.Add(new Cell(rowIndex, colIndex, dVal, isPercent));
        }
        else
        {
          Cells.Add(new Cell(rowIndex, colIndex, value));
        }
      }
      catch (Exception)
      {
        r = -1;
      }

      return r;
    }

    public override void DoWork()
    {
      try
      {
        base.DoWork();

        var maxRowCounter = 0;
        var maxColCounter = 0;

        // Titel
        foreach (var cell in TitleCells)
        {
          // X and Y from the header cells are already 1-based, so titles land directly in rows 1
          // to 4.
          var x = cell.X; // row
          var y = cell.Y; // col

          WorkSheet.Cells[x, y].Value = cell.Value;
        }

        // Inhalt
        foreach (var cell in Cells)
        {
          var x = cell.X; // row
          var y = cell.Y; // col

          // With FixedRowsCount 2, data row "0" (X 1) goes to sheet row 3.
          WorkSheet.Cells[x + FixedRowsCount, y].Value = cell.Value;

          if (x > maxRowCounter)
          {
            maxRowCounter = x;
          }

          if (y > maxColCounter)
          {
            maxColCounter = y;
          }
        }

        // DataRangeX is the last data row counted from below the headers, and DataRangeY is the
        // rightmost column that received data.
        DataRangeX = maxRowCounter;
        DataRangeY = maxColCounter;

        // Spalteneigenschaften
        foreach (var col in Columns)
        {
          // The range covers only this column's data, from just below the headers to the last data
          // row; FixedRowsCount 2 and DataRangeX 10 give rows 3 to 12.
          var range = WorkSheet.Cells[
            (FixedRowsCount + 1),
            col.Index,
            (FixedRowsCount + DataRangeX),
            col.Index];

          range.Style.HorizontalAlignment = col.HorizontalAlignment;
          WorkSheet.Column(col.Index).Width = col.Width;

          if (col.IsNumber)
          {
            // Group separators are used for every numeric column that is not a percent column.
            range.Style.Numberformat.Format = col.Format(
              !col.IsPercent);
          }
        }

        // Header-Columns
        for (var i = 1; i <= FixedRowsCount; i++)
        {
          // Header shading spans columns 1 to DataRangeY, so columns past the last data value stay
          // unshaded.
          var r = WorkSheet.Cells[i, 1, i, DataRangeY];
          r.Style.Font.Bold = true;
          r.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
          r.Style.Fill.PatternType = ExcelFillStyle.Solid;
          r.Style.Fill.BackgroundColor.SetColor(GrayShade);
        }

        // Bold-Rows
        foreach (var row in Rows)
        {
          // Rows from AddZeile carry no gray flag, so only bold and italic change here.
          var r = WorkSheet.Cells[(row.Index + FixedRowsCount), 1, (row.Index + FixedRowsCount), DataRangeY];
          r.Style.Font.Bold = row.IsBold;
          r.Style.Font.Italic = row.IsItalic;

          if (row.IsGray)
          {
            r.Style.Fill.PatternType = ExcelFillStyle.Solid;
            r.Style.Fill.BackgroundColor.SetColor(GrayShade);
          }
        }

        // The Head
        if (Title.LegacyHead)
        {
          // With the legacy head no page header is written, and this exporter puts no title rows
          // into cells either.
          return;
        }

        // The district is added only when SetAbschnitt found one.
        WorkSheet.HeaderFooter.OddHeader.LeftAlignedText = Title.ClientName + Environment.NewLine + "Mandant " + Title.ClientNumber;

        if (!string.IsNullOrEmpty(Title.District))
        {
          WorkSheet.HeaderFooter.OddHeader.LeftAlignedText += " (" + Title.District + ")";
        }

        WorkSheet.HeaderFooter.OddHeader.CenteredText = Title.Title1 + Environment.NewLine + Title.Title2;
        WorkSheet.HeaderFooter.OddHeader.RightAlignedText = Title.Year + Environment.NewLine + "Periode " + Title.Period;
      }
      catch (Exception)
      {
        throw;
      }
    }

    public int LoadAnsicht()
    {
      // Returns 0 after saving; exceptions from building or saving propagate.
      return WriteFile();
    }
  }
}
