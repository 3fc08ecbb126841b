/*
 * Drives FenleBex in two ways: it calls Program.Main in-process for the argument check, and
 * otherwise starts the built exe as its own mono process. The results are checked through the exit
 * code, the Protokoll/email.err file next to the exe, and the full dialogue recorded by a small
 * local SMTP server. Each test writes its ini and body files into its own temp folder, which
 * Dispose removes. The expected hash comes from the program's own GetHash, reached by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Dorrinex.App.Setup.NotificationSMTPClient;
using Xunit;
using static Dorrinex.Tests.TestHelpers;

namespace Dorrinex.Tests
{
    public class FenleBexTests : IDisposable
    {
        /// <summary>The build folder, not the runner's shadow copy: the exe's config and libkernel32.so are there.</summary>
        private static string ExeDir => Path.GetDirectoryName(new Uri(typeof(Program).Assembly.CodeBase).LocalPath);
        private static string ErrFile => Path.Combine(ExeDir, "Protokoll", "email.err");
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "fenlebex-" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void WrongArgumentCountEndsWithUsageInEmailErr()
        {
            Assert.Equal(-1, Program.Main(new[] { "nur-ein-argument" }));
            Assert.Contains("Verwendung: FenleBex.exe", File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "Protokoll", "email.err")));
        }

        [Fact]
        public async Task SendsBodyFileToIniRecipientsAndRemovesEmailErr()
        {
            // The server starts before the program runs, so the ini can carry its port and the
            // connection finds it listening.
            Task<string> smtp = Listen(out int port);
            string ini = WriteIni(Path.Combine(Dir(), "mail.ini"), "Mail Server", port);
            File.WriteAllText(Path.Combine(dir, "anhang.txt"), "Anhang");
            // The second line of the body file lists the attachment path, followed by "; ".
            string body = WriteBody(Path.Combine(dir, "anhang.txt") + "; ");
            // A previous email.err is written first, so the check below shows that a successful
            // run deletes it.
            File.WriteAllText(ErrFile, "alt");

            Assert.Equal(0, Run("-inifile", ini, "Mail Server", body, Hash(body)));
            string mail = await smtp;
            Assert.Contains("MAIL FROM:<absender@example.org>", mail);
            Assert.Contains("RCPT TO:<a@example.org>", mail);
            Assert.Contains("RCPT TO:<b@example.org>", mail);
            // With no sender argument, the display name is fixed and the address comes from the
            // ini; Reply-To points to NoReply.
            Assert.Contains("From: \"DORRINEX Internet-Assistent\" <absender@example.org>", mail);
            Assert.Contains("Reply-To: \"DORRINEX Internet-Assistent\" <NoReply@dorrinex.de>", mail);
            Assert.Contains("Subject: Neue Updates", mail);
            Assert.Contains("Zeile eins\r\nZeile zwei", mail);
            Assert.Contains("filename=anhang.txt", mail);
            Assert.False(File.Exists(ErrFile));
        }

        [Fact]
        public async Task WithoutInifileReadsISetupIniAndArgumentsWin()
        {
            // ISetup.ini lies beside the exe and is read when no usable -inifile is given; its
            // port 0 is overwritten with the listener's port in every round.
            string iSetup = WriteIni(Path.Combine(ExeDir, "ISetup.ini"), "Update Server", 0);
            // This ini is never used: its section is passed as empty, and the mail still reaching
            // the listener shows that ISetup.ini's Update Server section was taken.
            string other = WriteIni(Path.Combine(Dir(), "mail.ini"), "Mail Server", 1);
            string body = WriteBody("");
            try
            {
                // an empty section also falls back to ISetup.ini; the sender may come URL-escaped
                var absender = "\"Max Muster\" <max@example.org>";
                // The first round has no -inifile and a plain sender; the second has -inifile with
                // an empty section and the sender URL-escaped.
                foreach (var (inifile, von) in new[] { (new string[0], absender), (new[] { "-inifile", other, "" }, Uri.EscapeDataString(absender)) })
                {
                    Task<string> smtp = Listen(out int port);
                    WriteIni(iSetup, "Update Server", port);
                    Assert.Equal(0, Run(inifile.Concat(new[] { body, Hash(body), von, "x@example.org;y@example.org" }).ToArray()));
                    string mail = await smtp;
                    Assert.Contains("RCPT TO:<x@example.org>", mail);
                    Assert.Contains("RCPT TO:<y@example.org>", mail);
                    Assert.DoesNotContain("a@example.org", mail);
                    // The sender's display name is kept, but the From address stays the ini
                    // sender, and the given address moves to Reply-To.
                    Assert.Contains("From: \"Max Muster\" <absender@example.org>", mail);
                    Assert.Contains("Reply-To: \"Max Muster\" <max@example.org>", mail);
                }
            }
            finally
            {
                // ISetup.ini lies in the shared build folder, not the temp folder, so it is
                // removed even when a check fails.
                File.Delete(iSetup);
            }
        }

        [Fact]
        public void ErrorsEndWithMinusOneAndReasonInEmailErr()
        {
            string ini = WriteIni(Path.Combine(Dir(), "mail.ini"), "Mail Server", 25);
            string body = WriteBody("");

            // Main returns -1, which the process reports as 255, as happens on Unix, where the
            // exit status keeps only the low byte.
            Assert.Equal(255, Run("-inifile", Path.Combine(dir, "fehlt.ini"), "Mail Server", body, Hash(body)));
            Assert.Contains("Ini-Datei \"" + Path.Combine(dir, "fehlt.ini") + "\" existiert nicht.", File.ReadAllText(ErrFile));
            // A hash that does not match gives "falscher Hash", while text that is not a hash at
            // all gives "Falsches Argument" at 352.
            Assert.Equal(255, Run("-inifile", ini, "Mail Server", body, "12345"));
            Assert.Contains("falscher Hash", File.ReadAllText(ErrFile));
            Assert.Equal(255, Run("-inifile", ini, "Mail Server", body, "kein-hash"));
            Assert.Contains("Falsches Argument kein-hash", File.ReadAllText(ErrFile));
            // With only four arguments after -inifile, the hash is missing.
            Assert.Equal(255, Run("-inifile", ini, "Mail Server", body));
            Assert.Contains("es fehlt der Pfad, die Sektion, die Body-Txt oder der Hash", File.ReadAllText(ErrFile));
        }

        public void Dispose()
        {
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }

        private string Dir()
        {
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Keys in other case than the program asks for: the ini functions match without regard to case.</summary>
        private static string WriteIni(string path, string section, int port)
        {
            // The port is written as given, so a test can point the program at its listener.
            File.WriteAllText(path, "[" + section + "]\r\nsmtphost = 127.0.0.1\r\nSmtpPort=" + port + "\r\nSMTPSender=absender@example.org\r\n"
                + "SMTPRecipient=a@example.org;b@example.org\r\n");
            return path;
        }

        /// <summary>Line 1 subject, line 2 attachments, the rest the body.</summary>
        private string WriteBody(string attachments)
        {
            string path = Path.Combine(Dir(), "mail.txt");
            // The two body lines are checked at 308, joined by CRLF.
            File.WriteAllText(path, "Neue Updates\r\n" + attachments + "\r\nZeile eins\r\nZeile zwei\r\n");
            return path;
        }

        private static string Hash(string bodyPath)
        {
            // With true, CreateInstance may use a non-public constructor, giving a fresh instance
            // apart from any singleton.
            object smtp = Activator.CreateInstance(typeof(SMTPNotification), true);
            return Rufe(smtp, "GetHash", bodyPath).ToString();
        }

        /// <summary>Starts FenleBex.exe as the start command does (own process: SMTPNotification is a singleton).</summary>
        private static int Run(params string[] args)
        {
            var arguments = new StringBuilder("\"" + Path.Combine(ExeDir, "FenleBex.exe") + "\"");
            foreach (string arg in args)
            {
                arguments.Append(" \"" + arg.Replace("\"", "\\\"") + "\"");
            }
            return RunProcess("mono", arguments.ToString());
        }

        /// <summary>A plain SMTP server on 127.0.0.1 that takes one mail and hands back the whole dialogue.</summary>
        internal static Task<string> Listen(out int port)
        {
            // Port 0 lets the system choose a free port, which is read back before the task
            // starts, so the out value is set on return.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            return Task.Run(() =>
            {
                var dialogue = new StringBuilder();
                using (TcpClient client = listener.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream(), Encoding.GetEncoding("iso-8859-1")))
                using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    writer.WriteLine("220 test");
                    bool data = false;
                    for (string line; (line = reader.ReadLine()) != null;)
                    {
                        dialogue.Append(line + "\r\n");
                        // In data mode, lines are only recorded until the lone "." that ends the
                        // message, which is then acknowledged.
                        if (data)
                        {
                            if (line == ".")
                            {
                                data = false;
                                writer.WriteLine("250 ok");
                            }
                        }
                        else if (line.StartsWith("DATA"))
                        {
                            data = true;
                            writer.WriteLine("354 go");
                        }
                        else
                        {
                            // Every other command gets 250, and QUIT gets 221 and ends the
                            // session.
                            writer.WriteLine(line.StartsWith("QUIT") ? "221 bye" : "250 ok");
                            if (line.StartsWith("QUIT")) break;
                        }
                    }
                }
                // Only one session is served; the returned dialogue holds the commands as well as
                // the mail's headers and body.
                listener.Stop();
                return dialogue.ToString();
            });
        }
    }
}
