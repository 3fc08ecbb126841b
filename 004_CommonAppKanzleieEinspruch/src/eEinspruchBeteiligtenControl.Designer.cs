namespace Common.App.Kanzlei.eEinspruch
{
	using System.ComponentModel;
	using System.Windows.Forms;
	using DevExpress.Utils;
	using DevExpress.XtraEditors;

	partial class eEinspruchBeteiligtenControl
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(eEinspruchBeteiligtenControl));
			this.groupBeteiligte = new GroupBox();
			this.comboBoxAdrTypEinspruchsfuehrer = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboBoxAdrTypEBV = new DevExpress.XtraEditors.ComboBoxEdit();
			this.textHauptAPName = new DevExpress.XtraEditors.TextEdit();
			this.btnHauptansprechpartner = new DevExpress.XtraEditors.SimpleButton();
			this.imageCollection16 = new DevExpress.Utils.ImageCollection(this.components);
			this.textHauptAPNr = new DevExpress.XtraEditors.TextEdit();
			this.textMitarbeitername = new DevExpress.XtraEditors.TextEdit();
			this.btnMitarbeitersuche = new DevExpress.XtraEditors.SimpleButton();
			this.textMitarbeiterNr = new DevExpress.XtraEditors.TextEdit();
			this.comboBoxEinspruchfuehrer = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboBoxEBV = new DevExpress.XtraEditors.ComboBoxEdit();
			this.textAngelegtAm = new DevExpress.XtraEditors.TextEdit();
			this.textMdtName = new DevExpress.XtraEditors.TextEdit();
			this.btnSearchMdt = new DevExpress.XtraEditors.SimpleButton();
			this.textMdtId = new TextEdit();
			this.textMdtNr = new DevExpress.XtraEditors.TextEdit();
			this.comboBoxStandort = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboBoxKanzlei = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblHauptAP = new Label();
			this.lblStandort = new Label();
			this.lblMandant = new Label();
			this.lblAngelegt = new Label();
			this.lblEBV = new Label();
			this.LblEinspruchsfuehrer = new Label();
			this.lblMitarbeiter = new Label();
			this.lblKanzlei = new Label();
			this.ieEinspruchBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.groupBeteiligte.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxAdrTypEinspruchsfuehrer.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxAdrTypEBV.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textHauptAPName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imageCollection16)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textHauptAPNr.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textMitarbeitername.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textMitarbeiterNr.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEinspruchfuehrer.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEBV.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textAngelegtAm.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textMdtName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textMdtId.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textMdtNr.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxStandort.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxKanzlei.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ieEinspruchBindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBeteiligte
			// 
			this.groupBeteiligte.Controls.Add(this.comboBoxAdrTypEinspruchsfuehrer);
			this.groupBeteiligte.Controls.Add(this.comboBoxAdrTypEBV);
			this.groupBeteiligte.Controls.Add(this.textHauptAPName);
			this.groupBeteiligte.Controls.Add(this.btnHauptansprechpartner);
			this.groupBeteiligte.Controls.Add(this.textHauptAPNr);
			this.groupBeteiligte.Controls.Add(this.textMitarbeitername);
			this.groupBeteiligte.Controls.Add(this.btnMitarbeitersuche);
			this.groupBeteiligte.Controls.Add(this.textMitarbeiterNr);
			this.groupBeteiligte.Controls.Add(this.comboBoxEinspruchfuehrer);
			this.groupBeteiligte.Controls.Add(this.comboBoxEBV);
			this.groupBeteiligte.Controls.Add(this.textAngelegtAm);
			this.groupBeteiligte.Controls.Add(this.textMdtName);
			this.groupBeteiligte.Controls.Add(this.btnSearchMdt);
			this.groupBeteiligte.Controls.Add(this.textMdtId);
			this.groupBeteiligte.Controls.Add(this.textMdtNr);
			this.groupBeteiligte.Controls.Add(this.comboBoxStandort);
			this.groupBeteiligte.Controls.Add(this.comboBoxKanzlei);
			this.groupBeteiligte.Controls.Add(this.lblHauptAP);
			this.groupBeteiligte.Controls.Add(this.lblStandort);
			this.groupBeteiligte.Controls.Add(this.lblMandant);
			this.groupBeteiligte.Controls.Add(this.lblAngelegt);
			this.groupBeteiligte.Controls.Add(this.lblEBV);
			this.groupBeteiligte.Controls.Add(this.LblEinspruchsfuehrer);
			this.groupBeteiligte.Controls.Add(this.lblMitarbeiter);
			this.groupBeteiligte.Controls.Add(this.lblKanzlei);
			this.groupBeteiligte.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBeteiligte.Location = new System.Drawing.Point(6, 0);
			this.groupBeteiligte.Name = "groupBeteiligte";
			this.groupBeteiligte.Size = new System.Drawing.Size(420, 222);
			this.groupBeteiligte.TabIndex = 0;
			this.groupBeteiligte.TabStop = false;
			this.groupBeteiligte.Text = "Beteiligte";
			// 
			// comboBoxAdrTypEinspruchsfuehrer
			// 
			this.comboBoxAdrTypEinspruchsfuehrer.Location = new System.Drawing.Point(318, 130);
			this.comboBoxAdrTypEinspruchsfuehrer.Name = "comboBoxAdrTypEinspruchsfuehrer";
			this.comboBoxAdrTypEinspruchsfuehrer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxAdrTypEinspruchsfuehrer.Properties.DropDownRows = 3;
			this.comboBoxAdrTypEinspruchsfuehrer.Properties.Items.AddRange(new object[] {
			"Hausanschrift",
			"Postfach",
			"Großempfänger"});
			this.comboBoxAdrTypEinspruchsfuehrer.Size = new System.Drawing.Size(95, 20);
			this.comboBoxAdrTypEinspruchsfuehrer.TabIndex = 102;
			this.comboBoxAdrTypEinspruchsfuehrer.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
			// 
			// comboBoxAdrTypEBV
			// 
			this.comboBoxAdrTypEBV.Location = new System.Drawing.Point(318, 108);
			this.comboBoxAdrTypEBV.Name = "comboBoxAdrTypEBV";
			this.comboBoxAdrTypEBV.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxAdrTypEBV.Properties.DropDownRows = 4;
			this.comboBoxAdrTypEBV.Properties.Items.AddRange(new object[] {
			"",
			"Hausanschrift",
			"Postfach",
			"Großempfänger"});
			this.comboBoxAdrTypEBV.Size = new System.Drawing.Size(95, 20);
			this.comboBoxAdrTypEBV.TabIndex = 101;
			this.comboBoxAdrTypEBV.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
			// 
			// textHauptAPName
			// 
			this.textHauptAPName.Enabled = false;
			this.textHauptAPName.Location = new System.Drawing.Point(234, 174);
			this.textHauptAPName.Name = "textHauptAPName";
			this.textHauptAPName.Size = new System.Drawing.Size(179, 20);
			this.textHauptAPName.TabIndex = 21;
			this.textHauptAPName.TabStop = false;
			// 
			// btnHauptansprechpartner
			// 
			this.btnHauptansprechpartner.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.btnHauptansprechpartner.ImageOptions.ImageIndex = 0;
			this.btnHauptansprechpartner.ImageOptions.ImageList = this.imageCollection16;
			this.btnHauptansprechpartner.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			this.btnHauptansprechpartner.Location = new System.Drawing.Point(212, 174);
			this.btnHauptansprechpartner.Name = "btnHauptansprechpartner";
			this.btnHauptansprechpartner.Size = new System.Drawing.Size(20, 20);
			this.btnHauptansprechpartner.TabIndex = 10;
			this.btnHauptansprechpartner.Click += new System.EventHandler(this.btnMitarbeitersuche_Click);
			// 
			// imageCollection16
			// 
			this.imageCollection16.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection16.ImageStream")));
			this.imageCollection16.Images.SetKeyName(0, "Auswahl.png");
			// 
			// textHauptAPNr
			// 
			this.textHauptAPNr.Location = new System.Drawing.Point(155, 174);
			this.textHauptAPNr.Name = "textHauptAPNr";
			this.textHauptAPNr.Size = new System.Drawing.Size(55, 20);
			this.textHauptAPNr.TabIndex = 9;
			this.textHauptAPNr.Validating += new System.ComponentModel.CancelEventHandler(this.textHauptAPNr_Validating);
			// 
			// textMitarbeitername
			// 
			this.textMitarbeitername.Enabled = false;
			this.textMitarbeitername.Location = new System.Drawing.Point(234, 152);
			this.textMitarbeitername.Name = "textMitarbeitername";
			this.textMitarbeitername.Size = new System.Drawing.Size(179, 20);
			this.textMitarbeitername.TabIndex = 18;
			this.textMitarbeitername.TabStop = false;
			// 
			// btnMitarbeitersuche
			// 
			this.btnMitarbeitersuche.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.btnMitarbeitersuche.ImageOptions.ImageIndex = 0;
			this.btnMitarbeitersuche.ImageOptions.ImageList = this.imageCollection16;
			this.btnMitarbeitersuche.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			this.btnMitarbeitersuche.Location = new System.Drawing.Point(212, 152);
			this.btnMitarbeitersuche.Name = "btnMitarbeitersuche";
			this.btnMitarbeitersuche.Size = new System.Drawing.Size(20, 20);
			this.btnMitarbeitersuche.TabIndex = 8;
			this.btnMitarbeitersuche.Click += new System.EventHandler(this.btnMitarbeitersuche_Click);
			// 
			// textMitarbeiterNr
			// 
			this.textMitarbeiterNr.Location = new System.Drawing.Point(155, 152);
			this.textMitarbeiterNr.Name = "textMitarbeiterNr";
			this.textMitarbeiterNr.Size = new System.Drawing.Size(55, 20);
			this.textMitarbeiterNr.TabIndex = 7;
			this.textMitarbeiterNr.Validating += new System.ComponentModel.CancelEventHandler(this.textMitarbeiterNr_Validating);
			// 
			// comboBoxEinspruchfuehrer
			// 
			this.comboBoxEinspruchfuehrer.Location = new System.Drawing.Point(155, 130);
			this.comboBoxEinspruchfuehrer.Name = "comboBoxEinspruchfuehrer";
			this.comboBoxEinspruchfuehrer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEinspruchfuehrer.Properties.DropDownRows = 4;
			this.comboBoxEinspruchfuehrer.Properties.Items.AddRange(new object[] {
			"Steuerpflichtiger",
			"Ehegatte",
			"Steuerpflichtiger + Ehegatte"});
			this.comboBoxEinspruchfuehrer.Size = new System.Drawing.Size(162, 20);
			this.comboBoxEinspruchfuehrer.TabIndex = 6;
			this.comboBoxEinspruchfuehrer.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
			// 
			// comboBoxEBV
			// 
			this.comboBoxEBV.Location = new System.Drawing.Point(155, 108);
			this.comboBoxEBV.Name = "comboBoxEBV";
			this.comboBoxEBV.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEBV.Properties.DropDownRows = 4;
			this.comboBoxEBV.Properties.Items.AddRange(new object[] {
			"",
			"EBV Steuerpflichtiger",
			"Kanzlei"});
			this.comboBoxEBV.Size = new System.Drawing.Size(162, 20);
			this.comboBoxEBV.TabIndex = 5;
			this.comboBoxEBV.SelectedIndexChanged += new System.EventHandler(this.comboBoxEBV_SelectedIndexChanged);
			// 
			// textAngelegtAm
			// 
			this.textAngelegtAm.Enabled = false;
			this.textAngelegtAm.Location = new System.Drawing.Point(155, 86);
			this.textAngelegtAm.Name = "textAngelegtAm";
			this.textAngelegtAm.Size = new System.Drawing.Size(80, 20);
			this.textAngelegtAm.TabIndex = 100;
			this.textAngelegtAm.TabStop = false;
			// 
			// textMdtName
			// 
			this.textMdtName.Enabled = false;
			this.textMdtName.Location = new System.Drawing.Point(234, 64);
			this.textMdtName.Name = "textMdtName";
			this.textMdtName.Size = new System.Drawing.Size(179, 20);
			this.textMdtName.TabIndex = 12;
			this.textMdtName.TabStop = false;
			// 
			// btnSearchMdt
			// 
			this.btnSearchMdt.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.btnSearchMdt.ImageOptions.ImageIndex = 0;
			this.btnSearchMdt.ImageOptions.ImageList = this.imageCollection16;
			this.btnSearchMdt.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			this.btnSearchMdt.Location = new System.Drawing.Point(212, 64);
			this.btnSearchMdt.Name = "btnSearchMdt";
			this.btnSearchMdt.Size = new System.Drawing.Size(20, 20);
			this.btnSearchMdt.TabIndex = 4;
			this.btnSearchMdt.Click += new System.EventHandler(this.btnSearchMdt_Click);
			// 
			// textMdtId
			// 
			this.textMdtId.Location = new System.Drawing.Point(97, 64);
			this.textMdtId.Name = "textMdtId";
			this.textMdtId.Size = new System.Drawing.Size(52, 20);
			this.textMdtId.TabIndex = 3;
			this.textMdtId.Visible = false;
			this.textMdtId.Validating += new System.ComponentModel.CancelEventHandler(this.textMdtNr_Validating);
			// 
			// textMdtNr
			// 
			this.textMdtNr.Location = new System.Drawing.Point(155, 64);
			this.textMdtNr.Name = "textMdtNr";
			this.textMdtNr.Properties.ValidateOnEnterKey = true;
			this.textMdtNr.Size = new System.Drawing.Size(55, 20);
			this.textMdtNr.TabIndex = 3;
			this.textMdtNr.Validating += new System.ComponentModel.CancelEventHandler(this.textMdtNr_Validating);
			// 
			// comboBoxStandort
			// 
			this.comboBoxStandort.Location = new System.Drawing.Point(155, 42);
			this.comboBoxStandort.Name = "comboBoxStandort";
			this.comboBoxStandort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxStandort.Properties.DropDownRows = 3;
			this.comboBoxStandort.Size = new System.Drawing.Size(258, 20);
			this.comboBoxStandort.TabIndex = 2;
			this.comboBoxStandort.SelectedIndexChanged += new System.EventHandler(this.comboBoxStandort_SelectedIndexChanged);
			// 
			// comboBoxKanzlei
			// 
			this.comboBoxKanzlei.Location = new System.Drawing.Point(155, 20);
			this.comboBoxKanzlei.Name = "comboBoxKanzlei";
			this.comboBoxKanzlei.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxKanzlei.Properties.DropDownRows = 3;
			this.comboBoxKanzlei.Size = new System.Drawing.Size(258, 20);
			this.comboBoxKanzlei.TabIndex = 1;
			this.comboBoxKanzlei.SelectedIndexChanged += new System.EventHandler(this.comboBoxKanzlei_SelectedIndexChanged);
			// 
			// lblHauptAP
			// 
			this.lblHauptAP.AutoSize = true;
			this.lblHauptAP.Location = new System.Drawing.Point(15, 178);
			this.lblHauptAP.Name = "lblHauptAP";
			this.lblHauptAP.Size = new System.Drawing.Size(116, 13);
			this.lblHauptAP.TabIndex = 7;
			this.lblHauptAP.Text = "Hauptansprechpartner";
			// 
			// lblStandort
			// 
			this.lblStandort.AutoSize = true;
			this.lblStandort.Location = new System.Drawing.Point(15, 46);
			this.lblStandort.Name = "lblStandort";
			this.lblStandort.Size = new System.Drawing.Size(49, 13);
			this.lblStandort.TabIndex = 6;
			this.lblStandort.Text = "Standort";
			// 
			// lblMandant
			// 
			this.lblMandant.AutoSize = true;
			this.lblMandant.Location = new System.Drawing.Point(15, 68);
			this.lblMandant.Name = "lblMandant";
			this.lblMandant.Size = new System.Drawing.Size(49, 13);
			this.lblMandant.TabIndex = 5;
			this.lblMandant.Text = "Mandant";
			// 
			// lblAngelegt
			// 
			this.lblAngelegt.AutoSize = true;
			this.lblAngelegt.Location = new System.Drawing.Point(15, 90);
			this.lblAngelegt.Name = "lblAngelegt";
			this.lblAngelegt.Size = new System.Drawing.Size(67, 13);
			this.lblAngelegt.TabIndex = 4;
			this.lblAngelegt.Text = "Angelegt am";
			// 
			// lblEBV
			// 
			this.lblEBV.AutoSize = true;
			this.lblEBV.Location = new System.Drawing.Point(15, 112);
			this.lblEBV.Name = "lblEBV";
			this.lblEBV.Size = new System.Drawing.Size(133, 13);
			this.lblEBV.TabIndex = 3;
			this.lblEBV.Text = "Empfangsbevollmächtigter";
			// 
			// LblEinspruchsfuehrer
			// 
			this.LblEinspruchsfuehrer.AutoSize = true;
			this.LblEinspruchsfuehrer.Location = new System.Drawing.Point(15, 134);
			this.LblEinspruchsfuehrer.Name = "LblEinspruchsfuehrer";
			this.LblEinspruchsfuehrer.Size = new System.Drawing.Size(88, 13);
			this.LblEinspruchsfuehrer.TabIndex = 2;
			this.LblEinspruchsfuehrer.Text = "Einspruchsführer";
			// 
			// lblMitarbeiter
			// 
			this.lblMitarbeiter.AutoSize = true;
			this.lblMitarbeiter.Location = new System.Drawing.Point(15, 156);
			this.lblMitarbeiter.Name = "lblMitarbeiter";
			this.lblMitarbeiter.Size = new System.Drawing.Size(122, 13);
			this.lblMitarbeiter.TabIndex = 1;
			this.lblMitarbeiter.Text = "Zuständiger  Mitarbeiter";
			// 
			// lblKanzlei
			// 
			this.lblKanzlei.AutoSize = true;
			this.lblKanzlei.Location = new System.Drawing.Point(15, 24);
			this.lblKanzlei.Name = "lblKanzlei";
			this.lblKanzlei.Size = new System.Drawing.Size(40, 13);
			this.lblKanzlei.TabIndex = 0;
			this.lblKanzlei.Text = "Kanzlei";
			// 
			// ieEinspruchBindingSource
			// 
			this.ieEinspruchBindingSource.DataSource = typeof(RConnect.Definitions.IeEinspruch);
			// 
			// eEinspruchBeteiligtenControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBeteiligte);
			this.Name = "eEinspruchBeteiligtenControl";
			this.Size = new System.Drawing.Size(432, 244);
			this.Load += new System.EventHandler(this.eEinspruchBeteiligtenControl_Load);
			this.groupBeteiligte.ResumeLayout(false);
			this.groupBeteiligte.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxAdrTypEinspruchsfuehrer.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxAdrTypEBV.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textHauptAPName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imageCollection16)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textHauptAPNr.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textMitarbeitername.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textMitarbeiterNr.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEinspruchfuehrer.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEBV.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textAngelegtAm.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textMdtName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textMdtId.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textMdtNr.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxStandort.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxKanzlei.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ieEinspruchBindingSource)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
		private GroupBox groupBeteiligte;
		private ComboBoxEdit comboBoxKanzlei;
		private Label lblHauptAP;
		private Label lblStandort;
		private Label lblMandant;
		private Label lblAngelegt;
		private Label lblEBV;
		private Label LblEinspruchsfuehrer;
		private Label lblMitarbeiter;
		private Label lblKanzlei;
		private SimpleButton btnSearchMdt;
		private TextEdit textMdtNr;
		private ComboBoxEdit comboBoxStandort;
		private ImageCollection imageCollection16;
		private TextEdit textMdtName;
		private ComboBoxEdit comboBoxEinspruchfuehrer;
		private ComboBoxEdit comboBoxEBV;
		private TextEdit textAngelegtAm;
		private TextEdit textMitarbeitername;
		private SimpleButton btnMitarbeitersuche;
		private TextEdit textMitarbeiterNr;
		private TextEdit textHauptAPName;
		private SimpleButton btnHauptansprechpartner;
		private TextEdit textHauptAPNr;
		private BindingSource ieEinspruchBindingSource;
		private TextEdit textMdtId;
		private ComboBoxEdit comboBoxAdrTypEinspruchsfuehrer;
		private ComboBoxEdit comboBoxAdrTypEBV;
    }
}
