using System;
using System.Collections.Generic;
using System.IO;
using Common.Foundation.Global.ConnectSELBENOR;
using RConnect.Definitions;

namespace Common.Foundation.SELBENORFileUpload
{
    /// <summary>
    /// Klassenform des Kommandozeilenparsers: eine Ableitung trägt [CommandLineParser.ParserUsage]
    /// und [ValueUsage] an ihren Feldern und füllt sich mit ParseAndContinue. Der Parser selbst ist
    /// Dorrinex.ServiceFoundation.IO.CommandLineParser.Parser.
    /// </summary>
    public class CommandLineParser
    {
        [AttributeUsage(AttributeTargets.Class)]
        public class ParserUsageAttribute : global::Dorrinex.ServiceFoundation.IO.CommandLineParser.ParserUsageAttribute
        {
            public ParserUsageAttribute(string description, bool allowUnknownArguments = false) : base(description, allowUnknownArguments) { }
        }

        [AttributeUsage(AttributeTargets.Field)]
        public class ValueUsageAttribute : global::Dorrinex.ServiceFoundation.IO.CommandLineParser.ValueUsageAttribute
        {
            public ValueUsageAttribute(string description) : base(description) { }
        }

        /// <summary>
        /// Füllt die Felder aus args; bei Fehlern stehen diese und die Parameterbeschreibung auf
        /// Console.Error, und das Ergebnis ist false.
        /// </summary>
        public bool ParseAndContinue(string[] args)
        {
            return global::Dorrinex.ServiceFoundation.IO.CommandLineParser.Parser.ParseAndContinue(this, args);
        }
    }

    /// <summary>
    /// Parameter, die eine SchedulerAction während der Ausführung setzt.
    /// </summary>
    public class SchedulerActionParamater
    {
        /// <summary>
        /// Fehlertext der Aktion; Execute gibt ihn als Beschreibung zurück.
        /// </summary>
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// Eine Eigenschaft Name=Wert der Aufgabe; ein mehrfach angegebener Name sammelt seine Werte in Values.
    /// </summary>
    public class ActionProperty
    {
        public enum ValueType
        {
            Value,
            Values
        }

        public ActionProperty(string name, string value)
        {
            Name = name;
            Value = value;
            Type = ValueType.Value;
        }

        public string Name { get; private set; }

        public ValueType Type { get; private set; }

        /// <summary>
        /// Der (erste) Wert.
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// Alle Werte in der Reihenfolge der Angabe, sobald der Name mehrfach vorkommt; sonst null.
        /// </summary>
        public IList<string> Values { get; private set; }

        internal void AddValue(string value)
        {
            if (Type == ValueType.Value)
            {
                Values = new List<string> { Value };
                Type = ValueType.Values;
            }
            Values.Add(value);
        }
    }

    /// <summary>
    /// Basis einer Aktion, die der Scheduler (RConnectExport) für eine Datenbank ausführt. Execute
    /// zerlegt die Eigenschaften, ruft ExecuteCore und liefert Fehler, Warnungen und das Protokoll.
    /// </summary>
    public abstract class SchedulerAction
    {
        private readonly Dictionary<string, ActionProperty> _properties = new Dictionary<string, ActionProperty>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> _errors = new List<string>();
        private readonly List<string> _warnings = new List<string>();
        private readonly List<string> _protokoll = new List<string>();
        private Connection _connection;

        protected SchedulerAction()
        {
            Paramater = new SchedulerActionParamater();
        }

        /// <summary>
        /// Name der Aktion, wie er in der Datenbank hinterlegt ist.
        /// </summary>
        protected abstract string ActionName { get; }

        protected abstract void ExecuteCore(IBOLibrary library);

        /// <summary>
        /// Die Bibliothek der laufenden Ausführung.
        /// </summary>
        public IBOLibrary Library { get; private set; }

        public SchedulerActionParamater Paramater { get; protected set; }

        public bool SendDataOverPortal { get; set; }

