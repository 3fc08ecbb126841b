namespace Common.App.Kanzlei.eEinspruch
{
    partial class eEinspruchUebersicht
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pdfHelpProvider1 = new Dorrinex.Framework.Windows.MFCUIBase.PDFHelpProvider();
            this.SuspendLayout();
            // 
            // pdfHelpProvider1
            // 
            this.pdfHelpProvider1.DefaultHelpString = "HID_KANZLEIORGANISATION_POSTBUCHFUB_DCBERSICHT_EEINSPRUCH";
            this.pdfHelpProvider1.HelpNamespaceXml = "C:\\EWL\\bin\\Hilfe\\Kanzleiorganisation.xml";
            // 
            // eEinspruchUebersicht
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "eEinspruchUebersicht";
            this.pdfHelpProvider1.SetShowHelp(this, true);
            this.Size = new System.Drawing.Size(1066, 619);
            this.ResumeLayout(false);

        }

        #endregion

        private Dorrinex.Framework.Windows.MFCUIBase.PDFHelpProvider pdfHelpProvider1;


    }
}
