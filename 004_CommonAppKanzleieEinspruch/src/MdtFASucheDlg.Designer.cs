namespace Common.App.Kanzlei.eEinspruch
{
  partial class MdtFASucheDlg {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
      this.gridControlFaAuswahl = new DevExpress.XtraGrid.GridControl();
      this.steuerNrFinanzamtDataTableBindingSource = new System.Windows.Forms.BindingSource();
      this.gridViewFAAuswahl = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.colSteuerart = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colFinanzamtsNr = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colFinanzamtsname = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colSteuernummer = new DevExpress.XtraGrid.Columns.GridColumn();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.gridControlFaAuswahl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.steuerNrFinanzamtDataTableBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridViewFAAuswahl)).BeginInit();
      this.SuspendLayout();
      // 
      // gridControlFaAuswahl
      // 
      this.gridControlFaAuswahl.DataSource = this.steuerNrFinanzamtDataTableBindingSource;
      gridLevelNode1.RelationName = "Level1";
      this.gridControlFaAuswahl.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
      gridLevelNode1});
      this.gridControlFaAuswahl.Location = new System.Drawing.Point(8, 9);
      this.gridControlFaAuswahl.MainView = this.gridViewFAAuswahl;
      this.gridControlFaAuswahl.Name = "gridControlFaAuswahl";
      this.gridControlFaAuswahl.Size = new System.Drawing.Size(476, 171);
      this.gridControlFaAuswahl.TabIndex = 0;
      this.gridControlFaAuswahl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
      this.gridViewFAAuswahl});
      // 
      // steuerNrFinanzamtDataTableBindingSource
      // 
      this.steuerNrFinanzamtDataTableBindingSource.DataSource = typeof(Common.App.Kanzlei.eEinspruch.eEinspruchDataSet.SteuerNrFinanzamtDataTable);
      // 
      // gridViewFAAuswahl
      // 
      this.gridViewFAAuswahl.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
      this.colSteuerart,
      this.colFinanzamtsNr,
      this.colFinanzamtsname,
      this.colSteuernummer});
      this.gridViewFAAuswahl.GridControl = this.gridControlFaAuswahl;
      this.gridViewFAAuswahl.Name = "gridViewFAAuswahl";
      this.gridViewFAAuswahl.OptionsView.ShowGroupPanel = false;
      // 
      // colSteuerart
      // 
      this.colSteuerart.FieldName = "Steuerart";
      this.colSteuerart.Name = "colSteuerart";
      this.colSteuerart.Visible = true;
      this.colSteuerart.VisibleIndex = 0;
      // 
      // colFinanzamtsNr
      // 
      this.colFinanzamtsNr.FieldName = "FinanzamtsNr";
      this.colFinanzamtsNr.Name = "colFinanzamtsNr";
      this.colFinanzamtsNr.Visible = true;
      this.colFinanzamtsNr.VisibleIndex = 1;
      // 
      // colFinanzamtsname
      // 
      this.colFinanzamtsname.FieldName = "Finanzamtsname";
      this.colFinanzamtsname.Name = "colFinanzamtsname";
      this.colFinanzamtsname.Visible = true;
      this.colFinanzamtsname.VisibleIndex = 2;
      // 
      // colSteuernummer
      // 
      this.colSteuernummer.FieldName = "Steuernummer";
      this.colSteuernummer.Name = "colSteuernummer";
      this.colSteuernummer.Visible = true;
      this.colSteuernummer.VisibleIndex = 3;
      // 
      // btnOK
      // 
      this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnOK.Location = new System.Drawing.Point(511, 13);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(79, 26);
      this.btnOK.TabIndex = 1;
      this.btnOK.Text = "&Übernehmen";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnCancel.Location = new System.Drawing.Point(511, 45);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(79, 26);
      this.btnCancel.TabIndex = 2;
      this.btnCancel.Text = "&Abbrechen";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // MdtFASucheDlg
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(602, 189);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.gridControlFaAuswahl);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "MdtFASucheDlg";
      this.ShowIcon = false;
      this.Text = "Mandant {0}: Finanzamt auswählen";
      this.Load += new System.EventHandler(this.MdtFASucheDlg_Load);
      ((System.ComponentModel.ISupportInitialize)(this.gridControlFaAuswahl)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.steuerNrFinanzamtDataTableBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridViewFAAuswahl)).EndInit();
      this.ResumeLayout(false);
    }

    private DevExpress.XtraGrid.GridControl gridControlFaAuswahl;
    private DevExpress.XtraGrid.Views.Grid.GridView gridViewFAAuswahl;
    private System.Windows.Forms.BindingSource steuerNrFinanzamtDataTableBindingSource;
    private DevExpress.XtraGrid.Columns.GridColumn colSteuerart;
    private DevExpress.XtraGrid.Columns.GridColumn colFinanzamtsNr;
    private DevExpress.XtraGrid.Columns.GridColumn colFinanzamtsname;
    private DevExpress.XtraGrid.Columns.GridColumn colSteuernummer;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
  }
}
