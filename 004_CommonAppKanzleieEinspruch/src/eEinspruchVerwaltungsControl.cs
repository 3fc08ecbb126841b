/*
 * Edits the administrative-act part of an objection record in a DevExpress user control:
 * deadline-book number, act type, period, assessment year, notice and cut-off dates, tax office,
 * tax number and suspension of enforcement. ParentDlg must be set before Load, which fills the
 * combos from the static tables, places the stop icons and loads the parent's Einspruch through
 * RefreshData. Store writes the controls back into an IeEinspruch, while CheckChanged compares
 * them with the parent's Einspruch and reports differences to the parent's Bo. User edits reach
 * the parent through DeclareEvent and StartCheckRequest, and the parent drives focus, stop icons
 * and client changes through OnEinspruchEvent. The _bInitPhase flag is raised while RefreshData
 * runs and keeps the change handlers from sending events while fields are filled by code.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using RConnect.Definitions;
using RConnect.Definitions.Enums;

namespace Common.App.Kanzlei.eEinspruch
{
    /// <summary>
    /// Every combo selection is translated to and from record values by the index mapping methods
    /// below, so the static tables and those methods must be changed together.
    /// </summary>
    public class eEinspruchVerwaltungsControl : DevExpress.XtraEditors.XtraUserControl, IeEinspruchControl
    {
        #region Global modul level variables and readonly initialization

        // Initialisierung der globalen, readonly Combobox-Matching Arrays
        private static readonly eEinspruchType[] _gValidIndexes = 
        { 
            eEinspruchType._UNDEFINED,
            eEinspruchType.Einkommensteuer_Festsetzung, eEinspruchType.Einkommensteuer_Vorauszahlung, 
            eEinspruchType.Gewerbesteuer_Festsetzung, 
            eEinspruchType.Koerperschaftsteuer_Festsetzung, eEinspruchType.Koerperschaftsteuer_Vorauszahlung,
            eEinspruchType.Lohnsteuer_Festsetzung, eEinspruchType.Umsatzsteuer_Festsetzung, eEinspruchType.Umsatzsteuer_Vorauszahlung,
			eEinspruchType.Erbschaftsteuer_Festsetzung, eEinspruchType.Schenkungsteuer_Festsetzung,
			eEinspruchType.EinheitsbewertungErbengemeinschaft, eEinspruchType.EinheitsbewertungFeststellung,
            eEinspruchType.Grunderwerbsteuer_Festsetzung
        };

        /// <summary>
        /// _gValidNames runs parallel to _gValidIndexes: entry i is the combo text for the act type
        /// at position i, and each array holds 14 entries. MapVerwaltungsAktToIndex and
        /// GetVerwaltungsAktName rely on that alignment, so a new act type must go to the same
        /// position in both arrays. Position 0 pairs the empty text with _UNDEFINED, which is also
        /// what unknown types map to. comboBoxVerwAkt_SelectedIndexChanged tests positions 9 and 10
        /// directly, so shifting earlier entries changes which acts show the cut-off date field.
        /// </summary>
        private static readonly string[] _gValidNames =
        {
            "",
			"Einkommensteuer - Festsetzung",
            "Einkommensteuer - Vorauszahlungen",
            "Gewerbesteuer - Messbetragsfestsetzung",
            "Körperschaftsteuer - Festsetzung",
            "Körperschaftsteuer - Vorauszahlungen",
            "Lohnsteuer-Anmeldung /Festsetzung Monat / Quartal",
            "Umsatzsteuer - Anmeldung/Festsetzung Jahr",
            "Umsatzsteuer - Voranmeldung /Vorauszahlung",
            "Erbschaftsteuer - Festsetzung",
            "Schenkungssteuer - Festsetzung",
            "Feststellungen - Feststellung nach § 180 Absatz 1 Nummer 2a AO (gesonderte und einheitliche)",
            "Feststellungen - Feststellung nach § 180 Absatz 1 Nummer 2b AO (gesonderte)",
            "Grunderwerbsteuer - Festsetzung"
        };

        /// <summary>
        /// Combo positions of the period list: 0 is empty, 1 to 12 are months, 13 to 16 are
        /// quarters and 17 is the year. MapIndexToZeitraum and MapZeitraumToIndex translate these
        /// positions to the stored values 1 to 12, 41 to 44 and 19. BuildTitleString indexes this
        /// array with the result of MapZeitraumToIndex. Load puts only the first 17 entries into
        /// the combo.
        /// </summary>
        private static readonly string[] _gValidPeriods = 
        {
            "",
            "01.", "02.", "03.", "04.", "05.", "06.", "07.", "08.", "09.", "10.", "11.", "12.", 
            "1.Quart.", "2.Quart.", "3.Quart.", "4.Quart.",
            "Jahr"
        };

        #endregion Modul-Ende
        
        /// <summary>
        /// The owning dialog, which supplies the record (Einspruch), the business object (Bo), the
        /// stop labels and event dispatch. Several methods dereference it without a null check, so
        /// it must be assigned before they run.
        /// </summary>
        private eEinspruchDlg _parentDlg;
        /// <summary>
        /// The getter is private, so outside code can only assign the dialog; inside the class it
        /// is read through the field.
        /// </summary>
        public eEinspruchDlg ParentDlg
        {
            private get { return _parentDlg; }
            set { _parentDlg = value; }
        }

        /// <summary>
        /// Tax office number as text, kept apart from the office name shown in textFinanzamt. Store
        /// and CheckChanged use this value rather than the text box. RefreshData, the tax office
        /// search and CheckVerwaltungsakte set it.
        /// </summary>
        private string _FANr;
        /// <summary>
        /// True only while RefreshData runs. The change handlers check it so that field updates
        /// made by code raise no events and start no checks.
        /// </summary>
        private bool _bInitPhase;


        /// <summary>
        /// Only allocates the six-slot stop icon array here; the labels need the parent dialog and
        /// are created in Load.
        /// </summary>
        public eEinspruchVerwaltungsControl()
        {
            InitializeComponent();

            // eine hier scheinbar versteckte Property kann nur über den InitializeComponent() gesetzt werden
            Point ptCorrectedLocation = new Point(textEditStichtag.Location.X, comboBoxEditZeitraum.Location.Y);
            // The cut-off date editor is moved onto the period combo's row, so it can take the
            // place of period and year when an inheritance or gift tax act is chosen.
            textEditStichtag.Location = ptCorrectedLocation;
            // Stays hidden until comboBoxVerwAkt_SelectedIndexChanged selects position 9 or 10.
            textEditStichtag.Visible = false;
            
            // LabelControls für die Fehleranzeige erstellen
            arrLblStopIcons = new DevExpress.XtraEditors.LabelControl[6];

            _FANr = string.Empty;
            _bInitPhase = false;
        }

        /// <summary>
        /// Without a parent dialog this does nothing: the combos stay empty and the stop icon slots
        /// stay null, although DisplayCheckResults requires them to be filled.
        /// </summary>
        private void eEinspruchVerwaltungsControl_Load(object sender, EventArgs e)
        {
            // Each icon sits 17 pixels left of its field, or 10 pixels right of the narrow year
            // and tax number fields. The slot order 0 to 5 is act, period, year, notice date, tax
            // number, tax office; DisplayCheckResults maps error codes onto these slots.
            if (_parentDlg != null)
            {
                // Stop-Icons neben den zu prüfenden Feldern anlegen
                arrLblStopIcons[0] = _parentDlg.CreateStopLabel("lblStopIconVerwAkt", new Point(comboBoxVerwAkt.Left - 17, comboBoxVerwAkt.Top));
                arrLblStopIcons[1] = _parentDlg.CreateStopLabel("lblStopIconZeitraum", new Point(comboBoxEditZeitraum.Left - 17, comboBoxEditZeitraum.Top));
                arrLblStopIcons[2] = _parentDlg.CreateStopLabel("lblStopIconJahr", new Point(textVeranlagungsjahr.Right + 10, textVeranlagungsjahr.Top));
                arrLblStopIcons[3] = _parentDlg.CreateStopLabel("lblStopIconBescheid", new Point(textBescheidDt.Left - 17, textBescheidDt.Top));
                arrLblStopIcons[4] = _parentDlg.CreateStopLabel("lblStopIconStNr", new Point(textStNr.Right + 10, textStNr.Top));
                arrLblStopIcons[5] = _parentDlg.CreateStopLabel("lblStopIconFA", new Point(textFinanzamt.Left - 17, textFinanzamt.Top));

                Array.ForEach<DevExpress.XtraEditors.LabelControl>(arrLblStopIcons,
                    (DevExpress.XtraEditors.LabelControl lbl) => { Controls.Add(lbl); });

                // In the KUnternehmen environment the tax number cannot be edited, two labels get
                // new titles and the deadline search button is removed.
                if (_parentDlg.Bo.GetUmgebung() == Implementierung.KUnternehmen)
                {
                    textStNr.Enabled = false;
                    lblFristNr.Text = "PostbuchNr";
                    lblProjekt.Text = "Sachgebiet";
                    // With the designer layout (field at 126 and 263 wide, button at 391 and 20
                    // wide) the field grows by 391 + 20 - 126 - 263 = 22 pixels to 285, so it ends
                    // where the button ended.
                    btnFristensuche.Visible = false;
                    // Nummernfeld bis zum rechten Rand des ausgeblendeten Buttons verbreitern
                    textFristKontrollNr.Width += btnFristensuche.Left + btnFristensuche.Width - textFristKontrollNr.Left - textFristKontrollNr.Width;
                }

                // Items are added in table order, so a combo position equals the array index used
                // by the mapping methods.
                comboBoxVerwAkt.Properties.Items.AddRange(_gValidNames);
                // All 14 act types show without scrolling.
                comboBoxVerwAkt.Properties.DropDownRows = _gValidIndexes.Length;

                // "Jahr" wird in der Zeitraum-Auswahl nicht angeboten
                int periodCount = _gValidPeriods.Length - 1;
                // The combo offers positions 0 to 16, which are 17 entries counting the empty one.
                comboBoxEditZeitraum.Properties.Items.AddRange(_gValidPeriods.Take(periodCount).ToArray());
                comboBoxEditZeitraum.Properties.DropDownRows = periodCount;

                // The client number is stored before RefreshData because the act combo handler,
                // which RefreshData triggers, calls CheckVerwaltungsakte, and that method needs
                // the number.
                _currentMandantNr = _parentDlg.Einspruch.MandantNr;
                RefreshData(_parentDlg.Einspruch);
            }
        }

        /// <summary>
        /// Kopieren der Dialog-Inhalte in die RConnect.Definitions.IeEinspruch-Instanz.
        /// </summary>
        /// <param name="esp"></param>
        /// <returns></returns>
        public bool Store(IeEinspruch esp)
        {
            // A null record is left alone, and the method returns true in every case, so the
            // result carries no validation outcome. An empty or non-numeric deadline-book number
            // is stored as 0.
            if (esp != null)
            {
                int val;
                if (int.TryParse(textFristKontrollNr.Text, out val))
                {
                    esp.FristenkontrollbuchNr = val;
                }
                else
                {
                    esp.FristenkontrollbuchNr = 0;
                }

                // No selection (-1) or a position past the table maps to _UNDEFINED.
                esp.Verwaltungsakt = MapIndexToVerwaltungsAkt(comboBoxVerwAkt.SelectedIndex);
                
                // Zeitraum muss zwischengehalten werden, denn dann nimmt esp.Zeitraum aktuell besetzte Werte an
                int? valZr = null;
                // Position 0 leaves valZr null, so an empty period is stored as null rather than
                // 0. For example, the quarter at position 15 is stored as 43.
                if (MapIndexToZeitraum(comboBoxEditZeitraum.SelectedIndex, out val))
                {
                    valZr = val;
                }
                esp.Zeitraum = valZr;

                // nur bei manueller Eingabe auf volle Stellen prüfen
                if (textVeranlagungsjahr.Text.Length == 2)
                {
                    // A two-digit year is completed with the current century and written back to
                    // the box, so in 2024 an entry of 23 becomes 2023 both in the field and in the
                    // record. Other lengths are parsed as typed, and non-numeric text is stored as
                    // 0.
                    textVeranlagungsjahr.Text = (DateTime.Now.Year).ToString().Substring(0, 2) + textVeranlagungsjahr.Text;
                }
                if (int.TryParse(textVeranlagungsjahr.Text, out val))
                {
                    esp.Veranlagungsjahr = val;
                }
                else
                {
                    esp.Veranlagungsjahr = 0;
                }

                // Bescheiddatum von String in DateTime-Feld kopieren
                DateTime date;
                // Both dates are parsed with the current culture's rules; empty or unparsable text
                // stores null.
                if (DateTime.TryParse(textEditStichtag.Text, out date))
                {
                    esp.Stichdatum = date;
                }
                else
                {
                    esp.Stichdatum = null;
                }
                if (DateTime.TryParse(textBescheidDt.Text, out date))
                {
                    esp.Bescheiddatum = date;
                }
                else
                {
                    esp.Bescheiddatum = null;
                }

                // Fnanzamt aus zwischengeladenem BezirksNr-Feld entnehmen
                esp.Finanzamt = _FANr;

                // The tax number is stored as typed. The file number type is the combo position
                // cast to the enum, so the three combo items must stay in the enum's order.
                esp.Steuernummer = textStNr.Text;
                esp.Aktenzeichentyp = (eEinspruchsAktenzeichentyp)comboBoxAZArt.SelectedIndex;

                // Unchecked gives None, checked with the first radio item (value true) gives Only,
                // and checked with the second item (false) gives Neben. CheckChanged and
                // RefreshData use the same mapping.
                if (checkAdV.Checked)
                {
                    // The cast assumes EditValue holds a bool, which RefreshData assigns.
                    if ((bool)radioGroupAdV.EditValue == true)
                    {
                        esp.AussetzungVollziehung = eEinspruchAussetzungstyp.Only;
                    }
                    else
                    {
                        esp.AussetzungVollziehung = eEinspruchAussetzungstyp.Neben;
                    }
                }
                else
                {
                    esp.AussetzungVollziehung = eEinspruchAussetzungstyp.None;
                }
            }
            return true;
        }

        /// <summary>
        /// Änderungsprüfung der Dialog-Inhalte
        /// </summary>
        public bool CheckChanged()
        {
            // Compares every field with the parent's record without writing to it, and reports
            // each difference to Bo.MarkChange. The result comes from Bo.HasChanged, so changes
            // marked earlier also count. A null record skips the comparisons.
            IeEinspruch esp = _parentDlg.Einspruch;
            eEinspruchBO bo = _parentDlg.Bo;
            
            if (esp != null)
            {
                // Stichtag gültige Fristenkontroll-Nr, bzw. ungültige/leere Eingabe abfangen
                int val;
                if (!int.TryParse(textFristKontrollNr.Text, out val))
                {
                    val = 0;
                }
                // A different deadline-book number is marked with false, while every other field
                // passes true.
                if (esp.FristenkontrollbuchNr != val)
                {
                    bo.MarkChange(false);
                }

                if (esp.Verwaltungsakt != MapIndexToVerwaltungsAkt(comboBoxVerwAkt.SelectedIndex))
                {
                    bo.MarkChange(true);
                }

                int? valZr = null;
                if (MapIndexToZeitraum(comboBoxEditZeitraum.SelectedIndex, out val))
                {
                    valZr = val;
                }
                // Nullable Equals treats two nulls as equal, so an empty period matches a record
                // that has none.
                if (!esp.Zeitraum.Equals(valZr))
                {
                    bo.MarkChange(true);
                }

                // Unlike Store, this does not expand a two-digit year, so an entry of 23 is
                // compared as 23 with the stored year.
                if (int.TryParse(textVeranlagungsjahr.Text, out val) == false)
                {
                    val = 0;
                }
                if (esp.Veranlagungsjahr != val)
                {
                    bo.MarkChange(true);
                }

                DateTime date;
                DateTime? bescheidDate = null;
                if (DateTime.TryParse(textBescheidDt.Text, out date))
                {
                    bescheidDate = date;
                }
                if (!esp.Bescheiddatum.Equals(bescheidDate))
                {
                    bo.MarkChange(true);
                }

                DateTime? stichDate = null;
                if (DateTime.TryParse(textEditStichtag.Text, out date))
                {
                    stichDate = date;
                }
                if (!esp.Stichdatum.Equals(stichDate))
                {
                    bo.MarkChange(true);
                }

                eEinspruchAussetzungstyp enTyp = eEinspruchAussetzungstyp.None;
                if (checkAdV.Checked)
                {
                    if ((bool)radioGroupAdV.EditValue == true)
                    {
                        enTyp = eEinspruchAussetzungstyp.Only;
                    }
                    else
                    {
                        enTyp = eEinspruchAussetzungstyp.Neben;
                    }
                }
                
                // The tax office is compared through _FANr, not through the displayed name.
                if (esp.Finanzamt != _FANr || esp.Steuernummer != textStNr.Text ||
                    esp.AussetzungVollziehung != enTyp || esp.Aktenzeichentyp != (eEinspruchsAktenzeichentyp)comboBoxAZArt.SelectedIndex)
                {
                    bo.MarkChange(true);
                }
            }
            
            return bo.HasChanged(false);
        }


        /// <summary>
        /// False until EnableItems opens the fields. While it is false, the act handler keeps year
        /// and period disabled.
        /// </summary>
        private bool _globalEnableControls;

        public void EnableItems(int nStatus)
        {
            // Above status 2 in the KException environment, or above status 1 in any other, every
            // input is locked. For example, status 2 locks the fields elsewhere but leaves them
            // open in KException.
            if (nStatus > (_parentDlg.Bo.GetUmgebung() == Implementierung.KException ? 2 : 1))
            {
                // Remembered for comboBoxVerwAkt_SelectedIndexChanged, which enables year and
                // period only while this is true.
                _globalEnableControls = false;

                btnFristensuche.Enabled = false;
                comboBoxVerwAkt.Enabled = false;
                comboBoxEditZeitraum.Enabled = false;
                textVeranlagungsjahr.Enabled = false;
                textBescheidDt.Enabled = false;
                textStNr.Enabled = false;
                btnSearchFA.Enabled = false;
                checkAdV.Enabled = false;
                radioGroupAdV.Enabled = false;
                textEditStichtag.Enabled = false;
                comboBoxAZArt.Enabled = false;
            }
            else
            {
                _globalEnableControls = true;

                // nur auf diese Controls gezielt setzen, da sonst bei Statusübergängen Zeitraum 
                // und Jahr verschwinden
                var esp = _parentDlg.Einspruch;
                // In the open state only year and period are set, each by whether Bo rates it
                // relevant for the record's act type. Other controls keep their current enabled
                // state.
                textVeranlagungsjahr.Enabled = _parentDlg.Bo.IstVeranlagungsjahrRelevant(esp.Verwaltungsakt);
                comboBoxEditZeitraum.Enabled = _parentDlg.Bo.IstZeitraumRelevant(esp.Verwaltungsakt);
            }
            
            // für Steuerung bei Statusübergang von 001 nach 002, fälls die FBNr aktuell sein soll
            if (_parentDlg.Bo.GetUmgebung() == Implementierung.KException)
            {
                // In KException the deadline search button is shown at any status, and the number
                // field can be edited only below status 2.
                btnFristensuche.Visible = true;
                // wenn man im unteren Feld gelandet ist, wird die Aktualisierung der oberen
                // FristenkontrollbuchNr erlaubt
                if (nStatus < 2)
                {
                    textFristKontrollNr.Enabled = true;
                }
                else
                {
                    textFristKontrollNr.Enabled = false;
                }
            }

            // das Kombifeld muss stets unveränderlich bleiben
            comboBoxAZArt.Enabled = false;
        }


        public void RefreshData(IeEinspruch esp)
        {
            // Raised before any control is touched, because assigning SelectedIndex, Text or
            // Checked below fires the change handlers.
            _bInitPhase = true;

            if (esp != null)
            {
                // Zero is shown as an empty field, the reverse of Store, which turns an empty
                // field back into 0.
                textFristKontrollNr.Text = esp.FristenkontrollbuchNr != 0 ? esp.FristenkontrollbuchNr.ToString() : string.Empty;
                
                // The act is set before the period. Its handler reloads the period from the
                // parent's record and shows or hides period, year and cut-off date, so setting the
                // period next leaves the value from esp in place.
                comboBoxVerwAkt.SelectedIndex = MapVerwaltungsAktToIndex(esp.Verwaltungsakt);
                // An unknown or null period selects position 0.
                comboBoxEditZeitraum.SelectedIndex = MapZeitraumToIndex(esp.Zeitraum);

                textVeranlagungsjahr.Text = (esp.Veranlagungsjahr != 0) ? esp.Veranlagungsjahr.ToString() : string.Empty;
                // Dates are shown as dd.MM.yyyy, which fits the date fields' input mask.
                textBescheidDt.Text = esp.Bescheiddatum != null ? esp.Bescheiddatum.Value.ToString("dd.MM.yyyy") : string.Empty;

                // Tax number and office name are replaced only for a record with a tax number;
                // otherwise both fields keep their previous content.
                if (!string.IsNullOrWhiteSpace(esp.Steuernummer))
                {
                    // Da die Speicherung in der Datenbank nun mit dem vollständigen Finanzamt-Namen
                    // stattfindet, wird hier aus der Mandanten-Klasse der Namen ermittelt:
                    textStNr.Text = esp.Steuernummer;
                    textFinanzamt.Text = GetFinanzamtName(esp.MandantNr, esp.Finanzamt);
                }
                
                // The enum value is used directly as the combo position, the reverse of the cast
                // in Store.
                comboBoxAZArt.SelectedIndex = (int)esp.Aktenzeichentyp;
                textProjekt.Text = esp.Projektname;
                textFristende.Text = esp.Fristende != null ? esp.Fristende.Value.ToString("dd.MM.yyyy") : string.Empty;
                textEditStichtag.Text = esp.Stichdatum != null ? esp.Stichdatum.Value.ToString("dd.MM.yyyy") : string.Empty;

                checkAdV.Checked = (esp.AussetzungVollziehung != eEinspruchAussetzungstyp.None);
                // True for None and Only and false only for Neben, so the full-suspension item is
                // preselected when no suspension is requested.
                radioGroupAdV.EditValue = esp.AussetzungVollziehung != eEinspruchAussetzungstyp.Neben;
                // Read-only rather than disabled while unchecked, as checkAdV_CheckedChanged also
                // does.
                radioGroupAdV.Properties.ReadOnly = (checkAdV.Checked == false);

                // aus dem VA Finanzamt den internen FA-Nummer an Dialog übergeben
                if (esp.Finanzamt != string.Empty)
                {
                    // Only a non-empty office number replaces _FANr; an empty one keeps the
                    // previous value.
                    _FANr = esp.Finanzamt;
                }
            }
            _bInitPhase = false;
        }

        public void OnEinspruchEvent(object sender, eEinspruchEventArgs eventArgs)
        {
            // Each event type carries its argument in an eEinspruchEventSpecificArgs of a fixed
            // type, and an argument of another type makes the cast throw InvalidCastException.
            // Events about reasons and document references are accepted and ignored.
            switch (eventArgs.Type)
            {
                case eEinspruchEventArgs.EventType._SETFIELDFOCUS:
                    int nCode = ((eEinspruchEventSpecificArgs<int>)eventArgs).Arg;
                    SetFieldFocus(nCode);
                    break;
                case eEinspruchEventArgs.EventType._SETSTOPICONS:
                    Dictionary<int, string> dict = ((eEinspruchEventSpecificArgs<Dictionary<int, string>>)eventArgs).Arg;
                    DisplayCheckResults(dict);
                    break;
                case eEinspruchEventArgs.EventType._MANDANT_CHANGED:
                    // A client change updates the number used by CheckVerwaltungsakte, which then
                    // reloads the contact person and tax office.
                    _currentMandantNr = ((eEinspruchEventSpecificArgs<int>)eventArgs).Arg;
                    CheckVerwaltungsakte();
                    break;
                case eEinspruchEventArgs.EventType._REFRESH_BEGRUENDUNGEN:
                    break;
                case eEinspruchEventArgs.EventType._REFRESH_DOCUMENTVERWEISE:
                    break;
                default:
                    break;
            }
        }

        #region Mapping-Methoden Verwaltungsakt

        /// <summary>
        /// Mappt einen eEinspruchType auf den korrespondierenen Index aus der globalen, definierten Liste.
        /// </summary>
        /// <param name="enType">Parameter {eEinspruchType}</param>
        /// <returns>0-based index</returns>
        private static int MapVerwaltungsAktToIndex(eEinspruchType enType)
        {
            // Linear search over the 14 entries. A type not in the table returns 0, which shows as
            // the empty entry.
            for (int i = 0; i < _gValidIndexes.Length; i++)
            {
                if (_gValidIndexes[i] == enType)
                {
                    return i;
                }
            }
            return 0; // UNDEFINED
        }
        
        /// <summary>
        /// Liefert den für eine bestimmte Enum-Konstante bestimmten Text.
        /// </summary>
        /// <param name="enType"></param>
        /// <returns></returns>
        public static string GetVerwaltungsAktName(eEinspruchType enType)
        {
            // An unknown type therefore yields the empty string.
            int indx = MapVerwaltungsAktToIndex(enType);
            return _gValidNames[indx];
        }
            
        /// <summary>
        /// Mappt den Index aus der Combo auf den korrespondierenen eEnumType.
        /// </summary>
        /// <param name="index">Parameter {integer ala Combo}</param>
        /// <returns>0-based index</returns>
        private static eEinspruchType MapIndexToVerwaltungsAkt(int index)
        {
            // Covers -1 for no selection and any position past the table.
            if (0 <= index && index < _gValidIndexes.Length)
            {
                return _gValidIndexes[index];
            }
            return eEinspruchType._UNDEFINED;
        }

        #endregion Mapping-Methoden Verwaltungsakt

        
        /// <summary>
        /// Validiert Datumsfelder-Eingaben: Tage, Monate ein- bis zweistellig Leerzeichen,
        /// einstelliges Jahr dagegen unzulässig.
        /// Formatiert und prüft die Bestandteile jedes Textfeldes für Datum.
        /// </summary>
        /// <param name="sender">Quelle des Signals</param>
        /// <param name="e">Parameter des Events</param>
        private void textDatumField_Leave(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.TextEdit te = sender as DevExpress.XtraEditors.TextEdit;
            if (te != null)
            {
                // Only text with exactly two dots is normalized; any other text is left for the
                // parse in Store and CheckChanged.
                string[] sa = te.Text.Split(new char[] { '.' });
                if (sa.Length == 3)
                {
                    bool hasChanged = false;

                    // Pads a one-digit day and month, so 5.3.2024 becomes 05.03.2024.
                    if (sa[0].Length == 1)
                    {
                        hasChanged = true;
                        sa[0] = "0" + sa[0];
                    }

                    if (sa[1].Length == 1)
                    {
                        hasChanged = true;
                        sa[1] = "0" + sa[1];
                    }

                    int nYear;
                    // A year below 100 is widened with a pivot at 80: 24 becomes 2024, 79 becomes
                    // 2079 and 85 becomes 1985. Four-digit years pass unchanged.
                    if (int.TryParse(sa[2], out nYear) == true && nYear < 100)
                    {
                        nYear += (nYear < 80) ? 2000 : 1900;
                        hasChanged = true;
                        sa[2] = nYear.ToString();
                    }

                    // The text is written back only when something changed, so leaving an already
                    // formatted field does not reassign it.
                    if (hasChanged == true)
                    {
                        te.Text = string.Join(".", sa);
                    }
                }
            }
        }

        /// <summary>
        /// Einer per index= angewähltem Zeitraum in der Combo wird ein ganzzahliger Wert zugeordnet,
        /// der im Falle erfolgreicher Auswahl in den Parameter zurückgegeben wird.
        /// Der Rückgabewert signalisiert, ob überhaupt ein Wert geliefert wird.
        /// </summary>
        /// <param name="indx">Index aus Combo</param>
        /// <param name="val">Erhaltener Wert</param>
        /// <returns>Zeitraum erfasst</returns>
        private bool MapIndexToZeitraum(int indx, out int val)
        {
            // Positions 1 to 12 return the month itself, and 13 to 16 return 41 to 44 (position 14
            // gives 41 + 14 - 13 = 42). Position 0 returns false with val 0. Any other position,
            // including -1 for no selection, returns 19.
            val = default(int);
            if (indx == 0) // "leer"
            {
                return false;
            }
            else if (1 <= indx && indx <= 12)
            {
                val = indx;
            }
            else if (13 <= indx && indx <= 16)
            {
                val = 41 + indx - 13;
            }
            else
            {
                val = 19;
            }
            return true;
        }

        /// <summary>
        /// Durch Übergabe des Zeitraum-Wertes wird der wie definierte Auswahlindex
        /// für die Comboliste bestimmt.
        /// </summary>
        /// <param name="zr">Ganzzahliger Zeitraum-Wert</param>
        /// <returns>Index der Zeitraum-Auswahl</returns>
        private int MapZeitraumToIndex(int? zr)
        {
            // Reverse of MapIndexToZeitraum: 1 to 12 map to themselves and 41 to 44 map to 13 to
            // 16 (43 gives 43 - 41 + 13 = 15). 19 maps to 17, and null or any other value maps to
            // 0.
            if (zr != null)
            {
                int val = zr.Value;
                if (1 <= val && val <= 12)
                {
                    return val;
                }
                else if (41 <= val && val <= 44)
                {
                    return val - 41 + 13;
                }
                else if (val == 19)
                {
                    return 17;
                }
            }
            return 0;
        }

        private void btnSearchFA_Click(object sender, EventArgs e)
        {
            // Needs a client number from the parent dialog. The chosen list entry supplies both
            // the displayed office name and _FANr.
            if (_parentDlg != null)
            {
                int mdtNr = _parentDlg.CurrentMandantNr;
                if (mdtNr != 0)
                {
                    List<SteuernummerFinanzamt> listFAs = null;
                    // If Bo cannot list the client's offices, only a message is shown and no field
                    // changes.
                    if (_parentDlg.Bo.GetFinanzaemterDesMandanten(mdtNr, out listFAs))
                    {
                        MdtFASucheDlg dlg = new MdtFASucheDlg(mdtNr, listFAs);
                        if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                        {
                            if (dlg.SelectedIndex != -1)
                            {
                                int indx = dlg.SelectedIndex;
                                textFinanzamt.Text = listFAs[indx].FinanzamtsName;
                                _FANr = listFAs[indx].FinanzamtsNr.ToString();

                                // The tax number is overwritten only when it is empty or the file
                                // number type is already Steuernummer (position 0), and the type
                                // is then set to Steuernummer. A filled-in file number of another
                                // type is kept.
                                if (string.IsNullOrEmpty(textStNr.Text) || comboBoxAZArt.SelectedIndex == 0)
                                {
                                    textStNr.Text = listFAs[indx].Steuernummer;
                                    comboBoxAZArt.SelectedIndex = 0; // "Steuernummer"
                                }
                            }
                            // The check runs after any OK, even when nothing was selected.
                            _parentDlg.StartCheckRequest();
                        }
                    }
                    else
                    {
                        MessageBox.Show("Die Ermittlung der Finanzämter des Mandanten ist nicht möglich. " +
                            "Bitte überprüfen Sie die Eingabe der Mandantennummer.");
                    }
                }
                else
                {
                    MessageBox.Show("Vor der Ermittlung der Finanzämter ist die Eingabe der Mandantennummer erforderlich.");
                }
            }
        }

        private string GetFinanzamtName(int mdtNr, string faNr)
        {
            // A missing or non-numeric office number returns an empty string without asking Bo.
            int queryNr;
            if (!int.TryParse(faNr, out queryNr))
            {
                return string.Empty;
            }
            
            List<SteuernummerFinanzamt> listFAs = null;
            if (_parentDlg.Bo.GetFinanzaemterDesMandanten(mdtNr, out listFAs))
            {
                // FirstOrDefault returns null, not an empty string, when the client has no office
                // with that number.
                return (from p in listFAs where p.FinanzamtsNr == queryNr select p.FinanzamtsName).FirstOrDefault();
            }
            return string.Empty;
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only shows a fixed information box about suspension of enforcement; nothing is
            // stored.
            MessageBox.Show(this, "Eine Aussetzung der Vollziehung kommt nur unter den Voraussetzungen des § 361 Abgabenordnung (AO) in Betracht. Zur Prüfung dieser Voraussetzung ist eine Einspruchsbegründung erforderlich." +
                "\n Bitte beachten Sie: Soweit der Einspruch endgültig keinen Erfolg haben sollte, ist gemäß § 237 Abs. 1 Satz 1 der Abgabenordnung der geschuldete Betrag, hinsichtlich dessen die Vollziehung des angefochtenen Steuerbescheids ausgesetzt wurde, mit 0, 5 % für jeden vollen Monat zu verzinsen.",
                "Aussetzung der Vollziehung");
        }

        /// <summary>
        /// Erstellt einen sprechenden Titel für den Einspruch, der überall benutzt werden kann.
        /// </summary>
        /// <param name="esp">Einspruchsdaten</param>
        /// <returns></returns>
        public string BuildTitleString(IeEinspruch esp)
        {
            // The record must not be null, since its act type is read at once.
            StringBuilder format = new StringBuilder("eEinspruch zum ");

            // Acts for the same tax share a noun. The two assessment acts replace the whole
            // prefix, and _UNDEFINED or any type not listed returns an empty title.
            switch (esp.Verwaltungsakt)
            {
                case eEinspruchType.Einkommensteuer_Festsetzung:
                case eEinspruchType.Einkommensteuer_Vorauszahlung:
                    format.Append("Einkommensteuerbescheid ");
                    break;
                case eEinspruchType.Gewerbesteuer_Festsetzung:
                    format.Append("Gewerbesteuerbescheid ");
                    break;
                case eEinspruchType.Koerperschaftsteuer_Festsetzung:
                case eEinspruchType.Koerperschaftsteuer_Vorauszahlung:
                    format.Append("Körperschaftssteuerbescheid ");
                    break;
                case eEinspruchType.Lohnsteuer_Festsetzung:
                    format.Append("Lohnsteuerbescheid ");
                    break;
                case eEinspruchType.Umsatzsteuer_Festsetzung:
                case eEinspruchType.Umsatzsteuer_Vorauszahlung:
                    format.Append("Umsatzsteuerbescheid ");
                    break;
                case eEinspruchType.Erbschaftsteuer_Festsetzung:
                    format.Append("Erbsteuerbescheid ");
                    break;
                case eEinspruchType.Grunderwerbsteuer_Festsetzung:
                    format.Append("Grunderwerbssteuerbescheid ");
                    break;
                case eEinspruchType.Schenkungsteuer_Festsetzung:
                    format.Append("Schenkungssteuerbescheid ");
                    break;
                case eEinspruchType.EinheitsbewertungFeststellung:
                case eEinspruchType.EinheitsbewertungErbengemeinschaft:
                    format.Clear();
                    format.Append("eEinspruch zu Feststellungen ");
                    break;
                default:
                    return string.Empty;
            }
            // The period text is appended directly after the noun and the year follows with no
            // separator. A monthly VAT advance for March 2023 gives eEinspruch zum
            // Umsatzsteuerbescheid 03.2023, a quarter gives 3.Quart.2023, and no period adds
            // nothing.
            int indx = MapZeitraumToIndex(esp.Zeitraum);
            if (indx != 17) // "Jahr" -> ist schon durch Verwaltungsakt definiert, verursacht nur Doppelnennung
            {
                format.Append(_gValidPeriods[indx]);
            }

            if (esp.Veranlagungsjahr != 0)
            {
                format.AppendFormat("{0}", esp.Veranlagungsjahr);
            }
            if (esp.Bescheiddatum != null)
            {
                // The date uses the current culture's short date pattern.
                format.AppendFormat(" vom {0:d}", esp.Bescheiddatum.Value);
            }
            return format.ToString();
        }

        public void ValidateZeitraum()
        {
            // Asks the user to confirm the period, with the parent dialog as owner. No only moves
            // focus to the period combo, and Yes does nothing.
            var result = MessageBox.Show(_parentDlg, "Ist der gewählte Zeitraum korrekt?", 
                "Hinweis", MessageBoxButtons.YesNo);
            if (result == DialogResult.No)
            {
                comboBoxEditZeitraum.Focus();
            }
        }

        private void comboBoxVerwAkt_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs both for choices the user makes and when RefreshData sets the act.
            var esp = _parentDlg.Einspruch;

            // Positions 9 and 10 are the inheritance and gift tax acts in the static tables. For
            // them the cut-off date editor replaces period and year, and the label text changes
            // with it.
            if (comboBoxVerwAkt.SelectedIndex == 9 || comboBoxVerwAkt.SelectedIndex == 10)
            {
                textEditStichtag.Visible = true;
                comboBoxEditZeitraum.Visible = false;
                textVeranlagungsjahr.Visible = false;
                lblZeitraum.Text = "Stichtag";
            }
            else
            {
                textEditStichtag.Visible = false;
                lblZeitraum.Text = "Zeitraum";
                comboBoxEditZeitraum.Visible = true;
                textVeranlagungsjahr.Visible = true;

                eEinspruchType enTyp = MapIndexToVerwaltungsAkt(comboBoxVerwAkt.SelectedIndex);
                // Year and period are enabled only if EnableItems left the fields open and Bo
                // rates them relevant for the newly chosen act.
                textVeranlagungsjahr.Enabled = _globalEnableControls ?
                    _parentDlg.Bo.IstVeranlagungsjahrRelevant(enTyp) : false;

                if (textVeranlagungsjahr.Enabled)
                {
                    // Values are reloaded from the parent's stored record, not from the fields, so
                    // an unsaved year or period is replaced when the act changes. A disabled field
                    // is emptied.
                    textVeranlagungsjahr.Text = (esp.Veranlagungsjahr != 0) ? esp.Veranlagungsjahr.ToString() : string.Empty;
                }
                else
                {
                    textVeranlagungsjahr.Text = string.Empty;
                }

                comboBoxEditZeitraum.Enabled = _globalEnableControls ?
                    _parentDlg.Bo.IstZeitraumRelevant(enTyp) : false;

                // A disabled period is reset to position 0, which Store saves as null.
                comboBoxEditZeitraum.SelectedIndex = comboBoxEditZeitraum.Enabled ? MapZeitraumToIndex(esp.Zeitraum) : 0;
            }

            // Outside RefreshData the new act is announced to the other controls and a check is
            // started.
            if (_bInitPhase == false)
            {
                eEinspruchType enType = MapIndexToVerwaltungsAkt(comboBoxVerwAkt.SelectedIndex);
                _parentDlg.DeclareEvent(this, new eEinspruchEventSpecificArgs<eEinspruchType>(eEinspruchEventArgs.EventType._VERWALTUNGSAKT_CHANGED, enType));
                _parentDlg.StartCheckRequest();
            }
            // Runs in every case, also during RefreshData, to update contact person and tax office
            // for the act's category.
            CheckVerwaltungsakte();
        }

        #region Methoden für Anzeige der Kontrollfelder
        
        /// <summary>
        /// Übernimmt die eingetretenen Geschehnisse vom BO zu Feldfehlern und versorgt
        /// die vorbereiteten LabelControls entsprechend.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl[] arrLblStopIcons;

        /// <summary>
        /// Maps a check result code to the field that gets focus: 0 act, 1 period, 2 year, 3 notice
        /// date, 4, 6 and 7 tax number, 5 cut-off date, 8 the tax office search button. Other codes
        /// do nothing. Text fields get their content selected first, so typing replaces it.
        /// </summary>
        private void SetFieldFocus(int code)
        {
            switch (code)
            {
                case 0:
                    comboBoxVerwAkt.Focus();
                    break;
                case 1:
                    comboBoxEditZeitraum.Focus();
                    break;
                case 2:
                    textVeranlagungsjahr.SelectAll();
                    textVeranlagungsjahr.Focus();
                    break;
                case 3:
                    textBescheidDt.SelectAll();
                    textBescheidDt.Focus();
                    break;
                case 4: // kein gültiges FA
                case 6: // Steuernummer nicht korrekt
                case 7:
                    
                    textStNr.SelectAll();
                    textStNr.Focus();
                    break;
                case 5:
                    textEditStichtag.SelectAll();
                    textEditStichtag.Focus();
                    break;
                case 8:
                    btnSearchFA.Focus();
                    break;
            }
        }

        private void checkAdV_CheckedChanged(object sender, EventArgs e)
        {
            // The radio group is made read-only, not disabled, while the box is unchecked.
            radioGroupAdV.Properties.ReadOnly = !checkAdV.Checked;
            
            if (_bInitPhase == false)
            {
                // The value sent is true when no suspension is requested or full suspension is
                // chosen, and false only for a checked box with partial suspension. This matches
                // what the radio handler sends while the box is checked.
                bool hideAdV = !checkAdV.Checked || (bool)radioGroupAdV.EditValue;
                _parentDlg.DeclareEvent(this, 
                    new eEinspruchEventSpecificArgs<bool>(eEinspruchEventArgs.EventType._REFRESH_BEGRUENDUNGEN, hideAdV));
            }
        }

        private void radioGroupAdV_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bInitPhase == false)
            {
                // Sends the selected item's value, true for full and false for partial suspension,
                // whether or not the box is checked.
                if ((bool)radioGroupAdV.EditValue == true)
                {
                    _parentDlg.DeclareEvent(this,
                        new eEinspruchEventSpecificArgs<bool>(eEinspruchEventArgs.EventType._REFRESH_BEGRUENDUNGEN, true));
                }
                else
                {
                    _parentDlg.DeclareEvent(this,
                        new eEinspruchEventSpecificArgs<bool>(eEinspruchEventArgs.EventType._REFRESH_BEGRUENDUNGEN, false));
                }
            }
        }

        /// <summary>
        /// Needs the stop labels created in Load. Error codes 0 to 8 are keys of errorDescr, and
        /// arrPosOfStops maps each one to an icon slot. Code 5 (cut-off date) shares slot 1 with
        /// the period because both sit on the same row. Codes 4, 6 and 7 share the tax number slot,
        /// code 8 uses the tax office slot, and keys outside 0 to 8 are ignored.
        /// </summary>
        private void DisplayCheckResults(Dictionary<int, string> errorDescr)
        {
            // Zuordnung von Feldern (als Index) auf Stop-Icons
            int[] arrPosOfStops = { 0, 1, 2, 3, 4, 1, 4, 4, 5 };

            // Every icon is hidden first, so only codes in the current result stay visible.
            Array.ForEach<DevExpress.XtraEditors.LabelControl>(arrLblStopIcons, 
                (DevExpress.XtraEditors.LabelControl lbl) => { lbl.Visible = false; });

            for (int i = 0; i <= 8; i++)
            {
                string tooltip;
                if (errorDescr.TryGetValue(i, out tooltip))
                {
                    // When several codes share a slot, the higher code is handled last and its
                    // image and tooltip win. With codes 4 and 6 both present, the tax number icon
                    // shows the text for 6.
                    int pos = arrPosOfStops[i];
                    arrLblStopIcons[pos].Appearance.ImageIndex = 916;

                    // A text starting with WARNING: loses those 8 characters and gets image index
                    // 40 instead of 916.
                    if (tooltip.IndexOf("WARNING:") == 0)
                    {
                        tooltip = tooltip.Substring(8);
                        arrLblStopIcons[pos].Appearance.ImageIndex = 40;
                    }

                    arrLblStopIcons[pos].ToolTip = tooltip;
                    arrLblStopIcons[pos].Visible = true;
                    // setzt den Fokus nach vorn, das Icon kann durch den Editor-Control überdeckt 
                    // worden sein
                    arrLblStopIcons[pos].BringToFront(); 
                }
            }
        }

        #endregion Methoden für Anzeige der Kontrollfelder

        private void comboBoxEditZeitraum_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Period changes made during RefreshData start no check.
            if (_bInitPhase == false)
            {
                _parentDlg.StartCheckRequest();
            }
        }
        #region Text field focus managing


        private void TextFields_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Starts the check each time the year, tax number or a date field validates. It never
            // cancels, so focus can always leave the field, and errors appear as stop icons
            // instead.
            _parentDlg.StartCheckRequest();
            e.Cancel = false;
        }

        #endregion Text field focus managing


        private void btnFristensuche_Click(object sender, EventArgs e)
        {
            // PrepareStore on the parent runs first; if it returns false, nothing else happens. A
            // selected notice is loaded into the record by Bo, and then the parent dialog
            // refreshes.
            if (_parentDlg.PrepareStore(_parentDlg.Einspruch, true))
            {
                if (_parentDlg.Einspruch.MandantNr > 0)
                {
                    int selBescheid;
                    if (_parentDlg.Bo.SelectFristenbuchAuswahl(_parentDlg.Handle, _parentDlg.Einspruch.MandantNr, out selBescheid))
                    {
                        if (_parentDlg.Bo.LoadEinspruchFromBescheid(selBescheid))
                        {
                            _parentDlg.RefreshData();
                        }
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Zum Aufruf der Bescheidauswahl ist die Angabe einer Mandantennummer erforderlich.");
                }
            }
        }

        /// <summary>
        /// Ermöglicht das Propagieren des Inhalts in anderen Controls, ohne dass der BO geholt
        /// werden muss.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textFristKontrollNr_EditValueChanged(object sender, EventArgs e)
        {
            // Sends the raw text, even if it is not numeric, with the event type
            // _FRISTKONTROLLNUMBER_CHANCED.
            if (_bInitPhase == false)
            {
                _parentDlg.DeclareEvent(this, 
                    new eEinspruchEventSpecificArgs<string>(eEinspruchEventArgs.EventType._FRISTKONTROLLNUMBER_CHANCED, textFristKontrollNr.Text));
            }
        }

        #region Handling Ansprechpartner

        /// <summary>
        /// Client number set in Load and by the client changed event. Zero or a negative number
        /// makes CheckVerwaltungsakte do nothing.
        /// </summary>
        private int _currentMandantNr;

        private void CheckVerwaltungsakte()
        {
            // Does nothing without a positive client number.
            if (_currentMandantNr > 0)
            {
                int retVal = 0;

                // Kategorien bestimmen: 0=keine, 1=Einkommensteuer, 2=sonstige
                switch (MapIndexToVerwaltungsAkt(comboBoxVerwAkt.SelectedIndex))
                {
                    case eEinspruchType._UNDEFINED:
                        retVal = 0;
                        break;
                    case eEinspruchType.Einkommensteuer_Festsetzung:
                    case eEinspruchType.Einkommensteuer_Vorauszahlung:
                        retVal = 1;
                        break;
                    default:
                        retVal = 2;
                        break;
                }
                // Income tax acts ask Bo for the Veranlagung contact and every other defined act
                // asks for the Pruefung contact, while an undefined act asks for none. A contact
                // that is found is announced with its employee number and its cached name.
                if (retVal > 0)
                {
                    IZustaendigkeit item = _parentDlg.Bo.GetAnsprechPartnerDesMandanten(_currentMandantNr, (retVal == 2) ? ProjektSachgebiet.Pruefung : ProjektSachgebiet.Veranlagung);
                    if (item != null)
                    {
                        Tuple<int, string> tpl = new Tuple<int, string>(item.MitarbeiterNr, _parentDlg.Bo.LoadMitarbeiternameFromCache(item));
                        _parentDlg.DeclareEvent(this, new eEinspruchEventSpecificArgs<Tuple<int, string>>(eEinspruchEventArgs.EventType._ANSPRECHPARTNER_CHANGED, tpl));
                    }
                }

                // FA-Adresse automatisch vervollständigen
                if (!_bInitPhase || string.IsNullOrWhiteSpace(textFinanzamt.Text))
                {
                    // During RefreshData the tax office is filled only when the office field is
                    // empty. Outside RefreshData the lookup runs every time and overwrites the
                    // fields.
                    List<SteuernummerFinanzamt> listFAs = null;
                    if (_parentDlg.Bo.GetFinanzaemterDesMandanten(_currentMandantNr, out listFAs))
                    {
                        // Exactly one office fills the name, _FANr and the tax number, the last
                        // one only outside RefreshData or when the field is empty. Zero or several
                        // offices clear all three, including a tax number typed by hand.
                        if (listFAs.Count == 1)
                        {
                            SteuernummerFinanzamt faItem = listFAs[0];
                            if (faItem != null)
                            {
                                textFinanzamt.Text = faItem.FinanzamtsName;
                                _FANr = faItem.FinanzamtsNr.ToString();

                                if (!_bInitPhase || string.IsNullOrEmpty(textStNr.Text))
                                {
                                    textStNr.Text = faItem.Steuernummer;
                                }
                            }
                        }
                        else
                        {
                            textFinanzamt.Text = string.Empty;
                            textStNr.Text = string.Empty;
                            _FANr = string.Empty;
                        }
                    }
                }
            }
        }
        #endregion Handling Ansprechpartner
        #region Designervorgaben
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer's component container owns imageCollection16 and is disposed with this
            // control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code


        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(eEinspruchVerwaltungsControl));
            this.groupVerwaltung = new System.Windows.Forms.GroupBox();
            this.comboBoxAZArt = new DevExpress.XtraEditors.ComboBoxEdit();
            this.textVeranlagungsjahr = new DevExpress.XtraEditors.TextEdit();
            this.comboBoxEditZeitraum = new DevExpress.XtraEditors.ComboBoxEdit();
            this.textFinanzamt = new DevExpress.XtraEditors.TextEdit();
            this.lblFinanzamt = new System.Windows.Forms.Label();
            this.textFristende = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new System.Windows.Forms.Label();
            this.textStNr = new DevExpress.XtraEditors.TextEdit();
            this.lblProjekt = new System.Windows.Forms.Label();
            this.btnFristensuche = new DevExpress.XtraEditors.SimpleButton();
            this.imageCollection16 = new DevExpress.Utils.ImageCollection(this.components);
            this.textFristKontrollNr = new DevExpress.XtraEditors.TextEdit();
            this.textBescheidDt = new DevExpress.XtraEditors.TextEdit();
            this.textProjekt = new DevExpress.XtraEditors.TextEdit();
            this.btnSearchFA = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxVerwAkt = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblVerwaltungsakt = new System.Windows.Forms.Label();
            this.lblZeitraum = new System.Windows.Forms.Label();
            this.lblBescheidDt = new System.Windows.Forms.Label();
            this.lblFristNr = new System.Windows.Forms.Label();
            this.groupVollziehung = new System.Windows.Forms.GroupBox();
            this.radioGroupAdV = new DevExpress.XtraEditors.RadioGroup();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.checkAdV = new DevExpress.XtraEditors.CheckEdit();
            this.textEditStichtag = new DevExpress.XtraEditors.TextEdit();
            this.groupVerwaltung.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxAZArt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textVeranlagungsjahr.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditZeitraum.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textFinanzamt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textFristende.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textStNr.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textFristKontrollNr.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBescheidDt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textProjekt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxVerwAkt.Properties)).BeginInit();
            this.groupVollziehung.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupAdV.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAdV.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditStichtag.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupVerwaltung
            // 
            this.groupVerwaltung.Controls.Add(this.comboBoxAZArt);
            this.groupVerwaltung.Controls.Add(this.textVeranlagungsjahr);
            this.groupVerwaltung.Controls.Add(this.comboBoxEditZeitraum);
            this.groupVerwaltung.Controls.Add(this.textFinanzamt);
            this.groupVerwaltung.Controls.Add(this.lblFinanzamt);
            this.groupVerwaltung.Controls.Add(this.textFristende);
            this.groupVerwaltung.Controls.Add(this.label1);
            this.groupVerwaltung.Controls.Add(this.textStNr);
            this.groupVerwaltung.Controls.Add(this.lblProjekt);
            this.groupVerwaltung.Controls.Add(this.btnFristensuche);
            this.groupVerwaltung.Controls.Add(this.textFristKontrollNr);
            this.groupVerwaltung.Controls.Add(this.textBescheidDt);
            this.groupVerwaltung.Controls.Add(this.textProjekt);
            this.groupVerwaltung.Controls.Add(this.btnSearchFA);
            this.groupVerwaltung.Controls.Add(this.comboBoxVerwAkt);
            this.groupVerwaltung.Controls.Add(this.lblVerwaltungsakt);
            this.groupVerwaltung.Controls.Add(this.lblZeitraum);
            this.groupVerwaltung.Controls.Add(this.lblBescheidDt);
            this.groupVerwaltung.Controls.Add(this.lblFristNr);
            this.groupVerwaltung.Location = new System.Drawing.Point(6, 0);
            this.groupVerwaltung.Name = "groupVerwaltung";
            this.groupVerwaltung.Size = new System.Drawing.Size(420, 137);
            this.groupVerwaltung.TabIndex = 0;
            this.groupVerwaltung.TabStop = false;
            this.groupVerwaltung.Text = "Verwaltungsakt";
            // 
            // comboBoxAZArt
            // 
            this.comboBoxAZArt.EditValue = "Steuernummer";
            this.comboBoxAZArt.Location = new System.Drawing.Point(12, 108);
            this.comboBoxAZArt.Name = "comboBoxAZArt";
            this.comboBoxAZArt.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxAZArt.Properties.DropDownRows = 3;
            this.comboBoxAZArt.Properties.Items.AddRange(new object[] {
            "Steuernummer",
            "Einheitswertaktenzeichen",
            "Bedarfsbewertungsaktenzeichen"});
            this.comboBoxAZArt.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxAZArt.Size = new System.Drawing.Size(109, 20);
            this.comboBoxAZArt.TabIndex = 8;
            // 
            // textVeranlagungsjahr
            // 
            this.textVeranlagungsjahr.EditValue = "8888";
            this.textVeranlagungsjahr.Location = new System.Drawing.Point(192, 64);
            this.textVeranlagungsjahr.Name = "textVeranlagungsjahr";
            this.textVeranlagungsjahr.Properties.ValidateOnEnterKey = true;
            this.textVeranlagungsjahr.Size = new System.Drawing.Size(32, 20);
            this.textVeranlagungsjahr.TabIndex = 5;
            this.textVeranlagungsjahr.Validating += new System.ComponentModel.CancelEventHandler(this.TextFields_Validating);
            // 
            // comboBoxEditZeitraum
            // 
            this.comboBoxEditZeitraum.EditValue = "4.Quartal";
            this.comboBoxEditZeitraum.Location = new System.Drawing.Point(126, 64);
            this.comboBoxEditZeitraum.Name = "comboBoxEditZeitraum";
            this.comboBoxEditZeitraum.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditZeitraum.Properties.DropDownRows = 3;
            this.comboBoxEditZeitraum.Size = new System.Drawing.Size(64, 20);
            this.comboBoxEditZeitraum.TabIndex = 4;
            this.comboBoxEditZeitraum.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditZeitraum_SelectedIndexChanged);
            // 
            // textFinanzamt
            // 
            this.textFinanzamt.Enabled = false;
            this.textFinanzamt.Location = new System.Drawing.Point(292, 108);
            this.textFinanzamt.Name = "textFinanzamt";
            this.textFinanzamt.Size = new System.Drawing.Size(97, 20);
            this.textFinanzamt.TabIndex = 34;
            this.textFinanzamt.TabStop = false;
            // 
            // lblFinanzamt
            // 
            this.lblFinanzamt.AutoSize = true;
            this.lblFinanzamt.Location = new System.Drawing.Point(230, 112);
            this.lblFinanzamt.Name = "lblFinanzamt";
            this.lblFinanzamt.Size = new System.Drawing.Size(56, 13);
            this.lblFinanzamt.TabIndex = 33;
            this.lblFinanzamt.Text = "Finanzamt";
            // 
            // textFristende
            // 
            this.textFristende.Enabled = false;
            this.textFristende.Location = new System.Drawing.Point(292, 86);
            this.textFristende.Name = "textFristende";
            this.textFristende.Size = new System.Drawing.Size(119, 20);
            this.textFristende.TabIndex = 32;
            this.textFristende.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(230, 90);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 13);
            this.label1.TabIndex = 31;
            this.label1.Text = "Fristende";
            // 
            // textStNr
            // 
            this.textStNr.EditValue = "";
            this.textStNr.Location = new System.Drawing.Point(126, 108);
            this.textStNr.Name = "textStNr";
            this.textStNr.Properties.ValidateOnEnterKey = true;
            this.textStNr.Size = new System.Drawing.Size(98, 20);
            this.textStNr.TabIndex = 9;
            this.textStNr.Validating += new CancelEventHandler(this.TextFields_Validating);
            // 
            // lblProjekt
            // 
            this.lblProjekt.AutoSize = true;
            this.lblProjekt.Location = new System.Drawing.Point(230, 68);
            this.lblProjekt.Name = "lblProjekt";
            this.lblProjekt.Size = new System.Drawing.Size(41, 13);
            this.lblProjekt.TabIndex = 29;
            this.lblProjekt.Text = "Projekt";
            // 
            // btnFristensuche
            // 
            this.btnFristensuche.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.btnFristensuche.ImageOptions.ImageIndex = 0;
            this.btnFristensuche.ImageOptions.ImageList = this.imageCollection16;
            this.btnFristensuche.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleRight;
            this.btnFristensuche.Location = new System.Drawing.Point(391, 20);
            this.btnFristensuche.Name = "btnFristensuche";
            this.btnFristensuche.Size = new System.Drawing.Size(20, 20);
            this.btnFristensuche.TabIndex = 2;
            this.btnFristensuche.Click += new System.EventHandler(this.btnFristensuche_Click);
            // 
            // imageCollection16
            // 
            this.imageCollection16.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection16.ImageStream")));
            this.imageCollection16.Images.SetKeyName(0, "Auswahl.png");
            // 
            // textFristKontrollNr
            // 
            this.textFristKontrollNr.Enabled = false;
            this.textFristKontrollNr.Location = new System.Drawing.Point(126, 20);
            this.textFristKontrollNr.Name = "textFristKontrollNr";
            this.textFristKontrollNr.Size = new System.Drawing.Size(263, 20);
            this.textFristKontrollNr.TabIndex = 1;
            this.textFristKontrollNr.EditValueChanged += new System.EventHandler(this.textFristKontrollNr_EditValueChanged);
            // 
            // textBescheidDt
            // 
            this.textBescheidDt.Location = new System.Drawing.Point(126, 86);
            this.textBescheidDt.Name = "textBescheidDt";
            this.textBescheidDt.Properties.Mask.EditMask = @"([012]?[1-9]|[123]0|31)\.(0?[1-9]|1[012])\.([123][0-9])?[0-9][0-9]";
            this.textBescheidDt.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textBescheidDt.Properties.ValidateOnEnterKey = true;
            this.textBescheidDt.Size = new System.Drawing.Size(98, 20);
            this.textBescheidDt.TabIndex = 7;
            this.textBescheidDt.Leave += new System.EventHandler(this.textDatumField_Leave);
            this.textBescheidDt.Validating += new System.ComponentModel.CancelEventHandler(this.TextFields_Validating);
            // 
            // textProjekt
            // 
            this.textProjekt.Enabled = false;
            this.textProjekt.Location = new System.Drawing.Point(292, 64);
            this.textProjekt.Name = "textProjekt";
            this.textProjekt.Size = new System.Drawing.Size(119, 20);
            this.textProjekt.TabIndex = 24;
            this.textProjekt.TabStop = false;
            // 
            // btnSearchFA
            // 
            this.btnSearchFA.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.btnSearchFA.ImageOptions.ImageIndex = 0;
            this.btnSearchFA.ImageOptions.ImageList = this.imageCollection16;
            this.btnSearchFA.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleRight;
            this.btnSearchFA.Location = new System.Drawing.Point(391, 108);
            this.btnSearchFA.Name = "btnSearchFA";
            this.btnSearchFA.Size = new System.Drawing.Size(20, 20);
            this.btnSearchFA.TabIndex = 10;
            this.btnSearchFA.Click += new System.EventHandler(this.btnSearchFA_Click);
            // 
            // comboBoxVerwAkt
            // 
            this.comboBoxVerwAkt.Location = new System.Drawing.Point(126, 42);
            this.comboBoxVerwAkt.Name = "comboBoxVerwAkt";
            this.comboBoxVerwAkt.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxVerwAkt.Properties.DropDownRows = 3;
            this.comboBoxVerwAkt.Size = new System.Drawing.Size(285, 20);
            this.comboBoxVerwAkt.TabIndex = 3;
            this.comboBoxVerwAkt.SelectedIndexChanged += new System.EventHandler(this.comboBoxVerwAkt_SelectedIndexChanged);
            // 
            // lblVerwaltungsakt
            // 
            this.lblVerwaltungsakt.AutoSize = true;
            this.lblVerwaltungsakt.Location = new System.Drawing.Point(12, 46);
            this.lblVerwaltungsakt.Name = "lblVerwaltungsakt";
            this.lblVerwaltungsakt.Size = new System.Drawing.Size(81, 13);
            this.lblVerwaltungsakt.TabIndex = 19;
            this.lblVerwaltungsakt.Text = "Verwaltungsakt";
            // 
            // lblZeitraum
            // 
            this.lblZeitraum.AutoSize = true;
            this.lblZeitraum.Location = new System.Drawing.Point(12, 68);
            this.lblZeitraum.Name = "lblZeitraum";
            this.lblZeitraum.Size = new System.Drawing.Size(49, 13);
            this.lblZeitraum.TabIndex = 18;
            this.lblZeitraum.Text = "Zeitraum";
            // 
            // lblBescheidDt
            // 
            this.lblBescheidDt.AutoSize = true;
            this.lblBescheidDt.Location = new System.Drawing.Point(12, 90);
            this.lblBescheidDt.Name = "lblBescheidDt";
            this.lblBescheidDt.Size = new System.Drawing.Size(79, 13);
            this.lblBescheidDt.TabIndex = 17;
            this.lblBescheidDt.Text = "Bescheiddatum";
            // 
            // lblFristNr
            // 
            this.lblFristNr.AutoSize = true;
            this.lblFristNr.Location = new System.Drawing.Point(12, 24);
            this.lblFristNr.Name = "lblFristNr";
            this.lblFristNr.Size = new System.Drawing.Size(109, 13);
            this.lblFristNr.TabIndex = 15;
            this.lblFristNr.Text = "FristenkontrollbuchNr";
            // 
            // groupVollziehung
            // 
            this.groupVollziehung.Controls.Add(this.radioGroupAdV);
            this.groupVollziehung.Controls.Add(this.linkLabel1);
            this.groupVollziehung.Controls.Add(this.checkAdV);
            this.groupVollziehung.Location = new System.Drawing.Point(6, 143);
            this.groupVollziehung.Name = "groupVollziehung";
            this.groupVollziehung.Size = new System.Drawing.Size(420, 79);
            this.groupVollziehung.TabIndex = 1;
            this.groupVollziehung.TabStop = false;
            this.groupVollziehung.Text = "Aussetzung der Vollziehung gem. § 361 AO";
            // 
            // radioGroupAdV
            // 
            this.radioGroupAdV.Location = new System.Drawing.Point(19, 46);
            this.radioGroupAdV.Name = "radioGroupAdV";
            this.radioGroupAdV.Properties.AppearanceReadOnly.BackColor = System.Drawing.Color.White;
            this.radioGroupAdV.Properties.AppearanceReadOnly.ForeColor = System.Drawing.Color.DarkGray;
            this.radioGroupAdV.Properties.AppearanceReadOnly.Options.UseBackColor = true;
            this.radioGroupAdV.Properties.AppearanceReadOnly.Options.UseForeColor = true;
            this.radioGroupAdV.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupAdV.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "vollständige Aussetzung"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "teilweise Aussetzung")});
            this.radioGroupAdV.Size = new System.Drawing.Size(342, 24);
            this.radioGroupAdV.TabIndex = 12;
            this.radioGroupAdV.SelectedIndexChanged += new System.EventHandler(this.radioGroupAdV_SelectedIndexChanged);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(205, 25);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(187, 13);
            this.linkLabel1.TabIndex = 11;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Bitte beachten Sie folgende Hinweise ";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // checkAdV
            // 
            this.checkAdV.Location = new System.Drawing.Point(6, 22);
            this.checkAdV.Name = "checkAdV";
            this.checkAdV.Properties.Caption = "Aussetzung beantragen";
            this.checkAdV.Size = new System.Drawing.Size(399, 19);
            this.checkAdV.TabIndex = 11;
            this.checkAdV.CheckedChanged += new System.EventHandler(this.checkAdV_CheckedChanged);
            // 
            // textEditStichtag
            // 
            this.textEditStichtag.Location = new System.Drawing.Point(132, 134);
            this.textEditStichtag.Name = "textEditStichtag";
            this.textEditStichtag.Properties.Mask.EditMask = @"([012]?[1-9]|[123]0|31)\.(0?[1-9]|1[012])\.([123][0-9])?[0-9][0-9]";
            this.textEditStichtag.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditStichtag.Properties.ValidateOnEnterKey = true;
            this.textEditStichtag.Size = new System.Drawing.Size(98, 20);
            this.textEditStichtag.TabIndex = 6;
            this.textEditStichtag.Leave += new System.EventHandler(this.textDatumField_Leave);
            this.textEditStichtag.Validating += new System.ComponentModel.CancelEventHandler(this.TextFields_Validating);
            // 
            // eEinspruchVerwaltungsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textEditStichtag);
            this.Controls.Add(this.groupVollziehung);
            this.Controls.Add(this.groupVerwaltung);
            this.Name = "eEinspruchVerwaltungsControl";
            this.Size = new System.Drawing.Size(432, 234);
            this.Load += new System.EventHandler(this.eEinspruchVerwaltungsControl_Load);
            this.groupVerwaltung.ResumeLayout(false);
            this.groupVerwaltung.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxAZArt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textVeranlagungsjahr.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditZeitraum.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textFinanzamt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textFristende.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textStNr.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textFristKontrollNr.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBescheidDt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textProjekt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxVerwAkt.Properties)).EndInit();
            this.groupVollziehung.ResumeLayout(false);
            this.groupVollziehung.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupAdV.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAdV.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditStichtag.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupVerwaltung;
		private DevExpress.XtraEditors.TextEdit textBescheidDt;
		private DevExpress.XtraEditors.TextEdit textProjekt;
		private DevExpress.XtraEditors.SimpleButton btnSearchFA;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxVerwAkt;
		private System.Windows.Forms.Label lblVerwaltungsakt;
		private System.Windows.Forms.Label lblZeitraum;
		private System.Windows.Forms.Label lblBescheidDt;
		private System.Windows.Forms.Label lblFristNr;
		private DevExpress.Utils.ImageCollection imageCollection16;
        /// <summary>
        /// Disabled by the designer; only EnableItems in the KException environment enables it.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit textFristKontrollNr;
        private DevExpress.XtraEditors.SimpleButton btnFristensuche;
        private System.Windows.Forms.Label lblProjekt;
        private DevExpress.XtraEditors.TextEdit textFinanzamt;
        private System.Windows.Forms.Label lblFinanzamt;
        private DevExpress.XtraEditors.TextEdit textFristende;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraEditors.TextEdit textStNr;
        private System.Windows.Forms.GroupBox groupVollziehung;
        private DevExpress.XtraEditors.CheckEdit checkAdV;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditZeitraum;
        private DevExpress.XtraEditors.TextEdit textVeranlagungsjahr;
        private System.Windows.Forms.LinkLabel linkLabel1;
        /// <summary>
        /// Lives directly on the control, outside groupVerwaltung, and the constructor moves it
        /// onto the period row.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit textEditStichtag;
        /// <summary>
        /// Item positions are cast to and from eEinspruchsAktenzeichentyp in Store and RefreshData,
        /// so their order must match that enum. EnableItems keeps this combo disabled.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxAZArt;
        /// <summary>
        /// The item values are true for full and false for partial suspension, and the handlers
        /// cast EditValue to bool.
        /// </summary>
        private DevExpress.XtraEditors.RadioGroup radioGroupAdV;
        #endregion Designervorgaben
    }
}
