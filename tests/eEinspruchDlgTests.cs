/*
 * Tests the appeal dialog by starting it modally through its StartDialog entry points. Each test
 * works on its own copy of the sample data XML, and results are checked by reloading that file.
 * Dialog drives every test with a WinForms timer. Each tick either answers an open modal window
 * or, when none is open, posts the next step into the dialog. When the steps run out it closes the
 * dialog and returns StartDialog's result. Answers queued with Antworte are used in order.
 * Exceptions from answers and steps are gathered in _fehler and must be absent, and message box
 * texts are kept in _meldungen by index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Common.App.Kanzlei.eEinspruch;
using DevExpress.XtraBars;
using eEinspruchHost;
using RConnect.Definitions.Enums;
using Xunit;
using static Dorrinex.Tests.TestHelpers;

namespace Dorrinex.Tests
{
    /// <summary>
    /// The jobs of the appeal dialog (004) and its controls, started as the host starts them, over
    /// a copy of the host's sample data.
    /// </summary>
    [Collection("eEinspruch")]
    public class eEinspruchDlgTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder. The Anschreiben output is written beside the
        /// data file in this folder.
        /// </summary>
        private readonly string _ordner = Path.Combine(Path.GetTempPath(), "eEinspruchDlg_" + Guid.NewGuid().ToString("N"));
        private readonly string _daten;
        private readonly HostApplication _host;
        private readonly List<Exception> _fehler = new List<Exception>();
        private readonly List<string> _meldungen = new List<string>();

        public eEinspruchDlgTests()
        {
            // The sample file is copied, so saves never touch the one in the output folder.
            _daten = Path.Combine(Directory.CreateDirectory(_ordner).FullName, "Daten.xml");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "eEinspruchDaten.xml"), _daten);
            // The host is started on the copy, and the dialog is expected to read and write it
            // from there; Einspruch checks the result by reloading the file.
            _host = Program.Start(_daten);
            // A WinForms synchronization context on the test thread makes work posted through
            // SynchronizationContext.Current run in this thread's message loop.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }

        public void Dispose()
        {
            Directory.Delete(_ordner, true);
        }

        private XElement Einspruch(int nr)
        {
            // The file is reloaded on every call, so it shows what the dialog saved so far. The
            // result is null when no appeal has that number.
            return XDocument.Load(_daten).Descendants("Einspruch").FirstOrDefault(e => (int)e.Attribute("EinspruchsNr") == nr);
        }

        /// <summary>
        /// Answers are used first in, first out, one for each modal window in the order the windows
        /// appear.
        /// </summary>
        private readonly Queue<Action<Form>> _antworten = new Queue<Action<Form>>();

        private static T Wert<T>(XElement e, string name)
        {
            // The attribute text is parsed as a name of the enum type T; Enum.Parse also accepts a
            // number in the text.
            return (T)Enum.Parse(typeof(T), (string)e.Attribute(name));
        }

        /// <summary>The next modal window (message box, picker, selection) is answered so.</summary>
        private void Antworte(params Action<Form>[] antworten)
        {
            // New answers join the end of the queue. A step can therefore queue the answer for a
            // window it opens, and the next ticks answer it.
            foreach (var a in antworten) _antworten.Enqueue(a);
        }

        private static Action<Form> Mit(DialogResult ergebnis)
        {
            // Setting DialogResult closes a window shown modally with that result.
            return f => f.DialogResult = ergebnis;
        }

        /// <summary>Chooses the row of a picker's list.</summary>
        private static Action<Form> Waehle(int zeile)
        {
            return f =>
            {
                // The picker must hold exactly one ListBox, and the row index counts from zero.
                f.Controls.OfType<ListBox>().Single().SelectedIndex = zeile;
                f.DialogResult = DialogResult.OK;
            };
        }

        /// <summary>
        /// Starts the dialog and runs the steps in it once it is shown, one per timer tick, then
        /// closes it. Modal windows get the next of _antworten (else OK); the texts of message
        /// boxes are kept in _meldungen.
        /// </summary>
        private int Dialog(Func<eEinspruchDlg, int> start, params Action<eEinspruchDlg>[] schritte)
        {
            var offen = new Queue<Action<eEinspruchDlg>>(schritte);
            var dlg = new eEinspruchDlg();
            // schliessen makes the close happen only once. laeuft stops a second step from being
            // posted while one is still waiting or running.
            bool schliessen = true, laeuft = false;
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // The last visible form other than the dialog that is modal or is a message
                    // box counts as the window to answer.
                    var modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f != dlg && (f.Modal || f.GetType().Name == "MessageBoxForm"));
                    if (modal != null)
                    {
                        // The buttons are listed before any answer runs, since they are needed for
                        // the default reply.
                        var knoepfe = modal.Controls.OfType<Button>().ToList();
                        if (modal.GetType().Name == "MessageBoxForm")
                            _meldungen.Add(Convert.ToString(modal.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(modal)));
                        try
                        {
                            // Without a queued answer, the window gets "No" if it has that button,
                            // otherwise its first button. An unanswered save prompt is therefore
                            // refused, not accepted.
                            if (_antworten.Count > 0) _antworten.Dequeue()(modal);
                            else (knoepfe.FirstOrDefault(k => k.Text == "No") ?? knoepfe.First()).PerformClick();
                        }
                        catch (Exception ex)
                        {
                            _fehler.Add(ex);
                            // A failed answer is recorded and the window is cancelled, so the
                            // dialog can go on rather than wait.
                            modal.DialogResult = DialogResult.Cancel;
                        }
                        // A tick that found a window does nothing else. Steps wait until no modal
                        // window is open.
                        return;
                    }
                    // Before ShowDialog shows the dialog, and after it closes, no step is posted.
                    if (laeuft || !dlg.Visible) return;
                    // Each step runs posted, out of the timer's handler, so that the windows it
                    // opens are answered by the next ticks.
                    laeuft = true;
                    dlg.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            // After the last step the dialog is closed once. Closing may raise a
                            // save prompt, which later ticks answer. If that answer is Cancel the
                            // dialog stays open and is not closed again.
                            if (offen.Count > 0) offen.Dequeue()(dlg);
                            else if (schliessen) { schliessen = false; dlg.Close(); }
                        }
                        catch (Exception ex)
                        {
                            _fehler.Add(ex);
                            // After a failure the remaining steps are dropped, so the next tick
                            // goes straight to closing the dialog.
                            offen.Clear();
                        }
                        laeuft = false;
                    }));
                };
                timer.Start();
                // start blocks in the dialog's modal loop until it closes. All the ticks run
                // inside that loop, and the value it returns is what the test checks.
                int ret = start(dlg);
                // Failures from answers and steps are reported here, once the dialog is closed.
                Assert.Empty(_fehler);
                return ret;
            }
        }

        private static T Steuer<T>(eEinspruchDlg dlg, string control, string feld)
        {
            // This reads a private field of a control that is itself held in a private field of
            // the dialog.
            return Feld<T>(Feld<object>(dlg, control), feld);
        }

        private static void Klick(eEinspruchDlg dlg, string item)
        {
            // Toolbar items live on the base control. PerformClick runs the item's handler as a
            // click would.
            Steuer<BarButtonItem>(dlg, "eEinspruchBaseControl1", item).PerformClick();
        }

        private static int Neu(eEinspruchDlg d) { return d.StartDialog("1", "0", "1"); }
        private static int Frist7(eEinspruchDlg d) { return d.StartDialog("1", "7", "1"); }
        /// <summary>
        /// Nr1 opens the existing appeal number 1, as the window titles and saved notes in the
        /// tests show.
        /// </summary>
        private static int Nr1(eEinspruchDlg d) { return d.StartDialog(null, 1, 1, true); }

        [Fact]
        public void Neu_AusFristeintrag_FragtBeimSchliessenUndSpeichert()
        {
            string titel = null;
            // The only prompt, asked when the dialog closes after its steps, is answered Yes.
            Antworte(Mit(DialogResult.Yes));
            Assert.Equal(1, Dialog(Frist7, d => titel = d.Text));
            Assert.Equal("eEinspruch zum Einkommensteuerbescheid 2023 vom 10.06.2024", titel);
            Assert.Contains("Soll der neue Eintrag gespeichert werden?", _meldungen[0]);
            // The new entry is expected to be stored as appeal number 3, with client 1 and
            // deadline entry 7 taken from Frist7's arguments.
            var neu = Einspruch(3);
            Assert.Equal("1", (string)neu.Attribute("MandantNr"));
            Assert.Equal("2023", (string)neu.Attribute("Veranlagungsjahr"));
            Assert.Equal("7", (string)neu.Attribute("FristenkontrollbuchNr"));
            Assert.Equal("Begründung wird nachgereicht.", (string)neu.Element("Begruendung").Attribute("Schlagwort"));
        }

        [Fact]
        public void Bearbeiten_AbbrechenBleibtOffen_JaSpeichertDieNotiz()
        {
            var geladen = new List<object>();
            // The steps below run in this order. Step 1 reads the loaded fields and edits the
            // note. Step 2's Close raises the prompt, and the queued Cancel keeps the dialog open.
            // Step 3 queues Yes, and the final close asks again and saves, which gives two
            // messages.
            Antworte(Mit(DialogResult.Cancel));
            int ret = Dialog(Nr1,
                d =>
                {
                    geladen.Add(d.Text);
                    geladen.Add(Steuer<Control>(d, "eEinspruchBeteiligtenControl1", "textMdtName").Text);
                    geladen.Add(Steuer<Control>(d, "eEinspruchVerwaltungsControl1", "comboBoxVerwAkt").Text);
                    geladen.Add(Steuer<Control>(d, "eEinspuchNotizControl1", "textStatus").Text);
                    Steuer<DevExpress.XtraEditors.MemoEdit>(d, "eEinspuchNotizControl1", "memoEditNotiz").Text = "Rückruf am Montag";
                },
                d => d.Close(),
                d => Antworte(Mit(DialogResult.Yes)));
            Assert.Equal(new object[] { "Fiscora eEinspruch - Einspruchnummer <1>", "Erika Musterfrau", "Einkommensteuer - Festsetzung", "eEinspruch angelegt" }, geladen);
            // A return value of 1 goes with a saved change, while in
            // Bearbeiten_NeinVerwirftDieAenderung refusing the change gives 0.
            Assert.Equal(1, ret);
            Assert.Equal(2, _meldungen.Count);
            Assert.Contains("Sollen die Änderungen gespeichert werden?", _meldungen[0]);
            Assert.Equal("Rückruf am Montag", (string)Einspruch(1).Attribute("Notiz"));
        }

        [Fact]
        public void Bearbeiten_NeinVerwirftDieAenderung()
        {
            Antworte(Mit(DialogResult.No));
            Assert.Equal(0, Dialog(Nr1, d => Steuer<DevExpress.XtraEditors.MemoEdit>(d, "eEinspuchNotizControl1", "memoEditNotiz").Text = "verworfen"));
            // After No, the note keeps its value from the sample data.
            Assert.Equal("Belege angefordert", (string)Einspruch(1).Attribute("Notiz"));
        }

        [Fact]
        public void Kopie_WirdAlsNeuerEinspruchGespeichert()
        {
            Antworte(Mit(DialogResult.Yes));
            // Saving the copy adds appeal number 3 with its status info reset to None, and appeal
            // 1 stays in the file.
            Assert.Equal(1, Dialog(d => d.StartDialogNewCopy(null, 1, 1, false)));
            var kopie = Einspruch(3);
            Assert.Equal("1", (string)kopie.Attribute("MandantNr"));
            Assert.Equal(eEinspruchMerker.None, Wert<eEinspruchMerker>(kopie, "Einspruchstatusinfo"));
            Assert.Equal("Werbungskosten", (string)kopie.Element("Begruendung").Attribute("Schlagwort"));
            Assert.NotNull(Einspruch(1));
        }

        [Fact]
        public void Pruefung_SetztDieSymboleDerFelder()
        {
            object verify = null, stop = null;
            // The two empty steps delay the reads by two rounds of posted work before the toolbar
            // image and the stop icon are read.
            Dialog(Neu, d => { }, d => { },
                d => verify = Steuer<BarButtonItem>(d, "eEinspruchBaseControl1", "barButtonItemVerify").ImageOptions.ImageIndex,
                d => stop = Steuer<DevExpress.XtraEditors.LabelControl[]>(d, "eEinspruchBeteiligtenControl1", "lblStopIcons")[0].Visible);
            Assert.Equal(772, verify);
            Assert.Equal(true, stop);
        }

        [Fact]
        public void Speichern_SpeichertUndBleibtOffen()
        {
            XElement neu = null;
            // Store saves while the dialog stays open, so the next step already finds appeal 3 in
            // the file. The later close raises no prompt.
            Assert.Equal(1, Dialog(Frist7, d => Klick(d, "barButtonItemStore"), d => neu = Einspruch(3)));
            Assert.Empty(_meldungen);
            Assert.Equal("7", (string)neu.Attribute("FristenkontrollbuchNr"));
        }

        [Fact]
        public void SpeichernUndSchliessen_SpeichertUndSchliesst()
        {
            // The last step fails if it ever runs. Once StoreClose has closed the dialog, no
            // further step is posted.
            Assert.Equal(1, Dialog(Nr1, d => Steuer<DevExpress.XtraEditors.MemoEdit>(d, "eEinspuchNotizControl1", "memoEditNotiz").Text = "erledigt", d => Klick(d, "barButtonItemStoreClose"), d => Assert.True(false, "noch offen")));
            Assert.Equal("erledigt", (string)Einspruch(1).Attribute("Notiz"));
        }

        [Fact]
        public void Pruefung_ZeigtDieMeldungen_KlickFokussiertDasFeld()
        {
            ERICReport report = null;
            bool fokus = false;
            Dialog(Neu,
                d => Steuer<DevExpress.XtraEditors.TextEdit>(d, "eEinspruchBeteiligtenControl1", "textMdtNr").Text = "1",
                d => Klick(d, "barButtonItemVerify"),
                d =>
                {
                    // The report window is found in OpenForms; being checked with Single, it must
                    // be the only one open.
                    report = Application.OpenForms.OfType<ERICReport>().Single();
                    var tabelle = Feld<eEinspruchDataSet>(report, "_quellDataSet").ErrorReportTable;
                    Assert.True(tabelle.Rows.Count > 0);
                    var gitter = Feld<Control>(report, "gridControl1").Controls.OfType<DataGridView>().Single();
                    // The grid row is taken to have the same index as its table row. Code 3 picks
                    // the message whose row is clicked below.
                    var zeile = tabelle.Rows.Cast<eEinspruchDataSet.ErrorReportTableRow>().ToList().FindIndex(r => r.Code == 3);
                    // the row shows every line of the message
                    var text = ((eEinspruchDataSet.ErrorReportTableRow)tabelle.Rows[zeile]).Text;
                    Assert.Contains("\n", text);
                    // A multi-line message must get a row at least as tall as its measured text.
                    Assert.True(gitter.Rows[zeile].Height >= TextRenderer.MeasureText(text, gitter.Font).Height);
                    var zelle = gitter.GetCellDisplayRectangle(0, zeile, false);
                    // A mouse-down on the message's first cell moves focus to the field it names;
                    // the next step checks that this is the notice date field.
                    Rufe(gitter, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, zelle.X + 2, zelle.Y + 2, 0));
                },
                d => fokus = Steuer<Control>(d, "eEinspruchVerwaltungsControl1", "textBescheidDt").Focused,
                d => report.Close());
            // The label is read after the dialog has closed, from the report object kept in
            // report.
            Assert.Equal("Die Elsterprüfung war nicht erfolgreich", Feld<Control>(report, "lblGeneralStatus").Text);
            Assert.True(fokus);
        }

        [Fact]
        public void Generieren_LegtDenElsterauftragAn_Elsterauftraege_OeffnetDieAuftragsliste()
        {
            bool elsterauftraege = false;
            // The question whether to switch to the job list is refused. The second message, from
            // the job-list button, is then answered by the default reply.
            Antworte(Mit(DialogResult.No));
            Assert.Equal(1, Dialog(Nr1, d => Klick(d, "barButtonItemSend"), d =>
            {
                elsterauftraege = Steuer<BarButtonItem>(d, "eEinspruchBaseControl1", "barButtonElsterView").Enabled;
                Klick(d, "barButtonElsterView");
            }, d => Assert.True(false, "noch offen")));
            Assert.True(elsterauftraege);
            Assert.Contains("Wollen Sie in die Elster-Auftragsliste wechseln?", _meldungen[0]);
            Assert.Contains("dorrinex-net://Dorrinex/App/Global/Elster/ElsterViewer?mandant=1", _meldungen[1]);
            Assert.Equal(2, _meldungen.Count);
            var esp = Einspruch(1);
            // Status "2" is the value that MapStatus turns into "Elsterauftrag angelegt", as
            // Regeln_StatusMandantUndFeldnamen shows.
            Assert.Equal("2", (string)esp.Attribute("Einspruchstatus"));
            var auftrag = XDocument.Load(_daten).Descendants("ElsterAuftrag").Single();
            // The appeal and the new job are linked by the appeal's processing Guid.
            Assert.Equal((string)esp.Attribute("GUIDVerarbeitung"), (string)auftrag.Attribute("Guid"));
            Assert.Equal("ERFASST", (string)auftrag.Attribute("Status"));
        }

        [Fact]
        public void Anschreiben_SchreibtDasAnschreiben()
        {
            Dialog(Nr1, d => Klick(d, "barButtonItemAnschreiben"));
            // The letter is written as Anschreiben/Einspruch_1.txt beside the data file.
            string text = File.ReadAllText(Path.Combine(_ordner, "Anschreiben", "Einspruch_1.txt"));
            Assert.Contains("Einspruch für Erika Musterfrau, Steuernummer 11/222/33333", text);
            Assert.Contains("Die Fahrtkosten wurden nicht berücksichtigt.", text);
        }

        [Fact]
        public void Vorschau_OeffnetDieDatenDesAuftrags()
        {
            string vorschau = Path.Combine(Path.GetTempPath(), "ElsterVorschau.xml");
            // The old preview file is deleted first, so a file left by an earlier run can't
            // satisfy the check.
            File.Delete(vorschau);
            string status = null;
            Dialog(Nr1, d => Klick(d, "barButtonItemVerify"),
                d =>
                {
                    var report = Application.OpenForms.OfType<ERICReport>().Single();
                    status = Feld<Control>(report, "lblGeneralStatus").Text;
                    Feld<Button>(report, "btnVorschau").PerformClick();
                },
                d => Application.OpenForms.OfType<ERICReport>().Single().Close());
            Assert.Equal("Die Elsterprüfung war erfolgreich", status);
            Assert.Contains("Musterfrau", File.ReadAllText(vorschau));
        }

        [Fact]
        public void Beteiligte_MandantUndMitarbeiterPruefenUndWaehlen()
        {
            var beteiligte = new Dictionary<string, object>();
            // The first pick answers the picker opened when the unknown client number 9 is
            // validated, and selects its second row.
            Antworte(Waehle(1));
            Dialog(Neu, d =>
            {
                var c = Feld<object>(d, "eEinspruchBeteiligtenControl1");
                Assert.Equal("Steuerkanzlei Muster", Feld<Control>(c, "comboBoxKanzlei").Text);
                Assert.Equal("Hauptsitz", Feld<Control>(c, "comboBoxStandort").Text);
                Feld<Control>(c, "textMdtNr").Text = "9";
                // The Validating handler is called directly with a fresh CancelEventArgs and a
                // null sender.
                Rufe(c, "textMdtNr_Validating", null, new CancelEventArgs());
            }, d =>
            {
                var c = Feld<object>(d, "eEinspruchBeteiligtenControl1");
                var ma = Feld<DevExpress.XtraEditors.TextEdit>(c, "textMitarbeiterNr");
                ma.Text = "7";
                var pruefung = new CancelEventArgs();
                Rufe(c, "textMitarbeiterNr_Validating", null, pruefung);
                // For an unknown employee, Cancel is set and the reason goes to the editor's
                // ErrorText.
                beteiligte["unbekannt"] = pruefung.Cancel + " " + ma.ErrorText;
                // The search button's picker gets the first row.
                Antworte(Waehle(0));
                Feld<Button>(c, "btnMitarbeitersuche").PerformClick();
            }, d =>
            {
                var c = Feld<object>(d, "eEinspruchBeteiligtenControl1");
                foreach (var name in new[] { "textMdtNr", "textMdtName", "textHauptAPNr", "textHauptAPName", "textMitarbeiterNr", "textMitarbeitername", "comboBoxEinspruchfuehrer" })
                    beteiligte[name] = Feld<Control>(c, name).Text;
                Feld<DevExpress.XtraEditors.ComboBoxEdit>(c, "comboBoxEBV").SelectedIndex = 1;
                beteiligte["adresse"] = Feld<DevExpress.XtraEditors.ComboBoxEdit>(c, "comboBoxAdrTypEBV").SelectedIndex;
                // This Yes is queued for the save prompt that comes when the dialog closes after
                // this step.
                Antworte(Mit(DialogResult.Yes));
            });
            Assert.Equal("True Mitarbeiter mit Nummer 7 ist unbekannt", beteiligte["unbekannt"]);
            Assert.Equal("2 Muster GmbH 2 JK 1 Anna Berger Unternehmen",
                String.Join(" ", new[] { "textMdtNr", "textMdtName", "textHauptAPNr", "textHauptAPName", "textMitarbeiterNr", "textMitarbeitername", "comboBoxEinspruchfuehrer" }.Select(n => beteiligte[n])));
            Assert.Equal(1, beteiligte["adresse"]);
            var neu = Einspruch(3);
            Assert.Equal("2", (string)neu.Attribute("MandantNr"));
            Assert.Equal(eEinspruchsBeteiligte.Unternehmen, Wert<eEinspruchsBeteiligte>(neu, "Einspruchsfuehrer"));
            Assert.Equal(eEinspruchsBeteiligte.Kanzlei, Wert<eEinspruchsBeteiligte>(neu, "Emfangsbevollmaechtigter"));
            // The asserts expect the chosen parties saved as enum names and the employee as "1:1".
            Assert.Equal("1:1", (string)neu.Attribute("Mitarbeiter"));
        }

        [Fact]
        public void Verwaltungsakt_FuelltAnsprechpartnerUndFinanzamt_StichtagStattZeitraum()
        {
            var werte = new List<object>();
            Dialog(Neu, d =>
            {
                var c = Feld<object>(d, "eEinspruchBeteiligtenControl1");
                Feld<Control>(c, "textMdtNr").Text = "1";
                Rufe(c, "textMdtNr_Validating", null, new CancelEventArgs());
                // Choosing the second entry after validating client 1 fills the employee, tax
                // office and tax number fields.
                Steuer<DevExpress.XtraEditors.ComboBoxEdit>(d, "eEinspruchVerwaltungsControl1", "comboBoxVerwAkt").SelectedIndex = 1;
            }, d =>
            {
                werte.Add(Steuer<Control>(d, "eEinspruchBeteiligtenControl1", "textMitarbeiterNr").Text);
                werte.Add(Steuer<Control>(d, "eEinspruchVerwaltungsControl1", "textFinanzamt").Text);
                werte.Add(Steuer<Control>(d, "eEinspruchVerwaltungsControl1", "textStNr").Text);
                // Entry 9 swaps the period field for a single reference date and relabels it
                // "Stichtag".
                Steuer<DevExpress.XtraEditors.ComboBoxEdit>(d, "eEinspruchVerwaltungsControl1", "comboBoxVerwAkt").SelectedIndex = 9;
                werte.Add(Steuer<Control>(d, "eEinspruchVerwaltungsControl1", "textEditStichtag").Visible);
                werte.Add(Steuer<Control>(d, "eEinspruchVerwaltungsControl1", "comboBoxEditZeitraum").Visible);
                werte.Add(Steuer<Control>(d, "eEinspruchVerwaltungsControl1", "lblZeitraum").Text);
            });
            Assert.Equal(new object[] { "2", "Finanzamt Berlin-Mitte", "11/222/33333", true, false, "Stichtag" }, werte);
        }

        [Fact]
        public void Datum_WirdBeimVerlassenVervollstaendigt()
        {
            var werte = new List<string>();
            Dialog(Nr1, d =>
            {
                var c = Feld<object>(d, "eEinspruchVerwaltungsControl1");
                var datum = Feld<Control>(c, "textBescheidDt");
                foreach (var eingabe in new[] { "5.3.24", "5.3.85", "15.11.2023", "5.3" })
                {
                    datum.Text = eingabe;
                    // The Leave handler is called directly with the date editor as sender. In the
                    // cases checked, "5.3.24" becomes "05.03.2024" and "5.3.85" becomes
                    // "05.03.1985". A four-digit year is only zero-padded, and "5.3" without a
                    // year is left unchanged.
                    Rufe(c, "textDatumField_Leave", datum, EventArgs.Empty);
                    werte.Add(datum.Text);
                }
            });
            Assert.Equal(new[] { "05.03.2024", "05.03.1985", "15.11.2023", "5.3" }, werte);
        }

        [Fact]
        public void Finanzamtsuche_UebernimmtDasGewaehlteFinanzamt()
        {
            string titel = null, finanzamt = null;
            // The tax-office picker is answered by selecting its first grid row and pressing its
            // own OK button. Its title is read first.
            Antworte(f =>
            {
                titel = f.Text;
                Feld<DevExpress.XtraGrid.Views.Grid.GridView>(f, "gridViewFAAuswahl").SelectRows(0);
                Feld<Button>(f, "btnOK").PerformClick();
            });
            Dialog(Nr1, d =>
            {
                // Both fields are cleared first, so the values checked later can only come from
                // the search.
                Steuer<Control>(d, "eEinspruchVerwaltungsControl1", "textFinanzamt").Text = "";
                Steuer<Control>(d, "eEinspruchVerwaltungsControl1", "textStNr").Text = "";
                Steuer<Button>(d, "eEinspruchVerwaltungsControl1", "btnSearchFA").PerformClick();
            }, d => finanzamt = Steuer<Control>(d, "eEinspruchVerwaltungsControl1", "textFinanzamt").Text + " " + Steuer<Control>(d, "eEinspruchVerwaltungsControl1", "textStNr").Text);
            Assert.Equal("Mandant 1: Finanzamt auswählen", titel);
            Assert.Equal("Finanzamt Berlin-Mitte 11/222/33333", finanzamt);
        }

        [Fact]
        public void Fristensuche_LaedtDieDatenDesBescheids()
        {
            string jahr = null;
            // The deadline picker's first row supplies the year and the deadline entry number.
            Antworte(Waehle(0));
            Dialog(Nr1, d => Steuer<Button>(d, "eEinspruchVerwaltungsControl1", "btnFristensuche").PerformClick(),
                d => jahr = Steuer<Control>(d, "eEinspruchVerwaltungsControl1", "textVeranlagungsjahr").Text + " " + Steuer<Control>(d, "eEinspruchVerwaltungsControl1", "textFristKontrollNr").Text);
            Assert.Equal("2023 7", jahr);
        }

        [Fact]
        public void AdV_TeilweiseZeigtDieAdVJeBegruendung_LinkErklaertParagraph361()
        {
            var sichtbar = new List<bool>();
            // OK closes the message shown by the link and Yes saves on close, giving AdV "True" on
            // the first reason.
            Antworte(Mit(DialogResult.OK), Mit(DialogResult.Yes));
            Dialog(Nr1, d =>
            {
                var adv = Steuer<DevExpress.XtraTreeList.TreeList>(d, "eEinspruchBegruendungControl1", "treeListBegruendungen").Columns["AdV"];
                sichtbar.Add(adv.Visible);
                // The AdV column is hidden at first. Setting the radio group to false and ticking
                // the check box makes it visible.
                Steuer<DevExpress.XtraEditors.RadioGroup>(d, "eEinspruchVerwaltungsControl1", "radioGroupAdV").EditValue = false;
                Steuer<DevExpress.XtraEditors.CheckEdit>(d, "eEinspruchVerwaltungsControl1", "checkAdV").Checked = true;
                sichtbar.Add(adv.Visible);
                var baum = Steuer<DevExpress.XtraTreeList.TreeList>(d, "eEinspruchBegruendungControl1", "treeListBegruendungen");
                baum.FocusedNode = baum.Nodes[0];
                baum.ShowEditor(adv);
                Rufe(Feld<object>(d, "eEinspruchVerwaltungsControl1"), "linkLabel1_LinkClicked", null, null);
            });
            Assert.Equal(new[] { false, true }, sichtbar);
            Assert.Contains("§ 361 Abgabenordnung", _meldungen[0]);
            Assert.Equal("True", (string)Einspruch(1).Element("Begruendung").Attribute("AdV"));
            Assert.Equal(eEinspruchAussetzungstyp.Neben, Wert<eEinspruchAussetzungstyp>(Einspruch(1), "AussetzungVollziehung"));
        }

        [Fact]
        public void Begruendungen_HoechstensZehn_LoeschenUndZeichengrenzen()
        {
            var werte = new List<object>();
            // The four answers go, in order, to the limit message, the delete question, the length
            // message and the save prompt.
            Antworte(Mit(DialogResult.OK), Mit(DialogResult.Yes), Mit(DialogResult.OK), Mit(DialogResult.Yes));
            Dialog(Nr1, d =>
            {
                var c = Feld<object>(d, "eEinspruchBegruendungControl1");
                var hinzu = Feld<Button>(c, "btnAdd");
                // Nine additions are accepted. The asserts expect 20 entries in _begruendungen
                // after them, and a tenth addition is refused with the limit message.
                for (int i = 0; i < 9; i++) hinzu.PerformClick();
                werte.Add(Feld<System.Collections.IList>(c, "_begruendungen").Count);
                hinzu.PerformClick();
            }, d =>
            {
                var c = Feld<object>(d, "eEinspruchBegruendungControl1");
                var baum = Feld<DevExpress.XtraTreeList.TreeList>(c, "treeListBegruendungen");
                // A top-level node and a child of another node are deleted together after one
                // confirmation.
                baum.Selection.Add(baum.Nodes[1]);
                baum.Selection.Add(baum.Nodes[2].Nodes[0]);
                Feld<Button>(c, "btnDelete").PerformClick();
            }, d =>
            {
                var baum = Steuer<DevExpress.XtraTreeList.TreeList>(d, "eEinspruchBegruendungControl1", "treeListBegruendungen");
                werte.Add(baum.Nodes.Count);
                // 100 characters are refused and the text keeps its previous length of 14; 99
                // characters are accepted.
                foreach (var laenge in new[] { 100, 99 })
                {
                    baum.FocusedNode = baum.Nodes[0];
                    baum.ShowEditor(baum.Columns["Text"]);
                    baum.Controls.OfType<TextBox>().Single().Text = new string('x', laenge);
                    baum.CloseEditor();
                    werte.Add(baum.Nodes[0].GetValue(baum.Columns["Text"]).ToString().Length);
                }
            });
            Assert.Equal(new object[] { 20, 8, 14, 99 }, werte);
            Assert.Equal("Max. 10 Begründungen sind erlaubt.", _meldungen[0]);
            Assert.Contains("gewählten Begründungen", _meldungen[1]);
            Assert.Equal("Mehr als 99 Zeichen sind nicht zulässig", _meldungen[2]);
            Assert.Equal(8, Einspruch(1).Elements("Begruendung").Count());
        }

        [Fact]
        public void Notiz_DokumenteHinzufuegenOeffnenLoeschen_Status()
        {
            var daten = XDocument.Load(_daten);
            // A document entry is added to the data before the dialog starts, so the second add
            // menu can offer it.
            daten.Root.Element("Datenbank").Add(new XElement("Dokument", new XAttribute("Mandant", 1), new XAttribute("Quelle", 2), new XAttribute("Titel", "Einspruchsschreiben"), new XAttribute("Art", "DocuWare"), new XAttribute("Link", "DW-4711")));
            daten.Save(_daten);
            int zeilen = -1;
            // The answers go, in order, to the first picker, the message that the link can't be
            // opened, the remove question, the second picker and the save prompt.
            Antworte(Waehle(0), Mit(DialogResult.OK), Mit(DialogResult.Yes), Waehle(0), Mit(DialogResult.Yes));
            Dialog(Nr1, d =>
            {
                Steuer<ToolStripMenuItem>(d, "eEinspuchNotizControl1", "dokumentAusDemOfficemanagerHinzufügenToolStripMenuItem").PerformClick();
            }, d =>
            {
                var ansicht = Steuer<DevExpress.XtraGrid.Views.Grid.GridView>(d, "eEinspuchNotizControl1", "gridViewVerweise");
                ansicht.FocusedRowHandle = 0;
                Steuer<ToolStripMenuItem>(d, "eEinspuchNotizControl1", "openToolStripMenuItem").PerformClick();
                ansicht.SelectRows(0);
                Steuer<ToolStripMenuItem>(d, "eEinspuchNotizControl1", "removeStripMenuItem").PerformClick();
            }, d =>
            {
                zeilen = Steuer<DevExpress.XtraGrid.Views.Grid.GridView>(d, "eEinspuchNotizControl1", "gridViewVerweise").RowCount;
                Steuer<ToolStripMenuItem>(d, "eEinspuchNotizControl1", "dokumentAusDocuWareHinzufügenToolStripMenuItem").PerformClick();
                Steuer<DevExpress.XtraEditors.ComboBoxEdit>(d, "eEinspuchNotizControl1", "comboBoxStatus").SelectedIndex = 1;
            });
            // After the removal the grid shows no rows, which is read before the second document
            // is added.
            Assert.Equal(0, zeilen);
            Assert.Contains("Der Link Bescheid_2022.pdf kann nicht geöffnet werden", _meldungen[0]);
            var esp = Einspruch(1);
            Assert.Equal(eEinspruchMerker.EDA, Wert<eEinspruchMerker>(esp, "Einspruchstatusinfo"));
            // The added document's link text is stored as the subject of the saved link, and
            // status index 1 is saved as the EDA marker.
            Assert.Equal("DW-4711", (string)esp.Element("Verknuepfung").Attribute("Betreff"));
        }

        [Fact]
        public void Regeln_StatusMandantUndFeldnamen()
        {
            // The business object is read from a new dialog that is never shown.
            var bo = typeof(eEinspruchDlg).GetProperty("Bo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(new eEinspruchDlg());
            // The method is chosen by name and by matching its parameter type names to the
            // run-time types of the arguments. '&' is trimmed so by-ref parameters match.
            // Reflection writes by-ref results back into the argument array.
            Func<string, object[], object> rufe = (name, argumente) => bo.GetType().GetMethods()
                .First(m => m.Name == name && m.GetParameters().Select(p => p.ParameterType.Name.TrimEnd('&')).SequenceEqual(argumente.Select(a => a.GetType().Name)))
                .Invoke(bo, argumente);
            Assert.Equal("Elsterauftrag angelegt", rufe("MapStatus", new object[] { "2" }));
            // A status with no mapping gives "".
            Assert.Equal("", rufe("MapStatus", new object[] { "x" }));

            var mandant = new object[] { 1u, "", MandantenType.Einkunftsart };
            Assert.Equal(true, rufe("CheckMandant", mandant));
            // A known client fills the name and type into the by-ref arguments. For client 9 the
            // call returns false and the name stays "".
            Assert.Equal(new object[] { 1u, "Erika Musterfrau", MandantenType.Steuerpflichtiger }, mandant);
            mandant = new object[] { 9u, "", MandantenType.Einkunftsart };
            Assert.Equal(false, rufe("CheckMandant", mandant));
            Assert.Equal("", mandant[1]);

            var feld = new object[] { "ERROR: '$/Verwaltungsakt/Bescheiddatum$' ist nicht korrekt ausgefüllt.", "", null, 0 };
            var extrahiere = bo.GetType().GetMethod("ExtractFieldname");
            // The path between '$' signs is cut down to its last segment, along with its quotes.
            // The by-ref fourth argument comes back as 3 here, then 13, then 1 for the later
            // cases.
            Assert.Equal("ERROR: Bescheiddatum ist nicht korrekt ausgefüllt.", extrahiere.Invoke(bo, feld));
            Assert.Equal(3, feld[3]);
            feld = new object[] { "ERROR: $/Einspruchsfuehrer[2]/Name$ fehlt.", "", null, 0 };
            Assert.Equal("ERROR: Name fehlt.", extrahiere.Invoke(bo, feld));
            Assert.Equal(13, feld[3]);
            feld = new object[] { "Der Zeitraum fehlt.", "Verwaltungsakt_Zeitraum", null, 0 };
            // Text without a '$' path is returned unchanged, and the second argument is the field
            // name that gives the value 1.
            Assert.Equal("Der Zeitraum fehlt.", extrahiere.Invoke(bo, feld));
            Assert.Equal(1, feld[3]);
        }
    }
}
