/*
 * Shows a user's eEinspruch records in a DevExpress grid and runs the toolbar actions on them.
 * SetSelektion stores the selection id, the Docuware flag and the Kanzlei id, and passes a numeric
 * Kanzlei id to the business object as its context. RefreshData fetches the records for the stored
 * selection, copies each into a typed table row through FillEinspruchsDaten, and binds the grid to
 * that table. Delete and mark-done collect (KanzleiId, EinspruchsNr) pairs from the selected rows
 * and then reload. Details, new and copy open eEinspruchDlg and refresh one row or the whole list,
 * depending on the dialog's return value. The selection starts empty, so RefreshData called before
 * SetSelektion queries with an empty selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Dorrinex.Windows.DX;
using RConnect.Definitions;
using RConnect.Definitions.Enums;
using RConnect.Definitions.Kanzlei;

namespace Common.App.Kanzlei.eEinspruch {
    /// <summary>
    /// A user wants to check/retrieve his/her outstanding eEinsprueche.
    /// </summary>
    public class eEinspOverviewBaseControl : DevExpress.XtraEditors.XtraUserControl {
        // Beteiligte (Kanzlei/STfI/Ehegatte/STfI+Ehe/Sonstiger)
        private static string[] _beteiligtenTyp = { "", "Kanzlei", "Steuerpflichtiger", "Ehegatte", "Stpfl + Ehegatte", "Unternehmen" };
        /// <summary>
        /// Indexed directly by the numeric Einspruchstatusinfo value, with no range check: 0 gives
        /// "offen" and 1 gives "erledigt".
        /// </summary>
        private static string[] _statusInfo = { "offen", "erledigt" };
        /// <summary>
        /// Read by MapZeitraumCodeToString at index code - 41, so codes 41 to 44 give "I." to
        /// "IV.".
        /// </summary>
        private static string[] _quartale = { "I.", "II.", "III.", "IV." };

        /// <summary>
        /// Table store that RefreshData fills and binds; the unbound Mandantenname column reads
        /// this table by list-source index, so the binding and the table must stay the same.
        /// </summary>
        private eEinspruchDataSet _quellDataSet;
        /// <summary>
        /// Created with a null argument; it serves record queries, name caches, delete, mark-done
        /// and the selection dialog.
        /// </summary>
        private eEinspruchBO _bo;
        /// <summary>
        /// Selection id passed to GetEinspruchSelektion; replaced by SetSelektion or by a confirmed
        /// selection dialog.
        /// </summary>
        private string _selektion;
        /// <summary>
        /// Defaults to true until SetSelektion runs; handed to every dialog so it can offer
        /// Docuware.
        /// </summary>
        private bool _bWithDocuware;
        /// <summary>
        /// Kept as the raw string from SetSelektion; the new button only checks that it is not
        /// empty.
        /// </summary>
        private string _currentKanzleiId;
        /// <summary>
        /// 0 by default; passed to the dialogs and the selection dialog as the fixed Mandant
        /// number.
        /// </summary>
        public int FixedMandant { get; set; }

        // construction and initialisation
        public eEinspOverviewBaseControl() {
            InitializeComponent();
            _quellDataSet = new eEinspruchDataSet();
            _bo = new eEinspruchBO( null );
            _selektion = string.Empty;
            _bWithDocuware = true;
            _currentKanzleiId = "";
            FixedMandant = 0;
            // In the MFC environment the selection button is hidden, so the selection can then
            // change only through SetSelektion.
            if ( _bo.GetUmgebung() == Implementierung.MFC ) {
                barButtonItemSelect.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Lets a host reach the control's bar manager, for example to merge its toolbar.
        /// </summary>
        public BarManager BarManager {
            get {
                return barManagerOverview;
            }
        }

        /// <summary>
        /// Designate records in database for overview.
        /// </summary>
        /// <param name="selektion">id to load specific selection.</param>
        /// <param name="docuware">Docuware is available</param>
        /// <param name="currentKanzleiId">currentKanzleiId</param>
        public void SetSelektion( string selektion, string docuware, string currentKanzleiId ) {
            _selektion = selektion;
            // Only the exact string "1" enables Docuware; "0", "true", an empty string or null
            // disable it.
            _bWithDocuware = docuware == "1";
            _currentKanzleiId = currentKanzleiId;
            uint kanzleiId = 0;
            // A numeric id such as "12" calls SetKanzleiContext(12). A non-numeric id leaves the
            // business object's context unchanged but is still stored in _currentKanzleiId.
            if ( uint.TryParse( _currentKanzleiId, out kanzleiId ) ) {
                _bo.SetKanzleiContext( kanzleiId );
            }
        }

        /// <summary>
        /// Reload data with respect to current selection.
        /// </summary>
        public void RefreshData() {
            IList<IeEinspruch> einspruecheDtos = _bo.GetEinspruchSelektion( _selektion );
            eEinspruchDataSet.eEinspruchDataTableDataTable einspruecheTabelle = _quellDataSet.eEinspruchDataTable;
            // BeginLoadData suspends notifications and index upkeep while rows are bulk-added;
            // EndLoadData below turns them back on.
            einspruecheTabelle.BeginLoadData();
            // Old rows are dropped first, so the table holds only the current result; an empty
            // result leaves an empty grid.
            einspruecheTabelle.Clear();

            // extract important data for overview grid
            foreach ( var esp in einspruecheDtos ) {
                eEinspruchDataSet.eEinspruchDataTableRow newRow = einspruecheTabelle.NeweEinspruchDataTableRow();
                FillEinspruchsDaten( esp, ref newRow );
                einspruecheTabelle.Rows.Add( newRow );
                // Each record is disposed right after its values are copied; the row keeps only
                // the copied values.
                esp.Dispose(); // return cache control to business object
            }
            // Marks all loaded rows as unchanged, so the table holds no pending additions.
            einspruecheTabelle.AcceptChanges();
            einspruecheTabelle.EndLoadData();
            // The binding source keeps its DataMember "eEinspruchDataTable" from the designer, so
            // the grid now shows that table of _quellDataSet.
            eEinspruchDataSetBindingSource.DataSource = _quellDataSet;
            // Reloading can change the selection, so the button state is recalculated from the new
            // selection count.
            ActionButtonEnable( gridViewEinsprueche.SelectedRowsCount > 0 );
        }

        public void TearDown() {
        }

        /// <summary>
        /// Reload single row from database and return instantly.
        /// </summary>
        /// <param name="eEinspruchsNr">Primary key: eEinspNr</param>
        public void RefreshRow( int eEinspruchsNr ) {
            // If no matching row is refilled, for example because the record is not among the
            // view's rows, the whole list is reloaded.
            bool bNotFound = true;
            // The finally block makes EndDataUpdate run even if the lookup or the fill throws, so
            // grid updates resume.
            try {
                gridViewEinsprueche.BeginDataUpdate();
                // find row with existing eEinspNr
                for ( int i = 0; i < gridViewEinsprueche.RowCount; i++ ) {
                    // The loop uses i as a row handle; handles without a data row give null and
                    // are skipped.
                    DataRow dr = gridViewEinsprueche.GetDataRow( i );
                    if ( dr != null ) {
                        eEinspruchDataSet.eEinspruchDataTableRow row = dr as eEinspruchDataSet.eEinspruchDataTableRow;
                        if ( row != null && !row.IsEinspruchsNrNull() && row.EinspruchsNr == eEinspruchsNr ) {
                            // got you
                            IeEinspruch esp = _bo.GetEinspruch( eEinspruchsNr, true );
                            FillEinspruchsDaten( esp, ref row );
                            esp.Dispose();
                            bNotFound = false;
                        }
                    }
                }
            } finally {
                gridViewEinsprueche.EndDataUpdate();
            }

            // Runs after EndDataUpdate; it covers a record that no row in the view holds, such as
            // a newly created one.
            if ( bNotFound ) { // something wrong -> create a new data set
                RefreshData();
            }
        }

        /// <summary>
        /// Maps a participant enum to its display text, falling back to entry 0 outside the table.
        /// For example, value 3 gives "Ehegatte" and value 9 gives entry 0.
        /// </summary>
        private string GetBeteiligter( eEinspruchsBeteiligte beteiligter ) {
            int idx = (int) beteiligter;
            if ( 0 <= idx && idx < _beteiligtenTyp.Length ) return _beteiligtenTyp[idx];
            return _beteiligtenTyp[0];
        }

        /// <summary>
        /// Fülle eine Zeile im DataSet mittels Daten eines eEinspruchs
        /// </summary>
        /// <param name="esp"></param>
        /// <param name="row"></param>
        private void FillEinspruchsDaten( IeEinspruch esp, ref eEinspruchDataSet.eEinspruchDataTableRow row ) {
            // AdV is true for every AussetzungVollziehung value except Ohne.
            row.AdV = ( esp.AussetzungVollziehung != eAussetzungVollziehung.Ohne );

            // Missing dates are written as null, so the column is null and the cell stays blank.
            if ( esp.Bescheiddatum.HasValue ) {
                row.Bescheiddatum = esp.Bescheiddatum.Value;
            } else {
                // The typed setter cannot take a missing value, so the column is set to DBNull
                // through the indexer.
                row["Bescheiddatum"] = DBNull.Value;
            }
            row.Einspruchsdatum = esp.Einspruchsdatum;
            row.Einspruchsführer = GetBeteiligter( esp.Einspruchsfuehrer );
            row.EinspruchsNr = esp.EinspruchsNr;
            row.Empfangsbevollmächtiger = GetBeteiligter( esp.Emfangsbevollmaechtigter );
            row.Finanzamt = esp.Finanzamt;
            if ( esp.Fristende.HasValue ) {
                row.Fristende = esp.Fristende.Value;
            } else {
                row["Fristende"] = DBNull.Value;
            }
            row.FristenkontollbuchNr = esp.FristenkontrollbuchNr;
            // Display names come from the business object's caches, keyed by the ids in the
            // record.
            row.Hauptansprechpartner = _bo.LoadMitarbeiternameFromCache( esp.Hauptansprechpartner );
            row.KanzleiId = (uint)esp.KanzleiNr;
            row.Kanzlei = _bo.LoadKanzleinameFromCache((uint)esp.KanzleiNr);
            row.MandantNr = esp.MandantNr;
            row.Mitarbeiter = _bo.LoadMitarbeiternameFromCache(esp.Mitarbeiter);
            row.Notiz = ( esp.Notiz.Length > 0 );
            // A null list counts the same as an empty one.
            row.VerbundeneEintraege = esp.VerbundeneEintraege != null && esp.VerbundeneEintraege.Count > 0;
            row.Projekt = esp.Projektname;
            row.Standort = _bo.LoadStandortnameFromCache((uint)esp.KanzleiNr, (uint)esp.KanzleiStandortNr);
            row.Status = _bo.MapStatus(esp.Einspruchstatus);
            // Throws for any Einspruchstatusinfo value outside the two entries of _statusInfo.
            row.StatusInfo = _statusInfo[(int)esp.Einspruchstatusinfo];
            row.Steuernummer = esp.Steuernummer;
            row.Transferticket = esp.TransferTicket;
            row.Verwaltungsakt = eEinspruchVerwaltungsControl.GetVerwaltungsAktName( esp.Verwaltungsakt );
            // Both columns are reset first, so a refill through RefreshRow clears values left over
            // from an earlier administrative act type.
            row["Stichdatum"] = DBNull.Value;
            row["Zeitraum"] = DBNull.Value;
            // Pauschalierung619 and Durchschnittssatz13a show only Stichdatum, and only when it
            // has a value. Other types show Zeitraum unless the type is Grundlagenbescheid or
            // Veranlagungsjahr is 0. Zeitraum 3 gives the prefix "03.", code 42 gives "II.", and
            // the year digits follow directly.
            if ( esp.Verwaltungsakt == eEinspruchType.Pauschalierung619 || esp.Verwaltungsakt == eEinspruchType.Durchschnittssatz13a ) {
                if(esp.Stichdatum.HasValue)
                row.Stichdatum = esp.Stichdatum.Value;
            } else {
                if ( esp.Verwaltungsakt != eEinspruchType.Grundlagenbescheid && esp.Veranlagungsjahr != 0 ) {
                    row.Zeitraum = MapZeitraumCodeToString( esp.Zeitraum ) + esp.Veranlagungsjahr.ToString();
                }
            }
        }

        /// <summary>
        /// Start Nachrichtendialog
        /// </summary>
        private void DoStarteNachrichtDlg() {
            // Negative handles, which belong to group rows or the auto filter row, open no dialog.
            if ( gridViewEinsprueche.FocusedRowHandle >= 0 ) {
                // edit selected row by pk
                DataRow dr = gridViewEinsprueche.GetDataRow( gridViewEinsprueche.FocusedRowHandle );
                if ( dr != null ) {
                    eEinspruchDataSet.eEinspruchDataTableRow row = dr as eEinspruchDataSet.eEinspruchDataTableRow;
                    if ( row != null && !row.IsEinspruchsNrNull() ) {
                        try {
                            // The number is captured before the dialog opens and is used for the
                            // row refresh afterwards.
                            int eEinspNr = row.EinspruchsNr;
                            eEinspruchDlg dlg = new eEinspruchDlg() { FixedMandantNr = this.FixedMandant };
                            int iRet = dlg.StartDialog( this, row.EinspruchsNr, row.KanzleiId, _bWithDocuware );
                            // Any non-zero return refreshes only this row; RefreshRow falls back
                            // to a full reload if no row matches.
                            if ( 0 != iRet ) {
                                RefreshRow( eEinspNr );
                            }
                        } catch ( ApplicationException ex ) {
                            MessageBox.Show( ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error );
                        }
                    }
                }
            }
        }

        private void gridViewEinsprueche_DoubleClick( object sender, EventArgs e ) {
            GridView view = (GridView)sender;
            // DoubleClick carries no position, so the cursor position is converted to grid
            // coordinates and hit-tested.
            Point pt = view.GridControl.PointToClient( Control.MousePosition );
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = view.CalcHitInfo( pt );
            // Only a double-click on a data cell opens the dialog; headers and empty space are
            // ignored.
            if ( info.InRow && info.InRowCell ) {
                DoStarteNachrichtDlg();
            }
        }

        /// <summary>
        /// Maps the numeric periodcode to their internal string.
        /// Replaces the VB-Function Interoperationzzraum
        /// </summary>
        /// <param name="code">always nullabel (int?)</param>
        /// <returns>the mapped code as string</returns>
        private string MapZeitraumCodeToString( int? code ) {
            string ret = "";

            if ( code.HasValue ) {
                // Codes 1 to 12 become two-digit months, for example 5 becomes "05."; codes 41 to
                // 44 become quarters. Null and all other codes give an empty string.
                if ( 1 <= code && code <= 12 ) {
                    ret = string.Format("{0:D2}.", code.Value);
                } else if ( 41 <= code && code <= 44 ) {
                    ret = _quartale[code.Value - 41];
                }
            }
            return ret;
        }

        /// <summary>
        /// Custom unbound column (currently in use only for mandant name.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridViewEinsprueche_CustomUnboundColumnData( object sender, CustomColumnDataEventArgs e ) {
            // Only GridView senders are handled; anything else returns without setting a value.
            var gridview = sender as GridView;
            if ( gridview == null ) {
                return;
            }

            if ( e.IsGetData ) {
                // ListSourceRowIndex is the position in the data source, not the sorted view
                // position, so it indexes _quellDataSet's table directly.
                int idx = e.ListSourceRowIndex;
                if(e.Column.FieldName == "Mandantenname") {
                    eEinspruchDataSet.eEinspruchDataTableDataTable tbl = _quellDataSet.eEinspruchDataTable;
                    // An index beyond the table leaves e.Value unset.
                    if(tbl.Rows.Count > idx) {
                        string sName;
                        // A Mandant number whose name cannot be resolved shows as an empty cell.
                        if(_bo.GetMandantenName(tbl[idx].MandantNr, out sName)) {
                            e.Value = sName;
                        } else {
                            e.Value = string.Empty;
                        }
                    }
                }
            } // end e.IsGetData        
        }

        /// <summary>
        /// Enable or disable the action buttons
        /// </summary>
        /// <param name="bDoIt"></param>
        private void ActionButtonEnable( bool bDoIt ) {
            // Setready, delete and details are enabled when the passed flag is true, that is, when
            // at least one row is selected.
            barButtonItemSetready.Enabled = bDoIt;
            barButtonItemDelete.Enabled = bDoIt;
            barButtonItemDetails.Enabled = bDoIt;
            // Copying works from exactly one record, so it is enabled only for a single selection,
            // whatever flag is passed.
            barButtonItemCopy.Enabled = gridViewEinsprueche.SelectedRowsCount == 1;
        }

        /// <summary>
        /// Keeps the action buttons in step with the current selection.
        /// </summary>
        private void gridViewEinsprueche_SelectionChanged( object sender, DevExpress.Data.SelectionChangedEventArgs e ) {
            ActionButtonEnable( gridViewEinsprueche.SelectedRowsCount > 0 );
        }

        /// <summary>
        /// Set empty Display-Text for FristenkontrollBuch-Nr., if this column has a Value of Zero
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridViewEinsprueche_CustomColumnDisplayText( object sender, CustomColumnDisplayTextEventArgs e ) {
            if ( e.ListSourceRowIndex >= 0 ) {
                // A value of 0 in the Fristenkontrollbuch number column shows as blank. The cast
                // expects that column to hold boxed int values.
                if ( e.Column.FieldName == "FristenkontollbuchNr" && (int)e.Value == 0 ) {
                    e.DisplayText = "";
                }
            }
        }

        /// <summary>
        /// Menü-&gt;Details
        /// </summary>
	    private void barButtonItemDetails_ItemClick( object sender, ItemClickEventArgs e ) {
            // Same path as a double-click: opens the focused row, not every selected row.
            DoStarteNachrichtDlg();
        }

        /// <summary>
        /// Menü-&gt;Löschen
        /// </summary>
        private void barButtonItemDelete_ItemClick( object sender, ItemClickEventArgs e ) {
            string sMessage = "";
            if ( gridViewEinsprueche.SelectedRowsCount > 0 ) {
                // The question uses the singular for one selected row and the plural for more than
                // one.
                sMessage = "Wollen Sie ";
                sMessage += gridViewEinsprueche.SelectedRowsCount == 1 ? "den eEinspruch" : "die eEinsprüche";
                sMessage += " wirklich löschen?";
                // In the edgenossen environment the prompt adds a note that unsent Elster orders
                // are deleted too.
                if ( _bo.GetUmgebung() == Implementierung.edgenossen ) {
                    sMessage += "\n\nZugehörige Elsteraufträge, die noch nicht gesendet wurden, werden ebenfalls gelöscht.";
                }

                if ( MessageBox.Show( this, sMessage, "Löschen", MessageBoxButtons.YesNo ) == DialogResult.Yes ) {
                    // GetSelectedRows returns row handles; handles without a typed row or without
                    // an EinspruchsNr are left out of the delete list.
                    int[] aiFocused = gridViewEinsprueche.GetSelectedRows();
                    List<Tuple<uint, int>> einspruecheDelete = new List<Tuple<uint, int>>();
                    for ( int i = 0; i < aiFocused.Length; i++ ) {
                        DataRow dr = gridViewEinsprueche.GetDataRow( aiFocused[i] );
                        if ( dr != null ) {
                            eEinspruchDataSet.eEinspruchDataTableRow row = dr as eEinspruchDataSet.eEinspruchDataTableRow;
                            if ( row != null && !row.IsEinspruchsNrNull() ) {
                                einspruecheDelete.Add( new Tuple<uint, int>( row.KanzleiId, row.EinspruchsNr ) );
                            }
                        }
                    }
                    // The list is reloaded even if some deletions fail; a non-zero return only
                    // adds the warning message.
                    int iRet = _bo.DeleteEinsprueche( einspruecheDelete );
                    RefreshData();

                    if ( iRet != 0 ) {
                        MessageBox.Show( "Mindestens ein Eintrag konnte nicht gelöscht werden.\nMöglichweise ist der Datensatz gesperrt.\nVersuchen Sie es später noch einmal." );
                    }
                }
            } else {
                MessageBox.Show( "Es wurde kein Eintrag ausgewählt." );
            }
        }

        /// <summary>
        /// Menü-&gt;Aktualisieren
        /// </summary>
        private void barButtonItemRefresh_ItemClick( object sender, ItemClickEventArgs e ) {
            // Reloads the whole list for the current selection.
            RefreshData();
        }

        /// <summary>
        /// Menü-&gt;Neu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void barButtonItemNew_ItemClick( object sender, ItemClickEventArgs e ) {
            // Without a stored Kanzlei id, creating a record is refused with an information
            // message.
            if ( string.IsNullOrEmpty( _currentKanzleiId ) ) {
                System.Windows.Forms.MessageBox.Show( "Ein neuer eEinspruch kann nicht angelegt werden.\nBitte legen Sie zunächst die Stammdaten einer Kanzlei an.",
                                "Information eEinspuch",
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Information );
                return;
            }
            eEinspruchDlg einspruchDlg = new eEinspruchDlg();
            // The bool flag is converted back to the "1"/"0" form that SetSelektion accepts.
            string sDocuware = _bWithDocuware ? "1" : "0";
            einspruchDlg.FixedMandantNr = this.FixedMandant;
            // Only a return value of exactly 1 reloads the list; any other value leaves it
            // unchanged.
            int iRet = einspruchDlg.StartDialog( _currentKanzleiId, "0", sDocuware );
            if ( iRet == 1 ) {
                RefreshData();
            }
        }

        /// <summary>
        /// Menü-&gt;Erledigt
        /// </summary>
        private void barButtonItemSetready_ItemClick( object sender, ItemClickEventArgs e ) {
            if ( gridViewEinsprueche.SelectedRowsCount > 0 ) {
                int[] aiFocused = gridViewEinsprueche.GetSelectedRows();
                List<Tuple<uint, int>> einspruecheSetErledigt = new List<Tuple<uint, int>>();
                for ( int i = 0; i < aiFocused.Length; i++ ) {
                    DataRow dr = gridViewEinsprueche.GetDataRow( aiFocused[i] );
                    if ( dr != null ) {
                        eEinspruchDataSet.eEinspruchDataTableRow row = dr as eEinspruchDataSet.eEinspruchDataTableRow;
                        if ( row != null && !row.IsEinspruchsNrNull() ) {
                            einspruecheSetErledigt.Add( new Tuple<uint, int>( row.KanzleiId, row.EinspruchsNr ) );
                        }
                    }
                }
                // Unlike delete, the list is reloaded only when the call returns 0; otherwise the
                // grid keeps its old state.
                int iRet = _bo.SetEinspruecheErledigt( einspruecheSetErledigt );
                if ( iRet == 0 ) {
                    RefreshData();
                }
            } else {
                MessageBox.Show( "Es wurde kein Eintrag ausgewählt." );
            }
        }

        /// <summary>
        /// Auswahl ändern
        /// </summary>
        private void barButtonItemSelect_ItemClick( object sender, ItemClickEventArgs e ) {
            string sSelNew;

            // The control's window handle is passed to the selection dialog; the selection changes
            // and the list reloads only when the dialog returns true.
            if ( _bo.SelectEinspruchAuswahl( Handle, FixedMandant, _selektion, out sSelNew ) ) {
                _selektion = sSelNew;
                RefreshData();
            }
        }

        private void barButtonItemCopy_ItemClick( object sender, ItemClickEventArgs e ) {

            // The copy is a new record with no row in the grid, so a non-zero dialog return
            // reloads the whole list instead of one row.
            if ( gridViewEinsprueche.SelectedRowsCount == 1 ) {
                int[] aiFocused = gridViewEinsprueche.GetSelectedRows();
                DataRow dr = gridViewEinsprueche.GetDataRow( aiFocused[0] );
                if ( dr != null ) {
                    eEinspruchDataSet.eEinspruchDataTableRow row = dr as eEinspruchDataSet.eEinspruchDataTableRow;
                    if ( row != null && !row.IsEinspruchsNrNull() ) {
                        try {
                            eEinspruchDlg dlg = new eEinspruchDlg { FixedMandantNr = FixedMandant };
                            int iRet = dlg.StartDialogNewCopy( this, row.EinspruchsNr, row.KanzleiId, _bWithDocuware );
                            if ( 0 != iRet ) {
                                RefreshData();
                            }
                        } catch ( ApplicationException ex ) {
                            MessageBox.Show( ex.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error );
                        }
                    }
                }
               
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private Dorrinex.Resources.ImageCollections.ResourceImageCollection dorrinexImageCollection;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarSubItem barSubItemMenue;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDetails;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDelete;
        private DevExpress.XtraBars.BarButtonItem barButtonItemRefresh;
        private DevExpress.XtraGrid.GridControl gridControlOverview;
        private System.Windows.Forms.BindingSource eEinspruchDataSetBindingSource;
        /// <summary>
        /// Designer-created data set that the binding source uses until RefreshData rebinds it to
        /// _quellDataSet.
        /// </summary>
        private eEinspruchDataSet eEinspruchDataSet;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewEinsprueche;
        private DevExpress.XtraGrid.Columns.GridColumn colEinspruchNr;
        private DevExpress.XtraGrid.Columns.GridColumn colEinspruchsdatum;
        private DevExpress.XtraGrid.Columns.GridColumn colEBV;
        private DevExpress.XtraGrid.Columns.GridColumn colEinspruchsfuehrer;
        private DevExpress.XtraGrid.Columns.GridColumn colStatusEinspruch;
        private DevExpress.XtraGrid.Columns.GridColumn colMandantnummer;
        private DevExpress.XtraGrid.Columns.GridColumn colKanzleiName;
        private DevExpress.XtraGrid.Columns.GridColumn colStandortName;
        private DevExpress.XtraGrid.Columns.GridColumn colMitarbeiterName;
        private DevExpress.XtraGrid.Columns.GridColumn colHAPName;
        private DevExpress.XtraGrid.Columns.GridColumn colFristenkontrollbuchNr;
        private DevExpress.XtraGrid.Columns.GridColumn colVerwaltungsaktAuswahl;
        private DevExpress.XtraGrid.Columns.GridColumn colZrDt;
        private DevExpress.XtraGrid.Columns.GridColumn colBescheidDt;
        private DevExpress.XtraGrid.Columns.GridColumn colStNr;
        private DevExpress.XtraGrid.Columns.GridColumn colAdVOpt;
        private DevExpress.XtraGrid.Columns.GridColumn colProjektname;
        private DevExpress.XtraGrid.Columns.GridColumn colFristendeDatum;
        private DevExpress.XtraGrid.Columns.GridColumn colFinanzamtName;
        private DevExpress.XtraGrid.Columns.GridColumn colNotizVorhanden;
        private DevExpress.XtraGrid.Columns.GridColumn colStatusMerker;
        private DevExpress.XtraGrid.Columns.GridColumn colTicket;
        private Dorrinex.Windows.DX.GridProfileController gridProfileController1;
        /// <summary>
        /// Protected, so derived controls can reach the bar manager; the public BarManager property
        /// returns it as well.
        /// </summary>
        protected DevExpress.XtraBars.BarManager barManagerOverview;
        private DevExpress.XtraBars.BarToolbarsListItem barToolbarsListItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItemNew;
        private DevExpress.XtraGrid.Columns.GridColumn colMdtName;
        private DevExpress.XtraGrid.Columns.GridColumn colVerbEintraege;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSetready;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSelect;
        private DevExpress.XtraGrid.Columns.GridColumn colStichdatum;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCopy;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing ) {
            // Disposes the component container, which holds the bar manager, the binding source
            // and the profile controller.
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the toolbar, its submenu and the grid. It wires the click, selection,
        /// unbound-data, display-text and double-click handlers, sorts the grid by EinspruchsNr in
        /// descending order, allows multi-select, and makes Mandantenname an unbound string column.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            this.dorrinexImageCollection = new Dorrinex.Resources.ImageCollections.ResourceImageCollection();
            this.barManagerOverview = new DevExpress.XtraBars.BarManager(this.components);
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.barSubItemMenue = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemSelect = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemNew = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDetails = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemSetready = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemRefresh = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemCopy = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barToolbarsListItem1 = new DevExpress.XtraBars.BarToolbarsListItem();
            this.gridControlOverview = new DevExpress.XtraGrid.GridControl();
            this.eEinspruchDataSetBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.eEinspruchDataSet = new eEinspruchDataSet();
            this.gridViewEinsprueche = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colEinspruchNr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMandantnummer = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMdtName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEinspruchsdatum = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAdVOpt = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStatusEinspruch = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colVerwaltungsaktAuswahl = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colZrDt = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStichdatum = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFristenkontrollbuchNr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBescheidDt = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProjektname = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFinanzamtName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStNr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFristendeDatum = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTicket = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNotizVorhanden = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colVerbEintraege = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStatusMerker = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMitarbeiterName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colHAPName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEinspruchsfuehrer = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEBV = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colKanzleiName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStandortName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridProfileController1 = new Dorrinex.Windows.DX.GridProfileController(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dorrinexImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManagerOverview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlOverview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eEinspruchDataSetBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eEinspruchDataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewEinsprueche)).BeginInit();
            this.SuspendLayout();
            // 
            // dorrinexImageCollection
            // 
            this.dorrinexImageCollection.ImageSize = new System.Drawing.Size(24, 24);
            this.dorrinexImageCollection.ImageStream = null;
            this.dorrinexImageCollection.IsDpiAware = DevExpress.Utils.DefaultBoolean.True;
            this.dorrinexImageCollection.ListKey = "Images24";
            // 
            // barManagerOverview
            // 
            this.barManagerOverview.AllowCustomization = false;
            this.barManagerOverview.AllowMoveBarOnToolbar = false;
            this.barManagerOverview.AllowQuickCustomization = false;
            this.barManagerOverview.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar2});
            this.barManagerOverview.DockControls.Add(this.barDockControlTop);
            this.barManagerOverview.DockControls.Add(this.barDockControlBottom);
            this.barManagerOverview.DockControls.Add(this.barDockControlLeft);
            this.barManagerOverview.DockControls.Add(this.barDockControlRight);
            this.barManagerOverview.Form = this;
            this.barManagerOverview.Images = this.dorrinexImageCollection;
            this.barManagerOverview.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barSubItemMenue,
            this.barButtonItemDetails,
            this.barButtonItemDelete,
            this.barButtonItemRefresh,
            this.barToolbarsListItem1,
            this.barButtonItemNew,
            this.barButtonItemSetready,
            this.barButtonItemSelect,
            this.barButtonItemCopy});
            this.barManagerOverview.LargeImages = this.dorrinexImageCollection;
            this.barManagerOverview.MaxItemId = 10;
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemMenue),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSelect),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDetails),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSetready),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemRefresh)});
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Main menu";
            // 
            // barSubItemMenue
            // 
            this.barSubItemMenue.Caption = "Menü";
            this.barSubItemMenue.Id = 0;
            this.barSubItemMenue.ImageOptions.ImageIndex = 54;
            this.barSubItemMenue.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSelect),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDetails),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSetready),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemRefresh)});
            this.barSubItemMenue.Name = "barSubItemMenue";
            this.barSubItemMenue.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            // 
            // barButtonItemSelect
            // 
            this.barButtonItemSelect.Caption = "neue Selektion";
            this.barButtonItemSelect.Id = 8;
            this.barButtonItemSelect.ImageOptions.ImageIndex = 104;
            this.barButtonItemSelect.Name = "barButtonItemSelect";
            toolTipTitleItem1.Text = "neue Selektion";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Selektion der eEinsprüche ändern";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.barButtonItemSelect.SuperTip = superToolTip1;
            this.barButtonItemSelect.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSelect_ItemClick);
            // 
            // barButtonItemNew
            // 
            this.barButtonItemNew.Caption = "neuer eEinspruch";
            this.barButtonItemNew.Id = 6;
            this.barButtonItemNew.ImageOptions.ImageIndex = 53;
            this.barButtonItemNew.Name = "barButtonItemNew";
            toolTipTitleItem2.Text = "eEinspruch anlegen";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "neuen eEinspruch anlegen";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.barButtonItemNew.SuperTip = superToolTip2;
            this.barButtonItemNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemNew_ItemClick);
            // 
            // barButtonItemDetails
            // 
            this.barButtonItemDetails.Caption = "Details";
            this.barButtonItemDetails.Id = 1;
            this.barButtonItemDetails.ImageOptions.ImageIndex = 86;
            this.barButtonItemDetails.Name = "barButtonItemDetails";
            toolTipTitleItem3.Text = "Details";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "Details eines eEinspruchs im Dialog anzeigen";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.barButtonItemDetails.SuperTip = superToolTip3;
            this.barButtonItemDetails.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDetails_ItemClick);
            // 
            // barButtonItemDelete
            // 
            this.barButtonItemDelete.Caption = "Löschen";
            this.barButtonItemDelete.Id = 2;
            this.barButtonItemDelete.ImageOptions.ImageIndex = 59;
            this.barButtonItemDelete.Name = "barButtonItemDelete";
            toolTipTitleItem4.Text = "Löschen";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "Markierte Einträge werden gelöscht";
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            this.barButtonItemDelete.SuperTip = superToolTip4;
            this.barButtonItemDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDelete_ItemClick);
            // 
            // barButtonItemSetready
            // 
            this.barButtonItemSetready.Caption = "Bearbeitungsstand ändern";
            this.barButtonItemSetready.Id = 7;
            this.barButtonItemSetready.ImageOptions.ImageIndex = 457;
            this.barButtonItemSetready.Name = "barButtonItemSetready";
            toolTipTitleItem5.Text = "Bearbeitungsstand ändern";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "Ändern des Bearbeitungsstands von offen auf erledigt";
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            this.barButtonItemSetready.SuperTip = superToolTip5;
            this.barButtonItemSetready.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSetready_ItemClick);
            // 
            // barButtonItemRefresh
            // 
            this.barButtonItemRefresh.Caption = "Aktualisieren";
            this.barButtonItemRefresh.Id = 3;
            this.barButtonItemRefresh.ImageOptions.ImageIndex = 37;
            this.barButtonItemRefresh.Name = "barButtonItemRefresh";
            toolTipTitleItem6.Text = "Aktualisieren";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "eEinsprüche aktualisieren";
            superToolTip6.Items.Add(toolTipTitleItem6);
            superToolTip6.Items.Add(toolTipItem6);
            this.barButtonItemRefresh.SuperTip = superToolTip6;
            this.barButtonItemRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemRefresh_ItemClick);
            // 
            // barButtonItemCopy
            // 
            this.barButtonItemCopy.Caption = "Kopieren";
            this.barButtonItemCopy.Id = 9;
            this.barButtonItemCopy.ImageOptions.ImageIndex = 83;
            this.barButtonItemCopy.Name = "barButtonItemCopy";
            toolTipTitleItem7.Text = "Kopieren";
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = "Auf Basis des markierten eEinspruchs wird ein neuer eEinspruch erstellt und geöffnet.";
            superToolTip7.Items.Add(toolTipTitleItem7);
            superToolTip7.Items.Add(toolTipItem7);
            this.barButtonItemCopy.SuperTip = superToolTip7;
            this.barButtonItemCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCopy_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManagerOverview;
            this.barDockControlTop.Size = new System.Drawing.Size(1066, 39);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 429);
            this.barDockControlBottom.Manager = this.barManagerOverview;
            this.barDockControlBottom.Size = new System.Drawing.Size(1066, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 39);
            this.barDockControlLeft.Manager = this.barManagerOverview;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 390);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1066, 39);
            this.barDockControlRight.Manager = this.barManagerOverview;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 390);
            // 
            // barToolbarsListItem1
            // 
            this.barToolbarsListItem1.Caption = "barToolbarsListItem1";
            this.barToolbarsListItem1.Id = 5;
            this.barToolbarsListItem1.Name = "barToolbarsListItem1";
            // 
            // gridControlOverview
            // 
            this.gridControlOverview.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.gridControlOverview.DataSource = this.eEinspruchDataSetBindingSource;
            this.gridControlOverview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridProfileController1.SetEnableProfiles(this.gridControlOverview, true);
            this.gridProfileController1.SetGlobaleAnsichten_Recht_Projekt(this.gridControlOverview, "");
            this.gridProfileController1.SetGlobaleAnsichten_Recht_Rechtname(this.gridControlOverview, "");
            this.gridControlOverview.Location = new System.Drawing.Point(0, 39);
            this.gridControlOverview.MainView = this.gridViewEinsprueche;
            this.gridControlOverview.MenuManager = this.barManagerOverview;
            this.gridControlOverview.Name = "gridControlOverview";
            this.gridProfileController1.SetShowExtendedFiltering(this.gridControlOverview, true);
            this.gridControlOverview.Size = new System.Drawing.Size(1066, 390);
            this.gridControlOverview.TabIndex = 4;
            this.gridControlOverview.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewEinsprueche});
            // 
            // eEinspruchDataSetBindingSource
            // 
            this.eEinspruchDataSetBindingSource.DataMember = "eEinspruchDataTable";
            this.eEinspruchDataSetBindingSource.DataSource = this.eEinspruchDataSet;
            // 
            // eEinspruchDataSet
            // 
            this.eEinspruchDataSet.DataSetName = "eEinspruchDataSet";
            this.eEinspruchDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // gridViewEinsprueche
            // 
            this.gridViewEinsprueche.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colEinspruchNr,
            this.colMandantnummer,
            this.colMdtName,
            this.colEinspruchsdatum,
            this.colAdVOpt,
            this.colStatusEinspruch,
            this.colVerwaltungsaktAuswahl,
            this.colZrDt,
            this.colStichdatum,
            this.colFristenkontrollbuchNr,
            this.colBescheidDt,
            this.colProjektname,
            this.colFinanzamtName,
            this.colStNr,
            this.colFristendeDatum,
            this.colTicket,
            this.colNotizVorhanden,
            this.colVerbEintraege,
            this.colStatusMerker,
            this.colMitarbeiterName,
            this.colHAPName,
            this.colEinspruchsfuehrer,
            this.colEBV,
            this.colKanzleiName,
            this.colStandortName});
            this.gridViewEinsprueche.GridControl = this.gridControlOverview;
            this.gridViewEinsprueche.Name = "gridViewEinsprueche";
            this.gridViewEinsprueche.OptionsBehavior.Editable = false;
            this.gridViewEinsprueche.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewEinsprueche.OptionsSelection.MultiSelect = true;
            this.gridViewEinsprueche.OptionsView.ColumnAutoWidth = false;
            this.gridViewEinsprueche.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewEinsprueche.OptionsView.ShowAutoFilterRow = true;
            this.gridViewEinsprueche.OptionsView.ShowFooter = true;
            this.gridViewEinsprueche.OptionsView.ShowGroupedColumns = true;
            this.gridViewEinsprueche.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colEinspruchNr, DevExpress.Data.ColumnSortOrder.Descending)});
            this.gridViewEinsprueche.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gridViewEinsprueche_SelectionChanged);
            this.gridViewEinsprueche.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridViewEinsprueche_CustomUnboundColumnData);
            this.gridViewEinsprueche.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.gridViewEinsprueche_CustomColumnDisplayText);
            this.gridViewEinsprueche.DoubleClick += new System.EventHandler(this.gridViewEinsprueche_DoubleClick);
            // 
            // colEinspruchNr
            // 
            this.colEinspruchNr.Caption = "E-Nr.";
            this.colEinspruchNr.FieldName = "EinspruchsNr";
            this.colEinspruchNr.Name = "colEinspruchNr";
            this.colEinspruchNr.ToolTip = "Einspruchsnummer";
            this.colEinspruchNr.Visible = true;
            this.colEinspruchNr.VisibleIndex = 0;
            this.colEinspruchNr.Width = 80;
            // 
            // colMandantnummer
            // 
            this.colMandantnummer.Caption = "Mandant";
            this.colMandantnummer.FieldName = "MandantNr";
            this.colMandantnummer.Name = "colMandantnummer";
            this.colMandantnummer.ToolTip = "Mandantennummer";
            this.colMandantnummer.Visible = true;
            this.colMandantnummer.VisibleIndex = 1;
            this.colMandantnummer.Width = 60;
            // 
            // colMdtName
            // 
            this.colMdtName.Caption = "Mandantenname";
            this.colMdtName.FieldName = "Mandantenname";
            this.colMdtName.Name = "colMdtName";
            this.colMdtName.ToolTip = "Mandantenname";
            this.colMdtName.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colMdtName.Visible = true;
            this.colMdtName.VisibleIndex = 2;
            this.colMdtName.Width = 150;
            // 
            // colEinspruchsdatum
            // 
            this.colEinspruchsdatum.Caption = "Angelegt am";
            this.colEinspruchsdatum.DisplayFormat.FormatString = "d";
            this.colEinspruchsdatum.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colEinspruchsdatum.FieldName = "Einspruchsdatum";
            this.colEinspruchsdatum.MinWidth = 10;
            this.colEinspruchsdatum.Name = "colEinspruchsdatum";
            this.colEinspruchsdatum.ToolTip = "Einspruch angelegt am";
            this.colEinspruchsdatum.Visible = true;
            this.colEinspruchsdatum.VisibleIndex = 3;
            this.colEinspruchsdatum.Width = 80;
            // 
            // colAdVOpt
            // 
            this.colAdVOpt.AppearanceCell.Options.UseTextOptions = true;
            this.colAdVOpt.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colAdVOpt.AppearanceHeader.Options.UseTextOptions = true;
            this.colAdVOpt.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colAdVOpt.Caption = "AdV";
            this.colAdVOpt.FieldName = "AdV";
            this.colAdVOpt.MinWidth = 30;
            this.colAdVOpt.Name = "colAdVOpt";
            this.colAdVOpt.ToolTip = "Aussetzung der Vollziehung beantragt";
            this.colAdVOpt.Visible = true;
            this.colAdVOpt.VisibleIndex = 4;
            this.colAdVOpt.Width = 30;
            // 
            // colStatusEinspruch
            // 
            this.colStatusEinspruch.Caption = "Status";
            this.colStatusEinspruch.FieldName = "Status";
            this.colStatusEinspruch.Name = "colStatusEinspruch";
            this.colStatusEinspruch.ToolTip = "Übermittlungsstatus";
            this.colStatusEinspruch.Visible = true;
            this.colStatusEinspruch.VisibleIndex = 5;
            // 
            // colVerwaltungsaktAuswahl
            // 
            this.colVerwaltungsaktAuswahl.Caption = "Verwaltungsakt";
            this.colVerwaltungsaktAuswahl.FieldName = "Verwaltungsakt";
            this.colVerwaltungsaktAuswahl.Name = "colVerwaltungsaktAuswahl";
            this.colVerwaltungsaktAuswahl.ToolTip = "Verwaltungsakt";
            this.colVerwaltungsaktAuswahl.Visible = true;
            this.colVerwaltungsaktAuswahl.VisibleIndex = 6;
            this.colVerwaltungsaktAuswahl.Width = 100;
            // 
            // colZrDt
            // 
            this.colZrDt.Caption = "Zeitraum";
            this.colZrDt.FieldName = "Zeitraum";
            this.colZrDt.Name = "colZrDt";
            this.colZrDt.ToolTip = "Zeitraum";
            this.colZrDt.Visible = true;
            this.colZrDt.VisibleIndex = 7;
            this.colZrDt.Width = 80;
            // 
            // colStichdatum
            // 
            this.colStichdatum.Caption = "Stichtag";
            this.colStichdatum.DisplayFormat.FormatString = "d";
            this.colStichdatum.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colStichdatum.FieldName = "Stichdatum";
            this.colStichdatum.Name = "colStichdatum";
            this.colStichdatum.ToolTip = "Stichtag";
            this.colStichdatum.Width = 80;
            // 
            // colFristenkontrollbuchNr
            // 
            this.colFristenkontrollbuchNr.Caption = "FB-Nr.";
            this.colFristenkontrollbuchNr.FieldName = "FristenkontollbuchNr";
            this.colFristenkontrollbuchNr.Name = "colFristenkontrollbuchNr";
            this.colFristenkontrollbuchNr.ToolTip = "Fristenkontrollbuchnummer";
            this.colFristenkontrollbuchNr.Width = 80;
            // 
            // colBescheidDt
            // 
            this.colBescheidDt.Caption = "Bescheiddatum";
            this.colBescheidDt.DisplayFormat.FormatString = "d";
            this.colBescheidDt.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colBescheidDt.FieldName = "Bescheiddatum";
            this.colBescheidDt.Name = "colBescheidDt";
            this.colBescheidDt.ToolTip = "Bescheiddatum";
            this.colBescheidDt.Visible = true;
            this.colBescheidDt.VisibleIndex = 8;
            this.colBescheidDt.Width = 80;
            // 
            // colProjektname
            // 
            this.colProjektname.Caption = "Projekt";
            this.colProjektname.FieldName = "Projekt";
            this.colProjektname.Name = "colProjektname";
            this.colProjektname.ToolTip = "Projekt";
            this.colProjektname.Width = 80;
            // 
            // colFinanzamtName
            // 
            this.colFinanzamtName.Caption = "Finanzamt";
            this.colFinanzamtName.FieldName = "Finanzamt";
            this.colFinanzamtName.Name = "colFinanzamtName";
            this.colFinanzamtName.ToolTip = "Finanzamt";
            // 
            // colStNr
            // 
            this.colStNr.Caption = "Steuernummer";
            this.colStNr.FieldName = "Steuernummer";
            this.colStNr.Name = "colStNr";
            this.colStNr.ToolTip = "Steuernummer";
            this.colStNr.Width = 100;
            // 
            // colFristendeDatum
            // 
            this.colFristendeDatum.Caption = "Fristende";
            this.colFristendeDatum.DisplayFormat.FormatString = "d";
            this.colFristendeDatum.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colFristendeDatum.FieldName = "Fristende";
            this.colFristendeDatum.Name = "colFristendeDatum";
            this.colFristendeDatum.ToolTip = "Fristende";
            this.colFristendeDatum.Visible = true;
            this.colFristendeDatum.VisibleIndex = 9;
            this.colFristendeDatum.Width = 80;
            // 
            // colTicket
            // 
            this.colTicket.Caption = "Transferticket";
            this.colTicket.FieldName = "Transferticket";
            this.colTicket.Name = "colTicket";
            this.colTicket.ToolTip = "Transferticket";
            this.colTicket.Visible = true;
            this.colTicket.VisibleIndex = 10;
            this.colTicket.Width = 150;
            // 
            // colNotizVorhanden
            // 
            this.colNotizVorhanden.AppearanceCell.Options.UseTextOptions = true;
            this.colNotizVorhanden.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colNotizVorhanden.AppearanceHeader.Options.UseTextOptions = true;
            this.colNotizVorhanden.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colNotizVorhanden.Caption = "Notiz";
            this.colNotizVorhanden.FieldName = "Notiz";
            this.colNotizVorhanden.MinWidth = 30;
            this.colNotizVorhanden.Name = "colNotizVorhanden";
            this.colNotizVorhanden.ToolTip = "Notiz vorhanden";
            this.colNotizVorhanden.Visible = true;
            this.colNotizVorhanden.VisibleIndex = 11;
            this.colNotizVorhanden.Width = 30;
            // 
            // colVerbEintraege
            // 
            this.colVerbEintraege.Caption = "VE";
            this.colVerbEintraege.FieldName = "VerbundeneEintraege";
            this.colVerbEintraege.Name = "colVerbEintraege";
            this.colVerbEintraege.ToolTip = "Verbundene Einträge vorhanden";
            this.colVerbEintraege.Visible = true;
            this.colVerbEintraege.VisibleIndex = 12;
            this.colVerbEintraege.Width = 30;
            // 
            // colStatusMerker
            // 
            this.colStatusMerker.Caption = "Bearbeitungsstand";
            this.colStatusMerker.FieldName = "StatusInfo";
            this.colStatusMerker.Name = "colStatusMerker";
            this.colStatusMerker.ToolTip = "Bearbeitungsstand";
            this.colStatusMerker.Visible = true;
            this.colStatusMerker.VisibleIndex = 13;
            this.colStatusMerker.Width = 80;
            // 
            // colMitarbeiterName
            // 
            this.colMitarbeiterName.Caption = "zust. MA";
            this.colMitarbeiterName.FieldName = "Mitarbeiter";
            this.colMitarbeiterName.Name = "colMitarbeiterName";
            this.colMitarbeiterName.ToolTip = "zuständiger Mitarbeiter";
            this.colMitarbeiterName.Visible = true;
            this.colMitarbeiterName.VisibleIndex = 14;
            this.colMitarbeiterName.Width = 130;
            // 
            // colHAPName
            // 
            this.colHAPName.Caption = "Hauptansprechpartner";
            this.colHAPName.FieldName = "Hauptansprechpartner";
            this.colHAPName.Name = "colHAPName";
            this.colHAPName.ToolTip = "Hauptansprechpartner";
            this.colHAPName.Width = 130;
            // 
            // colEinspruchsfuehrer
            // 
            this.colEinspruchsfuehrer.Caption = "Einspruchsführer";
            this.colEinspruchsfuehrer.FieldName = "Einspruchsführer";
            this.colEinspruchsfuehrer.Name = "colEinspruchsfuehrer";
            this.colEinspruchsfuehrer.ToolTip = "Einspruchsführer";
            this.colEinspruchsfuehrer.Width = 100;
            // 
            // colEBV
            // 
            this.colEBV.Caption = "Empfangsbevollmächtigter";
            this.colEBV.FieldName = "Empfangsbevollmächtiger";
            this.colEBV.Name = "colEBV";
            this.colEBV.ToolTip = "Empfangsbevollmächtigter";
            this.colEBV.Width = 100;
            // 
            // colKanzleiName
            // 
            this.colKanzleiName.Caption = "Kanzlei";
            this.colKanzleiName.FieldName = "Kanzlei";
            this.colKanzleiName.Name = "colKanzleiName";
            this.colKanzleiName.ToolTip = "Kanzlei";
            this.colKanzleiName.Width = 120;
            // 
            // colStandortName
            // 
            this.colStandortName.Caption = "Standort";
            this.colStandortName.FieldName = "Standort";
            this.colStandortName.Name = "colStandortName";
            this.colStandortName.ToolTip = "Standort";
            this.colStandortName.Visible = true;
            this.colStandortName.VisibleIndex = 15;
            this.colStandortName.Width = 120;
            // 
            // gridProfileController1
            // 
            this.gridProfileController1.CustomExportDataLocation = "";
            // 
            // eEinspOverviewBaseControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControlOverview);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "eEinspOverviewBaseControl";
            this.Size = new System.Drawing.Size(1066, 429);
            ((System.ComponentModel.ISupportInitialize)(this.dorrinexImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManagerOverview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlOverview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eEinspruchDataSetBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eEinspruchDataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewEinsprueche)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
