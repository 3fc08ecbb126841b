/*
 * Runs a command-line tool that parses its switches into one shared CommandLineArgs instance and
 * then does one of three things: writes a sample scheduler configuration, starts a direct file
 * upload, or runs the data export. For the export, Run reads an XML SchedulerConfiguration and
 * opens each configured database through SchedulerActionHelper.CreateBoLibrary. While holding that
 * database's lock, a helper chosen by connection type runs the database's tasks, and the
 * failed-task counts are summed into the exit code. All messages go through Static.TraceEvent,
 * whose log folder is set from the logfilePath switch before export messages are written. Setup
 * failures return small fixed codes, and Main turns any exception that escapes into -9.
 */
namespace SELBENOR.Deployment.RConnectExport
{
   using System;
   using System.Diagnostics;
   using System.IO;
   using System.Linq;
   using System.Security.Principal;
   using System.Xml.Serialization;

   using Common.Foundation.SELBENORFileUpload;

   using RConnect.Definitions;
   using RConnect.Definitions.Enums;

   class Program
   {
      /// <summary>
      /// Selected by the cmd switch, but only after the sampleConfig check in Run; Run handles both
      /// members and returns -1 for any other value.
      /// </summary>
      public enum Command
      {
         ExportData,
         UploadFile
      }

      /// <summary>
      /// Each public field is bound to a switch by its ValueUsage Name or AlternateName1, matched
      /// ignoring case; the initializer values are what Run sees for switches that are not given.
      /// </summary>
      [CommandLineParser.ParserUsage("", true)]
      internal class CommandLineArgs : CommandLineParser
      {
            // ein optionales switch, bei dem kein Wert verlangt wird, wenn das switch angegeben wird, 
            // so ist die Variable true, andernfalls (auch bei fehlendem switch) false
         [ValueUsage("Soll an Mandant oder an Tenant gesendet werden", IgnoreCase = true, Optional = true, Name = "sendToClient")]
         public bool SendToClient ;

         /// <summary>
         /// Left unset, the field holds ExportData, the enum's zero value, so the export runs
         /// unless cmd asks for UploadFile.
         /// </summary>
         [ValueUsage("Command", IgnoreCase = true, Optional = true, Name = "cmd")]
         public Command Command;

         [ValueUsage("Alle Ausgaben nach STDOUT/STDERR schreiben", IgnoreCase = true, Optional = true, Name = "UseStdout")]
         public bool UseStdout;

         [ValueUsage("Pfad zu dem Ordner für die Logfiles", IgnoreCase = true, Optional = true, Name = "logfilePath", AlternateName1 = "l")]
         public string LogfilePath = "";

         [ValueUsage("Pfad zur Konfigurationsdatei", IgnoreCase = true, Optional = true, Name = "configFile", AlternateName1 = "c")]
         public string ConfigurationFilename = "";

         [ValueUsage("Pfad für den Export von einer Beispielkonfiguration", IgnoreCase = true, Optional = true, Name = "sampleConfig")]
         public string SampleConfigurationExport = "";

         [ValueUsage("ContentDatei für den direkten Upload", IgnoreCase = true, Optional = true, Name = "contentFile")]
         public string ContentFile = "";

         [ValueUsage("Kundennummer für den direkten Upload", IgnoreCase = true, Optional = true, Name = "tenantNo")]
         public string Tenant = "0024999";

         [ValueUsage("Kundenbezeichnung für den direkten Upload", IgnoreCase = true, Optional = true, Name = "tenantName")]
         public string TenantName = "Beispielfirma AG";

         [ValueUsage("Mandantennummer für den direkten Upload", IgnoreCase = true, Optional = true, Name = "clientNo")]
         public string ClientNo = "1";

         [ValueUsage("Mandantenbezeichnung für den direkten Upload", IgnoreCase = true, Optional = true, Name = "clientName")]
         public string ClientName = "Musterkunde AG";

