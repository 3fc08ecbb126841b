namespace Dorrinex.App.Setup.UpdateServerConfiguration
{
    partial class UpdateServerConfigurationForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateServerConfigurationForm));
            this.xtraTabControlOptions = new DevExpress.XtraTab.XtraTabControl();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.xtraTabPageGeneral = new DevExpress.XtraTab.XtraTabPage();
            this.labelHttpsInfo = new System.Windows.Forms.Label();
            this.checkEditWorkstationUpdateStation = new DevExpress.XtraEditors.CheckEdit();
            this.panelControlWorkstation = new DevExpress.XtraEditors.PanelControl();
            this.labelControlWorkstationRepeat = new DevExpress.XtraEditors.LabelControl();
            this.spinEditWorkstationRetry = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditWorkstationUpdateDelay = new DevExpress.XtraEditors.SpinEdit();
            this.labelControlWorkstationUpdateDelay = new DevExpress.XtraEditors.LabelControl();
            this.labelUpdate = new System.Windows.Forms.Label();
            this.labelControlPath = new System.Windows.Forms.Label();
            this.buttonEditDownloadPath = new DevExpress.XtraEditors.ButtonEdit();
            this.xtraTabPageInstallation = new DevExpress.XtraTab.XtraTabPage();
            this.panelControlAutoInstallation = new DevExpress.XtraEditors.PanelControl();
            this.checkEditDbUpdate = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditStandardInstallation = new DevExpress.XtraEditors.CheckEdit();
            this.panelControlStandardInstall = new DevExpress.XtraEditors.PanelControl();
            this.timeEditInstallationEnd = new DevExpress.XtraEditors.TimeEdit();
            this.timeEditInstallationStart = new DevExpress.XtraEditors.TimeEdit();
            this.labelStart = new System.Windows.Forms.Label();
            this.labelEnd = new System.Windows.Forms.Label();
            this.labelTimeplan = new System.Windows.Forms.Label();
            this.comboBoxEditInstallationInterval = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelInstallationInterval = new System.Windows.Forms.Label();
            this.labelText = new System.Windows.Forms.Label();
            this.checkEditIndividualInstallation = new DevExpress.XtraEditors.CheckEdit();
            this.panelControlIndividualInstall = new DevExpress.XtraEditors.PanelControl();
            this.dateEditInstallation = new DevExpress.XtraEditors.DateEdit();
            this.labelInstallationTime = new System.Windows.Forms.Label();
            this.timeEditInstaIndividualEnd = new DevExpress.XtraEditors.TimeEdit();
            this.timeEditInstaIndividualStart = new DevExpress.XtraEditors.TimeEdit();
            this.labelInstaIndividualStart = new System.Windows.Forms.Label();
            this.labelInstaIndividualEnd = new System.Windows.Forms.Label();
            this.labelInstallationDate = new System.Windows.Forms.Label();
            this.simpleButtonChooseUpdates = new DevExpress.XtraEditors.SimpleButton();
            this.checkEditInstallationDeactivated = new DevExpress.XtraEditors.CheckEdit();
            this.xtraTabPageMail = new DevExpress.XtraTab.XtraTabPage();
            this.simpleButtonMailDelete = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl5 = new System.Windows.Forms.Label();
            this.textEditMailSender = new DevExpress.XtraEditors.TextEdit();
            this.simpleButtonMailTest = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl4 = new System.Windows.Forms.Label();
            this.textEditMailPassword = new DevExpress.XtraEditors.TextEdit();
            this.textEditMailLogin = new DevExpress.XtraEditors.TextEdit();
            this.textEditMailPort = new DevExpress.XtraEditors.TextEdit();
            this.textEditMailserver = new DevExpress.XtraEditors.TextEdit();
            this.memoEditMailRecipients = new DevExpress.XtraEditors.MemoEdit();
            this.labelControlRecipients = new System.Windows.Forms.Label();
            this.checkEditMailSsl = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditMailSecure = new DevExpress.XtraEditors.CheckEdit();
            this.labelControlPass = new System.Windows.Forms.Label();
            this.labelControlPort = new System.Windows.Forms.Label();
            this.labelControlAccount = new System.Windows.Forms.Label();
            this.labelControlServer = new System.Windows.Forms.Label();
            this.xtraTabPageProxy = new DevExpress.XtraTab.XtraTabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.simpleButtonProxySettings = new DevExpress.XtraEditors.SimpleButton();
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
            this.xtraTabPageService = new DevExpress.XtraTab.XtraTabPage();
            this.simpleButtonDeinstall = new DevExpress.XtraEditors.SimpleButton();
            this.pictureEditServiceStatus = new DevExpress.XtraEditors.PictureEdit();
            this.simpleButtonInstall = new DevExpress.XtraEditors.SimpleButton();
            this.labelServiceStatus = new DevExpress.XtraEditors.LabelControl();
            this.checkEditServiceActivated = new DevExpress.XtraEditors.CheckEdit();
            this.panelControlActivate = new DevExpress.XtraEditors.PanelControl();
            this.timeEditDownloadStart = new DevExpress.XtraEditors.TimeEdit();
            this.comboBoxEditDownloadInterval = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControlInterval = new System.Windows.Forms.Label();
            this.labelControlStarttime = new System.Windows.Forms.Label();
            this.labelControlAutoUpdate = new System.Windows.Forms.Label();
            this.simpleButtonResetSettings = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonSave = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonHelp = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonClose = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonStandard = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlOptions)).BeginInit();
            this.xtraTabControlOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            this.xtraTabPageGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditWorkstationUpdateStation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlWorkstation)).BeginInit();
            this.panelControlWorkstation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditWorkstationRetry.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditWorkstationUpdateDelay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditDownloadPath.Properties)).BeginInit();
            this.xtraTabPageInstallation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlAutoInstallation)).BeginInit();
            this.panelControlAutoInstallation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDbUpdate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditStandardInstallation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlStandardInstall)).BeginInit();
            this.panelControlStandardInstall.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditInstallationEnd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditInstallationStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditInstallationInterval.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIndividualInstallation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlIndividualInstall)).BeginInit();
            this.panelControlIndividualInstall.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditInstallation.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditInstallation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditInstaIndividualEnd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditInstaIndividualStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInstallationDeactivated.Properties)).BeginInit();
            this.xtraTabPageMail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMailSender.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMailPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMailLogin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMailPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMailserver.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditMailRecipients.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMailSsl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMailSecure.Properties)).BeginInit();
            this.xtraTabPageProxy.SuspendLayout();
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
            this.xtraTabPageService.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEditServiceStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditServiceActivated.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlActivate)).BeginInit();
            this.panelControlActivate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditDownloadStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditDownloadInterval.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // xtraTabControlOptions
            // 
            this.xtraTabControlOptions.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.xtraTabControlOptions.Appearance.ForeColor = System.Drawing.Color.Transparent;
            this.xtraTabControlOptions.Appearance.Options.UseBackColor = true;
            this.xtraTabControlOptions.Appearance.Options.UseForeColor = true;
            this.xtraTabControlOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.xtraTabControlOptions.Images = this.imageCollection1;
            this.xtraTabControlOptions.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControlOptions.LookAndFeel.SkinName = "Dorrinex";
            this.xtraTabControlOptions.LookAndFeel.UseDefaultLookAndFeel = false;
            this.xtraTabControlOptions.Name = "xtraTabControlOptions";
            this.xtraTabControlOptions.SelectedTabPage = this.xtraTabPageGeneral;
            this.xtraTabControlOptions.Size = new System.Drawing.Size(483, 375);
            this.xtraTabControlOptions.TabIndex = 0;
            this.xtraTabControlOptions.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageGeneral,
            this.xtraTabPageInstallation,
            this.xtraTabPageMail,
            this.xtraTabPageProxy,
            this.xtraTabPageService});
            this.xtraTabControlOptions.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.xtraTabControlOptions_SelectedPageChanged);
            this.xtraTabControlOptions.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.xtraTabControlOptions_SelectedPageChanging);
            this.xtraTabControlOptions.Paint += new System.Windows.Forms.PaintEventHandler(this.xtraTabPageService_Paint);
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.Images.SetKeyName(0, "gray");
            this.imageCollection1.Images.SetKeyName(1, "yellow");
            this.imageCollection1.Images.SetKeyName(2, "green");
            this.imageCollection1.Images.SetKeyName(3, "red");
            this.imageCollection1.Images.SetKeyName(4, "graySmall");
            this.imageCollection1.Images.SetKeyName(5, "yellowSmall");
            this.imageCollection1.Images.SetKeyName(6, "greenSmall");
            this.imageCollection1.Images.SetKeyName(7, "redSmall");
            // 
            // xtraTabPageGeneral
            // 
            this.xtraTabPageGeneral.Controls.Add(this.labelHttpsInfo);
            this.xtraTabPageGeneral.Controls.Add(this.checkEditWorkstationUpdateStation);
            this.xtraTabPageGeneral.Controls.Add(this.panelControlWorkstation);
            this.xtraTabPageGeneral.Controls.Add(this.labelUpdate);
            this.xtraTabPageGeneral.Controls.Add(this.labelControlPath);
            this.xtraTabPageGeneral.Controls.Add(this.buttonEditDownloadPath);
            this.xtraTabPageGeneral.Name = "xtraTabPageGeneral";
            this.xtraTabPageGeneral.Size = new System.Drawing.Size(477, 347);
            this.xtraTabPageGeneral.Text = "Allgemein";
            // 
            // labelHttpsInfo
            // 
            this.labelHttpsInfo.Location = new System.Drawing.Point(11, 318);
            this.labelHttpsInfo.Name = "labelHttpsInfo";
            this.labelHttpsInfo.Size = new System.Drawing.Size(370, 19);
            this.labelHttpsInfo.TabIndex = 12;
            this.labelHttpsInfo.Text = "(Hinweis: Die Daten werden über eine sichere Verbindung abgerufen.)";
            // 
            // checkEditWorkstationUpdateStation
            // 
            this.checkEditWorkstationUpdateStation.Location = new System.Drawing.Point(13, 84);
            this.checkEditWorkstationUpdateStation.Name = "checkEditWorkstationUpdateStation";
            this.checkEditWorkstationUpdateStation.Properties.Appearance.Options.UseTextOptions = true;
            this.checkEditWorkstationUpdateStation.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.checkEditWorkstationUpdateStation.Properties.AutoHeight = false;
            this.checkEditWorkstationUpdateStation.Properties.Caption = "Automatische Aktualisierung der DORRINEX Systemumgebung an allen Arbeitsplätzen/Se" +
    "rvern ermöglichen";
            this.checkEditWorkstationUpdateStation.Size = new System.Drawing.Size(418, 33);
            this.checkEditWorkstationUpdateStation.TabIndex = 7;
            this.checkEditWorkstationUpdateStation.CheckedChanged += new System.EventHandler(this.checkEditWorkstation_CheckedChanged);
            // 
            // panelControlWorkstation
            // 
            this.panelControlWorkstation.Controls.Add(this.labelControlWorkstationRepeat);
            this.panelControlWorkstation.Controls.Add(this.spinEditWorkstationRetry);
            this.panelControlWorkstation.Controls.Add(this.spinEditWorkstationUpdateDelay);
            this.panelControlWorkstation.Controls.Add(this.labelControlWorkstationUpdateDelay);
            this.panelControlWorkstation.Location = new System.Drawing.Point(35, 123);
            this.panelControlWorkstation.Name = "panelControlWorkstation";
            this.panelControlWorkstation.Size = new System.Drawing.Size(396, 56);
            this.panelControlWorkstation.TabIndex = 11;
            this.panelControlWorkstation.Paint += new System.Windows.Forms.PaintEventHandler(this.panelControlWorkstation_Paint);
            // 
            // labelControlWorkstationRepeat
            // 
            this.labelControlWorkstationRepeat.Enabled = false;
            this.labelControlWorkstationRepeat.Location = new System.Drawing.Point(5, 34);
            this.labelControlWorkstationRepeat.Name = "labelControlWorkstationRepeat";
            this.labelControlWorkstationRepeat.Size = new System.Drawing.Size(300, 13);
            this.labelControlWorkstationRepeat.TabIndex = 8;
            this.labelControlWorkstationRepeat.Text = "Einmalige Wiederholung im Fehlerfall (zw. 15 und 60 Minuten) :";
            // 
            // spinEditWorkstationRetry
            // 
            this.spinEditWorkstationRetry.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditWorkstationRetry.Enabled = false;
            this.spinEditWorkstationRetry.Location = new System.Drawing.Point(335, 31);
            this.spinEditWorkstationRetry.Name = "spinEditWorkstationRetry";
            this.spinEditWorkstationRetry.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditWorkstationRetry.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.spinEditWorkstationRetry.Properties.Mask.AutoComplete = DevExpress.XtraEditors.Mask.AutoCompleteType.None;
            this.spinEditWorkstationRetry.Properties.Mask.EditMask = "[1-9][0-9]";
            this.spinEditWorkstationRetry.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.spinEditWorkstationRetry.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinEditWorkstationRetry.Size = new System.Drawing.Size(47, 20);
            this.spinEditWorkstationRetry.TabIndex = 11;
            this.spinEditWorkstationRetry.Spin += new DevExpress.XtraEditors.Controls.SpinEventHandler(this.spinEditWorkstationUpdateDelay_Spin);
            this.spinEditWorkstationRetry.EditValueChanged += new System.EventHandler(this.spinEditWorkstationUpdateDelay_EditValueChanged);
            // 
            // spinEditWorkstationUpdateDelay
            // 
            this.spinEditWorkstationUpdateDelay.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditWorkstationUpdateDelay.Enabled = false;
            this.spinEditWorkstationUpdateDelay.Location = new System.Drawing.Point(335, 5);
            this.spinEditWorkstationUpdateDelay.Name = "spinEditWorkstationUpdateDelay";
            this.spinEditWorkstationUpdateDelay.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditWorkstationUpdateDelay.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.spinEditWorkstationUpdateDelay.Properties.Mask.AutoComplete = DevExpress.XtraEditors.Mask.AutoCompleteType.None;
            this.spinEditWorkstationUpdateDelay.Properties.Mask.EditMask = "[1-9][0-9]";
            this.spinEditWorkstationUpdateDelay.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.spinEditWorkstationUpdateDelay.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinEditWorkstationUpdateDelay.Size = new System.Drawing.Size(47, 20);
            this.spinEditWorkstationUpdateDelay.TabIndex = 10;
            this.spinEditWorkstationUpdateDelay.Spin += new DevExpress.XtraEditors.Controls.SpinEventHandler(this.spinEditWorkstationUpdateDelay_Spin);
            this.spinEditWorkstationUpdateDelay.EditValueChanged += new System.EventHandler(this.spinEditWorkstationUpdateDelay_EditValueChanged);
            // 
            // labelControlWorkstationUpdateDelay
            // 
            this.labelControlWorkstationUpdateDelay.Enabled = false;
            this.labelControlWorkstationUpdateDelay.Location = new System.Drawing.Point(5, 8);
            this.labelControlWorkstationUpdateDelay.Name = "labelControlWorkstationUpdateDelay";
            this.labelControlWorkstationUpdateDelay.Size = new System.Drawing.Size(257, 13);
            this.labelControlWorkstationUpdateDelay.TabIndex = 7;
            this.labelControlWorkstationUpdateDelay.Text = "Aktualisierungsverzögerung (zw. 15 und 60 Minuten):";
            // 
            // labelUpdate
            // 
            this.labelUpdate.Location = new System.Drawing.Point(11, 65);
            this.labelUpdate.Name = "labelUpdate";
            this.labelUpdate.Size = new System.Drawing.Size(246, 16);
            this.labelUpdate.TabIndex = 6;
            this.labelUpdate.Text = "Aktualisierung der DORRINEX Systemumgebung:";
            // 
            // labelControlPath
            // 
            this.labelControlPath.Location = new System.Drawing.Point(11, 10);
            this.labelControlPath.Name = "labelControlPath";
            this.labelControlPath.Size = new System.Drawing.Size(137, 16);
            this.labelControlPath.TabIndex = 1;
            this.labelControlPath.Text = "Download-Verzeichnis:";
            // 
            // buttonEditDownloadPath
            // 
            this.buttonEditDownloadPath.Location = new System.Drawing.Point(11, 29);
            this.buttonEditDownloadPath.Name = "buttonEditDownloadPath";
            this.buttonEditDownloadPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditDownloadPath.Size = new System.Drawing.Size(420, 20);
            this.buttonEditDownloadPath.TabIndex = 2;
            this.buttonEditDownloadPath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditDownloadPath_ButtonClick);
            this.buttonEditDownloadPath.EditValueChanged += new System.EventHandler(this.buttonEditDownloadPath_EditValueChanged);
            this.buttonEditDownloadPath.Validated += new System.EventHandler(this.buttonEditDownloadPath_Validated);
            // 
            // xtraTabPageInstallation
            // 
            this.xtraTabPageInstallation.Controls.Add(this.panelControlAutoInstallation);
            this.xtraTabPageInstallation.Controls.Add(this.checkEditInstallationDeactivated);
            this.xtraTabPageInstallation.Name = "xtraTabPageInstallation";
            this.xtraTabPageInstallation.Size = new System.Drawing.Size(477, 347);
            this.xtraTabPageInstallation.Text = "Installation";
            // 
            // panelControlAutoInstallation
            // 
            this.panelControlAutoInstallation.Controls.Add(this.checkEditDbUpdate);
            this.panelControlAutoInstallation.Controls.Add(this.checkEditStandardInstallation);
            this.panelControlAutoInstallation.Controls.Add(this.panelControlStandardInstall);
            this.panelControlAutoInstallation.Controls.Add(this.labelText);
            this.panelControlAutoInstallation.Controls.Add(this.checkEditIndividualInstallation);
            this.panelControlAutoInstallation.Controls.Add(this.panelControlIndividualInstall);
            this.panelControlAutoInstallation.Location = new System.Drawing.Point(25, 30);
            this.panelControlAutoInstallation.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panelControlAutoInstallation.Name = "panelControlAutoInstallation";
            this.panelControlAutoInstallation.Size = new System.Drawing.Size(442, 301);
            this.panelControlAutoInstallation.TabIndex = 21;
            // 
            // checkEditDbUpdate
            // 
            this.checkEditDbUpdate.Location = new System.Drawing.Point(4, 5);
            this.checkEditDbUpdate.Name = "checkEditDbUpdate";
            this.checkEditDbUpdate.Properties.Caption = "DORRINEX Datenbankpflege automatisch ausführen";
            this.checkEditDbUpdate.Size = new System.Drawing.Size(278, 19);
            this.checkEditDbUpdate.TabIndex = 2;
            this.checkEditDbUpdate.TabStop = false;
            this.checkEditDbUpdate.CheckedChanged += new System.EventHandler(this.checkEditDbUpdate_CheckedChanged);
            // 
            // checkEditStandardInstallation
            // 
            this.checkEditStandardInstallation.Location = new System.Drawing.Point(5, 37);
            this.checkEditStandardInstallation.Name = "checkEditStandardInstallation";
            this.checkEditStandardInstallation.Properties.Caption = "Standard Installationseinstellungen";
            this.checkEditStandardInstallation.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditStandardInstallation.Properties.RadioGroupIndex = 1;
            this.checkEditStandardInstallation.Size = new System.Drawing.Size(195, 19);
            this.checkEditStandardInstallation.TabIndex = 3;
            this.checkEditStandardInstallation.TabStop = false;
            this.checkEditStandardInstallation.CheckedChanged += new System.EventHandler(this.checkEditStandardInstallation_CheckedChanged);
            // 
            // panelControlStandardInstall
            // 
            this.panelControlStandardInstall.Appearance.Options.UseTextOptions = true;
            this.panelControlStandardInstall.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.panelControlStandardInstall.Controls.Add(this.timeEditInstallationEnd);
            this.panelControlStandardInstall.Controls.Add(this.timeEditInstallationStart);
            this.panelControlStandardInstall.Controls.Add(this.labelStart);
            this.panelControlStandardInstall.Controls.Add(this.labelEnd);
            this.panelControlStandardInstall.Controls.Add(this.labelTimeplan);
            this.panelControlStandardInstall.Controls.Add(this.comboBoxEditInstallationInterval);
            this.panelControlStandardInstall.Controls.Add(this.labelInstallationInterval);
            this.panelControlStandardInstall.Location = new System.Drawing.Point(28, 60);
            this.panelControlStandardInstall.LookAndFeel.SkinName = "Dorrinex";
            this.panelControlStandardInstall.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelControlStandardInstall.Name = "panelControlStandardInstall";
            this.panelControlStandardInstall.Size = new System.Drawing.Size(374, 61);
            this.panelControlStandardInstall.TabIndex = 15;
            // 
            // timeEditInstallationEnd
            // 
            this.timeEditInstallationEnd.EditValue = new System.DateTime(2011, 6, 10, 0, 0, 0, 0);
            this.timeEditInstallationEnd.Enabled = false;
            this.timeEditInstallationEnd.Location = new System.Drawing.Point(281, 31);
            this.timeEditInstallationEnd.Name = "timeEditInstallationEnd";
            this.timeEditInstallationEnd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.timeEditInstallationEnd.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.timeEditInstallationEnd.Properties.Mask.EditMask = "HH:mm";
            this.timeEditInstallationEnd.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTimeAdvancingCaret;
            this.timeEditInstallationEnd.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.timeEditInstallationEnd.Size = new System.Drawing.Size(73, 20);
            this.timeEditInstallationEnd.TabIndex = 10;
            this.timeEditInstallationEnd.Spin += new DevExpress.XtraEditors.Controls.SpinEventHandler(this.timeEdit_Spin);
            this.timeEditInstallationEnd.EditValueChanged += new System.EventHandler(this.timeEdit_EditValueChanged);
            this.timeEditInstallationEnd.Validating += new System.ComponentModel.CancelEventHandler(this.timeEdit_Validating);
            // 
            // timeEditInstallationStart
            // 
            this.timeEditInstallationStart.EditValue = new System.DateTime(2011, 6, 10, 0, 0, 0, 0);
            this.timeEditInstallationStart.Enabled = false;
            this.timeEditInstallationStart.Location = new System.Drawing.Point(151, 31);
            this.timeEditInstallationStart.Name = "timeEditInstallationStart";
            this.timeEditInstallationStart.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.timeEditInstallationStart.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.timeEditInstallationStart.Properties.Mask.EditMask = "HH:mm";
            this.timeEditInstallationStart.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTimeAdvancingCaret;
            this.timeEditInstallationStart.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.timeEditInstallationStart.Size = new System.Drawing.Size(73, 20);
            this.timeEditInstallationStart.TabIndex = 8;
            this.timeEditInstallationStart.Spin += new DevExpress.XtraEditors.Controls.SpinEventHandler(this.timeEdit_Spin);
            this.timeEditInstallationStart.EditValueChanged += new System.EventHandler(this.timeEdit_EditValueChanged);
            this.timeEditInstallationStart.Validating += new System.ComponentModel.CancelEventHandler(this.timeEdit_Validating);
            // 
            // labelStart
            // 
            this.labelStart.Enabled = false;
            this.labelStart.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelStart.Location = new System.Drawing.Point(108, 34);
            this.labelStart.Name = "labelStart";
            this.labelStart.Size = new System.Drawing.Size(48, 17);
            this.labelStart.TabIndex = 7;
            this.labelStart.Text = "Start:";
            // 
            // labelEnd
            // 
            this.labelEnd.Enabled = false;
            this.labelEnd.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelEnd.Location = new System.Drawing.Point(240, 34);
            this.labelEnd.Name = "labelEnd";
            this.labelEnd.Size = new System.Drawing.Size(45, 17);
            this.labelEnd.TabIndex = 9;
            this.labelEnd.Text = "Ende:";
            // 
            // labelTimeplan
            // 
            this.labelTimeplan.Enabled = false;
            this.labelTimeplan.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelTimeplan.Location = new System.Drawing.Point(5, 34);
            this.labelTimeplan.Name = "labelTimeplan";
            this.labelTimeplan.Size = new System.Drawing.Size(70, 17);
            this.labelTimeplan.TabIndex = 6;
            this.labelTimeplan.Text = "Zeitplan:";
            // 
            // comboBoxEditInstallationInterval
            // 
            this.comboBoxEditInstallationInterval.EditValue = "täglich";
            this.comboBoxEditInstallationInterval.Enabled = false;
            this.comboBoxEditInstallationInterval.Location = new System.Drawing.Point(110, 5);
            this.comboBoxEditInstallationInterval.Name = "comboBoxEditInstallationInterval";
            this.comboBoxEditInstallationInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditInstallationInterval.Properties.Items.AddRange(new object[] {
            "täglich",
            "Sonntag",
            "Montag",
            "Dienstag",
            "Mittwoch",
            "Donnerstag",
            "Freitag",
            "Samstag"});
            this.comboBoxEditInstallationInterval.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditInstallationInterval.Size = new System.Drawing.Size(114, 20);
            this.comboBoxEditInstallationInterval.TabIndex = 5;
            this.comboBoxEditInstallationInterval.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditInstallationInterval_SelectedIndexChanged);
            // 
            // labelInstallationInterval
            // 
            this.labelInstallationInterval.Enabled = false;
            this.labelInstallationInterval.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelInstallationInterval.Location = new System.Drawing.Point(4, 8);
            this.labelInstallationInterval.Name = "labelInstallationInterval";
            this.labelInstallationInterval.Size = new System.Drawing.Size(70, 17);
            this.labelInstallationInterval.TabIndex = 4;
            this.labelInstallationInterval.Text = "Intervall:";
            // 
            // labelText
            // 
            this.labelText.Enabled = false;
            this.labelText.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelText.Location = new System.Drawing.Point(25, 251);
            this.labelText.Name = "labelText";
            this.labelText.Size = new System.Drawing.Size(404, 47);
            this.labelText.TabIndex = 20;
            this.labelText.Text = resources.GetString("labelText.Text");
            // 
            // checkEditIndividualInstallation
            // 
            this.checkEditIndividualInstallation.Location = new System.Drawing.Point(5, 138);
            this.checkEditIndividualInstallation.Name = "checkEditIndividualInstallation";
            this.checkEditIndividualInstallation.Properties.Caption = "Individuelle Installationseinstellungen";
            this.checkEditIndividualInstallation.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditIndividualInstallation.Properties.RadioGroupIndex = 1;
            this.checkEditIndividualInstallation.Size = new System.Drawing.Size(205, 19);
            this.checkEditIndividualInstallation.TabIndex = 11;
            this.checkEditIndividualInstallation.TabStop = false;
            this.checkEditIndividualInstallation.CheckedChanged += new System.EventHandler(this.checkEditIndividualInstallation_CheckedChanged);
            // 
            // panelControlIndividualInstall
            // 
            this.panelControlIndividualInstall.Controls.Add(this.dateEditInstallation);
            this.panelControlIndividualInstall.Controls.Add(this.labelInstallationTime);
            this.panelControlIndividualInstall.Controls.Add(this.timeEditInstaIndividualEnd);
            this.panelControlIndividualInstall.Controls.Add(this.timeEditInstaIndividualStart);
            this.panelControlIndividualInstall.Controls.Add(this.labelInstaIndividualStart);
            this.panelControlIndividualInstall.Controls.Add(this.labelInstaIndividualEnd);
            this.panelControlIndividualInstall.Controls.Add(this.labelInstallationDate);
            this.panelControlIndividualInstall.Controls.Add(this.simpleButtonChooseUpdates);
            this.panelControlIndividualInstall.Location = new System.Drawing.Point(28, 162);
            this.panelControlIndividualInstall.Name = "panelControlIndividualInstall";
            this.panelControlIndividualInstall.Size = new System.Drawing.Size(374, 87);
            this.panelControlIndividualInstall.TabIndex = 20;
            // 
            // dateEditInstallation
            // 
            this.dateEditInstallation.EditValue = new System.DateTime(2012, 3, 27, 14, 29, 57, 0);
            this.dateEditInstallation.Enabled = false;
            this.dateEditInstallation.Location = new System.Drawing.Point(111, 5);
            this.dateEditInstallation.Name = "dateEditInstallation";
            this.dateEditInstallation.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dateEditInstallation.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dateEditInstallation.Properties.CalendarView = DevExpress.XtraEditors.Repository.CalendarView.Vista;
            this.dateEditInstallation.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTimeAdvancingCaret;
            this.dateEditInstallation.Properties.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.True;
            this.dateEditInstallation.Size = new System.Drawing.Size(113, 20);
            this.dateEditInstallation.TabIndex = 13;
            this.dateEditInstallation.EditValueChanged += new System.EventHandler(this.dateEditInstallation_EditValueChanged);
            this.dateEditInstallation.Validating += new System.ComponentModel.CancelEventHandler(this.dateEditInstallation_Validating);
            // 
            // labelInstallationTime
            // 
            this.labelInstallationTime.Enabled = false;
            this.labelInstallationTime.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelInstallationTime.Location = new System.Drawing.Point(5, 34);
            this.labelInstallationTime.Name = "labelInstallationTime";
            this.labelInstallationTime.Size = new System.Drawing.Size(70, 17);
            this.labelInstallationTime.TabIndex = 14;
            this.labelInstallationTime.Text = "Zeitplan:";
            // 
            // timeEditInstaIndividualEnd
            // 
            this.timeEditInstaIndividualEnd.EditValue = new System.DateTime(2011, 6, 10, 0, 0, 0, 0);
            this.timeEditInstaIndividualEnd.Enabled = false;
            this.timeEditInstaIndividualEnd.Location = new System.Drawing.Point(281, 29);
            this.timeEditInstaIndividualEnd.Name = "timeEditInstaIndividualEnd";
            this.timeEditInstaIndividualEnd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.timeEditInstaIndividualEnd.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.timeEditInstaIndividualEnd.Properties.Mask.EditMask = "HH:mm";
            this.timeEditInstaIndividualEnd.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTimeAdvancingCaret;
            this.timeEditInstaIndividualEnd.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.timeEditInstaIndividualEnd.Size = new System.Drawing.Size(73, 20);
            this.timeEditInstaIndividualEnd.TabIndex = 18;
            this.timeEditInstaIndividualEnd.EditValueChanged += new System.EventHandler(this.timeEdit_EditValueChanged);
            this.timeEditInstaIndividualEnd.Validating += new System.ComponentModel.CancelEventHandler(this.timeEdit_Validating);
            // 
            // timeEditInstaIndividualStart
            // 
            this.timeEditInstaIndividualStart.EditValue = new System.DateTime(2011, 6, 10, 0, 0, 0, 0);
            this.timeEditInstaIndividualStart.Enabled = false;
            this.timeEditInstaIndividualStart.Location = new System.Drawing.Point(151, 31);
            this.timeEditInstaIndividualStart.Name = "timeEditInstaIndividualStart";
            this.timeEditInstaIndividualStart.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.timeEditInstaIndividualStart.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.timeEditInstaIndividualStart.Properties.Mask.EditMask = "HH:mm";
            this.timeEditInstaIndividualStart.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTimeAdvancingCaret;
            this.timeEditInstaIndividualStart.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.timeEditInstaIndividualStart.Size = new System.Drawing.Size(73, 20);
            this.timeEditInstaIndividualStart.TabIndex = 16;
            this.timeEditInstaIndividualStart.EditValueChanged += new System.EventHandler(this.timeEdit_EditValueChanged);
            this.timeEditInstaIndividualStart.Validating += new System.ComponentModel.CancelEventHandler(this.timeEdit_Validating);
            // 
            // labelInstaIndividualStart
            // 
            this.labelInstaIndividualStart.Enabled = false;
            this.labelInstaIndividualStart.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelInstaIndividualStart.Location = new System.Drawing.Point(108, 34);
            this.labelInstaIndividualStart.Name = "labelInstaIndividualStart";
            this.labelInstaIndividualStart.Size = new System.Drawing.Size(48, 17);
            this.labelInstaIndividualStart.TabIndex = 15;
            this.labelInstaIndividualStart.Text = "Start:";
            // 
            // labelInstaIndividualEnd
            // 
            this.labelInstaIndividualEnd.Enabled = false;
            this.labelInstaIndividualEnd.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelInstaIndividualEnd.Location = new System.Drawing.Point(240, 32);
            this.labelInstaIndividualEnd.Name = "labelInstaIndividualEnd";
            this.labelInstaIndividualEnd.Size = new System.Drawing.Size(45, 17);
            this.labelInstaIndividualEnd.TabIndex = 17;
            this.labelInstaIndividualEnd.Text = "Ende:";
            // 
            // labelInstallationDate
            // 
            this.labelInstallationDate.Enabled = false;
            this.labelInstallationDate.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelInstallationDate.Location = new System.Drawing.Point(5, 8);
            this.labelInstallationDate.Name = "labelInstallationDate";
            this.labelInstallationDate.Size = new System.Drawing.Size(106, 21);
            this.labelInstallationDate.TabIndex = 12;
            this.labelInstallationDate.Text = "Installationsdatum:";
            // 
            // simpleButtonChooseUpdates
            // 
            this.simpleButtonChooseUpdates.Enabled = false;
            this.simpleButtonChooseUpdates.Location = new System.Drawing.Point(8, 59);
            this.simpleButtonChooseUpdates.Name = "simpleButtonChooseUpdates";
            this.simpleButtonChooseUpdates.Size = new System.Drawing.Size(103, 23);
            this.simpleButtonChooseUpdates.TabIndex = 19;
            this.simpleButtonChooseUpdates.Text = "Updates auswählen";
            this.simpleButtonChooseUpdates.Click += new System.EventHandler(this.simpleButtonChooseUpdates_Click);
            // 
            // checkEditInstallationDeactivated
            // 
            this.checkEditInstallationDeactivated.Location = new System.Drawing.Point(9, 8);
            this.checkEditInstallationDeactivated.Name = "checkEditInstallationDeactivated";
            this.checkEditInstallationDeactivated.Properties.Caption = "Automatische Installation deaktivieren";
            this.checkEditInstallationDeactivated.Size = new System.Drawing.Size(205, 19);
            this.checkEditInstallationDeactivated.TabIndex = 1;
            this.checkEditInstallationDeactivated.TabStop = false;
            this.checkEditInstallationDeactivated.CheckedChanged += new System.EventHandler(this.checkEditInstallationDeactivated_CheckedChanged);
            // 
            // xtraTabPageMail
            // 
            this.xtraTabPageMail.Controls.Add(this.simpleButtonMailDelete);
            this.xtraTabPageMail.Controls.Add(this.labelControl5);
            this.xtraTabPageMail.Controls.Add(this.textEditMailSender);
            this.xtraTabPageMail.Controls.Add(this.simpleButtonMailTest);
            this.xtraTabPageMail.Controls.Add(this.labelControl4);
            this.xtraTabPageMail.Controls.Add(this.textEditMailPassword);
            this.xtraTabPageMail.Controls.Add(this.textEditMailLogin);
            this.xtraTabPageMail.Controls.Add(this.textEditMailPort);
            this.xtraTabPageMail.Controls.Add(this.textEditMailserver);
            this.xtraTabPageMail.Controls.Add(this.memoEditMailRecipients);
            this.xtraTabPageMail.Controls.Add(this.labelControlRecipients);
            this.xtraTabPageMail.Controls.Add(this.checkEditMailSsl);
            this.xtraTabPageMail.Controls.Add(this.checkEditMailSecure);
            this.xtraTabPageMail.Controls.Add(this.labelControlPass);
            this.xtraTabPageMail.Controls.Add(this.labelControlPort);
            this.xtraTabPageMail.Controls.Add(this.labelControlAccount);
            this.xtraTabPageMail.Controls.Add(this.labelControlServer);
            this.xtraTabPageMail.Name = "xtraTabPageMail";
            this.xtraTabPageMail.Size = new System.Drawing.Size(477, 347);
            this.xtraTabPageMail.Text = "Benachrichtigungen";
            // 
            // simpleButtonMailDelete
            // 
            this.simpleButtonMailDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonMailDelete.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.simpleButtonMailDelete.Location = new System.Drawing.Point(236, 320);
            this.simpleButtonMailDelete.Name = "simpleButtonMailDelete";
            this.simpleButtonMailDelete.Size = new System.Drawing.Size(105, 23);
            this.simpleButtonMailDelete.TabIndex = 15;
            this.simpleButtonMailDelete.Text = "Eingaben löschen";
            this.simpleButtonMailDelete.Click += new System.EventHandler(this.simpleButtonMailDelete_Click);
            // 
            // labelControl5
            // 
            this.labelControl5.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelControl5.Location = new System.Drawing.Point(8, 80);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(102, 17);
            this.labelControl5.TabIndex = 3;
            this.labelControl5.Text = "SMTP Absender:";
            // 
            // textEditMailSender
            // 
            this.textEditMailSender.Location = new System.Drawing.Point(122, 77);
            this.textEditMailSender.Name = "textEditMailSender";
            this.textEditMailSender.Size = new System.Drawing.Size(328, 20);
            this.textEditMailSender.TabIndex = 4;
            this.textEditMailSender.EditValueChanged += new System.EventHandler(this.EditValueChangedMail);
            this.textEditMailSender.Validating += new System.ComponentModel.CancelEventHandler(this.textEditMailSender_Validating);
            // 
            // simpleButtonMailTest
            // 
            this.simpleButtonMailTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonMailTest.Location = new System.Drawing.Point(345, 320);
            this.simpleButtonMailTest.Name = "simpleButtonMailTest";
            this.simpleButtonMailTest.Size = new System.Drawing.Size(105, 23);
            this.simpleButtonMailTest.TabIndex = 16;
            this.simpleButtonMailTest.Text = "Test-E-Mail senden";
            this.simpleButtonMailTest.Click += new System.EventHandler(this.simpleButtonMailTest_Click);
            // 
            // labelControl4
            // 
            this.labelControl4.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelControl4.Location = new System.Drawing.Point(8, 31);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(105, 40);
            this.labelControl4.TabIndex = 1;
            this.labelControl4.Text = "(getrennt durch Semikolon)";
            // 
            // textEditMailPassword
            // 
            this.textEditMailPassword.Location = new System.Drawing.Point(122, 181);
            this.textEditMailPassword.Name = "textEditMailPassword";
            this.textEditMailPassword.Properties.PasswordChar = '*';
            this.textEditMailPassword.Size = new System.Drawing.Size(328, 20);
            this.textEditMailPassword.TabIndex = 12;
            this.textEditMailPassword.EditValueChanged += new System.EventHandler(this.EditValueChangedMail);
            // 
            // textEditMailLogin
            // 
            this.textEditMailLogin.Location = new System.Drawing.Point(122, 155);
            this.textEditMailLogin.Name = "textEditMailLogin";
            this.textEditMailLogin.Size = new System.Drawing.Size(328, 20);
            this.textEditMailLogin.TabIndex = 10;
            this.textEditMailLogin.EditValueChanged += new System.EventHandler(this.EditValueChangedMail);
            // 
            // textEditMailPort
            // 
            this.textEditMailPort.Location = new System.Drawing.Point(122, 129);
            this.textEditMailPort.Name = "textEditMailPort";
            this.textEditMailPort.Properties.Mask.EditMask = "d";
            this.textEditMailPort.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.textEditMailPort.Size = new System.Drawing.Size(328, 20);
            this.textEditMailPort.TabIndex = 8;
            this.textEditMailPort.EditValueChanged += new System.EventHandler(this.EditValueChangedMail);
            // 
            // textEditMailserver
            // 
            this.textEditMailserver.Location = new System.Drawing.Point(122, 103);
            this.textEditMailserver.Name = "textEditMailserver";
            this.textEditMailserver.Size = new System.Drawing.Size(328, 20);
            this.textEditMailserver.TabIndex = 6;
            this.textEditMailserver.EditValueChanged += new System.EventHandler(this.EditValueChangedMail);
            this.textEditMailserver.Validating += new System.ComponentModel.CancelEventHandler(this.textEditMailserver_Validating);
            // 
            // memoEditMailRecipients
            // 
            this.memoEditMailRecipients.Location = new System.Drawing.Point(122, 9);
            this.memoEditMailRecipients.Name = "memoEditMailRecipients";
            this.memoEditMailRecipients.Size = new System.Drawing.Size(328, 62);
            this.memoEditMailRecipients.TabIndex = 2;
            this.memoEditMailRecipients.EditValueChanged += new System.EventHandler(this.EditValueChangedMail);
            this.memoEditMailRecipients.Validating += new System.ComponentModel.CancelEventHandler(this.memoEditMailRecipients_Validating);
            // 
            // labelControlRecipients
            // 
            this.labelControlRecipients.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelControlRecipients.Location = new System.Drawing.Point(8, 12);
            this.labelControlRecipients.Name = "labelControlRecipients";
            this.labelControlRecipients.Size = new System.Drawing.Size(143, 19);
            this.labelControlRecipients.TabIndex = 0;
            this.labelControlRecipients.Text = "Empfänger-Adressen:";
            // 
            // checkEditMailSsl
            // 
            this.checkEditMailSsl.Location = new System.Drawing.Point(120, 232);
            this.checkEditMailSsl.Name = "checkEditMailSsl";
            this.checkEditMailSsl.Properties.Caption = "Verschlüsselte Verbindung (TLS)";
            this.checkEditMailSsl.Size = new System.Drawing.Size(194, 19);
            this.checkEditMailSsl.TabIndex = 14;
            this.checkEditMailSsl.CheckedChanged += new System.EventHandler(this.checkEditMailSsl_CheckedChanged);
            // 
            // checkEditMailSecure
            // 
            this.checkEditMailSecure.Location = new System.Drawing.Point(120, 207);
            this.checkEditMailSecure.Name = "checkEditMailSecure";
            this.checkEditMailSecure.Properties.Caption = "Sichere Passwort Authentifizierung";
            this.checkEditMailSecure.Size = new System.Drawing.Size(194, 19);
            this.checkEditMailSecure.TabIndex = 13;
            this.checkEditMailSecure.CheckedChanged += new System.EventHandler(this.EditValueChangedMail);
            // 
            // labelControlPass
            // 
            this.labelControlPass.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelControlPass.Location = new System.Drawing.Point(8, 184);
            this.labelControlPass.Name = "labelControlPass";
            this.labelControlPass.Size = new System.Drawing.Size(102, 17);
            this.labelControlPass.TabIndex = 11;
            this.labelControlPass.Text = "Passwort:";
            // 
            // labelControlPort
            // 
            this.labelControlPort.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelControlPort.Location = new System.Drawing.Point(10, 132);
            this.labelControlPort.Name = "labelControlPort";
            this.labelControlPort.Size = new System.Drawing.Size(38, 17);
            this.labelControlPort.TabIndex = 7;
            this.labelControlPort.Text = "Port:";
            // 
            // labelControlAccount
            // 
            this.labelControlAccount.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelControlAccount.Location = new System.Drawing.Point(8, 158);
            this.labelControlAccount.Name = "labelControlAccount";
            this.labelControlAccount.Size = new System.Drawing.Size(115, 17);
            this.labelControlAccount.TabIndex = 9;
            this.labelControlAccount.Text = "Benutzername:";
            // 
            // labelControlServer
            // 
            this.labelControlServer.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelControlServer.Location = new System.Drawing.Point(8, 106);
            this.labelControlServer.Name = "labelControlServer";
            this.labelControlServer.Size = new System.Drawing.Size(102, 17);
            this.labelControlServer.TabIndex = 5;
            this.labelControlServer.Text = "SMTP Server:";
            // 
            // xtraTabPageProxy
            // 
            this.xtraTabPageProxy.Controls.Add(this.label1);
            this.xtraTabPageProxy.Controls.Add(this.simpleButtonProxySettings);
            this.xtraTabPageProxy.Controls.Add(this.panelControlProxy);
            this.xtraTabPageProxy.Controls.Add(this.checkEditProxyCustom);
            this.xtraTabPageProxy.Controls.Add(this.checkEditProxyIngnore);
            this.xtraTabPageProxy.Controls.Add(this.checkEditProxyIE);
            this.xtraTabPageProxy.Name = "xtraTabPageProxy";
            this.xtraTabPageProxy.Size = new System.Drawing.Size(477, 347);
            this.xtraTabPageProxy.Text = "Proxy";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(381, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Übergreifende Proxy-Einstellungen für die DORRINEX-Anwendungen /-Dienste:";
            // 
            // simpleButtonProxySettings
            // 
            this.simpleButtonProxySettings.Location = new System.Drawing.Point(13, 280);
            this.simpleButtonProxySettings.Name = "simpleButtonProxySettings";
            this.simpleButtonProxySettings.Size = new System.Drawing.Size(160, 23);
            this.simpleButtonProxySettings.TabIndex = 8;
            this.simpleButtonProxySettings.Text = "Erweiterte Proxyeinstellungen";
            this.simpleButtonProxySettings.Click += new System.EventHandler(this.simpleButtonProxySettings_Click);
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
            this.panelControlProxy.Location = new System.Drawing.Point(31, 110);
            this.panelControlProxy.LookAndFeel.SkinName = "Dorrinex";
            this.panelControlProxy.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelControlProxy.Name = "panelControlProxy";
            this.panelControlProxy.Size = new System.Drawing.Size(438, 147);
            this.panelControlProxy.TabIndex = 7;
            // 
            // memoEditProxyOverride
            // 
            this.memoEditProxyOverride.Enabled = false;
            this.memoEditProxyOverride.Location = new System.Drawing.Point(99, 84);
            this.memoEditProxyOverride.Name = "memoEditProxyOverride";
            this.memoEditProxyOverride.Size = new System.Drawing.Size(326, 54);
            this.memoEditProxyOverride.TabIndex = 13;
            this.memoEditProxyOverride.EditValueChanged += new System.EventHandler(this.EditValueChangedProxy);
            // 
            // labelProxyOverride
            // 
            this.labelProxyOverride.Enabled = false;
            this.labelProxyOverride.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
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
            this.textEditProxyPasswort.Size = new System.Drawing.Size(326, 20);
            this.textEditProxyPasswort.TabIndex = 11;
            this.textEditProxyPasswort.EditValueChanged += new System.EventHandler(this.EditValueChangedProxy);
            // 
            // labelControlProxyPassword
            // 
            this.labelControlProxyPassword.Enabled = false;
            this.labelControlProxyPassword.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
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
            this.textEditProxyLogin.Size = new System.Drawing.Size(326, 20);
            this.textEditProxyLogin.TabIndex = 9;
            this.textEditProxyLogin.EditValueChanged += new System.EventHandler(this.EditValueChangedProxy);
            // 
            // labelControlProxyLogin
            // 
            this.labelControlProxyLogin.Enabled = false;
            this.labelControlProxyLogin.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelControlProxyLogin.Location = new System.Drawing.Point(6, 34);
            this.labelControlProxyLogin.Name = "labelControlProxyLogin";
            this.labelControlProxyLogin.Size = new System.Drawing.Size(98, 17);
            this.labelControlProxyLogin.TabIndex = 8;
            this.labelControlProxyLogin.Text = "Benutzername:";
            // 
            // labelControl3
            // 
            this.labelControl3.Enabled = false;
            this.labelControl3.Location = new System.Drawing.Point(364, 8);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(11, 17);
            this.labelControl3.TabIndex = 6;
            this.labelControl3.Text = ":";
            // 
            // textEditProxyPort
            // 
            this.textEditProxyPort.EditValue = "";
            this.textEditProxyPort.Enabled = false;
            this.textEditProxyPort.Location = new System.Drawing.Point(381, 5);
            this.textEditProxyPort.Name = "textEditProxyPort";
            this.textEditProxyPort.Properties.Mask.EditMask = "\\d+";
            this.textEditProxyPort.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.textEditProxyPort.Properties.Mask.SaveLiteral = false;
            this.textEditProxyPort.Size = new System.Drawing.Size(44, 20);
            this.textEditProxyPort.TabIndex = 7;
            this.textEditProxyPort.EditValueChanged += new System.EventHandler(this.EditValueChangedProxy);
            this.textEditProxyPort.Validating += new System.ComponentModel.CancelEventHandler(this.textEditProxyPort_Validating);
            // 
            // textEditProxyIp
            // 
            this.textEditProxyIp.Enabled = false;
            this.textEditProxyIp.Location = new System.Drawing.Point(99, 5);
            this.textEditProxyIp.Name = "textEditProxyIp";
            this.textEditProxyIp.Size = new System.Drawing.Size(259, 20);
            this.textEditProxyIp.TabIndex = 5;
            this.textEditProxyIp.EditValueChanged += new System.EventHandler(this.EditValueChangedProxy);
            this.textEditProxyIp.Validating += new System.ComponentModel.CancelEventHandler(this.textEditProxyIp_Validating);
            // 
            // labelControlIP
            // 
            this.labelControlIP.Enabled = false;
            this.labelControlIP.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelControlIP.Location = new System.Drawing.Point(6, 8);
            this.labelControlIP.Name = "labelControlIP";
            this.labelControlIP.Size = new System.Drawing.Size(98, 13);
            this.labelControlIP.TabIndex = 4;
            this.labelControlIP.Text = "IP-Adresse : Port:";
            // 
            // checkEditProxyCustom
            // 
            this.checkEditProxyCustom.Location = new System.Drawing.Point(11, 85);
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
            this.checkEditProxyIngnore.Location = new System.Drawing.Point(11, 60);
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
            this.checkEditProxyIE.Location = new System.Drawing.Point(11, 35);
            this.checkEditProxyIE.Name = "checkEditProxyIE";
            this.checkEditProxyIE.Properties.Caption = "Internet Explorer-Einstellungen übernehmen (empfohlen)";
            this.checkEditProxyIE.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditProxyIE.Properties.RadioGroupIndex = 1;
            this.checkEditProxyIE.Size = new System.Drawing.Size(298, 19);
            this.checkEditProxyIE.TabIndex = 1;
            this.checkEditProxyIE.CheckedChanged += new System.EventHandler(this.checkEditProxyIE_CheckedChanged);
            // 
            // xtraTabPageService
            // 
            this.xtraTabPageService.Controls.Add(this.simpleButtonDeinstall);
            this.xtraTabPageService.Controls.Add(this.pictureEditServiceStatus);
            this.xtraTabPageService.Controls.Add(this.simpleButtonInstall);
            this.xtraTabPageService.Controls.Add(this.labelServiceStatus);
            this.xtraTabPageService.Controls.Add(this.checkEditServiceActivated);
            this.xtraTabPageService.Controls.Add(this.panelControlActivate);
            this.xtraTabPageService.Name = "xtraTabPageService";
            this.xtraTabPageService.Size = new System.Drawing.Size(477, 347);
            this.xtraTabPageService.Text = "Dienst";
            this.xtraTabPageService.Paint += new System.Windows.Forms.PaintEventHandler(this.xtraTabPageService_Paint);
            // 
            // simpleButtonDeinstall
            // 
            this.simpleButtonDeinstall.Location = new System.Drawing.Point(119, 48);
            this.simpleButtonDeinstall.Name = "simpleButtonDeinstall";
            this.simpleButtonDeinstall.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonDeinstall.TabIndex = 15;
            this.simpleButtonDeinstall.Text = "Entfernen";
            this.simpleButtonDeinstall.Click += new System.EventHandler(this.simpleButtonDeinstall_Click);
            // 
            // pictureEditServiceStatus
            // 
            this.pictureEditServiceStatus.Location = new System.Drawing.Point(11, 16);
            this.pictureEditServiceStatus.Name = "pictureEditServiceStatus";
            this.pictureEditServiceStatus.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pictureEditServiceStatus.Properties.Appearance.Options.UseBackColor = true;
            this.pictureEditServiceStatus.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pictureEditServiceStatus.Size = new System.Drawing.Size(18, 18);
            this.pictureEditServiceStatus.TabIndex = 14;
            // 
            // simpleButtonInstall
            // 
            this.simpleButtonInstall.Location = new System.Drawing.Point(38, 48);
            this.simpleButtonInstall.Name = "simpleButtonInstall";
            this.simpleButtonInstall.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonInstall.TabIndex = 12;
            this.simpleButtonInstall.Text = "Installieren";
            this.simpleButtonInstall.Click += new System.EventHandler(this.simpleButtonInstall_Click);
            // 
            // labelServiceStatus
            // 
            this.labelServiceStatus.Appearance.Options.UseTextOptions = true;
            this.labelServiceStatus.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelServiceStatus.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelServiceStatus.Location = new System.Drawing.Point(37, 16);
            this.labelServiceStatus.MaximumSize = new System.Drawing.Size(365, 26);
            this.labelServiceStatus.Name = "labelServiceStatus";
            this.labelServiceStatus.Size = new System.Drawing.Size(355, 13);
            this.labelServiceStatus.TabIndex = 11;
            this.labelServiceStatus.Text = "Update Server Status";
            // 
            // checkEditServiceActivated
            // 
            this.checkEditServiceActivated.Location = new System.Drawing.Point(9, 87);
            this.checkEditServiceActivated.Name = "checkEditServiceActivated";
            this.checkEditServiceActivated.Properties.Caption = "DORRINEX Update Server-Dienst verwenden";
            this.checkEditServiceActivated.Size = new System.Drawing.Size(387, 19);
            this.checkEditServiceActivated.TabIndex = 3;
            this.checkEditServiceActivated.TabStop = false;
            this.checkEditServiceActivated.CheckedChanged += new System.EventHandler(this.checkEditServiceActivated_CheckedChanged);
            // 
            // panelControlActivate
            // 
            this.panelControlActivate.Appearance.Options.UseTextOptions = true;
            this.panelControlActivate.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.panelControlActivate.Controls.Add(this.timeEditDownloadStart);
            this.panelControlActivate.Controls.Add(this.comboBoxEditDownloadInterval);
            this.panelControlActivate.Controls.Add(this.labelControlInterval);
            this.panelControlActivate.Controls.Add(this.labelControlStarttime);
            this.panelControlActivate.Controls.Add(this.labelControlAutoUpdate);
            this.panelControlActivate.Location = new System.Drawing.Point(31, 112);
            this.panelControlActivate.LookAndFeel.SkinName = "Dorrinex";
            this.panelControlActivate.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelControlActivate.Name = "panelControlActivate";
            this.panelControlActivate.Size = new System.Drawing.Size(348, 78);
            this.panelControlActivate.TabIndex = 4;
            // 
            // timeEditDownloadStart
            // 
            this.timeEditDownloadStart.EditValue = new System.DateTime(2011, 6, 10, 0, 0, 0, 0);
            this.timeEditDownloadStart.Location = new System.Drawing.Point(56, 24);
            this.timeEditDownloadStart.Name = "timeEditDownloadStart";
            this.timeEditDownloadStart.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.timeEditDownloadStart.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.timeEditDownloadStart.Properties.Mask.EditMask = "HH:mm";
            this.timeEditDownloadStart.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTimeAdvancingCaret;
            this.timeEditDownloadStart.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.timeEditDownloadStart.Size = new System.Drawing.Size(53, 20);
            this.timeEditDownloadStart.TabIndex = 4;
            this.timeEditDownloadStart.Spin += new DevExpress.XtraEditors.Controls.SpinEventHandler(this.timeEdit_Spin);
            this.timeEditDownloadStart.EditValueChanged += new System.EventHandler(this.timeEdit_EditValueChanged);
            // 
            // comboBoxEditDownloadInterval
            // 
            this.comboBoxEditDownloadInterval.EditValue = "einmal täglich";
            this.comboBoxEditDownloadInterval.Location = new System.Drawing.Point(56, 50);
            this.comboBoxEditDownloadInterval.Name = "comboBoxEditDownloadInterval";
            this.comboBoxEditDownloadInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditDownloadInterval.Properties.Items.AddRange(new object[] {
            "einmal täglich",
            "alle 30 Minuten"});
            this.comboBoxEditDownloadInterval.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditDownloadInterval.Size = new System.Drawing.Size(95, 20);
            this.comboBoxEditDownloadInterval.TabIndex = 6;
            this.comboBoxEditDownloadInterval.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditDownloadIntervall_SelectedIndexChanged);
            // 
            // labelControlInterval
            // 
            this.labelControlInterval.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelControlInterval.Location = new System.Drawing.Point(2, 53);
            this.labelControlInterval.Name = "labelControlInterval";
            this.labelControlInterval.Size = new System.Drawing.Size(63, 17);
            this.labelControlInterval.TabIndex = 5;
            this.labelControlInterval.Text = "Intervall:";
            // 
            // labelControlStarttime
            // 
            this.labelControlStarttime.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelControlStarttime.Location = new System.Drawing.Point(2, 27);
            this.labelControlStarttime.Name = "labelControlStarttime";
            this.labelControlStarttime.Size = new System.Drawing.Size(63, 17);
            this.labelControlStarttime.TabIndex = 3;
            this.labelControlStarttime.Text = "Startzeit:";
            // 
            // labelControlAutoUpdate
            // 
            this.labelControlAutoUpdate.ForeColor = System.Drawing.Color.FromArgb(34, 40, 69);
            this.labelControlAutoUpdate.Location = new System.Drawing.Point(2, 5);
            this.labelControlAutoUpdate.Name = "labelControlAutoUpdate";
            this.labelControlAutoUpdate.Size = new System.Drawing.Size(341, 16);
            this.labelControlAutoUpdate.TabIndex = 2;
            this.labelControlAutoUpdate.Text = "Internet Updates automatisch herunterladen";
            // 
            // simpleButtonResetSettings
            // 
            this.simpleButtonResetSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonResetSettings.Location = new System.Drawing.Point(124, 381);
            this.simpleButtonResetSettings.Name = "simpleButtonResetSettings";
            this.simpleButtonResetSettings.Size = new System.Drawing.Size(82, 23);
            this.simpleButtonResetSettings.TabIndex = 51;
            this.simpleButtonResetSettings.Text = "Zurücksetzen";
            this.simpleButtonResetSettings.Click += new System.EventHandler(this.simpleButtonReset_Click);
            // 
            // simpleButtonSave
            // 
            this.simpleButtonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonSave.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.simpleButtonSave.Location = new System.Drawing.Point(36, 381);
            this.simpleButtonSave.Name = "simpleButtonSave";
            this.simpleButtonSave.Size = new System.Drawing.Size(82, 23);
            this.simpleButtonSave.TabIndex = 50;
            this.simpleButtonSave.Text = "Speichern";
            this.simpleButtonSave.Click += new System.EventHandler(this.simpleButtonSave_Click);
            // 
            // simpleButtonHelp
            // 
            this.simpleButtonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonHelp.Location = new System.Drawing.Point(388, 381);
            this.simpleButtonHelp.Name = "simpleButtonHelp";
            this.simpleButtonHelp.Size = new System.Drawing.Size(82, 23);
            this.simpleButtonHelp.TabIndex = 53;
            this.simpleButtonHelp.Text = "Hilfe";
            this.simpleButtonHelp.Click += new System.EventHandler(this.simpleButtonHelp_Click);
            // 
            // simpleButtonClose
            // 
            this.simpleButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonClose.Location = new System.Drawing.Point(300, 381);
            this.simpleButtonClose.Name = "simpleButtonClose";
            this.simpleButtonClose.Size = new System.Drawing.Size(82, 23);
            this.simpleButtonClose.TabIndex = 52;
            this.simpleButtonClose.Text = "Beenden";
            this.simpleButtonClose.Click += new System.EventHandler(this.simpleButtonClose_Click);
            // 
            // simpleButtonStandard
            // 
            this.simpleButtonStandard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonStandard.Enabled = false;
            this.simpleButtonStandard.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.simpleButtonStandard.Location = new System.Drawing.Point(212, 381);
            this.simpleButtonStandard.Name = "simpleButtonStandard";
            this.simpleButtonStandard.Size = new System.Drawing.Size(82, 23);
            this.simpleButtonStandard.TabIndex = 54;
            this.simpleButtonStandard.Text = "Standard";
            this.simpleButtonStandard.Click += new System.EventHandler(this.simpleButtonStandard_Click);
            // 
            // UpdateServerConfigurationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(483, 413);
            this.Controls.Add(this.simpleButtonStandard);
            this.Controls.Add(this.simpleButtonClose);
            this.Controls.Add(this.simpleButtonHelp);
            this.Controls.Add(this.simpleButtonResetSettings);
            this.Controls.Add(this.xtraTabControlOptions);
            this.Controls.Add(this.simpleButtonSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.LookAndFeel.SkinName = "Dorrinex";
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.MaximizeBox = false;
            this.Name = "UpdateServerConfigurationForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DORRINEX Update Server/Internet-Assistent Konfiguration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateServerConfigurationForm_FormClosing);
            this.Load += new System.EventHandler(this.UpdateServerConfiguration_Load);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlOptions)).EndInit();
            this.xtraTabControlOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            this.xtraTabPageGeneral.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditWorkstationUpdateStation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlWorkstation)).EndInit();
            this.panelControlWorkstation.ResumeLayout(false);
            this.panelControlWorkstation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditWorkstationRetry.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditWorkstationUpdateDelay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditDownloadPath.Properties)).EndInit();
            this.xtraTabPageInstallation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlAutoInstallation)).EndInit();
            this.panelControlAutoInstallation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDbUpdate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditStandardInstallation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlStandardInstall)).EndInit();
            this.panelControlStandardInstall.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.timeEditInstallationEnd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditInstallationStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditInstallationInterval.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditIndividualInstallation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlIndividualInstall)).EndInit();
            this.panelControlIndividualInstall.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dateEditInstallation.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditInstallation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditInstaIndividualEnd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditInstaIndividualStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditInstallationDeactivated.Properties)).EndInit();
            this.xtraTabPageMail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textEditMailSender.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMailPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMailLogin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMailPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMailserver.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditMailRecipients.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMailSsl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMailSecure.Properties)).EndInit();
            this.xtraTabPageProxy.ResumeLayout(false);
            this.xtraTabPageProxy.PerformLayout();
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
            this.xtraTabPageService.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureEditServiceStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditServiceActivated.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlActivate)).EndInit();
            this.panelControlActivate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.timeEditDownloadStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditDownloadInterval.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTab.XtraTabControl xtraTabControlOptions;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageGeneral;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageMail;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageProxy;
        private DevExpress.XtraEditors.SimpleButton simpleButtonHelp;
        private DevExpress.XtraEditors.SimpleButton simpleButtonResetSettings;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSave;
        private DevExpress.XtraEditors.TextEdit textEditMailLogin;
        private DevExpress.XtraEditors.TextEdit textEditMailPort;
        private DevExpress.XtraEditors.TextEdit textEditMailserver;
        private DevExpress.XtraEditors.MemoEdit memoEditMailRecipients;
        private System.Windows.Forms.Label labelControlRecipients;
        private DevExpress.XtraEditors.CheckEdit checkEditMailSsl;
        private DevExpress.XtraEditors.CheckEdit checkEditMailSecure;
        private System.Windows.Forms.Label labelControlPass;
        private System.Windows.Forms.Label labelControlPort;
        private System.Windows.Forms.Label labelControlAccount;
        private System.Windows.Forms.Label labelControlServer;
        private DevExpress.XtraEditors.CheckEdit checkEditProxyIngnore;
        private DevExpress.XtraEditors.CheckEdit checkEditProxyIE;
        private DevExpress.XtraEditors.PanelControl panelControlProxy;
        private System.Windows.Forms.Label labelControl3;
        private DevExpress.XtraEditors.TextEdit textEditProxyPort;
        private DevExpress.XtraEditors.TextEdit textEditProxyIp;
        private System.Windows.Forms.Label labelControlIP;
        private DevExpress.XtraEditors.CheckEdit checkEditProxyCustom;
        private DevExpress.XtraEditors.TextEdit textEditMailPassword;
        private DevExpress.XtraEditors.TextEdit textEditProxyPasswort;
        private System.Windows.Forms.Label labelControlProxyPassword;
        private DevExpress.XtraEditors.TextEdit textEditProxyLogin;
        private System.Windows.Forms.Label labelControlProxyLogin;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private DevExpress.XtraEditors.SimpleButton simpleButtonClose;
        private System.Windows.Forms.Label labelControl4;
        private DevExpress.XtraEditors.SimpleButton simpleButtonMailTest;
        private System.Windows.Forms.Label labelControl5;
        private DevExpress.XtraEditors.TextEdit textEditMailSender;
        private System.Windows.Forms.Label labelControlPath;
        private DevExpress.XtraEditors.ButtonEdit buttonEditDownloadPath;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageInstallation;
        private DevExpress.XtraEditors.PanelControl panelControlIndividualInstall;
        private DevExpress.XtraEditors.SimpleButton simpleButtonChooseUpdates;
        private DevExpress.XtraEditors.DateEdit dateEditInstallation;
        private DevExpress.XtraEditors.CheckEdit checkEditIndividualInstallation;
        private DevExpress.XtraEditors.CheckEdit checkEditStandardInstallation;
        private DevExpress.XtraEditors.PanelControl panelControlStandardInstall;
        private System.Windows.Forms.Label labelText;
        private DevExpress.XtraEditors.TimeEdit timeEditInstallationEnd;
        private DevExpress.XtraEditors.TimeEdit timeEditInstallationStart;
        private System.Windows.Forms.Label labelStart;
        private System.Windows.Forms.Label labelEnd;
        private System.Windows.Forms.Label labelTimeplan;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditInstallationInterval;
        private System.Windows.Forms.Label labelInstallationInterval;
        private System.Windows.Forms.Label labelInstallationDate;
        private DevExpress.XtraEditors.TimeEdit timeEditInstaIndividualEnd;
        private DevExpress.XtraEditors.TimeEdit timeEditInstaIndividualStart;
        private System.Windows.Forms.Label labelInstaIndividualStart;
        private System.Windows.Forms.Label labelInstaIndividualEnd;
        private System.Windows.Forms.Label labelInstallationTime;
        private DevExpress.XtraEditors.CheckEdit checkEditInstallationDeactivated;
        private DevExpress.XtraEditors.MemoEdit memoEditProxyOverride;
        private System.Windows.Forms.Label labelProxyOverride;
        private DevExpress.XtraEditors.SimpleButton simpleButtonMailDelete;
        private DevExpress.XtraEditors.SimpleButton simpleButtonProxySettings;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageService;
        private DevExpress.XtraEditors.CheckEdit checkEditServiceActivated;
        private DevExpress.XtraEditors.PanelControl panelControlActivate;
        private DevExpress.XtraEditors.TimeEdit timeEditDownloadStart;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditDownloadInterval;
        private System.Windows.Forms.Label labelControlInterval;
        private System.Windows.Forms.Label labelControlStarttime;
        private System.Windows.Forms.Label labelControlAutoUpdate;
        private DevExpress.XtraEditors.SimpleButton simpleButtonInstall;
        private DevExpress.XtraEditors.LabelControl labelServiceStatus;
        private DevExpress.XtraEditors.PanelControl panelControlWorkstation;
        private DevExpress.XtraEditors.LabelControl labelControlWorkstationRepeat;
        private DevExpress.XtraEditors.SpinEdit spinEditWorkstationRetry;
        private DevExpress.XtraEditors.SpinEdit spinEditWorkstationUpdateDelay;
        private DevExpress.XtraEditors.LabelControl labelControlWorkstationUpdateDelay;
        private DevExpress.XtraEditors.CheckEdit checkEditWorkstationUpdateStation;
        private DevExpress.XtraEditors.PanelControl panelControlAutoInstallation;
        private DevExpress.XtraEditors.PictureEdit pictureEditServiceStatus;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDeinstall;
        private DevExpress.XtraEditors.SimpleButton simpleButtonStandard;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraEditors.CheckEdit checkEditDbUpdate;
        private System.Windows.Forms.Label labelUpdate;
        private System.Windows.Forms.Label labelHttpsInfo;
    }
}
