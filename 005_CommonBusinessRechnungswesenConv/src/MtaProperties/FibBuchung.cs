/*
 * Reads the top-level FibBuchung section from the caller's StreamReader. Key=value lines set the
 * booking period and flag properties, and each "[Buchungssatz]" header hands the same reader to
 * Buchungssatz.Deserialize, whose record is appended in file order. Because the nested reader
 * consumes its record's closing "[END]", the "[END]" matched here closes FibBuchung itself. If the
 * stream ends first, the partly filled object is returned.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv.MtaProperties
{
    class FibBuchung
    {
        /// <summary>
        /// The list is created here so Deserialize can append records without a null check, and a
        /// file with no records yields an empty list.
        /// </summary>
        public FibBuchung()
        {
            BuchungssatzListe = new List<Buchungssatz>();
        }

        /// <summary>
        /// All scalar properties are nullable and stay null when their key is missing or has an
        /// empty value.
        /// </summary>
        public int? Monat { get; set; }
        public DateTime? Buchzeitraum { get; set; }
        public int? StrukturForm { get; set; }
        public bool? AutoFolgebuchung { get; set; }
        public bool? FolgebuchungUSt { get; set; }
        public bool? FolgebuchungAllg { get; set; }
        public bool? AutoStammkonten { get; set; }
        public List<Buchungssatz> BuchungssatzListe { get; set; }

        /// <summary>
        /// Deserialisiert die Daten
        /// </summary>
        /// <param name="aktSr"></param>
        public static FibBuchung Deserialize(StreamReader aktSr)
        {
            // Validierung der Parameter
            if (aktSr == null)
            {
                return null;
            }

            var result = new FibBuchung();

            // Durchlaufe die Datei bis zum Abschnittsende: [END] (Stammabschnitt)
            while (!aktSr.EndOfStream)
            {
                var line = aktSr.ReadLine();
                if (line == null)
                {
                    continue;
                }

                var currLine = line.Trim();
                var properties = currLine.Split('=');

                if (properties.Length < 2)
                {
                    if (currLine == "[Buchungssatz]")
                    {
                        // The result is added even if the stream ended inside the record. In that
                        // case it is partly filled, and this loop then stops.
                        var buchungssatz = Buchungssatz.Deserialize(aktSr);
                        result.BuchungssatzListe.Add(buchungssatz);
                    }

                    if (currLine == "[END]")
                    {
                        Protokoll.LogEintrag("FibBuchung.Deserialize", $"FibBuchung gelesen",
                            Schweregrad.Protokoll);

                        return result;
                    }
                }
                else
                {
                    // Only the text between the first and second '=' is used as the value.
                    var propBez = properties[0];
                    var propValue = properties[1];
                    AnalyseProperties(propBez, propValue, result);
                }
            }

            return result;
        }


        private static void AnalyseProperties(string propBez, string propValue, FibBuchung result)
        {
            if (string.IsNullOrEmpty(propBez) || string.IsNullOrEmpty(propValue))
            {
                return;
            }

            // Keys are lowercased before matching, so "pbFolgebuchungUSt" matches the case
            // "pbfolgebuchungust". Conversion of each value is left to ToInt, ToDateTime and
            // ToBool.
            switch (propBez.ToLower())
            {
                case "pbymonat":
                    result.Monat = propValue.ToInt();
                    break;
                case "pdtbuchzeitraum":
                    result.Buchzeitraum = propValue.ToDateTime();
                    break;
                case "plstrukturform":
                    result.StrukturForm = propValue.ToInt();
                    break;
                case "pbautofolgebuchung":
                    result.AutoFolgebuchung = propValue.ToBool();
                    break;
                case "pbfolgebuchungust":
                    result.FolgebuchungUSt = propValue.ToBool();
                    break;
                case "pbfolgebuchungallg":
                    result.FolgebuchungAllg = propValue.ToBool();
                    break;
                case "pbautostammkonten":
                    result.AutoStammkonten = propValue.ToBool();
                    break;
            }
        }
    }
}
