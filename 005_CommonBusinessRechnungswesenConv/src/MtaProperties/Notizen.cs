using System.Collections.Generic;
using System.IO;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv.MtaProperties
{
    /// <summary>
    /// Class Notizen.
    /// </summary>
    internal class Notizen
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="Notizen"/> class.
        /// </summary>
        public Notizen()
        {
            // The list is created here so callers can always add to it and enumerate it, even when
            // no [Notiz] block follows.
            NotizListe = new List<Notiz>();
        }
        #endregion

        /// <summary>
        /// Gets or sets the notiz liste.
        /// </summary>
        /// <value>The notiz liste.</value>
        public List<Notiz> NotizListe { get; set; }

        /// <summary>
        /// Deserializes the specified aktSr.
        /// </summary>
        /// <param name="aktSr">The aktSr.</param>
        /// <returns>Notizen.</returns>
        public static Notizen Deserialize(StreamReader aktSr)
        {
            // A null reader yields null instead of an empty collection.
            if (aktSr == null)
            {
                return null;
            }

            var result = new Notizen();
            while (!aktSr.EndOfStream)
            {
                var mtaZeile = aktSr.ReadLine();
                if (mtaZeile != null)
                {
                    var line = mtaZeile.Trim();
                    var tokens = line.Split('=');
                    // Lines containing '=' are neither headers nor read as properties here;
                    // Notizen has no own fields, so such lines are dropped.
                    if (tokens.Length < 2)
                    {
                        if (line == "[Notiz]")
                        {
                            // The nested reader consumes up to its own [END], so the outer loop
                            // continues after that note.
                            var notiz = Notiz.Deserialize(aktSr);
                            result.NotizListe.Add(notiz);
                        }
                        // The first [END] not consumed by a nested note closes the whole
                        // collection.
                        if (line == "[END]")
                        {
                            Protokoll.LogEintrag("Notizen.Deserialize", $"Eintrag 'Notizen' gelesen", Schweregrad.Protokoll);
                            return result;
                        }
                    }
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Class Notiz.
    /// </summary>
    internal class Notiz
    {
        /// <summary>
        /// Gets or sets the notiz art.
        /// </summary>
        /// <value>The notiz art.</value>
        public string NotizArt { get; set; }

        /// <summary>
        /// Gets or sets the name of the notiz.
        /// </summary>
        /// <value>The name of the notiz.</value>
        public string NotizName { get; set; }

        /// <summary>
        /// Deserializes the specified aktSr.
        /// </summary>
        /// <param name="aktSr">The aktSr.</param>
        /// <returns>Notiz.</returns>
        public static Notiz Deserialize(StreamReader aktSr)
        {
            // A null reader yields null; Notizen adds the result unchecked.
            if (aktSr == null) { return null; }

            var result = new Notiz();
            // A note is one flat block; bracketed lines other than [END] are ignored.
            while (!aktSr.EndOfStream)
            {
                var mtaZeile = aktSr.ReadLine();
                if (mtaZeile != null)
                {
                    var line = mtaZeile.Trim();
                    // A note text containing '=' keeps only the part before its second '='; for
                    // "psnotiz=a=b" NotizName becomes "a".
                    var tokens = line.Split('=');

                    if (tokens.Length < 2)
                    {
                        if (line == "[END]")
                        {
                           Protokoll.LogEintrag("Notiz.Deserialize", $"Notiz gelesen", Schweregrad.Protokoll);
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
        /// <param name="propBez">The property bez.</param>
        /// <param name="propValue">The property value.</param>
        /// <param name="result">The result.</param>
        private static void AnalyseProperties(string propBez, string propValue, Notiz result)
        {
            // Empty values are skipped, so a blank note line leaves NotizName null.
            if (string.IsNullOrEmpty(propBez) || string.IsNullOrEmpty(propValue)) { return; }
            var aktProp = propBez.ToLower();
            switch (aktProp)
            {

                case "psnotizart" : result.NotizArt  = propValue; break;
                // The psnotiz key fills NotizName; the names differ.
                case "psnotiz"    : result.NotizName = propValue; break;

            }
        }

    }
}
