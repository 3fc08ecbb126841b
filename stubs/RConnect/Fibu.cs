// Stand-in for the Fibu part of the product's data library (RConnect.Definitions.Fibu): financial
// years, BWA info and the action journal of a client, kept under the client's <fibu> element of
// the stand-in's XML data file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace RConnect.Definitions
{
    public enum ProjektSachgebiet
    {
        Finanzbuchhaltung,
        Finanzreports,
        ALLGEMEIN,
        STEUERN_PRIVATE_STEUERERKLAERUNG,
        STEUERN_UNTERNEHMENS_STEUERERKLAERUNG,
        STEUERN_UMSATZSTEUER_JAHRESERKLAERUNG,
        STEUERN_KOERPERSCHAFTSTEUER,
        STEUERN_JAHRESGEWINN,
        STEUERN_JAHRESGEWINN_ERHOEHUNG,
        VERMOEGEN_GRUNDBESITZBEWERTUNG,

        ProjektSach_Allgemein = ALLGEMEIN,
        Veranlagung = STEUERN_PRIVATE_STEUERERKLAERUNG,
        Pruefung = STEUERN_UNTERNEHMENS_STEUERERKLAERUNG,
    }

    public interface IProject
    {
        bool IsAbstract { get; }
    }
}

namespace RConnect.Definitions.Fibu
{
    public enum WirtschaftsjahrTyp
    {
        Normal,
        Pseudo,
    }

    public enum SynchronizationTopic
    {
        FRAccounts,
    }

    public enum SynchronizationVariant
    {
        CompleteCopy,
        Changes,
    }

    public static class ActionJournalCriteria
    {
        public enum ObjectType
        {
            Konto,
            Neuanlage,
            Aenderung,
            Buchung,
        }
    }

    public interface IFibuProject : IProject, IEnumerable<IWirtschaftsjahr>
    {
        IFibuActionJournalManager GetFibuActionJournalManager();

        /// <summary>Das Wirtschaftsjahr, in dem das Datum liegt, sonst null.</summary>
        IWirtschaftsjahr GetWJ(DateTime datum);

        IWirtschaftsjahr GetLastWJ();
    }

    public interface IWirtschaftsjahr : IDisposable
    {
        DateTime Beginn { get; }

        DateTime Ende { get; }

        WirtschaftsjahrTyp Typ { get; }

        IBwaInfo LoadInfo(BwaInfoParameter parameter);
    }

    public class BwaInfoParameter
    {
        public int BwaRahmen { get; set; }

        /// <summary>Monat im Wirtschaftsjahr (1 = erster Monat); 0 = ganzes Jahr.</summary>
        public int Periode { get; set; }

        public bool MitNullwert { get; set; }
    }

    public class Auswertungsart
    {
        public Auswertungsart(string kennung)
        {
            Kennung = kennung;
        }

        public string Kennung { get; private set; }
    }

    public interface IBwaInfo : IDisposable
    {
        Auswertungsart GetAuswertungsart(string kennung);

        List<IBwaPosition> GetBwaPositionen(Auswertungsart art);
    }

    public interface IBwaPosition : IDisposable
    {
        uint Position { get; }

        string Bezeichnung { get; }

        /// <summary>0 = kumuliert bis zur Periode, 1 = Periode, 2 = kumuliert im Vorjahr.</summary>
        decimal Wert(int spalte);
    }

    public interface IFibuActionJournalManager : IDisposable
    {
        bool IsLockedForSynchronization(SynchronizationTopic topic);

        /// <summary>0, wenn die Sperre gesetzt wurde; 1, wenn schon gesperrt war.</summary>
        int LockForSynchronization(SynchronizationTopic topic);

        void UnlockForSynchronization(SynchronizationTopic topic);

        int BeginFinalizeSynchronization();

        int SetSyncStatus(SynchronizationTopic topic, SynchronizationVariant variant, ActionJournalCriteria.ObjectType objectType, DateTime von, DateTime bis, DateTime syncZeit, int syncNanos);

        int DeleteSynchronizedActionJournalEntries(SynchronizationTopic topic, ActionJournalCriteria.ObjectType objectType);

        void CommitFinalizeSynchronization();

        void AbortFinalizeSynchronization();
    }

