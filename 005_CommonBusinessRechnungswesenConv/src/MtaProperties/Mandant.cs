using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv.MtaProperties
{
    /// <summary>
    /// Class Mandant.
    /// </summary>
    internal class Mandant
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="Mandant"/> class.
        /// </summary>
        public Mandant()
        {
            FibBuchungListe = new List<FibBuchung>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the default waehrung.
        /// </summary>
        /// <value>The default waehrung.</value>
        public int? DefaultWaehrung { get; set; }

        /// <summary>
        /// Gets or sets the mandanten nr.
        /// </summary>
        /// <value>The mandanten nr.</value>
        [Description("plManNr")]
        public int? MandantenNr { get; set; }

        /// <summary>
        /// Gets or sets the kontenrahmen fremd.
        /// </summary>
        /// <value>The kontenrahmen fremd.</value>
        public string KontenrahmenFremd { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is buchungskreis.
        /// </summary>
        /// <value><c>true</c> if this instance is buchungskreis; otherwise, <c>false</c>.</value>
        public bool? Buchungskreis { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [mit fremd konten].
        /// </summary>
        /// <value><c>null</c> if [mit fremd konten] contains no value, <c>true</c> if [mit fremd konten]; otherwise, <c>false</c>.</value>
        public bool? MitFremdKonten { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is devisen buchhaltung.
        /// </summary>
        /// <value><c>true</c> if this instance is devisen buchhaltung; otherwise, <c>false</c>.</value>
        public bool? DevisenBuchhaltung { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is archiv buch.
        /// </summary>
        /// <value><c>true</c> if this instance is archiv buch; otherwise, <c>false</c>.</value>
        public bool? ArchivBuch { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is import beleg links.
        /// </summary>
        /// <value><c>true</c> if this instance is import beleg links; otherwise, <c>false</c>.</value>
        public bool? ImportBelegLinks { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is beleg link check path.
        /// </summary>
        /// <value><c>true</c> if this instance is beleg link check path; otherwise, <c>false</c>.</value>
        public bool? BelegLinkCheckPath { get; set; }

        /// <summary>
        /// Gets or sets the zustand.
        /// </summary>
        /// <value>The zustand.</value>
        public int? Zustand { get; set; }

        /// <summary>
        /// Gets the zustand bez.
        /// </summary>
        /// <value>The zustand bez.</value>
        public string ZustandBez {
            get {
                // A missing Zustand counts as 1, so only the value 2 gives "endgültig"; null, 1 or
                // any other number gives "vorläufig".
                var value = Zustand.GetValueOrDefault(1);
                return value == 2 ? "endgültig" : "vorläufig";
            }
        }

        /// <summary>
        /// Gets or sets the fib buchung liste.
        /// </summary>
        /// <value>The fib buchung liste.</value>
        public List<FibBuchung> FibBuchungListe { get; set; }

        /// <summary>
        /// Gets or sets the stammkonten.
        /// </summary>
        /// <value>The stammkonten.</value>
        public Stammkonten Stammkonten { get; set; }
        #endregion

        /// <summary>
        /// Deserializes the specified aktSr.
        /// </summary>
        /// <param name="aktSr">The aktSr.</param>
        /// <returns>Mandant.</returns>
        public static Mandant Deserialize(StreamReader aktSr)
        {
            // A null reader yields null instead of an empty Mandant.
            if (aktSr == null) { return null; }

            var result = new Mandant();
            // This reader spans the whole client section, delegating nested [FibBuchung] and
            // [Stammkonten] blocks which each consume their own [END].
            while (!aktSr.EndOfStream)
            {
                var mtaZeile = aktSr.ReadLine();
                if (mtaZeile != null)
                {
                    var line = mtaZeile.Trim();
                    var tokens = line.Split('=');
                    if (tokens.Length < 2)
                    {
                        if (line == "[FibBuchung]")
                        {
                            // The result is dereferenced for the log message immediately, so
                            // FibBuchung.Deserialize must not return null here; the reader is
                            // non-null at this point.
                            var fibb = FibBuchung.Deserialize(aktSr);
                            // The log reads Buchzeitraum before the entry is added, so that value
                            // is fixed once the sub-reader returns.
                            Protokoll.LogEintrag("Mandant.Deserialize", $" FibBuchung mit Buchungszeitraum {fibb.Buchzeitraum} gelesen", Schweregrad.Protokoll);
                            result.FibBuchungListe.Add(fibb);
                        }

                        // Only one Stammkonten block is kept; a second one replaces the first.
                        if (line == "[Stammkonten]")
                        {
                            Protokoll.LogEintrag("Mandant.Deserialize", $" Eintrag Stammkonten gefunden", Schweregrad.Protokoll);
                            // The two log entries bracket the nested read, so a missing second
                            // entry shows it did not finish.
                            result.Stammkonten = Stammkonten.Deserialize(aktSr);
                            Protokoll.LogEintrag("Mandant.Deserialize", $" Eintrag Stammkonten gelesen",Schweregrad.Protokoll);
                        }

                        // Header checks are independent ifs; since each compares the whole trimmed
                        // line, only one can match.
                        if (line == "[END]")
                        {
                            Protokoll.LogEintrag("Mandant.Deserialize", $"Mandant gelesen", Schweregrad.Protokoll);
                            return result;
                        }
                    }
                    else
                    {
                        // A value containing '=' is cut at its second '='; the rest of the line is
                        // lost.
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
        private static void AnalyseProperties(string propBez, string propValue, Mandant item)
        {
            // Empty values are skipped, keeping any value set earlier for the same key.
            if (string.IsNullOrEmpty(propBez) || string.IsNullOrEmpty(propValue)) { return; }
            var aktProp = propBez.ToLower();
            switch (aktProp)
            {
                // Key names are lowered before matching, so the file may use any casing.
                case "pbydefaultwaehrung" : item.DefaultWaehrung    = propValue.ToInt();  break;
                case "plmannr"            : item.MandantenNr        = propValue.ToInt();  break;
                // The pskontenrahmen key fills the KontenrahmenFremd property; the names differ.
                case "pskontenrahmen"     : item.KontenrahmenFremd  = propValue;          break;
                // Flag values are parsed by ToBool; what text counts as true is decided in that
                // extension.
                case "pbbuchungskreis"    : item.Buchungskreis      = propValue.ToBool(); break;
                case "pbmitfremdkonten"   : item.MitFremdKonten     = propValue.ToBool(); break;
                case "pbdevisenbuchhaltung": item.DevisenBuchhaltung = propValue.ToBool(); break;
                case "pbarchivbuch"       : item.ArchivBuch         = propValue.ToBool(); break;
                case "pbimportbeleglinks" : item.ImportBelegLinks   = propValue.ToBool(); break;
                case "pbbeleglinkcheckpath": item.BelegLinkCheckPath = propValue.ToBool(); break;
                case "pbyzustand"         : item.Zustand            = propValue.ToInt();  break;
            }
        }
    }
}
