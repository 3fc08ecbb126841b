using System;

namespace Dorrinex.WorkerService.Contract
{
    /// <summary>
    /// Basis der Kommandozeilen der Windows-Dienste; der Parser füllt die Felder der Ableitungen.
    /// </summary>
    public class WindowsServiceCommandLine
    {
    }

    /// <summary>
    /// Ein Plug-in eines Windows-Dienstes: der Dienst ruft OnStart beim Start und OnStop beim Beenden;
    /// das Plug-in kann mit Stop das Beenden des Dienstes anfordern.
    /// </summary>
    public interface IWindowsServicePlugin
    {
        void OnStart(string[] args);

        void OnStop();

        event EventHandler<EventArgs> Stop;
    }

    /// <summary>
    /// Ein Eintrag im Log des Message-Gateways.
    /// </summary>
    public class MessageGatewayLogEntry
    {
        public DateTime Timestamp { get; set; }
        public string Message { get; set; }
        public string MessageType { get; set; }
        public string HandlerName { get; set; }

        public override string ToString()
        {
            return String.Format("[{0:yyyy-MM-dd HH:mm:ss}] [{1}] [{2}] {3}", Timestamp, MessageType, HandlerName, Message);
        }
    }

    public static class MessageGatewayLogEntryFactory
    {
        public static MessageGatewayLogEntry CreateEntry(string message)
        {
            return new MessageGatewayLogEntry { Timestamp = DateTime.Now, Message = message };
        }
    }
}
