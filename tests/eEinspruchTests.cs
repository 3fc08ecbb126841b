/*
 * Exercises the appeal overview end to end through the host: each test copies the sample data to
 * its own temporary file, points the grid profile root at a fresh directory, starts the host over
 * that copy and opens the overview with Oeffne. Tests then select rows, click the control's bar
 * buttons and check the grid's rows and the XML file, which Einspruch reloads on every call.
 * Dialogs and message boxes opened by a click are answered by actions that Antworte arms before
 * the click. Dispose deletes the copy and the profile directory and restores the previous profile
 * root.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Common.App.Kanzlei.eEinspruch;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;
using eEinspruchHost;
using Xunit;
using static Dorrinex.Tests.TestHelpers;

namespace Dorrinex.Tests
{
    /// <summary>
    /// Tests in this collection run one at a time, because they change process-wide state: the
    /// static profile root, the thread's synchronization context, the screen cursor and the set of
    /// open forms.
    /// </summary>
    [CollectionDefinition("eEinspruch", DisableParallelization = true)]
    public class eEinspruchCollection
    {
    }

    /// <summary>
    /// The jobs of the appeal overview (004), opened as the host example opens it, over a copy of
    /// the host's sample data.
    /// </summary>
    [Collection("eEinspruch")]
    public class eEinspruchTests : IDisposable
    {
        /// <summary>
        /// The GUID makes the file name unique, so deletes, copies and status changes made by one
        /// test never reach another.
        /// </summary>
        private readonly string _daten = Path.Combine(Path.GetTempPath(), "eEinspruch_" + Guid.NewGuid().ToString("N") + ".xml");
        /// <summary>
        /// Saved before the constructor overwrites the root and written back in Dispose.
        /// </summary>
        private readonly string _rootVorher = Dorrinex.Configuration.ProfileHelper.Root;
        private readonly HostApplication _host;
        private Form _form;
        private eEinspOverviewBaseControl _control;

        public eEinspruchTests()
        {
            // File.Copy throws if the sample file is missing from the output directory; the target
            // never exists yet because of the GUID.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "eEinspruchDaten.xml"), _daten);
            // The overview grid keeps its views in the profile: each test has its own.
            Dorrinex.Configuration.ProfileHelper.Root = Path.Combine(Path.GetTempPath(), "eEinspruchProfile" + Guid.NewGuid().ToString("N"));
            // The host works on the copy, so Einspruch sees what the host has written.
            _host = Program.Start(_daten);
        }

        /// <summary>
        /// Runs after each test; _form is null when a test never opened the overview, and the
        /// profile directory exists only if something was written there.
        /// </summary>
        public void Dispose()
        {
            _form?.Dispose();
            File.Delete(_daten);
            if (Directory.Exists(Dorrinex.Configuration.ProfileHelper.Root))
            {
                Directory.Delete(Dorrinex.Configuration.ProfileHelper.Root, true);
            }
            Dorrinex.Configuration.ProfileHelper.Root = _rootVorher;
        }

        /// <summary>
        /// Looked up on each access, so after a second Oeffne it refers to the new control.
        /// </summary>
        private GridView View { get { return Feld<GridView>(_control, "gridViewEinsprueche"); } }

        /// <summary>
        /// If the click opens a modal dialog, PerformClick returns only after the dialog closes, so
        /// Antworte must be armed before Klick; DoEvents then handles queued messages before the
        /// asserts run.
        /// </summary>
        private void Klick(string item)
        {
            Feld<BarButtonItem>(_control, item).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// The context is set before OpenLink so that code reading the current context while the
        /// form is built posts its results to this thread, where DoEvents and the wait loop run
        /// them.
        /// </summary>
        private void Oeffne(string selektion)
        {
            // The dialog's background check reports back through the UI thread's context, as in
            // the host's message loop.
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            _form = _host.OpenLink(Program.UebersichtUri, selektion, "1", "1");
            _form.Show();
            Application.DoEvents();
            _control = Feld<eEinspOverviewBaseControl>(_form.Controls[0], "_control");
        }

        /// <summary>
        /// Numbers are returned in the grid's visible row order, so comparisons such as {2, 1} also
        /// check the sort order.
        /// </summary>
        private int[] Nummern()
        {
            return Enumerable.Range(0, View.RowCount).Select(h => (int)View.GetDataRow(h)["EinspruchsNr"]).ToArray();
        }

        /// <summary>
        /// The visible position of the number is used as the row handle; a number not in the grid
        /// yields -1.
        /// </summary>
        private void Waehle(int einspruchsNr)
        {
            View.SelectRows(Array.IndexOf(Nummern(), einspruchsNr));
            Application.DoEvents();
        }

        private XElement Einspruch(int nr)
        {
            // Reads the file fresh, so host writes are seen; returns null when no appeal has that
            // number, as the delete test expects.
            return XDocument.Load(_daten).Descendants("Einspruch").FirstOrDefault(e => (int)e.Attribute("EinspruchsNr") == nr);
        }

        /// <summary>Acts on the next windows that pass the test, one action each, as they are shown.</summary>
        private static void Antworte(Func<Form, bool> welches, params Action<Form>[] aktionen)
        {
            // A Windows Forms timer ticks on the UI thread whenever messages are pumped, including
            // inside a modal dialog's loop, so the actions run while the click that opened the
            // dialog is still blocked.
            var offen = aktionen.ToList();
            var timer = new Timer { Interval = 50 };
            // The window just handled can still be visible while it closes; remembering it stops
            // one window from using up two actions. In the locked-delete test, the first message
            // box gets Yes and a later, different one gets OK.
            Form letztes = null;
            timer.Tick += (s, e) =>
            {
                // The last matching visible form is the one opened most recently.
                var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f != letztes && welches(f));
                if (form == null) return;
                letztes = form;
                offen[0](form);
                offen.RemoveAt(0);
                if (offen.Count == 0) timer.Stop();
            };
            timer.Start();
        }

        /// <summary>
        /// Moves the focus to the note (as a click there would, so the field left is validated)
        /// and waits until the dialog's background checks have shown their results.
        /// </summary>
        private static void WarteAufPruefung(Form dlg)
        {
            // Focusing the note raises validation of the field that was left, as a real click
            // would; Find searches nested controls, and [0] throws if the note is missing.
            dlg.ActiveControl = dlg.Controls.Find("memoEditNotiz", true)[0];
            Application.DoEvents();
            object bo = Feld<object>(dlg, "_bo");
            // Up to 500 rounds of 20 ms, about 10 seconds, with messages pumped so that results
            // posted back to the UI context are applied; the assert afterwards turns a timeout
            // into a failure.
            for (int i = 0; i < 500 && !(bool)Rufe(bo, "CanClose", false); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.True((bool)Rufe(bo, "CanClose", false));
        }

        /// <summary>Stores the dialog's appeal with "Speichern und Schließen".</summary>
        private static void SpeichernUndSchliessen(Form dlg)
        {
            WarteAufPruefung(dlg);
            // The store-and-close button sits on the nested base control, not on the dialog
            // itself.
            Feld<BarButtonItem>(Feld<object>(dlg, "eEinspruchBaseControl1"), "barButtonItemStoreClose").PerformClick();
        }

        private static bool IstMeldung(Form f)
        {
            // Message boxes are recognised by the name of their form type.
            return f.GetType().Name == "MessageBoxForm";
        }

        [Fact]
        public void Uebersicht_ZeigtDieEinspruecheDerSelektion()
        {
            Oeffne("");
            Assert.Equal(new[] { 2, 1 }, Nummern());
            var mandant = View.Columns["Mandantenname"];
            Assert.Equal("Muster GmbH", View.GetRowCellDisplayText(0, mandant));
            Assert.Equal("II.2024", View.GetDataRow(0)["Zeitraum"]);
            Assert.Equal("erledigt", View.GetDataRow(0)["StatusInfo"]);
            Assert.Equal("", View.GetRowCellDisplayText(0, View.Columns["FristenkontollbuchNr"]));
            Assert.Equal("JK", View.GetDataRow(1)["Mitarbeiter"]);
            // Disposed here because Dispose only disposes the form that the second Oeffne stores
            // in _form.
            _form.Dispose();

            // With this selection, only appeal 1 is listed.
            Oeffne("Einspruchstatusinfo=None");
            Assert.Equal(new[] { 1 }, Nummern());
        }

        [Fact]
        public void Auswahl_SchaltetDieAktionenFrei()
        {
            Oeffne("");
            // Expected enabling: delete is off with no selection and on with two rows; copy is off
            // with two rows and on with exactly one.
            Assert.False(Feld<BarButtonItem>(_control, "barButtonItemDelete").Enabled);
            View.SelectRows(0, 1);
            Assert.True(Feld<BarButtonItem>(_control, "barButtonItemDelete").Enabled);
            Assert.False(Feld<BarButtonItem>(_control, "barButtonItemCopy").Enabled);
            Waehle(1);
            Assert.True(Feld<BarButtonItem>(_control, "barButtonItemCopy").Enabled);
        }

        [Fact]
        public void NeueSelektion_LaedtDieGewaehlteSelektion()
        {
            Oeffne("");
            // The selection dialog is found by its caption; setting DialogResult on a modal form
            // closes it with that result.
            Antworte(f => f.Text == "eEinspruchAuswahl", f =>
            {
                f.Controls.OfType<ListBox>().Single().SelectedIndex = 2;
                f.DialogResult = DialogResult.OK;
            });
            Klick("barButtonItemSelect");
            Assert.Equal(new[] { 2 }, Nummern());
        }

        [Fact]
        public void Loeschen_FragtUndEntferntDieGewaehltenEinsprueche()
        {
            Oeffne("");
            Waehle(2);
            // The delete confirmation is answered Yes.
            Antworte(IstMeldung, f => f.DialogResult = DialogResult.Yes);
            Klick("barButtonItemDelete");
            Assert.Equal(new[] { 1 }, Nummern());
            Assert.Null(Einspruch(2));
        }

        [Fact]
        public void Loeschen_EinesGesperrtenEinspruchsMeldetDenFehler()
        {
            Oeffne("");
            // Appeal 1 is fetched with the flag true through a separate library connection and
            // held by the using block while the delete runs; the test expects one extra message,
            // the appeal still in the file and the grid unchanged.
            var kanzlei = (RConnect.Definitions.Kanzlei.IKanzlei2)new RConnect.Definitions.BoLibraryConnectionHelper().BoLibrary.GetKanzlei(1);
            using (kanzlei.GetEinspruchsContainer().GetEinspruch(1, true))
            {
                Waehle(1);
                int meldungen = 0;
                Antworte(IstMeldung, f => f.DialogResult = DialogResult.Yes, f => { meldungen++; f.DialogResult = DialogResult.OK; });
                Klick("barButtonItemDelete");
                Assert.Equal(1, meldungen);
                Assert.NotNull(Einspruch(1));
                Assert.Equal(new[] { 2, 1 }, Nummern());
            }
        }

        [Fact]
        public void Erledigt_MarkiertDieGewaehltenEinsprueche()
        {
            Oeffne("");
            Waehle(1);
            Klick("barButtonItemSetready");
            // Marking as done writes the status attribute to the file and also updates the grid
            // row.
            Assert.Equal("EDA", (string)Einspruch(1).Attribute("Einspruchstatusinfo"));
            Assert.Equal("erledigt", View.GetDataRow(Array.IndexOf(Nummern(), 1))["StatusInfo"]);
        }

        [Fact]
        public void Aktualisieren_LiestNeueEinspruecheEin()
        {
            Oeffne("");
            var doc = XDocument.Load(_daten);
            // A copy of the first appeal gets number 5 and is written straight into the file,
            // bypassing the host, so only the refresh can make it appear; the expected list {5, 2,
            // 1} shows it sorted first.
            var neu = new XElement(doc.Descendants("Einspruch").First());
            neu.SetAttributeValue("EinspruchsNr", 5);
            doc.Root.Element("Datenbank").Add(neu);
            doc.Save(_daten);
            Klick("barButtonItemRefresh");
            Assert.Equal(new[] { 5, 2, 1 }, Nummern());
        }

        [Fact]
        public void EintragGeaendert_LaedtDieZeileNeu()
        {
            Oeffne("");
            var doc = XDocument.Load(_daten);
            var einspruch = doc.Descendants("Einspruch").First(e => (int)e.Attribute("EinspruchsNr") == 2);
            einspruch.SetAttributeValue("TransferTicket", "T-42");
            // SetAttributeValue with null removes the attribute, which the reloaded row shows as
            // DBNull.
            einspruch.SetAttributeValue("Fristende", null);
            doc.Save(_daten);
            // The entry-changed topic carries the appeal number as text; appeal 2 is row 0 in the
            // default order.
            _host.OnRaiseTextChanged(this, new Dorrinex.Framework.Base.ChangeEventArgs<string>(null, HostApplication.EintragTopic, "2"));
            Assert.Equal("T-42", View.GetDataRow(0)["Transferticket"]);
            Assert.Equal(DBNull.Value, View.GetDataRow(0)["Fristende"]);
        }

        [Fact]
        public void MandantGewechselt_SchliesstDieUebersicht()
        {
            Oeffne("");
            Assert.True(_host.OffeneLinks.ContainsKey(Program.UebersichtUri));
            // Switching the client number closes the overview; DoEvents lets the close finish
            // before the link table is checked.
            _host.RaiseNumberChanged(HostApplication.ClientTopic, 2);
            Application.DoEvents();
            Assert.False(_host.OffeneLinks.ContainsKey(Program.UebersichtUri));
        }

        [Fact]
        public void Neu_LegtImDialogEinenEinspruchAnUndLaedtDieListe()
        {
            Oeffne("");
            Antworte(f => f is eEinspruchDlg, dlg =>
            {
                var mandant = dlg.Controls.Find("textMdtNr", true)[0];
                mandant.Text = "2";
                // OnValidating is called directly so that the client number is looked up as it
                // would be on leaving the field.
                Rufe(mandant, "OnValidating", new System.ComponentModel.CancelEventArgs());
                ((DevExpress.XtraEditors.ComboBoxEdit)dlg.Controls.Find("comboBoxEBV", true)[0]).SelectedItem = "Kanzlei";
                SpeichernUndSchliessen(dlg);
            });
            Klick("barButtonItemNew");
            Assert.Equal(new[] { 3, 2, 1 }, Nummern());
            Assert.Equal(2, (int)Einspruch(3).Attribute("MandantNr"));
            // The file stores the recipient in a different form from the combo box text "Kanzlei".
            Assert.Equal("KANZLEI", (string)Einspruch(3).Attribute("Emfangsbevollmaechtigter"));

            // reopened, it shows its client and its recipient
            string name = null, empfaenger = null;
            Waehle(3);
            Antworte(f => f is eEinspruchDlg, dlg =>
            {
                WarteAufPruefung(dlg);
                name = dlg.Controls.Find("textMdtName", true)[0].Text;
                empfaenger = dlg.Controls.Find("comboBoxEBV", true)[0].Text;
                // A message box shown while closing the reopened dialog is answered No.
                Antworte(IstMeldung, f => f.DialogResult = DialogResult.No);
                dlg.Close();
            });
            Klick("barButtonItemDetails");
            Assert.Equal("Muster GmbH", name);
            Assert.Equal("Kanzlei", empfaenger);
        }

        [Fact]
        public void Spaltenkopf_SortiertDieZeilen_DieGewaehlteZeileBleibtIhrEinspruch()
        {
            Oeffne("");
            var tabelle = Feld<DataGridView>(Feld<DevExpress.XtraGrid.GridControl>(_control, "gridControlOverview"), "_table");
            // Row index -1 gives the header cell of column 0; one click switches the order to
            // ascending, {1, 2}.
            Klicke(tabelle, tabelle.GetCellDisplayRectangle(0, -1, false)); // the header "E-Nr."
            Assert.Equal(new[] { 1, 2 }, Nummern());
            var zeile = tabelle.Rows[tabelle.Rows.Count - 1];
            Klicke(tabelle, tabelle.GetCellDisplayRectangle(0, zeile.Index, false));
            int geoeffnet = 0;
            Antworte(f => f is eEinspruchDlg, dlg => { WarteAufPruefung(dlg); geoeffnet = ((eEinspruchDlg)dlg).Einspruch.EinspruchsNr; dlg.Close(); });
            Klick("barButtonItemDetails");
            // The dialog must show the appeal of the clicked row, compared as text with the cell's
            // value.
            Assert.Equal(zeile.Cells[0].Value, geoeffnet.ToString());
        }

        [Fact]
        public void Details_OeffnetDenGewaehltenEinspruchPerKnopfUndDoppelklick()
        {
            Oeffne("");
            var geoeffnet = new System.Collections.Generic.List<int>();
            Action<Form> schliessen = dlg => { WarteAufPruefung(dlg); geoeffnet.Add(((eEinspruchDlg)dlg).Einspruch.EinspruchsNr); dlg.Close(); };
            Waehle(1);
            Antworte(f => f is eEinspruchDlg, schliessen);
            Klick("barButtonItemDetails");

            Waehle(2);
            var grid = Feld<DevExpress.XtraGrid.GridControl>(_control, "gridControlOverview");
            var tabelle = Feld<DataGridView>(grid, "_table");
            var zelle = tabelle.GetCellDisplayRectangle(0, tabelle.Rows.Count - 2, false);
            // OnDoubleClick gets EventArgs.Empty with no coordinates, so the screen cursor is
            // first placed 5 pixels inside the cell.
            Cursor.Position = tabelle.PointToScreen(new System.Drawing.Point(zelle.X + 5, zelle.Y + 5));
            Antworte(f => f is eEinspruchDlg, schliessen);
            Rufe(tabelle, "OnDoubleClick", EventArgs.Empty);
            // The button opens appeal 1 first and the double-click opens appeal 2 second, so the
            // order is checked as well.
            Assert.Equal(new[] { 1, 2 }, geoeffnet);
        }

        [Fact]
        public void Kopieren_SpeichertDieKopieAlsNeuenEinspruch()
        {
            Oeffne("");
            Waehle(1);
            Antworte(f => f is eEinspruchDlg, SpeichernUndSchliessen);
            Klick("barButtonItemCopy");
            Assert.Equal(new[] { 3, 2, 1 }, Nummern());
            var kopie = Einspruch(3);
            // The copy keeps the keyword of its reason and gets its status reset to None.
            Assert.Equal("Werbungskosten", (string)kopie.Element("Begruendung").Attribute("Schlagwort"));
            Assert.Equal(RConnect.Definitions.Enums.eEinspruchMerker.None, Enum.Parse(typeof(RConnect.Definitions.Enums.eEinspruchMerker), (string)kopie.Attribute("Einspruchstatusinfo")));
        }

        [Fact]
        public void GridMenueUndAnsichten_WirkenAufDerUebersicht()
        {
            Oeffne("");
            var tabelle = Feld<DataGridView>(Feld<DevExpress.XtraGrid.GridControl>(_control, "gridControlOverview"), "_table");
            var kopf = tabelle.GetColumnDisplayRectangle(0, false);
            // A right mouse-up over the header of column 0 opens the profile controller's menu,
            // which is hidden again so that later steps are not blocked.
            Rufe(tabelle, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, kopf.X + 5, kopf.Y + 5, 0));
            var controller = Feld<Dorrinex.Windows.DX.GridProfileController>(_control, "gridProfileController1");
            var menue = Feld<PopupMenu>(controller, "_menu");
            Assert.NotEmpty(menue.ItemLinks);
            menue.HidePopup();

            View.Columns["Zeitraum"].Visible = false;
            // Views are saved under the per-test profile root; loading the standard view shows the
            // column again and loading "Kompakt" hides it again.
            Dorrinex.Windows.DX.GridProfileController.SaveView("Kompakt", View, false);
            Assert.True(controller.LoadView(Dorrinex.Windows.DX.GridProfileController.StandardViewName, View, false));
            Assert.True(View.Columns["Zeitraum"].Visible);
            Assert.True(controller.LoadView("Kompakt", View, false));
            Assert.False(View.Columns["Zeitraum"].Visible);
        }
    }
}