    /// <summary>
    /// Die Buchhaltung eines Mandanten über seinem &lt;fibu&gt;-Element: &lt;wj beginn ende typ/&gt;,
    /// &lt;konto nr bezeichnung/&gt;, &lt;kostenstelle nr bezeichnung/&gt;, &lt;buchung id datum
    /// konto gegenkonto betrag text beleg kost op/&gt;, &lt;bwa rahmen&gt;&lt;position nr
    /// bezeichnung konten="von-bis;..." art/&gt;&lt;/bwa&gt;, &lt;journal&gt;&lt;eintrag typ objekt
    /// datum/&gt;&lt;/journal&gt;. save schreibt die Datendatei zurück.
    /// </summary>
    public class FibuProject : IFibuProject
    {
        private readonly Action _save;

        public FibuProject(XElement daten, Action save)
        {
            Daten = daten;
            _save = save;
        }

        public XElement Daten { get; private set; }

        public bool IsAbstract
        {
            get { return (bool?)Daten.Attribute("abstrakt") ?? false; }
        }

        /// <summary>Saldo (Soll positiv) eines Kontos über die Buchungen im Zeitraum.</summary>
        public decimal Saldo(Func<uint, bool> konto, DateTime von, DateTime bis)
        {
            decimal saldo = 0;
            foreach (XElement b in Daten.Elements("buchung"))
            {
                DateTime datum = (DateTime)b.Attribute("datum");
                if (datum >= von && datum <= bis)
                {
                    if (konto((uint)b.Attribute("konto"))) saldo += (decimal)b.Attribute("betrag");
                    if (konto((uint)b.Attribute("gegenkonto"))) saldo -= (decimal)b.Attribute("betrag");
                }
            }
            return saldo;
        }

        public void Save()
        {
            _save();
        }

        public IFibuActionJournalManager GetFibuActionJournalManager()
        {
            return new FibuActionJournalManager(this);
        }

        public IWirtschaftsjahr GetWJ(DateTime datum)
        {
            return this.FirstOrDefault(wj => wj.Beginn <= datum.Date && datum.Date <= wj.Ende);
        }

        public IWirtschaftsjahr GetLastWJ()
        {
            return this.OrderBy(wj => wj.Beginn).LastOrDefault();
        }

