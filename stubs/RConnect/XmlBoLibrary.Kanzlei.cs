// Stand-in for the product's data library RConnect: offices, clients, employees, appeals and ELSTER
// jobs of the appeal screens (004) over the stand-in's XML data file. Under a <Datenbank>:
//   <Kanzlei Nr KanzleiId TopfId Kurzbezeichnung AktuellerStandort> with <Standort Nr Name> (each
//     with one <Kontakt>) and <Mitarbeiter Nummer Vorname Nachname Kurzbezeichnung>;
//   <Mandant Nr Id Typ Kurzbezeichnung> with <Ansprechpartner Sachgebiet Mitarbeiter>,
//     <Finanzamt Steuerart Steuernummer FinanzamtsNr FinanzamtsName> and
//     <Kontakt Typ Person Name ...> (<Adresse .../>, <Kommunikation Typ Nummer/>);
//   <Einspruch> (one attribute per field, <Begruendung>, <Verknuepfung>), <Bescheid> (a deadline
//     book entry with the notice's fields) and <ElsterAuftrag> (jobs built from an appeal).
// The ELSTER check is a plain one: it checks that the job's data carries the parts ELSTER needs.
// A cover letter (word processor) is written as a text file into the folder "Anschreiben" next
// to the data file.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using RConnect.Definitions;
using RConnect.Definitions.Enums;
using RConnect.Definitions.Kanzlei;

namespace RConnect.Xml
{
    /// <summary>
    /// Reads and writes the simple properties of an object as attributes of an element.
    /// </summary>
    internal static class XmlFelder
    {
        internal static T Lesen<T>(XElement e, T ziel)
        {
            foreach (PropertyInfo p in ziel.GetType().GetProperties().Where(p => p.CanWrite))
            {
                XAttribute a = e.Attribute(p.Name);
                Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                if (a != null && (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(DateTime) || t == typeof(Guid)))
                    p.SetValue(ziel, a.Value.Length == 0 && t != typeof(string) ? null : TypeDescriptor.GetConverter(t).ConvertFromInvariantString(a.Value));
            }
            return ziel;
        }

        internal static XElement Schreiben(string name, object quelle)
        {
            var e = new XElement(name);
            foreach (PropertyInfo p in quelle.GetType().GetProperties().Where(p => p.CanWrite))
            {
                Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                object wert = p.GetValue(quelle);
                if (wert != null && (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(DateTime) || t == typeof(Guid)))
                    e.SetAttributeValue(p.Name, TypeDescriptor.GetConverter(t).ConvertToInvariantString(wert));
            }
            return e;
        }
    }

    internal partial class XmlBoLibrary
    {
        internal XElement Db { get { return _db; } }

        public IKanzlei GetKanzlei(uint kanzleiNr)
        {
            return GetKanzleiListe().FirstOrDefault(k => (SourceType == Implementierung.Hybrid ? k.Nr : k.KanzleiId) == kanzleiNr);
        }

        public List<IKanzlei> GetKanzleiListe()
        {
            return _db.Elements("Kanzlei").Select(k => (IKanzlei)new XmlKanzlei(this, k)).ToList();
        }

        public IMandant GetMandantById(int mandantId)
        {
            var element = _db.Elements("Mandant").FirstOrDefault(m => (int?)m.Attribute("Id") == mandantId);
            return element == null ? null : new XmlMandant(this, element, false);
        }

        public Mitarbeiter GetMitarbeiter(uint kanzleiNr, uint mitarbeiterNr)
        {
            var kanzlei = GetKanzlei(kanzleiNr) as XmlKanzlei;
            var element = kanzlei == null ? null : kanzlei.Element.Elements("Mitarbeiter").FirstOrDefault(m => (uint)m.Attribute("Nummer") == mitarbeiterNr);
            return element == null ? null : XmlFelder.Lesen(element, new Mitarbeiter());
        }

        internal string DataFilePath { get { return _dataFile; } }
    }

    internal partial class XmlMandant : IMandantenInterface
    {
        public int MandantId { get { return (int?)_element.Attribute("Id") ?? 0; } }

        public IMandantenInterface GetMandantenInterface(object kontext)
        {
            return _element.Attribute("Typ") == null ? null : this;
        }

