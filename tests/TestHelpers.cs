using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;

namespace Dorrinex.Tests
{
    /// <summary>What several test classes share: private members of the forms, clicks, processes, free ports.</summary>
    internal static class TestHelpers
    {
        /// <summary>A private instance field of o.</summary>
        internal static T Feld<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>Calls a private or protected instance method of o (a handler, an On... method).</summary>
        internal static object Rufe(object o, string methode, params object[] argumente)
        {
            return o.GetType().GetMethod(methode, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, argumente);
        }

        /// <summary>
        /// A left click at the middle of r, handed to the control as Mono's window does (down, click,
        /// up); then what the click queued runs.
        /// </summary>
        internal static void Klicke(Control control, Rectangle r)
        {
            var e = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
            Rufe(control, "OnMouseDown", e);
            Rufe(control, "OnMouseClick", e);
            Rufe(control, "OnMouseUp", e);
            Application.DoEvents();
        }

        /// <summary>Runs a program to its end and gives its exit code; env holds name and value in turn.</summary>
        internal static int RunProcess(string file, string args, params string[] env)
        {
            var startInfo = new ProcessStartInfo(file, args) { UseShellExecute = false };
            for (var i = 0; i < env.Length; i += 2)
            {
                startInfo.EnvironmentVariables[env[i]] = env[i + 1];
            }
            using (var process = Process.Start(startInfo))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>Distinct free ports: all are held until each is known.</summary>
        internal static int[] FreePorts(int count)
        {
            var listeners = Enumerable.Range(0, count).Select(i => new TcpListener(IPAddress.Loopback, 0)).ToList();
            listeners.ForEach(l => l.Start());
            var ports = listeners.Select(l => ((IPEndPoint)l.LocalEndpoint).Port).ToArray();
            listeners.ForEach(l => l.Stop());
            return ports;
        }
    }
}