        public IEnumerator<IWirtschaftsjahr> GetEnumerator()
        {
            return Daten.Elements("wj").Select(e => (IWirtschaftsjahr)new Wirtschaftsjahr(this, e)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    internal class Wirtschaftsjahr : IWirtschaftsjahr
    {
        private readonly FibuProject _projekt;

        internal Wirtschaftsjahr(FibuProject projekt, XElement e)
        {
            _projekt = projekt;
            Beginn = (DateTime)e.Attribute("beginn");
            Ende = (DateTime)e.Attribute("ende");
            Typ = (string)e.Attribute("typ") == "Pseudo" ? WirtschaftsjahrTyp.Pseudo : WirtschaftsjahrTyp.Normal;
        }

        public DateTime Beginn { get; private set; }

        public DateTime Ende { get; private set; }

        public WirtschaftsjahrTyp Typ { get; private set; }

        /// <summary>Null, wenn der Mandant den BWA-Rahmen nicht hat.</summary>
        public IBwaInfo LoadInfo(BwaInfoParameter parameter)
        {
            XElement rahmen = _projekt.Daten.Elements("bwa").FirstOrDefault(b => (int)b.Attribute("rahmen") == parameter.BwaRahmen);
            if (rahmen == null)
            {
                return null;
            }
            DateTime periodeEnde = parameter.Periode > 0 ? Beginn.AddMonths(parameter.Periode).AddDays(-1) : Ende;
            return new BwaInfo(_projekt, rahmen, Beginn, periodeEnde, parameter.MitNullwert);
        }

        public void Dispose()
        {
        }
    }

    internal class BwaInfo : IBwaInfo
    {
        private readonly List<IBwaPosition> _positionen = new List<IBwaPosition>();

        internal BwaInfo(FibuProject projekt, XElement rahmen, DateTime beginn, DateTime periodeEnde, bool mitNullwert)
        {
            DateTime periodeBeginn = new DateTime(periodeEnde.Year, periodeEnde.Month, 1);
            foreach (XElement p in rahmen.Elements("position"))
            {
                // "4000-4999;8000-8999": die Konten der Zeile.
                var bereiche = ((string)p.Attribute("konten") ?? "").Split(';').Where(s => s.Length > 0)
                    .Select(s => s.Split('-')).Select(s => new { Von = uint.Parse(s[0]), Bis = uint.Parse(s[s.Length - 1]) }).ToList();
                Func<uint, bool> konto = nr => bereiche.Any(b => b.Von <= nr && nr <= b.Bis);
                var werte = new[]
                {
                    projekt.Saldo(konto, beginn, periodeEnde),
                    projekt.Saldo(konto, periodeBeginn, periodeEnde),
                    projekt.Saldo(konto, beginn.AddYears(-1), periodeEnde.AddYears(-1)),
                };
                if (mitNullwert || werte.Any(w => w != 0))
                {
                    _positionen.Add(new BwaPosition((uint)p.Attribute("nr"), (string)p.Attribute("bezeichnung"), (string)p.Attribute("art") ?? "2", werte));
                }
            }
        }

        public Auswertungsart GetAuswertungsart(string kennung)
        {
            return _positionen.Cast<BwaPosition>().Any(p => p.Art == kennung) ? new Auswertungsart(kennung) : null;
        }

        public List<IBwaPosition> GetBwaPositionen(Auswertungsart art)
        {
            return _positionen.Where(p => ((BwaPosition)p).Art == art.Kennung).ToList();
        }

        public void Dispose()
        {
        }
    }

    internal class BwaPosition : IBwaPosition
    {
        private readonly decimal[] _werte;

        internal BwaPosition(uint position, string bezeichnung, string art, decimal[] werte)
        {
            Position = position;
            Bezeichnung = bezeichnung;
            Art = art;
            _werte = werte;
        }

        public uint Position { get; private set; }

        public string Bezeichnung { get; private set; }

        internal string Art { get; private set; }

        public decimal Wert(int spalte)
        {
            return _werte[spalte];
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Sperren stehen als &lt;sperre thema/&gt; in den Daten, der Abgleich markiert Journaleinträge
    /// mit sync und löscht sie; Commit schreibt die Daten mit dem Zeitpunkt des letzten Abgleichs
    /// (journal/@letzterAbgleich) zurück, Abort stellt den Stand vor Begin wieder her.
    /// </summary>
    internal class FibuActionJournalManager : IFibuActionJournalManager
    {
        private readonly FibuProject _projekt;
        private XElement _vorher;

        internal FibuActionJournalManager(FibuProject projekt)
        {
            _projekt = projekt;
        }

        private XElement Journal
        {
            get
            {
                XElement journal = _projekt.Daten.Element("journal");
                if (journal == null)
                {
                    journal = new XElement("journal");
                    _projekt.Daten.Add(journal);
                }
                return journal;
            }
        }

        private XElement Sperre(SynchronizationTopic topic)
        {
            return _projekt.Daten.Elements("sperre").FirstOrDefault(s => (string)s.Attribute("thema") == topic.ToString());
        }

        public bool IsLockedForSynchronization(SynchronizationTopic topic)
        {
            return Sperre(topic) != null;
        }

        public int LockForSynchronization(SynchronizationTopic topic)
        {
            if (IsLockedForSynchronization(topic))
            {
                return 1;
            }
            _projekt.Daten.Add(new XElement("sperre", new XAttribute("thema", topic)));
            _projekt.Save();
            return 0;
        }

        public void UnlockForSynchronization(SynchronizationTopic topic)
        {
            XElement sperre = Sperre(topic);
            if (sperre != null)
            {
                sperre.Remove();
                _projekt.Save();
            }
        }

        public int BeginFinalizeSynchronization()
        {
            _vorher = new XElement(Journal);
            return 0;
        }

        public int SetSyncStatus(SynchronizationTopic topic, SynchronizationVariant variant, ActionJournalCriteria.ObjectType objectType, DateTime von, DateTime bis, DateTime syncZeit, int syncNanos)
        {
            foreach (XElement eintrag in Journal.Elements("eintrag").Where(e => (string)e.Attribute("typ") == objectType.ToString()))
            {
                DateTime datum = (DateTime)eintrag.Attribute("datum");
                // Eine Komplettkopie gleicht alle Einträge ab, sonst die des Zeitraums.
                if (variant == SynchronizationVariant.CompleteCopy || (datum >= von && datum <= bis))
                {
                    eintrag.SetAttributeValue("sync", syncZeit);
                }
            }
            return 0;
        }

        public int DeleteSynchronizedActionJournalEntries(SynchronizationTopic topic, ActionJournalCriteria.ObjectType objectType)
        {
            Journal.Elements("eintrag").Where(e => (string)e.Attribute("typ") == objectType.ToString() && e.Attribute("sync") != null).Remove();
            return 0;
        }

        public void CommitFinalizeSynchronization()
        {
            Journal.SetAttributeValue("letzterAbgleich", DateTime.Now);
            _vorher = null;
            _projekt.Save();
        }

        public void AbortFinalizeSynchronization()
        {
            if (_vorher != null)
            {
                Journal.ReplaceWith(_vorher);
                _vorher = null;
            }
        }

        public void Dispose()
        {
        }
    }
}