        public int GetAnsprechpartnerIds(ProjektSachgebiet sachgebiet, ref ulong sachgebiete, ref long ansprechpartnerId)
        {
            var ap = _element.Elements("Ansprechpartner").FirstOrDefault(a => (string)a.Attribute("Sachgebiet") == sachgebiet.ToString());
            if (ap == null)
                return -1;
            ansprechpartnerId = (long)ap.Attribute("Mitarbeiter");
            return 0;
        }

        public MandantenType MandantTyp
        {
            get { return (MandantenType)Enum.Parse(typeof(MandantenType), (string)_element.Attribute("Typ")); }
        }

        public List<SteuernummerFinanzamt> SteuernummerFinanzamtListe
        {
            get { return _element.Elements("Finanzamt").Select(f => XmlFelder.Lesen(f, new SteuernummerFinanzamt())).ToList(); }
        }

        public IKontakt GetKontaktInterface(KontaktType typ)
        {
            var k = _element.Elements("Kontakt").FirstOrDefault(e => (string)e.Attribute("Typ") == typ.ToString());
            return k == null ? null : new XmlKontakt(k);
        }
    }

    internal class XmlKontakt : IKontakt
    {
        private readonly XElement _element;

        internal XmlKontakt(XElement element)
        {
            _element = element;
        }

        public bool IsPerson { get { return (bool?)_element.Attribute("Person") ?? false; } }
        public bool IsFirma { get { return !IsPerson; } }
        public string Name { get { return (string)_element.Attribute("Name"); } }
        public PersonDaten PersonDaten { get { return XmlFelder.Lesen(_element, new PersonDaten()); } }
        public FirmenDaten FirmenDaten { get { return XmlFelder.Lesen(_element, new FirmenDaten()); } }
        public List<Adresse> Adresse { get { return _element.Elements("Adresse").Select(a => XmlFelder.Lesen(a, new Adresse())).ToList(); } }
        public List<Kommunikation> Kommunikation { get { return _element.Elements("Kommunikation").Select(a => XmlFelder.Lesen(a, new Kommunikation())).ToList(); } }
    }

    internal class XmlKanzlei : IKanzlei2
    {
        private readonly XmlBoLibrary _library;

        internal XmlKanzlei(XmlBoLibrary library, XElement element)
        {
            _library = library;
            Element = element;
        }

        internal XElement Element { get; private set; }

        public uint Nr { get { return (uint)Element.Attribute("Nr"); } }
        public uint? KanzleiId { get { return (uint?)Element.Attribute("KanzleiId") ?? Nr; } }
        public string KanzleiName { get { return (string)Element.Attribute("Kurzbezeichnung"); } }
        public uint KanzleiTopfId { get { return (uint?)Element.Attribute("TopfId") ?? Nr; } }
        public uint AktuelleStandortNummer { get { return (uint?)Element.Attribute("AktuellerStandort") ?? 0; } }

        public IEnumerable<Tuple<string, uint>> GetStandortListe()
        {
            return Element.Elements("Standort").Select(s => Tuple.Create((string)s.Attribute("Name"), (uint)s.Attribute("Nr")));
        }

        private XElement Standort(uint standortNr)
        {
            return Element.Elements("Standort").FirstOrDefault(s => (uint)s.Attribute("Nr") == standortNr);
        }

        public IKontakt GetStandortDaten(uint standortNr)
        {
            var kontakt = Standort(standortNr)?.Element("Kontakt");
            return kontakt == null ? null : new XmlKontakt(kontakt);
        }

        public Adresse GetAdresse(uint standortNr)
        {
            var kontakt = GetStandortDaten(standortNr);
            return kontakt == null ? null : kontakt.Adresse.FirstOrDefault();
        }

        public IeEinspruchContainer GetEinspruchsContainer()
        {
            return new XmlEinspruchContainer(_library, this);
        }
    }

    internal class Zustaendigkeit : IZustaendigkeit
    {
        public int KanzleiNr { get; set; }
        public int MitarbeiterNr { get; set; }

        public override string ToString()
        {
            return KanzleiNr + ":" + MitarbeiterNr;
        }
    }

    internal class Begruendung : IBegruendung
    {
        public string Schlagwort { get; set; }
        public string Text { get; set; }
        public bool AdV { get; set; }

        public override bool Equals(object obj)
        {
            var b = obj as Begruendung;
            return b != null && b.Schlagwort == Schlagwort && b.Text == Text && b.AdV == AdV;
        }

        public override int GetHashCode()
        {
            return (Schlagwort + "\n" + Text).GetHashCode() ^ AdV.GetHashCode();
        }
    }

