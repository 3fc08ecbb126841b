/*
 * Reads one Belege section from the caller's StreamReader: key=value lines set three counters,
 * while the headers "[Beleglink]" and "[Beleg]" hand the same reader to Beleglink.Deserialize and
 * Beleg.Deserialize. Each child reads up to and including its own "[END]", so when control returns
 * here the next line read belongs to the Belege section again. The "[END]" seen here is therefore
 * this section's own. Children are appended in the order their headers appear.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv.MtaProperties
{
    public class Belege
    {
        /// <summary>
        /// Anzahl
        /// </summary>
        public int? AnzDok { get; set; }

        /// <summary>
        /// Anzahl
        /// </summary>
        public int? AnzArchiv { get; set; }

        /// <summary>
        /// Dokumentationsart
        /// </summary>
        public int? DokVerweisArt { get; set; }

        public List<Beleglink> BelegLinkListe { get; set; }

        public List<Beleg> BelegListe { get; set; }

        /// <summary>
        /// Both lists start empty so Deserialize can add to them directly, and a section without
        /// links or documents yields empty lists rather than null.
        /// </summary>
        public Belege()
        {
            BelegLinkListe = new List<Beleglink>();
            BelegListe = new List<Beleg>();
        }

        public static Belege Deserialize(StreamReader aktSr)
        {
            // Validierung der Parameter
            if (aktSr == null)
            {
                return null;
            }

            var result = new Belege();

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
                    if (currLine == "[Beleglink]")
                    {
                        // The reader is not null here, so the child returns an object. It is
                        // partly filled if the stream ends first, and the outer loop then stops on
                        // EndOfStream.
                        var beleglink = Beleglink.Deserialize(aktSr);
                        result.BelegLinkListe.Add(beleglink);
                    }
                    if (currLine == "[Beleg]")
                    {
                        var beleg = Beleg.Deserialize(aktSr);
                        result.BelegListe.Add(beleg);
                    }

                    if (currLine == "[END]")
                    {
                        Protokoll.LogEintrag("Belege.Deserialize", $"Eintrag für Belege gelesen",
                            Schweregrad.Protokoll);

                        return result;
                    }
                }
                else
                {
                    AnalyseProperties(properties[0], properties[1], result);
                }
            }

            return result;
        }


        private static void AnalyseProperties(string propBez, string propValue, Belege item)
        {
            // An empty key or value leaves the counter null.
            if (string.IsNullOrEmpty(propBez) || string.IsNullOrEmpty(propValue))
            {
                return;
            }

            switch (propBez.ToLower())
            {
                case "planzdok":
                    item.AnzDok = propValue.ToInt();
                    break;
                case "planzarchiv":
                    item.AnzArchiv = propValue.ToInt();
                    break;
                case "pbydokverweisart":
                    item.DokVerweisArt = propValue.ToInt();
                    break;
            }
        }
    }
}
