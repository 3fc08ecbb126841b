// Stand-in for Common.Business.PelriRo.ExportTool, the product's export of a client's accounting
// data for the evaluation server: writes plain CSV files (';'-separated, numbers and dates in the
// current culture) computed from the client's data that the RConnect stand-in serves.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Dorrinex.Framework.Base;
using RConnect.Definitions;
using RConnect.Definitions.Fibu;

namespace Common.Business.PelriRo.ExportTool
{
  public static class ExportTool
  {
    /// <summary>
    /// Zufälliger Dateiname &lt;pattern&gt;_&lt;zufall&gt;.&lt;extension&gt; im Ordner path
    /// (leer: temporärer Ordner der Anwendung).
    /// </summary>
    public static string GetFileNameWithPatternAndExtension(string path, string pattern, string extension)
    {
      string folder = string.IsNullOrEmpty(path) ? Tools.GetTempFolder() : path;
      return Path.Combine(folder, string.Format("{0}_{1}.{2}", pattern, Guid.NewGuid().ToString("N").Substring(0, 8), extension));
    }
  }

  /// <summary>
  /// Export eines Mandanten nach der Exportbeschreibung (Einträge wie "forcedCompleteCopy",
  /// "von=01.01.2024", "bis=31.12.2024"). Ohne "forcedCompleteCopy" und nach einem früheren Abgleich
  /// werden nur die im Aktionsjournal geänderten Konten und Buchungen ausgegeben.
  /// </summary>
  public class ExportToolExport
  {
    private readonly IMandant _mandant;
    private readonly FibuProject _fibu;
    private readonly List<string> _messages = new List<string>();
    private readonly DateTime _von = DateTime.MinValue;
    private readonly DateTime _bis = DateTime.MaxValue;
    private readonly bool _completeCopy;
    private bool _zbrWritten;
    private bool _migrationWritten;

    public ExportToolExport(IMandant mandant, string[] descriptions)
    {
      _mandant = mandant;
      _fibu = mandant.GetProject(ProjektSachgebiet.Finanzbuchhaltung) as FibuProject;
      foreach (string d in descriptions)
      {
        string[] split = d.Split('=');
        DateTime datum;
        if (split.Length > 1 && DateTime.TryParse(split[1], out datum))
        {
          if (split[0].Equals("von", StringComparison.OrdinalIgnoreCase)) _von = datum;
          if (split[0].Equals("bis", StringComparison.OrdinalIgnoreCase)) _bis = datum;
        }
      }
      bool forced = descriptions.Any(d => d.Equals("forcedCompleteCopy", StringComparison.OrdinalIgnoreCase));
      _completeCopy = forced || Journal.Attribute("letzterAbgleich") == null;
      LastSyncVarianteKonto = LastSyncVarianteBuchungen = _completeCopy ? SynchronizationVariant.CompleteCopy : SynchronizationVariant.Changes;
      LastVonKontenDate = LastVonBuchungsDate = _von;
      LastBisKontenDate = LastBisBuchungsDate = _bis;
    }

    public bool LastSyncSuccessKonten { get; private set; }

    public bool LastSyncSuccessBuchungen { get; private set; }

    public SynchronizationVariant LastSyncVarianteKonto { get; private set; }

    public SynchronizationVariant LastSyncVarianteBuchungen { get; private set; }

    public DateTime LastVonKontenDate { get; private set; }

    public DateTime LastBisKontenDate { get; private set; }

    public DateTime LastVonBuchungsDate { get; private set; }

    public DateTime LastBisBuchungsDate { get; private set; }

    private XElement Daten
    {
      get { return _fibu != null ? _fibu.Daten : new XElement("fibu"); }
    }

    private XElement Journal
    {
      get { return Daten.Element("journal") ?? new XElement("journal"); }
    }

    /// <summary>Die im Journal im Zeitraum geänderten Objekte der Typen.</summary>
    private HashSet<string> Geaendert(params string[] typen)
    {
      return new HashSet<string>(Journal.Elements("eintrag")
        .Where(e => typen.Contains((string)e.Attribute("typ")) && (DateTime)e.Attribute("datum") >= _von && (DateTime)e.Attribute("datum") <= _bis)
        .Select(e => (string)e.Attribute("objekt")));
    }

    private IEnumerable<XElement> Konten(bool alle)
    {
      HashSet<string> geaendert = Geaendert("Konto", "Neuanlage", "Aenderung");
      return Daten.Elements("konto").Where(k => alle || _completeCopy || geaendert.Contains((string)k.Attribute("nr")));
    }

    private IEnumerable<XElement> Buchungen(DateTime von, DateTime bis, bool alle)
    {
      HashSet<string> geaendert = Geaendert("Buchung");
      return Daten.Elements("buchung").Where(b => (DateTime)b.Attribute("datum") >= von && (DateTime)b.Attribute("datum") <= bis
        && (alle || _completeCopy || geaendert.Contains((string)b.Attribute("id"))));
    }

