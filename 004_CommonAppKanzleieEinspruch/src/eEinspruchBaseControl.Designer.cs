namespace Common.App.Kanzlei.eEinspruch
{
  partial class eEinspruchBaseControl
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

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
      DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
      DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
      this.elsterManager = new DevExpress.XtraBars.BarManager(this.components);
      this.bar1 = new DevExpress.XtraBars.Bar();
      this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
      this.barButtonItemStore = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItemStoreClose = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItemVerify = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItemSend = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItemAnschreiben = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonElsterView = new DevExpress.XtraBars.BarButtonItem();
      this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      this.dorrinexImageCollection = new Dorrinex.Resources.ImageCollections.ResourceImageCollection();
      ((System.ComponentModel.ISupportInitialize)(this.elsterManager)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dorrinexImageCollection)).BeginInit();
      this.SuspendLayout();
      // 
      // elsterManager
      // 
      this.elsterManager.AllowCustomization = false;
      this.elsterManager.AllowMoveBarOnToolbar = false;
      this.elsterManager.AllowQuickCustomization = false;
      this.elsterManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
      this.elsterManager.DockControls.Add(this.barDockControlTop);
      this.elsterManager.DockControls.Add(this.barDockControlBottom);
      this.elsterManager.DockControls.Add(this.barDockControlLeft);
      this.elsterManager.DockControls.Add(this.barDockControlRight);
      this.elsterManager.Form = this;
      this.elsterManager.Images = this.dorrinexImageCollection;
      this.elsterManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemSend,
            this.barButtonItemAnschreiben,
            this.barButtonItemVerify,
            this.barSubItem1,
            this.barButtonItemStore,
            this.barButtonItemStoreClose,
            this.barButtonElsterView});
      this.elsterManager.LargeImages = this.dorrinexImageCollection;
      this.elsterManager.MaxItemId = 17;
      // 
      // bar1
      // 
      this.bar1.BarName = "Tools";
      this.bar1.DockCol = 0;
      this.bar1.DockRow = 0;
      this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
      this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem1),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonItemStore, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemStoreClose),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemVerify, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSend),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonElsterView),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemAnschreiben, true)});
      this.bar1.OptionsBar.DrawDragBorder = false;
      this.bar1.OptionsBar.UseWholeRow = true;
      this.bar1.Text = "Tools";
      // 
      // barSubItem1
      // 
      this.barSubItem1.Caption = "Menü";
      this.barSubItem1.Id = 5;
      this.barSubItem1.ImageOptions.ImageIndex = 54;
      this.barSubItem1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemStore),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemStoreClose),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemVerify),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSend),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemAnschreiben)});
      this.barSubItem1.Name = "barSubItem1";
      this.barSubItem1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
      // 
      // barButtonItemStore
      // 
      this.barButtonItemStore.Caption = "eEinspruch speichern";
      this.barButtonItemStore.Id = 8;
      this.barButtonItemStore.ImageOptions.ImageIndex = 24;
      this.barButtonItemStore.Name = "barButtonItemStore";
      toolTipTitleItem1.Text = "eEinspruch speichern";
      toolTipItem1.LeftIndent = 6;
      toolTipItem1.Text = "Speichert den eEinspruch.";
      superToolTip1.Items.Add(toolTipTitleItem1);
      superToolTip1.Items.Add(toolTipItem1);
      this.barButtonItemStore.SuperTip = superToolTip1;
      this.barButtonItemStore.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemStore_ItemClick);
      // 
      // barButtonItemStoreClose
      // 
      this.barButtonItemStoreClose.Caption = "eEinspruch speichern und schliessen";
      this.barButtonItemStoreClose.Id = 9;
      this.barButtonItemStoreClose.ImageOptions.ImageIndex = 600;
      this.barButtonItemStoreClose.Name = "barButtonItemStoreClose";
      toolTipTitleItem2.Text = "eEinspruch speichern und schließen";
      toolTipItem2.LeftIndent = 6;
      toolTipItem2.Text = "Speichert den eEinspruch und schließt den eEinspruch-Dialog.";
      superToolTip2.Items.Add(toolTipTitleItem2);
      superToolTip2.Items.Add(toolTipItem2);
      this.barButtonItemStoreClose.SuperTip = superToolTip2;
      this.barButtonItemStoreClose.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemStoreClose_ItemClick);
      // 
      // barButtonItemVerify
      // 
      this.barButtonItemVerify.Caption = "Prüfung";
      this.barButtonItemVerify.Id = 3;
      this.barButtonItemVerify.ImageOptions.ImageIndex = 772;
      this.barButtonItemVerify.Name = "barButtonItemVerify";
      toolTipTitleItem3.Text = "Prüfung";
      toolTipItem3.LeftIndent = 6;
      toolTipItem3.Text = "Führt eine ERIC-Prüfung durch, ob der eEinspruch versendet werden kann.";
      superToolTip3.Items.Add(toolTipTitleItem3);
      superToolTip3.Items.Add(toolTipItem3);
      this.barButtonItemVerify.SuperTip = superToolTip3;
      this.barButtonItemVerify.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemPreview_ItemClick);
      // 
      // barButtonItemSend
      // 
      this.barButtonItemSend.Caption = "Generieren";
      this.barButtonItemSend.Id = 1;
      this.barButtonItemSend.ImageOptions.ImageIndex = 129;
      this.barButtonItemSend.Name = "barButtonItemSend";
      toolTipTitleItem4.Text = "Generieren";
      toolTipItem4.LeftIndent = 6;
      toolTipItem4.Text = "Ein Elsterauftrag für den Versand des eEinspruchs wird generiert.";
      superToolTip4.Items.Add(toolTipTitleItem4);
      superToolTip4.Items.Add(toolTipItem4);
      this.barButtonItemSend.SuperTip = superToolTip4;
      this.barButtonItemSend.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemGenerate_ItemClick);
      // 
      // barButtonItemAnschreiben
      // 
      this.barButtonItemAnschreiben.Caption = "Word-Anbindung";
      this.barButtonItemAnschreiben.Id = 2;
      this.barButtonItemAnschreiben.ImageOptions.ImageIndex = 360;
      this.barButtonItemAnschreiben.Name = "barButtonItemAnschreiben";
      toolTipTitleItem5.Text = "Word-Anbindung";
      toolTipItem5.LeftIndent = 6;
      toolTipItem5.Text = "Die Daten des eEinspruchs werden in einem Worddokument zur Ablage und/oder Weitergabe aufbereitet.";
      superToolTip5.Items.Add(toolTipTitleItem5);
      superToolTip5.Items.Add(toolTipItem5);
      this.barButtonItemAnschreiben.SuperTip = superToolTip5;
      this.barButtonItemAnschreiben.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAnschreiben_ItemClick);
      // 
      // barButtonElsterView
      // 
      this.barButtonElsterView.Caption = "Elsteraufträge";
      this.barButtonElsterView.Id = 16;
      this.barButtonElsterView.ImageOptions.ImageIndex = 136;
      this.barButtonElsterView.Name = "barButtonElsterView";
      toolTipTitleItem6.Text = "Elsteraufträge";
      toolTipItem6.LeftIndent = 6;
      toolTipItem6.Text = "Wechsel zur Übersicht der Elsteraufträge";
      superToolTip6.Items.Add(toolTipTitleItem6);
      superToolTip6.Items.Add(toolTipItem6);
      this.barButtonElsterView.SuperTip = superToolTip6;
      this.barButtonElsterView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonElsterView_ItemClick);
      // 
      // barDockControlTop
      // 
      this.barDockControlTop.CausesValidation = false;
      this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
      this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
      this.barDockControlTop.Manager = this.elsterManager;
      this.barDockControlTop.Size = new System.Drawing.Size(885, 39);
      // 
      // barDockControlBottom
      // 
      this.barDockControlBottom.CausesValidation = false;
      this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.barDockControlBottom.Location = new System.Drawing.Point(0, 97);
      this.barDockControlBottom.Manager = this.elsterManager;
      this.barDockControlBottom.Size = new System.Drawing.Size(885, 0);
      // 
      // barDockControlLeft
      // 
      this.barDockControlLeft.CausesValidation = false;
      this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
      this.barDockControlLeft.Location = new System.Drawing.Point(0, 39);
      this.barDockControlLeft.Manager = this.elsterManager;
      this.barDockControlLeft.Size = new System.Drawing.Size(0, 58);
      // 
      // barDockControlRight
      // 
      this.barDockControlRight.CausesValidation = false;
      this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
      this.barDockControlRight.Location = new System.Drawing.Point(885, 39);
      this.barDockControlRight.Manager = this.elsterManager;
      this.barDockControlRight.Size = new System.Drawing.Size(0, 58);
      // 
      // dorrinexImageCollection
      // 
      this.dorrinexImageCollection.ImageSize = new System.Drawing.Size(24, 24);
      this.dorrinexImageCollection.ImageStream = null;
      this.dorrinexImageCollection.IsDpiAware = DevExpress.Utils.DefaultBoolean.True;
      this.dorrinexImageCollection.ListKey = "Images24";
      // 
      // eEinspruchBaseControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.barDockControlLeft);
      this.Controls.Add(this.barDockControlRight);
      this.Controls.Add(this.barDockControlBottom);
      this.Controls.Add(this.barDockControlTop);
      this.Name = "eEinspruchBaseControl";
      this.Size = new System.Drawing.Size(885, 97);
      ((System.ComponentModel.ISupportInitialize)(this.elsterManager)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dorrinexImageCollection)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private DevExpress.XtraBars.Bar bar1;
    private DevExpress.XtraBars.BarDockControl barDockControlTop;
    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
    private DevExpress.XtraBars.BarDockControl barDockControlRight;
    private Dorrinex.Resources.ImageCollections.ResourceImageCollection dorrinexImageCollection;
    protected DevExpress.XtraBars.BarManager elsterManager;
    private DevExpress.XtraBars.BarSubItem barSubItem1;
    protected DevExpress.XtraBars.BarButtonItem barButtonItemAnschreiben;
    protected DevExpress.XtraBars.BarButtonItem barButtonItemVerify;
    protected DevExpress.XtraBars.BarButtonItem barButtonItemSend;
    protected DevExpress.XtraBars.BarButtonItem barButtonItemPrintPreview;
    protected DevExpress.XtraBars.BarButtonItem barButtonItemStore;
    private DevExpress.XtraBars.BarButtonItem barButtonItemStoreClose;
    private DevExpress.XtraBars.BarButtonItem barButtonElsterView;
  }
}
