namespace Common.App.Kanzlei.eEinspruch
{
    partial class eEinspruchBegruendungControl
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
            this.groupBegruendung = new System.Windows.Forms.GroupBox();
            this.lblNumChars = new System.Windows.Forms.Label();
            this.treeListBegruendungen = new Common.App.Kanzlei.eEinspruch.BgTreeList();
            this.btnDelete = new DevExpress.XtraEditors.SimpleButton();
            this.dorrinexImageCollection = new Dorrinex.Resources.ImageCollections.ResourceImageCollection();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.groupBegruendung.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListBegruendungen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dorrinexImageCollection)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBegruendung
            // 
            this.groupBegruendung.Controls.Add(this.lblNumChars);
            this.groupBegruendung.Controls.Add(this.treeListBegruendungen);
            this.groupBegruendung.Controls.Add(this.btnDelete);
            this.groupBegruendung.Controls.Add(this.btnAdd);
            this.groupBegruendung.Location = new System.Drawing.Point(6, 0);
            this.groupBegruendung.Name = "groupBegruendung";
            this.groupBegruendung.Size = new System.Drawing.Size(858, 228);
            this.groupBegruendung.TabIndex = 8;
            this.groupBegruendung.TabStop = false;
            this.groupBegruendung.Text = "Begründungen";
            // 
            // lblNumChars
            // 
            this.lblNumChars.AutoSize = true;
            this.lblNumChars.ForeColor = System.Drawing.Color.Gray;
            this.lblNumChars.Location = new System.Drawing.Point(6, 206);
            this.lblNumChars.Name = "lblNumChars";
            this.lblNumChars.Size = new System.Drawing.Size(0, 13);
            this.lblNumChars.TabIndex = 4;
            this.lblNumChars.Visible = false;
            // 
            // treeListBegruendungen
            // 
            this.treeListBegruendungen.Location = new System.Drawing.Point(6, 18);
            this.treeListBegruendungen.Name = "treeListBegruendungen";
            this.treeListBegruendungen.Size = new System.Drawing.Size(804, 185);
            this.treeListBegruendungen.TabIndex = 1;
            this.treeListBegruendungen.CustomNodeCellEdit += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(this.treeListBegruendungen_CustomNodeCellEdit);
            this.treeListBegruendungen.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeListBegruendungen_FocusedNodeChanged);
            this.treeListBegruendungen.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.treeListBegruendungen_ValidatingEditor);
            this.treeListBegruendungen.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeListBegruendungen_ShowingEditor);
            this.treeListBegruendungen.Enter += new System.EventHandler(this.treeListBegruendungen_Enter);
            this.treeListBegruendungen.Leave += new System.EventHandler(this.treeListBegruendungen_Leave);
            // 
            // btnDelete
            // 
            this.btnDelete.ImageOptions.ImageIndex = 59;
            this.btnDelete.ImageOptions.ImageList = this.dorrinexImageCollection;
            this.btnDelete.Location = new System.Drawing.Point(819, 58);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(32, 32);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.ToolTip = "Schlagwort löschen";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // dorrinexImageCollection
            // 
            this.dorrinexImageCollection.ImageSize = new System.Drawing.Size(24, 24);
            this.dorrinexImageCollection.ImageStream = null;
            this.dorrinexImageCollection.IsDpiAware = DevExpress.Utils.DefaultBoolean.True;
            this.dorrinexImageCollection.ListKey = "Images24";
            // 
            // btnAdd
            // 
            this.btnAdd.ImageOptions.ImageIndex = 53;
            this.btnAdd.ImageOptions.ImageList = this.dorrinexImageCollection;
            this.btnAdd.Location = new System.Drawing.Point(819, 20);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(32, 32);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.ToolTip = "Ein neues Schlagwort anlegen";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // eEinspruchBegruendungControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBegruendung);
            this.Name = "eEinspruchBegruendungControl";
            this.Size = new System.Drawing.Size(870, 234);
            this.Load += new System.EventHandler(this.eEinspruchBegruendungControl_Load);
            this.groupBegruendung.ResumeLayout(false);
            this.groupBegruendung.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListBegruendungen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dorrinexImageCollection)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.GroupBox groupBegruendung;
        private DevExpress.XtraEditors.SimpleButton btnDelete;
        private Dorrinex.Resources.ImageCollections.ResourceImageCollection dorrinexImageCollection;
        private DevExpress.XtraEditors.SimpleButton btnAdd;
        private Common.App.Kanzlei.eEinspruch.BgTreeList treeListBegruendungen;
        private System.Windows.Forms.Label lblNumChars;
    }
}