    private static void Write(string fileName, string kopf, IEnumerable<object[]> zeilen)
    {
      var sb = new StringBuilder(kopf).AppendLine();
      foreach (object[] zeile in zeilen)
      {
        sb.AppendLine(string.Join(";", zeile.Select(w => w is DateTime ? ((DateTime)w).ToString("d") : Convert.ToString(w, CultureInfo.CurrentCulture))));
      }
      File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
    }

    private void WriteKonten(string fileName, DateTime bis, bool alle)
    {
      Write(fileName, "Konto;Bezeichnung;Saldo", Konten(alle).Select(k => new object[]
      {
        (uint)k.Attribute("nr"), (string)k.Attribute("bezeichnung"), _fibu.Saldo(nr => nr == (uint)k.Attribute("nr"), DateTime.MinValue, bis)
      }));
    }

    private void WriteBuchungen(string fileName, DateTime von, DateTime bis, bool alle)
    {
      Write(fileName, "Id;Datum;Konto;Gegenkonto;Betrag;Text;Beleg;Kostenstelle", Buchungen(von, bis, alle).Select(b => new object[]
      {
        (string)b.Attribute("id"), (DateTime)b.Attribute("datum"), (uint)b.Attribute("konto"), (uint)b.Attribute("gegenkonto"),
        (decimal)b.Attribute("betrag"), (string)b.Attribute("text"), (string)b.Attribute("beleg"), (string)b.Attribute("kost")
      }));
    }

    /// <summary>
    /// Prüft, ob alle Buchungen nur Konten des Kontenstamms ansprechen; jede Abweichung wird als
    /// Meldung vermerkt.
    /// </summary>
    public bool AnalyzeDataForCompleteCopy()
    {
      var konten = new HashSet<uint>(Daten.Elements("konto").Select(k => (uint)k.Attribute("nr")));
      foreach (XElement b in Daten.Elements("buchung"))
      {
        foreach (string feld in new[] { "konto", "gegenkonto" })
        {
          if (!konten.Contains((uint)b.Attribute(feld)))
          {
            _messages.Add(string.Format("Buchung {0}: Konto {1} fehlt im Kontenstamm.", (string)b.Attribute("id"), (uint)b.Attribute(feld)));
          }
        }
      }
      return _fibu != null && _messages.Count == 0;
    }

    public bool WasCompleteCopyRecognized()
    {
      return _completeCopy;
    }

    /// <summary>Geänderte Buchungen vor dem Beginn des Wirtschaftsjahres des Stichtags.</summary>
    public bool WhereChangesInPrevWjRecognized()
    {
      IWirtschaftsjahr wj = _fibu.GetWJ(_bis);
      return wj != null && Buchungen(_von, _bis, false).Any(b => (DateTime)b.Attribute("datum") < wj.Beginn);
    }

    public void WriteKontenStammdaten(string fileName)
    {
      WriteKonten(fileName, _bis, false);
      LastSyncSuccessKonten = true;
    }

    /// <summary>False (und keine Datei), wenn der Mandant keine Kostenstellen hat.</summary>
    public bool WriteKostenStellenStammdaten(string fileName)
    {
      var kost = Daten.Elements("kostenstelle").ToList();
      if (kost.Count > 0)
      {
        Write(fileName, "Kostenstelle;Bezeichnung", kost.Select(k => new object[] { (string)k.Attribute("nr"), (string)k.Attribute("bezeichnung") }));
      }
      return kost.Count > 0;
    }

    public void WriteBuchungen(string fileName)
    {
      WriteBuchungen(fileName, _von, _bis, false);
      LastSyncSuccessBuchungen = true;
    }

    /// <summary>Offene Posten: Summe je Personenkonto (ab 10000) und OP-Nummer, die nicht null ist.</summary>
    public void WriteOPDatenOffen(string fileName)
    {
      var posten = Daten.Elements("buchung").Where(b => b.Attribute("op") != null && (DateTime)b.Attribute("datum") <= _bis)
        .SelectMany(b => new[] { new { Konto = (uint)b.Attribute("konto"), Betrag = (decimal)b.Attribute("betrag"), Op = (string)b.Attribute("op") },
                                 new { Konto = (uint)b.Attribute("gegenkonto"), Betrag = -(decimal)b.Attribute("betrag"), Op = (string)b.Attribute("op") } })
        .Where(p => p.Konto >= 10000).GroupBy(p => new { p.Konto, p.Op })
        .Select(g => new object[] { g.Key.Konto, g.Key.Op, g.Sum(p => p.Betrag) }).Where(z => (decimal)z[2] != 0);
      Write(fileName, "Konto;OP;Betrag", posten);
    }