    internal class Verknuepfung : IVerknuepfung
    {
        public string Bezeichnung { get; set; }
        public string Art { get; set; }
        public string Betreff { get; set; }

        public override bool Equals(object obj)
        {
            var v = obj as Verknuepfung;
            return v != null && v.Bezeichnung == Bezeichnung && v.Art == Art && v.Betreff == Betreff;
        }

        public override int GetHashCode()
        {
            return (Bezeichnung + "\n" + Art + "\n" + Betreff).GetHashCode();
        }
    }

    /// <summary>
    /// An appeal in memory. Dispose releases the record lock it holds. A responsibility nobody
    /// holds is an empty one (office and employee 0), never null.
    /// </summary>
    internal class XmlEinspruch : IeEinspruch
    {
        internal Action Freigeben;

        public int EinspruchsNr { get; set; }
        public int KanzleiNr { get; set; }
        public int KanzleiStandortNr { get; set; }
        public int MandantNr { get; set; }
        public int MandantId { get; set; }
        public int FristenkontrollbuchNr { get; set; }
        public DateTime Einspruchsdatum { get; set; }
        public DateTime? Bescheiddatum { get; set; }
        public DateTime? Fristende { get; set; }
        public DateTime? Stichdatum { get; set; }
        public eEinspruchType Verwaltungsakt { get; set; }
        public int Veranlagungsjahr { get; set; }
        public int? Zeitraum { get; set; }
        public eEinspruchsAktenzeichentyp Aktenzeichentyp { get; set; }
        public string Steuernummer { get; set; } = "";
        public string Finanzamt { get; set; } = "";
        public eEinspruchAussetzungstyp AussetzungVollziehung { get; set; }
        public eEinspruchsBeteiligte Einspruchsfuehrer { get; set; }
        public eEinspruchsAdressTyp EinspruchsfuehrerAdressTyp { get; set; }
        public eEinspruchsBeteiligte Emfangsbevollmaechtigter { get; set; }
        public eEinspruchsAdressTyp EmfangsbevollmaechtigterAdressTyp { get; set; }
        public IZustaendigkeit Mitarbeiter { get; set; } = new Zustaendigkeit();
        public IZustaendigkeit Hauptansprechpartner { get; set; } = new Zustaendigkeit();
        public IZustaendigkeit Partner { get; set; } = new Zustaendigkeit();
        public string Projektname { get; set; } = "";
        public string Notiz { get; set; } = "";
        public string Einspruchstatus { get; set; } = "";
        public eEinspruchMerker Einspruchstatusinfo { get; set; }
        public string TransferTicket { get; set; } = "";
        public Guid? GUIDVerarbeitung { get; set; }
        public IAuftrag Auftrag { get; set; }
        public List<IBegruendung> Begruendungen { get; set; } = new List<IBegruendung>();
        public List<IVerknuepfung> VerbundeneEintraege { get; set; } = new List<IVerknuepfung>();

        public IeEinspruch Clone()
        {
            var kopie = (XmlEinspruch)MemberwiseClone();
            kopie.Freigeben = null;
            kopie.Begruendungen = new List<IBegruendung>(Begruendungen);
            kopie.VerbundeneEintraege = new List<IVerknuepfung>(VerbundeneEintraege);
            return kopie;
        }

        public IBegruendung GetNewBegruendung(string schlagwort, string text, bool adV)
        {
            return new Begruendung { Schlagwort = schlagwort, Text = text, AdV = adV };
        }

        public IZustaendigkeit GetNewZustaendiger(int kanzleiNr, int mitarbeiterNr)
        {
            return new Zustaendigkeit { KanzleiNr = kanzleiNr, MitarbeiterNr = mitarbeiterNr };
        }

        public IVerknuepfung GetNewVerbundeneEintrag(string bezeichnung, string art, string betreff)
        {
            return new Verknuepfung { Bezeichnung = bezeichnung, Art = art, Betreff = betreff };
        }

        /// <summary>
        /// Opens the linked document (a file or an address) with the program the system assigns.
        /// </summary>
        public void OeffneVerbundenEintrag(IVerknuepfung eintrag)
        {
            Process.Start(new ProcessStartInfo(eintrag.Betreff) { UseShellExecute = true });
        }

        public void LoescheVerbundenenEintrag(IVerknuepfung eintrag)
        {
            VerbundeneEintraege.Remove(eintrag);
        }

