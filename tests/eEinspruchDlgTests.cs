using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Common.App.Kanzlei.eEinspruch;
using DevExpress.XtraBars;
using eEinspruchHost;
using Xunit;

namespace Dorrinex.Tests
{
    /// <summary>
    /// The jobs of the appeal dialog (004) and its controls, started as the host starts them, over
    /// a copy of the host's sample data.
    /// </summary>
    [Collection("eEinspruch")]
    public class eEinspruchDlgTests : IDisposable
    {
        private readonly string _daten = Path.Combine(Path.GetTempPath(), "eEinspruchDlg_" + Guid.NewGuid().ToString("N") + ".xml");
        private readonly HostApplication _host;
        private readonly List<Exception> _fehler = new List<Exception>();
        private readonly List<string> _meldungen = new List<string>();

        public eEinspruchDlgTests()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "eEinspruchDaten.xml"), _daten);
            _host = Program.Start(_daten);
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }

        public void Dispose()
        {
            File.Delete(_daten);
        }

        private static T Feld<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private XElement Einspruch(int nr)
        {
            return XDocument.Load(_daten).Descendants("Einspruch").FirstOrDefault(e => (int)e.Attribute("EinspruchsNr") == nr);
        }

        /// <summary>
        /// Starts the dialog and runs the steps in it once it is shown, one per timer tick, then
        /// closes it; message boxes are answered with the next of the answers (else OK) and their
        /// texts kept in _meldungen.
        /// </summary>
        private int Dialog(Func<eEinspruchDlg, int> start, DialogResult[] antworten, params Action<eEinspruchDlg>[] schritte)
        {
            var offen = new Queue<Action<eEinspruchDlg>>(schritte);
            var antwort = new Queue<DialogResult>(antworten ?? new DialogResult[0]);
            var dlg = new eEinspruchDlg();
            bool schliessen = true, laeuft = false;
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    File.AppendAllText("/tmp/dlg/tick.log", String.Join(",", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + f.Visible)) + " " + offen.Count + "\n");
                    var meldung = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                    if (meldung != null)
                    {
                        _meldungen.Add(String.Join("|", meldung.Controls.Cast<Control>().Select(c => c.Text)));
                        meldung.DialogResult = antwort.Count > 0 ? antwort.Dequeue() : DialogResult.OK;
                        return;
                    }
                    if (laeuft || !dlg.Visible || Application.OpenForms.Cast<Form>().Last() != dlg) return;
                    // Each step runs posted, out of the timer's handler, so that the message
                    // boxes it opens are answered by the next ticks.
                    laeuft = true;
                    dlg.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            if (offen.Count > 0) offen.Dequeue()(dlg);
                            else if (schliessen) { schliessen = false; dlg.Close(); }
                        }
                        catch (Exception ex)
                        {
                            _fehler.Add(ex);
                            offen.Clear();
                        }
                        laeuft = false;
                    }));
                };
                timer.Start();
                int ret = start(dlg);
                Assert.Empty(_fehler);
                return ret;
            }
        }

        [Fact]
        public void Neu_SpeichertDenEinspruch()
        {
            int ret = Dialog(d => d.StartDialog("1", "7", "1"), new[] { DialogResult.Yes }, d => { });
            Assert.Equal(1, ret);
            Assert.NotNull(Einspruch(3));
        }
    }
}
