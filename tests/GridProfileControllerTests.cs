/*
 * Drives the grid profile controller through a real WinForms form. Each test builds a Maske
 * holding a three-column customer grid, works the controller's right-click column menu and then
 * checks column layout, filters and the stored view names. Before each test the class points
 * ProfileHelper.Root at a fresh temporary directory and installs a fake application object.
 * Afterwards it restores the root, deletes the directory and fails if the controller reported an
 * exception through the fake. Dialogs that open during a menu click are found in
 * Application.OpenForms by a timer started beforehand, which fills them in or closes them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Dorrinex.Configuration;
using Dorrinex.Framework.Base;
using Dorrinex.Windows.DX;
using Xunit;
using static Dorrinex.Tests.TestHelpers;

namespace Dorrinex.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another. The open forms, ProfileHelper.Root
    /// and ApplicationFactory.Application are process-wide, so every class tagged "WinForms" avoids
    /// interleaving with this one.
    /// </summary>
    [Collection("WinForms")]
    public class GridProfileControllerTests : IDisposable
    {
        /// <summary>
        /// Row type of the grid data source; its three property names are the FieldName values of
        /// the columns built in Maske.
        /// </summary>
        public class Kunde
        {
            public string Name { get; set; }
            public string Ort { get; set; }
            /// <summary>
            /// The export test reads the first customer's 1200.5 back from the spreadsheet as a
            /// double.
            /// </summary>
            public decimal Umsatz { get; set; }
        }

        /// <summary>
        /// Fake application installed through ApplicationFactory.Application; its events are never
        /// raised.
        /// </summary>
        private class Anwendung : IApplication
        {
            /// <summary>
            /// Feeds both GetRight overloads: the bool one answers true for any non-zero value, and
            /// the int one returns the value itself. The rights test sets it to 0 or 1.
            /// </summary>
            public int Recht;
            /// <summary>
            /// Keeps the last exception passed to ShowException; the test class's Dispose asserts
            /// that it stayed null.
            /// </summary>
            public Exception Fehler;
            public void ShowException(Exception exception, string text) { Fehler = exception; }
            public bool GetRight(string projekt) { return Recht != 0; }
            public int GetRight(string projekt, string recht) { return Recht; }
            public event EventHandler<ChangeEventArgs<int>> NumberChanged;
            public event EventHandler<ChangeEventArgs<string>> TextChanged;
            public void OnRaiseTextChanged(object sender, ChangeEventArgs<string> e) { }
            public void HandleLink(string link) { }
            public void CloseLink(string link) { }
        }

        /// <summary>Ein Formular mit einem Kunden-Grid, dessen Ansichten ein GridProfileController verwaltet.</summary>
        private class Maske : IDisposable
        {
            /// <summary>
            /// Handed to the controller's constructor and disposed before the form. The first test
            /// expects the view state of one Maske to be stored by the time the next Maske is
            /// built.
            /// </summary>
            private readonly Container _container = new Container();
            /// <summary>
            /// Every Maske uses the same form, grid and view names, and the first test expects
            /// views saved under one Maske to be found by the next.
            /// </summary>
            public readonly Form Form = new Form { Name = "Kundenliste", Width = 300, Height = 200 };
            public readonly GridControl Grid = new GridControl { Name = "gridKunden", Dock = DockStyle.Fill };
            public readonly GridView View = new GridView { Name = "gridViewKunden" };
            public readonly GridProfileController Controller;

            /// <summary>
            /// The optional callback runs after the controller exists but before profiles are
            /// switched on for the grid. The rights test uses it to set the project and right name
            /// at that point.
            /// </summary>
            public Maske(Action<GridProfileController, GridControl> vorbereiten = null)
            {
                var index = 0;
                // ToArray runs the lambda once per field, so index++ gives Name, Ort and Umsatz
                // the VisibleIndex values 0, 1 and 2, and each column starts 150 wide and visible.
                View.Columns.AddRange(new[] { "Name", "Ort", "Umsatz" }.Select(f => new GridColumn { Name = "col" + f, FieldName = f, Caption = f, Width = 150, Visible = true, VisibleIndex = index++ }).ToArray());
                Grid.MainView = View;
                // Three rows. The filter test expects only Schulz to survive the filter "sch". The
                // export test expects Köln in sheet row 4 (header plus third customer), column 2.
                Grid.DataSource = new List<Kunde> {
                    new Kunde { Name = "Müller", Ort = "Berlin", Umsatz = 1200.5m },
                    new Kunde { Name = "Schulz", Ort = "Bonn", Umsatz = 80m },
                    new Kunde { Name = "Adam", Ort = "Köln", Umsatz = 5m } };
                Controller = new GridProfileController(_container);
                vorbereiten?.Invoke(Controller, Grid);
                Controller.SetEnableProfiles(Grid, true);
                Form.Controls.Add(Grid);
                // The form is shown and pending messages are processed, so the grid exists and is
                // laid out before Menue asks for column rectangles.
                Form.Show();
                Application.DoEvents();
            }

            /// <summary>
            /// First throws when no column has that name; the names are "col" plus the field name.
            /// </summary>
            public GridColumn Spalte(string name) => View.Columns.First(c => c.Name == name);

            /// <summary>Rechtsklick auf den Spaltenkopf: der Controller baut sein Spaltenmenü.</summary>
            public PopupMenu Menue(string spalte)
            {
                // Expects exactly one DataGridView among the grid's child controls, each of whose
                // columns carries its GridColumn in Tag.
                var table = Grid.Controls.OfType<DataGridView>().Single();
                var column = table.Columns.Cast<DataGridViewColumn>().First(c => ((GridColumn)c.Tag).Name == spalte);
                var rect = table.GetColumnDisplayRectangle(column.Index, false);
                // A right-button mouse-up 5 pixels inside the header cell's full display rectangle
                // triggers the menu.
                Rufe(table, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, rect.X + 5, rect.Y + 5, 0));
                // Reads the controller's private _menu field. Tests call Menue again after each
                // change so they read the menu built for the current state.
                return Feld<PopupMenu>(Controller, "_menu");
            }

            public void Dispose()
            {
                _container.Dispose();
                Form.Dispose();
            }
        }

        /// <summary>
        /// Follows a caption path through nested menus. At each level it takes the first item whose
        /// caption starts with the segment, so mnemonics like "&amp;Ansichten" must be written out.
        /// It then descends into that BarSubItem's links for the remaining segments. A miss at any
        /// level returns null, which the rights test uses to detect an absent entry. An
        /// intermediate item that is not a BarSubItem throws on the cast.
        /// </summary>
        private static BarItem Eintrag(IEnumerable<BarItemLink> links, params string[] pfad)
        {
            var item = links.Select(l => l.Item).FirstOrDefault(i => i.Caption.StartsWith(pfad[0]));
            return pfad.Length == 1 || item == null ? item : Eintrag(((BarSubItem)item).ItemLinks, pfad.Skip(1).ToArray());
        }

        /// <summary>
        /// xUnit creates a new instance per test, so each test gets its own profile directory.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "GridProfile" + Guid.NewGuid().ToString("N"));
        private readonly Anwendung _anwendung = new Anwendung();
        /// <summary>
        /// Captured at field initialisation, before the constructor overwrites it, and restored in
        /// Dispose.
        /// </summary>
        private readonly string _rootVorher = ProfileHelper.Root;

        public GridProfileControllerTests()
        {
            ProfileHelper.Root = _root;
            ApplicationFactory.Application = _anwendung;
        }

        /// <summary>
        /// The root is restored and the directory deleted before the error assertion, so cleanup
        /// runs even when the controller reported an exception.
        /// </summary>
        public void Dispose()
        {
            ProfileHelper.Root = _rootVorher;
            Directory.Delete(_root, true);
            Assert.Null(_anwendung.Fehler);
        }

        [Fact]
        public void AnsichtWirdGespeichertGewechseltUndNachDisposeWiederhergestellt()
        {
            using (var m = new Maske())
            {
                m.Spalte("colOrt").Visible = false;
                // The last argument false selects user views; the rights test passes true for
                // global views.
                GridProfileController.SaveView("Kompakt", m.View, false);
                // Standard was never saved, yet loading it brings back the designed layout, with
                // Ort visible again.
                Assert.True(m.Controller.LoadView(GridProfileController.StandardViewName, m.View, false));
                Assert.True(m.Spalte("colOrt").Visible);
                Assert.True(m.Controller.LoadView("Kompakt", m.View, false));
                Assert.False(m.Spalte("colOrt").Visible);
                // An unknown view name makes LoadView return false.
                Assert.False(m.Controller.LoadView("Fehlt", m.View, false));
                // The user list holds only saved names; unlike the global list in the rights test,
                // it has no "Standard" entry.
                Assert.Equal(new[] { "Kompakt" }, GridProfileController.GetAnsichten(m.View, false));
            }
            // Unverändert bleibt "Kompakt" die aktuelle Ansicht.
            using (var m = new Maske())
            {
                Assert.Equal("Kompakt", m.Controller.GetCurrentView(m.View));
                Assert.False(m.Spalte("colOrt").Visible);
                // Changing Name's width from 150 to 123 is the unsaved change that the next Maske
                // expects to find persisted.
                m.Spalte("colName").Width = 123;
            }
            // Geändert wird der Stand als "__Current__" gespeichert und beim nächsten Laden gezeigt.
            using (var m = new Maske())
            {
                Assert.Equal("__Current__", m.Controller.GetCurrentView(m.View));
                Assert.Equal(123, m.Spalte("colName").Width);
                Assert.False(m.Spalte("colOrt").Visible);
                Assert.DoesNotContain("__Current__", GridProfileController.GetAnsichten(m.View, false));

                // The manager, opened and closed on the standard view, leaves it current.
                m.Controller.SetzeStandardAnsicht(m.View);
                // Every 200 ms it closes the manager form if one is open; once the form is gone,
                // further ticks find nothing.
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "ProfileManagerForm")?.Close();
                timer.Start();
                // The assertion after the click expects the current view to be unchanged once the
                // manager has been closed.
                Eintrag(m.Menue("colName").ItemLinks, "&Ansichten", "Verwaltung").PerformClick();
                timer.Dispose();
                Assert.Equal(GridProfileController.StandardViewName, m.Controller.GetCurrentView(m.View));
            }
        }

        [Fact]
        public void SpaltenmenueBlendetAusFixiertFiltertUndSpeichertAls()
        {
            using (var m = new Maske())
            {
                var menu = m.Menue("colOrt").ItemLinks;
                // Auto-fit shrinks Ort from 150 to fit its short city names, which the test bounds
                // to between 20 and 100.
                Eintrag(menu, "Spaltenbreite automatisch anpassen").PerformClick();
                Assert.InRange(m.Spalte("colOrt").Width, 20, 100);
                // The column chooser lists columns by caption, and clicking "Ort" hides that
                // column.
                Eintrag(menu, "&Spaltenauswahl", "Ort").PerformClick();
                Assert.False(m.Spalte("colOrt").Visible);

                menu = m.Menue("colUmsatz").ItemLinks;
                // Fixing a column to the left moves Umsatz to the first visible position.
                Eintrag(menu, "Spalte links fixieren").PerformClick();
                Assert.Same(m.Spalte("colUmsatz"), m.View.VisibleColumns[0]);
                Eintrag(menu, "&Einstellungen", "Filterzeile sichtbar").PerformClick();
                Assert.True(m.View.OptionsView.ShowAutoFilterRow);
                // The filter is set directly on the column; of the three names only Schulz
                // remains.
                m.Spalte("colName").FilterInfo = new ColumnFilterInfo("sch");
                Assert.Equal("Schulz", ((Kunde)m.View.GetRow(0)).Name);
                Assert.Equal(1, m.View.RowCount);

                // "Speichern als": Name eingeben und Enter drücken
                var editor = ((BarEditItem)Eintrag(menu, "&Ansichten", "Speichern als")).Edit.CreateEditor();
                editor.Text = "Umsatz vorn";
                Rufe(editor, "OnKeyDown", new KeyEventArgs(Keys.Return));
                Assert.Equal("Umsatz vorn", m.Controller.GetCurrentView(m.View));

                Eintrag(m.Menue("colName").ItemLinks, "Filter löschen").PerformClick();
                Assert.Equal(3, m.View.RowCount);
                // Standard resets visibility, fixing and the filter row together.
                Eintrag(m.Menue("colName").ItemLinks, "&Ansichten", "Standard").PerformClick();
                Assert.True(m.Spalte("colOrt").Visible);
                Assert.Equal(FixedStyle.None, m.Spalte("colUmsatz").Fixed);
                Assert.False(m.View.OptionsView.ShowAutoFilterRow);

                // Reloading "Umsatz vorn" brings back the hidden Ort, the fixed Umsatz and the
                // one-row filter, so by default the filter was stored with the view.
                Eintrag(m.Menue("colName").ItemLinks, "&Ansichten", "Umsatz vorn").PerformClick();
                Assert.False(m.Spalte("colOrt").Visible);
                Assert.Equal(FixedStyle.Left, m.Spalte("colUmsatz").Fixed);
                Assert.Equal(1, m.View.RowCount);

                // Ohne "Filter mitspeichern" kommt die Ansicht ohne Filter zurück.
                Eintrag(m.Menue("colName").ItemLinks, "&Einstellungen", "Filter mitspeichern").PerformClick();
                m.Spalte("colName").Width = 99;
                // Saves the current view "Umsatz vorn", with the width 99, while the filter is
                // still active.
                Eintrag(m.Menue("colName").ItemLinks, "&Ansichten", "Änderungen speichern").PerformClick();
                Assert.True(m.Controller.LoadView("Umsatz vorn", m.View, false));
                // All three rows come back because the filter was not stored with the changed
                // view.
                Assert.Equal(3, m.View.RowCount);
            }
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void GlobaleAnsichtAendernBrauchtDasRecht(int recht)
        {
            _anwendung.Recht = recht;
            // The callback sets the project and right name that the controller checks through the
            // fake's GetRight.
            using (var m = new Maske((c, g) => { c.SetGlobaleAnsichten_Recht_Projekt(g, "Kanzlei"); c.SetGlobaleAnsichten_Recht_Rechtname(g, "GlobaleAnsichten"); }))
            {
                GridProfileController.SaveView("Alle", m.View, true);
                Assert.True(m.Controller.LoadView("Alle", m.View, true));
                // The global list starts with "Standard", followed by the saved views.
                Assert.Equal(new[] { "Standard", "Alle" }, GridProfileController.GetAnsichten(m.View, true));
                m.Spalte("colOrt").Visible = false;

                // The entry for saving the global view exists only when the right is non-zero;
                // otherwise Eintrag returns null.
                var speichern = Eintrag(m.Menue("colName").ItemLinks, "&Ansichten", "Änderungen speichern (Alle)");
                Assert.Equal(recht != 0, speichern != null);
                speichern?.PerformClick();
                m.Controller.SetzeStandardAnsicht(m.View);
                Assert.True(m.Controller.LoadView("Alle", m.View, true));
                // After switching to Standard and reloading, Ort stays hidden only if the global
                // view was overwritten, that is, only with the right.
                Assert.Equal(recht == 0, m.Spalte("colOrt").Visible);

                // Verwaltung: eigene Ansicht global kopieren, globale löschen
                GridProfileController.SaveView("Meine", m.View, false);
                var timer = new Timer { Interval = 200 };
                // The timer stops itself once the manager form exists, so the button sequence runs
                // once. It copies the user view "Meine" to the global list and deletes the global
                // view "Alle".
                timer.Tick += (s, e) => {
                    var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "ProfileManagerForm");
                    if (form == null) return;
                    timer.Stop();
                    Func<string, Control> control = name => form.Controls.Find(name, true).Single();
                    ((ListBox)control("listBenutzer")).SelectedItem = "Meine";
                    ((Button)control("btnNachGlobal")).PerformClick();
                    ((ListBox)control("listGlobal")).SelectedItem = "Alle";
                    ((Button)control("btnLoeschen")).PerformClick();
                    form.Close();
                };
                timer.Start();
                Eintrag(m.Menue("colName").ItemLinks, "&Ansichten", "Verwaltung").PerformClick();
                timer.Dispose();
                // Without the right the manager changes nothing. With it, "Meine" is copied and
                // "Alle" deleted.
                Assert.Equal(recht == 0 ? new[] { "Standard", "Alle" } : new[] { "Standard", "Meine" }, GridProfileController.GetAnsichten(m.View, true));
                // The current global view is reported with the marker suffix seen here. With the
                // right, its deletion leaves "__Current__" as the current view.
                Assert.Equal(recht == 0 ? "Alle¯¯GlobaleAnsicht¯¯" : "__Current__", m.Controller.GetCurrentView(m.View));
            }
        }

        [Fact]
        public void ExportSchreibtDieZeilenUndDruckvorschauOeffnet()
        {
            var datei = Path.Combine(_root, "Kunden.xlsx");
            using (var m = new Maske())
            {
                // Export files are placed under the test directory, which Dispose deletes.
                m.Controller.CustomExportDataLocation = _root;
                Eintrag(m.Menue("colName").ItemLinks, "&Einstellungen", "Spezielle Einstellungen", "Export startet Anwendung").PerformClick();

                // Der Speichern-Dialog bekommt den Dateinamen und wird bestätigt.
                var timer = new Timer { Interval = 200 };
                // Takes the last open form other than the main one as the save dialog. It waits
                // for a plain, editable ComboBox as the file name box, then stops, enters the full
                // path and clicks the dialog's accept button.
                timer.Tick += (s, e) => {
                    var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != m.Form);
                    var name = dialog?.Controls.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                    if (name == null) return;
                    timer.Stop();
                    name.Text = datei;
                    dialog.AcceptButton.PerformClick();
                };
                timer.Start();
                Eintrag(m.Menue("colName").ItemLinks, "E&xport", "Excel").PerformClick();
                timer.Dispose();

                using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(datei)))
                {
                    var sheet = package.Workbook.Worksheets[1];
                    // Row 1 holds the captions and data starts in row 2: Köln is the third
                    // customer in column Ort, and 1200.5 is the first customer's Umsatz.
                    Assert.Equal("Name", sheet.Cells[1, 1].Value);
                    Assert.Equal("Köln", sheet.Cells[4, 2].Value);
                    Assert.Equal(1200.5, Convert.ToDouble(sheet.Cells[2, 3].Value));
                }

                // Die Vorschau zeigt die Texte der eingestellten Lokalisierung.
                DevExpress.XtraPrinting.Localization.PreviewLocalizer.Active = new PreviewControlLocalizer();
                Eintrag(m.Menue("colName").ItemLinks, "&Druckvorschau").PerformClick();
                Application.DoEvents();
                // Single throws unless exactly one open form has that title.
                Application.OpenForms.Cast<Form>().Single(f => f.Text == "Vorschau").Close();
            }
        }
    }
}
