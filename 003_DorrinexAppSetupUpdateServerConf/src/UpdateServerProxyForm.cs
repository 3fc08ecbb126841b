/*
 * Edits the proxy used by the update service, kept apart from the interactive proxy held in the
 * shared UpdateServerBO. The constructor copies the BO's service settings into the radio buttons
 * and fields, or the interactive ones if there are none, and each later edit marks the dialog
 * dirty. Saving, through OK or a Yes at the close prompt, validates the custom fields and writes
 * the values back into the BO. It then either saves the service section and reconfigures the
 * service, or deletes that section and saves the normal settings.
 */
using JalteNex.App.Ini;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;


namespace Dorrinex.App.Setup.UpdateServerConfiguration
{
    public partial class UpdateServerProxyForm : XtraForm
    {
        /// <summary>
        /// Set by the edit handlers and cleared only after a load or a successful save; while true,
        /// closing without Abort prompts to save.
        /// </summary>
        private bool _isUnsavedProxy;

        private UpdateServerBO _bo;

        /// <summary>
        /// Mirrors the outer checkbox as of the last load or save; SaveProxySettings reads it to
        /// decide whether to rebuild the service settings.
        /// </summary>
        public bool SeparateUpdateServerProxy { get; set; }

        private string _iniPath = "";

        public UpdateServerProxyForm(UpdateServerBO bo)
        {
            _bo = bo;
            InitializeComponent();
            LoadSettings(DllImportUpdateServerAndProxy.SettingFlags.ASETTING_FLAG_SERVICE_CONTEXT);

        }

        private void LoadSettings(DllImportUpdateServerAndProxy.SettingFlags iniFlag)
        {
            // Falls back to the interactive settings so the fields have a starting point when no
            // service section exists.
            ProxySettings p = _bo.ServiceProxySettings ?? _bo.InteractiveProxySettings;
            if (p.Enabled == (int)DllImportUpdateServerAndProxy.ProxyMode.AM_NO_PROXY)
            {
                checkEditProxyIngnore.Checked = true;
            }
            else if (p.Enabled == (int)DllImportUpdateServerAndProxy.ProxyMode.AM_AUTOMATIC_PROXY_IE_SETTINGS)
            {
                checkEditProxyIE.Checked = true;
            }
            else
            {
                checkEditProxyCustom.Checked = true;
            }

            // The last colon splits off the port: "host:8080" gives IP "host" and port 8080, and
            // "a:b:c" gives IP "a:b" and port "c"; without a colon only the IP is filled.
            string[] parts = p.Server.Split(':');
            textEditProxyIp.Text = "";
            if (parts.Length > 1)
            {
                for (int i = 0; i < parts.Length - 1; i++)
                {
                    if (i > 0) textEditProxyIp.Text += ":";
                    textEditProxyIp.Text += parts[i];
                }
                textEditProxyPort.Text = parts[parts.Length - 1];
            }
            else if (parts.Length > 0)
            {
                textEditProxyIp.Text = parts[0];
            }

            memoEditProxyOverride.Text = p.Override;
            textEditProxyLogin.Text = p.User;
            textEditProxyPasswort.Text = p.Password;

            // Checking the box fires its handler, which enables the radio buttons and panel;
            // several handlers fired by these assignments set the dirty flag, so it is reset last.
            checkEditUpdateServerProxy.Checked = SeparateUpdateServerProxy = _bo.ServiceProxySettings != null;

            _isUnsavedProxy = false;
        }

