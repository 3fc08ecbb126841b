namespace Common.App.Kanzlei.eEinspruch {
    partial class eEinspruchDlg     {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.eEinspuchNotizControl1 = new eEinspruchNotizControl();
            this.eEinspruchVerwaltungsControl1 = new Common.App.Kanzlei.eEinspruch.eEinspruchVerwaltungsControl();
            this.eEinspruchBeteiligtenControl1 = new Common.App.Kanzlei.eEinspruch.eEinspruchBeteiligtenControl();
            this.eEinspruchBaseControl1 = new Common.App.Kanzlei.eEinspruch.eEinspruchBaseControl();
            this.eEinspruchBegruendungControl1 = new Common.App.Kanzlei.eEinspruch.eEinspruchBegruendungControl();
            this.pdfHelpProvider1 = new Dorrinex.Framework.Windows.MFCUIBase.PDFHelpProvider();
            this.dorrinexImageCollection16 = new Dorrinex.Resources.ImageCollections.ResourceImageCollection();
            ((System.ComponentModel.ISupportInitialize)(this.dorrinexImageCollection16)).BeginInit();
            this.SuspendLayout();
            // 
            // eEinspuchNotizControl1
            // 
            this.eEinspuchNotizControl1.Location = new System.Drawing.Point(0, 496);
            this.eEinspuchNotizControl1.Name = "eEinspuchNotizControl1";
            this.eEinspuchNotizControl1.Size = new System.Drawing.Size(870, 180);
            this.eEinspuchNotizControl1.TabIndex = 5;
            // 
            // eEinspruchVerwaltungsControl1
            // 
            this.eEinspruchVerwaltungsControl1.Location = new System.Drawing.Point(434, 41);
            this.eEinspruchVerwaltungsControl1.Name = "eEinspruchVerwaltungsControl1";
            this.eEinspruchVerwaltungsControl1.Size = new System.Drawing.Size(432, 230);
            this.eEinspruchVerwaltungsControl1.TabIndex = 3;
            // 
            // eEinspruchBeteiligtenControl1
            // 
            this.eEinspruchBeteiligtenControl1.Location = new System.Drawing.Point(0, 41);
            this.eEinspruchBeteiligtenControl1.Name = "eEinspruchBeteiligtenControl1";
            this.eEinspruchBeteiligtenControl1.Size = new System.Drawing.Size(432, 226);
            this.eEinspruchBeteiligtenControl1.TabIndex = 2;
            // 
            // eEinspruchBaseControl1
            // 
            this.eEinspruchBaseControl1.AutoSize = true;
            this.eEinspruchBaseControl1.Location = new System.Drawing.Point(0, 0);
            this.eEinspruchBaseControl1.Name = "eEinspruchBaseControl1";
            this.eEinspruchBaseControl1.Size = new System.Drawing.Size(870, 39);
            this.eEinspruchBaseControl1.TabIndex = 1;
            // 
            // eEinspruchBegruendungControl1
            // 
            this.eEinspruchBegruendungControl1.Location = new System.Drawing.Point(0, 267);
            this.eEinspruchBegruendungControl1.Name = "eEinspruchBegruendungControl1";
            this.eEinspruchBegruendungControl1.Size = new System.Drawing.Size(870, 229);
            this.eEinspruchBegruendungControl1.TabIndex = 4;
            // 
            // pdfHelpProvider1
            // 
            this.pdfHelpProvider1.DefaultHelpString = "HID_KANZLEIORGANISATION_POSTBUCHFUB_DIALOG_EEINSPRUCH";
            this.pdfHelpProvider1.HelpNamespaceXml = "C:\\EWL\\bin\\Hilfe\\Kanzleiorganisation.xml";
            // 
            // dorrinexImageCollection16
            // 
            this.dorrinexImageCollection16.ImageSize = new System.Drawing.Size(16, 16);
            this.dorrinexImageCollection16.ImageStream = null;
            this.dorrinexImageCollection16.IsDpiAware = DevExpress.Utils.DefaultBoolean.True;
            this.dorrinexImageCollection16.ListKey = "Images16";
            // 
            // eEinspruchDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(869, 681);
            this.Controls.Add(this.eEinspuchNotizControl1);
            this.Controls.Add(this.eEinspruchVerwaltungsControl1);
            this.Controls.Add(this.eEinspruchBeteiligtenControl1);
            this.Controls.Add(this.eEinspruchBaseControl1);
            this.Controls.Add(this.eEinspruchBegruendungControl1);
            this.Name = "eEinspruchDlg";
            this.pdfHelpProvider1.SetShowHelp(this, true);
            this.ShowIcon = false;
            this.Text = "eEinspruchDlg";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.eEinspruchDlg_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dorrinexImageCollection16)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private eEinspruchBegruendungControl eEinspruchBegruendungControl1;
        private eEinspruchBaseControl eEinspruchBaseControl1;
        private eEinspruchBeteiligtenControl eEinspruchBeteiligtenControl1;
        private eEinspruchVerwaltungsControl eEinspruchVerwaltungsControl1;
        private eEinspruchNotizControl eEinspuchNotizControl1;
        private Dorrinex.Framework.Windows.MFCUIBase.PDFHelpProvider pdfHelpProvider1;
        private Dorrinex.Resources.ImageCollections.ResourceImageCollection dorrinexImageCollection16;
    }
}
