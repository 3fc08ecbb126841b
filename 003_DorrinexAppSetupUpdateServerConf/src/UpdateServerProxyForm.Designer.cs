namespace Dorrinex.App.Setup.UpdateServerConfiguration
{
    partial class UpdateServerProxyForm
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
            this.panelControlProxy = new DevExpress.XtraEditors.PanelControl();
            this.memoEditProxyOverride = new DevExpress.XtraEditors.MemoEdit();
            this.labelProxyOverride = new System.Windows.Forms.Label();
            this.textEditProxyPasswort = new DevExpress.XtraEditors.TextEdit();
            this.labelControlProxyPassword = new System.Windows.Forms.Label();
            this.textEditProxyLogin = new DevExpress.XtraEditors.TextEdit();
            this.labelControlProxyLogin = new System.Windows.Forms.Label();
            this.labelControl3 = new System.Windows.Forms.Label();
            this.textEditProxyPort = new DevExpress.XtraEditors.TextEdit();
            this.textEditProxyIp = new DevExpress.XtraEditors.TextEdit();
            this.labelControlIP = new System.Windows.Forms.Label();
            this.checkEditProxyCustom = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditProxyIngnore = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditProxyIE = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditUpdateServerProxy = new DevExpress.XtraEditors.CheckEdit();
            this.simpleButtonSave = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlProxy)).BeginInit();
            this.panelControlProxy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditProxyOverride.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditProxyPasswort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditProxyLogin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditProxyPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditProxyIp.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditProxyCustom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditProxyIngnore.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditProxyIE.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUpdateServerProxy.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControlProxy
            // 
            this.panelControlProxy.Controls.Add(this.memoEditProxyOverride);
            this.panelControlProxy.Controls.Add(this.labelProxyOverride);
            this.panelControlProxy.Controls.Add(this.textEditProxyPasswort);
            this.panelControlProxy.Controls.Add(this.labelControlProxyPassword);
            this.panelControlProxy.Controls.Add(this.textEditProxyLogin);
            this.panelControlProxy.Controls.Add(this.labelControlProxyLogin);
            this.panelControlProxy.Controls.Add(this.labelControl3);
            this.panelControlProxy.Controls.Add(this.textEditProxyPort);
            this.panelControlProxy.Controls.Add(this.textEditProxyIp);
            this.panelControlProxy.Controls.Add(this.labelControlIP);
            this.panelControlProxy.Location = new System.Drawing.Point(46, 115);
            this.panelControlProxy.LookAndFeel.SkinName = "Dorrinex";
            this.panelControlProxy.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelControlProxy.Name = "panelControlProxy";
            this.panelControlProxy.Size = new System.Drawing.Size(360, 142);
            this.panelControlProxy.TabIndex = 11;
            // 
            // memoEditProxyOverride
            // 
            this.memoEditProxyOverride.Enabled = false;
            this.memoEditProxyOverride.Location = new System.Drawing.Point(99, 83);
            this.memoEditProxyOverride.Name = "memoEditProxyOverride";
            this.memoEditProxyOverride.Size = new System.Drawing.Size(255, 54);
            this.memoEditProxyOverride.TabIndex = 13;
            this.memoEditProxyOverride.EditValueChanged += new System.EventHandler(this.EditValueChangedProxy);
            // 
            // labelProxyOverride
            // 
            this.labelProxyOverride.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(40)))), ((int)(((byte)(69)))));
            this.labelProxyOverride.Location = new System.Drawing.Point(6, 86);
            this.labelProxyOverride.Name = "labelProxyOverride";
            this.labelProxyOverride.Size = new System.Drawing.Size(87, 17);
            this.labelProxyOverride.TabIndex = 12;
            this.labelProxyOverride.Text = "Ausnahmen:";
            // 
            // textEditProxyPasswort
            // 
            this.textEditProxyPasswort.Enabled = false;
            this.textEditProxyPasswort.Location = new System.Drawing.Point(99, 57);
            this.textEditProxyPasswort.Name = "textEditProxyPasswort";
            this.textEditProxyPasswort.Properties.PasswordChar = '*';
            this.textEditProxyPasswort.Size = new System.Drawing.Size(255, 20);
            this.textEditProxyPasswort.TabIndex = 11;
            this.textEditProxyPasswort.EditValueChanged += new System.EventHandler(this.EditValueChangedProxy);
            // 
            // labelControlProxyPassword
            // 
            this.labelControlProxyPassword.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(40)))), ((int)(((byte)(69)))));
            this.labelControlProxyPassword.Location = new System.Drawing.Point(6, 60);
            this.labelControlProxyPassword.Name = "labelControlProxyPassword";
            this.labelControlProxyPassword.Size = new System.Drawing.Size(87, 17);
            this.labelControlProxyPassword.TabIndex = 10;
            this.labelControlProxyPassword.Text = "Passwort:";
            // 
            // textEditProxyLogin
            // 
            this.textEditProxyLogin.Enabled = false;
            this.textEditProxyLogin.Location = new System.Drawing.Point(99, 31);
            this.textEditProxyLogin.Name = "textEditProxyLogin";
            this.textEditProxyLogin.Size = new System.Drawing.Size(255, 20);
            this.textEditProxyLogin.TabIndex = 9;
            this.textEditProxyLogin.EditValueChanged += new System.EventHandler(this.EditValueChangedProxy);
            // 
            // labelControlProxyLogin
            // 
            this.labelControlProxyLogin.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(40)))), ((int)(((byte)(69)))));
            this.labelControlProxyLogin.Location = new System.Drawing.Point(6, 34);
            this.labelControlProxyLogin.Name = "labelControlProxyLogin";
            this.labelControlProxyLogin.Size = new System.Drawing.Size(87, 17);
            this.labelControlProxyLogin.TabIndex = 8;
            this.labelControlProxyLogin.Text = "Benutzername:";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(303, 8);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(11, 17);
            this.labelControl3.TabIndex = 6;
            this.labelControl3.Text = ":";
            // 
            // textEditProxyPort
            // 
            this.textEditProxyPort.EditValue = "";
            this.textEditProxyPort.Enabled = false;
            this.textEditProxyPort.Location = new System.Drawing.Point(316, 5);
            this.textEditProxyPort.Name = "textEditProxyPort";
            this.textEditProxyPort.Properties.Mask.EditMask = "\\d+";
            this.textEditProxyPort.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditProxyPort.Properties.Mask.SaveLiteral = false;
            this.textEditProxyPort.Size = new System.Drawing.Size(38, 20);
            this.textEditProxyPort.TabIndex = 7;
            this.textEditProxyPort.EditValueChanged += new System.EventHandler(this.EditValueChangedProxy);
            this.textEditProxyPort.Validating += new System.ComponentModel.CancelEventHandler(this.textEditProxyPort_Validating);
            // 
            // textEditProxyIp
            // 
            this.textEditProxyIp.Enabled = false;
            this.textEditProxyIp.Location = new System.Drawing.Point(99, 5);
            this.textEditProxyIp.Name = "textEditProxyIp";
            this.textEditProxyIp.Size = new System.Drawing.Size(201, 20);
            this.textEditProxyIp.TabIndex = 5;
            this.textEditProxyIp.EditValueChanged += new System.EventHandler(this.EditValueChangedProxy);
            this.textEditProxyIp.Validating += new System.ComponentModel.CancelEventHandler(this.textEditProxyIp_Validating);
            // 
            // labelControlIP
            // 
            this.labelControlIP.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(40)))), ((int)(((byte)(69)))));
            this.labelControlIP.Location = new System.Drawing.Point(6, 8);
            this.labelControlIP.Name = "labelControlIP";
            this.labelControlIP.Size = new System.Drawing.Size(98, 13);
            this.labelControlIP.TabIndex = 4;
            this.labelControlIP.Text = "IP-Adresse : Port:";
            // 
            // checkEditProxyCustom
            // 
            this.checkEditProxyCustom.Enabled = false;
            this.checkEditProxyCustom.Location = new System.Drawing.Point(26, 90);
            this.checkEditProxyCustom.Name = "checkEditProxyCustom";
            this.checkEditProxyCustom.Properties.Caption = "Eigene Einstellungen verwenden";
            this.checkEditProxyCustom.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditProxyCustom.Properties.RadioGroupIndex = 1;
            this.checkEditProxyCustom.Size = new System.Drawing.Size(182, 19);
            this.checkEditProxyCustom.TabIndex = 3;
            this.checkEditProxyCustom.TabStop = false;
            this.checkEditProxyCustom.CheckedChanged += new System.EventHandler(this.checkEditProxyCustom_CheckedChanged);
            // 
            // checkEditProxyIngnore
            // 
            this.checkEditProxyIngnore.Enabled = false;
            this.checkEditProxyIngnore.Location = new System.Drawing.Point(26, 65);
            this.checkEditProxyIngnore.Name = "checkEditProxyIngnore";
            this.checkEditProxyIngnore.Properties.Caption = "Proxy-Einstellungen ignorieren";
            this.checkEditProxyIngnore.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditProxyIngnore.Properties.RadioGroupIndex = 1;
            this.checkEditProxyIngnore.Size = new System.Drawing.Size(172, 19);
            this.checkEditProxyIngnore.TabIndex = 2;
            this.checkEditProxyIngnore.TabStop = false;
            this.checkEditProxyIngnore.CheckedChanged += new System.EventHandler(this.checkEditProxyIE_CheckedChanged);
            // 
            // checkEditProxyIE
            // 
            this.checkEditProxyIE.EditValue = true;
            this.checkEditProxyIE.Enabled = false;
            this.checkEditProxyIE.Location = new System.Drawing.Point(26, 40);
            this.checkEditProxyIE.Name = "checkEditProxyIE";
            this.checkEditProxyIE.Properties.Caption = "Internet Explorer-Einstellungen übernehmen (empfohlen)";
            this.checkEditProxyIE.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditProxyIE.Properties.RadioGroupIndex = 1;
            this.checkEditProxyIE.Size = new System.Drawing.Size(298, 19);
            this.checkEditProxyIE.TabIndex = 1;
            this.checkEditProxyIE.CheckedChanged += new System.EventHandler(this.checkEditProxyIE_CheckedChanged);
            // 
            // checkEditUpdateServerProxy
            // 
            this.checkEditUpdateServerProxy.Location = new System.Drawing.Point(12, 12);
            this.checkEditUpdateServerProxy.Name = "checkEditUpdateServerProxy";
            this.checkEditUpdateServerProxy.Properties.Appearance.Options.UseTextOptions = true;
            this.checkEditUpdateServerProxy.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.checkEditUpdateServerProxy.Properties.AutoHeight = false;
            this.checkEditUpdateServerProxy.Properties.Caption = "Abweichende Einstellungen für DORRINEX Dienste verwenden";
            this.checkEditUpdateServerProxy.Size = new System.Drawing.Size(400, 22);
            this.checkEditUpdateServerProxy.TabIndex = 1;
            this.checkEditUpdateServerProxy.CheckedChanged += new System.EventHandler(this.checkEditUpdateServerProxy_CheckedChanged);
            // 
            // simpleButtonSave
            // 
            this.simpleButtonSave.Location = new System.Drawing.Point(249, 263);
            this.simpleButtonSave.Name = "simpleButtonSave";
            this.simpleButtonSave.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonSave.TabIndex = 14;
            this.simpleButtonSave.Text = "OK";
            this.simpleButtonSave.Click += new System.EventHandler(this.simpleButtonSave_Click);
            // 
            // simpleButtonCancel
            // 
            this.simpleButtonCancel.Location = new System.Drawing.Point(330, 263);
            this.simpleButtonCancel.LookAndFeel.SkinName = "Dorrinex";
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Size = new System.Drawing.Size(82, 23);
            this.simpleButtonCancel.TabIndex = 15;
            this.simpleButtonCancel.Text = "Abbrechen";
            this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
            // 
            // UpdateServerProxyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 297);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.simpleButtonSave);
            this.Controls.Add(this.checkEditUpdateServerProxy);
            this.Controls.Add(this.panelControlProxy);
            this.Controls.Add(this.checkEditProxyCustom);
            this.Controls.Add(this.checkEditProxyIngnore);
            this.Controls.Add(this.checkEditProxyIE);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.LookAndFeel.SkinName = "Dorrinex";
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateServerProxyForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Erweiterte Proxyeinstellungen";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateServerProxyForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlProxy)).EndInit();
            this.panelControlProxy.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.memoEditProxyOverride.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditProxyPasswort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditProxyLogin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditProxyPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditProxyIp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditProxyCustom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditProxyIngnore.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditProxyIE.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUpdateServerProxy.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.PanelControl panelControlProxy;
        private DevExpress.XtraEditors.MemoEdit memoEditProxyOverride;
        private System.Windows.Forms.Label labelProxyOverride;
        private DevExpress.XtraEditors.TextEdit textEditProxyPasswort;
        private System.Windows.Forms.Label labelControlProxyPassword;
        private DevExpress.XtraEditors.TextEdit textEditProxyLogin;
        private System.Windows.Forms.Label labelControlProxyLogin;
        private System.Windows.Forms.Label labelControl3;
        private DevExpress.XtraEditors.TextEdit textEditProxyPort;
        private DevExpress.XtraEditors.TextEdit textEditProxyIp;
        private System.Windows.Forms.Label labelControlIP;
        private DevExpress.XtraEditors.CheckEdit checkEditProxyCustom;
        private DevExpress.XtraEditors.CheckEdit checkEditProxyIngnore;
        private DevExpress.XtraEditors.CheckEdit checkEditProxyIE;
        private DevExpress.XtraEditors.CheckEdit checkEditUpdateServerProxy;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSave;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
    }
}
