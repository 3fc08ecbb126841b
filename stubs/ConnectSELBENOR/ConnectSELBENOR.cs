// Stand-in for the portal sign-in and upload service (Common.Foundation.Global.ConnectSELBENOR).
// Sign-in accepts a set customer number (Licensing.CustomerNumber, preset from the environment
// variable CONNECTSELBENOR_KUNDENNUMMER); an upload is moved into the outbox folder that
// CONNECTSELBENOR_OUTBOX names (else "Outbox" next to the program).
using System;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Common.Foundation.Global.ConnectSELBENOR
{
    public static class Licensing
    {
        public static string CustomerNumber = Environment.GetEnvironmentVariable("CONNECTSELBENOR_KUNDENNUMMER");

        public static string CustomerName = "";
    }

    public class TenantDescription
    {
        public string kundennummer;
        public string name;
        public string legacyPlatform;
    }

    public class OrganizationDescription
    {
        public string organizationType;
        public string name;
        public string clientNumber;
        public string organizationId;
    }

    public class MessageDescription
    {
        public DateTime createdOn;
        public string domain;
        public string domainNamespace;
        public string messageId;
        public string messageType;
        public string format;
        public string databaseId;
        public string userDataXml;
        public string description;
        public DateTime descriptionDate;
        public TenantDescription tenantDescription;
        public OrganizationDescription organizationDescription;

        public DateTime ContentDate { get; set; }

        public void SetDescription(string text, DateTime date)
        {
            description = text;
            descriptionDate = date;
        }
    }

    public static class SELBENORMessageCreator
    {
        /// <summary>
        /// Schreibt die Nachrichtendatei (Beschreibung und Inhalt der Datei, Base64) in den Temp-Ordner.
        /// </summary>
        public static bool CreateMessageFile(string contentFile, MessageDescription description, ref string outputFile, ref string message)
        {
            if (description == null || !File.Exists(contentFile))
            {
                message = String.Format("Die Nachricht zur Datei <{0}> konnte nicht erstellt werden.", contentFile);
                return false;
            }

            var doc = new XDocument();
            using (var writer = doc.CreateWriter())
            {
                new XmlSerializer(typeof(MessageDescription), new XmlRootAttribute("Message")).Serialize(writer, description);
            }
            doc.Root.Add(new XElement("Content", new XAttribute("Name", Path.GetFileName(contentFile)), Convert.ToBase64String(File.ReadAllBytes(contentFile))));

            outputFile = Path.Combine(Path.GetTempPath(), description.messageId + ".sdnmsg");
            doc.Save(outputFile);
            return true;
        }
    }

    public class Connection
    {
        private bool _authorized;

        public bool IsConnected { get; private set; }

        internal static string Outbox
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("CONNECTSELBENOR_OUTBOX");
                return String.IsNullOrEmpty(path) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Outbox") : path;
            }
        }

        public bool Authorize(ref string error)
        {
            _authorized = !String.IsNullOrEmpty(Licensing.CustomerNumber);
            if (!_authorized)
            {
                error = "Anmeldung am Auswertungsserver fehlgeschlagen: Es ist keine Kundennummer gesetzt.";
            }
            return _authorized;
        }

        public bool CreateSession(ref string error)
        {
            if (!_authorized)
            {
                error = "Es kann keine Sitzung ohne Anmeldung erstellt werden.";
                return false;
            }
            Directory.CreateDirectory(Outbox);
            IsConnected = true;
            return true;
        }

        public bool DoMessageUpload(string messageFile, Guid messageId, ref string message)
        {
            if (!IsConnected || !File.Exists(messageFile))
            {
                message = String.Format("Die Nachricht {0} konnte nicht hochgeladen werden.", messageId);
                return false;
            }
            string ziel = Path.Combine(Outbox, Path.GetFileName(messageFile));
            File.Delete(ziel);
            File.Move(messageFile, ziel);
            return true;
        }
    }
}
