/*
 * Reads the header section of an MTA export into a Header, either from a file path or from an
 * already open reader. Both Deserialize overloads walk trimmed lines, pass key=value pairs to
 * AnalyseProperties and keep a line containing <Block as Block. On [Mandant] they hand the same
 * reader to Mandant.Deserialize, which reads the client section before this loop resumes. A client
 * without a number gets a fallback: the file overload takes it from the static MandantenNr, the
 * stream overload from its argument.
 */
using System;
using System.IO;
using System.Text;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv.MtaProperties
{
    /// <summary>
    ///     Element-Bez : Element :Bedeutung
    /// </summary>
    /// <example>
    ///     ExportedSystem = Herkunftsystem
    ///     LangVer = Version
    ///     WorkstationID = Rechnername
    ///     Block = Blocktext
    ///     CodePage = Codepage
    ///     Angelegt = Datum
    /// </example>
    internal class Header
    {
        public string Herkunftsystem { get; set; }

        public string LangVer { get; set; }

        public int? WorkstationId { get; set; }

        public string Comment { get; set; }

        public string CodePage { get; set; }

        public DateTime? Created { get; set; }

        /// <summary>
        /// Static, so one value is shared by every Header and every call of the file-based
        /// Deserialize; it must be set before that call to serve as the fallback client number.
        /// </summary>
        public static uint? MandantenNr { get; set; }

        public string Block { get; set; }

        public Mandant Mandant { get; set; }

        /// <summary>
        /// Returns null for a blank path or a file that does not exist. Otherwise it opens the file
        /// with Encoding.Default, whatever the CodePage key says, and the using declaration closes
        /// it on every return.
        /// </summary>
        public static Header Deserialize(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return null;
            }

            if (!File.Exists(fileName))
            {
                return null;
            }

            var result = new Header();
            using var aktSr = new StreamReader(fileName, Encoding.Default);
            while (!aktSr.EndOfStream)
            {
                var line = aktSr.ReadLine();
                if (line != null)
                {
                    var lineNeu = line.Trim();
                    var lineParts = lineNeu.Split('=');
                    if (lineParts.Length < 2)
                    {
                        if (lineNeu == "[Mandant]")
                        {
                            var mdt = MtaProperties.Mandant.Deserialize(aktSr);
                            // The fallback applies only when the client number is null; an
                            // explicit 0 is kept here, unlike in the stream overload.
                            if (!mdt.MandantenNr.HasValue)
                            {
                                int t;
                                // A null static number turns into an empty string, so the parse
                                // fails and the client number stays null; a value above
                                // int.MaxValue, such as 3000000000, also fails.
                                if (int.TryParse(MandantenNr.ToString(), out t))
                                {
                                    mdt.MandantenNr = t;
                                }
                            }

                            result.Mandant = mdt;
                        }

                        if (lineNeu == "[END]")
                        {
                            Protokoll.LogEintrag("Header", $" MTA-Datei {fileName} erfolgreich gelesen.", Schweregrad.Protokoll);
                            return result;
                        }

                        // Only a line without '=' can become Block, and a later such line
                        // overwrites an earlier one.
                        if (lineNeu.Contains("<Block"))
                        {
                            result.Block = lineNeu;
                        }
                    }
                    else
                    {
                        AnalyseProperties(lineParts[0], lineParts[1], result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The caller owns the reader, and reading starts at its current position.
        /// </summary>
        public static Header Deserialize(StreamReader mtaStreamReader, uint externeMandantenNr)
        {
            Protokoll.LogEintrag("Header", $" MTA-Datei erfolgreich gelesen.", Schweregrad.Protokoll);
            if (mtaStreamReader == null)
            {
                return null;
            }

            var result = new Header();

            while (!mtaStreamReader.EndOfStream)
            {
                var line = mtaStreamReader.ReadLine();
                if (line != null)
                {
                    var lineNeu = line.Trim();
                    var lineParts = lineNeu.Split('=');
                    if (lineParts.Length < 2)
                    {
                        if (lineNeu == "[Mandant]")
                        {
                            var mdt = MtaProperties.Mandant.Deserialize(mtaStreamReader);
                            // Here both null and 0 count as missing, so a client number of 0 is
                            // replaced by externeMandantenNr.
                            if ((mdt.MandantenNr ?? 0) == 0)
                            {
                                int t;
                                if (int.TryParse(externeMandantenNr.ToString(), out t))
                                {
                                    mdt.MandantenNr = t;
                                }
                            }

                            result.Mandant = mdt;
                        }

                        if (lineNeu == "[END]")
                        {
                            Protokoll.LogEintrag("Header", $" MTA-Datei erfolgreich gelesen.", Schweregrad.Protokoll);
                            return result;
                        }

                        if (lineNeu.Contains("<Block"))
                        {
                            result.Block = lineNeu;
                        }
                    }
                    else
                    {
                        AnalyseProperties(lineParts[0], lineParts[1], result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Skips an empty key or value and lowers the key; keys other than these six are ignored.
        /// </summary>
        private static void AnalyseProperties(string propBez, string propValue, Header header)
        {
            if (string.IsNullOrEmpty(propBez) || string.IsNullOrEmpty(propValue))
            {
                return;
            }

            var propBezLower = propBez.ToLower();
            switch (propBezLower)
            {
                case @"exportedsystem":
                    header.Herkunftsystem = propValue;
                    break;

                case "langver":
                    header.LangVer = propValue;
                    break;

                case "workstationid":
                    header.WorkstationId = propValue.ToInt();
                    break;

                case "comment":
                    header.Comment = propValue;
                    break;

                case "codepage":
                    header.CodePage = propValue;
                    break;

                case "created":
                    header.Created = propValue.ToDateTime();
                    break;
            }
        }
    }
}
