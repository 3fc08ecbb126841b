// Stand-in for the product's data library RConnect: the one implementation of its interfaces.
// It keeps the databases in an XML file whose path the environment variable RCONNECT_DATEN names
// (else RConnectDaten.xml next to the program); one <Datenbank Name="..."> element per database.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using RConnect.Definitions;

namespace RConnect.Xml
{
    internal partial class XmlBoLibrary : IBOLibrary
    {
        private readonly string _dataFile;
        private readonly XDocument _doc;
        private readonly XElement _db;

        private XmlBoLibrary(string dataFile, XDocument doc, XElement db, Implementierung sourceType, string rootPath)
        {
            _dataFile = dataFile;
            _doc = doc;
            _db = db;
            SourceType = sourceType;
            RootPath = rootPath ?? String.Empty;
        }

        internal static string DataFile
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("RCONNECT_DATEN");
                return String.IsNullOrEmpty(path) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RConnectDaten.xml") : path;
            }
        }

        /// <summary>
        /// null, wenn die Datendatei oder die Datenbank darin fehlt.
        /// </summary>
        internal static XmlBoLibrary Open(string dbName, Implementierung sourceType, string rootPath)
        {
            var dataFile = DataFile;
            if (String.IsNullOrEmpty(dbName) || !File.Exists(dataFile))
                return null;

            var doc = XDocument.Load(dataFile);
            var db = doc.Root.Elements("Datenbank").FirstOrDefault(d => String.Equals((string)d.Attribute("Name"), dbName, StringComparison.OrdinalIgnoreCase));
            return db == null ? null : new XmlBoLibrary(dataFile, doc, db, sourceType, rootPath);
        }

        public Implementierung SourceType { get; private set; }

        public string RootPath { get; private set; }

        public Guid GetDatenbankGuid()
        {
            return (Guid)_db.Attribute("Guid");
        }

        /// <summary>
        /// Hält eine Sperrdatei neben der Datendatei exklusiv offen; ein zweiter Lock scheitert mit IOException.
        /// </summary>
        public IDisposable Lock()
        {
            return new FileStream(_dataFile + ".lock", FileMode.Create, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose);
        }

        public IMandant GetMandant(uint mandantNr, bool isKanzlei)
        {
            var element = _db.Elements(isKanzlei ? "Kanzlei" : "Mandant").FirstOrDefault(m => (uint)m.Attribute("Nr") == mandantNr);
            return element == null ? null : new XmlMandant(this, element, isKanzlei);
        }

        /// <summary>
        /// Schreibt die geänderten Daten zurück in die Datendatei.
        /// </summary>
        internal void Speichern()
        {
            _doc.Save(_dataFile);
        }

        public void Dispose()
        {
        }
    }

    internal partial class XmlMandant : IMandant
    {
        private readonly XmlBoLibrary _library;
        private readonly XElement _element;
        private readonly bool _isKanzlei;

        internal XmlMandant(XmlBoLibrary library, XElement element, bool isKanzlei)
        {
            _library = library;
            _element = element;
            _isKanzlei = isKanzlei;
        }

        public uint MandantNr { get { return (uint)_element.Attribute("Nr"); } }

        public bool IsKanzlei()
        {
            return _isKanzlei;
        }

        public string GetKurzbezeichnung()
        {
            return (string)_element.Attribute("Kurzbezeichnung");
        }

        public Guid? GetPortalOrganizationId()
        {
            return (Guid?)_element.Attribute("PortalOrganizationId");
        }

        public void Dispose()
        {
        }
    }
}
