// Stand-in for the Windows editor notepad.exe, which 003 starts to show the mail error log
// Protokoll/email.err: shows the file named by its argument in a read-only text window.
using System.IO;
using System.Windows.Forms;

namespace Notepad
{
    static class Program
    {
        [System.STAThread]
        static void Main(string[] args)
        {
            var path = args.Length > 0 ? args[0].Trim('"') : "";
            var form = new Form { Text = Path.GetFileName(path) + " - Editor", Width = 640, Height = 400 };
            form.Controls.Add(new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Both,
                Dock = DockStyle.Fill,
                Text = File.Exists(path) ? File.ReadAllText(path) : ""
            });
            Application.Run(form);
        }
    }
}