         [ValueUsage("Eindeutige Id des Clients für den direkten Upload", IgnoreCase = true, Optional = true, Name = "clientId")]
         public string ClientId = "c81b1982-3a1e-4117-a164-aac435bc625c";

         [ValueUsage("Eindeutige Id der Datenbank für den direkten Upload", IgnoreCase = true, Optional = true, Name = "databaseId")]
         public string DatabaseId = "90988bf0-c757-4ac8-86ad-fe541a3c5b1d";

         [ValueUsage("ImportService für den direkten Upload", IgnoreCase = true, Optional = true, Name = "importService")]
         public string ImportService = "UserImport";

         [ValueUsage("Domain für den direkten Upload", IgnoreCase = true, Optional = true, Name = "domain")]
         public string Domain = "DirectoryDomain";

         [ValueUsage("DomainNamespace für den direkten Upload", IgnoreCase = true, Optional = true, Name = "domainNamespace")]
         public string DomainNamespace = "selbenor.core.directory";

         /// <summary>
         /// Parsed in Run as a SourceLevels name ignoring case; an empty or unknown value leaves
         /// the level of Static.Trace's switch unchanged.
         /// </summary>
         [ValueUsage("Verbosity Level der Ausgaben", IgnoreCase = true, Optional = true, Name = "Verbosity")]
         public string Verbosity = "";
      }

      /// <summary>
      /// Single instance filled by ParseAndContinue in Run; code reading Arguments before that sees
      /// only the initializer values.
      /// </summary>
      static readonly CommandLineArgs _arguments = new CommandLineArgs();

      public static CommandLineArgs Arguments { get { return _arguments; } }

      #region Main
      /// <summary>
      /// Runs the action and drops any exception, so a failing console or trace listener inside
      /// Main's handler cannot throw out of Main.
      /// </summary>
      private static void TryExecute(Action action)
      {
         try
         {
            action();
         }
         catch { } 
      }

      /// <summary>
      /// Returns Run's code. An exception escaping Run is written to stderr and to the trace
      /// source, each attempt guarded separately so one failing does not stop the other, and the
      /// process then ends with -9.
      /// </summary>
      public static int Main(string[] args)
      {
         try
         {
            return Run(args);
         }
         catch(Exception ex)
         {
            TryExecute(() => Console.Error.WriteLine(ex.ToString()));
            TryExecute(() => Static.Trace.TraceEvent(TraceEventType.Error, 0, ex.ToString()));
         }
         return -9;
      }