        public void Dispose()
        {
            Freigeben?.Invoke();
            Freigeben = null;
        }

        internal static XmlEinspruch Lesen(XElement e)
        {
            var esp = XmlFelder.Lesen(e, new XmlEinspruch());
            esp.Mitarbeiter = LeseZustaendigkeit(e, "Mitarbeiter");
            esp.Hauptansprechpartner = LeseZustaendigkeit(e, "Hauptansprechpartner");
            esp.Partner = LeseZustaendigkeit(e, "Partner");
            esp.Begruendungen = e.Elements("Begruendung").Select(b => (IBegruendung)XmlFelder.Lesen(b, new Begruendung())).ToList();
            esp.VerbundeneEintraege = e.Elements("Verknuepfung").Select(v => (IVerknuepfung)XmlFelder.Lesen(v, new Verknuepfung())).ToList();
            return esp;
        }

        private static IZustaendigkeit LeseZustaendigkeit(XElement e, string name)
        {
            string wert = (string)e.Attribute(name);
            if (String.IsNullOrEmpty(wert))
                return new Zustaendigkeit();
            string[] teile = wert.Split(':');
            return new Zustaendigkeit { KanzleiNr = Int32.Parse(teile[0]), MitarbeiterNr = Int32.Parse(teile[1]) };
        }

        internal XElement Schreiben()
        {
            var e = XmlFelder.Schreiben("Einspruch", this);
            e.SetAttributeValue("Mitarbeiter", Mitarbeiter == null ? null : Mitarbeiter.KanzleiNr + ":" + Mitarbeiter.MitarbeiterNr);
            e.SetAttributeValue("Hauptansprechpartner", Hauptansprechpartner == null ? null : Hauptansprechpartner.KanzleiNr + ":" + Hauptansprechpartner.MitarbeiterNr);
            e.SetAttributeValue("Partner", Partner == null ? null : Partner.KanzleiNr + ":" + Partner.MitarbeiterNr);
            e.Add(Begruendungen.Select(b => XmlFelder.Schreiben("Begruendung", b)));
            e.Add(VerbundeneEintraege.Select(v => XmlFelder.Schreiben("Verknuepfung", v)));
            return e;
        }
    }

    /// <summary>
    /// The appeals of one office (by its TopfId). Record locks are held per data file and number
    /// while an appeal read with a lock is in use.
    /// </summary>
    internal class XmlEinspruchContainer : IeEinspruchContainer
    {
        private static readonly HashSet<string> _sperren = new HashSet<string>();
        private readonly XmlBoLibrary _library;
        private readonly XmlKanzlei _kanzlei;

        internal XmlEinspruchContainer(XmlBoLibrary library, XmlKanzlei kanzlei)
        {
            _library = library;
            _kanzlei = kanzlei;
        }

        private string Schluessel(int nr)
        {
            return _library.DataFilePath + "#" + nr;
        }

        private XElement Element(int nr)
        {
            return _library.Db.Elements("Einspruch").FirstOrDefault(e => (int)e.Attribute("EinspruchsNr") == nr);
        }

        private bool Sperren(XmlEinspruch esp)
        {
            string schluessel = Schluessel(esp.EinspruchsNr);
            lock (_sperren)
            {
                if (!_sperren.Add(schluessel))
                    return false;
            }
            esp.Freigeben = () => { lock (_sperren) _sperren.Remove(schluessel); };
            return true;
        }

        public IeEinspruch GetEinspruch(int einspruchsNr, bool sperren)
        {
            if (einspruchsNr == 0)
            {
                return new XmlEinspruch
                {
                    KanzleiNr = (int)_kanzlei.KanzleiTopfId,
                    KanzleiStandortNr = (int)_kanzlei.AktuelleStandortNummer,
                    Einspruchsdatum = DateTime.Today,
                    Einspruchsfuehrer = eEinspruchsBeteiligte.Steuerpflichtiger,
                    Einspruchstatus = "0",
                };
            }
            var e = Element(einspruchsNr);
            if (e == null)
                return null;
            var esp = XmlEinspruch.Lesen(e);
            esp.Auftrag = LeseAuftrag(esp.GUIDVerarbeitung);
            return sperren && !Sperren(esp) ? null : esp;
        }

