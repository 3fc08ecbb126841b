/*
 * Provides shared logging. Each TraceEvent call stamps the message with the current time, sends it
 * to the TraceSource named after the assembly, appends it to SELBENORExport.log in LogfilePath and
 * prints it to the console, red for errors and green otherwise. LogfilePath starts at the temp
 * folder and is changed by Program before an export.
 */
namespace SELBENOR.Deployment.RConnectExport
{
   using System;
   using System.Diagnostics;
   using System.IO;
   using System.Reflection;

   static class Static
   {
      internal static TraceSource Trace = new TraceSource(Assembly.GetExecutingAssembly().GetName().Name);
      private const string _logfileName = "SELBENORExport.log";

      /// <summary>
      /// Critical and Error count as errors; an undefined value throws, and the exception escapes
      /// from TraceEvent.
      /// </summary>
      private static bool IsError(TraceEventType traceEventType)
      {
         switch (traceEventType)
         {
            case TraceEventType.Critical:
            case TraceEventType.Error:
               return true;

            case TraceEventType.Warning:
            case TraceEventType.Information:
            case TraceEventType.Verbose:
            case TraceEventType.Start:
            case TraceEventType.Stop:
            case TraceEventType.Suspend:
            case TraceEventType.Resume:
            case TraceEventType.Transfer:
               return false;

            default:
               throw new ArgumentOutOfRangeException("traceEventType");
         }
      }

      /// <summary>
      /// Calls that pass only a message bind to this overload, so braces in the text, such as those
      /// in exception dumps, are not read as format items.
      /// </summary>
      internal static void TraceEvent(TraceEventType traceEventType, string message)
      {
         message = String.Format("{0:yyyy.MM.dd HH:mm:ss.fff} | {1}", DateTime.Now, message);
         Trace.TraceEvent(traceEventType, 1, message);
         LogMessage(IsError(traceEventType), message, null);
         Console.ForegroundColor = IsError(traceEventType) ? ConsoleColor.Red : ConsoleColor.Green;
         Console.WriteLine(message);
         Console.ResetColor();
      }

      internal static void TraceEvent(TraceEventType traceEventType, string format, params object[] args)
      {
         var message = string.Format(format, args);
         TraceEvent(traceEventType, message);
      }

      /// <summary>
      /// The initializer bypasses the setter, so the temp folder is used as it is until Program
      /// sets the property.
      /// </summary>
      private static string _logfilePath = Path.GetTempPath();
      internal static string LogfilePath
      {
         get { return _logfilePath; }
         set 
         {
            _logfilePath = value;

            if (String.IsNullOrEmpty(_logfilePath))
            {
               _logfilePath = Path.Combine(Path.GetTempPath(), "RConnectExport");
            }

            if (!Directory.Exists(_logfilePath))
            {
               Directory.CreateDirectory(_logfilePath);
            }
         }
      }

      internal static void LogMessage(bool isError, string message, Exception ex)
      {
         // The file is opened in append mode and closed on each call, so lines from every run
         // accumulate in one file.
         using (var writer = new StreamWriter(Path.Combine(LogfilePath, _logfileName), true))
         {
            writer.WriteLine((ex == null) ? message : String.Format("{0}.\nGrund: {1}", message, ex.Message));
         }
      }
   }
}
