/*
 * Shows the result of an Elster check. The constructor sets the headline and the Vorschau button
 * from the return code, then LoadData turns each detail tuple into a row of the dataset's
 * ErrorReportTable, which the grid displays. For error rows the parent's Bo supplies a field code,
 * and clicking such a row sends that code to the parent as a focus event. Vorschau runs the
 * parent's validation again.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.Collections.Generic;
using RConnect.Definitions;

namespace Common.App.Kanzlei.eEinspruch
{
    public partial class ERICReport : XtraForm
    {
        private eEinspruchDataSet _quellDataSet;
        private eEinspruchDlg _parent;

        /// <summary>
        /// rc below zero means the check failed, zero means it passed, and above zero means the
        /// order can be sent but has hints.
        /// </summary>
        public ERICReport(eEinspruchDlg parent, int rc, List<Tuple<int, int, string>> details)
        {
            InitializeComponent();

            repositoryItemCheckEdit1.PictureChecked = dorrinexImageCollection.Images[699];
            repositoryItemCheckEdit1.PictureUnchecked = dorrinexImageCollection.Images[686];

            _quellDataSet = new eEinspruchDataSet();
            _parent = parent;

            if (rc >= 0)
            {
                lblGeneralStatus.Text =  rc > 0 ? "Der Elsterauftrag kann versendet werden, beachten Sie folgende Hinweise:" : "Die Elsterprüfung war erfolgreich";
                btnVorschau.Enabled = true;
            }
            else
            {
                lblGeneralStatus.Text = "Die Elsterprüfung war nicht erfolgreich";
                btnVorschau.Enabled = false;
            }

            LoadData(details);

            // Under LaenderAPI the button is hidden whatever enabled state was set above.
            if (parent.Bo.GetUmgebung() == Implementierung.LaenderAPI)
                btnVorschau.Visible = false;
        }

        private void LoadData(List<Tuple<int, int, string>> details)
        {
            eEinspruchDataSet.ErrorReportTableDataTable dtValidation = _quellDataSet.ErrorReportTable;

            dtValidation.BeginLoadData();

            foreach (Tuple<int, int, string> detail in details)
            {
                int fieldcode = -1;
                string feldwert = string.Empty;
                // Windows line breaks are reduced to "\n" before the tab split.
                string text = detail.Item3.Replace("\r\n", "\n");

                eEinspruchDataSet.ErrorReportTableRow row = dtValidation.NewErrorReportTableRow();

                row.IsError = detail.Item2 != 0;

                // A message and a field value may be joined by a single tab. For example, "Betrag
                // fehlt\t0" gives text "Betrag fehlt" and feldwert "0". With no tab, or with two
                // or more tabs, the whole text stays and feldwert remains empty.
                string[] parts = text.Split('\t');
                if (parts.Length == 2)
                {
                    text = parts[0];
                    feldwert = parts[1];
                }

                // Only error rows get a field code from ExtractFieldname, which also rewrites
                // their text; other rows keep -1, and the mouse handler ignores -1.
                if (row.IsError)
                {
                    text = _parent.Bo.ExtractFieldname(text, feldwert, _parent.Einspruch, out fieldcode);
                }

                row.Text = text;
                row.Code = fieldcode;
                dtValidation.Rows.Add(row);
            }

            dtValidation.AcceptChanges();
            dtValidation.EndLoadData();

            bindingSourceErrors.DataSource = _quellDataSet;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void gridViewStatus_MouseDown(object sender, MouseEventArgs e)
        {
            GridHitInfo hitInfo = gridViewStatus.CalcHitInfo(e.Location);

            if (hitInfo.InRowCell)
            {
                int rowHandle = hitInfo.RowHandle;
                DevExpress.XtraGrid.Columns.GridColumn column = gridViewStatus.Columns["Code"];

                if (column != null)
                {
                    // The Code column is never made visible but is still in the view, so its value
                    // can be read here; every row gets an int code in LoadData.
                    int fieldCode = (int)gridViewStatus.GetRowCellValue(rowHandle, column);

                    if (fieldCode != -1)
                    {
                        _parent.DeclareEvent(null, new eEinspruchEventSpecificArgs<int>(eEinspruchEventArgs.EventType._SETFIELDFOCUS, fieldCode));
                    }
                }
            }
        }

        private void btnVorschau_Click(object sender, EventArgs e)
        {
            List<Tuple<int, int, string>> details = new List<Tuple<int, int, string>>();

            // A new, empty list is passed with the flag true, and this form's grid is not reloaded
            // afterwards.
            _parent.Bo.ValidateElsterAuftrag(_parent.Einspruch, details, true);
        }
    }
}
