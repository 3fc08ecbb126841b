using System.IO;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv.MtaProperties
{
    /// <summary>
    /// Class Stammkonto.
    /// </summary>
    internal class Stammkonto
    {
        /// <summary>
        /// Gets or sets the konto nr.
        /// </summary>
        /// <value>The konto nr.</value>
        public int? KontoNr { get; set; }

        /// <summary>
        /// Gets or sets the bezeichnung.
        /// </summary>
        /// <value>The bezeichnung.</value>
        public string Bezeichnung { get; set; }

        /// <summary>
        /// Gets or sets the kurz bezeichnung.
        /// </summary>
        /// <value>The kurz bezeichnung.</value>
        public string KurzBezeichnung { get; set; }

        /// <summary>
        /// Gets or sets the ust nr.
        /// </summary>
        /// <value>The ust nr.</value>
        public string UstId { get; set; }

        /// <summary>
        /// Gets or sets the konto nr sammel.
        /// </summary>
        /// <value>The konto nr sammel.</value>
        public int? KtoNrSammel { get; set; }

        /// <summary>
        /// Gets or sets the rk nr.
        /// </summary>
        /// <value>The rk nr.</value>
        public int? RkNr { get; set; }

        /// <summary>
        /// Gets or sets the op kenner.
        /// </summary>
        /// <value>The op kenner.</value>
        public int? OpKenner { get; set; }

        /// <summary>
        /// Gets or sets the gueltig.
        /// </summary>
        /// <value>The gueltig.</value>
        public System.DateTime? Gueltig { get; set; }

        /// <summary>
        /// Gets or sets the devisen WRG.
        /// </summary>
        /// <value>The devisen WRG.</value>
        public string DevisenWrg { get; set; }

        /// <summary>
        /// Gets or sets the uk saldiert.
        /// </summary>
        /// <value>The uk saldiert.</value>
        public int? UkSaldiert { get; set; }

        /// <summary>
        /// Deserializes the specified aktSr.
        /// </summary>
        /// <param name="aktSr">The aktSr.</param>
        /// <returns>Stammkonto.</returns>
        public static Stammkonto Deserialize(StreamReader aktSr)
        {
            // A null reader yields null; Stammkonten adds the result to its list unchecked.
            if (aktSr == null)
            {
                return null;
            }

            var result = new Stammkonto();
            // The account ends at its own [END]; bracketed lines are otherwise ignored, so no
            // nested sections are read.
            while (!aktSr.EndOfStream)
            {
                var mtaZeile = aktSr.ReadLine();
                if (mtaZeile != null)
                {
                    var line = mtaZeile.Trim();
                    // Text fields containing '=' keep only the part before the second '=';
                    // "psbezeichnung=a=b" gives "a".
                    var tokens = line.Split('=');

                    if (tokens.Length < 2)
                    {
                        if (line == "[END]")
                        {
                            Protokoll.LogEintrag("Stammkonto.Deserialize", $"Stammkontodaten gelesen", Schweregrad.Protokoll);
                            return result;
                        }
                    }
                    else
                    {
                        var propBez   = tokens[0];
                        var propValue = tokens[1];
                        AnalyseProperties(propBez, propValue, result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Analyses the properties.
        /// </summary>
        /// <param name="propBez">The property bez.</param>
        /// <param name="propValue">The property value.</param>
        /// <param name="item">The item.</param>
        private static void AnalyseProperties(string propBez, string propValue, Stammkonto item)
        {
            // Empty values leave the property null instead of clearing an earlier value.
            if (string.IsNullOrEmpty(propBez) || string.IsNullOrEmpty(propValue)) { return; }
            // Keys are lowered before matching, so casing in the file does not matter.
            var aktProp = propBez.ToLower();
            switch (aktProp)
            {
                // The account number key is the short plnr, not a longer kontonr form.
                case "plnr"               : item.KontoNr        = propValue.ToInt(); break;
                case "psbezeichnung"      : item.Bezeichnung    = propValue; break;
                case "pskurzbezeichnung"  : item.KurzBezeichnung = propValue; break;
                // The psustident key fills UstId.
                case "psustident"         : item.UstId          = propValue; break;
                case "plsammel"           : item.KtoNrSammel    = propValue.ToInt(); break;
                // The key contains an underscore, plrk_nr, unlike the other keys.
                case "plrk_nr"            : item.RkNr           = propValue.ToInt(); break;
                // The pbyop key fills OpKenner as an integer, not as a bool flag.
                case "pbyop"              : item.OpKenner       = propValue.ToInt(); break;
                case "pdtgueltig"         : item.Gueltig        = propValue.ToDateTime(); break;
                // The psdevisenwaehr key fills DevisenWrg as raw text.
                case "psdevisenwaehr"     : item.DevisenWrg     = propValue; break;
                case "pluksaldiert"       : item.UkSaldiert     = propValue.ToInt(); break;
            }
        }

    }
}
