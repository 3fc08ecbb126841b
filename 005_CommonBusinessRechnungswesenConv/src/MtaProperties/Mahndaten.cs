using System.IO;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv.MtaProperties
{
    /// <summary>
    /// Class Mahndaten.
    /// </summary>
    internal class Mahndaten
    {
        /// <summary>
        /// Gets or sets the mahnstufe.
        /// </summary>
        /// <value>The mahnstufe.</value>
        public int? Mahnstufe { get; set; }
        /// <summary>
        /// Gets or sets the mahndatum.
        /// </summary>
        /// <value>The mahndatum.</value>
        public System.DateTime? Mahndatum { get; set; }
        /// <summary>
        /// Gets or sets the verzugszins.
        /// </summary>
        /// <value>The verzugszins.</value>
        public decimal? Verzugszins { get; set; }

        /// <summary>
        /// Deserializes the specified aktSr.
        /// </summary>
        /// <param name="aktSr">The aktSr.</param>
        /// <returns>Mahndaten.</returns>
        public static Mahndaten Deserialize(StreamReader aktSr)
        {
            // A null reader yields null; the OffenePosten caller adds the result to its list
            // without checking it.
            if (aktSr == null) { return null; }

            var result = new Mahndaten();
            // Values are read until the matching [END]; a stream ending earlier returns what was
            // read so far.
            while (!aktSr.EndOfStream)
            {
                var mtaZeile = aktSr.ReadLine();
                if (mtaZeile != null)
                {

                    var line = mtaZeile.Trim();
                    var tokens = line.Split('=');

                    if (tokens.Length < 2)
                    {
                        if (line == "[END]")
                        {
                            Protokoll.LogEintrag("Mahndaten.Deserialize", $"Mahndaten gelesen", Schweregrad.Protokoll);                            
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
        ///  Analyses the properties.
        /// </summary>
        /// <param name="propBez">The property bez.</param>
        /// <param name="propValue">The property value.</param>
        /// <param name="result">The result.</param>
        private static void AnalyseProperties(string propBez, string propValue, Mahndaten result)
        {
            // Keys with empty values are skipped, and keys are compared in lower case.
            if (string.IsNullOrEmpty(propBez) || string.IsNullOrEmpty(propValue)) { return; }
            var aktProp = propBez.ToLower();
            switch (aktProp)
            {

                // The dunning level comes from a key with a different prefix than the other
                // integers but is read with the same ToInt conversion.
                case "pbymahnstufe" : result.Mahnstufe   = propValue.ToInt();              break;
                case "pdtmahndatum" : result.Mahndatum   = propValue.ToDateTime();           break;
                case "pcverzugszins": result.Verzugszins = propValue.ToDecimal();          break;

            }
        }
    }
}