    /// <summary>
    /// Eine Zeile je Wirtschaftsjahr; ohne alleWirtschaftsjahre nur das des Stichtags (sonst das
    /// letzte).
    /// </summary>
    public void WriteFirmenDatenMandant(string fileName, bool alleWirtschaftsjahre)
    {
      var jahre = _fibu == null ? new List<IWirtschaftsjahr>() : _fibu.ToList();
      if (!alleWirtschaftsjahre && _fibu != null)
      {
        jahre = new[] { _fibu.GetWJ(_bis == DateTime.MaxValue ? DateTime.Today : _bis) ?? _fibu.GetLastWJ() }.Where(w => w != null).ToList();
      }
      Write(fileName, "Mandant;Name;Organisation;Kanzlei;WjBeginn;WjEnde", jahre.Select(w => new object[]
      {
        _mandant.MandantNr, _mandant.GetKurzbezeichnung(), _mandant.GetPortalOrganizationId(), _mandant.IsKanzlei(), w.Beginn, w.Ende
      }));
    }

    /// <summary>Summen der Kontenklassen (erste Ziffer) im Zeitraum; mitNullsummen auch leere Klassen.</summary>
    public void WriteGruppensummen(string fileName, bool mitNullsummen)
    {
      var summen = Enumerable.Range(0, 10).Select(k => new object[]
      {
        k, _fibu.Saldo(nr => nr.ToString()[0] - '0' == k && nr < 10000, _von, _bis)
      }).Where(z => mitNullsummen || (decimal)z[1] != 0);
      Write(fileName, "Kontenklasse;Summe", summen);
    }

    /// <summary>
    /// Eine Datei je Wirtschaftsjahr mit der Standard-BWA (Rahmen 10) des Auswertungskreises, für
    /// das Wirtschaftsjahr ab wjBeginn (sonst das letzte) und mit vorjahr auch für das vorherige.
    /// </summary>
    public List<string> WriteBWAs(string path, string configFileName, DateTime wjBeginn, int periode, int auswertungsKreisNr, bool vorjahr)
    {
      var files = new List<string>();
      IWirtschaftsjahr wj = _fibu.FirstOrDefault(w => w.Beginn == wjBeginn) ?? _fibu.GetLastWJ();
      var jahre = new[] { wj, vorjahr && wj != null ? _fibu.GetWJ(wj.Beginn.AddDays(-1)) : null };
      foreach (IWirtschaftsjahr jahr in jahre.Where(j => j != null))
      {
        using (IBwaInfo info = jahr.LoadInfo(new BwaInfoParameter { BwaRahmen = 10, Periode = periode, MitNullwert = true }))
        {
          if (info == null)
          {
            _messages.Add("Der BWA-Rahmen 10 fehlt.");
            break;
          }
          string file = ExportTool.GetFileNameWithPatternAndExtension(path, string.Format("bwa_{0}_{1}", auswertungsKreisNr, jahr.Beginn.Year), "csv");
          var positionen = info.GetBwaPositionen(info.GetAuswertungsart("2") ?? new Auswertungsart("2"));
          Write(file, "Zeile;Bezeichnung;Wert;Periode;Vorjahr", positionen.Select(p => new object[] { p.Position, p.Bezeichnung, p.Wert(0), p.Wert(1), p.Wert(2) }));
          files.Add(file);
        }
      }
      return files;
    }

    public bool IsExportSuccessful()
    {
      return _messages.Count == 0 && LastSyncSuccessKonten && LastSyncSuccessBuchungen;
    }

    public string GetMessages()
    {
      return string.Join("\n", _messages);
    }

    public void WriteKontenStammdatenForZBR(string fileName, DateTime von, DateTime bis)
    {
      WriteKonten(fileName, bis, true);
    }

    public void WriteBuchungenForZBR(string fileName, DateTime von, DateTime bis)
    {
      WriteBuchungen(fileName, von, bis, true);
    }

    public void WriteZBRControlFile(string fileName, DateTime von, DateTime bis, bool onBoarding)
    {
      Write(fileName, "Mandant;Von;Bis;Onboarding", new[] { new object[] { _mandant.MandantNr, von, bis, onBoarding } });
      _zbrWritten = true;
    }

    public bool IsExportSuccessfulForZBR()
    {
      return _messages.Count == 0 && _zbrWritten;
    }

    public void WriteKontenStammdatenForTwinfieldMigration(string fileName)
    {
      WriteKonten(fileName, DateTime.MaxValue, true);
    }

    public void WriteBuchungenForTwinfieldMigration(string fileName)
    {
      WriteBuchungen(fileName, DateTime.MinValue, DateTime.MaxValue, true);
    }

    public void WriteTwinfieldMigrationControlFile(string fileName)
    {
      Write(fileName, "Mandant;Konten;Buchungen", new[] { new object[] { _mandant.MandantNr, Daten.Elements("konto").Count(), Daten.Elements("buchung").Count() } });
      _migrationWritten = true;
    }

    public bool IsExportSuccessfulForTwinfieldMigration()
    {
      return _messages.Count == 0 && _migrationWritten;
    }
  }
}
