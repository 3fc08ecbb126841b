/*
 * Reads one account-master block from a shared StreamReader, starting just after its opening
 * marker and stopping at the matching "[END]" line. Lines with an '=' are treated as key=value
 * pairs and routed through AnalyseProperties. Lines without one are section markers.
 * "[Stammkonto]" and "[Unterkonto]" hand the same reader to the nested parser, and that parser's
 * result is added to the matching list. Because nested parsers read from the same stream, the loop
 * here resumes on the line after the nested block ends.
 */
using System.Collections.Generic;
using System.IO;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv.MtaProperties
{
    /// <summary>
    /// Class Stammkonten.
    /// </summary>
    internal class Stammkonten
    {
        //Auto-Stammkonten (Anlage Konten bei Erstbebuchung möglich)

        #region  Constructor
        private Stammkonten()
        {
            // The constructor is private, so instances come only from Deserialize. Both lists
            // start empty, so Deserialize can call Add without null checks, and a block without
            // sub-entries yields empty lists rather than null.
            KontoListe      = new List<Stammkonto>();
            UnterkontoListe = new List<Unterkonto>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets WjBeginn.
        /// </summary>
        /// <value>WjBeginn.</value>
        public int? WjBeginn { get; set; }

        /// <summary>
        /// Gets or sets AutoStammkonten.
        /// </summary>
        /// <value>AutoStammkonten.</value>
        public bool? AutoStammkonten { get; set; }

        /// <summary>
        /// Gets or sets KontoListe.
        /// </summary>
        /// <value>KontoListe.</value>
        public List<Stammkonto> KontoListe { get; set; }

        /// <summary>
        /// Gets or sets UnterkontoListe.
        /// </summary>
        /// <value>UnterkontoListe.</value>
        public List<Unterkonto> UnterkontoListe { get; set; }
        #endregion

        /// <summary>
        /// Deserializes the specified aktSr.
        /// </summary>
        /// <param name="aktSr">The aktSr.</param>
        /// <returns>Stammkonten.</returns>
        public static Stammkonten Deserialize(StreamReader aktSr)
        {
            if (aktSr == null) { return null; }

            var result = new Stammkonten();

            while (!aktSr.EndOfStream)
            {
                var mtaZeile = aktSr.ReadLine();
                if (mtaZeile != null)
                {
                    var line = mtaZeile.Trim();
                    // A line such as "[END]" has no '=' and splits into a single token, so it
                    // takes the marker branch. Marker lines that match none of the cases are
                    // skipped.
                    var tokens = line.Split('=');
                    if (tokens.Length < 2)
                    {
                        if (line == "[Stammkonto]")
                        {
                            var stammkonto = Stammkonto.Deserialize(aktSr);
                            result.KontoListe.Add(stammkonto);
                        }
                        if (line == "[Unterkonto]")
                        {
                            var unterKonto = Unterkonto.Deserialize(aktSr);
                            result.UnterkontoListe.Add(unterKonto);                            
                        }
                        if (line == "[END]")
                        {
                            Protokoll.LogEintrag("Stammkonten.Deserialize", $"Stammkonten gelesen", Schweregrad.Protokoll);
                            return result;
                        }
                    }
                    else
                    {
                        var propBez   = tokens[0];
                        // Only the text between the first and second '=' is kept. For example,
                        // "a=b=c" yields the value "b".
                        var propValue = tokens[1];
                        AnalyseProperties(propBez, propValue, result);
                    }
                }                
            }

            // This is reached only if the stream ends before "[END]". The partly filled object is
            // returned without a log entry.
            return result;
        }

        /// <summary>
        /// Analyses the properties.
        /// </summary>
        /// <param name="propBez">The property bez.</param>
        /// <param name="propValue">The property value.</param>
        /// <param name="item">The item.</param>
        private static void AnalyseProperties(string propBez, string propValue, Stammkonten item)
        {
            // A pair with an empty value, such as "pbAutoStammkonten=", is ignored, so the
            // property keeps its earlier value or stays null.
            if (string.IsNullOrEmpty(propBez) || string.IsNullOrEmpty(propValue)) { return; }
            // Lowercasing makes key matching case-insensitive, so "psWjBeginn" and "PSWJBEGINN"
            // both match. Keys not listed in the switch are dropped without notice.
            var aktProp = propBez.ToLower();
            switch (aktProp)
            {
                case "pswjbeginn"          : item.WjBeginn         = propValue.ToInt();  break;
                case "pbautostammkonten"   : item.AutoStammkonten  = propValue.ToBool(); break;
            }
        }
    }
}
