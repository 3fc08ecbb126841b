/*
 * Base for the workbook exporters. Initialize sets the output path and the font, head, auto-fit
 * and culture options. Subclasses then fill the shared Cells, Columns, Rows and Title through
 * their setters, and WriteFile builds the sheet through the virtual DoWork, optionally auto-fits
 * it and saves it. The setters return 0 on success and -1 on a caught exception, while WriteFile
 * lets exceptions propagate. CleanUp runs at the start of Initialize and after saving, so the same
 * instance can be used again.
 */
using Dorrinex.App.Global.Office.Transfer.Helper;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace Dorrinex.App.Global.Office.Transfer.Excel.Base
{
  public abstract class Provider
  {
    /// <summary>
    /// Excel limits worksheet names to 31 characters.
    /// </summary>
    protected const int TableNameLength = 31;
    protected static readonly Color GrayShade = Color.FromArgb(239, 239, 239);
    private bool _autoFitColumns;
    private string _filePath;
    private bool _legacyFont;
    private ExcelPackage _package;
    protected readonly List<Cell> Cells = new List<Cell>();
    protected readonly List<Column> Columns = new List<Column>();
    protected readonly List<Row> Rows = new List<Row>();
    protected readonly Title Title = new Title();
    protected int ColumnsCount;
    protected CultureInfo CultureInfo;
    protected int DataRangeX;
    protected int DataRangeY;
    protected int FixedColumnsCount;
    protected int FixedRowsCount;
    protected int ProgressbarMax;
    protected int RowsCount;
    protected string TableName = "Tabelle1";
    protected ExcelWorksheet WorkSheet;

    public abstract int SetWert(string rowIndex, string colindex, string value);

    public int Initialize(string filePath, 
      string legacyFont, 
      string legacyHead, 
      string autoFitColumns, 
      string cultureInfo)
    {
      var r = 0;

      try
      {
        CleanUp();

        _autoFitColumns = autoFitColumns.ToBool();
        _filePath = filePath;
        _legacyFont = legacyFont.ToBool();
        Title.LegacyHead = legacyHead.ToBool();

        // An unknown culture name throws here, and Initialize returns -1 with the other options
        // already set.
        CultureInfo = new CultureInfo(cultureInfo);
      }
      catch (Exception)
      {
        r = -1;
      }

      return r;
    }

    /// <summary>
    /// Only the three shared lists and the package are reset; Title, TableName and the counters
    /// keep their values.
    /// </summary>
    private void CleanUp()
    {
      try
      {
        Cells.Clear();
        Columns.Clear();
        Rows.Clear();

        WorkSheet?.Dispose();
        _package?.Dispose();
      }
      catch (Exception)
      {
        throw;
      }
    }

    public virtual void DoWork()
    {
      // Each call creates a fresh package with one landscape worksheet named after TableName, so
      // subclasses must call this before they write any cells.
      _package = new ExcelPackage();
      WorkSheet = _package.Workbook.Worksheets.Add(TableName);
      WorkSheet.PrinterSettings.Orientation = eOrientation.Landscape;

      // Margins are given in centimetres and divided by 2.54 because the printer settings take
      // inches.
      WorkSheet.PrinterSettings.HeaderMargin = 1.8M / 2.54M;
      WorkSheet.PrinterSettings.FooterMargin = 0.8M / 2.54M;
      WorkSheet.PrinterSettings.TopMargin = 3.0M / 2.54M;
      WorkSheet.PrinterSettings.LeftMargin = 1.8M / 2.54M;
      WorkSheet.PrinterSettings.RightMargin = 1.8M / 2.54M;
      WorkSheet.PrinterSettings.BottomMargin = 2.0M / 2.54M;

      if (!_legacyFont)
      {
        return;
      }

      // The legacy font applies Arial 10 to the whole sheet.
      WorkSheet.Cells.Style.Font.Name = "Arial";
      WorkSheet.Cells.Style.Font.Size = 10;
    }

    public int WriteFile()
    {
      var r = 0;

      try
      {
        var excelFile = new FileInfo(_filePath);

        DoWork();

        if (_autoFitColumns)
        {
          // Auto-fit recalculates column widths after DoWork has set them.
          WorkSheet.Cells[WorkSheet.Dimension.Address].AutoFitColumns();
        }

        _package.SaveAs(excelFile);

        CleanUp();
      }
      catch (Exception)
      {
        throw;
      }

      return r;
    }
  }
}
