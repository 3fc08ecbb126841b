/*
 * Edits the internal note, the status marker and the list of linked documents for the objection
 * record held by the parent dialog. RefreshData copies the record's note, status and links into
 * the memo, the combo box and the _verweise list shown in the grid. Store writes them back, and
 * CheckChanged compares them with the record and flags the parent's business object as changed.
 * ParentDlg must be set before EnableItems, CheckChanged, event handling or the menu handlers run,
 * because they use it without a null check. Adding, deleting or reloading links reports the new
 * link count to the parent through DeclareEvent.
 */
using DevExpress.Utils.Behaviors;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dorrinex.Framework.Base;
using Dorrinex.ModelSystem.Contracts.Core;
using RConnect.Definitions;
using RConnect.Definitions.Enums;
using System.Linq;

namespace Common.App.Kanzlei.eEinspruch
{
	public partial class eEinspruchNotizControl : XtraUserControl, IeEinspruchControl
	{
		private eEinspruchDlg _parentDlg;
		private List<DocumentVerweis> _verweise;
		private int _currentMdtNr;
		private eEinspruchType _currentVerwaltungsakt;
		/// <summary>
		/// Maps a status combo index to a marker: index 0 gives None and index 1 gives EDA.
		/// RefreshData maps back by casting the marker to int, so each entry's position must equal
		/// its enum value.
		/// </summary>
		readonly eEinspruchMerker[] _gArrMerker = new eEinspruchMerker[] {
		   eEinspruchMerker.None,
		   eEinspruchMerker.EDA
		};
		/// <summary>
		/// Source codes passed unchanged to SelectNewDocument, one for each of the three "add" menu
		/// entries.
		/// </summary>
		private const int DOCUMENT_FROM_FILESYSTEM = 0;
		private const int DOCUMENT_FROM_OFFICEMANAGER = 1;
		private const int DOCUMENT_FROM_DMSSYSTEM = 2;


		public eEinspruchDlg ParentDlg
		{
			private get { return _parentDlg; }
			set
			{
			   _parentDlg = value;
			   // Only the Desktop environment changes visibility here, hiding the Office Manager
			   // source and showing DocuWare. Other environments keep the designer defaults.
			   if (_parentDlg != null && _parentDlg.Bo != null && value.Bo.GetUmgebung() == Implementierung.Desktop)
			   {
				  dokumentAusDemOfficemanagerHinzufügenToolStripMenuItem.Visible = false;
				  dokumentAusDocuWareHinzufügenToolStripMenuItem.Visible = true;
			   }
			}
		}

		public eEinspruchNotizControl()
		{
			_currentMdtNr = 0;
			_currentVerwaltungsakt = eEinspruchType.ESt;
			InitializeComponent();
			_verweise = new List<DocumentVerweis>();
		}

		public void EnableDocuware(bool bDoIt)
		{
			dokumentAusDocuWareHinzufügenToolStripMenuItem.Visible = bDoIt;
		}

		public bool Store(IeEinspruch esp)
		{
			if (esp != null)
			{
				// Joined with "\n" to match the split in RefreshData, so a note survives a load
				// and store round trip.
				esp.Notiz = String.Join("\n", memoEditNotiz.Lines);
				List<IVerknuepfung> verbundeneEintraege = new List<IVerknuepfung>();
				foreach (DocumentVerweis v in _verweise)
				{
					// The record's links are replaced by new entries rebuilt from the grid list,
					// so grid order and content become the stored state.
					verbundeneEintraege.Add(esp.GetNewVerbundeneEintrag(v.Title, v.LinkType, v.Link));
				}
				esp.VerbundeneEintraege = verbundeneEintraege;
				// With no selection the index is -1, which ToEinspruchMerker turns into None.
				esp.Einspruchstatusinfo = ToEinspruchMerker(comboBoxStatus.SelectedIndex);
			}
			return true;
		}

		public bool CheckChanged()
		{
			IeEinspruch esp = _parentDlg.Einspruch;
			eEinspruchBO abo = _parentDlg.Bo;

			if (esp != null)
			{
				// Each detected difference only marks the business object. The result comes from
				// HasChanged, so changes marked elsewhere also make this return true.
				if (esp.Notiz != String.Join("\n", memoEditNotiz.Lines))
				{
					abo.MarkChange(false);
				}

				List<IVerknuepfung> verbundeneEintraege = new List<IVerknuepfung>();
				foreach (DocumentVerweis v in _verweise)
				{
					verbundeneEintraege.Add(esp.GetNewVerbundeneEintrag(v.Title, v.LinkType, v.Link));
				}
				// The count check runs first and short-circuits. Otherwise SequenceEqual compares
				// both lists item by item, in order.
				if(esp.VerbundeneEintraege.Count != verbundeneEintraege.Count || !esp.VerbundeneEintraege.SequenceEqual(verbundeneEintraege))
				{
					abo.MarkChange(false);
				}

				if (ToEinspruchMerker(comboBoxStatus.SelectedIndex) != esp.Einspruchstatusinfo)
				{
					abo.MarkChange(false);
				}
			}
			return abo.HasChanged(false);
		}

