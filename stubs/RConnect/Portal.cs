// Stand-in for the portal, inbox and job members of the product's data library
// (RConnect.Definitions): portal messages land as files in a local portal outbox folder, inbox
// entries and jobs are kept in the stand-in's XML data file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace RConnect.Definitions
{
    public interface IPortalInformation
    {
        bool IsPortalActivated();
    }

    public class PortalSendFileMessageDescription
    {
        public string BaseQueue { get; set; }

        public string Description { get; set; }

        public string Filename { get; set; }

        public string MessageType { get; set; }

        public string ReceiverNetworkMemberId { get; set; }

        public string UserDataXml { get; set; }

        public DateTime ContentDate { get; set; }
    }

    public interface IPortalNachrichtenVerwaltung : IDisposable
    {
        /// <summary>0 bei Erfolg, sonst ein Fehlercode.</summary>
        int SendFile(PortalSendFileMessageDescription description);
    }

    public class Postkorbeintrag
    {
        public enum Richtung
        {
            AIN,
            AOUT,
        }

        public Richtung Art { get; set; }

        public string Betreff { get; set; }

        public string ClientId { get; set; }

        public DateTime Erstellung { get; set; }

        public string Typ { get; set; }

        public ProjektSachgebiet Sachgebiet { get; set; }

        public object UserData { get; set; }
    }

    public interface IPostkorb : IDisposable
    {
        void CreateEntry(Postkorbeintrag eintrag);
    }

    public enum AuftragForm
    {
        FinanzReports_SELBENOR_Installation = 60,
    }

    public interface IAuftrag
    {
        /// <summary>Die Datenfelder des Auftrags nach ihrer Nummer.</summary>
        IDictionary<uint, string> DataString { get; set; }

        string Auftragsname { get; set; }

        Enums.AuftragStatus Status { get; set; }

        DateTime AuftragDatum { get; set; }

        /// <summary>Die Rohdaten des Auftrags nach ihrer Nummer (Daten, Zusatzdaten).</summary>
        IDictionary<uint, Tuple<byte[], byte[]>> VerarbAuftragData { get; set; }
    }

    public partial interface IAuftragContainer : IDisposable
    {
        /// <summary>Die Aufträge, deren Attribute allen Filtern gleichen, in der Reihenfolge der Daten.</summary>
        IList<IAuftrag> GetAuftraege(Dictionary<string, string> filter);
    }

    public interface IGlobalDataFactory
    {
        IAuftragContainer GetAuftragContainer();
    }

    /// <summary>
    /// Portal, Postkorb und Aufträge über dem Wurzelelement der Daten: &lt;portal aktiv ausgang/&gt;
    /// (ausgang: Ordner der gesendeten Nachrichten, relativ zur Datendatei, Vorgabe "Portalausgang"),
    /// &lt;postkorb&gt;&lt;eintrag .../&gt;&lt;/postkorb&gt;, &lt;auftrag mandant prjid vj
    /// auftragForm&gt;&lt;daten&gt;...&lt;/daten&gt;&lt;/auftrag&gt;.
    /// </summary>
    public partial class PortalDaten : IPortalInformation, IPortalNachrichtenVerwaltung, IPostkorb, IGlobalDataFactory, IAuftragContainer
    {
        private readonly XElement _root;
        private readonly string _dataFile;
        private readonly Action _save;

        public PortalDaten(XElement root, string dataFile, Action save)
        {
            _root = root;
            _dataFile = dataFile;
            _save = save;
        }

        public bool IsPortalActivated()
        {
            return (bool?)_root.Element("portal")?.Attribute("aktiv") ?? false;
        }

        /// <summary>
        /// Legt die Datei (&lt;name&gt;_&lt;Dateiname&gt;) mit einer Beschreibung (&lt;name&gt;.xml) im
        /// Ordner der Warteschlange des Portalausgangs ab; 2, wenn die Datei fehlt.
        /// </summary>
        public int SendFile(PortalSendFileMessageDescription description)
        {
            if (!File.Exists(description.Filename))
            {
                return 2;
            }
            string ausgang = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(_dataFile)),
                (string)_root.Element("portal")?.Attribute("ausgang") ?? "Portalausgang", description.BaseQueue ?? "");
            Directory.CreateDirectory(ausgang);
            string name = string.Format("{0}_{1:yyyyMMdd_HHmmss}_{2}", description.MessageType, DateTime.Now, Guid.NewGuid().ToString("N").Substring(0, 8));
            File.Copy(description.Filename, Path.Combine(ausgang, name + "_" + Path.GetFileName(description.Filename)));
            new XElement("nachricht",
                new XAttribute("typ", description.MessageType ?? ""),
                new XAttribute("empfaenger", description.ReceiverNetworkMemberId ?? ""),
                new XAttribute("beschreibung", description.Description ?? ""),
                new XAttribute("datum", description.ContentDate),
                string.IsNullOrEmpty(description.UserDataXml) ? null : XElement.Parse(description.UserDataXml)).Save(Path.Combine(ausgang, name + ".xml"));
            return 0;
        }

        public void CreateEntry(Postkorbeintrag eintrag)
        {
            XElement postkorb = _root.Element("postkorb");
            if (postkorb == null)
            {
                postkorb = new XElement("postkorb");
                _root.Add(postkorb);
            }
            postkorb.Add(new XElement("eintrag",
                new XAttribute("art", eintrag.Art),
                new XAttribute("typ", eintrag.Typ ?? ""),
                new XAttribute("betreff", eintrag.Betreff ?? ""),
                new XAttribute("mandant", eintrag.ClientId ?? ""),
                new XAttribute("erstellung", eintrag.Erstellung),
                new XAttribute("sachgebiet", eintrag.Sachgebiet)));
            _save();
        }

        public IAuftragContainer GetAuftragContainer()
        {
            return this;
        }

        public IList<IAuftrag> GetAuftraege(Dictionary<string, string> filter)
        {
            return _root.Descendants("auftrag")
                .Where(a => filter.All(f => (string)a.Attribute(f.Key) == f.Value))
                .Select(a => (IAuftrag)new Auftrag(a)).ToList();
        }

        public void Dispose()
        {
        }

        private class Auftrag : IAuftrag
        {
            internal Auftrag(XElement e)
            {
                DataString = e.Elements("daten").Select((d, i) => new { d, i }).ToDictionary(x => (uint)x.i, x => x.d.Value);
            }

            public IDictionary<uint, string> DataString { get; set; }
            public string Auftragsname { get; set; }
            public Enums.AuftragStatus Status { get; set; }
            public DateTime AuftragDatum { get; set; }
            public IDictionary<uint, Tuple<byte[], byte[]>> VerarbAuftragData { get; set; }
        }
    }
}
