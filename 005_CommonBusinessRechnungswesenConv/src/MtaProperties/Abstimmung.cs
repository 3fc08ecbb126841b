/*
 * Reads one section of a line-based key=value stream into an Abstimmung and returns it once the
 * trimmed line "[END]" is read. Deserialize takes lines from the caller's StreamReader, so the
 * reader is left just after that end line and the caller continues from there. Each line
 * containing '=' goes to AnalyseProperties, which sets one of three properties by key.
 */
using System;
using System.IO;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv.MtaProperties
{
    public class Abstimmung
    {
        /// <summary>
        /// Temporäre Buchungsjournalnummer
        /// </summary>
        public int? BuNrAbstimmung { get; set; }

        /// <summary>
        /// Abstimmungsstatus
        /// </summary>
        public int? Abgestimmt { get; set; }

        /// <summary>
        /// Abstimmungskennzeichen
        /// </summary>
        public string AbstimmKennz { get; set; }

        public static Abstimmung Deserialize(StreamReader aktSr)
        {
            // Validierung der Parameter
            if (aktSr == null)
            {
                return null;
            }

            var result = new Abstimmung();

            // Durchlaufe die Datei bis zum Abschnittsende: [END] (Stammabschnitt)
            while (!aktSr.EndOfStream)
            {
                var line = aktSr.ReadLine();
                if (line == null)
                {
                    continue;
                }

                var currLine = line.Trim();
                // For "plAbgestimmt=1" this gives ["plAbgestimmt", "1"]. A value holding a further
                // '=' keeps only the text before it, and a line without '=' gives one element.
                var properties = currLine.Split('=');

                if (properties.Length < 2)
                {
                    // Lines without '=' other than "[END]", such as blank lines, are skipped.
                    if (currLine == "[END]")
                    {
                        Protokoll.LogEintrag("Abstimmung.Deserialize", $"Eintrag für Abstimmung gelesen",
                            Schweregrad.Protokoll);

                        return result;
                    }
                }
                else
                {
                    var propBez = properties[0];
                    var propValue = properties[1];
                    AnalyseProperties(propBez, propValue, result);
                }
            }

            // Reached when the stream ends before "[END]"; the object holds what was read so far.
            return result;
        }


        private static void AnalyseProperties(string propBez, string propValue, Abstimmung item)
        {
            // An empty key or value, as in "plAbgestimmt=", leaves the property null.
            if (string.IsNullOrEmpty(propBez) || string.IsNullOrEmpty(propValue))
            {
                return;
            }

            // Keys match case-insensitively through lowercasing, and unknown keys are ignored.
            switch (propBez.ToLower())
            {
                case "plbunrabstimmung":
                    item.BuNrAbstimmung = propValue.ToInt();
                    break;
                case "plabgestimmt":
                    item.Abgestimmt = propValue.ToInt();
                    break;
                case "psabstimmkz":
                    item.AbstimmKennz = propValue;
                    break;
            }
        }
    }
}
