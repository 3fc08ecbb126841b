using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common.App.Kanzlei.eEinspruch;
using Dorrinex.Framework.Base;
using Dorrinex.ModelSystem.Contracts.Core;
using Dorrinex.ModelSystem.Runtime.Core;
using RConnect.Definitions;

namespace eEinspruchHost
{
    /// <summary>
    /// Starts the appeal screens as the shell would: eEinspruchHost [/daten:&lt;xml&gt;]
    /// [/kanzlei:&lt;nr&gt;] [/selektion:&lt;Name=Wert;...&gt;] [/dialog[:&lt;frist&gt;]].
    /// Without /dialog the overview opens; with it the dialog for a new appeal (from the deadline
    /// book entry frist, if given).
    /// </summary>
    public static class Program
    {
        public const string UebersichtUri = "dorrinex-net://Common/App/Kanzlei/eEinspruch";

        [STAThread]
        public static int Main(string[] args)
        {
            string Arg(string name, string vorgabe) =>
                args.Where(a => a.StartsWith("/" + name, StringComparison.OrdinalIgnoreCase))
                    .Select(a => a.Length > name.Length + 2 ? a.Substring(name.Length + 2) : "").DefaultIfEmpty(vorgabe).First();

            Application.EnableVisualStyles();
            var host = Start(Arg("daten", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "eEinspruchDaten.xml")));
            // As the shell: an exception of a screen is shown and the user goes on working.
            Application.ThreadException += (s, e) => host.ShowException(e.Exception, "");
            string kanzlei = Arg("kanzlei", "1");
            string frist = Arg("dialog", null);
            if (frist != null)
            {
                return new eEinspruchDlg().StartDialog(kanzlei, frist, "1");
            }
            Application.Run(host.OpenLink(UebersichtUri, Arg("selektion", ""), "1", kanzlei));
            return 0;
        }

        /// <summary>
        /// Points the data library at the data file, sets the application object, the German
        /// texts of the print preview and registers the pickers.
        /// </summary>
        public static HostApplication Start(string datenDatei)
        {
            Environment.SetEnvironmentVariable("RCONNECT_DATEN", Path.GetFullPath(datenDatei));
            BoLibraryConnectionHelper.ConnectionType = ResourceConnection.ConnectionType.Dorrinex;
            BoLibraryConnectionHelper.Datenbank = new DatabaseInformation("eEinspruch", "eEinspruch");
            DevExpress.XtraPrinting.Localization.PreviewLocalizer.Active = new Dorrinex.Windows.DX.PreviewControlLocalizer();
            var host = new HostApplication();
            ApplicationFactory.Application = host;
            ModelSystemServiceLocator.Instance.Register<IObjectPickerProvider>(new PickerProvider(Path.GetFullPath(datenDatei), "eEinspruch"));
            return host;
        }
    }
}
