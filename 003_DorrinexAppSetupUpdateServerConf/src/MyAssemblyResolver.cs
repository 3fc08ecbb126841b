/*
 * When a load fails, the resolver looks for the missing DLL in an "assemblies" folder. If the
 * executable's own folder name starts with "internet", it uses the parent folder's "assemblies"
 * instead. Names it does not handle, and any error, return null, so normal load failure goes on.
 * CreateInstance has to run before the first Dorrinex or DevExpress type is needed.
 */
using System;
using System.Reflection;
using System.IO;

namespace Dorrinex.App.Setup.UpdateServerConfiguration
{
    /// <summary>
    /// Hooks AppDomain.AssemblyResolve once per process. Dorrinex and DevExpress assemblies are then
    /// loaded from an "assemblies" folder beside the executable.
    /// </summary>
    public class MyAssemblyResolver
    {
        private string _executionPath;
        private static MyAssemblyResolver _instance;
        private MyAssemblyResolver()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            _executionPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            domain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEventHandler);
        }

        /// <summary>
        /// Only the first call creates the instance and hooks the event; later calls do nothing.
        /// </summary>
        public static void CreateInstance()
        {
            if (_instance == null)
            {
                _instance = new MyAssemblyResolver();
            }
        }

        private Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            if (args.Name.ToLower().StartsWith("dorrinex") ||
                  args.Name.ToLower().StartsWith("devexpress"))
            {
                try
                {
                    // The file name is the part before the first comma, so "DevExpress.XtraGrid,
                    // Culture=neutral" becomes "DevExpress.XtraGrid.dll"; a name without a comma
                    // makes Substring throw, the catch swallows it, and null is returned.
                    string manifest = String.Format("{0}.dll", args.Name.Substring(0, args.Name.IndexOf(',')));
                    string file = "";
                    DirectoryInfo dir = new DirectoryInfo(_executionPath);
                    // Checked without regard to case.
                    if (dir.Name.ToLower().StartsWith("internet"))
                    {
                        dir = dir.Parent;
                    }
                    file = Path.Combine(dir.FullName, "assemblies");
                    file = Path.Combine(file, manifest);
                    if (File.Exists(file))
                    {
                        return Assembly.LoadFrom(file);
                    }
                }
                catch { }
            }
            return null;
        }
    }
}
