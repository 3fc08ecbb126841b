namespace Common.App.Kanzlei.eEinspruch
{
    partial class ERICReport
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblGeneralStatus = new DevExpress.XtraEditors.LabelControl();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.bindingSourceErrors = new System.Windows.Forms.BindingSource(this.components);
            this.eEinspruchDataSet = new Common.App.Kanzlei.eEinspruch.eEinspruchDataSet();
            this.gridViewStatus = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colIsError = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colText = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.colCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.dorrinexImageCollection = new Dorrinex.Resources.ImageCollections.ResourceImageCollection();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnVorschau = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceErrors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eEinspruchDataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dorrinexImageCollection)).BeginInit();
            this.SuspendLayout();
            // 
            // lblGeneralStatus
            // 
            this.lblGeneralStatus.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGeneralStatus.Appearance.Options.UseFont = true;
            this.lblGeneralStatus.Location = new System.Drawing.Point(12, 17);
            this.lblGeneralStatus.Name = "lblGeneralStatus";
            this.lblGeneralStatus.Size = new System.Drawing.Size(216, 13);
            this.lblGeneralStatus.TabIndex = 0;
            this.lblGeneralStatus.Text = "Die Elsterprüfung war nicht erfolgreich";
            // 
            // gridControl1
            // 
            this.gridControl1.DataSource = this.bindingSourceErrors;
            this.gridControl1.Location = new System.Drawing.Point(3, 57);
            this.gridControl1.MainView = this.gridViewStatus;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1,
            this.repositoryItemMemoEdit1});
            this.gridControl1.Size = new System.Drawing.Size(467, 366);
            this.gridControl1.TabIndex = 1;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewStatus});
            // 
            // bindingSourceErrors
            // 
            this.bindingSourceErrors.DataMember = "ErrorReportTable";
            this.bindingSourceErrors.DataSource = this.eEinspruchDataSet;
            // 
            // eEinspruchDataSet
            // 
            this.eEinspruchDataSet.DataSetName = "eEinspruchDataSet";
            this.eEinspruchDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // gridViewStatus
            // 
            this.gridViewStatus.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colIsError,
            this.colText,
            this.colCode});
            this.gridViewStatus.GridControl = this.gridControl1;
            this.gridViewStatus.Name = "gridViewStatus";
            this.gridViewStatus.OptionsCustomization.AllowGroup = false;
            this.gridViewStatus.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gridViewStatus.OptionsView.RowAutoHeight = true;
            this.gridViewStatus.OptionsView.ShowColumnHeaders = false;
            this.gridViewStatus.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gridViewStatus.OptionsView.ShowGroupPanel = false;
            this.gridViewStatus.OptionsView.ShowIndicator = false;
            this.gridViewStatus.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewStatus_MouseDown);
            // 
            // colIsError
            // 
            this.colIsError.ColumnEdit = this.repositoryItemCheckEdit1;
            this.colIsError.FieldName = "IsError";
            this.colIsError.Name = "colIsError";
            this.colIsError.OptionsColumn.AllowEdit = false;
            this.colIsError.OptionsColumn.ReadOnly = true;
            this.colIsError.Visible = true;
            this.colIsError.VisibleIndex = 0;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.Appearance.Options.UseImage = true;
            this.repositoryItemCheckEdit1.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            this.repositoryItemCheckEdit1.ReadOnly = true;
            // 
            // colText
            // 
            this.colText.AppearanceCell.Options.UseTextOptions = true;
            this.colText.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colText.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colText.FieldName = "Text";
            this.colText.Name = "colText";
            this.colText.OptionsColumn.AllowEdit = false;
            this.colText.Visible = true;
            this.colText.VisibleIndex = 1;
            this.colText.Width = 300;
            // 
            // repositoryItemMemoEdit1
            // 
            this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
            // 
            // colCode
            // 
            this.colCode.FieldName = "Code";
            this.colCode.Name = "colCode";
            // 
            // dorrinexImageCollection
            // 
            this.dorrinexImageCollection.ImageSize = new System.Drawing.Size(24, 24);
            this.dorrinexImageCollection.ImageStream = null;
            this.dorrinexImageCollection.IsDpiAware = DevExpress.Utils.DefaultBoolean.True;
            this.dorrinexImageCollection.ListKey = "Images24";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(397, 441);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(73, 22);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnVorschau
            // 
            this.btnVorschau.Location = new System.Drawing.Point(318, 441);
            this.btnVorschau.Name = "btnVorschau";
            this.btnVorschau.Size = new System.Drawing.Size(73, 22);
            this.btnVorschau.TabIndex = 2;
            this.btnVorschau.Text = "Vorschau";
            this.btnVorschau.Click += new System.EventHandler(this.btnVorschau_Click);
            // 
            // ERICReport
            // 
            this.Appearance.Options.UseTextOptions = true;
            this.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(475, 475);
            this.ControlBox = false;
            this.Controls.Add(this.btnVorschau);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.lblGeneralStatus);
            this.Name = "ERICReport";
            this.ShowIcon = false;
            this.Text = "Elsterprüfung";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceErrors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eEinspruchDataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dorrinexImageCollection)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.LabelControl lblGeneralStatus;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewStatus;
        private Dorrinex.Resources.ImageCollections.ResourceImageCollection dorrinexImageCollection;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private System.Windows.Forms.BindingSource bindingSourceErrors;
        private eEinspruchDataSet eEinspruchDataSet;
        private DevExpress.XtraGrid.Columns.GridColumn colIsError;
        private DevExpress.XtraGrid.Columns.GridColumn colText;
        private DevExpress.XtraGrid.Columns.GridColumn colCode;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnVorschau;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
    }
}
