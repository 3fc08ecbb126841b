/*
 * Each test copies the sample database XML into its own temporary directory. It points the profile
 * root and two environment variables there and sets a customer number, then runs the export action
 * with a list of ExportBeschreibung properties. Run keeps the action's error and warning counters
 * and the log text in fields. Nachrichten and Inhalt read the outbox messages, whose Content
 * element holds Base64 of either a plain file or a password-protected zip, and Portalausgang lists
 * files of a portal queue. Dispose deletes the directory and clears the environment variables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Common.Foundation.Global.ConnectSELBENOR;
using Dorrinex.Configuration;
using Ionic.Zip;
using RConnect.Definitions;
using RConnect.Definitions.Enums;
using Xunit;
using static Dorrinex.Tests.TestHelpers;
using PelriRoAction = Common.App.PelriRo.NorraTor.SchedulerAction;

namespace Dorrinex.Tests
{
    /// <summary>
    /// The PelriRo export task (006) over tests/PelriRo/PelriRoDaten.xml: once through RConnectExport
    /// (011), else through the action's Execute; each test with its own data file, outbox and portal outbox.
    /// </summary>
    public class PelriRoTests : IDisposable
    {
        /// <summary>
        /// The sample data and the exporter executable are looked up next to the test assembly.
        /// </summary>
        private static readonly string BinDir = AppDomain.CurrentDomain.BaseDirectory;
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "pelriro_" + Guid.NewGuid().ToString("N"));
        private readonly string _rootVorher = ProfileHelper.Root;
        /// <summary>
        /// The counters come back from Execute as strings, so tests compare them with "0" and "1".
        /// </summary>
        private string _errors, _warnings, _log;

        public PelriRoTests()
        {
            Directory.CreateDirectory(_dir);
            ProfileHelper.Root = PathOf("profile");
            File.Copy(Path.Combine(BinDir, "PelriRo", "PelriRoDaten.xml"), PathOf("daten.xml"));
            Environment.SetEnvironmentVariable("RCONNECT_DATEN", PathOf("daten.xml"));
            Environment.SetEnvironmentVariable("CONNECTSELBENOR_OUTBOX", PathOf("outbox"));
            // Matches the Tenant written into the scheduler configuration of the first test.
            Licensing.CustomerNumber = "0024999";
        }

        /// <summary>
        /// The tests take the existence of this file in the company profile of client "1" as the
        /// mark that a complete copy was checked.
        /// </summary>
        private static string CheckedCompleteCopy =>
            Path.Combine(new FileSystemProfileProvider().GetProfileLocation(new ProfileContext(ProfileType.Company, ModuleNumber.AnyApplication, 0, "FinanzReport") { ContextName = "1" }), "CheckedCompleteCopy.csv");

        public void Dispose()
        {
            Directory.Delete(_dir, true);
            ProfileHelper.Root = _rootVorher;
            Environment.SetEnvironmentVariable("RCONNECT_DATEN", null);
            Environment.SetEnvironmentVariable("CONNECTSELBENOR_OUTBOX", null);
            // Restored from an environment variable rather than from a value saved in the
            // constructor.
            Licensing.CustomerNumber = Environment.GetEnvironmentVariable("CONNECTSELBENOR_KUNDENNUMMER");
        }

        private string PathOf(string name) => Path.Combine(_dir, name);

        /// <summary>
        /// Loaded fresh on each access, so it shows what the last run wrote.
        /// </summary>
        private XElement Datenbank => XDocument.Load(PathOf("daten.xml")).Root.Element("Datenbank");

        /// <summary>
        /// Load, change and save, so the next Run reads the changed data.
        /// </summary>
        private void Aendern(Action<XElement> aenderung)
        {
            var doc = XDocument.Load(PathOf("daten.xml"));
            aenderung(doc.Root.Element("Datenbank"));
            doc.Save(PathOf("daten.xml"));
        }

        /// <summary>
        /// Each argument becomes one property. Run("all", "Mandant=1") passes
        /// "ExportBeschreibung=all;ExportBeschreibung=Mandant=1". The log file named by the action
        /// is read and deleted afterwards.
        /// </summary>
        private PelriRoAction Run(params string[] beschreibung)
        {
            var action = new PelriRoAction();
            string message = "", logFile = "";
            using (var library = ResourceConnection.ConnectToLibrary(ResourceConnection.ConnectionType.Dorrinex, "", "", new DatabaseInformation("StandardDB", @"c:\db\pelriro"), OpenMode.Modify, false, _dir))
                action.Execute(library, string.Join(";", beschreibung.Select(b => "ExportBeschreibung=" + b)), ref _errors, ref _warnings, ref message, ref logFile);
            _log = File.ReadAllText(logFile);
            File.Delete(logFile);
            return action;
        }

        /// <summary>
        /// Sorted by the format element so multi-message assertions have a fixed order; an empty
        /// list means the outbox folder was never created.
        /// </summary>
        private List<XElement> Nachrichten() =>
            Directory.Exists(PathOf("outbox")) ? Directory.GetFiles(PathOf("outbox")).Select(f => XDocument.Load(f).Root).OrderBy(m => (string)m.Element("format")).ToList() : new List<XElement>();

        /// <summary>The content of a message, or of the zip entry whose name starts with datei.</summary>
        private static string Inhalt(XElement nachricht, string datei = null)
        {
            var bytes = Convert.FromBase64String(nachricht.Element("Content").Value);
            if (datei == null)
                return Encoding.UTF8.GetString(bytes);
            using (var zip = ZipFile.Read(new MemoryStream(bytes)))
            {
                // Matches by name prefix, so "bwa_1_2024" and "bwa_1_2023" are told apart. A
                // missing entry returns null, which tests use to assert that a file was left out.
                var entry = zip.FirstOrDefault(e => e.FileName.StartsWith(datei));
                if (entry == null)
                    return null;
                var ms = new MemoryStream();
                entry.ExtractWithPassword(ms, "zip4sdn");
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        /// <summary>
        /// A queue folder that does not exist counts as empty.
        /// </summary>
        private string[] Portalausgang(string queue) =>
            Directory.Exists(PathOf("Portalausgang/" + queue)) ? Directory.GetFiles(PathOf("Portalausgang/" + queue)) : new string[0];

        [Fact]
        public void FinanzReportAllRunsFromRConnectExportAndSynchronises()
        {
            var properties = new[] { "all", "selbenorTargetFinanzReport", "Mandant=1", "von=01.01.2024", "bis=31.03.2024", "bwa", "kostenstellenstamm", "AktBuPeriode=3", "AuswertungsKreisNr=1", "TileImmediately=1" };
            // One scheduler task whose properties carry the same ExportBeschreibung values that
            // Run would build.
            File.WriteAllText(PathOf("config.xml"), "<SchedulerConfiguration Tenant=\"0024999\" xmlns=\"http://tempuri.org/SchedulerActionDescription.xsd\"><Database><dbName>c:\\db\\pelriro</dbName><logicalName>StandardDB</logicalName><Tasks><Task><Name>PelriRo -NorraTor</Name><Properties>" +
                string.Concat(properties.Select(p => "<Property><Name>ExportBeschreibung</Name><Value>" + p + "</Value></Property>")) + "</Properties></Task></Tasks></Database></SchedulerConfiguration>");
            // The exporter runs as a child process; the extra pairs set TMPDIR and XDG_DATA_HOME
            // to the test directory for it, and exit code 0 is expected.
            Assert.Equal(0, RunProcess("mono", "\"" + Path.Combine(BinDir, "SELBENOR.Deployment.RConnectExport.exe") + "\" \"/configFile:" + PathOf("config.xml") + "\" \"/logfilePath:" + PathOf("log") + "\"", "TMPDIR", _dir, "XDG_DATA_HOME", _dir));

            var nachricht = Nachrichten().Single();
            Assert.Equal("All", (string)nachricht.Element("format"));
            Assert.Equal("Finanzreport (nur geänderte Daten)", (string)nachricht.Element("description"));
            // Only the postings and accounts of the action journal, with the open item and the BWA.
            var buchungen = Inhalt(nachricht, "buchungen");
            Assert.Contains("3;10.02.2024;10000;8400;5000,00", buchungen);
            Assert.DoesNotContain("Löhne März", buchungen);
            Assert.Contains("4210;Miete;800,00", Inhalt(nachricht, "kontenstamm"));
            Assert.Contains("10000;RE2;5000,00", Inhalt(nachricht, "opsoffen"));
            Assert.Contains("100;Verwaltung", Inhalt(nachricht, "kostenstellenstamm"));
            Assert.Contains("Musterkunde AG", Inhalt(nachricht, "firmendaten"));
            Assert.Contains("2995;Betriebsleistung;-5000,00", Inhalt(nachricht, "bwa_1_2024"));
            // Only the business year of the requested period is exported as BWA.
            Assert.Null(Inhalt(nachricht, "bwa_1_2023"));

            var db = Datenbank;
            var journal = db.Element("Mandant").Element("fibu").Element("journal");
            // After the upload the action journal is emptied and stamped with the synchronisation
            // time, and the lock element is removed.
            Assert.Empty(journal.Elements());
            Assert.True((DateTime)journal.Attribute("letzterAbgleich") > new DateTime(2024, 1, 1));
            Assert.Null(db.Element("Mandant").Element("fibu").Element("sperre"));
            // The portal mailbox receives a tile entry before a taxonomy entry.
            Assert.Equal(new[] { "tile", "taxonomy" }, db.Element("postkorb").Elements().Select(e => (string)e.Attribute("typ")));
            Assert.Contains("Betriebsleistung", File.ReadAllText(Portalausgang("ImmediateOut").Single(f => f.EndsWith("finanzreports_tile_1.json"))));
            Assert.Contains("accounting.reporting.accountingreports", File.ReadAllText(Portalausgang("Out").Single(f => f.EndsWith("taxonomie_1.xml"))));
        }

        [Fact]
        public void ZbrAllUploadsEverythingAndMasterdataSetsTheOnboardingFlags()
        {
            Run("all", "selbenorTargetZBR", "Mandant=1");
            var nachricht = Nachrichten().Single();
            Assert.Equal("0", _errors);
            Assert.Equal("PelriroFileImportMessageProcessor", (string)nachricht.Element("messageType"));
            Assert.Equal("<userdata><OnPremisePlatform>Dorrinex</OnPremisePlatform></userdata>", (string)nachricht.Element("userDataXml"));
            Assert.Contains("Löhne März", Inhalt(nachricht, "buchungen"));
            Assert.Contains("1;01.01.2023;31.12.2024;False", Inhalt(nachricht, "ZBRControl"));

            // Clearing the outbox lets the following assertions count only messages of the next
            // runs.
            Directory.Delete(PathOf("outbox"), true);
            // Master data without the target flag uploads nothing and leaves the onboarding flag
            // unset.
            Assert.False(Run("masterdata", "Mandant=1").PelriroParameter.ZbrOnBoardingKonten);
            Assert.Empty(Nachrichten());

            var action = Run("masterdata", "selbenorTargetZBR", "Mandant=1");
            // With the target flag both onboarding flags are set, the business-year start becomes
            // 1 January 2024, and the control line switches to True.
            Assert.True(action.PelriroParameter.ZbrOnBoardingKonten && action.PelriroParameter.ZbrOnBoardingStamm);
            Assert.Equal(new DateTime(2024, 1, 1), action.PelriroParameter.ZbrOnBoardingWj);
            nachricht = Nachrichten().Single();
            Assert.Null(Inhalt(nachricht, "buchungen"));
            Assert.Contains("1;01.01.2024;31.12.2024;True", Inhalt(nachricht, "ZBRControl"));
        }

        [Fact]
        public void TwinfieldMigrationSendsTheMigrationStateThroughThePortal()
        {
            Run("twinfieldMigration", "Mandant=1");
            Assert.Equal("0", _errors);
            Assert.Equal("TwinfieldMigrationProcessor", (string)Nachrichten().Single().Element("messageType"));
            // The portal queue receives a state file ending in .tmp and an XML file addressed to
            // the client's id.
            Assert.Contains("<State>2</State>", File.ReadAllText(Portalausgang("ImmediateOut").Single(f => f.EndsWith(".tmp"))));
            Assert.Contains("empfaenger=\"c81b1982-3a1e-4117-a164-aac435bc625c\"", File.ReadAllText(Portalausgang("ImmediateOut").Single(f => f.EndsWith(".xml"))));

            // With the portal inactive the run counts one error and logs why.
            Aendern(db => db.Element("portal").SetAttributeValue("aktiv", false));
            Run("twinfieldMigration", "Mandant=1");
            Assert.Equal("1", _errors);
            Assert.Contains("Portal ist nicht aktiv", _log);
        }

        [Fact]
        public void SingleFlagsUploadOneFileEach()
        {
            Run("grusu", "bwa", "firmendaten", "kontenstamm", "kostenstellenstamm", "Mandant=1", "von=01.01.2024", "bis=31.03.2024");
            var nachrichten = Nachrichten();
            // One message per flag. The first flag's message has an empty format, so it sorts
            // first.
            Assert.Equal(new[] { "", "ConstBWAImport", "FirmenImport", "KontenStammImport", "KostenStellenStammImport" }, nachrichten.Select(m => (string)m.Element("format")));
            Assert.Contains("8;-5000,00", Inhalt(nachrichten[0]));
            Assert.Contains("4990;Vorläufiges Ergebnis;-3000,00", Inhalt(nachrichten[1]));
            Assert.Contains("1;Musterkunde AG;c81b1982-3a1e-4117-a164-aac435bc625c;False;01.01.2024;31.12.2024", Inhalt(nachrichten[2]));
            // Without a complete copy the account master omits the unchanged Bank account, which
            // the forced-copy test expects to be present.
            Assert.DoesNotContain("1200;Bank", Inhalt(nachrichten[3]));

            // Without cost centres the cost-centre file is not uploaded.
            Directory.Delete(PathOf("outbox"), true);
            // Removing every cost centre leaves only the account master to upload.
            Aendern(db => db.Descendants("kostenstelle").Remove());
            Run("kostenstellenstamm", "kontenstamm", "Mandant=1");
            Assert.Equal("KontenStammImport", (string)Nachrichten().Single().Element("format"));
        }

        [Fact]
        public void SkipUploadSynchronisesWithoutUploadAndKeepTempFilesKeepsTheFiles()
        {
            Run("all", "Mandant=1", "skipUpload", "keepTempFiles", "kontoStammFileName=" + PathOf("konten.csv"));
            // skipUpload raises the warning count to one, sends nothing and still empties the
            // journal.
            Assert.Equal("1", _warnings);
            Assert.Empty(Nachrichten());
            Assert.Empty(Datenbank.Descendants("eintrag").Where(e => e.Parent.Name == "journal"));
            Assert.True(File.Exists(PathOf("konten.csv")));

            Run("all", "Mandant=1", "skipUpload", "kontoStammFileName=" + PathOf("konten2.csv"));
            // Without keepTempFiles the named temporary file is deleted after the run.
            Assert.False(File.Exists(PathOf("konten2.csv")));
        }

        [Fact]
        public void ForcedCompleteCopyExportsEverythingOfThePeriodAndMarksTheCheck()
        {
            Run("all", "Mandant=1", "forcedCompleteCopy", "keepTempFiles", "von=01.03.2024", "bis=31.03.2024", "buchungenFileName=" + PathOf("buchungen.csv"));
            var nachricht = Nachrichten().Single();
            Assert.Equal("Finanzreport (vollständig)", (string)nachricht.Element("description"));
            // The description date is the end of the period; postings outside March, such as the
            // February rent, are left out.
            Assert.Equal(new DateTime(2024, 3, 31), (DateTime)nachricht.Element("descriptionDate"));
            Assert.Contains("1200;Bank", Inhalt(nachricht, "kontenstamm"));
            var buchungen = File.ReadAllText(PathOf("buchungen.csv"));
            Assert.Contains("Löhne März", buchungen);
            Assert.DoesNotContain("Miete Februar", buchungen);
            Assert.True(File.Exists(CheckedCompleteCopy));
        }

        [Theory]
        [InlineData("C81B1982-3A1E-4117-A164-AAC435BC625C", "Finanzreport (vollständig)")]
        [InlineData("5D0C7A43-2F6E-4B51-9A3E-2C1F0E8B7D21", "Finanzreport (nur geänderte Daten)")]
        public void FRfccListForcesACompleteCopyUntilChecked(string liste, string beschreibung)
        {
            // The first list holds the client's id in upper case and forces a complete copy; the
            // other id does not. Both runs create the check file.
            File.WriteAllText(PathOf("FRfcc.csv"), liste);
            Run("all", "Mandant=1");
            Assert.Equal(beschreibung, (string)Nachrichten().Single().Element("description"));
            Assert.True(File.Exists(CheckedCompleteCopy));
        }

        [Theory]
        [InlineData(new[] { "2" }, "2")]
        [InlineData(new[] { "2", "1" }, null)]
        [InlineData(new[] { "x" }, "-1")]
        public void UploadGateFollowsTheLastInstallationJob(string[] versionen, string abgelehnt)
        {
            // Adds installation jobs whose daten element holds a version. The last job decides:
            // "2" blocks the upload and is logged, "2" then "1" allows it, and the unparseable "x"
            // blocks it and is logged as -1.
            Aendern(db => db.Add(versionen.Select(v => new XElement("auftrag", new XAttribute("mandant", 0), new XAttribute("prjid", 6), new XAttribute("vj", 0), new XAttribute("auftragForm", (int)AuftragForm.FinanzReports_SELBENOR_Installation), new XElement("daten", v)))));
            Run("firmendaten", "Mandant=1");
            Assert.Equal(abgelehnt == null ? 1 : 0, Nachrichten().Count);
            if (abgelehnt != null)
                Assert.Contains("Finanz-Reports-Version: " + abgelehnt, _log);
        }

        [Fact]
        public void KanzleimandantAndMandantSelectTheClient()
        {
            Run("firmendaten", "Mandant=1", "Kanzleimandant=true");
            Run("firmendaten", "Mandant=1", "Kanzleimandant=ja");
            // Two runs differing only in how the flag is spelled must produce one organisation
            // type Kanzlei and one Mandant; the sort makes the check independent of message order.
            Assert.Equal(new[] { "Kanzlei", "Mandant" }, Nachrichten().Select(m => (string)m.Element("organizationDescription").Element("organizationType")).OrderBy(t => t));

            Run("firmendaten");
            // Without a Mandant property the run counts one error.
            Assert.Equal("1", _errors);
        }
    }
}
