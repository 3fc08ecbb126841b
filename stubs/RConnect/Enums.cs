// Stand-in for the product's data library RConnect: the enums of the appeal screens (004). Where
// the files use several names for one value, the other names are alias members of the same enum.
namespace RConnect.Definitions.Enums
{
    /// <summary>
    /// Verwaltungsakt of an appeal; the value is sent as VaId. The first names follow the order of
    /// the screen's combo, the aliases are the names the business object checks.
    /// </summary>
    public enum eEinspruchType
    {
        _UNDEFINED = 0,
        Einkommensteuer_Festsetzung = 1,
        Einkommensteuer_Vorauszahlung = 2,
        Gewerbesteuer_Festsetzung = 3,
        Koerperschaftsteuer_Festsetzung = 4,
        Koerperschaftsteuer_Vorauszahlung = 5,
        Lohnsteuer_Festsetzung = 6,
        Umsatzsteuer_Festsetzung = 7,
        Umsatzsteuer_Vorauszahlung = 8,
        Erbschaftsteuer_Festsetzung = 9,
        Schenkungsteuer_Festsetzung = 10,
        EinheitsbewertungErbengemeinschaft = 11,
        EinheitsbewertungFeststellung = 12,
        Grunderwerbsteuer_Festsetzung = 13,

        KEINER = _UNDEFINED,
        ESt = Einkommensteuer_Festsetzung,
        Jahressteuerbescheid = Einkommensteuer_Festsetzung,
        Zwischenbescheid_Gewerbesteuer = Einkommensteuer_Vorauszahlung,
        Gewerbesteuermessbescheid = Gewerbesteuer_Festsetzung,
        Gewerbesteuerbescheid = Koerperschaftsteuer_Festsetzung,
        Zwischenbescheid_Koerperschaftsteuer = Koerperschaftsteuer_Vorauszahlung,
        Koerperschaftsteuerbescheid = Lohnsteuer_Festsetzung,
        Gewerbesteuerzerlegungsbescheid = Umsatzsteuer_Festsetzung,
        Umsatzsteuerbescheid = Umsatzsteuer_Vorauszahlung,
        Jahresgewinnbescheid = Erbschaftsteuer_Festsetzung,
        Pauschalierung619 = Erbschaftsteuer_Festsetzung,
        Jahresgewinnbescheid_Erhoehung = Schenkungsteuer_Festsetzung,
        Durchschnittssatz13a = Schenkungsteuer_Festsetzung,
        Grundlagenbescheid = EinheitsbewertungErbengemeinschaft,
        GrundbesitzbewertungAuskunft = EinheitsbewertungErbengemeinschaft,
        GrundbesitzbewertungBescheid = EinheitsbewertungFeststellung,
        BescheidUeberSonstigeVerwaltungsakte = Grunderwerbsteuer_Festsetzung,
    }

    /// <summary>
    /// Parties of an appeal (objecting party, authorised recipient); the overview shows the
    /// first six by value.
    /// </summary>
    public enum eEinspruchsBeteiligte
    {
        None = 0,
        Kanzlei = 1,
        Steuerpflichtiger = 2,
        Ehegatte = 3,
        Steuerpflichtiger_Ehegatte = 4,
        Unternehmen = 5,
        EmpfangsbevollmaechtigterSteuerpflichtiger = 6,
        EmpfangsbevollmaechtigterUnternehmen = 7,

        KEINER = None,
        KANZLEI = Kanzlei,
        EINSPRUCHSFUEHRER = Steuerpflichtiger,
        EHEGATTE = Ehegatte,
        JOINT = Steuerpflichtiger_Ehegatte,
        FINANZAMT = Unternehmen,
        EMPFANGSBEVOLLMAECHTIGTEN = EmpfangsbevollmaechtigterSteuerpflichtiger,
        SONSTIGER = EmpfangsbevollmaechtigterUnternehmen,
    }

    /// <summary>
    /// Suspension of enforcement (AdV): none, full ("v") or partial ("t", per reason).
    /// </summary>
    public enum eEinspruchAussetzungstyp
    {
        None = 0,
        Only = 1,
        Neben = 2,

        Beantragt = Only,
        Antrag = Neben,
        Amtsaussetzung = Neben,
    }

    /// <summary>
    /// The name the overview uses for "no suspension".
    /// </summary>
    public static class eAussetzungVollziehung
    {
        public const eEinspruchAussetzungstyp Ohne = eEinspruchAussetzungstyp.None;
    }

    /// <summary>
    /// Processing mark: open or done.
    /// </summary>
    public enum eEinspruchMerker
    {
        None = 0,
        EDA = 1,

        UNBEARBEITET = None,
        ERLEDIGT = EDA,
    }

    /// <summary>
    /// Transmission status, stored as the number in text form (IeEinspruch.Einspruchstatus).
    /// </summary>
    public enum eEinspruchState
    {
        EINSPRUCH_ANGELEGT = 1,
        ELSTERAUFTRAG_ANGELEGT = 2,
        ELSTERAUFTRAG_GESENDET = 3,
        ELSTERANTWORT_EINGETROFFEN = 4,

        ANGELEGT = EINSPRUCH_ANGELEGT,
    }

    /// <summary>
    /// The highest status in which the reasons stay editable.
    /// </summary>
    public enum eEinspruchBearbeitungsstatus
    {
        _UNVOLLSTAENDIG = 1,
        _UNVOLLSTAENDIG_FEHLER = 2,
    }

    /// <summary>
    /// Kind of file number; the value is the index of the screen's combo.
    /// </summary>
    public enum eEinspruchsAktenzeichentyp
    {
        Steuernummer = 0,
        EinheitswertAktenzeichen = 1,
        Bedarfsbewertungsaktenzeichen = 2,
    }

    /// <summary>
    /// Address form of a party.
    /// </summary>
    public enum eEinspruchsAdressTyp
    {
        Hausanschrift = 0,
        Postfach = 1,
        Grossempfaenger = 2,

        POSTFACH = Postfach,
        GROSSEMPFAENGER = Grossempfaenger,
    }

    /// <summary>
    /// Kind of client: private person, business, or both.
    /// </summary>
    public enum MandantenType
    {
        Einkunftsart = 0,
        Steuerpflichtiger = 1,
        Unternehmen = 2,
        StpflUnternehmen = 3,
    }

    /// <summary>
    /// The contacts (addresses) a client keeps.
    /// </summary>
    public enum KontaktType
    {
        HAUPTADRESSE_PRIVAT,
        HAUPTADRESSE_FIRMA,
        ERSATZADRESSE_PER,
        ERSATZADRESSE_FIRMA,
        EMPFANGSBEVOLLMAECHTIGTER,
        SONSTIGE,
    }

    public enum KommunikationsTyp
    {
        TELEFON,
        EMAIL,
    }

    public enum AuftragStatus
    {
        ERFASST,
    }
}
