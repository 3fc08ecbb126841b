using System.IO;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv.MtaProperties
{
    /// <summary>
    /// Class KstAufteilung.
    /// </summary>
    internal class KstAufteilung
    {
        /// <summary>
        /// Gets or sets the kost kreis nr.
        /// </summary>
        /// <value>The kost kreis nr.</value>
        public int? KostKreisNr { get; set; }

        /// <summary>
        /// Gets or sets the kost nr (Hauptkostenstelle).
        /// </summary>
        /// <value>The kost nr.</value>
        public string KostNr { get; set; }

        /// <summary>
        /// Gets or sets the kost betrag.
        /// </summary>
        /// <value>The kost betrag.</value>
        public decimal? KostBetrag { get; set; }

        /// <summary>
        /// Gets or sets the bezeichnung.
        /// </summary>
        /// <value>The bezeichnung.</value>
        public string Bezeichnung { get; set; }

        /// <summary>
        /// Gets or sets the leist monat auft.
        /// </summary>
        /// <value>The leist monat auft.</value>
        public System.DateTime? LeistMonatAuft { get; set; }


        /// <summary>
        /// Deserializes the specified aktSr.
        /// </summary>
        /// <param name="aktSr">The aktSr.</param>
        /// <returns>KstAufteilung.</returns>
        public static KstAufteilung Deserialize(StreamReader aktSr)
        {
            // A null reader yields null; the caller in Kostenrechnung adds that null to its list
            // unchecked.
            if (aktSr == null)
            {
                return null;
            }

            var result = new KstAufteilung();
            // The section ends at the first [END] line; no nested headers are recognised here, so
            // a bracketed line is ignored.
            while (!aktSr.EndOfStream)
            {
                var mtaZeile = aktSr.ReadLine();
                if (mtaZeile != null)
                {
                    var line = mtaZeile.Trim();
                    // Only the text between the first and second '=' becomes the value, for
                    // example "psbezeichnung=a=b" keeps "a".
                    var tokens = line.Split('=');
                    if (tokens.Length < 2)
                    {
                        if (line == "[END]")
                        {
                            Protokoll.LogEintrag("KstAufteilung.Deserialize", $"Kostenstellenaufteilung gelesen", Schweregrad.Protokoll);
                            return result;
                        }
                    }
                    else
                    {
                        var propBez = tokens[0];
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
        /// <param name="propBez">The prop bez.</param>
        /// <param name="propValue">The prop value.</param>
        /// <param name="item">The item.</param>
        private static void AnalyseProperties(string propBez, string propValue, KstAufteilung item)
        {
            // An empty value leaves the property unset instead of clearing it.
            if (string.IsNullOrEmpty(propBez) || string.IsNullOrEmpty(propValue)) { return; }
            var aktProp = propBez.ToLower();
            switch (aktProp)
            {

                case "plkostkreisnr"      : item.KostKreisNr      = propValue.ToInt();      break;
                case "pskostnr"           : item.KostNr           = propValue;              break;
                // The amount is converted by ToDecimal; how separators and failures are handled
                // lies in that extension.
                case "pckostbetrag"       : item.KostBetrag       = propValue.ToDecimal();  break;
                case "psbezeichnung"      : item.Bezeichnung      = propValue;              break;
                case "pdtleistmonatauft"  : item.LeistMonatAuft  = propValue.ToDateTime(); break;

            }
        }
    }
}
