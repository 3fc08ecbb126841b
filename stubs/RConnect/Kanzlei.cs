// Stand-in for the product's data library RConnect: what the appeal screens (004) call of it:
// offices and their locations, clients with contacts and tax offices, employees, appeals with
// their container, and the ELSTER job validator. XmlBoLibrary.Kanzlei.cs implements them over the
// stand-in's XML data file.
using System;
using System.Collections.Generic;
using RConnect.Definitions.Enums;
using RConnect.Definitions.Kanzlei;

namespace RConnect.Definitions
{
    public partial interface IBOLibrary
    {
        /// <summary>
        /// null, wenn es die Kanzlei nicht gibt.
        /// </summary>
        IKanzlei GetKanzlei(uint kanzleiNr);

        List<IKanzlei> GetKanzleiListe();

        IMandant GetMandantById(int mandantId);

        Mitarbeiter GetMitarbeiter(uint kanzleiNr, uint mitarbeiterNr);
    }

    public partial interface IMandant
    {
        int MandantId { get; }

        IMandantenInterface GetMandantenInterface(object kontext);

        /// <summary>
        /// Liefert 0 und den Ansprechpartner des Sachgebiets, sonst -1.
        /// </summary>
        int GetAnsprechpartnerIds(ProjektSachgebiet sachgebiet, ref ulong sachgebiete, ref long ansprechpartnerId);
    }

    public interface IMandantenInterface
    {
        MandantenType MandantTyp { get; }

        List<SteuernummerFinanzamt> SteuernummerFinanzamtListe { get; }

        /// <summary>
        /// null, wenn der Mandant keinen Kontakt dieser Art hat.
        /// </summary>
        IKontakt GetKontaktInterface(KontaktType typ);
    }

    public class SteuernummerFinanzamt
    {
        public string Steuerart { get; set; }
        public string Steuernummer { get; set; }
        public int FinanzamtsNr { get; set; }
        public string FinanzamtsName { get; set; }
    }

    public interface IKontakt
    {
        bool IsPerson { get; }
        bool IsFirma { get; }
        string Name { get; }
        PersonDaten PersonDaten { get; }
        FirmenDaten FirmenDaten { get; }
        List<Adresse> Adresse { get; }
        List<Kommunikation> Kommunikation { get; }
    }

    public class PersonDaten
    {
        public string SteuerIdentnummer { get; set; }
        public string Anrede { get; set; }
        public string Name { get; set; }
        public string Vorname { get; set; }
        public string AkadGrad { get; set; }
    }

    public class FirmenDaten
    {
        public string Bezeichnung { get; set; }
    }

    public class Adresse
    {
        public string StrasseOhneHausNr { get; set; }
        public string Hausnummer { get; set; }
        public string Hausnummerzusatz { get; set; }
        public string Adressergaenzung { get; set; }
        public string Plz { get; set; }
        public string Ort { get; set; }
        public string Postfach { get; set; }
        public string PlzPostfach { get; set; }
        public string PlzGrossempfaenger { get; set; }
        public string Land { get; set; }
        public string Landkuerzel { get; set; }
    }

    public class Kommunikation
    {
        public KommunikationsTyp Typ { get; set; }
        public string Nummer { get; set; }
    }

    public class Mitarbeiter
    {
        public string Vorname { get; set; }
        public string Nachname { get; set; }
        public string Kurzbezeichnung { get; set; }
    }

    /// <summary>
    /// Ein Mitarbeiter einer Kanzlei, der für etwas zuständig ist.
    /// </summary>
    public interface IZustaendigkeit
    {
        int KanzleiNr { get; }
        int MitarbeiterNr { get; }
    }

    public interface IBegruendung
    {
        string Schlagwort { get; }
        string Text { get; }
        bool AdV { get; }
    }

    /// <summary>
    /// Ein mit dem Einspruch verbundenes Dokument: Bezeichnung (Titel), Art (Quelle) und Betreff (Link).
    /// </summary>
    public interface IVerknuepfung
    {
        string Bezeichnung { get; }
        string Art { get; }
        string Betreff { get; }
    }

