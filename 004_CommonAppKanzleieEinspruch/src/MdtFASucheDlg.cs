/*
 * Lets the user pick one tax-office entry from the list passed in, with mdtNr shown in the title.
 * On Load the list is copied into the dataset's SteuerNrFinanzamt table, which is bound to the
 * grid. OK stores the first selected grid row in SelectedIndex and closes with DialogResult.OK,
 * while Cancel closes with DialogResult.Cancel.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using RConnect.Definitions;

namespace Common.App.Kanzlei.eEinspruch
{
  public partial class MdtFASucheDlg : XtraForm {
    private List<SteuernummerFinanzamt> _lstFA;
    private eEinspruchDataSet _quellDataSet;

    /// <summary>
    /// Stays -1 when OK is pressed with no row selected, so callers should check it as well as
    /// DialogResult.
    /// </summary>
    public int SelectedIndex { get; set; }
    public MdtFASucheDlg(int mdtNr, List<SteuernummerFinanzamt> listFAs) {
      this.SelectedIndex = -1;
      _lstFA = listFAs;
	  // Must come before the title is formatted, because it sets the "{0}" template that
	  // string.Format fills with mdtNr.
	  InitializeComponent();
      this.Text = string.Format(this.Text, mdtNr);
      _quellDataSet = new eEinspruchDataSet();
    }

    private void btnOK_Click(object sender, System.EventArgs e) {
      int[] selectedRows = gridViewFAAuswahl.GetSelectedRows();
      if (selectedRows.Length > 0) {
        this.SelectedIndex = selectedRows[0];
      }
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void btnCancel_Click(object sender, System.EventArgs e) {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void MdtFASucheDlg_Load(object sender, System.EventArgs e) {
      eEinspruchDataSet.SteuerNrFinanzamtDataTable dtFinanzamt = _quellDataSet.SteuerNrFinanzamt;

      dtFinanzamt.BeginLoadData();
      dtFinanzamt.Clear();

      foreach (SteuernummerFinanzamt fa in _lstFA) {
        eEinspruchDataSet.SteuerNrFinanzamtRow row = dtFinanzamt.NewSteuerNrFinanzamtRow();
        row.Steuerart = fa.Steuerart.ToString();
        row.Steuernummer = fa.Steuernummer;
        row.FinanzamtsNr = fa.FinanzamtsNr.ToString();
        row.Finanzamtsname = fa.FinanzamtsName;
        dtFinanzamt.Rows.Add(row);
      }
      dtFinanzamt.AcceptChanges();
      dtFinanzamt.EndLoadData();

      steuerNrFinanzamtDataTableBindingSource.DataSource = _quellDataSet.SteuerNrFinanzamt;
    }
  }
}
