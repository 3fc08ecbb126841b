/*
 * Writes a sample accounting export to a temporary file and parses it with MtaReader.Create,
 * checking the key=value header, the tree of bracketed sections closed by [END], and the
 * conversion of numbers, dates, codes and texts. The sample is a format string whose {0} fills the
 * client number in the [Mandant] section.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Common.Business.Rechnungswesen.Convert.MtaToCsv.Reader;
using Xunit;

namespace Dorrinex.Tests
{
    public class MtaReaderTests
    {
        /// <summary>
        /// Values use a decimal comma (119,50 becomes 119.5) and day.month.year dates. The test
        /// expects psText "Rechnung=Nr 7" to yield "Rechnung", and expects the unparseable
        /// pcVerzugszins value "x" to come back as null.
        /// </summary>
        private const string Mta = @"ExportedSystem=FiBu
LangVer=3.1
WorkstationID=12
CodePage=1252
Created=01.03.2026 10:15:00
<Block Mandantenexport>
[Mandant]
plManNr={0}
pbDevisenBuchhaltung=False
pbyZustand=2
[FibBuchung]
pdtBuchzeitraum=01.01.2026
pbyMonat=1
[Buchungssatz]
[Grundangaben]
plNr=1
pcBetrag=119,50
plSkNr_Soll=1200
plSkNr_Haben=8400
pdtDatum_Beleg=15.01.2026
psText=Rechnung=Nr 7
pbyStorno=2
[END]
[Belege]
plAnzDok=1
[Beleg]
plId=501
psArchivNummer=A-501
[END]
[Beleglink]
psPath=\\server\belege\501.pdf
[END]
[END]
[OffenerPosten]
pdtFaelligkeit=14.02.2026
pcSktoProz1=2,5
[Mahndaten]
pbyMahnstufe=1
pcVerzugszins=x
[END]
[END]
[END]
[Buchungssatz]
[Grundangaben]
plNr=2
pcBetrag=-20
[END]
[Belege]
[Beleg]
plId=502
[END]
[END]
[END]
[END]
[Stammkonten]
psWjBeginn=1
[Stammkonto]
plNr=1200
psBezeichnung=Bank
[END]
[Stammkonto]
plNr=8400
psBezeichnung=Erloese 19 % USt
[END]
[Unterkonto]
plUkNr=10000
psBezeichnung=Mueller GmbH
[END]
[END]
[END]
[END]
";

        /// <summary>
        /// Each call uses a new file name in the temp directory; the caller deletes the file.
        /// </summary>
        private static string WriteMta(string mandantNr)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mta");
            File.WriteAllText(path, string.Format(Mta, mandantNr), Encoding.Default);
            return path;
        }

        [Fact]
        public void CreateReadsTheWholeExportIntoTheHeaderTree()
        {
            var path = WriteMta("0");
            // The file carries client number 0, and the result holds the argument 4711 instead.
            var header = MtaReader.Create(path, 4711);
            File.Delete(path);

            Assert.Equal("FiBu 3.1 12 1252", string.Join(" ", header.Herkunftsystem, header.LangVer, header.WorkstationId, header.CodePage));
            Assert.Equal(new DateTime(2026, 3, 1, 10, 15, 0), header.Created);
            Assert.Equal("<Block Mandantenexport>", header.Block);
            var mandant = header.Mandant;
            Assert.Equal(4711, mandant.MandantenNr);
            // pbyZustand=2 in the sample is expected to read as "endgültig".
            Assert.Equal("endgültig", mandant.ZustandBez);
            Assert.False(mandant.DevisenBuchhaltung);

            var fib = mandant.FibBuchungListe.Single();
            Assert.Equal(new DateTime(2026, 1, 1), fib.Buchzeitraum);
            Assert.Equal(2, fib.BuchungssatzListe.Count);
            var erster = fib.BuchungssatzListe[0];
            Assert.Equal(119.5m, erster.Grundangaben.Betrag);
            Assert.Equal(new DateTime(2026, 1, 15), erster.Grundangaben.DatumBeleg);
            Assert.Equal("Rechnung", erster.Grundangaben.Text);
            Assert.Equal("Stornobuchung", erster.Grundangaben.BerichtigungsschlBez);
            Assert.Equal("A-501", erster.Belege.BelegListe.Single().ArchivNummer);
            Assert.Equal(@"\\server\belege\501.pdf", erster.Belege.BelegLinkListe.Single().Path);
            Assert.Equal(new DateTime(2026, 2, 14), erster.OffenerPosten.Faelligkeit);
            Assert.Equal(2.5m, erster.OffenerPosten.SktoProz1);
            Assert.Null(erster.OffenerPosten.MahndatenListe.Single().Verzugszins);
            Assert.Equal(-20m, fib.BuchungssatzListe[1].Grundangaben.Betrag);
            Assert.Equal(502, fib.BuchungssatzListe[1].Belege.BelegListe.Single().BelegId);
            // The second posting has no [OffenerPosten] section, so that property stays null.
            Assert.Null(fib.BuchungssatzListe[1].OffenerPosten);

            // Accounts keep file order; the [Unterkonto] entry goes to a separate list.
            Assert.Equal(new[] { "1200 Bank", "8400 Erloese 19 % USt" }, mandant.Stammkonten.KontoListe.Select(k => k.KontoNr + " " + k.Bezeichnung));
            Assert.Equal("Mueller GmbH", mandant.Stammkonten.UnterkontoListe.Single().Bezeichnung);
        }

        [Fact]
        public void ClientNumberOfTheFileWinsAndBadNamesThrow()
        {
            var path = WriteMta("815");
            // A non-zero client number in the file, 815, wins over the argument 4711.
            Assert.Equal(815, MtaReader.Create(path, 4711).Mandant.MandantenNr);
            File.Delete(path);
            // An empty path throws ArgumentException, and the already deleted file throws
            // FileNotFoundException.
            Assert.Throws<ArgumentException>(() => MtaReader.Create("", 1));
            Assert.Throws<FileNotFoundException>(() => MtaReader.Create(path, 1));
        }
    }
}
