/*
 * Tests the update-server configuration form and its business object against a fresh temporary
 * folder per test. Open writes that folder's ISetup.ini, then calls the form's private
 * LoadIniFile, because the form is never shown and so its Load never runs. Tests reach private
 * controls through Feld and run handlers through Rufe or Click. Each result is then checked on the
 * form, in the ini text on disk, or by reloading the file into a new UpdateServerBO. Message boxes
 * are closed by Answer's timer, which must be running before the action that opens them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTab;
using Dorrinex.App.Setup.UpdateServerConfiguration;
using Xunit;
using static Dorrinex.Tests.TestHelpers;
using Timer = System.Windows.Forms.Timer;

namespace Dorrinex.Tests
{
    /// <summary>003 through its form's own handlers; each test has its own ISetup.ini.</summary>
    public class UpdateServerConfigurationTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder. The Guid in
        /// "N" form (32 hex digits, no dashes) keeps repeated or parallel runs from sharing an ini.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "usc-" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// This is only a path: the file exists once Open or a Save writes it.
        /// IniAndProxySettingsRoundTrip relies on it being absent, so its first LoadIniFile returns
        /// false.
        /// </summary>
        private string IniPath => Path.Combine(dir, "ISetup.ini");

        public void Dispose()
        {
            // The delete must be recursive because tests copy executables here, write logs under
            // Protokoll, and create download and Internet-Assistent subfolders.
            Directory.Delete(dir, true);
        }

        /// <summary>The form with the given keys of section "Update Server" loaded, as its Load does.</summary>
        private UpdateServerConfigurationForm Open(string keys)
        {
            // The keys are appended right after the section header, so each key passed must end in
            // "\r\n". An empty string gives a section with no keys.
            File.WriteAllText(IniPath, "[Update Server]\r\n" + keys);
            var form = new UpdateServerConfigurationForm("");
            // A form that is never shown raises no Load, so the ini is read here from the test
            // folder instead.
            Rufe(form, "LoadIniFile", dir);
            return form;
        }

        private static void Click(object form, string handler)
        {
            // A null sender and EventArgs.Empty are passed, which works only for handlers that
            // ignore both.
            Rufe(form, handler, null, EventArgs.Empty);
        }

        private static void Select(object form, string page)
        {
            // The page is set through the tab control's own SelectedTabPage, so any page-change
            // check the form hooks runs. PagesRefuseBadInputAndKeepTheirTab depends on that to see
            // a switch refused.
            Feld<XtraTabControl>(form, "xtraTabControlOptions").SelectedTabPage = Feld<XtraTabPage>(form, page);
        }

        /// <summary>Runs the action and answers every message box it shows; gives their texts.</summary>
        private static string Answer(DialogResult answer, Action action)
        {
            var texts = new StringBuilder();
            // A WinForms timer ticks from the message loop. The modal loop of a message box keeps
            // pumping, so ticks still arrive while the action is blocked inside the box, every 50
            // ms.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList copies the matches before any of them is closed, because closing
                    // changes OpenForms during enumeration. The box is found by type name because
                    // its class is not public.
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        // Every private string field is read, which can include more than the
                        // message text. Callers therefore test the result with Contains, never
                        // with Equal.
                        foreach (var field in box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.FieldType == typeof(string)))
                        {
                            texts.Append(field.GetValue(box)).Append(' ');
                        }
                        // Setting DialogResult on a form shown modally ends its ShowDialog with
                        // that value.
                        box.DialogResult = answer;
                    }
                };
                timer.Start();
                // The action runs inside the using block, so the timer answers only boxes raised
                // during this call. Disposing it stops later ticks.
                action();
            }
            // The result is the empty string when no box appeared, which
            // TestMailGoesOutThroughFenleBex and FailedTestMailShowsItsErrorLogInTheEditor assert.
            return texts.ToString();
        }

        [Fact]
        public void MailPageSavesWhatFenleBexReadsAndResetReloadsIt()
        {
            // The ini starts with port 25 and no SSL. The assertions after the block expect port
            // 587 together with SSL on, although the port editor is never touched.
            using (var form = Open("SMTPHost=alt.example\r\nSMTPPort=25\r\n"))
            {
                Select(form, "xtraTabPageMail");
                Assert.Equal("alt.example", Feld<TextEdit>(form, "textEditMailserver").Text);
                // The surrounding spaces check that Save trims the host: Reset later reloads it
                // without them.
                Feld<TextEdit>(form, "textEditMailserver").Text = " smtp.kanzlei.example ";
                Feld<TextEdit>(form, "textEditMailSender").Text = "server@kanzlei.example";
                Feld<MemoEdit>(form, "memoEditMailRecipients").Text = "chef@kanzlei.example;it@kanzlei.example";
                Feld<TextEdit>(form, "textEditMailPassword").Text = "geheim";
                Feld<CheckEdit>(form, "checkEditMailSsl").Checked = true;
                // Editing any mail field sets the private _isUnsavedMail flag, and a successful
                // Save clears it.
                Assert.True(Feld<bool>(form, "_isUnsavedMail"));

                Click(form, "simpleButtonSave_Click");
                Assert.False(Feld<bool>(form, "_isUnsavedMail"));

                Feld<TextEdit>(form, "textEditMailserver").Text = "verworfen.example";
                // Reset rereads the saved ini, so the unsaved edit above is replaced by the
                // trimmed host that Save wrote.
                Click(form, "simpleButtonReset_Click");
                Assert.Equal("smtp.kanzlei.example", Feld<TextEdit>(form, "textEditMailserver").Text);
            }

            // The file is read after the form is disposed, so only what Save wrote is checked.
            var ini = File.ReadAllText(IniPath);
            Assert.Contains("SMTPHost=smtp.kanzlei.example", ini);
            Assert.Contains("SMTPPort=587", ini);
            Assert.Contains("SMTPSsl=1", ini);
            Assert.Contains("SMTPRecipient=chef@kanzlei.example;it@kanzlei.example", ini);
            // The password must not appear as plain text in the ini. A fresh UpdateServerBO must
            // still read it back as "geheim", so the stored form can be reversed.
            Assert.DoesNotContain("geheim", ini);
            var bo = new UpdateServerBO();
            Assert.True(bo.LoadIniFile(dir));
            Assert.Equal("geheim", bo.SmtpPassword);
        }

        [Fact]
        public void IniAndProxySettingsRoundTrip()
        {
            var bo = new UpdateServerBO();
            // Without an ini, LoadIniFile returns false but still leaves defaults such as Secure =
            // 1.
            Assert.False(bo.LoadIniFile(dir));
            Assert.Equal(1, bo.Secure);
            bo.DownloadDir = Path.Combine(dir, "download");
            bo.WorkstationInstallDelay = 25;
            bo.InstallDate = new DateTime(2030, 5, 17, 22, 30, 0);
            bo.InstallEndHr = 4;
            bo.DbUpdateActivated = true;
            bo.SmtpSpa = true;
            bo.DownloadInterval = 1;
            // The user name has a backslash and the password a comma, so the round trip also
            // covers characters that could split or escape a value.
            bo.InteractiveProxySettings = new ProxySettings(2, "proxy.kanzlei.local:8080", "DOM\\max", "pass,wort", "*.local");
            // The non-short-circuit & makes all four saves run even if an earlier one returns
            // false.
            Assert.True(bo.SaveGeneralSettings() & bo.SaveInstallationSettings() & bo.SaveMailSettings() & bo.SaveServiceSettings());
            Assert.True(bo.SaveNormalProxySettings(true));
            // Dropping the service proxy section is what makes the reloaded ServiceProxySettings
            // null.
            bo.DeleteServiceProxySection();

            var loaded = new UpdateServerBO();
            Assert.True(loaded.LoadIniFile(dir));
            Assert.Equal(bo.DownloadDir, loaded.DownloadDir);
            Assert.Equal(25, loaded.WorkstationInstallDelay);
            Assert.Equal(bo.InstallDate, loaded.InstallDate);
            Assert.Equal(4, loaded.InstallEndHr);
            Assert.True(loaded.DbUpdateActivated && loaded.SmtpSpa);
            Assert.Equal(1, loaded.DownloadInterval);
            // The proxy is compared through the object's own equality check and not field by
            // field, except for the user name, which is checked on its own.
            Assert.True(loaded.IsEqualToInteractiveProxySettingsOrStandard(bo.InteractiveProxySettings));
            Assert.Equal("DOM\\max", loaded.InteractiveProxySettings.User);
            Assert.Null(loaded.ServiceProxySettings);
        }

        [Fact]
        public void PagesRefuseBadInputAndKeepTheirTab()
        {
            using (var form = Open("SMTPHost=smtp.kanzlei.example\r\nSMTPRecipient=chef@kanzlei.example\r\n"))
            {
                var tabs = Feld<XtraTabControl>(form, "xtraTabControlOptions");
                Select(form, "xtraTabPageMail");
                var sender = Feld<TextEdit>(form, "textEditMailSender");
                sender.Text = "kein Absender";
                // A refused page returns false and puts the reason in the editor's ErrorText,
                // which is checked to tell the two sender errors apart.
                Assert.False((bool)Rufe(form, "ValidateMailSettings"));
                Assert.Equal("Keine gültige E-Mail-Adresse", sender.ErrorText);
                Select(form, "xtraTabPageInstallation");
                // While the mail page is invalid, the switch to the installation page is refused
                // and the mail page stays selected.
                Assert.Same(Feld<XtraTabPage>(form, "xtraTabPageMail"), tabs.SelectedTabPage);

                sender.Text = "";
                Assert.False((bool)Rufe(form, "ValidateMailSettings"));
                Assert.Equal("Bitte Absender eingeben.", sender.ErrorText);
                Feld<MemoEdit>(form, "memoEditMailRecipients").Text = "chef@kanzlei.example;falsch";
                sender.Text = "server@kanzlei.example";
                Assert.False((bool)Rufe(form, "ValidateMailSettings"));
                // The recipients are split at ';' and only the invalid parts are listed. With
                // "chef@…;falsch", the message names just "falsch".
                Assert.Equal("Keine gültige/n E-Mail-Adresse/n: falsch", Feld<MemoEdit>(form, "memoEditMailRecipients").ErrorText);
                Feld<MemoEdit>(form, "memoEditMailRecipients").Text = "chef@kanzlei.example";
                Select(form, "xtraTabPageInstallation");
                // Once both mail fields are valid, the same switch goes through.
                Assert.Same(Feld<XtraTabPage>(form, "xtraTabPageInstallation"), tabs.SelectedTabPage);
            }
        }

        [Fact]
        public void RefusedInstallWindowShowsItsErrorBesideTheEditorUntilItIsMended()
        {
            using (var form = Open("InstallStartHr=1\r\nInstallEndHr=3\r\n"))
            {
                // Show raises Load, so the ini read there has to be replaced.
                form.Show();
                Rufe(form, "LoadIniFile", dir); // Load read the ini beside the assembly
                Select(form, "xtraTabPageInstallation");
                // Pending messages run here so the shown page and its editors are laid out before
                // the times are set.
                Application.DoEvents();
                // 20:00 to 03:00 is 7 hours: Speichern refuses it and shows why
                var start = Feld<TimeEdit>(form, "timeEditInstallationStart");
                var end = Feld<TimeEdit>(form, "timeEditInstallationEnd");
                start.Time = DateTime.Today.AddHours(20);
                end.Time = DateTime.Today.AddHours(3);
                // PerformClick goes through the button's Click event, as a user's click would, not
                // through a direct handler call.
                Feld<SimpleButton>(form, "simpleButtonSave").PerformClick();
                // The refused save leaves the ini as it was, with the start hour still 1.
                Assert.Contains("InstallStartHr=1\r\n", File.ReadAllText(IniPath));
                // The error provider is read through typeof(TextEdit) because the field is private
                // to that class. A lookup through the TimeEdit's own type would not return a base
                // class's private field.
                var errors = (ErrorProvider)typeof(TextEdit).GetField("_fehleranzeige", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(end);
                Assert.StartsWith("Der Installationszeitraum kann maximal 6 Stunden betragen.", errors.GetError(end));
                // The icon counts as shown when a visible control of type ErrorWindow sits in the
                // editor's parent at or right of the editor's right edge.
                Func<bool> iconShown = () => end.Parent.Controls.Cast<Control>().Any(c => c.GetType().Name == "ErrorWindow" && c.Visible && c.Left >= end.Right);
                Assert.True(iconShown());

                // 22:00 to 03:00 passes: Speichern stores it, and the icon goes
                start.Time = DateTime.Today.AddHours(22);
                Feld<SimpleButton>(form, "simpleButtonSave").PerformClick();
                // From 22:00 to 03:00 is 24 − 22 + 3 = 5 hours, within the limit, so the start
                // hour is written.
                Assert.Contains("InstallStartHr=22", File.ReadAllText(IniPath));
                Assert.False(iconShown());
            }
        }

        [Fact]
        public void ServiceButtonsInstallStartStopAndRemoveIt()
        {
            using (var form = Open(""))
            {
                var bo = Feld<UpdateServerBO>(form, "_bo");
                // A service left behind by an earlier run is removed first, so the button starts
                // from the not-installed state.
                if (bo.GetServiceStatus() != UpdateServerBO.ServiceState.NotInstalled) bo.UninstallService(null, "");
                var install = Feld<SimpleButton>(form, "simpleButtonInstall");
                Rufe(form, "RefreshServiceStatus");
                Assert.Equal("Installieren", install.Text);
                // The page image index marks the state: 7 while not running, 6 while running.
                Assert.Equal(7, Feld<XtraTabPage>(form, "xtraTabPageService").ImageIndex);

                // The same handler steps through the cycle: Installieren, then Starten, then
                // Anhalten, then Starten again. Each click acts on the current state and relabels
                // the button.
                Click(form, "simpleButtonInstall_Click");
                Assert.Equal("Starten", install.Text);
                Assert.Equal(Path.Combine(dir, UpdateServerBO.ServiceFileName), bo.GetServiceInstallFilePath());
                string installPath;
                // Installed from the ini's own folder, the service gets no start-path warning, and
                // the warning comes back as the empty string.
                Assert.Equal("", bo.GetWrongStartPathWarning(out installPath));
                Click(form, "simpleButtonInstall_Click");
                Assert.Equal("Anhalten", install.Text);
                Assert.Equal("DORRINEX Update Server Dienst installiert und gestartet", Feld<LabelControl>(form, "labelServiceStatus").Text);
                Assert.Equal(6, Feld<XtraTabPage>(form, "xtraTabPageService").ImageIndex);
                Click(form, "simpleButtonInstall_Click");
                Assert.Equal("Starten", install.Text);
                Click(form, "simpleButtonDeinstall_Click");
                Assert.Equal("Installieren", install.Text);

                // Installing from the temp folder must produce a warning that names that folder.
                // The trailing '/' is trimmed because the reported path has none.
                bo.InstallService(null, Path.GetTempPath());
                Assert.Contains(Path.GetTempPath().TrimEnd('/'), bo.GetWrongStartPathWarning(out installPath));
                Assert.Equal(Path.GetTempPath().TrimEnd('/'), installPath);
                // UninstallService returns "" on success and leaves the state NotInstalled for the
                // next run.
                Assert.Equal("", bo.UninstallService(null, installPath));
                Assert.Equal(UpdateServerBO.ServiceState.NotInstalled, bo.GetServiceStatus());
            }
        }

        [Fact]
        public void DownloadPathIsCreatedAndRefusedWhereProgramsLie()
        {
            using (var form = Open(""))
            {
                var path = Feld<ButtonEdit>(form, "buttonEditDownloadPath");
                // The trailing space and IsModified make validation handle this value. It trims
                // the text and creates the missing folder.
                path.Text = Path.Combine(dir, "download") + " ";
                path.IsModified = true;
                Assert.True((bool)Rufe(form, "ValidateGeneralSettings"));
                Assert.Equal(Path.Combine(dir, "download"), path.Text);
                Assert.True(Directory.Exists(path.Text));

                // An empty file named isetup.exe is enough for the folder to be refused.
                File.WriteAllText(Path.Combine(path.Text, "isetup.exe"), "");
                // The refusal appears both in a message box, caught by Answer, and as the editor's
                // ErrorText.
                var shown = Answer(DialogResult.OK, () => Assert.False((bool)Rufe(form, "ValidateGeneralSettings")));
                Assert.Contains("beinhaltet DORRINEX-Anwendungen", shown);
                Assert.Contains("beinhaltet DORRINEX-Anwendungen", path.ErrorText);
            }
        }

        [Fact]
        public void TickedUpdateTakesItsDependencyAlongAndOkStoresTheChoice()
        {
            File.WriteAllText(Path.Combine(dir, "basis.inf"), "[Patch]\r\nTitle=Basis\r\nDate=2026-12-01\r\nStatus=0\r\n");
            File.WriteAllText(Path.Combine(dir, "lohn.inf"), "[Patch]\r\nTitle=Lohn\r\nDate=2026-12-10\r\nDependencies=basis.inf\r\nStatus=0\r\n");
            // An update titled "<intern>" must be left out of the list, so only the two named
            // updates appear.
            File.WriteAllText(Path.Combine(dir, "intern.inf"), "[Patch]\r\nTitle=<intern>\r\n");
            using (var form = new ChooseUpdatesForm(dir))
            {
                // The names are sorted before comparing, so the order of the list is not checked.
                Assert.Equal(new[] { "Basis", "Lohn" }, form.Updates.Select(u => u.Name).OrderBy(n => n));
                form.Show();
                Application.DoEvents();
                // a left click on the check box cell of "Lohn"
                var table = Feld<Control>(form, "gridControlUpdates").Controls.OfType<DataGridView>().Single();
                var column = table.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == Feld<GridColumn>(form, "colIsActivated"));
                var row = table.Rows.Cast<DataGridViewRow>().Single(r => r.Cells.Cast<DataGridViewCell>().Any(c => "Lohn".Equals(c.Value)));
                // Ticking "Lohn" also ticks "Basis", which it depends on, and a message box names
                // "Basis"; afterwards every update is selected.
                var shown = Answer(DialogResult.OK, () => Klicke(table, table.GetCellDisplayRectangle(column.Index, row.Index, false)));
                Assert.Contains("Basis", shown);
                Assert.True(form.Updates.All(u => u.Selected));
                Feld<SimpleButton>(form, "simpleButtonOk").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            // Rereading the list from the folder shows that OK stored the selection in the .inf
            // files.
            Assert.True(ChooseUpdatesForm.GetUpdateList(dir).All(u => u.Selected));
        }

        [Fact]
        public void ProxyDialogStoresOnlyADifferingServiceProxy()
        {
            var bo = new UpdateServerBO();
            bo.LoadIniFile(dir);
            bo.InteractiveProxySettings = new ProxySettings(2, "proxy.kanzlei.local:8080", "", "", "");
            bo.SaveNormalProxySettings(true);
            bo.DeleteServiceProxySection();
            // The starting point is an interactive proxy and no service proxy, both in the file
            // and in bo.
            bo.ServiceProxySettings = null;
            // Each check reloads the ini into a new object, so only what was written counts.
            Func<ProxySettings> stored = () =>
            {
                var reloaded = new UpdateServerBO();
                reloaded.LoadIniFile(dir);
                return reloaded.ServiceProxySettings;
            };
            Action<string, string, string> edit = (host, port, button) =>
            {
                using (var dialog = new UpdateServerProxyForm(bo))
                {
                    // Both check boxes are ticked so the host and port typed below are taken as a
                    // service proxy of its own.
                    Feld<CheckEdit>(dialog, "checkEditUpdateServerProxy").Checked = true;
                    Feld<CheckEdit>(dialog, "checkEditProxyCustom").Checked = true;
                    Feld<TextEdit>(dialog, "textEditProxyIp").Text = host;
                    Feld<TextEdit>(dialog, "textEditProxyPort").Text = port;
                    Click(dialog, button);
                }
            };

            // Cancel writes nothing, so no service proxy is stored.
            edit("proxy.dienst.local", "3128", "simpleButtonCancel_Click");
            Assert.Null(stored());
            edit("proxy.dienst.local", "3128", "simpleButtonSave_Click");
            // A service proxy that differs from the interactive one is stored as "host:port".
            Assert.Equal("proxy.dienst.local:3128", stored().Server);
            edit("proxy.kanzlei.local", "8080", "simpleButtonSave_Click");
            // Saving the same values as the interactive proxy removes the stored service proxy and
            // also clears bo's own.
            Assert.Null(stored());
            Assert.Null(bo.ServiceProxySettings);
        }

        /// <summary>Sends the test mail from a folder holding fenlebex.exe, with the ini pointing at the port.</summary>
        private string SendTestMail(int port)
        {
            // The executable, its config and libkernel32.so are copied from the tested assembly's
            // folder into the test folder. The executable gets the lower-case name fenlebex.exe.
            var bin = Path.GetDirectoryName(typeof(UpdateServerBO).Assembly.Location);
            File.Copy(Path.Combine(bin, "FenleBex.exe"), Path.Combine(dir, "fenlebex.exe"));
            File.Copy(Path.Combine(bin, "FenleBex.exe.config"), Path.Combine(dir, "fenlebex.exe.config"));
            File.Copy(Path.Combine(bin, "libkernel32.so"), Path.Combine(dir, "libkernel32.so"));
            using (var form = Open("SMTPHost=127.0.0.1\r\nSMTPPort=" + port + "\r\nSMTPSender=server@kanzlei.example\r\nSMTPRecipient=chef@kanzlei.example\r\n"))
            {
                // Reading Handle creates the window handle before the handler runs.
                Assert.NotEqual(IntPtr.Zero, form.Handle);
                // The result is the text of any message boxes the test mail raised, which is ""
                // when none appeared.
                return Answer(DialogResult.OK, () => Click(form, "simpleButtonMailTest_Click"));
            }
        }

        [Fact]
        public async Task TestMailGoesOutThroughFenleBex()
        {
            // The listener gives back the port it uses and a task whose result is the text it
            // received.
            var smtp = FenleBexTests.Listen(out var port);
            Assert.Equal("", SendTestMail(port));
            var mail = await smtp;
            Assert.Contains("RCPT TO:<chef@kanzlei.example>", mail);
            Assert.Contains("Subject: Internet-Assistent Test-E-Mail", mail);
            // A successful send leaves testmailbody.txt in the folder and no email.err under
            // Protokoll.
            Assert.True(File.Exists(Path.Combine(dir, "testmailbody.txt")));
            Assert.False(File.Exists(Path.Combine(dir, "Protokoll", "email.err")));
        }

        [Fact]
        public void FailedTestMailShowsItsErrorLogInTheEditor()
        {
            // Nothing listens on a port that FreePorts has just released, so the connection is
            // refused.
            var port = FreePorts(1)[0];
            // The baseline is one second early, so an editor started at the same moment still
            // counts as newer.
            var before = DateTime.Now.AddSeconds(-1);
            Assert.Equal("", SendTestMail(port));
            Assert.Contains("Connection refused", File.ReadAllText(Path.Combine(dir, "Protokoll", "email.err")));
            // the editor (stubs/notepad, found in the working directory) runs under mono
            Func<System.Diagnostics.Process, bool> startedEditor = p =>
            {
                try
                {
                    // On Linux the command line of a process is read from /proc/<id>/cmdline.
                    // Processes that have exited or can't be read throw, and count as not
                    // matching.
                    return p.StartTime > before && File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains("notepad.exe");
                }
                catch (Exception)
                {
                    return false;
                }
            };
            var editors = System.Diagnostics.Process.GetProcesses().Where(startedEditor).ToList();
            // The check polls up to 100 times at 100 ms, about 10 seconds, because the editor
            // starts on its own.
            for (var i = 0; i < 100 && editors.Count == 0; i++)
            {
                System.Threading.Thread.Sleep(100);
                editors = System.Diagnostics.Process.GetProcesses().Where(startedEditor).ToList();
            }
            Assert.NotEmpty(editors);
            // The editors found are killed so they don't outlive the test.
            editors.ForEach(p => p.Kill());
        }

        [Fact]
        public void HelpIsLookedUpAboveAnInternetFolder()
        {
            var internet = Directory.CreateDirectory(Path.Combine(dir, "Internet-Assistent")).FullName;
            // The ini sits in an Internet-Assistent subfolder. The expected help path below is
            // built from the folder above it.
            File.WriteAllText(Path.Combine(internet, "ISetup.ini"), "[Update Server]\r\n");
            using (var form = new UpdateServerConfigurationForm("proxy"))
            {
                Rufe(form, "LoadIniFile", internet);
                // The message must name the full path looked up under Hilfe\Allgemein of the
                // parent folder.
                var shown = Answer(DialogResult.OK, () => Click(form, "simpleButtonHelp_Click"));
                Assert.Contains("Hilfe konnte unter " + Path.Combine(dir, @"Hilfe\Allgemein\Internet-Assistent.pdf") + " nicht gefunden werden.", shown);
            }
        }
    }
}
