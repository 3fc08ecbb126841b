using System;
using System.Collections.Generic;
using System.IO;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv.MtaProperties
{
    /// <summary>
    ///Kostenrechnung.
    /// </summary>
    internal class Kostenrechnung
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="Kostenrechnung"/> class.
        /// </summary>
        public Kostenrechnung()
        {
            KostenstellnaufteilungListe = new List<KstAufteilung>();
        }
        #endregion

        #region Properties
        /// <summary>
        ///Gets or sets the buch nr kost.
        /// </summary>
        /// <value>The buch nr kost.</value>
        public int? BuchNrKost { get; set; }  // plBuchNrKost

        /// <summary>
        /// Gets or sets the K ost1 nummer.
        /// </summary>
        /// <value>The K ost1 nummer.</value>
        public string Kost1Nr { get; set; }

        /// <summary>
        /// Gets or sets the K ost2 nummer.
        /// </summary>
        /// <value>The K ost2 nummer.</value>
        public string Kost2Nr { get; set; }

        /// <summary>
        /// Gets or sets the K ost3 nummer.
        /// </summary>
        /// <value>The K ost3 nummer.</value>
        public string Kost3Nr { get; set; }

        /// <summary>
        /// Gets or sets the kostenart nummer.
        /// </summary>
        /// <value>The kostenart nummer.</value>
        public int? KostenartNr { get; set; }

        /// <summary>
        /// Gets or sets the leist monat.
        /// </summary>
        /// <value>The leist monat.</value>
        public DateTime? LeistMonat { get; set; }

        /// <summary>
        /// Gets or sets the bezeichnung1.
        /// </summary>
        /// <value>The bezeichnung1.</value>
        public string Bezeichnung1 { get; set; }

        /// <summary>
        /// Gets or sets the bezeichnung2.
        /// </summary>
        /// <value>The bezeichnung2.</value>
        public string Bezeichnung2 { get; set; }

        /// <summary>
        /// Gets or sets the bezeichnung3.
        /// </summary>
        /// <value>The bezeichnung3.</value>
        public string Bezeichnung3 { get; set; }

        /// <summary>
        /// Gets or sets the kostenstellnaufteilung liste.
        /// </summary>
        /// <value>The kostenstellnaufteilung liste.</value>
        public List<KstAufteilung> KostenstellnaufteilungListe;
        #endregion

        /// <summary>
        /// Deserializes the specified aktSr.
        /// </summary>
        /// <param name="aktSr">The aktSr.</param>
        /// <returns>Kostenrechnung.</returns>
        public static Kostenrechnung Deserialize(StreamReader aktSr)
        {
            // A null reader yields null rather than an empty object, so callers must check the
            // result before use.
            if (aktSr == null) { return null; }

            var result = new Kostenrechnung();
            // Reading continues until the section's own [END] line; if the stream ends first, the
            // partly filled object is still returned.
            while (!aktSr.EndOfStream)
            {
                var mtaZeile = aktSr.ReadLine();                
                if (mtaZeile != null)
                {
                    // Trimming before the comparisons lets indented section headers and [END]
                    // lines still match exactly.
                    var line = mtaZeile.Trim();    
                    // Split on every '=' means a value that itself contains '=' keeps only the
                    // part before its second '='; for "psbezeichnung1=a=b" the value is "a".
                    var tokens = line.Split('=');                
                    // Lines without '=' are headers or markers; any other such line, including
                    // blank ones, is skipped without effect.
                    if (tokens.Length < 2)
                    {
                        if (line == "[KostenstellenAufteilung]")
                        {
                            // The nested reader consumes lines up to and including its own [END],
                            // so this loop resumes after the sub-section and that [END] does not
                            // close the outer one.
                            var kstAufteilung = KstAufteilung.Deserialize(aktSr);
                            result.KostenstellnaufteilungListe.Add(kstAufteilung);
                        }

                        // Header and end checks are separate ifs, but a line can only equal one of
                        // them, so at most one branch runs.
                        if (line == "[END]")
                        {
                            Protokoll.LogEintrag("Kostenrechnung.Deserialize", $"Kostenrechnung gelesen", Schweregrad.Protokoll);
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
        /// <param name="propBez">The prop bez.</param>
        /// <param name="propValue">The prop value.</param>
        /// <param name="item">The item.</param>
        private static void AnalyseProperties(string propBez, string propValue, Kostenrechnung item)
        {
            // Keys with an empty value are ignored, so an earlier value for the same key is kept
            // rather than cleared.
            if (string.IsNullOrEmpty(propBez) || string.IsNullOrEmpty(propValue)) { return; }

            // Keys are matched case-insensitively by lowering them; unknown keys fall through the
            // switch and are dropped.
            var aktProp = propBez.ToLower();
            switch (aktProp)
            {
                // A key given twice overwrites the earlier value, so the last occurrence wins.
                case "plbuchnrkost"   : item.BuchNrKost  = propValue.ToInt();     break;
                case "pskost1nr"      : item.Kost1Nr     = propValue;             break;
                case "pskost2nr"      : item.Kost2Nr     = propValue;             break;
                case "pskost3nr"      : item.Kost3Nr     = propValue;             break;
                case "plkostenartnr"  : item.KostenartNr = propValue.ToInt();     break;
                case "pdtleistmonat"  : item.LeistMonat  = propValue.ToDateTime(); break;
                case "psbezeichnung1" : item.Bezeichnung1 = propValue;             break;
                case "psbezeichnung2" : item.Bezeichnung2 = propValue;             break;
                case "psbezeichnung3" : item.Bezeichnung3 = propValue;             break;
            }
        }
    }
}