        /// <summary>
        /// Führt die Aktion mit den Eigenschaften "N1=V1;N2=V2" aus (geteilt am ersten '=').
        /// errorCount und warnings sind Anzahlen, message der Fehlertext, logFile das geschriebene Protokoll.
        /// </summary>
        public void Execute(IBOLibrary library, string properties, ref string errorCount, ref string warnings, ref string message, ref string logFile)
        {
            foreach (var item in (properties ?? String.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var pos = item.IndexOf('=');
                var name = pos < 0 ? item : item.Substring(0, pos);
                var value = pos < 0 ? String.Empty : item.Substring(pos + 1);
                ActionProperty property;
                if (_properties.TryGetValue(name, out property))
                    property.AddValue(value);
                else
                    _properties.Add(name, new ActionProperty(name, value));
            }

            Library = library;
            Protokoll("Start", ActionName);
            try
            {
                ExecuteCore(library);
            }
            catch (Exception ex)
            {
                LogError(String.Format("Fehler bei der Ausführung der Aktion {0}", ActionName), ex);
            }
            Protokoll("Ende", ActionName);

            logFile = Path.Combine(Path.GetTempPath(), String.Format("{0}_{1:N}.log", ActionName, Guid.NewGuid()));
            File.WriteAllLines(logFile, _protokoll);
            errorCount = _errors.Count.ToString();
            warnings = _warnings.Count.ToString();
            message = String.IsNullOrEmpty(Paramater.ErrorMessage) ? String.Join(" ", _errors) : Paramater.ErrorMessage;
        }

        protected bool TryGetProperty(string name, out ActionProperty property)
        {
            return _properties.TryGetValue(name, out property);
        }

        protected void LogError(string message)
        {
            _errors.Add(message);
            Protokoll("Fehler", message);
        }

        protected void LogError(string message, Exception exception)
        {
            LogError(String.Format("{0}.\nGrund: {1}", message, exception));
        }

        protected void LogWarning(string message)
        {
            _warnings.Add(message);
            Protokoll("Warnung", message);
        }

        private void Protokoll(string art, string message)
        {
            _protokoll.Add(String.Format("{0:yyyy.MM.dd HH:mm:ss.fff} | {1} | {2}", DateTime.Now, art, message));
        }

        /// <summary>
        /// Beschreibung einer Nachricht an den Auswertungsserver für einen Mandanten (bzw. eine
        /// Kanzlei) der Bibliothek; null, wenn es ihn nicht gibt.
        /// </summary>
        protected MessageDescription CreateMessageDescription(uint mandantNr, bool isKanzlei, string messageType, string format, string domain, string domainNamespace)
        {
            using (var mandant = Library.GetMandant(mandantNr, isKanzlei))
            {
                if (mandant == null)
                {
                    LogError(String.Format("{0} {1} wurde nicht gefunden.", isKanzlei ? "Die Kanzlei" : "Der Mandant", mandantNr));
                    return null;
                }

                var msgDesc = new MessageDescription();
                msgDesc.createdOn = DateTime.Now;
                msgDesc.domain = domain;
                msgDesc.domainNamespace = domainNamespace;
                msgDesc.messageId = Guid.NewGuid().ToString();
                msgDesc.messageType = messageType;
                msgDesc.format = format;
                msgDesc.databaseId = Library.GetDatenbankGuid().ToString();

                msgDesc.tenantDescription = new TenantDescription();
                msgDesc.tenantDescription.kundennummer = Licensing.CustomerNumber;
                msgDesc.tenantDescription.name = Licensing.CustomerName;
                msgDesc.tenantDescription.legacyPlatform = Library.SourceType.ToString().ToUpperInvariant();

                msgDesc.organizationDescription = new OrganizationDescription();
                msgDesc.organizationDescription.organizationType = isKanzlei ? "Kanzlei" : "Mandant";
                msgDesc.organizationDescription.name = mandant.GetKurzbezeichnung();
                msgDesc.organizationDescription.clientNumber = mandantNr.ToString();
                msgDesc.organizationDescription.organizationId = mandant.GetPortalOrganizationId().ToString();
                return msgDesc;
            }
        }

        /// <summary>
        /// Erzeugt die Nachrichtendatei und lädt sie zum Auswertungsserver hoch; die Verbindung
        /// wird beim ersten Upload hergestellt.
        /// </summary>
        protected bool UploadFile(string file, MessageDescription msgDesc)
        {
            string outputFile = "";
            string message = "";
            if (!SELBENORMessageCreator.CreateMessageFile(file, msgDesc, ref outputFile, ref message))
            {
                LogError(message);
                return false;
            }

            try
            {
                if (_connection == null || !_connection.IsConnected)
                {
                    _connection = new Connection();
                    if (!_connection.Authorize(ref message) || !_connection.CreateSession(ref message))
                    {
                        LogError(message);
                        return false;
                    }
                }

                if (!_connection.DoMessageUpload(outputFile, Guid.Parse(msgDesc.messageId), ref message))
                {
                    LogError(message);
                    return false;
                }
                Protokoll("Upload", String.Format("Die Datei <{0}> wurde hochgeladen ({1}).", file, msgDesc.messageType));
                return true;
            }
            finally
            {
                File.Delete(outputFile);
            }
        }
    }
}