        public IeEinspruch GetEinspruchFromBescheid(int fristenkontrollbuchNr, bool sperren)
        {
            var bescheid = _library.Db.Elements("Bescheid").FirstOrDefault(b => (int)b.Attribute("FristenkontrollbuchNr") == fristenkontrollbuchNr);
            if (bescheid == null)
                return null;
            var esp = (XmlEinspruch)GetEinspruch(0, false);
            XmlFelder.Lesen(bescheid, esp);
            esp.EinspruchsNr = 0;
            return esp;
        }

        /// <summary>
        /// The appeals of this office that match the selection: "Name=Wert" pairs separated by
        /// ';', each compared with the appeal's field of that name; an empty selection gives all.
        /// </summary>
        public void GetEinsprueche(string selektion, List<IeEinspruch> einsprueche)
        {
            var filter = (selektion ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(f => f.Split(new[] { '=' }, 2)).Where(f => f.Length == 2)
                .Select(f => new { Feld = typeof(XmlEinspruch).GetProperty(f[0].Trim()), Wert = f[1].Trim() }).ToList();
            foreach (var e in _library.Db.Elements("Einspruch").Where(e => (uint)e.Attribute("KanzleiNr") == _kanzlei.KanzleiTopfId))
            {
                var esp = XmlEinspruch.Lesen(e);
                if (filter.All(f => f.Feld != null && Equals(f.Feld.GetValue(esp), TypeDescriptor.GetConverter(Nullable.GetUnderlyingType(f.Feld.PropertyType) ?? f.Feld.PropertyType).ConvertFromInvariantString(f.Wert))))
                    einsprueche.Add(esp);
            }
        }

        /// <summary>
        /// A new appeal (status "0", not yet stored) gets the next number and the status "angelegt"; a new job is stored with it.
        /// Without sperreBehalten the record lock is released.
        /// </summary>
        public int Store(IeEinspruch einspruch, bool sperreBehalten)
        {
            var esp = (XmlEinspruch)einspruch;
            if (esp.EinspruchsNr == 0)
            {
                esp.EinspruchsNr = _library.Db.Elements("Einspruch").Select(e => (int)e.Attribute("EinspruchsNr")).DefaultIfEmpty(0).Max() + 1;
                if (String.IsNullOrEmpty(esp.Einspruchstatus) || esp.Einspruchstatus == "0")
                    esp.Einspruchstatus = ((int)eEinspruchState.EINSPRUCH_ANGELEGT).ToString();
                if (sperreBehalten)
                    Sperren(esp);
            }
            // As the database does, the appeal gets the id of the client with its number.
            using (var mandant = _library.GetMandant((uint)esp.MandantNr, false))
            {
                if (mandant != null)
                    esp.MandantId = mandant.MandantId;
            }
            if (esp.Auftrag != null)
            {
                esp.GUIDVerarbeitung = ElsterAuftrag.Ablegen(_library.Db, esp.Auftrag, esp.MandantNr, esp.GUIDVerarbeitung);
            }
            var alt = Element(esp.EinspruchsNr);
            if (alt != null)
                alt.ReplaceWith(esp.Schreiben());
            else
                _library.Db.Add(esp.Schreiben());
            _library.Speichern();
            if (!sperreBehalten)
                esp.Dispose();
            return 0;
        }

        /// <summary>
        /// Deletes an appeal that nobody holds locked, with its ELSTER job while that is not sent.
        /// </summary>
        public int Delete(int einspruchsNr)
        {
            lock (_sperren)
            {
                if (_sperren.Contains(Schluessel(einspruchsNr)))
                    return -1;
            }
            var e = Element(einspruchsNr);
            if (e == null)
                return -1;
            var auftrag = ElsterAuftrag.Element(_library.Db, (Guid?)e.Attribute("GUIDVerarbeitung"));
            if (auftrag != null && (string)auftrag.Attribute("Status") == AuftragStatus.ERFASST.ToString())
                auftrag.Remove();
            e.Remove();
            _library.Speichern();
            return 0;
        }

        public int GenerateAnschreiben(IeEinspruch einspruch, string datei)
        {
            if (String.IsNullOrEmpty(datei))
            {
                string ordner = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(_library.DataFilePath)), "Anschreiben");
                Directory.CreateDirectory(ordner);
                datei = Path.Combine(ordner, String.Format("Einspruch_{0}.txt", einspruch.EinspruchsNr));
            }
            var mandant = _library.GetMandant((uint)einspruch.MandantNr, false);
            var text = new StringBuilder();
            text.AppendLine(_kanzlei.KanzleiName);
            text.AppendLine();
            text.AppendLine("An das Finanzamt " + einspruch.Finanzamt);
            text.AppendLine();
            text.AppendLine(String.Format("Einspruch für {0}, Steuernummer {1}, Bescheid vom {2:d}", mandant == null ? einspruch.MandantNr.ToString() : mandant.GetKurzbezeichnung(), einspruch.Steuernummer, einspruch.Bescheiddatum));
            foreach (var b in einspruch.Begruendungen)
            {
                text.AppendLine();
                text.AppendLine(b.Schlagwort);
                text.AppendLine(b.Text);
            }
            File.WriteAllText(datei, text.ToString(), Encoding.UTF8);
            return 0;
        }