      private static int Run(string[] args)
      {
         // Parsing happens before anything reads Arguments; a failure logged here lands in the
         // temporary folder, because Static.LogfilePath still has its initial value.
         if (!Arguments.ParseAndContinue(args))
         {
            Static.TraceEvent(TraceEventType.Error, "Fehler beim Parsen der Parameter. Das Programm wird beendet.");
            return -1;
         }

         SourceLevels sourceLevels;
         // Example: Verbosity=warning parses to SourceLevels.Warning, so Information messages are
         // filtered out for Static.Trace's listeners, while Static.TraceEvent still writes them to
         // the log file and the console.
         if (Enum.TryParse(Arguments.Verbosity, true, out sourceLevels))
         {
            Static.Trace.Switch.Level = sourceLevels;
         }

         // The global Trace gains a console listener, and Static.Trace's existing listeners are
         // replaced by one, so its trace output goes to stdout instead of the listeners set up
         // before.
         if (Arguments.UseStdout)
         {
            Trace.Listeners.Add(new ConsoleTraceListener(false) {Writer = Console.Out});
            Static.Trace.Listeners.Clear();
            Static.Trace.Listeners.Add(new ConsoleTraceListener(false) {Writer = Console.Out});
         }

         // A sample export is checked before cmd and ends the run with 0, so a given sampleConfig
         // wins over any command.
         if (!String.IsNullOrEmpty(Arguments.SampleConfigurationExport))
         {
            var config = new SchedulerConfiguration();
            config.DorrinexPath = @"d:\c\bin";
            config.LogfilePath = @"c:\tmp\sdnexport";
            config.Tenant = @"0024999";
            var databases = new System.Collections.Generic.List<SchedulerConfigurationDatabase>();
            var database = new SchedulerConfigurationDatabase();
            database.dbName = @"c:\db\dbkanz";
            database.logicalName = "StandardDB";
            databases.Add(database);
            var tasks = new System.Collections.Generic.List<Task>();

            #region studio2
            var task1 = new Task();
            task1.Name = "Benutzer in Auswertungsserver aktualisieren";
            tasks.Add(task1);
            database.Tasks = tasks.ToArray();
            #endregion studio2

            // Only one database with one task is produced, and the task holds just a name with
            // Properties left null.
            config.Database = databases.ToArray();

            // The switch names a folder, not a file; the folder is created when missing.
            if (!Directory.Exists(Arguments.SampleConfigurationExport))
            {
               Directory.CreateDirectory(Arguments.SampleConfigurationExport);
            }

            var serializer = new XmlSerializer(typeof(SchedulerConfiguration));
            // FileMode.Create replaces an existing RConnectExportSample.xml in that folder.
            using (var fs = new FileStream(Path.Combine(Arguments.SampleConfigurationExport, "RConnectExportSample.xml"), FileMode.Create, FileAccess.Write))
            {
               serializer.Serialize(fs, config);
            }
            return 0;
         }

         // This branch does not set Static.LogfilePath, so its messages go to the log file in the
         // temporary folder.
         if (Arguments.Command == Command.UploadFile)
         {
            var t = new TestCommands();
            t.DoFileUpload();
            return 0;
         }

         if (Arguments.Command == Command.ExportData)
         {
            // Set first so every later export message, including the config-file errors below, is
            // logged in this folder; the setter maps an empty value to an RConnectExport subfolder
            // of the temp path and creates the folder.
            Static.LogfilePath = Arguments.LogfilePath;

            if (!File.Exists(Arguments.ConfigurationFilename))
            {
               Static.TraceEvent(TraceEventType.Critical, "Die angegebene Konfigurationsdatei <{0}> existiert nicht! Das Programm wird beendet!", Arguments.ConfigurationFilename);
               return -1;
            }

            SchedulerConfiguration config = null;

            // Any read or XML error is logged with the full exception text and returns -1, the
            // same code as the missing-file case above.
            try
            {
               var serializer = new XmlSerializer(typeof(SchedulerConfiguration));
               using (var fs = new FileStream(Arguments.ConfigurationFilename, FileMode.Open, FileAccess.Read))
               {
                  config = serializer.Deserialize(fs) as SchedulerConfiguration;
               }
            }
            catch(Exception ex)
            {
               var msg = String.Format("Fehler beim Deserialisieren der Datei <{0}>! Das Programm wird beendet.\nFehler: {1}", Arguments.ConfigurationFilename, ex);
               Static.TraceEvent(TraceEventType.Critical, msg);
               return -1;
            }

            // Treated like a read error, also with exit code -1.
            if (config == null)
            {
               var msg = String.Format("Die Konfigurationsdatei <{0}> konnte nicht deserialisiert werden! Das Programm wird beendet!", Arguments.ConfigurationFilename);
               Static.TraceEvent(TraceEventType.Critical, msg);
               return -1;
            }

            // Tenant values override the licensing globals only when non-empty; the constructor's
            // empty-string defaults leave them untouched when the attributes are absent.
            if (!String.IsNullOrEmpty(config.Tenant))
            {
               Common.Foundation.Global.ConnectSELBENOR.Licensing.CustomerNumber = config.Tenant;
            }

            if (!String.IsNullOrEmpty(config.TenantName))
            {
               Common.Foundation.Global.ConnectSELBENOR.Licensing.CustomerName = config.TenantName;
            }

            // Dorrinex is used when the attribute is empty. Enum.TryParse here is case-sensitive
            // and also accepts numeric strings. An undefined number then reaches the default
            // branch below and ends with 4.
            var connectionType = ResourceConnection.ConnectionType.Dorrinex;
            if (!String.IsNullOrEmpty(config.RConnectResourceConnectionType) && !Enum.TryParse(config.RConnectResourceConnectionType, out connectionType))
            {
               var msg = String.Format(@"'{0}' ist kein zulässiger Wert für das XML-Attribut 'RConnectResourceConnectionType' in der SchedulerConfiguration.", config.RConnectResourceConnectionType);
               Static.TraceEvent(TraceEventType.Critical, msg);
               return 2;
            }

            // startTime feeds the duration logged at the end; errorCount collects failed tasks
            // across all databases.
            DateTime startTime = DateTime.Now;
            var errorCount = 0;
            Static.TraceEvent(TraceEventType.Information, String.Format("Start des Datenexports auf '{0}' im Nutzerkontext '{1}'...", Environment.MachineName, GetCurrentPrincipalName()));

            foreach (var database in config.Database)
            {
               Static.TraceEvent(TraceEventType.Information, "Die Datenbank dbName={0}, logicalPath={1} wird geöffnet...", database.dbName, database.logicalName);
               // boLib is disposed at the end of each iteration, and also when one of the early
               // returns inside leaves the loop.
               using (var boLib = SchedulerActionHelper.CreateBoLibrary(connectionType, database, config.DorrinexPath))
               {
                  // CreateBoLibrary gives null when dbName or logicalName is empty; the run then
                  // stops with 3, and later databases are not processed.
                  if (boLib == null)
                  {
                     Static.TraceEvent(TraceEventType.Critical, "Die Datenbank dbName={0}, logicalPath={1} konnte nicht geöffnet werden...", database.dbName, database.logicalName);
                     return 3;
                  }

                  // The lock handle is disposed before boLib, so all of the database's tasks run
                  // while the library is locked.
                  using (boLib.Lock())
                  {
                     Static.TraceEvent(TraceEventType.Information, "Export der Daten für die Datenbank dbName={0}, logicalPath={1}", database.dbName, database.logicalName);

                     // A new helper is made per database, so for Dorrinex the task XML is reloaded
                     // each time.
                     SchedulerActionHelper schedulerActionHelper = null;
                     switch (connectionType)
                     {
                        case ResourceConnection.ConnectionType.Dorrinex:
                           schedulerActionHelper = SchedulerActionHelper.CreateForDorrinex();
                           break;

                        case ResourceConnection.ConnectionType.Akte:
                           schedulerActionHelper = SchedulerActionHelper.CreateForAkte();
                           break;

                        default:
                           Static.TraceEvent(TraceEventType.Error, String.Format("Unexpected ConnectionType '{0}'", connectionType));
                           break;
                     }

                     // Stops before this database's tasks and leaves later databases unprocessed;
                     // the lock and the library are still released by the using blocks.
                     if (schedulerActionHelper == null)
                     {
                        Static.TraceEvent(TraceEventType.Error, "schedulerActionHelper ist null");
                        return 4;
                     }

                     // Adds the number of tasks that reported errors, not their error totals; for
                     // example, two databases with 2 and 1 failing tasks give an exit code of 3.
                     errorCount += schedulerActionHelper.ExecuteSchedulerActions(database.Tasks, boLib);
                  }
               }
            }

            Static.TraceEvent(TraceEventType.Information, "Es sind {0} Fehler aufgetreten.", errorCount);
            Static.TraceEvent(TraceEventType.Information, "Export-Dauer: {0}.", (DateTime.Now - startTime));
            // Zero means every task that could be created reported no errors; tasks with no
            // matching action are logged but not counted.
            return errorCount;
         }

         // Only reached when Command holds a value outside the enum's two members.
         return -1;
      }
      #endregion Main

      /// <summary>
      /// Supplies the account name for the start message; a null result is formatted as empty text.
      /// </summary>
      private static string GetCurrentPrincipalName()
      {
         var windowsIdentity = WindowsIdentity.GetCurrent();
         if (windowsIdentity == null)
            return null;
         
         return windowsIdentity.Name;
      }
   }
}
