/*
 * Fills a Beleg from the key=value lines of one section of the caller's StreamReader, returning
 * when the trimmed line "[END]" is read so the shared reader stands just after it. Lines with '='
 * pass their first two parts to AnalyseProperties. Other lines, except "[END]", are skipped, and
 * reaching the end of the stream returns the partly filled object.
 */
using System;
using System.IO;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv.MtaProperties
{
    public class Beleg
    {
        /// <summary>
        /// Properties stay null until a matching key with a non-empty value is read.
        /// </summary>
        public int? BelegId { get; set; }
        public int? DokTyp { get; set; }
        public int? Typ { get; set; }
        public string ArchivNummer { get; set; }
        public string DokPfadName { get; set; }

        public static Beleg Deserialize(StreamReader aktSr)
        {
            // Validierung der Parameter
            if (aktSr == null)
            {
                return null;
            }

            var result = new Beleg();
            
            // Durchlaufe die Datei bis zum Abschnittsende: [END]
            while (!aktSr.EndOfStream)
            {
                var line = aktSr.ReadLine();
                if (line == null )
                {
                    continue;
                }

                var currLine = line.Trim();
                var properties = currLine.Split('=');

                if (properties.Length < 2)
                {
                    if (currLine == "[END]")
                    {
                        Protokoll.LogEintrag("Beleg.Deserialize", $"Eintrag für Beleg gelesen",
                            Schweregrad.Protokoll);
                        
                        return result;
                    }
                }
                else
                {
                    // Only the parts before and after the first '=' are used, so for
                    // "psDokPfadName=a=b" the stored value is "a".
                    AnalyseProperties(properties[0], properties[1], result);
                }
            }

            return result;
        }


        private static void AnalyseProperties(string propBez, string propValue, Beleg item)
        {
            if (string.IsNullOrEmpty(propBez) || string.IsNullOrEmpty(propValue))
            {
                return;
            }

            // Lowercasing makes "PLID", "plId" and "plid" all set BelegId. Keys outside the five
            // cases are ignored, and a repeated key overwrites the earlier value.
            switch (propBez.ToLower())
            {
                case "plid":
                    item.BelegId = propValue.ToInt();
                    break;
                case "pbydoktyp":
                    item.DokTyp = propValue.ToInt();
                    break;
                case "pbytyp":
                    item.Typ = propValue.ToInt();
                    break;
                case "psarchivnummer":
                    item.ArchivNummer = propValue;
                    break;
                case "psdokpfadname":
                    item.DokPfadName = propValue;
                    break;
            }
        }
    }
}
