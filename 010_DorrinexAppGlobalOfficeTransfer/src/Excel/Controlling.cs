/*
 * Exporter that takes ranges, a head, titles, column and row definitions, and then values cell by
 * cell; LoadAuswertung writes the file. The first FixedRowsCount rows arrive through SetWert
 * itself and stay text. With the legacy head, five title lines go into column A above the table,
 * shifting everything down by Title.RowCount. DoWork formats the data columns, shades the fixed
 * rows and styles registered rows at an offset after the fixed rows. It also gives decimal rows
 * two places in integer columns.
 */
using Dorrinex.App.Global.Office.Transfer.Excel.Base;
using Dorrinex.App.Global.Office.Transfer.Helper;
using OfficeOpenXml.Style;
using System;
using System.Linq;

namespace Dorrinex.App.Global.Office.Transfer.Excel
{
  public class Controlling : Provider
  {
    // =================================================================
    // Ansicht für Auswertungen
    // =================================================================
    public int SetAuswertungRange(
      string rows, 
      string columns, 
      string fixedRows, 
      string fixedColumns, 
      string progressbarMax)
    {
      var r = 0;

      try
      {
        RowsCount = rows.ToInt();
        ColumnsCount = columns.ToInt();
        // FixedRowsCount marks how many leading SetWert rows are headers; FixedColumnsCount limits
        // which columns get decimal formatting.
        FixedRowsCount = fixedRows.ToInt();
        FixedColumnsCount = fixedColumns.ToInt();
        ProgressbarMax = progressbarMax.ToInt();
      }
      catch (Exception)
      {
        r = -1;
      }

      return r;
    }

    public int SetHead(string period, string district, string clientNumber, string clientName)
    {
      var r = 0;

      try
      {
        Title.Period = period;
        Title.District = district;
        Title.ClientNumber = clientNumber;
        Title.ClientName = clientName;
        // The year slot holds today's date in the current culture's short format and appears in
        // the right page header.
        Title.Year = DateTime.Now.ToShortDateString();

        TableName = clientNumber + " " + clientName + " (" + district + ")";

        if (TableName.Length > TableNameLength)
        {
          // The 5 covers the space, " (", ")" and a one-character district. With clientNumber
          // "12345" the name is cut to 21 characters and the sheet name totals 31. If the name is
          // shorter than that length, Substring throws and the method returns -1.
          var length = TableNameLength - clientNumber.Length - 5;
          var cName = clientName.Substring(0, length);
          TableName = clientNumber + " " + cName + " (" + district + ")";
        }

      }
      catch (Exception)
      {
        r = -1;
      }

      return r;
    }

    public int SetTitles(string title1, string title2, string plan)
    {
      var r = 0;

      try
      {
        Title.Title1 = title1;
        Title.Title2 = title2;
        Title.Plan = plan;
      }
      catch (Exception)
      {
        r = -1;
      }

      return r;
    }

    public int AddSpalte(
      string columnIndex, 
      string horizontalAlignment, 
      string isNumber, 
      string isPercent, 
      string predecimal, 
      string postdecimal)
    {
      var r = 0;

      try
      {
        Columns.Add(new Column(columnIndex, 
          horizontalAlignment, 
          isNumber,
          isPercent, 
          predecimal, 
          postdecimal));
      }
      catch (Exception)
      {
        r = -1;
      }

      return r;
    }