		public void EnableItems(int nStatus)
		{
			// Outside Desktop, links need only a client number above 0. On Desktop they also need
			// nStatus of at least 1 and a client id above 0.
			if (_parentDlg.Bo.GetUmgebung() != Implementierung.Desktop)
				this.Controls["groupDocuments"].Enabled = (_parentDlg.Einspruch.MandantNr > 0);
			else
				this.Controls["groupDocuments"].Enabled = (nStatus >= 1) && (_parentDlg.Einspruch.MandantId > 0);
		}

		public void RefreshData(IeEinspruch esp)
		{
			if (esp != null)
			{
				// Notiz must not be null here. The note is split only on '\n', matching the join
				// in Store.
				string[] lines = esp.Notiz.Split(new char[] { '\n' });
				memoEditNotiz.Lines = lines;

				textStatus.Text = _parentDlg.Bo.MapStatus(esp.Einspruchstatus);
				comboBoxStatus.SelectedIndex = (int)esp.Einspruchstatusinfo;

				_verweise.Clear();
				foreach (IVerknuepfung v in esp.VerbundeneEintraege)
				{
					_verweise.Add(new DocumentVerweis() { Link = v.Betreff, LinkType = v.Art, Title = v.Bezeichnung });
				}
				// Binds the grid straight to _verweise, replacing the designer's binding source.
				gridControlVerweise.DataSource = _verweise;

				_currentVerwaltungsakt = esp.Verwaltungsakt;
				_currentMdtNr = esp.MandantNr;
			}
		}

		public void OnEinspruchEvent(object sender, eEinspruchEventArgs eventArgs)
		{
			switch (eventArgs.Type)
			{
				case eEinspruchEventArgs.EventType._REFRESH_DOCUMENTVERWEISE:
					RefreshDokumentVerweise();
					break;
				case eEinspruchEventArgs.EventType._MANDANT_CHANGED:
					// The event args for this type are expected to carry an int client number.
					// Enabling follows the same non-Desktop rule as EnableItems.
					_currentMdtNr = ((eEinspruchEventSpecificArgs<int>)eventArgs).Arg;
					if (_parentDlg.Bo.GetUmgebung() != Implementierung.Desktop)
						this.Controls["groupDocuments"].Enabled = (_currentMdtNr > 0);
					break;
				case eEinspruchEventArgs.EventType._VERWALTUNGSAKT_CHANGED:
					_currentVerwaltungsakt = ((eEinspruchEventSpecificArgs<eEinspruchType>)eventArgs).Arg;
					break;
			}
		}


		private void neuesDokumentHinzufügenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AddVerweis(DOCUMENT_FROM_FILESYSTEM);
		}

