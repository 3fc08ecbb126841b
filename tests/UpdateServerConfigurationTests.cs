using System;
using System.IO;
using System.Reflection;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Dorrinex.App.Setup.UpdateServerConfiguration;
using Xunit;

namespace Dorrinex.Tests
{
    /// <summary>003 through its form's own handlers; each test has its own ISetup.ini.</summary>
    public class UpdateServerConfigurationTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "usc-" + Guid.NewGuid().ToString("N"))).FullName;

        private string IniPath => Path.Combine(dir, "ISetup.ini");

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>The form with the given keys of section "Update Server" loaded, as its Load does.</summary>
        private UpdateServerConfigurationForm Open(string keys)
        {
            File.WriteAllText(IniPath, "[Update Server]\r\n" + keys);
            var form = new UpdateServerConfigurationForm("");
            Call(form, "LoadIniFile", dir);
            return form;
        }

        private static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static object Call(object owner, string method, params object[] args)
        {
            return owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        private static void Click(object form, string handler)
        {
            Call(form, handler, null, EventArgs.Empty);
        }

        private static void Select(object form, string page)
        {
            Get<XtraTabControl>(form, "xtraTabControlOptions").SelectedTabPage = Get<XtraTabPage>(form, page);
        }

        [Fact]
        public void MailPageSavesWhatFenleBexReadsAndResetReloadsIt()
        {
            using (var form = Open("SMTPHost=alt.example\r\nSMTPPort=25\r\n"))
            {
                Select(form, "xtraTabPageMail");
                Assert.Equal("alt.example", Get<TextEdit>(form, "textEditMailserver").Text);
                Get<TextEdit>(form, "textEditMailserver").Text = " smtp.kanzlei.example ";
                Get<TextEdit>(form, "textEditMailSender").Text = "server@kanzlei.example";
                Get<MemoEdit>(form, "memoEditMailRecipients").Text = "chef@kanzlei.example;it@kanzlei.example";
                Get<TextEdit>(form, "textEditMailPassword").Text = "geheim";
                Get<CheckEdit>(form, "checkEditMailSsl").Checked = true;
                Assert.True(Get<bool>(form, "_isUnsavedMail"));

                Click(form, "simpleButtonSave_Click");
                Assert.False(Get<bool>(form, "_isUnsavedMail"));

                Get<TextEdit>(form, "textEditMailserver").Text = "verworfen.example";
                Click(form, "simpleButtonReset_Click");
                Assert.Equal("smtp.kanzlei.example", Get<TextEdit>(form, "textEditMailserver").Text);
            }

            var ini = File.ReadAllText(IniPath);
            Assert.Contains("SMTPHost=smtp.kanzlei.example", ini);
            Assert.Contains("SMTPPort=587", ini);
            Assert.Contains("SMTPSsl=1", ini);
            Assert.Contains("SMTPRecipient=chef@kanzlei.example;it@kanzlei.example", ini);
            Assert.DoesNotContain("geheim", ini);
            var bo = new UpdateServerBO();
            Assert.True(bo.LoadIniFile(dir));
            Assert.Equal("geheim", bo.SmtpPassword);
        }

        [Fact]
        public void IniAndProxySettingsRoundTrip()
        {
            var bo = new UpdateServerBO();
            Assert.False(bo.LoadIniFile(dir));
            Assert.Equal(1, bo.Secure);
            bo.DownloadDir = Path.Combine(dir, "download");
            bo.WorkstationInstallDelay = 25;
            bo.InstallDate = new DateTime(2030, 5, 17, 22, 30, 0);
            bo.InstallEndHr = 4;
            bo.DbUpdateActivated = true;
            bo.SmtpSpa = true;
            bo.DownloadInterval = 1;
            bo.InteractiveProxySettings = new ProxySettings(2, "proxy.kanzlei.local:8080", "DOM\\max", "pass,wort", "*.local");
            Assert.True(bo.SaveGeneralSettings() & bo.SaveInstallationSettings() & bo.SaveMailSettings() & bo.SaveServiceSettings());
            Assert.True(bo.SaveNormalProxySettings(true));
            bo.DeleteServiceProxySection();

            var loaded = new UpdateServerBO();
            Assert.True(loaded.LoadIniFile(dir));
            Assert.Equal(bo.DownloadDir, loaded.DownloadDir);
            Assert.Equal(25, loaded.WorkstationInstallDelay);
            Assert.Equal(bo.InstallDate, loaded.InstallDate);
            Assert.Equal(4, loaded.InstallEndHr);
            Assert.True(loaded.DbUpdateActivated && loaded.SmtpSpa);
            Assert.Equal(1, loaded.DownloadInterval);
            Assert.True(loaded.IsEqualToInteractiveProxySettingsOrStandard(bo.InteractiveProxySettings));
            Assert.Equal("DOM\\max", loaded.InteractiveProxySettings.User);
            Assert.Null(loaded.ServiceProxySettings);
        }

        [Fact]
        public void PagesRefuseBadInputAndKeepTheirTab()
        {
            using (var form = Open("SMTPHost=smtp.kanzlei.example\r\nSMTPRecipient=chef@kanzlei.example\r\n"))
            {
                var tabs = Get<XtraTabControl>(form, "xtraTabControlOptions");
                Select(form, "xtraTabPageMail");
                var sender = Get<TextEdit>(form, "textEditMailSender");
                sender.Text = "kein Absender";
                Assert.False((bool)Call(form, "ValidateMailSettings"));
                Assert.Equal("Keine gültige E-Mail-Adresse", sender.ErrorText);
                Select(form, "xtraTabPageInstallation");
                Assert.Same(Get<XtraTabPage>(form, "xtraTabPageMail"), tabs.SelectedTabPage);

                sender.Text = "";
                Assert.False((bool)Call(form, "ValidateMailSettings"));
                Assert.Equal("Bitte Absender eingeben.", sender.ErrorText);
                Get<MemoEdit>(form, "memoEditMailRecipients").Text = "chef@kanzlei.example;falsch";
                sender.Text = "server@kanzlei.example";
                Assert.False((bool)Call(form, "ValidateMailSettings"));
                Assert.Equal("Keine gültige/n E-Mail-Adresse/n: falsch", Get<MemoEdit>(form, "memoEditMailRecipients").ErrorText);
                Get<MemoEdit>(form, "memoEditMailRecipients").Text = "chef@kanzlei.example";
                Select(form, "xtraTabPageInstallation");
                Assert.Same(Get<XtraTabPage>(form, "xtraTabPageInstallation"), tabs.SelectedTabPage);

                // 20:00 to 03:00 is 7 hours, 22:00 to 03:00 passes
                var start = Get<TimeEdit>(form, "timeEditInstallationStart");
                var end = Get<TimeEdit>(form, "timeEditInstallationEnd");
                start.Time = DateTime.Today.AddHours(20);
                end.Time = DateTime.Today.AddHours(3);
                Assert.False((bool)Call(form, "ValidateInstallationSettings"));
                Assert.StartsWith("Der Installationszeitraum kann maximal 6 Stunden betragen.", Get<TimeEdit>(form, "timeEditInstaIndividualEnd").ErrorText);
                start.Time = DateTime.Today.AddHours(22);
                Assert.True((bool)Call(form, "ValidateInstallationSettings"));
                Assert.Equal(22, Get<TimeEdit>(form, "timeEditInstaIndividualStart").Time.Hour);
            }
        }
    }
}
