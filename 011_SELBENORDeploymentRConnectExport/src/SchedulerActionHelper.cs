/*
 * Maps task names from the scheduler configuration to SchedulerAction types listed in a task XML
 * document, creates those types by reflection and runs them against an opened library. Program
 * picks one of the two factories by connection type: the Dorrinex factory loads the document from
 * a file under the program folder, and the Akte factory parses an embedded resource.
 * CreateBoLibrary opens the library that ExecuteSchedulerActions then receives. Each action's log
 * file is moved into Static.LogfilePath, and a task counts as failed when its reported error count
 * is above zero.
 */
namespace SELBENOR.Deployment.RConnectExport
{
   using System;
   using System.Collections.Generic;
   using System.Diagnostics;
   using System.IO;
   using System.Linq;
   using System.Reflection;
   using System.Xml.Linq;

   using Common.Foundation.SELBENORFileUpload;

   using RConnect.Definitions;
   using RConnect.Definitions.Enums;

   internal class SchedulerActionHelper
   {
      /// <summary>
      /// Stays null when the file cannot be loaded; CreateSchedulerAction then finds no entry, so
      /// every task is skipped with an error message but is not counted as failed.
      /// </summary>
      private XDocument _tasksDoc = null;

      private SchedulerActionHelper()
      {
      }

      /// <summary>
      /// Load failures are logged instead of thrown, so a helper is returned anyway and Program's
      /// null check does not see them.
      /// </summary>
      public SchedulerActionHelper(string exportTasksXmlFile) : this()
      {
         try
         {
            _tasksDoc = XDocument.Load(exportTasksXmlFile);
         }
         catch(Exception ex)
         {
            Static.TraceEvent(TraceEventType.Error, "Fehler beim Laden der Einstellungen für die Taskkonfiguration unter \"{0}\".\nGrund: {1}", exportTasksXmlFile, ex);
         }
      }

