/*
 * Drives the two Excel exporters, Controlling and Beratung, through their calls that take every
 * number and flag as a string, then opens the written workbook with EPPlus to check titles,
 * values, number formats, fonts and page headers. Each test calls Initialize, then the setup
 * calls, then LoadAuswertung or LoadAnsicht, and inspects the file only after that last call. The
 * refused calls shown are expected to answer -1 rather than throw.
 */
using System;
using System.IO;
using Dorrinex.App.Global.Office.Transfer.Excel;
using OfficeOpenXml;
using Xunit;

namespace Dorrinex.Tests
{
    public class OfficeTransferTests
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each call names its own workbook
        /// in the temp folder.
        /// </summary>
        private static string NewPath() => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");

        [Fact]
        public void ControllingWritesTitlesValuesAndFormats()
        {
            var path = NewPath();
            var c = new Controlling();
            // Initialize answers 0 on success; with "de-DE" the comma in values such as "1234,5"
            // is read as the decimal separator.
            Assert.Equal(0, c.Initialize(path, "true", "true", "false", "de-DE"));
            c.SetAuswertungRange("3", "4", "1", "1", "10");
            c.SetHead("12/2026", "1", "10001", "Muster GmbH");
            c.SetTitles("BWA", "Erfolgsrechnung", "Plan 2026");
            c.AddSpalte("0", "left", "false", "false", "20", "0");
            c.AddSpalte("1", "right", "true", "false", "10", "2");
            c.AddSpalte("2", "right", "true", "true", "5", "1");
            c.AddSpalte("3", "right", "true", "false", "8", "0");
            c.AddZeile("0", "true", "false", "true", "true");
            // Each entry is row|column|text; the quote entities around Umsatz are expected back in
            // the cell as plain quote characters.
            foreach (var w in new[] { "0|0|Konto", "0|1|2026", "1|0|&#34;Umsatz&#34;", "1|1|1234,5", "1|2|12,5", "1|3|7", "2|3|8" })
                Assert.Equal(0, c.SetWert(w.Split('|')[0], w.Split('|')[1], w.Split('|')[2]));
            Assert.Equal(0, c.LoadAuswertung());

            using (var package = new ExcelPackage(new FileInfo(path)))
            {
                // The sheet name joins the Mandant number and name given to SetHead with a number
                // in parentheses.
                var sheet = package.Workbook.Worksheets["10001 Muster GmbH (1)"];
                Assert.Equal("BWA - Plan 2026", sheet.Cells[1, 1].Value);
                Assert.Equal("Erfolgsrechnung / KOST 1", sheet.Cells[2, 1].Value);
                Assert.Equal("für 10001 Muster GmbH", sheet.Cells[4, 1].Value);
                // Value row 0 lands on sheet row 6 and value column 0 on sheet column 1, so
                // "0|1|2026" is in B6 and stays text.
                Assert.Equal("2026", sheet.Cells[6, 2].Value);
                Assert.True(sheet.Cells[6, 1].Style.Font.Bold);
                Assert.Equal("\"Umsatz\"", sheet.Cells[7, 1].Value);
                Assert.Equal(1234.5, sheet.Cells[7, 2].Value);
                Assert.Equal("#,##0.00", sheet.Cells[7, 2].Style.Numberformat.Format);
                // Column 2 was added with both flags true and shows as a percentage: the entered
                // 12,5 is stored as 0.125 with format 0.0%.
                Assert.Equal(0.125, sheet.Cells[7, 3].Value);
                Assert.Equal("0.0%", sheet.Cells[7, 3].Style.Numberformat.Format);
                // Column 3 carries two decimals on row 7 but none on row 8, so its format is not
                // set by the column alone.
                Assert.Equal("#,##0.00", sheet.Cells[7, 4].Style.Numberformat.Format);
                Assert.Equal("#,##0", sheet.Cells[8, 4].Style.Numberformat.Format);
                Assert.True(sheet.Cells[7, 1].Style.Font.Bold);
                Assert.False(sheet.Cells[8, 1].Style.Font.Bold);
                Assert.Equal(26, sheet.Column(1).Width, 1);
            }
            File.Delete(path);
        }

