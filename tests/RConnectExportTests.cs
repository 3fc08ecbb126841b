/*
 * Runs the export executable under mono as a separate process and checks its exit codes, its
 * combined output, its log files and its outbox. Environment variables point the child process at
 * a per-test temp folder, which holds a copied data file, an outbox path and a customer number.
 * The constructor creates that folder and Dispose deletes it, so every test class instance starts
 * empty. Config and Task build a scheduler XML file whose path is passed as a /configFile:
 * argument. The last test drives a SchedulerAction subclass in-process to check property parsing
 * and error counting.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Common.Foundation.SELBENORFileUpload;
using RConnect.Definitions;
using Xunit;

namespace Dorrinex.Tests
{
    /// <summary>
    /// Runs RConnectExport (011) as its own process, each test with its own data file, outbox and temp folder.
    /// </summary>
    public class RConnectExportTests : IDisposable
    {
        private static readonly string BinDir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// A fresh GUID per instance keeps tests that run in parallel out of each other's folders.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "rcx_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Holds stdout followed by stderr of the most recent Run; each call overwrites it, so
        /// assertions only see the last run.
        /// </summary>
        private string _stdout;

        public RConnectExportTests()
        {
            Directory.CreateDirectory(_dir);
            File.Copy(Path.Combine(BinDir, "RConnectDaten.xml"), Path.Combine(_dir, "RConnectDaten.xml"));
        }

        public void Dispose()
        {
            // The recursive delete also removes the outbox, the logs and anything the child wrote
            // through TMPDIR.
            Directory.Delete(_dir, true);
        }

        private string PathOf(string name) => Path.Combine(_dir, name);

        private int Run(string kundennummer, params string[] args)
        {
            // Every argument is wrapped in double quotes so that paths containing spaces reach the
            // child as single arguments.
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(BinDir, "SELBENOR.Deployment.RConnectExport.exe") + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // Pointing TMPDIR into _dir makes the default log folder and the task logs land where
            // the tests look, and they are removed with the folder.
            psi.EnvironmentVariables["TMPDIR"] = _dir;
            psi.EnvironmentVariables["RCONNECT_DATEN"] = PathOf("RConnectDaten.xml");
            psi.EnvironmentVariables["CONNECTSELBENOR_OUTBOX"] = PathOf("outbox");
            psi.EnvironmentVariables["CONNECTSELBENOR_KUNDENNUMMER"] = kundennummer;
            using (var process = Process.Start(psi))
            {
                // Stderr is read asynchronously while stdout is read to the end, so neither pipe
                // can fill up and block the child. Stderr's text is appended only after exit.
                var stderr = process.StandardError.ReadToEndAsync();
                _stdout = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                _stdout += stderr.Result;
                // The cast maps the unsigned value back to a signed byte: -1 arrives as 255 and
                // becomes -1, and -9 arrives as 247 and becomes -9.
                return (sbyte)process.ExitCode; // Unix gives the exit code modulo 256
            }
        }

        private string Config(string dbName, string tasks, string attributes = "")
        {
            // A null dbName leaves out the Database element entirely, which the error test uses to
            // get exit code -9. The attributes are spliced raw into the root element.
            File.WriteAllText(PathOf("config.xml"), "<SchedulerConfiguration Tenant=\"0024999\" " + attributes + " xmlns=\"http://tempuri.org/SchedulerActionDescription.xsd\">" +
                (dbName == null ? "" : "<Database><dbName>" + dbName + "</dbName><logicalName>StandardDB</logicalName><Tasks>" + tasks + "</Tasks></Database>") +
                "</SchedulerConfiguration>");
            return "/configFile:" + PathOf("config.xml");
        }

        /// <summary>
        /// Each property is split at its first '=', so "ExportBeschreibung=Mandant=99" gives the
        /// name ExportBeschreibung and the value "Mandant=99".
        /// </summary>
        private static string Task(string name, params string[] properties) =>
            "<Task><Name>" + name + "</Name><Properties>" + string.Concat(properties.Select(p => "<Property><Name>" + p.Split('=')[0] + "</Name><Value>" + p.Substring(p.IndexOf('=') + 1) + "</Value></Property>")) + "</Properties></Task>";

        [Fact]
        public void SampleConfigIsWrittenAndNothingElseRuns()
        {
            // /sampleConfig: writes the sample and ends with 0 even when /cmd:UploadFile is also
            // given, so no outbox is ever created.
            Assert.Equal(0, Run("", "/sampleConfig:" + PathOf("sample"), "/cmd:UploadFile"));
            Assert.Contains("<logicalName>StandardDB</logicalName>", File.ReadAllText(PathOf("sample/RConnectExportSample.xml")));
            Assert.False(Directory.Exists(PathOf("outbox")));
        }

        [Theory]
        [InlineData("Dorrinex")]
        [InlineData("Akte")]
        public void ExportDataCountsTheFailedTasksAndMovesTheirLogsIntoTheLogFolder(string connectionType)
        {
            // The third task differs from the first only in case. The assertions expect both to
            // write logs under the first spelling, and only Unbekannt to fail.
            var config = Config(@"C:\DB\DBKANZ", Task("PelriRo -NorraTor", "ExportBeschreibung=Mandant=99", "ExportBeschreibung=firmendaten") + Task("Unbekannt") + Task("pelriro -norrator", "ExportBeschreibung=Mandant=1"),
                                "RConnectResourceConnectionType=\"" + connectionType + "\"");

            // The exit code 1 matches the single failed task that the log reports.
            Assert.Equal(1, Run("", config, "/logfilePath:" + PathOf("log")));
            var log = File.ReadAllText(PathOf("log/SELBENORExport.log"));
            Assert.Contains("Fehler bei der Ausführung des Tasks Unbekannt.", log);
            Assert.Contains("Es sind 1 Fehler aufgetreten.", log);
            var taskLogs = Directory.GetFiles(PathOf("log"), "PelriRo -NorraTor_*.log").Select(File.ReadAllText).ToList();
            Assert.Equal(2, taskLogs.Count);
            Assert.Single(taskLogs, l => l.Contains("| Fehler | Fehler bei der Ausführung der Aktion PelriRo -NorraTor"));
            // No task log is left in _dir, the child's temp folder; all of them were moved into
            // the log folder.
            Assert.Empty(Directory.GetFiles(_dir, "PelriRo*"));
        }

        [Fact]
        public void ExportDataErrorsEndWithTheirExitCodes()
        {
            Assert.Equal(-1, Run("", "/cmd:Loeschen"));
            Assert.Equal(-1, Run("", "/configFile:" + PathOf("fehlt.xml")));
            File.WriteAllText(PathOf("kaputt.xml"), "<Konfiguration/>");
            Assert.Equal(-1, Run("", "/c:" + PathOf("kaputt.xml")));
            // With the same database name, connection type "Kanzlei" ends with 2, a numeric type
            // "7" ends with 4, and a different database name ends with 3.
            Assert.Equal(2, Run("", Config(@"c:\db\dbkanz", "", "RConnectResourceConnectionType=\"Kanzlei\"")));
            Assert.Equal(4, Run("", Config(@"c:\db\dbkanz", "", "RConnectResourceConnectionType=\"7\"")));
            Assert.Equal(3, Run("", Config(@"c:\db\andere", Task("PelriRo -NorraTor"))));
            // With no Database element the run ends with -9, and the exception name appears in
            // that run's output.
            Assert.Equal(-9, Run("", Config(null, "")));
            Assert.Contains("NullReferenceException", _stdout);
            // Without /logfilePath the log lies in %TEMP%\RConnectExport.
            Assert.Contains("konnte nicht geöffnet werden", File.ReadAllText(PathOf("RConnectExport/SELBENORExport.log")));
        }

        [Fact]
        public void UploadFileLandsInTheOutboxOnlyAfterSignIn()
        {
            File.WriteAllText(PathOf("inhalt.csv"), "Konto;Saldo");
            var args = new[] { "/cmd:UploadFile", "/contentFile:" + PathOf("inhalt.csv"), "/tenantNo:0024711", "/sendToClient", "/clientNo:7" };

            // Without a customer number the upload still exits 0, but it writes nothing and only
            // reports the connection message.
            Assert.Equal(0, Run("", args));
            Assert.False(Directory.Exists(PathOf("outbox")));
            Assert.Contains("Es konnte keine Verbindung zu dem Auswertungsserver hergestellt werden", _stdout);

            Assert.Equal(0, Run("0024711", args));
            // With a customer number exactly one message file appears. It carries the customer
            // number, the client number and the file content in Base64.
            var message = File.ReadAllText(Directory.GetFiles(PathOf("outbox")).Single());
            Assert.Contains("<kundennummer>0024711</kundennummer>", message);
            Assert.Contains("<clientNumber>7</clientNumber>", message);
            Assert.Contains(Convert.ToBase64String(File.ReadAllBytes(PathOf("inhalt.csv"))), message);
        }

        [Fact]
        public void VerbosityAndUseStdoutAddTheTraceOutput()
        {
            var args = new[] { "/cmd:UploadFile", "/contentFile:" + PathOf("fehlt.csv") };
            // The content file does not exist. At default verbosity no error trace reaches the
            // output; /Verbosity:error with /UseStdout adds error lines but still no information
            // lines.
            Run("", args);
            Assert.DoesNotContain("RConnectExport Error", _stdout);
            Run("", args.Concat(new[] { "/Verbosity:error", "/UseStdout" }).ToArray());
            Assert.Contains("SELBENOR.Deployment.RConnectExport Error: 1 : ", _stdout);
            Assert.DoesNotContain("RConnectExport Information", _stdout);
        }

        /// <summary>
        /// Reads one property, logs a warning and then throws, so Execute has to turn the exception
        /// into an error count and a log entry.
        /// </summary>
        private class Aktion : SchedulerAction
        {
            internal ActionProperty Beschreibung;
            protected override string ActionName => "Testaktion";
            protected override void ExecuteCore(IBOLibrary library)
            {
                // The key is lower case while the input uses ExportBeschreibung, so the test
                // expects the lookup to ignore case.
                TryGetProperty("exportbeschreibung", out Beschreibung);
                LogWarning("Achtung");
                throw new InvalidOperationException("kaputt");
            }
        }

        [Fact]
        public void SchedulerActionCollectsRepeatedPropertiesAndCountsErrors()
        {
            var action = new Aktion();
            string errors = "", warnings = "", message = "", logFile = "";
            // Properties are separated by ';'. A repeated key collects its values in order, and
            // "Mandant=1" keeps its inner '='. The counts come back as strings through the ref
            // parameters, and logFile receives the path of a log that the test deletes.
            action.Execute(null, "ExportBeschreibung=all;Von=01.01.2020;ExportBeschreibung=Mandant=1", ref errors, ref warnings, ref message, ref logFile);

            Assert.Equal(ActionProperty.ValueType.Values, action.Beschreibung.Type);
            Assert.Equal(new[] { "all", "Mandant=1" }, action.Beschreibung.Values);
            Assert.Equal("1", errors);
            Assert.Equal("1", warnings);
            Assert.Contains("kaputt", File.ReadAllText(logFile));
            File.Delete(logFile);
        }
    }
}
