// Stand-in for the product's data library RConnect (namespace RConnect.Definitions): the
// interfaces, enums and entry points that the code calls. XmlBoLibrary.cs implements them over
// an XML data file.
using System;

namespace RConnect.Definitions.Enums
{
    public enum OpenMode
    {
        Read,
        Modify
    }
}

namespace RConnect.Definitions
{
    using RConnect.Definitions.Enums;

    /// <summary>
    /// Die Datenquelle, aus der eine Bibliothek liest.
    /// </summary>
    public enum Implementierung
    {
        Dorrinex,
        Abacus,
        /// <summary>Hybrid: Mandanten über ihre Id, Kanzleien über ihre Nummer.</summary>
        Hybrid,
        Test,
        LaenderAPI,

        // Die Namen, unter denen die Einspruch-Masken (004) die Einzelplatz-Datenbank und die
        // hybride Umgebung prüfen.
        Stand_Alone = Dorrinex,
        LocaleFiles = Dorrinex,
        RConnect = Dorrinex,
        KException = Dorrinex,
        DORRINEX_FRIST = Dorrinex,
        DORRINEX_KANZLEIORG = Dorrinex,
        edgenossen = Dorrinex,
        DATA4U = Hybrid,
        DERA = Hybrid,
        Desktop = Hybrid,
        KUnternehmen = Hybrid,
        MFC = Hybrid,
    }

    /// <summary>
    /// Eine geöffnete Datenbank mit ihren Mandanten, Kanzleien und Daten.
    /// </summary>
    public partial interface IBOLibrary : IDisposable
    {
        Implementierung SourceType { get; }

        /// <summary>
        /// Installationspfad, den der Aufrufer beim Verbinden angegeben hat; sonst leer.
        /// </summary>
        string RootPath { get; }

        Guid GetDatenbankGuid();

        /// <summary>
        /// Sperrt die Datenbank exklusiv, bis das Ergebnis freigegeben wird.
        /// </summary>
        IDisposable Lock();

        /// <summary>
        /// Liefert null, wenn es den Mandanten (bzw. die Kanzlei) nicht gibt.
        /// </summary>
        IMandant GetMandant(uint mandantNr, bool isKanzlei);
    }

    public partial interface IMandant : IDisposable
    {
        uint MandantNr { get; }

        bool IsKanzlei();

        string GetKurzbezeichnung();

        Guid? GetPortalOrganizationId();
    }

    /// <summary>
    /// Bezeichnet eine Datenbank: logischer Name (hier ohne Bedeutung) und Datenbankname (Pfad).
    /// </summary>
    public class DatabaseInformation
    {
        public DatabaseInformation(string logicalName, string dbName)
        {
            DbName = dbName;
        }

        public string DbName { get; private set; }
    }

    public static class ResourceConnection
    {
        public enum ConnectionType
        {
            Dorrinex,
            Akte
        }

        public static IBOLibrary ConnectToLibrary(ConnectionType connectionType, string user, string password, DatabaseInformation databaseInformation, OpenMode openMode)
        {
            return ConnectToLibrary(connectionType, user, password, databaseInformation, openMode, false, String.Empty);
        }

        /// <summary>
        /// Öffnet die Datenbank aus der Datendatei; null, wenn es sie dort nicht gibt.
        /// </summary>
        public static IBOLibrary ConnectToLibrary(ConnectionType connectionType, string user, string password, DatabaseInformation databaseInformation, OpenMode openMode, bool exclusive, string rootPath)
        {
            var sourceType = connectionType == ConnectionType.Akte ? Implementierung.Abacus : Implementierung.Dorrinex;
            return RConnect.Xml.XmlBoLibrary.Open(databaseInformation.DbName, sourceType, rootPath);
        }
    }
}