    /// <summary>
    /// Ein elektronischer Einspruch. Dispose gibt eine Satzsperre frei.
    /// </summary>
    public interface IeEinspruch : IDisposable
    {
        int EinspruchsNr { get; set; }
        int KanzleiNr { get; set; }
        int KanzleiStandortNr { get; set; }
        int MandantNr { get; set; }
        int MandantId { get; set; }
        int FristenkontrollbuchNr { get; set; }
        DateTime Einspruchsdatum { get; set; }
        DateTime? Bescheiddatum { get; set; }
        DateTime? Fristende { get; set; }
        DateTime? Stichdatum { get; set; }
        eEinspruchType Verwaltungsakt { get; set; }
        int Veranlagungsjahr { get; set; }
        int? Zeitraum { get; set; }
        eEinspruchsAktenzeichentyp Aktenzeichentyp { get; set; }
        string Steuernummer { get; set; }
        string Finanzamt { get; set; }
        eEinspruchAussetzungstyp AussetzungVollziehung { get; set; }
        eEinspruchsBeteiligte Einspruchsfuehrer { get; set; }
        eEinspruchsAdressTyp EinspruchsfuehrerAdressTyp { get; set; }
        eEinspruchsBeteiligte Emfangsbevollmaechtigter { get; set; }
        eEinspruchsAdressTyp EmfangsbevollmaechtigterAdressTyp { get; set; }
        IZustaendigkeit Mitarbeiter { get; set; }
        IZustaendigkeit Hauptansprechpartner { get; set; }
        IZustaendigkeit Partner { get; set; }
        string Projektname { get; set; }
        string Notiz { get; set; }
        string Einspruchstatus { get; set; }
        eEinspruchMerker Einspruchstatusinfo { get; set; }
        string TransferTicket { get; set; }
        Guid? GUIDVerarbeitung { get; set; }
        IAuftrag Auftrag { get; set; }
        List<IBegruendung> Begruendungen { get; set; }
        List<IVerknuepfung> VerbundeneEintraege { get; set; }

        IeEinspruch Clone();
        IBegruendung GetNewBegruendung(string schlagwort, string text, bool adV);
        IZustaendigkeit GetNewZustaendiger(int kanzleiNr, int mitarbeiterNr);
        IVerknuepfung GetNewVerbundeneEintrag(string bezeichnung, string art, string betreff);
        void OeffneVerbundenEintrag(IVerknuepfung eintrag);
        void LoescheVerbundenenEintrag(IVerknuepfung eintrag);
    }

    /// <summary>
    /// Die Einsprüche einer Kanzlei. Ergebnisse int: 0 = ok.
    /// </summary>
    public interface IeEinspruchContainer
    {
        /// <summary>
        /// Nummer 0 liefert einen neuen Einspruch; null, wenn es die Nummer nicht gibt oder sie gesperrt ist.
        /// </summary>
        IeEinspruch GetEinspruch(int einspruchsNr, bool sperren);

        /// <summary>
        /// Ein noch nicht gespeicherter Einspruch (Nummer 0) aus dem Bescheid eines Fristenkontrollbucheintrags.
        /// </summary>
        IeEinspruch GetEinspruchFromBescheid(int fristenkontrollbuchNr, bool sperren);

        void GetEinsprueche(string selektion, List<IeEinspruch> einsprueche);

        int Store(IeEinspruch einspruch, bool sperreBehalten);

        int Delete(int einspruchsNr);

        /// <summary>
        /// Schreibt das Anschreiben zum Einspruch (Textverarbeitung) in die Datei; leer: Vorgabepfad.
        /// </summary>
        int GenerateAnschreiben(IeEinspruch einspruch, string datei);
    }

    /// <summary>
    /// Prüfung (ELSTER) und Speichern der Aufträge; der Auftragscontainer bietet es an.
    /// </summary>
    public interface IAuftragValidator
    {
        /// <summary>
        /// Ergebnis: &lt; 0 Fehler, 0 ok, &gt; 0 ok mit Hinweisen; Meldungen (Feld, 1 = Fehler / 0 = Hinweis, Text).
        /// </summary>
        int ValidateElsterAuftrag(IAuftrag auftrag, List<Tuple<int, int, string>> meldungen, bool vorschau);

        int SaveAuftrag(IAuftrag auftrag, IeEinspruch einspruch);

        string BuildBundesSteuernummer(string finanzamt, string steuernummer);
    }

    /// <summary>
    /// Öffnet für die Dauer eines using-Blocks die Bibliothek, mit der der Host verbunden ist.
    /// </summary>
    public class BoLibraryConnectionHelper : IDisposable
    {
        /// <summary>
        /// Die Datenbank des Hosts; der Host setzt sie beim Start.
        /// </summary>
        public static DatabaseInformation Datenbank { get; set; }

        public static ResourceConnection.ConnectionType ConnectionType { get; set; }

        public BoLibraryConnectionHelper()
        {
            BoLibrary = ResourceConnection.ConnectToLibrary(ConnectionType, String.Empty, String.Empty, Datenbank, OpenMode.Modify);
        }

        public IBOLibrary BoLibrary { get; private set; }

        public void Dispose()
        {
            if (BoLibrary != null)
                BoLibrary.Dispose();
        }
    }
}

namespace RConnect.Definitions.Kanzlei
{
    public interface IKanzlei
    {
        uint Nr { get; }
        uint? KanzleiId { get; }
        string KanzleiName { get; }
    }

    public interface IKanzlei2 : IKanzlei
    {
        uint KanzleiTopfId { get; }
        uint AktuelleStandortNummer { get; }

        /// <summary>
        /// (Name, Nummer) der Standorte.
        /// </summary>
        IEnumerable<Tuple<string, uint>> GetStandortListe();

        IKontakt GetStandortDaten(uint standortNr);

        Adresse GetAdresse(uint standortNr);

        IeEinspruchContainer GetEinspruchsContainer();
    }
}
