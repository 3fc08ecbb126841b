/*
 * Small fixed dialog with a label and a marquee bar, shown while an e-mail is being sent. It has
 * no close box, no icon and no taskbar entry. Its only logic attaches an empty Shown handler on
 * Load, so the caller decides when to show and close it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace Dorrinex.App.Setup.UpdateServerConfiguration
{
    using DevExpress.XtraEditors;

    public class MailProgressForm : XtraForm
    {
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.MarqueeProgressBarControl marqueeProgressBarControl1;

        public MailProgressForm()
        {
            InitializeComponent();
        }

        private void MailProgressForm_Load(object sender, EventArgs e)
        {
            Shown += new EventHandler(MailProgressForm_Shown);
        }

        private void MailProgressForm_Shown(object sender, EventArgs e)
        {
        }

        #region GenCode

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
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.marqueeProgressBarControl1 = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            ((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarControl1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(12, 12);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(181, 13);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "E-Mail wird versendet, bitte warten...";
            // 
            // marqueeProgressBarControl1
            // 
            this.marqueeProgressBarControl1.EditValue = 0;
            this.marqueeProgressBarControl1.Location = new System.Drawing.Point(13, 31);
            this.marqueeProgressBarControl1.Name = "marqueeProgressBarControl1";
            this.marqueeProgressBarControl1.Size = new System.Drawing.Size(180, 18);
            this.marqueeProgressBarControl1.TabIndex = 2;
            // 
            // MailProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(204, 61);
            this.ControlBox = false;
            this.Controls.Add(this.marqueeProgressBarControl1);
            this.Controls.Add(this.labelControl1);
            this.LookAndFeel.SkinName = "Dorrinex";
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MailProgressForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "E-Mail-Versand";
            this.Load += new System.EventHandler(this.MailProgressForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarControl1.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