        private void SaveProxySettings()
        {
            // When the separate proxy is off, both callers have already nulled the service
            // settings, so only the delete branch below runs.
            if (SeparateUpdateServerProxy)
            {
                int enabled = checkEditProxyIE.Checked ? (int)DllImportUpdateServerAndProxy.ProxyMode.AM_AUTOMATIC_PROXY_IE_SETTINGS : checkEditProxyCustom.Checked ? (int)DllImportUpdateServerAndProxy.ProxyMode.AM_FIXED_SERVER_OR_MANUAL_CONFIG : (int)DllImportUpdateServerAndProxy.ProxyMode.AM_NO_PROXY;
                string server = "";
                if (checkEditProxyCustom.Checked)
                {
                    // IP "proxy" and port "3128" give "proxy:3128"; an empty port leaves just
                    // "proxy".
                    server = textEditProxyIp.Text.Trim();
                    if (!string.IsNullOrEmpty(textEditProxyPort.Text))
                        server += ":" + textEditProxyPort.Text.Trim();
                }
                else
                {
                    // do not save information while user selected NO-PROXY or to use WBE information
                    textEditProxyPort.Text = textEditProxyIp.Text = "";
                }

                // still save additional values, even if user selected no-proxy or manual.
                string user = textEditProxyLogin.Text.Trim();
                string password = textEditProxyPasswort.Text.Trim();
                string ov = memoEditProxyOverride.Text.Trim();

                // keep old server setting
                if (enabled != (int)DllImportUpdateServerAndProxy.ProxyMode.AM_FIXED_SERVER_OR_MANUAL_CONFIG) server = _bo.ServiceProxySettings != null ? _bo.ServiceProxySettings.Server : "";

                if (_bo.ServiceProxySettings == null)
                {
                    _bo.ServiceProxySettings = new ProxySettings(enabled, server, user, password, ov);
                }
                else
                {
                    _bo.ServiceProxySettings.Enabled = enabled;
                    _bo.ServiceProxySettings.Server = server;
                    _bo.ServiceProxySettings.User = user;
                    _bo.ServiceProxySettings.Password = password;
                    _bo.ServiceProxySettings.Override = ov;
                }

            }

            // A service proxy identical to the interactive or standard settings is not kept as its
            // own section.
            if (SeparateUpdateServerProxy && _bo.ServiceProxySettings != null && !_bo.IsEqualToInteractiveProxySettingsOrStandard(_bo.ServiceProxySettings))
            {
                // save!
                if (_bo.SaveServiceProxySettings())
                {
                    // On failure the dirty flag stays set, so the closing handler that follows
                    // asks again.
                    _bo.ReconfigService("");
                    _isUnsavedProxy = false;
                }
                else
                {
                    ShowSaveError();
                }
            }
            else
            {
                // delete!
                _bo.DeleteServiceProxySection();
                // With the section gone, a later load falls back to the interactive settings.
                _bo.ServiceProxySettings = null;
                _isUnsavedProxy = false;

                // if the custom-settings are equal to the normal-settings, we need to save the normal settings at this point!
                if (!_bo.SaveNormalProxySettings(true))
                {
                    ShowSaveError();
                }
            }
        }

