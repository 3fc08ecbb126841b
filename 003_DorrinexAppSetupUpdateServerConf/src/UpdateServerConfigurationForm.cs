/*
 * Presents the update server settings on five tabs and moves them between the editors and the
 * business object _bo, which reads and writes the ini file. On Load, LoadIniFile creates _bo and
 * calls one Load* method per tab. Each tab then has a Validate*, a Save* and an _isUnsaved* flag:
 * change handlers raise the flag, and a load or a successful save clears it. Save, reset and
 * validation act on the selected tab only. Leaving a tab validates it, and closing the form asks
 * about every dirty tab in turn. The service tab shows the update service's state and installs,
 * starts, stops or removes it through _bo, refreshing the display through a callback.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.UserSkins.Dorrinex;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;

namespace Dorrinex.App.Setup.UpdateServerConfiguration
{
    /// <summary>
    /// A form for basic interaction with the user to perform the update server settings
    /// </summary>
    public partial class UpdateServerConfigurationForm : XtraForm
    {
        /// <summary>
        /// Delegate for closing the <see cref="MailProgressForm"/> form
        /// </summary>
        private delegate void CloseProgressFormCallback();

        /// <summary>
        /// Delegate for refreshing the state of the update service
        /// </summary>
        private delegate void RefreshServiceStatusCallback();

        /// <summary>
        /// Business rules object
        /// </summary>
        private UpdateServerBO _bo;

        /// <summary>
        /// Progress of test mail sending
        /// </summary>
        private MailProgressForm _progress;

        /// <summary>
        /// Process used for sending the test mail
        /// </summary>
        private Process _sendTestMail;

        /// <summary>
        /// Raised by the general tab's change handlers. Cleared by LoadGeneralSettings,
        /// LoadIniFile, a No answer at closing or a successful SaveGeneralSettings. FormClosing
        /// asks to save the general tab only while this is true.
        /// </summary>
        private bool _isUnsavedGeneral;
        /// <summary>
        /// Installation tab counterpart of _isUnsavedGeneral, raised by the schedule, radio, date
        /// and database maintenance handlers and cleared by LoadInstallationSettings or a
        /// successful SaveInstallationSettings.
        /// </summary>
        private bool _isUnsavedInstallation;
        /// <summary>
        /// Mail tab dirty flag. While it is set, the test-mail button first asks whether to save,
        /// because the test always uses the values held in _bo.
        /// </summary>
        private bool _isUnsavedMail;
        /// <summary>
        /// Proxy tab dirty flag. Text edits raise it only while _readOnlyProxy is false, and it is
        /// cleared only after a successful proxy save or a reload.
        /// </summary>
        private bool _isUnsavedProxy;
        /// <summary>
        /// Service tab dirty flag. It is raised by the activation box, the interval list and the
        /// download time, and LoadServiceSettings never clears it itself.
        /// </summary>
        private bool _isUnsavedService;
        /// <summary>
        /// When true, proxy edits neither toggle the proxy panel nor raise _isUnsavedProxy. Load
        /// sets it to false.
        /// </summary>
        private bool _readOnlyProxy;
        /// <summary>
        /// Holds the SeparateUpdateServerProxy value that the advanced proxy dialog reports when it
        /// closes.
        /// </summary>
        private bool _separateUpdateServerProxy;
        /// <summary>
        /// Becomes true after any tab's save succeeds. It sends FormClosing into the prompt branch
        /// and triggers the service status warning, even when no tab is dirty any more.
        /// </summary>
        private bool _hasSaved;
        /// <summary>
        /// Stays true until LoadMailSettings has assigned the SSL box. This keeps
        /// checkEditMailSsl_CheckedChanged from overwriting the port just loaded on the first load.
        /// </summary>
        private bool _startUp = true;
        /// <summary>
        /// Set from the constructor argument. Load then opens the proxy tab, and FormClosing skips
        /// the service status warning.
        /// </summary>
        private bool _proxyStart;
        /// <summary>
        /// Set from the constructor argument when it asks for the service tab. Load then opens that
        /// tab instead of the default general page.
        /// </summary>
        private bool _serviceStart;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateServerConfigurationForm" /> class
        /// </summary>
        /// <param name="tabToSelect">tab to show on start up</param>
        public UpdateServerConfigurationForm(string tabToSelect)
        {
            // Ermöglicht die Anpassung an den Skin der angegeben benutzerdefinierten Assembly
            SkinManager.Default.RegisterAssembly(typeof(StandardSkin).Assembly);
            // skin form
            SkinManager.EnableFormSkins();

            // The skin assembly is registered first, because the designer code assigns that skin
            // by name to the form, the tab control and several panels.
            InitializeComponent();

            // The argument is compared after ToLower. Any value other than proxy or service leaves
            // the designer's default general tab selected.
            if(tabToSelect.ToLower().Equals("proxy"))
            {
                _proxyStart = true;
            }else if (tabToSelect.ToLower().Equals("service"))
            {
                _serviceStart = true;
            }
        }

        /// <summary>
        /// Reads the contents of an ini file to the user interface
        /// </summary>
        /// <param name="executionPath">the directory to retrieve the ini file from</param>
        /// <returns>whether the the directory contains a valid ini file</returns>
        private bool LoadIniFile(string executionPath)
        {
            // A fresh business object replaces any earlier one, so every later Load*, Save* and
            // service call works on the file read here.
            _bo = new UpdateServerBO();

            // The result is only returned. The Load* calls below still run, so the editors show
            // whatever _bo holds even when reading failed.
            var success = _bo.LoadIniFile(executionPath);

            // Each Load* assigns editors, which raises change handlers that set the _isUnsaved*
            // flags. This is why the flags are reset only after all five loads.
            LoadGeneralSettings();
            LoadInstallationSettings();
            LoadMailSettings();
            LoadProxySettings();
            LoadServiceSettings();

            // Clearing the flags last undoes the dirty state raised during loading.
            // LoadServiceSettings does not clear _isUnsavedService, so this line is what leaves
            // the service tab clean after start-up.
            _isUnsavedGeneral = _isUnsavedInstallation = _isUnsavedMail = _isUnsavedProxy = _isUnsavedService = false;
            return success;
        }

        /// <summary>
        /// Loads the general settings from the business rules into the GUI
        /// </summary>
        private void LoadGeneralSettings()
        {
            // Every Load* method returns without touching the editors when _bo has not been
            // created yet.
            if (_bo != null)
            {
                buttonEditDownloadPath.Text = _bo.DownloadDir;

                // Forces the secure mode. A stored Schema of 1 is reset to 0 with a notice, Secure
                // is set to 1, and the corrected values are written at once, so the file is fixed
                // even if the user never saves. For example, Secure 0 with Schema 0 is rewritten
                // silently, while Schema 1 also shows the message.
                if (_bo.Secure != 1 || _bo.Schema == 1)
                {
                    if (_bo.Schema == 1)
                    {
                        MessageBox.Show(@"FTP-Downloads werden nicht mehr unterstützt. Die Standard-Einstellung " +
                                        @"""HTTPS"" wurde jetzt voreingestellt.",
                                        @"Update Server/Internet-Assistent Konfiguration",
                                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        _bo.Schema = 0;
                    }

                    if (_bo.Secure != 1)
                    {
                        _bo.Secure = 1;
                    }

                    // A failed write only shows the not-writable message. Loading continues with
                    // the corrected values kept in memory.
                    if (!_bo.SaveGeneralSettings())
                    {
                        ShowSaveError();
                    }
                }

                // Assigning the box raises checkEditWorkstation_CheckedChanged, which enables or
                // disables the delay and retry spin edits to match.
                checkEditWorkstationUpdateStation.Checked = _bo.UpdateAllWorkstations;
                // When the value differs from what the editor held,
                // spinEditWorkstationUpdateDelay_EditValueChanged rounds it to a multiple of 5 and
                // clamps it to 15–60. A stored 42 shows as 40, and 70 shows as 60.
                spinEditWorkstationUpdateDelay.Value = _bo.WorkstationInstallDelay;
                spinEditWorkstationRetry.Value = _bo.WorkstationRetryInterval;
                _isUnsavedGeneral = false;
            }
        }

        /// <summary>
        /// Loads the installation settings from the business rules into the GUI
        /// </summary>
        private void LoadInstallationSettings()
        {
            if (_bo != null)
            {
                // Ensures a valid selection before the stored value is applied. Index 0 is the
                // first list entry, followed by the seven weekdays starting with Sunday.
                if (comboBoxEditInstallationInterval.SelectedIndex < 0)
                {
                    comboBoxEditInstallationInterval.SelectedIndex = 0;
                }

                // A stored date other than DateTime.MinValue means an individual installation date
                // was saved. MinValue is the marker SaveInstallationSettings writes for the
                // standard schedule.
                if (_bo.InstallDate.CompareTo(DateTime.MinValue) != 0)
                {
                    // Both options share radio group 1, so checking one unchecks the other, and
                    // each CheckedChanged handler enables its own panel's editors.
                    checkEditIndividualInstallation.Checked = true;
                    dateEditInstallation.DateTime = _bo.InstallDate;
                }
                else
                {
                    checkEditStandardInstallation.Checked = true;
                }

                // Inverted because _bo keeps whether installation is active, while the check box
                // means deactivated.
                checkEditInstallationDeactivated.Checked = !_bo.InstallActivated;
                // The stored InstallDayOfWeek is used directly as the list index: 0 for the first
                // entry, 1 to 7 for Sunday to Saturday.
                comboBoxEditInstallationInterval.SelectedIndex = _bo.InstallDayOfWeek;

                // The stored hour and minute are placed on today's date. If either is out of
                // range, the DateTime constructor throws, the empty catch swallows it, and both
                // editors keep their previous times. The standard and individual editors get the
                // same start because _bo holds one installation window.
                try
                {
                    timeEditInstallationStart.Time = new DateTime(DateTime.Now.Year, DateTime.Now.Month,
                                                                  DateTime.Now.Day,
                                                                  _bo.InstallStartHr, _bo.InstallStartMin, 0);
                    timeEditInstaIndividualStart.Time = new DateTime(DateTime.Now.Year, DateTime.Now.Month,
                                                                  DateTime.Now.Day,
                                                                  _bo.InstallStartHr, _bo.InstallStartMin, 0);
                }
                catch
                {
                }

                // Same handling for the end of the window. For example, 23:30 becomes today at
                // 23:30 in both end editors.
                try
                {
                    timeEditInstallationEnd.Time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                                                _bo.InstallEndHr, _bo.InstallEndMin, 0);
                    timeEditInstaIndividualEnd.Time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                                                _bo.InstallEndHr, _bo.InstallEndMin, 0);
                }
                catch
                {
                }

                // Assigned after the deactivated box, whose handler unticks this box when
                // deactivating, so the stored value is what remains.
                checkEditDbUpdate.Checked = _bo.DbUpdateActivated;
                _isUnsavedInstallation = false;
            }
        }

        /// <summary>
        /// Loads the mail settings from the business rules into the GUI
        /// </summary>
        private void LoadMailSettings()
        {
            if (_bo != null)
            {
                textEditMailserver.Text = _bo.SmtpHost;
                textEditMailPort.Text = _bo.SmtpPort;
                textEditMailLogin.Text = _bo.SmtpUser;
                textEditMailPassword.Text = _bo.SmtpPassword;
                checkEditMailSecure.Checked = _bo.SmtpSpa;
                // On later reloads, a change of the SSL state here can make
                // checkEditMailSsl_CheckedChanged replace the port just loaded with 587 or 25.
                checkEditMailSsl.Checked = _bo.SmtpSsl;
                // From here on the SSL handler is active. On the first load it was still inactive
                // when the SSL box was assigned just above.
                _startUp = false;
                memoEditMailRecipients.Text = _bo.SmtpRecipients;
                textEditMailSender.Text = _bo.SmtpSender;
                _isUnsavedMail = false;
            }
        }

        /// <summary>
        /// Loads the proxy settings from the business rules into the GUI
        /// </summary>
        private void LoadProxySettings()
        {
            // Skipped entirely while the proxy page is hidden, which leaves the proxy editors at
            // their designer values.
            if (xtraTabPageProxy.PageVisible && _bo != null)
            {
                // Enabled holds a proxy mode number. The no-proxy mode selects the ignore option,
                // the automatic IE mode selects the IE option, and any other value selects the
                // custom option.
                if (_bo.InteractiveProxySettings.Enabled == (int)DllImportUpdateServerAndProxy.ProxyMode.AM_NO_PROXY)
                {
                    checkEditProxyIngnore.Checked = true;
                }
                else if (_bo.InteractiveProxySettings.Enabled == (int)DllImportUpdateServerAndProxy.ProxyMode.AM_AUTOMATIC_PROXY_IE_SETTINGS)
                {
                    checkEditProxyIE.Checked = true;
                }
                else
                {
                    checkEditProxyCustom.Checked = true;
                }

                string[] parts;

                parts = _bo.InteractiveProxySettings.Server.Split(':');

                // Both editors are cleared first because the loop below appends to the host text.
                textEditProxyIp.Text = "";
                textEditProxyPort.Text = "";

                if (parts.Length > 1)
                {
                    for (var i = 0; i < parts.Length - 1; i++)
                    {
                        if (i > 0)
                        {
                            textEditProxyIp.Text += ":";
                        }

                        textEditProxyIp.Text += parts[i];
                    }

                    textEditProxyPort.Text = parts[parts.Length - 1];
                }
                else if (parts.Length > 0)
                {
                    // A value without a colon is taken entirely as the host and the port stays
                    // empty. An empty Server splits into one empty piece, so the host is empty
                    // too.
                    textEditProxyIp.Text = parts[0];
                }


                memoEditProxyOverride.Text = _bo.InteractiveProxySettings.Override;
                textEditProxyLogin.Text = _bo.InteractiveProxySettings.User;
                textEditProxyPasswort.Text = _bo.InteractiveProxySettings.Password;

                _isUnsavedProxy = false;
            }
        }

        /// <summary>
        /// Loads the service setting from the business rules into the GUI
        /// </summary>
        private void LoadServiceSettings()
        {
            if (_bo != null)
            {
                // The box raises checkEditServiceActivated_CheckedChanged when its state changes.
                // That handler enables the schedule panel and the general, installation and mail
                // pages to match, and marks the service tab dirty.
                checkEditServiceActivated.Checked = _bo.ServiceActivated;

                try
                {
                    // Only the time of day matters. An out-of-range hour or minute is swallowed by
                    // the empty catch, and the editor keeps its previous value.
                    timeEditDownloadStart.Time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                                              _bo.DownloadHr,
                                                              _bo.DownloadMin, 0);
                }
                catch
                {
                }

                // The stored interval is the list index: 0 for once a day, 1 for every 30 minutes.
                comboBoxEditDownloadInterval.SelectedIndex = _bo.DownloadInterval;
            }
        }

        /// <summary>
        /// Checks the mail settings for validity
        /// </summary>
        /// <returns>whether the mail settings are valid</returns>
        private bool ValidateMailSettings()
        {
            // flag for validity
            var isValid = true;

            // check the textedits on the mail tab, so the edit controls are validated
            foreach (var control in xtraTabPageMail.Controls)
            {
                // MemoEdit derives from TextEdit, so the recipients memo is checked along with the
                // text edits. Check boxes and labels are skipped.
                if (control is TextEdit)
                {
                    ((TextEdit) control).IsModified = true;
                    ((TextEdit) control).DoValidate();

                    // Marking each editor modified makes DoValidate run its Validating handler
                    // even if the user never touched it. The first non-empty ErrorText makes the
                    // result invalid, but the loop keeps going so every editor shows its error.
                    if (isValid && !string.IsNullOrEmpty(((TextEdit) control).ErrorText))
                    {
                        isValid = false;
                    }
                }
            }

            if (_bo != null)
            {
                // Mail sending reports its errors into a Protokoll folder beside the ini file, so
                // write access to that folder is part of the mail settings' validity.
                var folder = Path.Combine(_bo.IniFile.DirectoryName, "Protokoll");
                var errorMessage = "";

                if (Directory.Exists(folder))
                {
                    try
                    {
                        // Proves write access by creating a one-byte file with FileMode.CreateNew
                        // and deleting it again. Any exception on the way is reported below as
                        // missing access rights.
                        var tempfn = Path.Combine(folder, "tempfile.tmp");

                        using (var tempFile = new FileStream(tempfn, FileMode.CreateNew, FileAccess.Write))
                        {
                            tempFile.WriteByte(0xff);
                        }

                        if (File.Exists(tempfn))
                        {
                            File.Delete(tempfn);
                        }
                    }
                    catch
                    {
                        // Unlike editor errors, this one appears at once in a message box and
                        // makes the mail settings invalid.
                        errorMessage = "Es bestehen nicht genügend Zugriffsrechte auf den Ordner \"" + folder +
                                       "\", der für Fehlermeldungen beim E-Mail-Versand benötigt wird.";
                        MessageBox.Show(this, errorMessage, @"Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        isValid = false;
                    }
                }else
                {
                    // A missing folder is created quietly. A failure to create it is ignored and
                    // does not change the result.
                    try
                    {
                        Directory.CreateDirectory( folder );
                    }
                    catch
                    {
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Checks the general settings for validity
        /// </summary>
        /// <returns>whether the general settings are valid</returns>
        private bool ValidateGeneralSettings()
        {
            // flag for validity
            var isValid = true;
            string errMsg = "";

            // DoValidate runs the editor's Validated handler first, which trims the path and
            // replaces it with its UNC form when one is found.
            buttonEditDownloadPath.DoValidate();

            // An empty or blank path passes without checks. The checks below need _bo for the ini
            // directory.
            if (_bo != null && !string.IsNullOrWhiteSpace(buttonEditDownloadPath.Text))
            {
                if (!Directory.Exists(buttonEditDownloadPath.Text))
                {
                    var result = DialogResult.Yes;

                    // The default folder, download beside the ini file (compared
                    // case-insensitively), is created without asking. Any other missing folder
                    // needs the user's consent. For example, with the ini in C:\App,
                    // C:\APP\DOWNLOAD is created silently.
                    if (!buttonEditDownloadPath.Text.ToUpper().Equals(Path.Combine(_bo.IniFile.DirectoryName, "download").ToUpper()))
                    {
                        result = MessageBox.Show(@"Der Ordner " + buttonEditDownloadPath.Text + @" existiert nicht, soll er angelegt werden?",
                                                       @"Ordner existiert nicht", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    }

                    if (result == DialogResult.Yes)
                    {
                        try
                        {
                            Directory.CreateDirectory(buttonEditDownloadPath.Text);
                        }
                        catch
                        {
                            errMsg = @"Der Ordner """ + buttonEditDownloadPath.Text +
                                     @""" existiert nicht und lässt sich nicht anlegen.";
                        }
                    }
                    else
                    {
                        // Declining to create the folder turns the path into an error.
                        errMsg = @"Der Ordner existiert nicht oder es besteht kein Zugriff darauf..";
                    }
                }

                // Reached only when no error is pending and the folder now exists. Write access is
                // tested with the same temporary one-byte file as the mail check.
                if (string.IsNullOrWhiteSpace(errMsg) && Directory.Exists(buttonEditDownloadPath.Text))
                {
                    try
                    {
                        var tempfn = Path.Combine(buttonEditDownloadPath.Text, "tempfile.tmp");

                        using (var tempFile = new FileStream(tempfn, FileMode.CreateNew, FileAccess.Write))
                        {
                            tempFile.WriteByte(0xff);
                        }

                        if (File.Exists(tempfn))
                        {
                            File.Delete(tempfn);
                        }
                    }
                    catch (Exception)
                    {
                        // On any failure, the path falls back to the Download folder beside the
                        // ini file and the message says so. The result is still invalid because
                        // errMsg is set.
                        var folder = Path.Combine(_bo.IniFile.DirectoryName, "Download");
                        errMsg = @"Es bestehen nicht genügend Zugriffsrechte auf den Ordner """ +
                                          buttonEditDownloadPath.Text + @""".Die Einstellung wurde auf den Standard """ + folder + @""" zurück gesetzt.";
                        buttonEditDownloadPath.Text = folder;
                    }

                    // A folder holding either executable is rejected with its own message, which
                    // replaces any access-rights message set just above. This check also runs on
                    // the fallback folder.
                    if (File.Exists(Path.Combine(buttonEditDownloadPath.Text, "dorrinex.exe")) ||
                        File.Exists(Path.Combine(buttonEditDownloadPath.Text, "isetup.exe")))
                    {
                        errMsg = @"Das ausgewählte Download-Verzeichnis beinhaltet DORRINEX-Anwendungen, wählen Sie bitte ein anderes Verzeichnis aus.";
                    }

                }

                // Any message becomes the editor's ErrorText and is shown in a box. The result
                // stays valid only when no message was produced.
                if (!string.IsNullOrWhiteSpace(errMsg))
                {
                    buttonEditDownloadPath.ErrorText = errMsg;
                    MessageBox.Show(this, errMsg, @"Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    isValid = false;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Checks the installation settings for validity
        /// </summary>
        /// <returns>whether the installation settings are valid</returns>
        private bool ValidateInstallationSettings()
        {
            // flag for validity
            bool isValid = true;

            // check the time edits of the standard installation, so the edit controls are validated
            foreach (var control in panelControlStandardInstall.Controls)
            {
                // Forces Validating on both standard time editors, which runs timeEdit_Validating.
                // The result turns invalid at the first editor with ErrorText, but every editor is
                // still validated.
                if (control is TimeEdit)
                {
                    ((TimeEdit)control).IsModified = true;
                    ((TimeEdit)control).DoValidate();

                    if (isValid && !string.IsNullOrEmpty(((TimeEdit)control).ErrorText))
                    {
                        isValid = false;
                    }
                }
            }


            // Same for the individual panel. Its date editor goes through
            // dateEditInstallation_Validating, which rejects dates before today.
            foreach (var control in panelControlIndividualInstall.Controls)
            {
                if (control is TimeEdit)
                {
                    ((TimeEdit)control).IsModified = true;
                    ((TimeEdit)control).DoValidate();

                    if (isValid && !string.IsNullOrEmpty(((TimeEdit)control).ErrorText))
                    {
                        isValid = false;
                    }
                }
                else if (control is DateEdit)
                {
                    ((DateEdit)control).IsModified = true;
                    ((DateEdit)control).DoValidate();

                    if (isValid && !string.IsNullOrEmpty(((DateEdit)control).ErrorText))
                    {
                        isValid = false;
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Checks the proxy settings for validity
        /// </summary>
        /// <returns>whether the proxy settings are valid</returns>
        private bool ValidateProxySettings()
        {
            // Only the custom option has fields to check. With the IE or ignore option, the proxy
            // tab is always valid.
            if (checkEditProxyCustom.Checked)
            {
                // The port is validated before the host. If the port is empty, it first gets an
                // error, then textEditProxyIp_Validating fills in 3128 and clears that error, so
                // an empty port ends up valid.
                textEditProxyPort.IsModified = true;
                textEditProxyPort.DoValidate();

                textEditProxyIp.IsModified = true;
                textEditProxyIp.DoValidate();

                if (string.IsNullOrEmpty(textEditProxyIp.ErrorText) &&
                    string.IsNullOrEmpty(textEditProxyPort.ErrorText))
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


        /// <summary>
        /// Shows a message box with the error, that occured while saving
        /// </summary>
        private void ShowSaveError()
        {
            // Reads _bo.IniFile, so it may only be called after _bo has been created and loaded.
            MessageBox.Show(
                "Die Datei \"" + _bo.IniFile.FullName +
                "\" ist nicht schreibbar. Überprüfen Sie bitte Ihre Ordner-/Dateieinstellungen und/oder führen Sie das Programm als Administrator aus.",
                @"Datei nicht schreibbar", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Saves the general settings from the GUI into the ini file
        /// </summary>
        private void SaveGeneralSettings()
        {
            if (_bo != null)
            {
                // Copies the editors into _bo. The spin values are truncated to int, which loses
                // nothing because the change handler keeps them at multiples of 5.
                _bo.DownloadDir = buttonEditDownloadPath.Text;
                _bo.UpdateAllWorkstations = checkEditWorkstationUpdateStation.Checked;
                _bo.WorkstationInstallDelay = decimal.ToInt32(spinEditWorkstationUpdateDelay.Value);
                _bo.WorkstationRetryInterval = decimal.ToInt32(spinEditWorkstationRetry.Value);

                // On success the tab is marked clean, _hasSaved arms the status warning for
                // closing, and ReconfigService receives the ini path. On failure the tab stays
                // dirty and the not-writable box appears. Every Save* method follows this pattern.
                if (_bo.SaveGeneralSettings())
                {
                    _hasSaved = true;
                    _isUnsavedGeneral = false;
                    _bo.ReconfigService(_bo.IniFile.FullName);
                }
                else
                {
                    ShowSaveError();
                }
            }
        }

        /// <summary>
        /// Saves the installation settings from the GUI into the ini file
        /// </summary>
        private void SaveInstallationSettings()
        {
            if (_bo != null)
            {
                _bo.InstallActivated = !checkEditInstallationDeactivated.Checked;
                // The window is read from the standard editors only. timeEdit_EditValueChanged
                // copies every change into the individual editors too, so both pairs always hold
                // the same times.
                _bo.InstallStartHr = timeEditInstallationStart.Time.Hour;
                _bo.InstallStartMin = timeEditInstallationStart.Time.Minute;
                _bo.InstallEndHr = timeEditInstallationEnd.Time.Hour;
                _bo.InstallEndMin = timeEditInstallationEnd.Time.Minute;

                // The standard option stores the chosen day index and resets the date to MinValue,
                // which LoadInstallationSettings reads as standard. The individual option stores
                // only the date and leaves InstallDayOfWeek unchanged.
                if (checkEditStandardInstallation.Checked)
                {
                    _bo.InstallDayOfWeek = comboBoxEditInstallationInterval.SelectedIndex;
                    _bo.InstallDate = DateTime.MinValue;
                }
                else if (checkEditIndividualInstallation.Checked)
                {
                    _bo.InstallDate = dateEditInstallation.DateTime;
                }

                _bo.DbUpdateActivated = checkEditDbUpdate.Checked;

                if (_bo.SaveInstallationSettings())
                {
                    _hasSaved = true;
                    _isUnsavedInstallation = false;
                    _bo.ReconfigService(_bo.IniFile.FullName);
                }
                else
                {
                    ShowSaveError();
                }
            }
        }

        /// <summary>
        /// Saves the mail settings from the GUI into the ini file
        /// </summary>
        private void SaveMailSettings()
        {
            if (_bo != null)
            {
                _bo.SmtpSpa = checkEditMailSecure.Checked;
                _bo.SmtpSsl = checkEditMailSsl.Checked;
                // All text fields are trimmed before storing, the password included. The port
                // stays a string, as the editor holds it.
                _bo.SmtpPassword = textEditMailPassword.Text.Trim();
                _bo.SmtpRecipients = memoEditMailRecipients.Text.Trim();
                _bo.SmtpHost = textEditMailserver.Text.Trim();
                _bo.SmtpPort = textEditMailPort.Text.Trim();
                _bo.SmtpSender = textEditMailSender.Text.Trim();
                _bo.SmtpUser = textEditMailLogin.Text.Trim();
                

                if (_bo.SaveMailSettings())
                {
                    _hasSaved = true;
                    _isUnsavedMail = false;
                    _bo.ReconfigService(_bo.IniFile.FullName);
                }
                else
                {
                    ShowSaveError();
                }
            }
        }

        /// <summary>
        /// Saves the proxy settings from the GUI into the ini file
        /// </summary>
        private void SaveProxySettings()
        {
            if (_bo != null)
            {
                // Maps the three radio options back to proxy mode numbers, the reverse of the
                // mapping in LoadProxySettings.
                if (checkEditProxyIE.Checked)
                {
                    _bo.InteractiveProxySettings.Enabled = (int)DllImportUpdateServerAndProxy.ProxyMode.AM_AUTOMATIC_PROXY_IE_SETTINGS;
                }
                else if (checkEditProxyCustom.Checked)
                {
                    _bo.InteractiveProxySettings.Enabled = (int)DllImportUpdateServerAndProxy.ProxyMode.AM_FIXED_SERVER_OR_MANUAL_CONFIG;
                }
                else
                {
                    _bo.InteractiveProxySettings.Enabled = (int)DllImportUpdateServerAndProxy.ProxyMode.AM_NO_PROXY;
                }

                if (!checkEditProxyCustom.Checked)
                {
                    // Outside custom mode the server is cleared both in _bo and in both editors.
                    // Those editor changes raise EditValueChangedProxy, so the dirty flag is
                    // cleared only after the save below succeeds.
                    textEditProxyIp.Text = textEditProxyPort.Text = _bo.InteractiveProxySettings.Server = "";
                }
                else
                {
                    _bo.InteractiveProxySettings.Server = textEditProxyIp.Text.Trim();

                    if (!string.IsNullOrEmpty(textEditProxyPort.Text))
                    {
                        _bo.InteractiveProxySettings.Server += (":" + textEditProxyPort.Text);
                    }
                }

                // Login, password and exceptions are stored in every mode, not only in custom
                // mode.
                _bo.InteractiveProxySettings.User = textEditProxyLogin.Text;
                _bo.InteractiveProxySettings.Password = textEditProxyPasswort.Text;
                _bo.InteractiveProxySettings.Override = memoEditProxyOverride.Text;

                if (_bo.SaveNormalProxySettings(true))
                {
                    _hasSaved = true;
                    _isUnsavedProxy = false;
                    _bo.ReconfigService(_bo.IniFile.FullName);
                }
                else
                {
                    ShowSaveError();
                }
            }
        }

        /// <summary>
        /// Saves the service setting from the GUI into the ini file
        /// </summary>
        private void SaveServiceSettings()
        {
            if (_bo != null)
            {
                _bo.ServiceActivated = checkEditServiceActivated.Checked;
                // The interval is stored as the list index, and the start time as hour and minute.
                // The date part of the time editor is ignored.
                _bo.DownloadInterval = comboBoxEditDownloadInterval.SelectedIndex;
                _bo.DownloadHr = timeEditDownloadStart.Time.Hour;
                _bo.DownloadMin = timeEditDownloadStart.Time.Minute;

                if (_bo.SaveServiceSettings())
                {
                    _hasSaved = true;
                    _isUnsavedService = false;
                    _bo.ReconfigService(_bo.IniFile.FullName);
                }
                else
                {
                    ShowSaveError();
                }
            }
        }

        /// <summary>
        /// Closes the progress form showing the e-mail sendoff process
        /// </summary>
        private void CloseProgressForm()
        {
            // when called from another thread, marshal the call to the UI thread
            if (_progress.InvokeRequired)
            {
                // sendMail_Exited runs on a thread other than the UI thread. The call is therefore
                // passed to the form's Invoke, which re-enters this method on the UI thread, where
                // the else branch closes the dialog.
                var method = new CloseProgressFormCallback(CloseProgressForm);
                Invoke(method);
            }
            else
            {
                // otherwise close the form directly
                _progress.Close();
            }
        }

        /// <summary>
        /// Refreshes the service status in the GUI and the button states
        /// </summary>
        private void RefreshServiceStatus()
        {
            if (_bo != null)
            {

                // Each state sets the label text and which buttons show. The install button's
                // caption names the action simpleButtonInstall_Click will take: install when not
                // installed, stop when running, start when stopped.
                var status = _bo.GetServiceStatus();
                var txt = "";

                switch (status)
                {
                    // An undeterminable state hides both buttons, so no service action can be
                    // triggered.
                    case UpdateServerBO.ServiceState.None:
                        txt = @"Der Status des DORRINEX Update Server Diensts kann nicht ermittelt werden.";

                        simpleButtonInstall.Visible = false;

                        simpleButtonDeinstall.Visible = false;

                        break;
                    case UpdateServerBO.ServiceState.NotInstalled:
                        txt = @"DORRINEX Update Server Dienst nicht installiert. Die automatische Installation ist nicht möglich.";

                        simpleButtonInstall.Visible = true;
                        simpleButtonInstall.Text = @"Installieren";

                        simpleButtonDeinstall.Visible = false;

                        break;
                    case UpdateServerBO.ServiceState.Running:
                        txt = @"DORRINEX Update Server Dienst installiert und gestartet";

                        simpleButtonInstall.Visible = true;
                        simpleButtonInstall.Text = @"Anhalten";

                        simpleButtonDeinstall.Visible = true;
                        break;
                    case UpdateServerBO.ServiceState.Stopped:
                        txt = @"DORRINEX Update Server Dienst installiert und angehalten/beendet. Die automatische Installation ist nicht möglich.";

                        simpleButtonInstall.Visible = true;
                        simpleButtonInstall.Text = @"Starten";

                        simpleButtonDeinstall.Visible = true;
                        break;
                }
                labelServiceStatus.Text = txt;
                xtraTabPageService.Refresh();
                // The picture is chosen from _bo.ServiceStatus, not from the value returned above.
                this.ChangeServicePicture();
            }
        }

        /// <summary>
        /// Handles the Load event of the form
        /// Loads the settings
        /// </summary>
        private void UpdateServerConfiguration_Load(object sender, EventArgs e)
        {
            simpleButtonSave.Image = imageCollection1.Images["Speichern.png"];
            // The date editor starts on today, so the individual date passes
            // dateEditInstallation_Validating unless _bo supplies an earlier stored date.
            dateEditInstallation.DateTime = DateTime.Now;
            _readOnlyProxy = false;
            // The ini file is looked up in the directory of the running assembly.
            var executionPath = Path.GetDirectoryName( System.Reflection.Assembly.GetExecutingAssembly().Location );

            // When loading reports failure, LoadIniFile is called a second time, which replaces
            // _bo with a new object.
            if (!(LoadIniFile(executionPath)))
            {
                var errorMessage = "";

                if (!string.IsNullOrEmpty(errorMessage))
                {
                    MessageBox.Show(errorMessage +
                                    @" Überprüfen Sie bitte Ihre Einstellungen und/oder führen Sie das Programm als Administrator aus.");
                    checkEditServiceActivated.Checked = false;

                    foreach (Control ctrlControl in Controls)
                    {
                        ctrlControl.Enabled = false;
                    }

                    return;
                }

                LoadIniFile(executionPath);
            }

            if (_bo != null && _bo.IniFile != null)
            {
                // Shows the service state before the version check, which may offer to reinstall
                // the service.
                RefreshServiceStatus();
                string installPath;
                // A non-empty message means another version was found. installPath is filled by
                // the same call and passed to UninstallService below.
                var versionMessage = _bo.GetWrongStartPathWarning(out installPath);
                
                if (!string.IsNullOrWhiteSpace(versionMessage))
                {
                    // Yes closes the form. Otherwise, if the service is installed and the user
                    // agrees, it is uninstalled via installPath and, only if that returns no
                    // message, installed again. Any returned message is shown as an error.
                    if (MessageBox.Show(versionMessage, "Andere Version gefunden", MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                                    MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        Close();
                    }
                    
                    else if (_bo.ServiceStatus != UpdateServerBO.ServiceState.NotInstalled && MessageBox.Show(
                            "Der Update Server Dienst ist nicht für die gewählte Version installiert. Soll der Dienst zur korrekten Verwaltung der gewählten Version uminstalliert werden?",
                            "Vom Dienst Abweichendes Verzeichnis", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        var message = _bo.UninstallService(OnExitUpdateServerProcess, installPath);

                        if (string.IsNullOrWhiteSpace(message))
                        {
                            message = _bo.InstallService(OnExitUpdateServerProcess, "");
                        }

                        if (!string.IsNullOrWhiteSpace(message))
                        {
                            MessageBox.Show(message, "Fehler beim Uminstallieren", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }

            BringToFront();

            // The requested tab is selected last, after loading. Selecting it raises
            // SelectedPageChanged, which validates or refreshes that page.
            if (_proxyStart)
            {
                xtraTabControlOptions.SelectedTabPage = xtraTabPageProxy;
            }
            else if (_serviceStart)
            {
                xtraTabControlOptions.SelectedTabPage = xtraTabPageService;
            }
        }

        /// <summary>
        /// Handles the FormClosing event of the form
        /// Checks for validity of the GUI settings
        /// </summary>
        private void UpdateServerConfigurationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            var result = DialogResult.None;

            // The prompt branch runs when any tab is dirty or something was saved in this session.
            // Otherwise every tab is validated and the user may close anyway.
            if (_isUnsavedMail || _isUnsavedGeneral || _isUnsavedInstallation || _isUnsavedProxy || _isUnsavedService || _hasSaved)
            {
                // Each dirty tab is brought to the front with a Yes/No/Cancel question. Yes
                // validates and saves, and a failed validation cancels the close. No drops the
                // changes by clearing the flag. Cancel keeps the form open. The order is general,
                // installation, mail, proxy, service, and later tabs are still asked after an
                // earlier Cancel.
                if (_isUnsavedGeneral)
                {
                    xtraTabControlOptions.SelectedTabPage = xtraTabPageGeneral;
                    result = MessageBox.Show(this, @"Möchten Sie die Änderungen an den allgemeinen Einstellungen speichern?",
                                             @"Speichern", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                    if (result == DialogResult.Yes)
                    {
                        // validate settings before closing
                        if (ValidateGeneralSettings())
                        {
                            SaveGeneralSettings();
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                    }
                    else if (result == DialogResult.No)
                    {
                        _isUnsavedGeneral = false;
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                }

                if (_isUnsavedInstallation)
                {
                    xtraTabControlOptions.SelectedTabPage = xtraTabPageInstallation;
                    result = MessageBox.Show(this, @"Möchten Sie die Änderungen an den Installationseinstellungen speichern?",
                                             @"Speichern", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                    if (result == DialogResult.Yes)
                    {
                        // validate settings before closing
                        if (ValidateInstallationSettings())
                        {
                            SaveInstallationSettings();
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                    }
                    else if (result == DialogResult.No)
                    {
                        _isUnsavedInstallation = false;
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                }

                if (_isUnsavedMail)
                {
                    xtraTabControlOptions.SelectedTabPage = xtraTabPageMail;
                    result = MessageBox.Show(this, @"Möchten Sie die Änderungen an den Benachrichtigungseinstellungen speichern?",
                                             @"Speichern", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                    if (result == DialogResult.Yes)
                    {
                        // validate settings before closing
                        if (ValidateMailSettings())
                        {
                            SaveMailSettings();
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                    }
                    else if (result == DialogResult.No)
                    {
                        _isUnsavedMail = false;
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                }

                if (_isUnsavedProxy)
                {
                    xtraTabControlOptions.SelectedTabPage = xtraTabPageProxy;
                    result = MessageBox.Show(this, @"Möchten Sie die Änderungen an den Proxy-Einstellungen des Update Servers speichern?",
                                             @"Speichern", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                    if (result == DialogResult.Yes)
                    {
                        // validate settings before closing
                        if (ValidateProxySettings())
                        {
                            SaveProxySettings();
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                    }
                    else if (result == DialogResult.No)
                    {
                        _isUnsavedProxy = false;
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                }

                if (_isUnsavedService)
                {
                    xtraTabControlOptions.SelectedTabPage = xtraTabPageService;
                    result = MessageBox.Show(this, @"Möchten Sie die Änderungen an den Workstation-Setup-Einstellungen des Update Servers speichern?",
                                             @"Speichern", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                    if (result == DialogResult.Yes)
                    {
                        // The service tab is saved without a validation step, as in
                        // simpleButtonSave_Click.
                        SaveServiceSettings();
                    }
                    else if (result == DialogResult.No)
                    {
                        _isUnsavedService = false;
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                }

                // After all prompts, a session that saved something and is really closing gets the
                // status warning, unless the form was opened for the proxy tab.
                if (!_proxyStart && !e.Cancel && _hasSaved)
                {
                    ShowServerStatusWarning();
                }
            }
            else
            {
                // Only the first failing tab is selected, checked in the order general,
                // installation, mail, proxy. The service tab is not validated.
                var hasErrors = false;
                if (!ValidateGeneralSettings())
                {
                    hasErrors = true;
                    xtraTabControlOptions.SelectedTabPage = xtraTabPageGeneral;
                }
                else if (!ValidateInstallationSettings())
                {
                    hasErrors = true;
                    xtraTabControlOptions.SelectedTabPage = xtraTabPageInstallation;
                }
                else if (!ValidateMailSettings())
                {
                    hasErrors = true;
                    xtraTabControlOptions.SelectedTabPage = xtraTabPageMail;
                }
                else if (!ValidateProxySettings())
                {
                    hasErrors = true;
                    xtraTabControlOptions.SelectedTabPage = xtraTabPageProxy;
                }

                // Answering No cancels the close so the user can correct the selected tab.
                if (hasErrors && MessageBox.Show(@"Es sind noch Fehler vorhanden, trotzdem schließen?", @"Fehlerkorrektur",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Shows a warning that the Update Server Service status prevents settings change appliancce
        /// </summary>
        private void ShowServerStatusWarning()
        {
            // Refreshes first, so the label text quoted in the warning matches the current state.
            // Only a missing or stopped service triggers the warning.
            RefreshServiceStatus();
            if (_bo != null && (_bo.ServiceStatus == UpdateServerBO.ServiceState.NotInstalled ||
                    _bo.ServiceStatus == UpdateServerBO.ServiceState.Stopped))
            {
                MessageBox.Show(
                        "Bitte beachten Sie, die vorgenommenden Änderungen wirken sich möglicherweise aufgrund des Status des DORRINEX Update Servers nicht aus: " +
                        labelServiceStatus.Text, @"Update Server Status", MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Handles the click event of the save button
        /// saves the current settings
        /// </summary>
        private void simpleButtonSave_Click(object sender, EventArgs e)
        {
            // Saves only the selected tab, after that tab's own validation. Other dirty tabs keep
            // their flags until saved or answered at closing.
            if (xtraTabControlOptions.SelectedTabPage == xtraTabPageGeneral)
            {
                if (ValidateGeneralSettings())
                {
                    SaveGeneralSettings();
                }
            }
            else if (xtraTabControlOptions.SelectedTabPage == xtraTabPageInstallation)
            {
                if (ValidateInstallationSettings())
                {
                    SaveInstallationSettings();
                }
            }
            else if (xtraTabControlOptions.SelectedTabPage == xtraTabPageMail)
            {
                if (ValidateMailSettings())
                {
                    SaveMailSettings();
                }
            }
            else if (xtraTabControlOptions.SelectedTabPage == xtraTabPageProxy)
            {
                if (ValidateProxySettings())
                {
                    SaveProxySettings();
                }
            }
            else if (xtraTabControlOptions.SelectedTabPage == xtraTabPageService)
            {
                SaveServiceSettings();
            }
        }

        /// <summary>
        /// Handles the click event of the reset button
        /// </summary>
        private void simpleButtonReset_Click(object sender, EventArgs e)
        {
            // reload the settings for the selected tab
            if (xtraTabControlOptions.SelectedTabPage == xtraTabPageGeneral)
            {
                // Reloads the selected tab from _bo, which holds the last loaded or saved values,
                // and then validates to refresh the error marks. The service reload leaves
                // _isUnsavedService as its editor changes set it.
                LoadGeneralSettings();
                ValidateGeneralSettings();
            }
            else if (xtraTabControlOptions.SelectedTabPage == xtraTabPageInstallation)
            {
                LoadInstallationSettings();
                ValidateInstallationSettings();
            }
            else if (xtraTabControlOptions.SelectedTabPage == xtraTabPageMail)
            {
                LoadMailSettings();
                ValidateMailSettings();
            }
            else if (xtraTabControlOptions.SelectedTabPage == xtraTabPageProxy)
            {
                LoadProxySettings();
                ValidateProxySettings();
            }
            else if (xtraTabControlOptions.SelectedTabPage == xtraTabPageService)
            {
                LoadServiceSettings();
            }
        }

        /// <summary>
        /// Handles the click event of the help button
        /// </summary>
        private void simpleButtonHelp_Click(object sender, EventArgs e)
        {
            // Uses the ini file's directory, or its parent when that directory's name starts with
            // internet in any case. The PDF is expected under Hilfe\Allgemein there and is opened
            // through Process.Start.
            var directory = _bo.IniFile.Directory;

            if (directory.Name.ToLower().StartsWith("internet"))
            {
                directory = directory.Parent;
            }

            string filePath = Path.Combine(directory.FullName, @"Hilfe\Allgemein\Internet-Assistent.pdf");

            if (File.Exists(filePath))
            {
                Process.Start(filePath);
            }
            else
            {
                MessageBox.Show("Hilfe konnte unter " + filePath + " nicht gefunden werden.");
            }
        }

        /// <summary>
        /// Handles the click event of the close button
        /// </summary>
        private void simpleButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Occurs when the selective tab changes
        /// Checks for validness of the tab content
        /// </summary>
        private void xtraTabControlOptions_SelectedPageChanging(object sender, TabPageChangingEventArgs e)
        {
            // Validates the page being left. A failed check cancels the switch and keeps the user
            // on that page. The service page is left without checks.
            if (e.PrevPage.Equals(xtraTabPageMail))
            {
                // validate user input on mail tab
                e.Cancel = !ValidateMailSettings();
            }
            else if (e.PrevPage.Equals(xtraTabPageGeneral))
            {
                // validate user input on general tab
                e.Cancel = !ValidateGeneralSettings();
                // Refreshes the service state whenever the general page is left, even when the
                // switch is cancelled.
                RefreshServiceStatus();
            }
            else if (e.PrevPage.Equals(xtraTabPageInstallation))
            {
                e.Cancel = !ValidateInstallationSettings();
            }
            else if (e.PrevPage.Equals(xtraTabPageProxy))
            {
                // validate user input on proxy tab
                e.Cancel = !ValidateProxySettings();
            }
        }

        /// <summary>
        /// Occurs when the selected tab page changed
        /// Shows click-able buttons
        /// </summary>
        private void xtraTabControlOptions_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            // Save and reset are re-enabled for every page. The Standard button acts only on the
            // proxy page and is enabled only there.
            simpleButtonSave.Enabled = true;
            simpleButtonResetSettings.Enabled = true;
            simpleButtonStandard.Enabled = false;

            // Validating the newly shown page makes existing errors visible at once.
            if (e.Page.Equals(xtraTabPageMail))
            {
                ValidateMailSettings();
            }
            else if (e.Page.Equals(xtraTabPageGeneral))
            {
                ValidateGeneralSettings();
            }
            else if (e.Page.Equals(xtraTabPageInstallation))
            {
                ValidateInstallationSettings();
            }
            else if (e.Page.Equals(xtraTabPageProxy))
            {
                simpleButtonStandard.Enabled = true;
                ValidateProxySettings();
            }
            else if (e.Page.Equals(xtraTabPageService))
            {
                RefreshServiceStatus();
            }
        }

        /// <summary>
        /// Sets the flag of an modified download path
        /// </summary>
        private void buttonEditDownloadPath_EditValueChanged(object sender, EventArgs e)
        {
            _isUnsavedGeneral = true;
        }

        /// <summary>
        /// Handles the click event of the browse button.
        /// Shows a dialog for selecting the download path
        /// </summary>
        private void buttonEditDownloadPath_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The dialog starts at the current text. The chosen folder replaces it and is then
            // swapped for its UNC form when MyUNC returns one.
            var fd = new FolderBrowserDialog();

            fd.ShowNewFolderButton = true;
            fd.SelectedPath = buttonEditDownloadPath.Text;

            if (fd.ShowDialog() == DialogResult.OK)
            {
                buttonEditDownloadPath.Text = fd.SelectedPath;

                var unc = MyUNC.GetUNCFromPath(fd.SelectedPath);
                if (!string.IsNullOrEmpty(unc))
                {
                    buttonEditDownloadPath.Text = unc;
                }
            }
        }

        /// <summary>
        /// Removes the useless white spaces
        /// </summary>
        private void buttonEditDownloadPath_Validated(object sender, EventArgs e)
        {
            var edit = sender as ButtonEdit;
            if (edit != null)
            {
                // Trims the path, then applies the same UNC conversion as the browse button. An
                // empty result from MyUNC keeps the trimmed text.
                edit.Text = edit.Text.Trim();

                var unc = MyUNC.GetUNCFromPath(edit.Text);
                if (!string.IsNullOrEmpty(unc))
                {
                    edit.Text = unc;
                }
            }
        }

        /// <summary>
        /// Allows advanced editing of a time edit
        /// </summary>
        private void timeEdit_Spin(object sender, DevExpress.XtraEditors.Controls.SpinEventArgs e)
        {
            var te = sender as TimeEdit;
            if (te != null)
            {
                // only allow editing in the minute range
                if (te.SelectionStart != 3)
                {
                    // In the HH:mm mask, position 3 is the first minute digit. Elsewhere the event
                    // is left unhandled, so the editor spins in its own way.
                    return;
                }

                // Steps by 5 minutes, so 10:55 spun up gives 11:00, then reselects the two minute
                // digits so the next spin continues there. Handled suppresses the editor's own
                // spin step.
                te.Time = te.Time.AddMinutes(e.IsSpinUp ? 5 : -5);
                te.SelectionStart = 3;
                te.SelectionLength = 2;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Allows advanced editing of a spin edit
        /// </summary>
        private void spinEditWorkstationUpdateDelay_Spin(object sender, DevExpress.XtraEditors.Controls.SpinEventArgs e)
        {
            var se = sender as SpinEdit;
            if (se != null)
            {
                // only increase/decrease by 5
                if (se.Value < 60m)
                {
                    // Steps by 5 only while below 60; at 60 or above the spin is swallowed, so
                    // spinning up never passes 60. The new value goes through
                    // spinEditWorkstationUpdateDelay_EditValueChanged: 15 spun down gives 10,
                    // which is set back to 15.
                    se.Value = se.Value + (e.IsSpinUp ? 5 : -5);
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Sets the flag of a modified timeEdit and rounds the time up to be dividable by 5
        /// </summary>
        private void timeEdit_EditValueChanged(object sender, EventArgs e)
        {
            var te = sender as TimeEdit;
            if (te != null)
            {
                // The caret position is saved because assigning Time moves it.
                var cursorPosition = te.SelectionStart;

                if (te.Time.Minute%5 != 0)
                {
                    // Rounds typed minutes to the nearest multiple of 5: 07 becomes 05, 08 becomes
                    // 10, and 58 becomes 60, which AddMinutes carries into the next hour.
                    // Assigning Time raises this handler again, but the minute is then already
                    // divisible by 5.
                    var rounded = (int)Math.Round(te.Time.Minute / 5.0) * 5;
                    te.Time = new DateTime(te.Time.Year, te.Time.Month, te.Time.Day, te.Time.Hour, 0, 0).AddMinutes(rounded);
                    te.SelectionStart = cursorPosition;
                }

                // The download time belongs to the service tab. The four window editors belong to
                // the installation tab.
                if (te.Equals(timeEditDownloadStart))
                {
                    _isUnsavedService = true;
                }
                else if (te.Equals(timeEditInstallationStart) || te.Equals(timeEditInstallationEnd) ||
                  te.Equals(timeEditInstaIndividualStart) || te.Equals(timeEditInstaIndividualEnd))
                {
                    _isUnsavedInstallation = true;

                    // Standard and individual editors share one start and one end, so a change in
                    // either copies time and error text to its twin. The twin's change raises this
                    // handler again, which finds equal values and changes nothing further.
                    if (te.Equals(timeEditInstallationStart) || te.Equals(timeEditInstaIndividualStart))
                    {
                        timeEditInstallationStart.Time = timeEditInstaIndividualStart.Time = te.Time;
                        timeEditInstallationStart.ErrorText = timeEditInstaIndividualStart.ErrorText = te.ErrorText;
                    }
                    else
                    {
                        timeEditInstallationEnd.Time = timeEditInstaIndividualEnd.Time = te.Time;
                        timeEditInstallationEnd.ErrorText = timeEditInstaIndividualEnd.ErrorText = te.ErrorText;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the flag of a modified spinEdit and rounds the edit up to be dividable by 5
        /// </summary>
        private void spinEditWorkstationUpdateDelay_EditValueChanged(object sender, EventArgs e)
        {
            var sp = sender as SpinEdit;
            if (sp != null)
            {
                var cursorPosition = sp.SelectionStart;

                if (sp.Value%5 != 0)
                {
                    // Rounds to the nearest multiple of 5, then clamps to 15–60. For example, 17
                    // becomes 15, 18 becomes 20, 7 becomes 5 and then 15, and 64 becomes 65 and
                    // then 60. Each assignment re-enters this handler with a value that already
                    // fits.
                    sp.Value = (int)Math.Round(sp.Value / 5m) * 5;
                }

                // Both spin edits belong to the general tab. The clamp matches the 15 to 60 minute
                // range stated in their labels.
                if (sp.Equals(spinEditWorkstationRetry) || sp.Equals(spinEditWorkstationUpdateDelay))
                {
                    _isUnsavedGeneral = true;

                    if (sp.Value < 15)
                    {
                        sp.Value = 15;
                    }

                    if (sp.Value > 60)
                    {
                        sp.Value = 60;
                    }
                }

                sp.SelectionStart = cursorPosition;
            }
        }

        /// <summary>
        /// Handles the change of the workstation check box
        /// Disables spin edits on activation
        /// </summary>
        private void checkEditWorkstation_CheckedChanged(object sender, EventArgs e)
        {
            _isUnsavedGeneral = true;

            // Every control in the panel, labels included, follows the check box.
            foreach (var control in panelControlWorkstation.Controls)
            {
                
                ((Control)control).Enabled = checkEditWorkstationUpdateStation.Checked;

            }
        }

        /// <summary>
        /// Handles the click event of the mail test button
        /// </summary>
        private void simpleButtonMailTest_Click(object sender, EventArgs e)
        {
            // Unsaved mail changes need a decision first. Yes saves. No reloads the last saved
            // values and warns that they will be used. Cancel or a failed validation aborts. The
            // test always uses what _bo holds, not the editors.
            if (_isUnsavedMail)
            {
                if (ValidateMailSettings())
                {
                    var result = MessageBox.Show(this, @"Möchten Sie die Änderungen an den Benachrichtigungseinstellungen speichern?",
                                                 @"Speichern", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                    if (result == DialogResult.Yes)
                    {
                        SaveMailSettings();
                    }
                    else if (result == DialogResult.No)
                    {
                        MessageBox.Show(@"Es werden die zuletzt gespeicherten Daten zum Versand der Test-E-Mail verwendet.",
                                                     @"E-Mail-Test", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        LoadMailSettings();
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            // Host, recipients and sender must be present in _bo, not merely typed into the
            // editors.
            if (string.IsNullOrEmpty(_bo.SmtpHost) || string.IsNullOrEmpty(_bo.SmtpRecipients) || string.IsNullOrEmpty(_bo.SmtpSender))
            {
                MessageBox.Show("Host, Absender und Empfänger  müssen gespeichert sein damit eine Test-E-Mail versandt werden kann.");
                return;
            }

            try
            {
                _sendTestMail = new Process();
                // The sending program is expected beside the ini file. If it is missing, the check
                // below skips the start and no message appears.
                _sendTestMail.StartInfo = new ProcessStartInfo(Path.Combine(_bo.IniFile.DirectoryName, "fenlebex.exe" ));
                var tempBody = Path.Combine(_bo.IniFile.DirectoryName, "testmailbody.txt");

                // The message body is written once, in ISO-8859-1, and reused afterwards. The body
                // path, in quotes, and its hash from _bo.GetHash are passed as the program's
                // arguments.
                if (!File.Exists(tempBody))
                {
                    File.AppendAllText(tempBody, "Internet-Assistent Test-E-Mail" + Environment.NewLine +
                                                                Environment.NewLine +
                                                                "Diese E-Mail wurde automatisch erzeugt und dient zum Test des E-Mail-Versands mit dem DORRINEX E-Mail-Client." +
                                                                Environment.NewLine +
                                                                Environment.NewLine +
                                                                "DORRINEX stellt für seine Kunden einen eigenen E-Mail-Client für den Versand von Informationen über aktuelle Updates bereit. Dieser E-Mail-Client kann Informationen an beliebige E-Mail-Empfänger versenden. Ihre E-Mail-Adresse wurde für den Test des Mailversands verwendet." +
                                                                Environment.NewLine +
                                                                Environment.NewLine +
                                                                "Bitte antworten Sie nicht auf diese E-Mail." +
                                                                Environment.NewLine +
                                                                Environment.NewLine +
                                                                "Weitere Informationen zu diesem Thema finden Sie in dem aktuellen Handbuch in der „DORRINEX Programmgruppe“ unter DORRINEX Internet-Assistent | DORRINEX Internet-Assistent Dokumentation." +
                                                                Environment.NewLine +
                                                                Environment.NewLine +
                                                                "Ihre Solritia Dalnovik Software und Service GmbH" +
                                                                Environment.NewLine +
                                                                Environment.NewLine +
                                                                "*************************************************************************************************************************" +
                                                                Environment.NewLine +
                                                                "Wenn Sie nicht der richtige Adressat sind oder diese E-Mail irrtümlich erhalten haben, informieren Sie bitte sofort den Absender und vernichten Sie diese Mail." +
                                                                Environment.NewLine +
                                                                "If you are not the intended recipient (or have received this email in error) please notify the sender immediately and destroy this email." +
                                                                Environment.NewLine +
                                                                "*************************************************************************************************************************",
                                                             Encoding.GetEncoding("iso-8859-1"));
                }

                var hash = _bo.GetHash(tempBody);

                _sendTestMail.StartInfo.Arguments = string.Format("\"{0}\" {1}", tempBody, hash);
                _sendTestMail.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                _sendTestMail.Exited += sendMail_Exited;
                // The process runs hidden. EnableRaisingEvents is needed for Exited to fire, and
                // Exited closes the progress dialog through sendMail_Exited.
                _sendTestMail.EnableRaisingEvents = true;

                if (File.Exists(_sendTestMail.StartInfo.FileName))
                {
                    // The process starts once the progress form is shown, so its Exited event
                    // always finds a form to close.
                    _progress = new MailProgressForm();
                    _progress.Shown += (o, args) => _sendTestMail.Start();
                    // ShowDialog blocks until the progress form closes, so the error log check
                    // below runs only after the sending process has exited.
                    _progress.ShowDialog(this);

                    // An error file left in the Protokoll folder is opened in Notepad for the
                    // user.
                    var errorFN = Path.Combine(_bo.IniFile.DirectoryName, "Protokoll\\email.err");
                    if (File.Exists(errorFN))
                    {
                        Process.Start("notepad.exe", "\"" + errorFN + "\"");
                    }
                }
            }
            catch
            {
                // Any exception while preparing or starting the process is reduced to one generic
                // message.
                MessageBox.Show("Fehler beim Test-Mail erstellen.");
            }
        }

        /// <summary>
        /// Handles the check change event of the ssl check box
        /// Modifies the port number for SSL
        /// </summary>
        private void checkEditMailSsl_CheckedChanged(object sender, EventArgs e)
        {
            // Ignored during the first load. Afterwards, checking sets the port to 587 and
            // unchecking sets it to 25, replacing any custom port; for example, 465 becomes 587
            // when TLS is ticked.
            if (!_startUp)
            {
                if (checkEditMailSsl.Checked)
                {
                    textEditMailPort.Text = "587";
                }
                else
                {
                    textEditMailPort.Text = "25";
                }

                if (!_isUnsavedMail) _isUnsavedMail = true;
            }
        }

        /// <summary>
        /// Called when the mail sendoff process exited
        /// </summary>
        private void sendMail_Exited(object sender, EventArgs e)
        {
            CloseProgressForm();
        }

        /// <summary>
        /// Handles the EditValueChanged event of the mail tab
        /// Sets the flag of a modified dialogue
        /// </summary>
        private void EditValueChangedMail(object sender, EventArgs e)
        {
            // Shared by all mail text editors and the secure authentication box.
            if (!_isUnsavedMail) _isUnsavedMail = true;
        }

        /// <summary>
        /// Handles the Validating event of the mail sender text edit
        /// Validates the content of the mail sender text edit to contain an appropriate mail address
        /// </summary>
        private void textEditMailSender_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var te = sender as TextEdit;
            if (te != null)
            {
                // The trimmed text is written back, which raises EditValueChangedMail.
                te.Text = te.Text.Trim();

                // An empty sender is an error only when an SMTP server is entered. If both are
                // empty, both pass. If the sender is filled and the server is empty,
                // textEditMailserver_Validating reports the error.
                if (string.IsNullOrEmpty(te.Text))
                {
                    if (!string.IsNullOrEmpty(textEditMailserver.Text))
                    {
                        te.ErrorText = "Bitte Absender eingeben.";
                        return;
                    }
                }
                else
                {
                    try
                    {
                        // MailAddress throws on malformed input, so its constructor serves as the
                        // format check. The object itself is discarded.
                        new MailAddress(te.Text);
                    }
                    catch
                    {
                        te.ErrorText = "Keine gültige E-Mail-Adresse";
                    }
                }
            }
        }

        /// <summary>
        /// Handles the Validating event of the recipient memo edit
        /// Validates the content of the recipient memo edit to contain appropriate mail addresses
        /// </summary>
        private void memoEditMailRecipients_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var mo = sender as MemoEdit;
            if (mo != null)
            {
                // Addresses are separated by semicolons. A single entry is trimmed and written
                // back, and counts as missing only when a server is set.
                var splitter = mo.Text.Split(';');
                var mailAddressErrors = "";

                if (splitter.Length == 1)
                {
                    mo.Text = splitter[0].Trim();

                    if (string.IsNullOrEmpty(splitter[0]))
                    {
                        if (!string.IsNullOrEmpty(textEditMailserver.Text))
                        {
                            mo.ErrorText = "Bitte Empfänger eingeben.";
                            return;
                        }
                    }
                }

                foreach (var mail in splitter)
                {
                    if (!string.IsNullOrEmpty(mail))
                    {
                        try
                        {
                            new MailAddress(mail.Replace("\r", "").Replace("\n", "").Trim());
                        }
                        catch
                        {
                            if (!string.IsNullOrEmpty(mailAddressErrors)) mailAddressErrors += ", ";
                            mailAddressErrors += mail;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(mailAddressErrors))
                {
                    mo.ErrorText = "Keine gültige/n E-Mail-Adresse/n: " + mailAddressErrors;
                }
            }
        }

        /// <summary>
        /// Handles the Validating event of the the SMTP host text edit
        /// Validates the content of the the tSMTP host text edit to contain an appropriate host
        /// </summary>
        private void textEditMailserver_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var te = sender as TextEdit;
            if (te != null)
            {
                te.Text = te.Text.Trim();

                // Required only when a sender is entered, mirroring the sender check.
                if (!string.IsNullOrEmpty(textEditMailSender.Text) && string.IsNullOrEmpty(te.Text))
                {
                    te.ErrorText = "Bitte SMTP-Server-Adresse eingeben.";
                }
            }
        }

        /// <summary>
        /// Deletes all mail settings
        /// </summary>
        private void simpleButtonMailDelete_Click(object sender, EventArgs e)
        {
            // Clearing each editor raises EditValueChangedMail and marks the tab dirty. If the SSL
            // box was checked, unchecking it afterwards runs checkEditMailSsl_CheckedChanged,
            // which sets the port to 25 again.
            textEditMailLogin.Text = "";
            textEditMailPassword.Text = "";
            textEditMailPort.Text = "";
            memoEditMailRecipients.Text = "";
            textEditMailSender.Text = "";
            textEditMailserver.Text = "";
            checkEditMailSecure.Checked = false;
            checkEditMailSsl.Checked = false;
        }

        /// <summary>
        /// Handles the CheckChanged event of the automatic installation check edit
        /// </summary>
        private void checkEditInstallationDeactivated_CheckedChanged(object sender, EventArgs e)
        {
            var check = !checkEditInstallationDeactivated.Checked;
            // All controls of the auto-installation panel, sub-panels included, follow the
            // inverted check state. The radio handlers still decide which editors inside the
            // sub-panels are enabled.
            foreach (var control2 in panelControlAutoInstallation.Controls)
            {
                ((Control)control2).Enabled = check;
            }

            // Deactivating also unticks the database maintenance box, whose own handler marks the
            // tab dirty.
            if (checkEditInstallationDeactivated.Checked)
            {
                checkEditDbUpdate.Checked = false;
            }

            _isUnsavedInstallation = true;
        }

        /// <summary>
        /// Handles the CheckChanged event of the standard installation check edit
        /// </summary>
        private void checkEditStandardInstallation_CheckedChanged(object sender, EventArgs e)
        {
            // Enables the standard schedule editors to match the radio state. Selecting one radio
            // unchecks the other in group 1, so this handler and
            // checkEditIndividualInstallation_CheckedChanged run together.
            labelTimeplan.Enabled = checkEditStandardInstallation.Checked;
            labelStart.Enabled = checkEditStandardInstallation.Checked;
            labelEnd.Enabled = checkEditStandardInstallation.Checked;
            timeEditInstallationStart.Enabled = checkEditStandardInstallation.Checked;
            timeEditInstallationEnd.Enabled = checkEditStandardInstallation.Checked;
            labelInstallationInterval.Enabled = checkEditStandardInstallation.Checked;
            comboBoxEditInstallationInterval.Enabled = checkEditStandardInstallation.Checked;

            // The explanation label follows the deactivated box, not the radio choice.
            labelText.Enabled = !checkEditInstallationDeactivated.Checked;

            if (!_isUnsavedInstallation) _isUnsavedInstallation = true;
        }

        /// <summary>
        /// Handles the CheckChanged event of the individual installation check edit
        /// </summary>
        private void checkEditIndividualInstallation_CheckedChanged(object sender, EventArgs e)
        {
            // Enables the individual date, time editors and update choice button to match the
            // radio state.
            labelInstallationDate.Enabled = checkEditIndividualInstallation.Checked;
            dateEditInstallation.Enabled = checkEditIndividualInstallation.Checked;
            labelInstallationTime.Enabled = checkEditIndividualInstallation.Checked;
            timeEditInstaIndividualStart.Enabled = checkEditIndividualInstallation.Checked;
            timeEditInstaIndividualEnd.Enabled = checkEditIndividualInstallation.Checked;
            simpleButtonChooseUpdates.Enabled = checkEditIndividualInstallation.Checked;
            labelInstaIndividualStart.Enabled = checkEditIndividualInstallation.Checked;
            labelInstaIndividualEnd.Enabled = checkEditIndividualInstallation.Checked;

            labelText.Enabled = !checkEditInstallationDeactivated.Checked;

            if (!_isUnsavedInstallation) _isUnsavedInstallation = true;
        }

        /// <summary>
        /// Show a form, where the user instructs the installation component to install updates
        /// </summary>
        private void simpleButtonChooseUpdates_Click(object sender, EventArgs e)
        {
            var dir = "";
            // Uses the saved DownloadDir from _bo, not the editor text. An empty value falls back
            // to Download, and a relative path is resolved against the ini directory.
            if (string.IsNullOrEmpty(_bo.DownloadDir))
            {
                dir = "Download";
            }
            else
            {
                dir = _bo.DownloadDir;
            }

            if (!Path.IsPathRooted(dir))
            {
                dir = Path.Combine(_bo.IniFile.DirectoryName, dir);
            }

            // The update choice dialog opens only for an existing folder and is disposed
            // afterwards.
            if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
            {
                using (var form = new ChooseUpdatesForm(dir))
                    form.ShowDialog(this);
            }
            else
            {
                MessageBox.Show(@"Es wurde kein Download-Verzeichnis angegeben und " +
                                @"gespeichert oder es existiert nicht.",
                                @"Fehlendes Verzeichnis", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Validates the the installation time spans
        /// </summary>
        private void timeEdit_Validating(object sender, CancelEventArgs e)
        {
            var timeEdit = sender as TimeEdit;
            // Disabled editors are not checked, so an inactive schedule produces no error.
            if (timeEdit != null && timeEdit.Enabled)
            {
                TimeSpan span;

                // The span always comes from the standard editors, which hold the same times as
                // the individual ones. When the start is after the end, the window crosses
                // midnight and a day is added: 22:00 to 02:00 gives 4 hours, while 01:00 to 08:00
                // gives 7 hours and fails.
                if (timeEditInstallationStart.Time.CompareTo(timeEditInstallationEnd.Time) > 0)
                {
                    span = timeEditInstallationEnd.Time.AddDays(1) - timeEditInstallationStart.Time;
                }
                else
                {
                    span = timeEditInstallationEnd.Time - timeEditInstallationStart.Time;
                }

                var errMsg = "";
                // Exactly 6 hours is still accepted.
                if (span.TotalHours > 6)
                {
                    errMsg = "Der Installationszeitraum kann maximal 6 Stunden betragen. Bitte korrigieren Sie Ihre Eingabe.";
                }

                // The message goes onto both end editors, whichever of the four was validated. An
                // empty message clears both.
                if (timeEdit == timeEditInstallationStart || timeEdit == timeEditInstaIndividualStart || timeEdit == timeEditInstallationEnd || timeEdit == timeEditInstaIndividualEnd)
                {
                    timeEditInstallationEnd.ErrorText = timeEditInstaIndividualEnd.ErrorText =  errMsg;
                }
            }
        }

        /// <summary>
        /// Update flag on change of an installation setting
        /// </summary>
        private void comboBoxEditInstallationInterval_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_isUnsavedInstallation) _isUnsavedInstallation = true;
        }

        /// <summary>
        /// Modifies the state of the proxy panel controls
        /// </summary>
        private void checkEditProxyCustom_CheckedChanged(object sender, EventArgs e)
        {
            if (!_readOnlyProxy)
            {
                // The panel's controls are enabled only in custom mode. The change marks the proxy
                // tab dirty unless the proxy is read-only.
                foreach (var control in panelControlProxy.Controls)
                {
                    ((Control)control).Enabled = checkEditProxyCustom.Checked;
                }

                _isUnsavedProxy = true;
            }
        }

        /// <summary>
        /// Validates the proxy server edit control
        /// </summary>
        private void textEditProxyIp_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var te = sender as TextEdit;
            if (te != null)
            {
                te.Text = te.Text.Trim();

                // An empty host is replaced by localhost. Validating again and then clearing
                // ErrorText leaves no error on it.
                if (string.IsNullOrEmpty(te.Text))
                {
                    textEditProxyIp.Text = @"localhost";

                    textEditProxyIp.DoValidate();

                    textEditProxyIp.ErrorText = "";
                }
                else
                {
                    // A non-empty host is checked by _bo.ValidateProxyServerAddress, and any
                    // message it returns becomes the error text.
                    string invalidMsg = _bo.ValidateProxyServerAddress(te.Text);

                    if (!string.IsNullOrEmpty(invalidMsg))
                    {
                        te.ErrorText = invalidMsg;
                    }
                }

                // An empty port is filled with 3128 and its error cleared. This also undoes the
                // missing-port error from textEditProxyPort_Validating.
                if (string.IsNullOrEmpty(textEditProxyPort.Text))
                {
                    textEditProxyPort.Text = @"3128";

                    textEditProxyPort.DoValidate();

                    textEditProxyPort.ErrorText = "";
                }
            }
        }

        /// <summary>
        /// Handles the EditValueChanged event of the proxy tab
        /// </summary>
        private void EditValueChangedProxy(object sender, EventArgs e)
        {
            // Shared by all proxy text editors. Edits are not counted while the proxy is
            // read-only.
            if (!_readOnlyProxy) 
            {
                if (!_isUnsavedProxy) 
                    _isUnsavedProxy = true;
            }
        }

        /// <summary>
        /// Handles the validating event of the port edit control
        /// Checks that the input is numeric
        /// </summary>
        private void textEditProxyPort_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var textEdit = sender as TextEdit;

            if (textEdit != null)
            {
                textEdit.Text = textEdit.Text.Trim();

                var proxyPort = 0;
                if (!string.IsNullOrEmpty(textEdit.Text))
                {
                    // The mask already limits input to digits. TryParse still fails on numbers
                    // beyond the int range, such as 99999999999, which gives the invalid-input
                    // error.
                    if (!int.TryParse(textEdit.Text, out proxyPort))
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
        /// Handles the check change event of the proxy ignore setting
        /// </summary>
        private void checkEditProxyIE_CheckedChanged(object sender, EventArgs e)
        {
            // Bound to both the IE and the ignore options. In these modes host and port are not
            // used, so their errors are cleared.
            _isUnsavedProxy = true;
            textEditProxyPort.ErrorText = "";
            textEditProxyIp.ErrorText = "";
        }

        /// <summary>
        /// Handles the click event of the proxy settings button
        /// Opens the proxy settings dialog.
        /// </summary>
        private void simpleButtonProxySettings_Click(object sender, EventArgs e)
        {
            // Unsaved proxy edits must be settled before the dialog opens. Yes saves after
            // validation, No discards them by reloading from _bo, and Cancel or a failed
            // validation aborts.
            if (_isUnsavedProxy)
            {
                xtraTabControlOptions.SelectedTabPage = xtraTabPageProxy;
                var result = MessageBox.Show(this, @"Möchten Sie die Änderungen an den Proxy-Einstellungen des Update Servers speichern?",
                                                @"Speichern", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    // validate settings before closing
                    if (ValidateProxySettings())
                    {
                        SaveProxySettings();
                    }
                    else
                    {
                        return;
                    }
                }
                else if (result == DialogResult.No)
                {
                    _isUnsavedProxy = false;
                    LoadProxySettings();
                }
                else if (result == DialogResult.Cancel)
                {
                    return;
                }
            }

            // The dialog receives the same _bo and is disposed after it closes. Its
            // SeparateUpdateServerProxy choice is kept in _separateUpdateServerProxy.
            using (var proxyForm = new UpdateServerProxyForm(_bo))
            {
                proxyForm.ShowDialog();
                _separateUpdateServerProxy = proxyForm.SeparateUpdateServerProxy;
            }
        }

        /// <summary>
        /// Maps the service state to an index in imageCollection1, whose keys run gray, yellow,
        /// green, red and then their small variants. None maps to 0, stopped to 1, running to 2 and
        /// not installed to 3. The tab icon adds 4 to use the small image, so a running service
        /// shows index 2 on the page and 6 on the tab.
        /// </summary>
        private void ChangeServicePicture()
        {
            if (_bo != null)
            {
                var statusCode = 0;
                switch (_bo.ServiceStatus)
                {
                    case UpdateServerBO.ServiceState.None:
                        statusCode = 0;
                        break;
                    case UpdateServerBO.ServiceState.NotInstalled:
                        statusCode = 3;
                        break;
                    case UpdateServerBO.ServiceState.Running:
                        statusCode = 2;
                        break;
                    case UpdateServerBO.ServiceState.Stopped:
                        statusCode = 1;
                        break;
                }
                this.xtraTabPageService.ImageIndex = statusCode + 4;
                pictureEditServiceStatus.Image = imageCollection1.Images[statusCode];
            }
        }

        private void xtraTabPageService_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Handles the check change event of the service activated check box
        /// Disables or enables other service settings
        /// Enables or disables the other tab pages
        /// </summary>
        private void checkEditServiceActivated_CheckedChanged(object sender, EventArgs e)
        {
            // The schedule editors follow the box. The general, installation and mail pages are
            // enabled or disabled with it, while the proxy and service pages stay reachable.
            foreach (Control control in panelControlActivate.Controls)
            {
                control.Enabled = checkEditServiceActivated.Checked;
            }

            xtraTabPageGeneral.PageEnabled = xtraTabPageInstallation.PageEnabled = xtraTabPageMail.PageEnabled = checkEditServiceActivated.Checked;
            _isUnsavedService = true;
        }

        /// <summary>
        /// Handles the change of the combo box selection
        /// </summary>
        private void comboBoxEditDownloadIntervall_SelectedIndexChanged(object sender, EventArgs e)
        {
            _isUnsavedService = true;
        }

        /// <summary>
        /// Handles the click event of the install/start/stop service button
        /// </summary>
        private void simpleButtonInstall_Click(object sender, EventArgs e)
        {
            if (_bo != null)
            {
                var msg = "";
                // Acts on the same state that RefreshServiceStatus used for the button caption.
                // The None state does nothing. OnExitUpdateServerProcess is passed as the callback
                // that refreshes the display.
                switch (_bo.ServiceStatus)
                {
                    case UpdateServerBO.ServiceState.NotInstalled:
                        msg = _bo.InstallService(OnExitUpdateServerProcess, "");
                        break;
                    case UpdateServerBO.ServiceState.Running:
                        msg = _bo.StopService(OnExitUpdateServerProcess);
                        break;
                    case UpdateServerBO.ServiceState.Stopped:
                        msg = _bo.StartService(OnExitUpdateServerProcess);
                        break;
                }

                if (!string.IsNullOrWhiteSpace(msg)) MessageBox.Show(msg, "De-/Installationsfehler", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Is called when the start/stop process exited
        /// </summary>
        private void OnExitUpdateServerProcess(object sender, EventArgs eventArgs)
        {
            // when called from another thread, marshal the call to the UI thread
            if (InvokeRequired)
            {
                // The callback may arrive on another thread, so RefreshServiceStatus is moved to
                // the UI thread through Invoke.
                var method = new RefreshServiceStatusCallback(RefreshServiceStatus);
                Invoke(method);
            }
            else
            {
                // otherwise refresh directly
                RefreshServiceStatus();
            }
        }

        private void panelControlWorkstation_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Handles the click event of the uninstalling button
        /// </summary>
        private void simpleButtonDeinstall_Click(object sender, EventArgs e)
        {
            if (_bo != null)
            {
                var msg = "";
                var status = _bo.ServiceStatus;

                // Only an installed service, stopped or running, can be removed. When _bo names an
                // existing install file, its directory is passed so the uninstall targets that
                // installation; otherwise an empty path is passed.
                if (status == UpdateServerBO.ServiceState.Stopped || status == UpdateServerBO.ServiceState.Running)
                {
                    var verPath = _bo.GetServiceInstallFilePath();
                    if (!string.IsNullOrWhiteSpace(verPath) && File.Exists(verPath))
                    {
                        msg = _bo.UninstallService(OnExitUpdateServerProcess, Path.GetDirectoryName(verPath));
                    }
                    else
                    {
                        msg = _bo.UninstallService(OnExitUpdateServerProcess, "");
                    }
                }

                if (!string.IsNullOrWhiteSpace(msg)) MessageBox.Show(msg, "Deinstallationsfehler",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles the click event of the standard button
        /// Resets all GUI settings to the standard settings
        /// </summary>
        private void simpleButtonStandard_Click(object sender, EventArgs e)
        {
            // Only the proxy page has factory defaults. After confirmation, _bo resets them and
            // LoadProxySettings shows them and clears _isUnsavedProxy.
            if (xtraTabControlOptions.SelectedTabPage == xtraTabPageProxy)
            {
                var result = MessageBox.Show (@"Möchten Sie die Proxyeinstellungen auf Werkseinstellungen zurücksetzen?",
                                             @"Werkseinstellungen", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    _bo.ResetProxySettings();
                    LoadProxySettings();
                }
            }
        }

        /// <summary>
        /// Handles the change event of the http protocol
        /// </summary>
        private void checkEditProtocolHttp_CheckedChanged(object sender, EventArgs e)
        {
            if (!_isUnsavedGeneral) _isUnsavedGeneral = true;
        }

        /// <summary>
        /// Handles the change event of the installation database update setting
        /// </summary>
        private void checkEditDbUpdate_CheckedChanged(object sender, EventArgs e)
        {
            // Any change of the database maintenance box marks the installation tab dirty.
            _isUnsavedInstallation = true;
        }

        /// <summary>
        /// While enabled, rejects an empty date or any date before today; today itself passes. On
        /// the 10th, a date of the 9th fails. A valid date clears the error.
        /// </summary>
        private void dateEditInstallation_Validating(object sender, CancelEventArgs e)
        {
            var dt = sender as DateEdit;

            if (dt != null && dt.Enabled)
            {
                if (dt.DateTime.Date.CompareTo(DateTime.MinValue) == 0 || dt.DateTime.Date.CompareTo(DateTime.Now.Date) < 0)
                {
                    dt.ErrorText = @"Bitte geben Sie ein Datum an, das in der Zukunft liegt.";
                    return;
                }

                dt.ErrorText = "";
            }
        }

        /// <summary>
        /// Any change of the individual date marks the installation tab dirty.
        /// </summary>
        private void dateEditInstallation_EditValueChanged(object sender, EventArgs e)
        {
            _isUnsavedInstallation = true;
        }
    }
}