    public int AddZeile(
      string rowIndex, 
      string isBold, 
      string isItalic, 
      string isGray, 
      string isDecimal = "false")
    {
      var r = 0;

      try
      {
        Rows.Add(new Row(rowIndex, isBold, isItalic, isGray, isDecimal));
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
        var isPercent = col < Columns.Count && Columns[col].IsPercent;
        // Values in the fixed header rows stay text even when they parse as numbers.
        var isFixedRow = rowIndex.ToInt() < FixedRowsCount;

        if (!isFixedRow && double.TryParse(value, out var dVal))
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

        // Titel
        for (var i = 1; i <= Title.RowCount; i++)
        {
          WorkSheet.Cells[i, 1].Value = Title.GetTitle(i);

          var r = WorkSheet.Cells[i, 1];
          r.Style.Font.Bold = true;
          r.Style.HorizontalAlignment = ExcelHorizontalAlignment.Left;
        }

        var maxRowCounter = 0;
        var maxColCounter = 0;

        // Inhalt
        foreach (var cell in Cells)
        {
          var x = cell.X; // row
          var y = cell.Y; // col

          // Data, including the fixed rows, starts directly below the title lines; row "0" with
          // RowCount 5 lands on sheet row 6.
          WorkSheet.Cells[x + Title.RowCount, y].Value = cell.Value;

          if (x > maxRowCounter)
          {
            maxRowCounter = x;
          }

          if (y > maxColCounter)
          {
            maxColCounter = y;
          }
        }

        DataRangeX = maxRowCounter;
        DataRangeY = maxColCounter;

        // Spalteneigenschaften
        foreach (var col in Columns)
        {
          // Formats start below the title and fixed rows; RowCount 5, FixedRowsCount 2 and
          // DataRangeX 10 give rows 8 to 15.
          var range = WorkSheet.Cells[(Title.RowCount + FixedRowsCount + 1), 
            col.Index, 
            (Title.RowCount + DataRangeX), 
            col.Index];

          range.Style.HorizontalAlignment = col.HorizontalAlignment;
          WorkSheet.Column(col.Index).Width = col.Width;
          
          if (col.IsNumber)
          {
            // Column A gets no group separator, and neither do percent columns.
            range.Style.Numberformat.Format = col.Format(
              !col.IsPercent && 
              col.Index > 1);
          }
        }

        // Header-Columns

        for (int i = 1; i <= FixedRowsCount; i++)
        {
          // The fixed rows occupy the sheet rows right after the title lines.
          var r = WorkSheet.Cells[(Title.RowCount + i), 1, (Title.RowCount + i), DataRangeY];
          r.Style.Font.Bold = true;
          r.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
          r.Style.Fill.PatternType = ExcelFillStyle.Solid;
          r.Style.Fill.BackgroundColor.SetColor(GrayShade);
        }

        // Bold-Rows
        foreach (var row in Rows)
        {
          // Row indices here count from the first row after the fixed rows. With RowCount 0 and
          // FixedRowsCount 2, AddZeile "0" styles the same sheet row as SetWert row "2".
          var r = WorkSheet.Cells[(Title.RowCount + FixedRowsCount + row.Index), 1, (Title.RowCount + FixedRowsCount + row.Index), DataRangeY];
          r.Style.Font.Bold = row.IsBold;
          r.Style.Font.Italic = row.IsItalic;

          if (row.IsGray)
          {
            r.Style.Fill.PatternType = ExcelFillStyle.Solid;
            r.Style.Fill.BackgroundColor.SetColor(GrayShade);
          }
        }

        // Decimal-Rows
        foreach (var row in Rows)
        {
          if (!row.IsDecimal)
          {
            continue;
          }

          // für alle Spalten
          foreach (var col in Columns)
          {
            // Only integer number columns past the fixed columns plus one are changed; with
            // FixedColumnsCount 1, columns 3 onward qualify.
            if (!col.IsNumber || col.PostDecimal != 0 || col.Index <= (FixedColumnsCount + 1))
            {
              continue;
            }

            // This runs after the column formats, so it overrides them for this cell; an override
            // of 2 yields "#,##0.00" for a non-percent column.
            WorkSheet.Cells[(Title.RowCount + FixedRowsCount + row.Index), col.Index].Style.Numberformat.Format = 
              col.Format(
              !col.IsPercent && col.Index > 1, 
              2);
          }
        }

        // The Head
        if (Title.LegacyHead)
        {
          return;
        }

        // The district in brackets is always added, even when it is empty.
        WorkSheet.HeaderFooter.OddHeader.LeftAlignedText = Title.ClientName + Environment.NewLine + "Mandant " + Title.ClientNumber + " (" + Title.District + ")";
        WorkSheet.HeaderFooter.OddHeader.CenteredText = Title.Title1 + Environment.NewLine + Title.Title2;
        WorkSheet.HeaderFooter.OddHeader.RightAlignedText = Title.Year + Environment.NewLine + "per " + Title.Period ;
      }
      catch (Exception)
      {
        throw;
      }
    }

    public int LoadAuswertung()
    {
      return WriteFile();
    }
  }
}
