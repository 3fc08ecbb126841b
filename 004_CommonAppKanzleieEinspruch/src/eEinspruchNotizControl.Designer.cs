namespace Common.App.Kanzlei.eEinspruch
{
    partial class eEinspruchNotizControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupNotiz = new System.Windows.Forms.GroupBox();
            this.memoEditNotiz = new DevExpress.XtraEditors.MemoEdit();
            this.groupDocuments = new System.Windows.Forms.GroupBox();
            this.gridControlVerweise = new DevExpress.XtraGrid.GridControl();
            this.documentVerweisBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.gridViewVerweise = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colTitle = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLinkType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLink = new DevExpress.XtraGrid.Columns.GridColumn();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.AddStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.neuesDokumentHinzufügenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dokumentAusDemOfficemanagerHinzufügenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dokumentAusDocuWareHinzufügenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.behaviorManager1 = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            this.groupStatus = new System.Windows.Forms.GroupBox();
            this.comboBoxStatus = new DevExpress.XtraEditors.ComboBoxEdit();
            this.textStatus = new DevExpress.XtraEditors.TextEdit();
            this.groupNotiz.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditNotiz.Properties)).BeginInit();
            this.groupDocuments.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlVerweise)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.documentVerweisBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewVerweise)).BeginInit();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).BeginInit();
            this.groupStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textStatus.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupNotiz
            // 
            this.groupNotiz.Controls.Add(this.memoEditNotiz);
            this.groupNotiz.Location = new System.Drawing.Point(6, 0);
            this.groupNotiz.Name = "groupNotiz";
            this.groupNotiz.Size = new System.Drawing.Size(420, 128);
            this.groupNotiz.TabIndex = 0;
            this.groupNotiz.TabStop = false;
            this.groupNotiz.Text = "Notiz (intern)";
            // 
            // memoEditNotiz
            // 
            this.memoEditNotiz.EditValue = "Dies ist eine Testnotiz.\r\n\r\nEs geht hier weiter ....";
            this.memoEditNotiz.Location = new System.Drawing.Point(6, 20);
            this.memoEditNotiz.Name = "memoEditNotiz";
            this.memoEditNotiz.Size = new System.Drawing.Size(408, 102);
            this.memoEditNotiz.TabIndex = 1;
            // 
            // groupDocuments
            // 
            this.groupDocuments.Controls.Add(this.gridControlVerweise);
            this.groupDocuments.Controls.Add(this.menuStrip1);
            this.groupDocuments.Location = new System.Drawing.Point(440, 0);
            this.groupDocuments.Name = "groupDocuments";
            this.groupDocuments.Size = new System.Drawing.Size(426, 180);
            this.groupDocuments.TabIndex = 1;
            this.groupDocuments.TabStop = false;
            this.groupDocuments.Text = "Verbundene Einträge (intern)";
            // 
            // gridControlVerweise
            // 
            this.gridControlVerweise.DataSource = this.documentVerweisBindingSource;
            this.gridControlVerweise.Location = new System.Drawing.Point(6, 44);
            this.gridControlVerweise.MainView = this.gridViewVerweise;
            this.gridControlVerweise.Name = "gridControlVerweise";
            this.gridControlVerweise.Size = new System.Drawing.Size(414, 127);
            this.gridControlVerweise.TabIndex = 5;
            this.gridControlVerweise.TabStop = false;
            this.gridControlVerweise.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewVerweise});
            // 
            // documentVerweisBindingSource
            // 
            this.documentVerweisBindingSource.DataSource = typeof(Common.App.Kanzlei.eEinspruch.DocumentVerweis);
            // 
            // gridViewVerweise
            // 
            this.gridViewVerweise.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colTitle,
            this.colLinkType,
            this.colLink});
            this.gridViewVerweise.GridControl = this.gridControlVerweise;
            this.gridViewVerweise.Name = "gridViewVerweise";
            this.gridViewVerweise.OptionsBehavior.Editable = false;
            this.gridViewVerweise.OptionsSelection.MultiSelect = true;
            this.gridViewVerweise.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewVerweise.OptionsView.ShowGroupPanel = false;
            this.gridViewVerweise.OptionsView.ShowIndicator = false;
            this.gridViewVerweise.DoubleClick += new System.EventHandler(this.gridViewVerweise_DoubleClick);
            // 
            // colTitle
            // 
            this.colTitle.Caption = "Bezeichnung";
            this.colTitle.FieldName = "Title";
            this.colTitle.Name = "colTitle";
            this.colTitle.Visible = true;
            this.colTitle.VisibleIndex = 0;
            this.colTitle.Width = 180;
            // 
            // colLinkType
            // 
            this.colLinkType.Caption = "Art";
            this.colLinkType.FieldName = "LinkType";
            this.colLinkType.Name = "colLinkType";
            this.colLinkType.Visible = true;
            this.colLinkType.VisibleIndex = 1;
            this.colLinkType.Width = 60;
            // 
            // colLink
            // 
            this.colLink.Caption = "Betreff";
            this.colLink.FieldName = "Link";
            this.colLink.Name = "colLink";
            this.colLink.Width = 236;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddStripMenuItem,
            this.openToolStripMenuItem,
            this.removeStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(3, 17);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(420, 24);
            this.menuStrip1.TabIndex = 3;
            this.menuStrip1.TabStop = true;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // AddStripMenuItem
            // 
            this.AddStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.neuesDokumentHinzufügenToolStripMenuItem,
            this.dokumentAusDemOfficemanagerHinzufügenToolStripMenuItem,
            this.dokumentAusDocuWareHinzufügenToolStripMenuItem});
            this.AddStripMenuItem.Name = "AddStripMenuItem";
            this.AddStripMenuItem.Size = new System.Drawing.Size(81, 20);
            this.AddStripMenuItem.Text = "&Hinzufügen";
            // 
            // neuesDokumentHinzufügenToolStripMenuItem
            // 
            this.neuesDokumentHinzufügenToolStripMenuItem.Name = "neuesDokumentHinzufügenToolStripMenuItem";
            this.neuesDokumentHinzufügenToolStripMenuItem.Size = new System.Drawing.Size(326, 22);
            this.neuesDokumentHinzufügenToolStripMenuItem.Text = "Neues Dokument hinzufügen";
            this.neuesDokumentHinzufügenToolStripMenuItem.Click += new System.EventHandler(this.neuesDokumentHinzufügenToolStripMenuItem_Click);
            // 
            // dokumentAusDemOfficemanagerHinzufügenToolStripMenuItem
            // 
            this.dokumentAusDemOfficemanagerHinzufügenToolStripMenuItem.Name = "dokumentAusDemOfficemanagerHinzufügenToolStripMenuItem";
            this.dokumentAusDemOfficemanagerHinzufügenToolStripMenuItem.Size = new System.Drawing.Size(326, 22);
            this.dokumentAusDemOfficemanagerHinzufügenToolStripMenuItem.Text = "Dokument aus dem Office Manager hinzufügen";
            this.dokumentAusDemOfficemanagerHinzufügenToolStripMenuItem.Click += new System.EventHandler(this.dokumentAusDemOfficemanagerHinzufügenToolStripMenuItem_Click);
            // 
            // dokumentAusDocuWareHinzufügenToolStripMenuItem
            // 
            this.dokumentAusDocuWareHinzufügenToolStripMenuItem.Name = "dokumentAusDocuWareHinzufügenToolStripMenuItem";
            this.dokumentAusDocuWareHinzufügenToolStripMenuItem.Size = new System.Drawing.Size(326, 22);
            this.dokumentAusDocuWareHinzufügenToolStripMenuItem.Text = "Dokument aus DocuWare hinzufügen";
            this.dokumentAusDocuWareHinzufügenToolStripMenuItem.Click += new System.EventHandler(this.dokumentAusDocuWareHinzufügenToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(56, 20);
            this.openToolStripMenuItem.Text = "&Öffnen";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // removeStripMenuItem
            // 
            this.removeStripMenuItem.Name = "removeStripMenuItem";
            this.removeStripMenuItem.Size = new System.Drawing.Size(63, 20);
            this.removeStripMenuItem.Text = "&Löschen";
            this.removeStripMenuItem.Click += new System.EventHandler(this.removeStripMenuItem_Click);
            // 
            // groupStatus
            // 
            this.groupStatus.Controls.Add(this.comboBoxStatus);
            this.groupStatus.Controls.Add(this.textStatus);
            this.groupStatus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupStatus.Location = new System.Drawing.Point(6, 134);
            this.groupStatus.Name = "groupStatus";
            this.groupStatus.Size = new System.Drawing.Size(420, 46);
            this.groupStatus.TabIndex = 2;
            this.groupStatus.TabStop = false;
            this.groupStatus.Text = "Übermittlungsstatus / Bearbeitungsstand";
            // 
            // comboBoxStatus
            // 
            this.comboBoxStatus.Location = new System.Drawing.Point(202, 17);
            this.comboBoxStatus.Name = "comboBoxStatus";
            this.comboBoxStatus.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown)});
            this.comboBoxStatus.Properties.DropDownRows = 5;
            this.comboBoxStatus.Properties.Items.AddRange(new object[] {
            "offen",
            "erledigt"});
            this.comboBoxStatus.Size = new System.Drawing.Size(209, 20);
            this.comboBoxStatus.TabIndex = 2;
            // 
            // textStatus
            // 
            this.textStatus.Enabled = false;
            this.textStatus.Location = new System.Drawing.Point(6, 17);
            this.textStatus.Name = "textStatus";
            this.textStatus.Size = new System.Drawing.Size(194, 20);
            this.textStatus.TabIndex = 18;
            this.textStatus.TabStop = false;
            // 
            // eEinspruchNotizControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupStatus);
            this.Controls.Add(this.groupDocuments);
            this.Controls.Add(this.groupNotiz);
            this.Name = "eEinspruchNotizControl";
            this.Size = new System.Drawing.Size(885, 184);
            this.Load += new System.EventHandler(this.eEinspuchNotizControl_Load);
            this.groupNotiz.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.memoEditNotiz.Properties)).EndInit();
            this.groupDocuments.ResumeLayout(false);
            this.groupDocuments.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlVerweise)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.documentVerweisBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewVerweise)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).EndInit();
            this.groupStatus.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textStatus.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupNotiz;
        private DevExpress.XtraEditors.MemoEdit memoEditNotiz;
        private System.Windows.Forms.GroupBox groupDocuments;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager1;
        private System.Windows.Forms.GroupBox groupStatus;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem AddStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem neuesDokumentHinzufügenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dokumentAusDemOfficemanagerHinzufügenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dokumentAusDocuWareHinzufügenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeStripMenuItem;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxStatus;
        private DevExpress.XtraEditors.TextEdit textStatus;
        private DevExpress.XtraGrid.GridControl gridControlVerweise;
        private System.Windows.Forms.BindingSource documentVerweisBindingSource;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewVerweise;
        private DevExpress.XtraGrid.Columns.GridColumn colLink;
        private DevExpress.XtraGrid.Columns.GridColumn colLinkType;
        private DevExpress.XtraGrid.Columns.GridColumn colTitle;
    }
}