        private void ShowSaveError()
        {
            MessageBox.Show(@"Die Proxyeinstellungen konnten nicht gespeichert werden. Ini-Datei """ + _bo.IniFile + @""" nicht schreibbar. Überprüfen Sie bitte Ihre Ordner-/Dateieinstellungen.");
        }

        private bool ValidateProxySettings()
        {
            // Only custom mode has fields to check; the IE and no-proxy modes always pass.
            if (checkEditProxyCustom.Checked)
            {
                // IsModified makes DoValidate raise Validating even for untouched text. The port
                // runs first: an empty port gets an error, but the IP validation then fills in
                // 3128 and clears it, so mainly an unparsable port or a rejected address blocks
                // the save.
                textEditProxyPort.IsModified = true; // force validation!
                textEditProxyPort.DoValidate();
                textEditProxyIp.IsModified = true;
                textEditProxyIp.DoValidate();
                if (string.IsNullOrEmpty(textEditProxyIp.ErrorText) && string.IsNullOrEmpty(textEditProxyPort.ErrorText))
                {
                    return true;
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        private void checkEditUpdateServerProxy_CheckedChanged(object sender, EventArgs e)
        {
            CheckEdit checkEdit = sender as CheckEdit;
            if (checkEdit != null)
            {
                foreach (Control control in Controls)
                {
                    // Apart from the panel, this checkbox and the two buttons, the top-level
                    // controls are the three radio buttons, which follow this checkbox.
                    if (!(control is PanelControl) && !control.Name.Equals(checkEdit.Name) && !control.Name.Equals(simpleButtonSave.Name) && !control.Name.Equals(simpleButtonCancel.Name))
                    {
                        control.Enabled = checkEdit.Checked;
                    }
                }

                foreach (var control in panelControlProxy.Controls)
                {
                    // Labels stay enabled; the fields open only when custom mode is chosen and the
                    // separate proxy is on.
                    if (!(control is Label))
                    {
                        ((Control)control).Enabled = checkEditProxyCustom.Checked && checkEdit.Checked;
                    }
                }

                _isUnsavedProxy = true;
            }
        }

        private void checkEditProxyCustom_CheckedChanged(object sender, EventArgs e)
        {
            // Fires on both check and uncheck as the radio group switches, so leaving custom mode
            // disables the whole panel, labels included.
            if (checkEditUpdateServerProxy.Checked)
            {
                foreach (var control in panelControlProxy.Controls)
                {
                    ((Control)control).Enabled = checkEditProxyCustom.Checked;
                }
                _isUnsavedProxy = true;
            }
        }

        private void textEditProxyIp_Validating(object sender, CancelEventArgs e)
        {
            TextEdit textEdit = sender as TextEdit;
            if (textEdit != null)
            {
                if (String.IsNullOrEmpty(textEdit.Text))
                {
                    // set default ip
                    textEditProxyIp.Text = @"localhost";
                    textEditProxyIp.DoValidate();
                    textEditProxyIp.ErrorText = "";
                }
                else
                {
                    // A non-empty message from the BO marks the address invalid;
                    // ValidateProxySettings reads it back through ErrorText.
                    string err = _bo.ValidateProxyServerAddress(textEdit.Text);
                    if (!string.IsNullOrEmpty(err))
                    {
                        textEdit.ErrorText = err;
                    }
                }
                // Defaults an empty port to 3128 and clears any error the port validator set
                // first.
                if (string.IsNullOrEmpty(textEditProxyPort.Text))
                {
                    // set default port
                    textEditProxyPort.Text = @"3128";
                    textEditProxyPort.DoValidate();
                    textEditProxyPort.ErrorText = "";
                }
            }
        }


        private void EditValueChangedProxy(object sender, EventArgs e)
        {
            _isUnsavedProxy = true;
        }

        private void textEditProxyPort_Validating(object sender, CancelEventArgs e)
        {
            // The digit mask leaves mainly values too large for an int, such as "99999999999", to
            // fail parsing; no branch sets e.Cancel, so errors only take effect through
            // ValidateProxySettings.
            TextEdit textEdit = sender as TextEdit;
            if (textEdit != null)
            {
                int port = 0;
                if (!String.IsNullOrEmpty(textEdit.Text))
                {
                    if (!int.TryParse(textEdit.Text, out port))
                    {
                        textEdit.ErrorText = "Ungültige Eingabe.";
                        return;
                    }
                }
                else
                {
                    textEdit.ErrorText = "Bitte Port eingeben.";
                }

            }
        }

        /// <summary>
        /// Shared by the IE and ignore radios; those modes leave the address fields unused, so
        /// leftover errors are cleared.
        /// </summary>
        private void checkEditProxyIE_CheckedChanged(object sender, EventArgs e)
        {
            _isUnsavedProxy = true;
            textEditProxyPort.ErrorText = "";
            textEditProxyIp.ErrorText = "";
        }

        private void simpleButtonSave_Click(object sender, EventArgs e)
        {
            if (_isUnsavedProxy)
            {
                if (checkEditUpdateServerProxy.Checked)
                {
                    if (!ValidateProxySettings())
                    {
                        return;  // do not close if not all valid
                    }
                    SeparateUpdateServerProxy = true;
                }
                else
                {
                    // Nulling the service settings sends SaveProxySettings into its delete branch.
                    _bo.ServiceProxySettings = null;
                    SeparateUpdateServerProxy = false;
                }
                SaveProxySettings();
            }
            // Close raises FormClosing; after a successful save the flag is clear, so no prompt
            // appears.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void UpdateServerProxyForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Abort is set only by the cancel button and closes without asking; No closes without
            // saving.
            if (_isUnsavedProxy && this.DialogResult != System.Windows.Forms.DialogResult.Abort)
            {
                DialogResult dr = MessageBox.Show(this, @"Möchten Sie die Änderungen an den Proxy-Einstellungen speichern?", @"Speichern", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dr == DialogResult.Yes)
                {
                    if (checkEditUpdateServerProxy.Checked)
                    {
                        if (!ValidateProxySettings())
                        {
                            e.Cancel = true;
                            return;  // do not close if not all valid
                        }
                        SeparateUpdateServerProxy = true;
                    }
                    else
                    {
                        _bo.ServiceProxySettings = null;
                        SeparateUpdateServerProxy = false;
                    }

                    SaveProxySettings();
                }
                else if (dr == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
        }

        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            // Abort makes the closing handler skip the save prompt and discard the edits.
            DialogResult = System.Windows.Forms.DialogResult.Abort;
            Close();
        }




    }
}
