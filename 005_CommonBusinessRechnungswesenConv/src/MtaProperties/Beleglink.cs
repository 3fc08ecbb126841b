/*
 * Reads one Beleglink section from the caller's StreamReader, keeping only the value of the key
 * "psPath" in any letter case. It returns once the trimmed line "[END]" is consumed, so the caller
 * resumes after it. Lines without '=' other than "[END]" and unknown keys are ignored, and a
 * stream ending early returns the object with what was read.
 */
using System.IO;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv.MtaProperties
{
    public class Beleglink
    {
        public string Path { get; set; }

        public static Beleglink Deserialize(StreamReader aktSr)
        {
            // Validierung der Parameter
            if (aktSr == null)
            {
                return null;
            }

            var result = new Beleglink();

            // Durchlaufe die Datei bis zum Abschnittsende: [END] (Stammabschnitt)
            while (!aktSr.EndOfStream)
            {
                var line = aktSr.ReadLine();
                if (line == null)
                {
                    continue;
                }

                var currLine = line.Trim();
                // A path containing '=' is cut at that character, since only the second split part
                // is passed on; for "psPath=C:\a=b" Path becomes "C:\a".
                var properties = currLine.Split('=');

                if (properties.Length < 2)
                {
                    if (currLine == "[END]")
                    {
                        Protokoll.LogEintrag("Beleglink.Deserialize", $"Eintrag für Beleglink gelesen",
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

            return result;
        }


        private static void AnalyseProperties(string propBez, string propValue, Beleglink item)
        {
            if (string.IsNullOrEmpty(propBez) || string.IsNullOrEmpty(propValue))
            {
                return;
            }

            switch (propBez.ToLower())
            {
                case "pspath":
                    item.Path = propValue;
                    break;
            }
        }
    }
}