        [Fact]
        public void BeratungWritesHeaderRowsAndData()
        {
            var path = NewPath();
            var b = new Beratung();
            Assert.Equal(0, b.Initialize(path, "false", "false", "true", "de-DE"));
            b.SetAnsichtRange("2", "2");
            b.SetMandant("10001", "Muster GmbH");
            b.SetWJ("01.01.2026", "31.12.2026");
            b.SetPeriode("12");
            b.SetDefinition("Ansicht: Beratung");
            b.SetAbschnitt("Kost 7");
            b.AddSpalte("0", "Konto", "", "", "", "left", "20", "text");
            b.AddSpalte("1", "Betrag", "EUR", "", "", "right", "12", "number.2");
            // Row 1 gets the mark FK; its cells are expected bold and italic, while row 0 stays
            // plain.
            b.AddZeile("1", "FK");
            b.SetWert("0", "0", "Umsatz");
            b.SetWert("0", "1", "1234,5");
            b.SetWert("1", "0", "Summe");
            b.SetWert("1", "1", "-10");
            Assert.Equal(0, b.LoadAnsicht());

            using (var package = new ExcelPackage(new FileInfo(path)))
            {
                // Among the inputs the 7 appears only in the Abschnitt "Kost 7"; it shows in the
                // sheet name and the page header.
                var sheet = package.Workbook.Worksheets["10001 Muster GmbH (7)"];
                Assert.Equal("Konto", sheet.Cells[1, 1].Value);
                Assert.Equal("EUR", sheet.Cells[2, 2].Value);
                Assert.True(sheet.Cells[2, 1].Style.Font.Bold);
                Assert.Equal("Umsatz", sheet.Cells[3, 1].Value);
                Assert.Equal(1234.5, sheet.Cells[3, 2].Value);
                Assert.Equal("#,##0.00", sheet.Cells[4, 2].Style.Numberformat.Format);
                Assert.True(sheet.Cells[4, 1].Style.Font.Bold && sheet.Cells[4, 1].Style.Font.Italic);
                Assert.False(sheet.Cells[3, 1].Style.Font.Bold);
                // Dropping \r lets the check pass whether the header breaks lines with CRLF or LF.
                Assert.Equal("Muster GmbH\nMandant 10001 (7)", sheet.HeaderFooter.OddHeader.LeftAlignedText.Replace("\r", ""));
                Assert.Equal("01.01.2026 - 31.12.2026\nPeriode 12", sheet.HeaderFooter.OddHeader.RightAlignedText.Replace("\r", ""));
            }
            File.Delete(path);
        }

        [Fact]
        public void BadCallsAnswerMinusOneAndLongNamesAreCut()
        {
            var c = new Controlling();
            // An unknown culture name makes Initialize answer -1; each later call passes one bad
            // argument, a 30-digit number or a null, and answers -1 too.
            Assert.Equal(-1, c.Initialize(NewPath(), "false", "false", "false", "xx-Unbekannt-Kultur"));
            Assert.Equal(-1, c.SetHead("12", "1", "123456789012345678901234567890", "Name"));
            Assert.Equal(-1, c.AddSpalte("0", null, "true", "false", "1", "0"));
            Assert.Equal(-1, c.AddZeile("0", null, "false", "false"));
            Assert.Equal(-1, c.SetWert("0", "0", null));

            var path = NewPath();
            var b = new Beratung();
            Assert.Equal(-1, b.SetAbschnitt(null));
            b.Initialize(path, "false", "true", "false", "de-DE");
            b.SetMandant("10001", "Sehr lange Mandantenbezeichnung GmbH");
            b.AddSpalte("0", "Konto", "", "", "", "left", "20", "text");
            b.SetWert("0", "0", "x");
            b.LoadAnsicht();
            using (var package = new ExcelPackage(new FileInfo(path)))
            {
                // "10001 " plus the long name is cut to exactly 31 characters, the most Excel
                // allows in a sheet name.
                Assert.Equal("10001 Sehr lange Mandantenbezei", package.Workbook.Worksheets[1].Name);
                // One title level: one header row, the data straight below it.
                Assert.Equal("x", package.Workbook.Worksheets[1].Cells[2, 1].Value);
            }
            File.Delete(path);
        }
    }
}