      public static SchedulerActionHelper CreateForDorrinex()
      {
         // The path is resolved against the entry assembly's folder, not the current directory.
         return new SchedulerActionHelper(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), @"Master\StandardProfiles\__DORRINEX__\0\0\SELBENOR_RConnectExport\ExportTasks.xml"));
      }

      public static SchedulerActionHelper CreateForAkte()
      {
         // Unlike the file constructor, nothing catches here, so malformed resource XML throws
         // from XDocument.Parse and ends the run through Main with -9.
         return new SchedulerActionHelper()
                {
                   _tasksDoc = XDocument.Parse(Properties.Resources.ExportTasksAkte)
                };
      }

      public static IBOLibrary CreateBoLibrary(ResourceConnection.ConnectionType connectionType, SchedulerConfigurationDatabase database, string dorrinexPath)
      {
         IBOLibrary boLibrary = null;
         // Both names are required; otherwise null is returned and Program stops with 3.
         if (!String.IsNullOrEmpty(database.dbName) && !String.IsNullOrEmpty(database.logicalName))
         {
            var databaseInformation = new DatabaseInformation(database.logicalName, database.dbName);
            // Without an dorrinexPath, the overload that takes no path is used.
            if (String.IsNullOrEmpty(dorrinexPath))
            {
               boLibrary = ResourceConnection.ConnectToLibrary(connectionType, String.Empty, String.Empty, databaseInformation, OpenMode.Modify);
            }
            else
            {
               boLibrary = ResourceConnection.ConnectToLibrary(connectionType, String.Empty, String.Empty, databaseInformation, OpenMode.Modify, false, dorrinexPath);
            }
         }

         return boLibrary;
      }

      /// <summary>
      /// Runs the tasks in configuration order and returns how many of them reported more than zero
      /// errors.
      /// </summary>
      public int ExecuteSchedulerActions(IEnumerable<Task> schedulerTasks, IBOLibrary library)
      {
         var errorCount = 0;
         foreach (var task in schedulerTasks)
         {
            SchedulerAction schedulerAction = CreateSchedulerAction(task.Name);
            if (schedulerAction != null)
            {
               string errorCountResult = "";
               string warningResult = "";
               string messageResult = "";
               string logFileResult = "";

               var startTime = DateTime.Now;
               Static.TraceEvent(TraceEventType.Information, "Task <{0}> wird mit DatabaseId <{1}> ausgeführt...", task.Name, library.GetDatenbankGuid());
               // Properties are flattened to Name=Value pairs joined with semicolons: Name A with
               // Value 1 and Name B with Value 2 become "A=1;B=2". No Properties gives null, and
               // an empty list gives an empty string.
               string properties = task.Properties == null ? null : String.Join(";", task.Properties.Select(p => string.Format("{0}={1}", p.Name, p.Value)));
               schedulerAction.Execute(library, properties, ref errorCountResult, ref warningResult, ref messageResult, ref logFileResult);

               // Debugging Logfile, write to configured logfilePath
               var targetLogFile = "";
               // Copy and then delete amounts to a move into the log folder. A file with that
               // name already there is overwritten.
               if (!String.IsNullOrEmpty(logFileResult))
               {
                  // Only the file name is kept, so the copy lands directly in the log folder
                  // whichever folder the action wrote to.
                  var fileName = Path.GetFileName(logFileResult);
                  targetLogFile = Path.Combine(Static.LogfilePath, fileName);
                  File.Copy(logFileResult, targetLogFile, true);
                  File.Delete(logFileResult);
               }

               // errorCountResult must hold an integer after Execute, or Int32.Parse throws and
               // the run ends; "0" marks success, while "5" counts as one failed task.
               var isErr = Int32.Parse(errorCountResult) > 0;
               if (isErr)
               {
                  errorCount++;
               }
               Static.TraceEvent(isErr ? TraceEventType.Error : TraceEventType.Information, "Task {0} wurde ausgeführt: Fehler: {1} Warnungen: {2} Protokoll: {3} Beschreibung: {4}, Dauer={5}", 
                            task.Name, errorCountResult, warningResult, targetLogFile, messageResult, DateTime.Now - startTime);
            }
         }

         return errorCount;
      }

      /// <summary>
      /// Takes the first task element whose name attribute matches taskName ignoring case, then
      /// reads the type and assembly from its typeToCreate and assemblyOfType children; both must
      /// be present and non-empty.
      /// </summary>
      private SchedulerAction CreateSchedulerAction(string taskName)
      {
         Static.TraceEvent(TraceEventType.Information, "Instanzierung einer SchedulerAction für Task '{0}'...", taskName);
         var typeToCreate = "";
         var assemblyOfType = "";

         if (_tasksDoc != null && _tasksDoc.Root != null && _tasksDoc.Root.HasElements)
         {
            var task = _tasksDoc.Root.Elements("task").Where(t => t.HasAttributes && t.Attribute("name").Value.ToLower().Equals(taskName.ToLower())).FirstOrDefault();
            if (task != null && task.Element("typeToCreate") != null && task.Element("assemblyOfType") != null)
            {
               typeToCreate = task.Element("typeToCreate").Value;
               assemblyOfType = task.Element("assemblyOfType").Value;
            }
         }

         if (string.IsNullOrEmpty(typeToCreate) || string.IsNullOrEmpty(assemblyOfType))
         {
            Static.TraceEvent(TraceEventType.Error, "Fehler bei der Ausführung des Tasks {0}.\nGrund: Es wurde keine passende SchedulerAction konfiguriert.", taskName);
            return null;
         }

         Static.TraceEvent(TraceEventType.Information, "Suche Typ '{0}' in Assembly '{1}'", typeToCreate, assemblyOfType);
         // Joined as "Type,Assembly", an assembly-qualified name; this Type.GetType overload
         // returns null instead of throwing when the name cannot be resolved.
         var typeOfType = Type.GetType(String.Format("{0},{1}", typeToCreate, assemblyOfType));
         if (typeOfType != null)
         {
            Static.TraceEvent(TraceEventType.Information, "Gefunden: Typ '{0}' in Assembly '{1}'", typeToCreate, assemblyOfType);
            try
            {
               // A type that is not a SchedulerAction gives null through the as cast; a
               // constructor exception is logged and also ends with null.
               return Activator.CreateInstance(typeOfType) as SchedulerAction;
            }
            catch(Exception ex)
            {
               Static.TraceEvent(TraceEventType.Error, "Fehler bei der Ausführung des Tasks {0}.\nGrund: {1}", taskName, ex);
            }
         }

         Static.TraceEvent(TraceEventType.Information, "Nicht gefunden: Typ '{0}' in Assembly '{1}'", typeToCreate, assemblyOfType);

         return null;
      }
   }
}
