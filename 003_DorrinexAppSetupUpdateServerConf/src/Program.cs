/*
 * Starts the update-server configuration window, first installing the custom assembly resolver
 * when the executable's folder name begins with "internet" in any letter case, and passes the
 * first command-line argument, or an empty string, to the form.
 */
namespace Dorrinex.App.Setup.UpdateServerConfiguration
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;

    static class Program
    {
        /// <summary>
        /// Der Haupteinstieg für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            DirectoryInfo currentDir = new DirectoryInfo(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            if (currentDir.Name.ToLower().StartsWith("internet"))
            {
                MyAssemblyResolver.CreateInstance();
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Any arguments after the first are ignored.
            string argv = "";
            if (args.Length > 0)
            {
                argv = args[0];

            }
            Application.Run(new UpdateServerConfigurationForm(argv));
        }
    }
}
