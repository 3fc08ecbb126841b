/*
 * Supplies the host's object pickers as modal selection dialogs whose rows come from one named
 * Datenbank element of an XML data file. PickerProvider builds a ListPicker for each requested
 * name and hands it a delegate that reloads the file and finds that element, so every Zeilen call
 * reads the file afresh. ListPicker.ShowDialog gets the rows from Zeilen, which filters some kinds
 * by values read through GetMember, and shows their texts in a list box. On OK it passes the
 * chosen row to Waehle, which makes it the only selected row and copies its "Selektion" value into
 * Selection. For documents with Source 0, a file dialog takes the place of the list and the chosen
 * file becomes the row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Dorrinex.ModelSystem.Contracts.Core;

namespace eEinspruchHost
{
    /// <summary>
    /// The shell's pickers as plain selection dialogs over the data of the RConnect stand-in:
    /// clients, employees, documents, appeal selections and deadline book entries.
    /// </summary>
    public class PickerProvider : IObjectPickerProvider
    {
        private readonly string _datenDatei;
        private readonly string _datenbank;

        public PickerProvider(string datenDatei, string datenbank)
        {
            _datenDatei = datenDatei;
            _datenbank = datenbank;
        }

        public IEnumerable<string> PickerNames
        {
            get { return new[] { "Mandant", "Sachbearbeiter", "Dokumentauswahl", "eEinspruchAuswahl", "eEinspruchBescheidAuswahl" }; }
        }

        public ObjectPicker GetPicker(string pickerName)
        {
            // Any name is accepted; a name that no case in Zeilen handles gives an empty list. Db
            // is passed as a delegate, so the file is read only when rows are built.
            return new ListPicker(pickerName, Db);
        }

        private XElement Db()
        {
            // First throws if no Datenbank element has this Name, so a wrong database name fails
            // when a picker builds its rows, not when the provider is created.
            return XDocument.Load(_datenDatei).Root.Elements("Datenbank").First(d => (string)d.Attribute("Name") == _datenbank);
        }
    }

    /// <summary>
    /// Shows the rows of its kind in a list; the chosen row's members (or its Selection) are the
    /// result. Documents from the file system are chosen in a file dialog.
    /// </summary>
    public class ListPicker : ObjectPicker
    {
        private readonly string _name;
        private readonly Func<XElement> _db;

        public ListPicker(string name, Func<XElement> db)
        {
            _name = name;
            _db = db;
        }

        /// <summary>
        /// Takes alternating keys and values: Zeile("Link", "a.pdf", "Type", "Datei") gives {Link:
        /// a.pdf, Type: Datei}. The count must be even, since an odd one reads past the end, and a
        /// repeated key keeps the later value.
        /// </summary>
        private static Dictionary<string, object> Zeile(params object[] werte)
        {
            var zeile = new Dictionary<string, object>();
            for (int i = 0; i < werte.Length; i += 2) zeile[(string)werte[i]] = werte[i + 1];
            return zeile;
        }

        /// <summary>The rows to choose from, each with the text shown for it.</summary>
        public List<KeyValuePair<string, Dictionary<string, object>>> Zeilen()
        {
            // The data file is loaded once per call, and every case below reads from this one
            // element.
            var db = _db();
            var zeilen = new List<KeyValuePair<string, Dictionary<string, object>>>();
            Action<string, Dictionary<string, object>> add = (text, z) => zeilen.Add(new KeyValuePair<string, Dictionary<string, object>>(text, z));
            switch (_name)
            {
                case "Mandant":
                    // A client without an Id attribute gets PsId "0"; the shown text joins number
                    // and short name, e.g. Nr 10021 and short name ABC show as "10021 ABC".
                    foreach (var m in db.Elements("Mandant"))
                        add((string)m.Attribute("Nr") + " " + (string)m.Attribute("Kurzbezeichnung"), Zeile("Nummer", (string)m.Attribute("Nr"), "Name", (string)m.Attribute("Kurzbezeichnung"), "PsId", (string)m.Attribute("Id") ?? "0"));
                    break;
                case "Sachbearbeiter":
                    // Elements on the sequence collects the employees under every Kanzlei element,
                    // not just the first.
                    foreach (var m in db.Elements("Kanzlei").Elements("Mitarbeiter"))
                        add((string)m.Attribute("Nummer") + " " + (string)m.Attribute("Vorname") + " " + (string)m.Attribute("Nachname"),
                            Zeile("Mitarbeiternummer", (string)m.Attribute("Nummer"), "Mitarbeitername", (string)m.Attribute("Vorname") + " " + (string)m.Attribute("Nachname")));
                    break;
                case "Dokumentauswahl":
                    // Keeps only documents whose Mandant equals the member MandantenNummer and
                    // whose Quelle equals the member Source; a document without a Quelle attribute
                    // makes the int cast throw.
                    foreach (var d in db.Elements("Dokument").Where(d => (string)d.Attribute("Mandant") == Convert.ToString(GetMember("MandantenNummer"))
                        && (int)d.Attribute("Quelle") == Convert.ToInt32(GetMember("Source"))))
                        add((string)d.Attribute("Titel"), Zeile("Link", (string)d.Attribute("Link"), "Type", (string)d.Attribute("Art"), "Title", (string)d.Attribute("Titel")));
                    break;
                case "eEinspruchAuswahl":
                    int mandant = Convert.ToInt32(GetMember("FixedMandant"));
                    // A value of 0 or below adds no client filter. E.g. 42 gives "MandantNr=42",
                    // so the open row's selection is "Einspruchstatusinfo=None;MandantNr=42"; with
                    // 0 it is "Einspruchstatusinfo=None;" and the "all" row's selection is empty.
                    string mdt = mandant > 0 ? "MandantNr=" + mandant : "";
                    add("alle eEinsprüche", Zeile("Selektion", mdt));
                    add("offene eEinsprüche", Zeile("Selektion", "Einspruchstatusinfo=None;" + mdt));
                    add("erledigte eEinsprüche", Zeile("Selektion", "Einspruchstatusinfo=EDA;" + mdt));
                    break;
                case "eEinspruchBescheidAuswahl":
                    int mandantNr = Convert.ToInt32(GetMember("MandantNr"));
                    // A MandantNr of 0 or below lists every Bescheid. The Selektion here is the
                    // deadline book number as an int, whereas the other selection rows carry
                    // strings.
                    foreach (var b in db.Elements("Bescheid").Where(b => mandantNr <= 0 || (int)b.Attribute("MandantNr") == mandantNr))
                        add(String.Format("{0}: Mandant {1}, Bescheid vom {2}", (string)b.Attribute("FristenkontrollbuchNr"), (string)b.Attribute("MandantNr"), (string)b.Attribute("Bescheiddatum")),
                            Zeile("Selektion", (int)b.Attribute("FristenkontrollbuchNr")));
                    break;
            }
            return zeilen;
        }

        /// <summary>Takes a row as the choice.</summary>
        public void Waehle(Dictionary<string, object> zeile)
        {
            // Replaces any earlier choice. Selection is only set when the row has a "Selektion"
            // key, so client, employee and document rows leave an earlier Selection as it was.
            SelectedRows.Clear();
            SelectedRows.Add(zeile);
            object selektion;
            if (zeile.TryGetValue("Selektion", out selektion)) Selection = selektion;
        }

        public override bool ShowDialog(IntPtr parentHandle)
        {
            // With Source 0 the document comes from disk instead of the list; a chosen C:\a\b.pdf
            // becomes Link C:\a\b.pdf, Type "Datei", Title "b.pdf".
            if (_name == "Dokumentauswahl" && Convert.ToInt32(GetMember("Source")) == 0)
            {
                using (var datei = new OpenFileDialog { Title = "Dokument auswählen" })
                {
                    if (datei.ShowDialog(Control.FromHandle(parentHandle)) != DialogResult.OK) return false;
                    Waehle(Zeile("Link", datei.FileName, "Type", "Datei", "Title", Path.GetFileName(datei.FileName)));
                    return true;
                }
            }
            // The rows are built before the list is filled in the same order, so the list's
            // SelectedIndex maps straight back to the entry in zeilen.
            var zeilen = Zeilen();
            using (var form = new Form { Text = _name, Width = 420, Height = 320, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false })
            {
                var liste = new ListBox { Dock = DockStyle.Fill };
                liste.Items.AddRange(zeilen.Select(z => (object)z.Key).ToArray());
                var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                // A double click presses OK, whose DialogResult closes the form as if OK had been
                // clicked.
                liste.DoubleClick += (s, e) => ok.PerformClick();
                // The list is added before the button, so the button is docked first along the
                // bottom and the list fills the rest; in the other order the list would cover the
                // button.
                form.Controls.Add(liste);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                // OK without a selected row counts as a cancel: false is returned, Waehle is not
                // called and the earlier SelectedRows stay.
                if (form.ShowDialog(Control.FromHandle(parentHandle)) != DialogResult.OK || liste.SelectedIndex < 0) return false;
                Waehle(zeilen[liste.SelectedIndex].Value);
                return true;
            }
        }
    }
}
