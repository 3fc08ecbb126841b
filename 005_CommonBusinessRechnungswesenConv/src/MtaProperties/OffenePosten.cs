using System.Collections.Generic;
using System.IO;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv.MtaProperties
{
    /// <summary>
    /// Class OffenePosten.
    /// </summary>
    internal class OffenePosten
    {
        #region Constructor
        /// <summary>
        /// The private constructor means instances are created only through Deserialize.
        /// </summary>
        private OffenePosten()
        {
            MahndatenListe = new List<Mahndaten>();
        }
        #endregion

        /// <summary>
        /// Gets or sets the sperr kz.
        /// </summary>
        /// <value>The sperr kz.</value>
        public int? SperrKz { get; set; }

        /// <summary>
        /// Gets or sets the gesperrt bis.
        /// </summary>
        /// <value>The gesperrt bis.</value>
        public System.DateTime? GesperrtBis { get; set; }

        /// <summary>
        /// Gets or sets the sktoproz1.
        /// </summary>
        /// <value>The sktoproz1.</value>
        public decimal? SktoProz1 { get; set; }

        /// <summary>
        /// Gets or sets the sktoproz2.
        /// </summary>
        /// <value>The sktoproz2.</value>
        public decimal? SktoProz2 { get; set; }

        /// <summary>
        /// Gets or sets the betragsktofaehig.
        /// </summary>
        /// <value>The betragsktofaehig.</value>
        public decimal? BetragSktofaehig { get; set; }

        /// <summary>
        /// Gets or sets the datum beleg op.
        /// </summary>
        /// <value>The datum beleg op.</value>
        public System.DateTime? DatumBelegOp { get; set; }

        /// <summary>
        /// Gets or sets the faelligkeit.
        /// </summary>
        /// <value>The faelligkeit.</value>
        public System.DateTime? Faelligkeit { get; set; }

        /// <summary>
        /// Gets or sets the sktodatum1.
        /// </summary>
        /// <value>The sktodatum1.</value>
        public System.DateTime? SktoDatum1 { get; set; }

        /// <summary>
        /// Gets or sets the sktodatum2.
        /// </summary>
        /// <value>The sktodatum2.</value>
        public System.DateTime? SktoDatum2 { get; set; }

        /// <summary>
        /// Gets or sets the valuta datum.
        /// </summary>
        /// <value>The valuta datum.</value>
        public System.DateTime? ValutaDatum { get; set; }

        /// <summary>
        /// Gets or sets the beleg2op.
        /// </summary>
        /// <value>The beleg2op.</value>
        public int? Beleg2Op { get; set; }

        /// <summary>
        /// Gets or sets the text op.
        /// </summary>
        /// <value>The text op.</value>
        public string TextOp { get; set; }

        /// <summary>
        /// Gets or sets the op typ.
        /// </summary>
        /// <value>The op typ.</value>
        public int? OpTyp { get; set; }

        /// <summary>
        /// Gets or sets the lastschrift.
        /// </summary>
        /// <value>The lastschrift.</value>
        public int? Lastschrift { get; set; }

        /// <summary>
        /// Gets or sets the verwendungszweck typ.
        /// </summary>
        /// <value>The verwendungszweck typ.</value>
        public int? VerwendungszweckTyp { get; set; }

        /// <summary>
        /// Gets or sets the ausgleich monat s.
        /// </summary>
        /// <value>The ausgleich monat s.</value>
        public int? AusgleichMonatS { get; set; }

        /// <summary>
        /// Gets or sets the ausgleich monat h.
        /// </summary>
        /// <value>The ausgleich monat h.</value>
        public int? AusgleichMonatH { get; set; }

        /// <summary>
        /// Gets or sets the ausgleichsjahr s.
        /// </summary>
        /// <value>The ausgleichsjahr s.</value>
        public System.DateTime? AusgleichsjahrS { get; set; }

        /// <summary>
        /// Gets or sets the ausgleichsjahr h.
        /// </summary>
        /// <value>The ausgleichsjahr h.</value>
        public System.DateTime? AusgleichsjahrH { get; set; }

        /// <summary>
        /// Gets or sets the ausgleich nr s.
        /// </summary>
        /// <value>The ausgleich nr s.</value>
        public decimal? AusgleichNrS { get; set; }

        /// <summary>
        /// Gets or sets the ausgleich nr h.
        /// </summary>
        /// <value>The ausgleich nr h.</value>
        public decimal? AusgleichNrH { get; set; }

        /// <summary>
        /// Gets or sets the mahndaten liste.
        /// </summary>
        /// <value>The mahndaten liste.</value>
        public List<Mahndaten> MahndatenListe { get; set; }

        /// <summary>
        /// Deserializes the specified aktSr.
        /// </summary>
        /// <param name="aktSr">The aktSr.</param>
        /// <returns>OffenePosten.</returns>
        public static OffenePosten Deserialize(StreamReader aktSr)
        {
            // A null reader yields null rather than an empty open item.
            if (aktSr == null) { return null; }

            var result = new OffenePosten();
            // The item ends at its own [END]; nested [Mahndaten] blocks consume their own end
            // markers first.
            while (!aktSr.EndOfStream)
            {
                var mtaZeile = aktSr.ReadLine();
                if (mtaZeile != null)
                {
                    var line = mtaZeile.Trim();
                    // A value containing '=' keeps only the part before its second '='.
                    var tokens = line.Split('=');

                    if (tokens.Length < 2)
                    {
                        if (line == "[Mahndaten]")
                        {
                            // Each [Mahndaten] block adds one entry, so several dunning records
                            // for one open item are kept in file order.
                            var mahndaten = Mahndaten.Deserialize(aktSr);
                            result.MahndatenListe.Add(mahndaten);
                        }

                        if (line == "[END]")
                        {
                            Protokoll.LogEintrag("OffenePosten.Deserialize", $"Offene Posten gelesen", Schweregrad.Protokoll);                            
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
        private static void AnalyseProperties(string propBez, string propValue, OffenePosten result)
        {
            // Empty values are skipped, and keys are compared after lowering their case.
            if (string.IsNullOrEmpty(propBez) || string.IsNullOrEmpty(propValue)) { return; }
            var aktProp = propBez.ToLower();
            switch (aktProp)
            {

                case "pbysperrkz"          : result.SperrKz              = propValue.ToInt();      break;
                case "pdtgesperrtbis"      : result.GesperrtBis          = propValue.ToDateTime(); break;
                case "pcsktoproz1"         : result.SktoProz1            = propValue.ToDecimal();  break;
                case "pcsktoproz2"         : result.SktoProz2            = propValue.ToDecimal();  break;
                // The pcsktofaehig key fills BetragSktofaehig; the names differ.
                case "pcsktofaehig"        : result.BetragSktofaehig     = propValue.ToDecimal();  break;
                case "pdtdatumbelegop"     : result.DatumBelegOp         = propValue.ToDateTime(); break;
                case "pdtfaelligkeit"      : result.Faelligkeit          = propValue.ToDateTime(); break;
                case "pdtsktodatum1"       : result.SktoDatum1           = propValue.ToDateTime(); break;
                case "pdtsktodatum2"       : result.SktoDatum2           = propValue.ToDateTime(); break;
                // The pdtvaluta key fills ValutaDatum.
                case "pdtvaluta"           : result.ValutaDatum          = propValue.ToDateTime(); break;
                case "plbeleg2op"          : result.Beleg2Op             = propValue.ToInt();      break;
                case "pstextop"            : result.TextOp               = propValue;              break;
                case "pioptyp"             : result.OpTyp                = propValue.ToInt();      break;
                case "pbylastschrift"      : result.Lastschrift          = propValue.ToInt();      break;
                case "plverwendungszwecktyp": result.VerwendungszweckTyp = propValue.ToInt();      break;
                case "pbyausgleichmonats"  : result.AusgleichMonatS      = propValue.ToInt();      break;
                case "pbyausgleichmonath"  : result.AusgleichMonatH      = propValue.ToInt();      break;
                // The settlement year is parsed as a full DateTime, while the settlement months
                // are plain integers.
                case "pdtausgleichsjahrs"  : result.AusgleichsjahrS      = propValue.ToDateTime(); break;
                case "pdtausgleichsjahrh"  : result.AusgleichsjahrH      = propValue.ToDateTime(); break;
                // Settlement numbers are read as decimals although their keys carry a different
                // prefix from the other amounts.
                case "pdausgleichnrs"      : result.AusgleichNrS         = propValue.ToDecimal();  break;
                case "pdausgleichnrh"      : result.AusgleichNrH         = propValue.ToDecimal();  break;

            }
        }

    }
}
