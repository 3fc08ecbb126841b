/*
 * Reads one booking record from an already opened MTA text stream into a flat object of nullable
 * fields. Deserialize takes trimmed lines from the caller's reader until a line reading [END] or
 * the end of the stream. It splits each line on '=' and hands key and value to AnalyseProperties,
 * which lowercases the key and converts the value to the type of the target property. The reader's
 * position is shared with the caller, so after a return at [END] the next read continues right
 * after that marker. BerichtigungsschlBez has no backing field and is worked out from Storno on
 * each read.
 */
using System;
using System.IO;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv.MtaProperties
{
    /// <summary>
    ///     Die relevanten Grundangaben für meine Anwendungen
    /// </summary>
    internal class Grundangaben
    {
        /// <summary>
        /// Like every nullable property here, it stays null when its key is missing from the record
        /// or has an empty value, because AnalyseProperties skips such pairs.
        /// </summary>
        public bool? DatevEbMitOpos { get; set; }

        public bool? VzKumuliert { get; set; }

        public int? BuchungssatzNr { get; set; }

        public int? BuchungssatzLfdNr { get; set; }

        public int? Typ { get; set; }

        public int? Herkunft { get; set; }

        public int? Transfer { get; set; }

        /// <summary>
        /// Filled from pbHaben through ToBool; null means the key was missing or empty, which is
        /// not the same as false.
        /// </summary>
        public bool? Haben { get; set; }

        public int? Erfassung { get; set; }

        /// <summary>
        /// Raw correction code from pbyStorno; BerichtigungsschlBez turns the codes 2, 4, 5, 7 and
        /// 8 into text.
        /// </summary>
        public int? Storno { get; set; }

        /// <summary>
        /// Read-only text for Storno, recomputed on every get; AnalyseProperties never assigns it,
        /// so it always follows the current Storno value.
        /// </summary>
        public string BerichtigungsschlBez
        {
            get
            {
                // A null Storno is treated as 0, which falls to the default case, so a record
                // without pbyStorno gives an empty string and not null.
                switch (Storno ?? 0)
                {
                    case 2:
                        return "Stornobuchung";

                    case 4:
                        return "Aufhebung Steuerautomatik";

                    case 5:
                        return "Individuelle Folgebuchungsnummer";

                    case 7:
                        return "Generalumkehr indiv. Folgebuchungsnummer";

                    case 8:
                        return "Storno mit Aufhebung Steuerautomatik";

                    // Codes 0, 1, 3, 6 and every other unlisted value, negatives included, give an
                    // empty string, so this text alone does not tell an unknown code from a
                    // missing one.
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Filled from pcBetrag through ToDecimal, so the accepted number format, such as the
        /// decimal separator, is whatever that helper accepts.
        /// </summary>
        public decimal? Betrag { get; set; }

        public DateTime? DatumBeleg { get; set; }

        public DateTime? DatumBuchungEndg { get; set; }

        public DateTime? DatumBuchungVorl { get; set; }

        public DateTime? BelegDatumStSchl { get; set; }

        public int? SkNrHaben { get; set; }

        public string SkBezHaben { get; set; }

        public int? SkNrSoll { get; set; }

        public string SkBezSoll { get; set; }

        public string Beleg1 { get; set; }

        /// <summary>
        /// Kept as raw text, although its key plbeleg2 has the pl prefix that leads to an int
        /// conversion for the other keys.
        /// </summary>
        public string Beleg2 { get; set; }

        public string Text { get; set; }

        public int? StschlNrHaben { get; set; }

        public int? StschlNrSoll { get; set; }

        public string UStIdent { get; set; }

        public string Iso2LandSoll { get; set; }

        public string Iso2LandHaben { get; set; }

        public string Iso2LandSkonto { get; set; }

        public decimal? BetragSkonto { get; set; }

        public int? StschlNrSkonto { get; set; }

        public int? StArtSkonto { get; set; }

        public int? FremdStSchlArtSoll { get; set; }

        public int? FremdStSchlArtHaben { get; set; }

        public int? FremdStSchlArtSkonto { get; set; }

        public int? FremdStSchlNrSoll { get; set; }

        public int? FremdStSchlNrHaben { get; set; }

        public int? FremdStSchlNrSkonto { get; set; }

        public bool? OhneSteuerArt { get; set; }

        public int? StSchlAutomatik { get; set; }

        public int? DatevStschlNrSoll { get; set; }

        public int? DatevStschlNrHaben { get; set; }

        public decimal? Menge1 { get; set; }

        public decimal? Menge2 { get; set; }

        public decimal? Menge3 { get; set; }

        public int? NrBuchungskreis { get; set; }

        public string KontoNrSollFremd { get; set; }

        public string KontoNrHabenFremd { get; set; }

        public int? BruttoNetto { get; set; }

        public string GesFiBuEndNrSoll { get; set; }

        public string GesFiBuEndNrHaben { get; set; }

        public int? UkArtSoll { get; set; }

        public int? UkArtHaben { get; set; }

        public int? FolgeBuNr { get; set; }

        public int? AbwSkontoKto { get; set; }

        public string DevisenIso { get; set; }

        public int? KursTyp { get; set; }

        public decimal? DevisenkursEuro { get; set; }

        public decimal? DevisenkursFremd { get; set; }

        public decimal? BasisBetrag { get; set; }

        public int? KategorieId { get; set; }

        public int? Folgemandant { get; set; }

        public int? ArtBuSatz { get; set; }

        public int? PbyEu { get; set; }

        public int? Teilsatz { get; set; }

        public decimal? WaehrungBetrag { get; set; }

        public decimal? EuroBetrag { get; set; }

        public int? KtoTypSoll { get; set; }

        public int? KtoTypHaben { get; set; }

        public int? OposAus { get; set; }

        public string BuTextKorr { get; set; }

        public int? DatevStschlSachverhalt { get; set; }

        public string BusZusatzfeld1 { get; set; }

        public string Fahrgestellnr { get; set; }

        public string Verkaeufer { get; set; }

        /// <summary>
        /// Returns null only for a null reader. Otherwise it always returns an object, with every
        /// property null if no known key was read. Everything from the reader's current position up
        /// to [END] is taken as part of this one record.
        /// </summary>
        public static Grundangaben Deserialize(StreamReader aktSr)
        {
            if (aktSr == null)
            {
                return null;
            }

            var result = new Grundangaben();
            // Reading stops at the first [END]. If the stream ends first, the loop exits and the
            // partly filled object is returned without the log entry.
            while (!aktSr.EndOfStream)
            {
                var line = aktSr.ReadLine();
                if (line != null)
                {
                    // Trimming the whole line only removes the outer spaces. For 'pcBetrag = 5'
                    // the key becomes 'pcBetrag ' and the value ' 5', and that key then matches no
                    // case.
                    var lineNeu = line.Trim();
                    // Splitting on every '=' means only the text between the first and any second
                    // '=' is used as the value; for example, 'psText=a=b' stores 'a'.
                    var lineParts = lineNeu.Split('=');
                    // Lines with no '=', such as blank lines or section headers, are skipped
                    // unless they are exactly [END]; the comparison is case-sensitive, so [end]
                    // does not end the record.
                    if (lineParts.Length < 2)
                    {
                        if (lineNeu == "[END]")
                        {
                            Protokoll.LogEintrag("Grundangaben.Deserialize",
                                $"Grundangaben für Buchungssatz gelesen",
                                Schweregrad.Protokoll);
                            // Returning here leaves the reader just after [END], so the caller can
                            // read the next section from the same stream.
                            return result;
                        }
                    }
                    else
                    {
                        var propBez = lineParts[0];
                        var propValue = lineParts[1];
                        // A key that occurs twice overwrites the earlier value, so the last
                        // occurrence in the record wins.
                        AnalyseProperties(propBez, propValue, result);
                    }
                }
            }

            // Reached only when the stream runs out before an [END] line.
            return result;
        }

        /// <summary>
        /// Maps one key/value pair onto result. A key not listed in the switch is ignored, because
        /// the switch has no default case.
        /// </summary>
        private static void AnalyseProperties(string propBez, string propValue, Grundangaben result)
        {
            // An empty value leaves the property untouched, so 'psText=' keeps Text null instead
            // of setting an empty string.
            if (string.IsNullOrEmpty(propBez) || string.IsNullOrEmpty(propValue))
            {
                return;
            }

            // ToLower uses the current culture, and the lowered key must equal a case label
            // exactly, with no spaces around it.
            var propBezLower = propBez.ToLower();
            // The key prefix decides the conversion: pb goes through ToBool, pby and pl through
            // ToInt (except plbeleg2), pc through ToDecimal and pdt through ToDateTime, while ps
            // keeps the value as given.
            switch (propBezLower)
            {
                case "pbdatevebmitopos":
                    result.DatevEbMitOpos = propValue.ToBool();
                    break;

                case "pbvzkumuliert":
                    result.VzKumuliert = propValue.ToBool();
                    break;

                case "plnr":
                    result.BuchungssatzNr = propValue.ToInt();
                    break;

                case "pllfdnr":
                    result.BuchungssatzLfdNr = propValue.ToInt();
                    break;

                case "pbytyp":
                    result.Typ = propValue.ToInt();
                    break;

                case "pbyherkunft":
                    result.Herkunft = propValue.ToInt();
                    break;

                case "pbytransfer":
                    result.Transfer = propValue.ToInt();
                    break;

                case "pbhaben":
                    result.Haben = propValue.ToBool();
                    break;

                case "pbyerfassung":
                    result.Erfassung = propValue.ToInt();
                    break;

                case "pbystorno":
                    result.Storno = propValue.ToInt();
                    break;

                case "pcbetrag":
                    result.Betrag = propValue.ToDecimal();
                    break;

                case "pdtdatum_beleg":
                    result.DatumBeleg = propValue.ToDateTime();
                    break;

                case "pdtdatum_buchung_endg":
                    result.DatumBuchungEndg = propValue.ToDateTime();
                    break;

                case "pdtdatum_buchung_vorl":
                    result.DatumBuchungVorl = propValue.ToDateTime();
                    break;

                case "pdtbelegdatumstschl":
                    result.BelegDatumStSchl = propValue.ToDateTime();
                    break;

                case "plsknr_haben":
                    result.SkNrHaben = propValue.ToInt();
                    break;

                case "psskbez_haben":
                    result.SkBezHaben = propValue;
                    break;

                case "plsknr_soll":
                    result.SkNrSoll = propValue.ToInt();
                    break;

                case "psskbez_soll":
                    result.SkBezSoll = propValue;
                    break;

                case "psbeleg1":
                    result.Beleg1 = propValue;
                    break;

                case "plbeleg2":
                    result.Beleg2 = propValue;
                    break;

                case "pstext":
                    result.Text = propValue;
                    break;

                case "plstschlnr_haben":
                    result.StschlNrHaben = propValue.ToInt();
                    break;

                case "plstschlnr_soll":
                    result.StschlNrSoll = propValue.ToInt();
                    break;

                case "psustident":
                    result.UStIdent = propValue;
                    break;

                case "psiso2land_soll":
                    result.Iso2LandSoll = propValue;
                    break;

                case "psiso2land_haben":
                    result.Iso2LandHaben = propValue;
                    break;

                case "psiso2land_skonto":
                    result.Iso2LandSkonto = propValue;
                    break;

                case "pcbetragskonto":
                    result.BetragSkonto = propValue.ToDecimal();
                    break;

                case "plstschlnr_skonto":
                    result.StschlNrSkonto = propValue.ToInt();
                    break;

                case "pbystart_skonto":
                    result.StArtSkonto = propValue.ToInt();
                    break;

                case "plfremdstschlart_soll":
                    result.FremdStSchlArtSoll = propValue.ToInt();
                    break;

                case "plfremdstschlart_haben":
                    result.FremdStSchlArtHaben = propValue.ToInt();
                    break;

                case "plfremdstschlart_skonto":
                    result.FremdStSchlArtSkonto = propValue.ToInt();
                    break;

                case "plfremdstschlnr_soll":
                    result.FremdStSchlNrSoll = propValue.ToInt();
                    break;

                case "plfremdstschlnr_haben":
                    result.FremdStSchlNrHaben = propValue.ToInt();
                    break;

                case "plfremdstschlnr_skonto":
                    result.FremdStSchlNrSkonto = propValue.ToInt();
                    break;

                case "pbohnesteuerart":
                    result.OhneSteuerArt = propValue.ToBool();
                    break;

                case "plstschlautomatik":
                    result.StSchlAutomatik = propValue.ToInt();
                    break;

                case "pldatevstschlnr_soll":
                    result.DatevStschlNrSoll = propValue.ToInt();
                    break;

                case "pldatevstschlnr_haben":
                    result.DatevStschlNrHaben = propValue.ToInt();
                    break;

                case "pcmenge1":
                    result.Menge1 = propValue.ToDecimal();
                    break;

                case "pcmenge2":
                    result.Menge2 = propValue.ToDecimal();
                    break;

                case "pcmenge3":
                    result.Menge3 = propValue.ToDecimal();
                    break;

                case "plnrbuchungskreis":
                    result.NrBuchungskreis = propValue.ToInt();
                    break;

                case "pskontonrsollfremd":
                    result.KontoNrSollFremd = propValue;
                    break;

                case "pskontonrhabenfremd":
                    result.KontoNrHabenFremd = propValue;
                    break;

                case "plbruttonetto":
                    result.BruttoNetto = propValue.ToInt();
                    break;

                case "psgesfibuendnrsoll":
                    result.GesFiBuEndNrSoll = propValue;
                    break;

                case "psgesfibuendnrhaben":
                    result.GesFiBuEndNrHaben = propValue;
                    break;

                case "plukartsoll":
                    result.UkArtSoll = propValue.ToInt();
                    break;

                case "plukarthaben":
                    result.UkArtHaben = propValue.ToInt();
                    break;

                // Matched only against the exact spelling plfolbunr, not a spelling derived from
                // the property name.
                case "plfolbunr":
                    result.FolgeBuNr = propValue.ToInt();
                    break;

                case "plabwskonto":
                    result.AbwSkontoKto = propValue.ToInt();
                    break;

                case "psdeviseniso":
                    result.DevisenIso = propValue;
                    break;

                case "pbykurstyp":
                    result.KursTyp = propValue.ToInt();
                    break;

                case "pcdevisenkurseur":
                    result.DevisenkursEuro = propValue.ToDecimal();
                    break;

                case "pcdevisenkursfremd":
                    result.DevisenkursFremd = propValue.ToDecimal();
                    break;

                case "pcbasisbetrag":
                    result.BasisBetrag = propValue.ToDecimal();
                    break;

                case "plkategorieid":
                    result.KategorieId = propValue.ToInt();
                    break;

                case "plfolgemandant":
                    result.Folgemandant = propValue.ToInt();
                    break;

                case "pbyartbusatz":
                    result.ArtBuSatz = propValue.ToInt();
                    break;

                case "pbyeu":
                    result.PbyEu = propValue.ToInt();
                    break;

                case "pbyteilsatz":
                    result.Teilsatz = propValue.ToInt();
                    break;

                case "pcwaehrungbetrag":
                    result.WaehrungBetrag = propValue.ToDecimal();
                    break;

                case "pceurobetrag":
                    result.EuroBetrag = propValue.ToDecimal();
                    break;

                case "plktotypsoll":
                    result.KtoTypSoll = propValue.ToInt();
                    break;

                case "plktotyphaben":
                    result.KtoTypHaben = propValue.ToInt();
                    break;

                case "pbyoposaus":
                    result.OposAus = propValue.ToInt();
                    break;

                case "psbutextkorr":
                    result.BuTextKorr = propValue;
                    break;

                case "pldatevstschlsachverhalt":
                    result.DatevStschlSachverhalt = propValue.ToInt();
                    break;

                case "psbuszusatzfeld1":
                    result.BusZusatzfeld1 = propValue;
                    break;

                case "psfahrgestellnr":
                    result.Fahrgestellnr = propValue;
                    break;

                case "psverkaeufer":
                    result.Verkaeufer = propValue;
                    break;
            }
        }
    }
}
