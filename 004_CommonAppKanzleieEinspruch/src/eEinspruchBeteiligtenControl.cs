/*
 * Edits the participant section of an objection record: office, location, client, creation date,
 * authorized recipient, objecting party, responsible employee and main contact. The parent dialog
 * set through ParentDlg supplies both the record (Einspruch) and the business object (Bo) that
 * does every lookup, selection dialog and check. Load creates the stop icons and calls
 * RefreshData, which fills the controls while _initPhase is true. Store writes the controls back
 * to a record, and CheckChanged compares them with the dialog's record. User edits call
 * StartCheckRequest, and the results come back through OnEinspruchEvent as stop icons, focus
 * requests, enable changes or a new contact.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Common.Base.MFC.UIBase;
using DevExpress.XtraEditors;
using RConnect.Definitions;
using RConnect.Definitions.Enums;

namespace Common.App.Kanzlei.eEinspruch
{
    /// <summary>
    /// Summary description for eEinspruchBeteiligtenControl.
    /// </summary>
    public partial class eEinspruchBeteiligtenControl : XtraUserControl, IeEinspruchControl
	{
	
		#region Methods

		public eEinspruchBeteiligtenControl()
		{
			// The flag stays true until RefreshData finishes, so selection handlers fired while
			// the control is being filled do not start check requests.
			_initPhase = true;
			InitializeComponent();
			// One slot per entry of the field-code array in DisplayCheckResults. The slots are
			// filled in the Load handler, so DisplayCheckResults can only run after Load.
			lblStopIcons = new LabelControl[4];
			_hasEBV = false;
			_oldMandantNr = 0;
			_mdtNrEnableFlags = 0;
		}
		#endregion

		#region IeEinspruchControl Member
		/// <summary>
		/// Nearly every member dereferences this without a null check, so ParentDlg must be set
		/// before Load and before any other method is called.
		/// </summary>
		private eEinspruchDlg _parentDlg;
		private bool _initPhase;
		/// <summary>
		/// Records whether a recipient entry is selected. comboBoxEBV_SelectedIndexChanged only
		/// resets the address type when the selection moves between empty and non-empty.
		/// </summary>
		private bool _hasEBV;
		private LabelControl[] lblStopIcons;
	    /// <summary>
	    /// The last accepted client number. A switch away from a nonzero value shows a warning.
	    /// </summary>
	    private uint _oldMandantNr;
		/// <summary>
		/// Bit 1 is set while a Fristenkontrollbuch number exists and bit 2 while linked entries
		/// exist. The client fields may only be re-enabled while both bits are clear.
		/// </summary>
		private int _mdtNrEnableFlags;

		public eEinspruchDlg ParentDlg
		{
			private get { return _parentDlg; }
			set { _parentDlg = value; }
		}

		/// <summary>
		/// Returns false when the client number is empty, non-numeric or 0, and moves focus to that
		/// field, but it still writes every other value. A null record returns true and writes
		/// nothing.
		/// </summary>
		public bool Store(IeEinspruch esp)
		{
			bool res = true;

			if (esp != null)
			{
				DateTime dt;
				// An empty or unparsable date falls back to the current time.
				if (!DateTime.TryParse(textAngelegtAm.Text, out dt))
				{
					dt = DateTime.Now;
				}
				esp.Einspruchsdatum = dt;
				// Office and location come from Bo's current selection rather than the combo
				// boxes, because the combo handlers push every choice into Bo.
				esp.KanzleiNr = (int)_parentDlg.Bo.CurrentKanzleiNr;
				esp.KanzleiStandortNr = (int)_parentDlg.Bo.CurrentStandortNr;

				esp.Emfangsbevollmaechtigter = ToBeteiligter(comboBoxEBV.SelectedIndex, false);
				esp.EmfangsbevollmaechtigterAdressTyp = ToAdressTyp(comboBoxAdrTypEBV.SelectedIndex, false);
				esp.Einspruchsfuehrer = ToBeteiligter(comboBoxEinspruchfuehrer.SelectedIndex, true);
				esp.EinspruchsfuehrerAdressTyp = ToAdressTyp(comboBoxAdrTypEinspruchsfuehrer.SelectedIndex, true);

				// iMitarbeiter is reused for the employee, the main contact and the client number.
				// An unparsable value becomes 0 each time.
				int iMitarbeiter;
				if (!int.TryParse(textMitarbeiterNr.Text, out iMitarbeiter))
				{
					iMitarbeiter = 0;
				}
				esp.Mitarbeiter = esp.GetNewZustaendiger(esp.KanzleiNr, iMitarbeiter);

				if (!int.TryParse(textHauptAPNr.Text, out iMitarbeiter))
				{
					iMitarbeiter = 0;
				}
				esp.Hauptansprechpartner = esp.GetNewZustaendiger(esp.KanzleiNr, iMitarbeiter);

				if (!int.TryParse(textMdtNr.Text, out iMitarbeiter))
				{
					iMitarbeiter = 0;
				}
				esp.MandantNr = iMitarbeiter;
				if (iMitarbeiter == 0)
				{
					textMdtNr.Focus();
					res = false;
				}
				// The client id field is only written back in the DATA4U environment.
				if (_parentDlg.Bo.GetUmgebung() == RConnect.Definitions.Implementierung.DATA4U)
				{
					if (!int.TryParse(textMdtId.Text, out iMitarbeiter))
					{
						iMitarbeiter = 0;
					}
					esp.MandantId = iMitarbeiter;
				}
			}

			return res;
		}

		/// <summary>
		/// Marks a change in Bo for each field that differs from the dialog's record, then returns
		/// Bo's overall state, so changes marked elsewhere also count.
		/// </summary>
		public bool CheckChanged()
		{
			eEinspruchBO bo = _parentDlg.Bo;
			IeEinspruch esp = _parentDlg.Einspruch;
			if (esp.KanzleiNr != (int)_parentDlg.Bo.CurrentKanzleiNr || 
				esp.KanzleiStandortNr != (int)_parentDlg.Bo.CurrentStandortNr ||
				esp.Emfangsbevollmaechtigter != ToBeteiligter(comboBoxEBV.SelectedIndex, false) || 
				esp.EmfangsbevollmaechtigterAdressTyp != ToAdressTyp(comboBoxAdrTypEBV.SelectedIndex, false) ||
				esp.Einspruchsfuehrer != ToBeteiligter(comboBoxEinspruchfuehrer.SelectedIndex, true) ||
				esp.EinspruchsfuehrerAdressTyp != ToAdressTyp(comboBoxAdrTypEinspruchsfuehrer.SelectedIndex, true))
			{
				bo.MarkChange(true);
			}
			int iMitarbeiter;
			if (!int.TryParse(textMitarbeiterNr.Text, out iMitarbeiter))
			{
				iMitarbeiter = 0;
			}
			// A missing employee counts as unchanged as long as the field is empty or 0.
			if (esp.Mitarbeiter != null)
			{
				if (esp.Mitarbeiter.MitarbeiterNr != iMitarbeiter)
				{
					bo.MarkChange();
				}
			}
			else if (iMitarbeiter != 0)
			{
				bo.MarkChange();
			}
			if (!int.TryParse(textHauptAPNr.Text, out iMitarbeiter))
			{
				iMitarbeiter = 0;
			}
			if (esp.Hauptansprechpartner != null)
			{
				if (esp.Hauptansprechpartner.MitarbeiterNr != iMitarbeiter)
				{
					bo.MarkChange();
				}
			}
			else if (iMitarbeiter != 0)
			{
				bo.MarkChange();
			}
			if (!int.TryParse(textMdtNr.Text, out iMitarbeiter))
			{
				iMitarbeiter = 0;
			}
			if (esp.MandantNr != iMitarbeiter)
			{
				bo.MarkChange(true);
			}
			if (_parentDlg.Bo.GetUmgebung() == RConnect.Definitions.Implementierung.DATA4U)
			{
				if (!int.TryParse(textMdtId.Text, out iMitarbeiter))
				{
					iMitarbeiter = 0;
				}
				if (esp.MandantId != iMitarbeiter)
				{
					bo.MarkChange(true);
				}
			}
			return bo.HasChanged();
		}

		/// <summary>
		/// The status threshold is 2 in DERA and 1 otherwise. For example, status 2 locks the
		/// fields outside DERA but not in DERA. The employee and main contact fields are never
		/// locked here.
		/// </summary>
		public void EnableItems(int nStatus)
		{
			int nMinStatus = _parentDlg.Bo.GetUmgebung() == RConnect.Definitions.Implementierung.DERA ? 2 : 1;
			if (nStatus > nMinStatus)
			{
				comboBoxKanzlei.Enabled = false;
				comboBoxStandort.Enabled = false;
				textMdtNr.Enabled = false;
				textMdtName.Enabled = false;
				btnSearchMdt.Enabled = false;
				comboBoxEBV.Enabled = false;
				comboBoxAdrTypEBV.Enabled = false;
				comboBoxEinspruchfuehrer.Enabled = false;
				comboBoxAdrTypEinspruchsfuehrer.Enabled = false;
			}
			else
			{
				var esp = _parentDlg.Einspruch;
				// This branch only disables the client fields once the record has a client number
				// or id. It never re-enables them.
				if (esp != null && (esp.MandantNr != 0 || esp.MandantId != 0))
				{
					SetMandantEnable(false);
				}
			}

			if (_parentDlg.Bo.GetUmgebung() == RConnect.Definitions.Implementierung.DATA4U)
			{
				lblStandort.Visible = comboBoxStandort.Visible = false;
				comboBoxAdrTypEBV.Visible = false;
				// The EBV combo grows over the hidden address-type combo. With the designer sizes,
				// 162 + (318 − 317 + 95) = 258, so its right edge moves to 413.
				comboBoxEBV.Width += comboBoxAdrTypEBV.Left - comboBoxEBV.Right + comboBoxAdrTypEBV.Width;
				comboBoxAdrTypEinspruchsfuehrer.Visible = false;
				comboBoxEinspruchfuehrer.Width = comboBoxEBV.Width;
			}
		}

		/// <summary>
		/// Fills every field from esp. The office combo is set first, and its handler then loads
		/// the location list from Bo.
		/// </summary>
		public void RefreshData(IeEinspruch esp)
		{
			_initPhase = true;
			if (esp != null)
			{
				comboBoxKanzlei.Properties.Items.Clear();
				List<string> items = new List<string>();
				int index = _parentDlg.Bo.GetKanzleiAuswahl(items);
				foreach (string itm in items)
				{
					comboBoxKanzlei.Properties.Items.Add(itm);
				}
				comboBoxKanzlei.Properties.DropDownRows = items.Count;
				comboBoxKanzlei.SelectedIndex = index;

				// This is captured before a fixed client number is substituted, so in that case it
				// holds the stored value 0.
				_oldMandantNr = (uint) esp.MandantNr;

				MandantenType mdtType = MandantenType.Steuerpflichtiger;
				if (_parentDlg.Bo.GetUmgebung() == Implementierung.DERA)
				{
					// In DERA, a dialog-wide fixed client number fills a record that has none and
					// tells the other controls.
					if (_parentDlg.FixedMandantNr > 0 && esp.MandantNr == 0)
					{
						esp.MandantNr = _parentDlg.FixedMandantNr;
						_parentDlg.DeclareEvent(this, new eEinspruchEventSpecificArgs<Int32>(eEinspruchEventArgs.EventType._MANDANT_CHANGED, _parentDlg.FixedMandantNr));
					}
					textMdtNr.Text = (esp.MandantNr != 0 ? esp.MandantNr.ToString() : string.Empty);
					if (esp.MandantNr != 0)
					{
						string sMandArt;
						// DERA looks the client up by number and the other environment looks it up
						// by id. If there is no client or the lookup fails, mdtType stays
						// Steuerpflichtiger.
						if (_parentDlg.Bo.CheckMandant((uint)esp.MandantNr, out sMandArt, out mdtType))
						{
							textMdtName.Text = sMandArt;
						}
					}
				}
				else
				{
					textMdtNr.Text = (esp.MandantNr != 0 ? esp.MandantNr.ToString() : string.Empty);
					textMdtId.Text = (esp.MandantId != 0 ? esp.MandantId.ToString() : string.Empty);
					if (esp.MandantId != 0)
					{
						string sMandArt;
						if (_parentDlg.Bo.CheckMandant(esp.MandantId, out sMandArt, out mdtType))
						{
							textMdtName.Text = sMandArt;
						}
					}
				}

				textAngelegtAm.Text = esp.Einspruchsdatum.ToString("dd.MM.yyyy");

				// Setting up the combo fires comboBoxEBV_SelectedIndexChanged with the old _hasEBV
				// value, so the flag and the address type are set again afterwards.
				SetupEmpfangsbevollmaechtigterCBox(mdtType);
				_hasEBV = (esp.Emfangsbevollmaechtigter != eEinspruchsBeteiligte.None);
				if (_hasEBV)
				{
					// The +1 skips the empty first item of the recipient address-type list.
					comboBoxAdrTypEBV.SelectedIndex = (int)esp.EmfangsbevollmaechtigterAdressTyp + 1;
				}
				else
				{
					comboBoxAdrTypEBV.SelectedIndex = 0;
				}

				SetupEinspruchsfuehrerCBox(mdtType);
				// No offset is needed, because the objecting-party address list has no empty item.
				comboBoxAdrTypEinspruchsfuehrer.SelectedIndex = (int)esp.EinspruchsfuehrerAdressTyp;

				if (esp.Mitarbeiter != null && esp.Mitarbeiter.MitarbeiterNr != 0)
				{
					textMitarbeiterNr.Text = esp.Mitarbeiter.MitarbeiterNr.ToString();
					string sMitarbeiter = string.Empty;
					if (_parentDlg.Bo.CheckMitarbeiter((uint)esp.Mitarbeiter.MitarbeiterNr, out sMitarbeiter))
					{
						textMitarbeitername.Text = sMitarbeiter;
					}
				}
				textHauptAPNr.Text = (esp.Hauptansprechpartner != null && esp.Hauptansprechpartner.MitarbeiterNr != 0 ? esp.Hauptansprechpartner.MitarbeiterNr.ToString() : string.Empty);
				if (esp.Hauptansprechpartner != null && esp.Hauptansprechpartner.MitarbeiterNr != 0)
				{
					string sMitarbeiter = string.Empty;
					if (_parentDlg.Bo.CheckMitarbeiter((uint)esp.Hauptansprechpartner.MitarbeiterNr, out sMitarbeiter))
					{
						textHauptAPName.Text = sMitarbeiter;
					}
				}
				// During the init phase this only fills the main contact when the field is still
				// empty.
				UpdateMandantFields(esp.MandantNr);
				// The lock bits are rebuilt from the record. A record with both a
				// Fristenkontrollbuch number and linked entries starts with value 3.
				_mdtNrEnableFlags = 0;
				if (esp.FristenkontrollbuchNr > 0)
				{
					_mdtNrEnableFlags = 1;
				}
				if (esp.VerbundeneEintraege.Count > 0)
				{
					_mdtNrEnableFlags |= 2;
				}
			}
			_initPhase = false;
		}

		/// <summary>
		/// Each event type carries its own payload type. A payload that does not match the type
		/// expected by the cast throws InvalidCastException.
		/// </summary>
		public void OnEinspruchEvent(object sender, eEinspruchEventArgs eventArgs)
		{
			switch (eventArgs.Type)
			{
				case eEinspruchEventArgs.EventType._FRISTKONTROLLNUMBER_CHANCED:
					bool chg1 = CanEnableMandantChanging(eventArgs.Type, string.IsNullOrWhiteSpace(((eEinspruchEventSpecificArgs<string>)eventArgs).Arg));
					SetMandantEnable(chg1);
					break;
				case eEinspruchEventArgs.EventType._SETSTOPICONS:
					Dictionary<int, string> DicErrors = ((eEinspruchEventSpecificArgs<Dictionary<int, string>>)eventArgs).Arg;
					DisplayCheckResults(DicErrors);
					break;
				case eEinspruchEventArgs.EventType._SETFIELDFOCUS:
					SetFieldFocus(((eEinspruchEventSpecificArgs<int>)eventArgs).Arg);
					break;
				case eEinspruchEventArgs.EventType._VERBUNDENER_EINTRAG_CHANGED:
					bool chg2 = CanEnableMandantChanging(eventArgs.Type, ((eEinspruchEventSpecificArgs<int>)eventArgs).Arg == 0);
					SetMandantEnable(chg2);
					break;
				case eEinspruchEventArgs.EventType._ANSPRECHPARTNER_CHANGED:
					Tuple<int, string> Partner = ((eEinspruchEventSpecificArgs<Tuple<int, string>>)eventArgs).Arg;
					if (Partner != null)
					{
						// While filling, a new partner only fills an empty employee field, so an
						// employee stored in the record is kept.
						if (!_initPhase || string.IsNullOrEmpty(textMitarbeiterNr.Text))
						{
							textMitarbeiterNr.Text = (Partner.Item1 != 0 ? Partner.Item1.ToString() : string.Empty);
							textMitarbeitername.Text = Partner.Item2;
						}
					}
					break;
			}
		}

		#endregion

		#region private Members

		/// <summary>
		/// ToBeteiligter indexes this array: 2 to 4 are the person choices, 5 is Unternehmen, and
		/// 1, 6 and 7 are the recipient choices.
		/// </summary>
		private readonly eEinspruchsBeteiligte[] _gArrBeteiligte = {
															 eEinspruchsBeteiligte.None,
															 eEinspruchsBeteiligte.Kanzlei,
															 eEinspruchsBeteiligte.Steuerpflichtiger,
															 eEinspruchsBeteiligte.Ehegatte,
															 eEinspruchsBeteiligte.Steuerpflichtiger_Ehegatte,
															 eEinspruchsBeteiligte.Unternehmen,
															 eEinspruchsBeteiligte.EmpfangsbevollmaechtigterSteuerpflichtiger,
															 eEinspruchsBeteiligte.EmpfangsbevollmaechtigterUnternehmen
														 };

		/// <summary>
		/// Rebuilds the objecting-party list for the client type. In the init phase the selection
		/// comes from the record; otherwise the previous index is kept where it still fits.
		/// </summary>
		private void SetupEinspruchsfuehrerCBox(MandantenType mdtTyp)
		{
			IeEinspruch esp = _parentDlg.Einspruch;
			if (esp != null)
			{
				// Read before the list is cleared.
				int indx = comboBoxEinspruchfuehrer.SelectedIndex;
				comboBoxEinspruchfuehrer.Properties.Items.Clear();
				switch (mdtTyp)
				{
					case MandantenType.Steuerpflichtiger:
						comboBoxEinspruchfuehrer.Properties.Items.Add(@"Steuerpflichtiger");
						comboBoxEinspruchfuehrer.Properties.Items.Add(@"Ehegatte");
						comboBoxEinspruchfuehrer.Properties.Items.Add(@"Stpfl + Ehegatte");
						if (_initPhase)
						{
							indx = esp.Einspruchsfuehrer == eEinspruchsBeteiligte.Ehegatte ? 1 : esp.Einspruchsfuehrer == eEinspruchsBeteiligte.Steuerpflichtiger_Ehegatte ? 2 : 0;
						}
						else if (indx > 2)
						{
							indx = 0;
						}
						break;
					case MandantenType.Unternehmen:
						comboBoxEinspruchfuehrer.Properties.Items.Add(@"Unternehmen");
						indx = 0;
						break;
					case MandantenType.StpflUnternehmen:
						comboBoxEinspruchfuehrer.Properties.Items.Add(@"Steuerpflichtiger");
						comboBoxEinspruchfuehrer.Properties.Items.Add(@"Ehegatte");
						comboBoxEinspruchfuehrer.Properties.Items.Add(@"Stpfl + Ehegatte");
						comboBoxEinspruchfuehrer.Properties.Items.Add(@"Unternehmen");
						if (_initPhase)
						{
							// The index is the enum distance from Steuerpflichtiger, so the list
							// order must follow the enum order. A value before Steuerpflichtiger
							// becomes 0.
							indx = esp.Einspruchsfuehrer - eEinspruchsBeteiligte.Steuerpflichtiger;
							if (indx < 0)
								indx = 0;
						}
						break;
				}
				comboBoxEinspruchfuehrer.SelectedIndex = indx;
			}
		}

		/// <summary>
		/// In DERA the list always starts with an empty item and is rebuilt per client type.
		/// ToBeteiligter reads the item text, so positions may differ between types; Kanzlei is
		/// item 3 for StpflUnternehmen but item 2 for the others.
		/// </summary>
		private void SetupEmpfangsbevollmaechtigterCBox(MandantenType mdtTyp)
		{
			IeEinspruch esp = _parentDlg.Einspruch;
			if (esp != null)
			{
				int indx = 0;
				if (_parentDlg.Bo.GetUmgebung() == Implementierung.DERA)
				{
					indx = comboBoxEBV.SelectedIndex;
					comboBoxEBV.Properties.Items.Clear();
					comboBoxEBV.Properties.Items.Add(string.Empty);
					switch (mdtTyp)
					{
						case MandantenType.Steuerpflichtiger:
							comboBoxEBV.Properties.Items.Add(@"EBV Steuerpflichtiger");
							comboBoxEBV.Properties.Items.Add(@"Kanzlei");
							if (_initPhase)
							{
								indx = esp.Emfangsbevollmaechtigter == eEinspruchsBeteiligte.EmpfangsbevollmaechtigterSteuerpflichtiger
									? 1
									: esp.Emfangsbevollmaechtigter == eEinspruchsBeteiligte.Kanzlei ? 2 : 0;
							}
							else if (indx > 2)
							{
								indx = 0;
							}
							break;
						case MandantenType.Unternehmen:
							comboBoxEBV.Properties.Items.Add(@"EBV Unternehmen");
							comboBoxEBV.Properties.Items.Add(@"Kanzlei");
							if (_initPhase)
							{
								indx = esp.Emfangsbevollmaechtigter == eEinspruchsBeteiligte.EmpfangsbevollmaechtigterUnternehmen
									? 1
									: esp.Emfangsbevollmaechtigter == eEinspruchsBeteiligte.Kanzlei ? 2 : 0;
							}
							else if (indx > 2)
							{
								indx = 0;
							}
							break;
						case MandantenType.StpflUnternehmen:
							comboBoxEBV.Properties.Items.Add(@"EBV Unternehmen");
							comboBoxEBV.Properties.Items.Add(@"EBV Steuerpflichtiger");
							comboBoxEBV.Properties.Items.Add(@"Kanzlei");
							if (_initPhase)
							{
								indx = esp.Emfangsbevollmaechtigter == eEinspruchsBeteiligte.EmpfangsbevollmaechtigterUnternehmen
										   ? 1
										   : esp.Emfangsbevollmaechtigter ==
											 eEinspruchsBeteiligte.EmpfangsbevollmaechtigterSteuerpflichtiger
												 ? 2
												 : esp.Emfangsbevollmaechtigter == eEinspruchsBeteiligte.Kanzlei ? 3 : 0;
							}
							break;
					}
				}
				else
				{
					//Data4U
					indx = comboBoxEBV.SelectedIndex;
					// The designer list has three items, so the first call here shrinks it to an
					// empty item and Kanzlei.
					if (comboBoxEBV.Properties.Items.Count > 2)
					{
						comboBoxEBV.Properties.Items.Clear();
						comboBoxEBV.Properties.Items.Add(string.Empty);
						comboBoxEBV.Properties.Items.Add(@"Kanzlei");
					}
					if (_initPhase)
					{
						indx = esp.Emfangsbevollmaechtigter == eEinspruchsBeteiligte.Kanzlei ? 1 : 0;
					}
					else if (indx > 1)
					{
						indx = 0;
					}
				}
				comboBoxEBV.SelectedIndex = indx;
			}
		}

		#endregion

		#region MDT Suche handling

		/// <summary>
		/// Handle makes the control the owner of the selection dialog. Unlike validation, this path
		/// does not refresh the main contact and does not start a check request.
		/// </summary>
		private void btnSearchMdt_Click(object sender, EventArgs e)
		{
			uint mdtNr;
			string mdtName;
			int mdnId;
            MandantenType mdtType;

            if (_parentDlg.Bo.SelectMandant(Handle, out mdtNr, out mdtName, out mdnId, out mdtType))
			{
				textMdtNr.Text = mdtNr.ToString();
				textMdtName.Text = mdtName;
				textMdtId.Text = mdnId.ToString();
                SetupEinspruchsfuehrerCBox(mdtType);
                SetupEmpfangsbevollmaechtigterCBox(mdtType);
                _parentDlg.DeclareEvent(this, new eEinspruchEventSpecificArgs<Int32>(eEinspruchEventArgs.EventType._MANDANT_CHANGED, (int)mdtNr));
				// The warning only appears when a nonzero client is replaced. The first pick just
				// records the number.
				if (_oldMandantNr != mdtNr)
				{
					if (_oldMandantNr > 0)
					{
						MessageBox.Show(@"Achtung: Mit dem Ändern des Mandanten werden keine weiteren Felder aktualisiert. Bitte prüfen Sie alle gemachten Angaben!", @"Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					_oldMandantNr = mdtNr;
				}
			}
		}

		/// <summary>
		/// Both search buttons share this handler, and sender decides which number and name pair is
		/// filled. The current client number is passed to the lookup.
		/// </summary>
		private void btnMitarbeitersuche_Click(object sender, EventArgs e)
		{
			int mitarbeiterNr = 0;
			string mitarbeiterName = string.Empty;
			if (_parentDlg.Bo.SelectMitarbeiter(Handle, CurrentMandantNr, out mitarbeiterNr, out mitarbeiterName))
			{
				if (sender.Equals(btnMitarbeitersuche))
				{
					textMitarbeiterNr.Text = mitarbeiterNr.ToString();
					textMitarbeitername.Text = mitarbeiterName;
				}
				else if (sender.Equals(btnHauptansprechpartner))
				{
					textHauptAPNr.Text = mitarbeiterNr.ToString();
					textHauptAPName.Text = mitarbeiterName;
				}
			}
		}

		#endregion

		private void eEinspruchBeteiligtenControl_Load(object sender, EventArgs e)
		{
			if (_parentDlg != null)
			{
				// Each icon sits 18 pixels left of its field. For textMdtNr at (155, 64) that is
				// (137, 64).
				lblStopIcons[0] = _parentDlg.CreateStopLabel("lblStopIconMandant", new Point(textMdtNr.Left - 18, textMdtNr.Top));
				lblStopIcons[1] = _parentDlg.CreateStopLabel("lblStopIconEF", new Point(comboBoxEinspruchfuehrer.Left - 18, comboBoxEinspruchfuehrer.Top));
				// Objecting party and spouse errors share one label. If both are reported, the
				// spouse text from the later loop pass is shown.
				lblStopIcons[2] = lblStopIcons[1]; //EP+EH get one icon...
				lblStopIcons[3] = _parentDlg.CreateStopLabel("lblStopIconEBV", new Point(comboBoxEBV.Left - 18, comboBoxEBV.Top));
				Controls.AddRange(lblStopIcons);
				RefreshData(_parentDlg.Einspruch);
			}
		}

		/// <summary>
		/// Only the client-number code is handled. Other codes are ignored.
		/// </summary>
		private void SetFieldFocus( int code )
		{
			switch(code)
			{
				case (int)eEinspruchBO.FieldCodes.MANDANTNUMMER:
					textMdtNr.SelectAll();
					textMdtNr.Focus();
					break;
			}
		}

		#region Events

		private void comboBoxKanzlei_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The office must be set in Bo first, because the location list returned next depends
			// on it.
			_parentDlg.Bo.SetKanzlei(comboBoxKanzlei.SelectedIndex);

			List<string> items = new List<string>();
			int index = _parentDlg.Bo.GetStandortAuswahl(items);
			comboBoxStandort.Properties.Items.Clear();
			foreach (string itm in items)
			{
				comboBoxStandort.Properties.Items.Add(itm);
			}
			// The row count matches the item count, so every location is shown without scrolling.
			comboBoxStandort.Properties.DropDownRows = items.Count;
			comboBoxStandort.SelectedIndex = index;
			if (!_initPhase)
			{
				_parentDlg.StartCheckRequest();
			}
		}

		/// <summary>
		/// textMdtId's Validating is also wired here, but this handler always reads textMdtNr.
		/// Empty or non-numeric text skips all lookups, and the event is never cancelled, so a
		/// missing number only surfaces through Store and the check request.
		/// </summary>
		private void textMdtNr_Validating(object sender, CancelEventArgs e)
		{
			uint nr;
			int mdtId = 0;
			MandantenType mandType = MandantenType.Steuerpflichtiger;
			string mdt = string.Empty;
			bool bOk = uint.TryParse(textMdtNr.Text, out nr);
			if (bOk)
			{
				if (_parentDlg.Bo.GetUmgebung() == Implementierung.DATA4U)
				{
					bOk = _parentDlg.Bo.CheckMandant(nr, out mdt, out mdtId, out mandType);
				}
				else
				{
					bOk = _parentDlg.Bo.CheckMandant(nr, out mdt, out mandType);
				}
				if (bOk)
				{
					textMdtName.Text = mdt;
					if (_parentDlg.Bo.GetUmgebung() == Implementierung.DATA4U)
					{
						textMdtId.Text = mdtId.ToString();
					}
					SetupEinspruchsfuehrerCBox(mandType);
					SetupEmpfangsbevollmaechtigterCBox(mandType);
				}
				else
				{
					// An unknown number opens the selection dialog. If it is cancelled, the typed
					// text stays and nothing else changes.
					bOk = _parentDlg.Bo.SelectMandant(Handle, out nr, out mdt, out mdtId, out mandType);
					if (bOk)
					{
						textMdtNr.Text = nr.ToString();
						textMdtName.Text = mdt;
						textMdtId.Text = mdtId.ToString();
						SetupEinspruchsfuehrerCBox(mandType);
						SetupEmpfangsbevollmaechtigterCBox(mandType);
					}
				}
				if (bOk)
				{
					_parentDlg.DeclareEvent(this, new eEinspruchEventSpecificArgs<Int32>(eEinspruchEventArgs.EventType._MANDANT_CHANGED, (int)nr));

					// The main contact is only refreshed when the client really changes. The
					// warning only appears when a nonzero client is replaced.
					if (_oldMandantNr != nr)
					{
						UpdateMandantFields((int)nr);
						if (_oldMandantNr > 0)
						{
							MessageBox.Show(@"Achtung: Mit dem Ändern des Mandanten werden abgesehen von Steuernummer, Zuständiger Mitarbeiter und Hauptansprechpartner keine weiteren Felder aktualisiert.Bitte prüfen Sie alle gemachten Angaben!", @"Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
						_oldMandantNr = nr;
					}
				}
			}
			e.Cancel = false;
			_parentDlg.StartCheckRequest();
		}

		private void textMitarbeiterNr_Validating(object sender, CancelEventArgs e)
		{
			// Empty or whitespace input is accepted. An unknown or non-numeric number cancels
			// validation and keeps focus in the field.
			e.Cancel = false;
			if (!string.IsNullOrWhiteSpace(textMitarbeiterNr.Text))
			{
				uint nr;
				bool bOk = uint.TryParse(textMitarbeiterNr.Text, out nr);
				if (bOk)
				{
					string ma;
					bOk = _parentDlg.Bo.CheckMitarbeiter(nr, out ma);
					if (bOk)
					{
						textMitarbeitername.Text = ma;
					}
				}
				textMitarbeiterNr.ErrorText = bOk ? String.Empty : String.Format("Mitarbeiter mit Nummer {0} ist unbekannt", textMitarbeiterNr.Text);
				e.Cancel = !bOk;
			}
		}

		private void textHauptAPNr_Validating(object sender, CancelEventArgs e)
		{
			e.Cancel = false;
			if (!string.IsNullOrWhiteSpace( textHauptAPNr.Text ))
			{
				uint nr;
				bool bOk = uint.TryParse(textHauptAPNr.Text, out nr);
				if (bOk)
				{
					string ma;
					bOk = _parentDlg.Bo.CheckMitarbeiter(nr, out ma);
					if (bOk)
					{
						textHauptAPName.Text = ma;
					}
				}
				textHauptAPNr.ErrorText = bOk ? String.Empty : String.Format("Hauptansprechpartner mit Nummer {0} ist unbekannt", textHauptAPNr.Text);
				e.Cancel = !bOk;
			}
		}

		/// <summary>
		/// For the objecting party the index is shifted by 2. For example, 0 maps to
		/// Steuerpflichtiger, 2 to Stpfl + Ehegatte, and 3 (Unternehmen in the four-item list) to
		/// 5. A one-item list is always Unternehmen. For the recipient the index argument is
		/// ignored and the selected text decides. Out-of-range results give None.
		/// </summary>
		private eEinspruchsBeteiligte ToBeteiligter(int indx, bool bEinspruchsfuehrer)
		{
			if (bEinspruchsfuehrer)
			{
				if (comboBoxEinspruchfuehrer.Properties.Items.Count == 1)
				{
					indx = 5; // Unternehmen
				}
				else
				{
					indx += 2; //2 is offset for Stpfl + Ehegatte
				}
			}
			else
			{
                string txt = comboBoxEBV.SelectedItem != null ? comboBoxEBV.SelectedItem.ToString() : string.Empty;
                indx = txt == "EBV Unternehmen" ? 7 : (txt == "EBV Steuerpflichtiger" ? 6 : (txt == "Kanzlei" ? 1 : 0));
			}
			return (0 <= indx && indx < _gArrBeteiligte.Length) ? _gArrBeteiligte[indx] : eEinspruchsBeteiligte.None;
		}

		/// <summary>
		/// The recipient list has an empty item at 0, so 0 and 1 both give Hausanschrift. The
		/// objecting-party list has no empty item and is shifted: 0→Hausanschrift, 1→Postfach,
		/// 2→Großempfänger.
		/// </summary>
		private eEinspruchsAdressTyp ToAdressTyp(int indx, bool isEinspruchsfuehrer)
		{
			if (isEinspruchsfuehrer)
			{
				++indx;
			}
			switch (indx)
			{
				case 2: return eEinspruchsAdressTyp.Postfach;
				case 3: return eEinspruchsAdressTyp.Grossempfaenger;
				default: return eEinspruchsAdressTyp.Hausanschrift;
			}
		}

		/// <summary>
		/// Returns 0 when the field is empty or non-numeric.
		/// </summary>
		public int CurrentMandantNr
		{
			get
			{
				int nr;
				if (!int.TryParse(textMdtNr.Text, out nr))
				{
					nr = 0;
				}
				return nr;
			}
		}
		public int CurrentMandantId
		{
			get
			{
				int nr;
				if (!int.TryParse(textMdtId.Text, out nr))
				{
					nr = 0;
				}
				return nr;
			}
		}

		#endregion


		private void comboBoxStandort_SelectedIndexChanged(object sender, EventArgs e)
		{
			// During the init phase the location is not pushed to Bo and no check is started.
			if (!_initPhase)
			{
				_parentDlg.Bo.SetStandort(comboBoxStandort.SelectedIndex);
				_parentDlg.StartCheckRequest();
			}
		}
		private void DisplayCheckResults(Dictionary<int, string> errorDescr)
		{
			// Position i in this array matches lblStopIcons[i].
			eEinspruchBO.FieldCodes[] fieldCodes = new eEinspruchBO.FieldCodes[] {
				eEinspruchBO.FieldCodes.MANDANTNUMMER,
				eEinspruchBO.FieldCodes.EINSPRUCHSFUEHRER,
				eEinspruchBO.FieldCodes.EHEGATTE,
				eEinspruchBO.FieldCodes.EMPFANGSBEVOLLMAECHTIGTEN
			};
			// All icons are hidden first, so errors missing from the new result disappear.
			Array.ForEach(lblStopIcons, lbl => lbl.Visible = false);
			string errText;
			for (int i = 0; i < fieldCodes.Length; ++i)
			{
				if (errorDescr.TryGetValue((int)fieldCodes[i], out errText))
				{
					lblStopIcons[i].ToolTip = errText;
					lblStopIcons[i].Visible = true;
					lblStopIcons[i].BringToFront();
				}
			}
		}

		private void comboBoxEBV_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Only a move from empty to a recipient sets the address type, to Hausanschrift at
			// index 1, and clearing the recipient resets it to empty. Switching between two
			// recipients keeps the chosen address type.
			if (comboBoxEBV.SelectedIndex > 0 && !_hasEBV)
			{
				comboBoxAdrTypEBV.SelectedIndex = 1;
				_hasEBV = true;
			}
			else if (comboBoxEBV.SelectedIndex == 0 && _hasEBV)
			{
				comboBoxAdrTypEBV.SelectedIndex = 0;
				_hasEBV = false;
			}
			if (!_initPhase)
			{
				_parentDlg.StartCheckRequest();
			}
		}

		/// <summary>
		/// Shared by the objecting-party combo and both address-type combos.
		/// </summary>
		private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_initPhase)
			{
				ParentDlg.StartCheckRequest();
			}
		}

		private void SetMandantEnable(bool enabled)
		{
			textMdtNr.Enabled = enabled;
			textMdtId.Enabled = enabled;
			textMdtName.Enabled = enabled;
			btnSearchMdt.Enabled = enabled;
		}

		/// <summary>
		/// Updates this event's lock bit and returns whether the client fields may be enabled. For
		/// example, with flags 3, a cleared Fristenkontrollbuch number leaves 2, so the result is
		/// false. Even with flags 0, the record's status must parse as 0, and non-numeric status
		/// returns false.
		/// </summary>
		private bool CanEnableMandantChanging(eEinspruchEventArgs.EventType eventType, bool condition)
		{
			int mask = (eventType == eEinspruchEventArgs.EventType._FRISTKONTROLLNUMBER_CHANCED) ? 0x1 : 0x2;
			if (condition)
			{
				_mdtNrEnableFlags &= ~mask;
			}
			else
			{
				_mdtNrEnableFlags |= mask;
			}
			if (condition)
			{
				int status;
				if (int.TryParse(_parentDlg.Einspruch.Einspruchstatus, out status))
				{
					condition = (status == 0 && _mdtNrEnableFlags == 0);
				}
				else
				{
					condition = false;
				}
			}
			return condition;
		}


		private void UpdateMandantFields(int mdtNr)
		{
			// Numbers of 0 or less change nothing. Outside the init phase the client's general
			// contact always replaces the main contact, while in the init phase it only fills an
			// empty field. A null result leaves both fields unchanged.
			if (mdtNr > 0)
			{
				if (!_initPhase || string.IsNullOrWhiteSpace(textHauptAPNr.Text))
				{
					//Hauptansprechpartner, Kanzei
					var ma = _parentDlg.Bo.GetAnsprechPartnerDesMandanten(mdtNr, ProjektSachgebiet.ProjektSach_Allgemein);
					if (ma != null)
					{
						textHauptAPNr.Text = ma.MitarbeiterNr.ToString();
						textHauptAPName.Text = _parentDlg.Bo.LoadMitarbeiternameFromCache(ma);
					}
				}
			}
		}
	}
}
