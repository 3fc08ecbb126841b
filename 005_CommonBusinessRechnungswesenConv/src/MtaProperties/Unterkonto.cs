using System;
using System.IO;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv.MtaProperties
{
    internal class Unterkonto
    {
        public string Bezeichnung { get; set; }

        public int? Art { get; set; }

        public int? UkNr { get; set; }

        /// <summary>
        ///     Standard-Deserialisierung des Typ-MTA: Laden des aktuellen Typ-Objekts mit
        ///     den Daten in aktSr
        /// </summary>
        /// <remarks>
        ///     Jedes bekannte Property wird an die Methode AnalyseProperties gemeldet,
        ///     in der die verschiedenen Properties ausgewertet werden.
        /// </remarks>
        /// <param name="aktSr">Lesender Stream für eine mta-Datei</param>
        /// <returns>Das geladene Unterkonto oder null, wenn kein Stream übergeben wurde</returns>
        public static Unterkonto Deserialize(StreamReader aktSr)
        {
            if (aktSr == null)
                return null;
            var item = new Unterkonto();
            while (!aktSr.EndOfStream)
            {
                var ss = aktSr.ReadLine();
                if (ss == null) continue;
                var sLine = ss.Trim();
                // Split keeps everything after a second '=' out of the value, so
                // "psBezeichnung=a=b" yields only "a".
                var part = sLine.Split(new[] { '=' });
                if (part.Length < 2)
                {
                    // Lines without '=' are skipped unless they are exactly the section
                    // terminator, which ends reading for this record.
                    if (sLine == "[END]")
                    {
                        Protokoll.LogEintrag("Unterkonto.Deserialize", "Unterkontodaten gelesen", Schweregrad.Protokoll);
                        return item;
                    }

                    continue;
                }

                var propbez = part[0];
                var propvalue = part[1];
                AnalyseProperties(propbez, propvalue, item);
            }

            // Reaching end of stream without [END] still returns the partly filled item, so
            // callers cannot tell a truncated section from a complete one.
            return item;
        }



        private static void AnalyseProperties(string propBez, string propValue, Unterkonto item)
        {
            // Empty names or values leave the property unset (null for Art and UkNr) rather than
            // overwriting it.
            if (string.IsNullOrEmpty(propBez) || string.IsNullOrEmpty(propValue))
            {
                return;
            }
            // Property names match case-insensitively; unknown names are ignored and a repeated
            // name overwrites the earlier value.
            switch (propBez.ToLower())
            {
                case "psbezeichnung":
                    item.Bezeichnung = propValue;
                    return;
                case "plart":
                    item.Art = propValue.ToInt();
                    return;
                case "pluknr":
                    item.UkNr = propValue.ToInt();
                    return;
                default:
                    return;
            }
        }
    }
}
