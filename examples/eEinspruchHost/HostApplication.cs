using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Common.App.Kanzlei.eEinspruch;
using Dorrinex.Framework.Base;

namespace eEinspruchHost
{
    /// <summary>
    /// The shell's application object: change topics, links (a "dorrinex-net://" link opens the
    /// control whose constructor carries that navigation uri, in a window of its own), rights and
    /// error display.
    /// </summary>
    public class HostApplication : IApplication
    {
        public const string ClientTopic = "name://Dorrinex.Framework.Base/client";
        public const string EintragTopic = "name://Dorrinex.Framework.Base/ElektronischerEintrag";
        /// <summary>
        /// Only this topic is read here; its value becomes the window caption for the source uri.
        /// </summary>
        private const string TitleTopic = "name://Dorrinex.Framework.Base/controltitle";

        /// <summary>
        /// OpenLink adds each window and its FormClosed handler removes it; opening the same uri
        /// twice leaves only the later window registered.
        /// </summary>
        private readonly Dictionary<string, Form> _offen = new Dictionary<string, Form>();
        private readonly Dictionary<string, string> _titel = new Dictionary<string, string>();

        public event EventHandler<ChangeEventArgs<int>> NumberChanged;
        public event EventHandler<ChangeEventArgs<string>> TextChanged;

        public void ShowException(Exception exception, string text)
        {
            MessageBox.Show(text + exception.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public bool GetRight(string projekt)
        {
            return true;
        }

        public int GetRight(string projekt, string recht)
        {
            // 32767 is non-zero, so every named right counts as granted.
            return Int16.MaxValue;
        }

        public void OnRaiseTextChanged(object sender, ChangeEventArgs<string> e)
        {
            if (e.Topic == TitleTopic)
            {
                _titel[e.Source] = e.ChangedValue;
                // A window already open is renamed at once.
                if (_offen.ContainsKey(e.Source)) _offen[e.Source].Text = e.ChangedValue;
            }
            // Subscribers receive every topic, the title topic included.
            TextChanged?.Invoke(sender, e);
        }

        /// <summary>Another part of the shell announces a changed number (e.g. the current client).</summary>
        public void RaiseNumberChanged(string topic, int value)
        {
            NumberChanged?.Invoke(this, new ChangeEventArgs<int>(null, topic, value));
        }

        public void HandleLink(string link)
        {
            if (link.StartsWith("dorrinex-net://", StringComparison.OrdinalIgnoreCase))
            {
                // Checked first so a missing view gives a notice instead of a failure inside
                // OpenLink.
                if (FindeKonstruktor(link) == null)
                    MessageBox.Show("Die Ansicht " + link + " ist in diesem Host nicht vorhanden.", "Hinweis");
                else
                    OpenLink(link).Show();
                return;
            }
            try
            {
                // Shell execution opens files and web addresses in their associated program.
                Process.Start(new ProcessStartInfo(link) { UseShellExecute = true });
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                MessageBox.Show("Der Link " + link + " kann nicht geöffnet werden: " + ex.Message, "Hinweis");
            }
        }

        public void CloseLink(string link)
        {
            Form form;
            if (_offen.TryGetValue(link, out form)) form.Close();
        }

        public IReadOnlyDictionary<string, Form> OffeneLinks { get { return _offen; } }

        private static ConstructorInfo FindeKonstruktor(string uri)
        {
            // Only public constructors in the assembly of eEinspruchDlg are searched, and the uri
            // must match exactly, so a uri with a fragment finds none.
            return typeof(eEinspruchDlg).Assembly.GetTypes().SelectMany(t => t.GetConstructors())
                .FirstOrDefault(c => c.GetCustomAttributes<NavigationAttribute>().Any(a => a.Uri == uri));
        }

        /// <summary>
        /// Creates the control of the uri, hands it the arguments through the method that carries
        /// the uri's "#SetSelection" fragment (as many arguments as given), and shows it in a window
        /// named after the control.
        /// </summary>
        public Form OpenLink(string uri, params string[] argumente)
        {
            // Invoked with no arguments, so the marked constructor must be parameterless.
            var control = (Control)FindeKonstruktor(uri).Invoke(null);
            if (argumente.Length > 0)
            {
                // Two arguments need a two-parameter method marked with uri + "#SetSelection...";
                // First throws when none matches, and the string arguments must fit its
                // parameters.
                var methode = control.GetType().GetMethods().First(m => m.GetParameters().Length == argumente.Length
                    && m.GetCustomAttributes<NavigationAttribute>().Any(a => a.Uri.StartsWith(uri + "#SetSelection")));
                methode.Invoke(control, argumente);
            }
            var form = new Form { Name = control.GetType().Name, Width = 1100, Height = 650, Text = _titel.ContainsKey(uri) ? _titel[uri] : uri };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            var shell = control as ISupportControlNotification;
            // CanClose can veto closing; a control without the interface always closes.
            form.FormClosing += (s, e) => e.Cancel = shell != null && !shell.CanClose(SaveMode.None);
            form.FormClosed += (s, e) => { _offen.Remove(uri); shell?.TearDown(); };
            _offen[uri] = form;
            // BuildUp runs before the caller shows the form.
            shell?.BuildUp();
            return form;
        }
    }
}