        private IAuftrag LeseAuftrag(Guid? guid)
        {
            var a = ElsterAuftrag.Element(_library.Db, guid);
            return a == null ? null : ElsterAuftrag.Lesen(a);
        }
    }

    internal class ElsterAuftrag : IAuftrag
    {
        public IDictionary<uint, string> DataString { get; set; } = new Dictionary<uint, string>();
        public string Auftragsname { get; set; }
        public AuftragStatus Status { get; set; }
        public DateTime AuftragDatum { get; set; }
        public IDictionary<uint, Tuple<byte[], byte[]>> VerarbAuftragData { get; set; } = new Dictionary<uint, Tuple<byte[], byte[]>>();
        internal ProjektSachgebiet Sachgebiet;
        internal int Iid;
        internal int Jahr;

        /// <summary>
        /// The appeal data of the job (raw data slot 1) as XML; null if there is none.
        /// </summary>
        internal XElement Daten()
        {
            Tuple<byte[], byte[]> roh;
            return VerarbAuftragData != null && VerarbAuftragData.TryGetValue(1u, out roh) ? XElement.Parse(Encoding.Default.GetString(roh.Item1)) : null;
        }

        internal static XElement Element(XElement db, Guid? guid)
        {
            return guid.HasValue ? db.Elements("ElsterAuftrag").FirstOrDefault(a => (Guid)a.Attribute("Guid") == guid.Value) : null;
        }

        /// <summary>
        /// Stores the job in the database under the appeal's processing GUID (a new one for a new job).
        /// </summary>
        internal static Guid Ablegen(XElement db, IAuftrag auftrag, int mandantNr, Guid? guid)
        {
            var alt = Element(db, guid);
            Guid neu = guid ?? Guid.NewGuid();
            var e = Schreiben(auftrag, neu, mandantNr);
            if (alt != null)
                alt.ReplaceWith(e);
            else
                db.Add(e);
            return neu;
        }

        private static XElement Schreiben(IAuftrag auftrag, Guid guid, int mandantNr)
        {
            var ea = auftrag as ElsterAuftrag;
            var e = new XElement("ElsterAuftrag", new XAttribute("Guid", guid), new XAttribute("Mandant", mandantNr),
                new XAttribute("Name", auftrag.Auftragsname ?? ""), new XAttribute("Status", auftrag.Status),
                new XAttribute("Datum", auftrag.AuftragDatum), new XAttribute("Sachgebiet", ea == null ? ProjektSachgebiet.ALLGEMEIN : ea.Sachgebiet),
                new XAttribute("Iid", ea == null ? 0 : ea.Iid), new XAttribute("Jahr", ea == null ? 0 : ea.Jahr));
            e.Add(auftrag.DataString.Select(d => new XElement("Feld", new XAttribute("Nr", d.Key), d.Value)));
            e.Add(auftrag.VerarbAuftragData.Select(d => new XElement("Rohdaten", new XAttribute("Nr", d.Key), Convert.ToBase64String(d.Value.Item1))));
            return e;
        }

        internal static ElsterAuftrag Lesen(XElement e)
        {
            return new ElsterAuftrag
            {
                Auftragsname = (string)e.Attribute("Name"),
                Status = (AuftragStatus)Enum.Parse(typeof(AuftragStatus), (string)e.Attribute("Status")),
                AuftragDatum = (DateTime)e.Attribute("Datum"),
                Sachgebiet = (ProjektSachgebiet)Enum.Parse(typeof(ProjektSachgebiet), (string)e.Attribute("Sachgebiet")),
                Iid = (int)e.Attribute("Iid"),
                Jahr = (int)e.Attribute("Jahr"),
                DataString = e.Elements("Feld").ToDictionary(f => (uint)f.Attribute("Nr"), f => f.Value),
                VerarbAuftragData = e.Elements("Rohdaten").ToDictionary(f => (uint)f.Attribute("Nr"), f => Tuple.Create(Convert.FromBase64String(f.Value), (byte[])null)),
            };
        }
    }
}

