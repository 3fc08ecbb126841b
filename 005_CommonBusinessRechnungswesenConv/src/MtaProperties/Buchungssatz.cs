/*
 * Assembles one booking record from a Buchungssatz section of the caller's StreamReader by
 * recognising six sub-section headers. For each one it gives the same reader to the matching
 * type's Deserialize, which advances it past the sub-section. The record is returned when the
 * trimmed line "[END]" is read at this level. Sub-sections never seen leave their property null,
 * and a repeated header replaces the earlier object. There is no key handling at this level, so
 * key=value lines directly inside the section are dropped.
 */
using System;
using System.IO;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv.MtaProperties
{
    class Buchungssatz
    {
        /// <summary>
        /// Zusammenstellung der erforderlichen Kriterien
        /// </summary>
        public Grundangaben Grundangaben { get; set; }

        /// <summary>
        /// Zusammenstellung der erforderlichen Kriterien
        /// </summary>
        public Belege Belege { get; set; }
        
        /// <summary>
        /// Zusammenstellung der erforderlichen Kriterien
        /// </summary>
        public OffenePosten OffenerPosten { get; set; }

        /// <summary>
        /// Zusammenstellung der erforderlichen Kriterien
        /// </summary>
        public Abstimmung Abstimmung { get; set; }

        /// <summary>
        /// Zusammenstellung der erforderlichen Kriterien
        /// </summary>
        public Kostenrechnung Kostenrechnung { get; set; }

        /// <summary>
        /// Zusammenstellung der erforderlichen Kriterien
        /// </summary>
        public Notizen Notizen { get; set; }

        public static Buchungssatz Deserialize(StreamReader aktSr)
        {
            // Validierung der Parameter
            if (aktSr == null)
            {
                return null;
            }

            var result = new Buchungssatz();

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

                // Only lines without '=' are examined, and header names must match exactly,
                // including case, after trimming.
                if (properties.Length < 2)
                {
                    if (currLine == "[Grundangaben]")
                    {
                        result.Grundangaben = Grundangaben.Deserialize(aktSr);
                    }
                    if (currLine == "[Belege]")
                    {
                        result.Belege = Belege.Deserialize(aktSr);
                    }
                    if (currLine == "[Abstimmung]")
                    {
                        result.Abstimmung = Abstimmung.Deserialize(aktSr);
                    }
                    // The header is "[OffenerPosten]" while the stored type is OffenePosten, so a
                    // file must use this exact header text.
                    if (currLine == "[OffenerPosten]")
                    {
                        result.OffenerPosten = OffenePosten.Deserialize(aktSr);
                    }
                    if (currLine == "[Kostenrechnung]")
                    {
                        result.Kostenrechnung = Kostenrechnung.Deserialize(aktSr);
                    }
                    if (currLine == "[Notizen]")
                    {
                        result.Notizen = Notizen.Deserialize(aktSr);
                    }
                    // The shown sub-readers, such as Belege and Abstimmung, consume their own
                    // "[END]", so this check sees the line that closes the Buchungssatz.
                    if (currLine == "[END]")
                    {
                        Protokoll.LogEintrag("Buchungssatz.Deserialize", $"Buchungssatz gelesen",
                            Schweregrad.Protokoll);

                        return result;
                    }
                }
            }

            // Reached when the stream ends before the closing "[END]".
            return result;
        }
    }
}