		private void dokumentAusDemOfficemanagerHinzufügenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AddVerweis(DOCUMENT_FROM_OFFICEMANAGER);
		}

		private void dokumentAusDocuWareHinzufügenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AddVerweis(DOCUMENT_FROM_DMSSYSTEM);
		}

		private void openToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// A negative handle means no data row is focused, so nothing is opened.
			if (gridViewVerweise.FocusedRowHandle >= 0)
			{
				if (_parentDlg.Bo.GetUmgebung() == Implementierung.Desktop)
				{
					if (gridViewVerweise.GetRow(gridViewVerweise.FocusedRowHandle) is DocumentVerweis verweis)
					{
                  IVerknuepfung verknuepfung = _parentDlg.Einspruch.GetNewVerbundeneEintrag(verweis.Title, verweis.LinkType, verweis.Link);
                  _parentDlg.Einspruch.OeffneVerbundenEintrag(verknuepfung);
               }
				}
				else
				{
					// Columns[2] is the hidden Link column, following the designer's column order.
					// Its value is read even though the column is not shown.
					string link = gridViewVerweise.GetRowCellValue(gridViewVerweise.FocusedRowHandle, gridViewVerweise.Columns[2]).ToString();
					ApplicationFactory.Application.HandleLink(link);
				}
			}
		}

		private void removeStripMenuItem_Click(object sender, EventArgs e)
		{
         if (gridViewVerweise.SelectedRowsCount > 0)
         {
            string promptMessage = "Wollen Sie ";
            promptMessage += gridViewVerweise.SelectedRowsCount == 1 ? "den Dokumentverweis" : "die Dokumentverweise";
            promptMessage += " löschen?";
            if (MessageBox.Show(this, promptMessage, "Löschen", MessageBoxButtons.YesNo)== System.Windows.Forms.DialogResult.Yes)
				{
					if (_parentDlg.Bo.GetUmgebung() == Implementierung.Desktop)
					{
						// On Desktop, each selected link is also deleted from the record right
						// away, before the rows leave the grid list.
						foreach (int i in gridViewVerweise.GetSelectedRows())
						{
							if (gridViewVerweise.GetRow(i) is DocumentVerweis verweis)
							{
								IVerknuepfung verknuepfung = _parentDlg.Einspruch.GetNewVerbundeneEintrag(verweis.Title, verweis.LinkType, verweis.Link);
								_parentDlg.Einspruch.LoescheVerbundenenEintrag(verknuepfung);
							}
						}
					}
                    // Removes the rows from the bound _verweise list, so the count reported next
                    // already excludes them.
                    gridViewVerweise.DeleteSelectedRows();
                    _parentDlg.DeclareEvent(this, new eEinspruchEventSpecificArgs<int>(eEinspruchEventArgs.EventType._VERBUNDENER_EINTRAG_CHANGED, _verweise.Count));
                }
            }
		}

        private void AddVerweis(int sourceCode)
		{
			// Shows a wait cursor while the selection dialog or lookup runs.
			Cursor.Current = Cursors.WaitCursor;
			string link, linktype, title;
			// A false return, for example on cancel, adds nothing and sends no event.
			if(_parentDlg.Bo.SelectNewDocument(this.Handle, sourceCode, _currentMdtNr, _currentVerwaltungsakt, out link, out linktype, out title))
			{
				_verweise.Add(new DocumentVerweis() { Link = link, LinkType = linktype, Title = title });
				// A plain List raises no change notifications, so the grid must be told to reload
				// it.
				gridControlVerweise.RefreshDataSource();
				gridControlVerweise.Refresh();
			   _parentDlg.DeclareEvent(this, new eEinspruchEventSpecificArgs<int>(eEinspruchEventArgs.EventType._VERBUNDENER_EINTRAG_CHANGED, _verweise.Count));
			}
			Cursor.Current = Cursors.Default;
		}

		private void eEinspuchNotizControl_Load(object sender, EventArgs e)
		{
			if (_parentDlg != null)
			{
				RefreshData(_parentDlg.Einspruch);
			}
		}

		private eEinspruchMerker ToEinspruchMerker(int indx)
		{
			// Any index outside the array, including -1, yields None.
			if(0 <= indx && indx < _gArrMerker.Length)
			{
				return _gArrMerker[indx];
			}
			return eEinspruchMerker.None;
		}

		public void UpdateStatus()
		{
			textStatus.Text = _parentDlg.Bo.MapStatus(_parentDlg.Einspruch.Einspruchstatus);
		}

		/// <summary>
		/// Reloads from the parent's current record rather than a passed record. Unlike
		/// RefreshData, it also reports the link count.
		/// </summary>
		void RefreshDokumentVerweise()
		{
			_verweise.Clear();
			foreach (IVerknuepfung v in _parentDlg.Einspruch.VerbundeneEintraege)
			{
				_verweise.Add(new DocumentVerweis() { Link = v.Betreff, LinkType = v.Art, Title = v.Bezeichnung });
			}
			gridControlVerweise.DataSource = _verweise;
		   gridViewVerweise.RefreshData();
		   _parentDlg.DeclareEvent(this, new eEinspruchEventSpecificArgs<int>(eEinspruchEventArgs.EventType._VERBUNDENER_EINTRAG_CHANGED, _verweise.Count));
      }

		private void gridViewVerweise_DoubleClick(object sender, EventArgs e)
		{
			// Double-clicking a row behaves exactly like the Open menu entry.
			openToolStripMenuItem_Click(sender, e);
		}
   }

	/// <summary>
	/// Grid row type for one linked document. Equals and GetHashCode expect all three strings to be
	/// non-null. Equal objects give equal XOR hashes, so the pair stays consistent.
	/// </summary>
	internal class DocumentVerweis
	{
		public string Title { get; set; }
		public string LinkType { get; set; }
		public string Link { get; set; }
		public override bool Equals(object obj)
		{
			if(obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			DocumentVerweis other = (DocumentVerweis)obj;
			return Title.Equals(other.Title) && LinkType.Equals(other.LinkType) && Link.Equals(other.Link);
		}
		public override int GetHashCode()
		{
			return Title.GetHashCode() ^ LinkType.GetHashCode() ^ Link.GetHashCode();
		}
	}
}