namespace RConnect.Definitions
{
    public partial interface IAuftragContainer
    {
        /// <summary>
        /// A new job (not yet stored) of a client and year for the project sector.
        /// </summary>
        IAuftrag AddNewAuftrag(ProjektSachgebiet sachgebiet, int iid, int mandantNr, int jahr);
    }

    public partial class PortalDaten : IAuftragValidator
    {
        public IAuftrag AddNewAuftrag(ProjektSachgebiet sachgebiet, int iid, int mandantNr, int jahr)
        {
            return new RConnect.Xml.ElsterAuftrag { Sachgebiet = sachgebiet, Iid = iid, Jahr = jahr, AuftragDatum = DateTime.Now };
        }

        /// <summary>
        /// Checks the appeal data of the job for what ELSTER needs: each party with a name and an
        /// address, a file number, the notice date and at least one reason. Each missing part is an
        /// error naming its field as "$/path$"; with vorschau the data is written to
        /// ElsterVorschau.xml in the temp folder and opened where a program shows it.
        /// </summary>
        public int ValidateElsterAuftrag(IAuftrag auftrag, List<Tuple<int, int, string>> meldungen, bool vorschau)
        {
            var daten = (auftrag as RConnect.Xml.ElsterAuftrag)?.Daten();
            if (daten == null)
            {
                meldungen.Add(new Tuple<int, int, string>(-1, 1, "ERROR: Der Auftrag enthält keine Daten."));
                return -1;
            }
            var fehler = new List<string>();
            foreach (var partei in daten.Elements().Where(e => e.Name == "Einspruchsfuehrer" || e.Name == "Empfangsbevollmaechtigter"))
            {
                if (String.IsNullOrWhiteSpace((string)partei.Element("Name")))
                    fehler.Add(partei.Name + "/Name");
                if (partei.Element("Ort") == null && partei.Element("PostfachOrt") == null)
                    fehler.Add(partei.Name + "/Ort");
            }
            if (!daten.Elements().Any(e => e.Name.LocalName.EndsWith("nummer") || e.Name.LocalName.EndsWith("aktenzeichen")))
                fehler.Add("Steuernummer");
            var va = daten.Element("Verwaltungsakt");
            if (va == null || va.Element("Datum") == null)
                fehler.Add("Verwaltungsakt/Bescheiddatum");
            if (va == null || !va.Elements("Begruendung").Any())
                fehler.Add("Verwaltungsakt/Begruendung");
            foreach (string feld in fehler)
                meldungen.Add(new Tuple<int, int, string>(-1, 1, String.Format("ERROR: '$/{0}$' ist nicht korrekt ausgefüllt.", feld)));
            if (vorschau)
            {
                string datei = Path.Combine(Path.GetTempPath(), "ElsterVorschau.xml");
                daten.Save(datei);
                try
                {
                    Process.Start(new ProcessStartInfo(datei) { UseShellExecute = true });
                }
                catch (Win32Exception)
                {
                    // No program on this machine shows the file; it stays in the temp folder.
                }
            }
            return fehler.Count > 0 ? -1 : 0;
        }

        public int SaveAuftrag(IAuftrag auftrag, IeEinspruch einspruch)
        {
            einspruch.GUIDVerarbeitung = RConnect.Xml.ElsterAuftrag.Ablegen(_root, auftrag, einspruch.MandantNr, einspruch.GUIDVerarbeitung);
            _save();
            return 0;
        }

        /// <summary>
        /// The 13-digit federal tax number: office number (4 digits), 0, the last 8 digits of the
        /// tax number.
        /// </summary>
        public string BuildBundesSteuernummer(string finanzamt, string steuernummer)
        {
            string ziffern = Regex.Replace(steuernummer ?? "", "[^0-9]", "");
            if (ziffern.Length > 8)
                ziffern = ziffern.Substring(ziffern.Length - 8);
            return (finanzamt ?? "").PadLeft(4, '0') + "0" + ziffern.PadLeft(8, '0');
        }
    }
}
