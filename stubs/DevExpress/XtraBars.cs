// Stand-in for DevExpress.XtraBars (the DevExpress WinForms menus and toolbars, which no registry
// serves): a PopupMenu shows its items in a ContextMenuStrip; clicking an item toggles a
// check-style button and raises ItemClick.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars {
    public enum BarButtonStyle { Default, Check }

    public class ItemClickEventArgs : EventArgs {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; private set; }
        public BarItemLink Link { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public partial class BarManager : Component, ISupportInitialize {
        public BarManager() { }
        public BarManager(IContainer container) { container.Add(this); }
        internal readonly List<PopupMenu> Menus = new List<PopupMenu>();
        public Control Form { get; set; }
        public object Images { get; set; }
        public int MaxItemId { get; set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { BuildBars(); }

        /// <summary>Schließt die Menüs des Managers, so dass ihre Editoren im UI-Thread freigegeben werden.</summary>
        protected override void Dispose(bool disposing) {
            if(disposing) foreach(var menu in Menus) menu.HidePopup();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only an ImageList is read here; DevExpress also takes an ImageCollection as Images,
        /// which in this stub yields no image for any index.
        /// </summary>
        internal Image GetImage(int index) {
            var images = Images as ImageList;
            return images != null && index >= 0 && index < images.Images.Count ? images.Images[index] : null;
        }
    }

    public class BarItemLink {
        internal BarItemLink(BarItem item) { Item = item; }
        public BarItem Item { get; private set; }
        public bool BeginGroup { get; set; }
    }

    /// <summary>Liste von Verweisen auf Einträge, aus der ein Menü gebaut wird.</summary>
    public class BarLinksHolder : Component {
        private readonly List<BarItemLink> _links = new List<BarItemLink>();

        public IList<BarItemLink> ItemLinks { get { return _links; } }

        public BarItemLink AddItem(BarItem item) {
            var link = new BarItemLink(item);
            _links.Add(link);
            return link;
        }

        public void AddItems(BarItem[] items) { foreach(var item in items) AddItem(item); }

        public void ClearLinks() { _links.Clear(); }

        internal void FillMenu(ToolStripItemCollection target) {
            foreach(var link in _links) {
                if(link.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                target.Add(link.Item.CreateMenuItem(link));
            }
        }

        /// <summary>
        /// Gibt die Einträge samt Untermenüs frei. Monos ToolStrip lässt beim Freigeben die Einträge
        /// der Untermenüs (und jeden zweiten) übrig; deren Editoren gäbe sonst der Finalizer-Thread frei.
        /// </summary>
        internal static void DisposeItems(ToolStripItemCollection items) {
            foreach(var item in items.Cast<ToolStripItem>().ToList()) {
                var dropDownItem = item as ToolStripDropDownItem;
                if(dropDownItem != null && dropDownItem.HasDropDownItems) DisposeItems(dropDownItem.DropDownItems);
                item.Dispose();
            }
        }

        internal static void KeepOpen(ToolStripDropDown dropDown) {
            dropDown.ItemClicked += (s, e) => dropDown.Tag = e.ClickedItem.Tag;
            dropDown.Closing += (s, e) => {
                var link = dropDown.Tag as BarItemLink;
                dropDown.Tag = null;
                var button = link == null ? null : link.Item as BarButtonItem;
                if(e.CloseReason == ToolStripDropDownCloseReason.ItemClicked && link != null && (button == null || !button.CloseSubMenuOnClick)) e.Cancel = true;
            };
        }
    }

    public abstract partial class BarItem : Component {
        protected BarItem(BarManager manager, string caption) {
            Manager = manager;
            Caption = caption;
            ImageIndex = -1;
        }

        public BarManager Manager { get; internal set; }
        public string Caption { get; set; }
        public object Tag { get; set; }
        public int ImageIndex { get; set; }
        public event ItemClickEventHandler ItemClick;

        /// <summary>Klick auf den Eintrag, wie mit der Maus.</summary>
        public virtual void PerformClick() { OnClick(null); }

        protected void OnClick(BarItemLink link) {
            if(ItemClick != null) ItemClick(this, new ItemClickEventArgs(this, link));
        }

        internal virtual ToolStripItem CreateMenuItem(BarItemLink link) {
            var menuItem = new ToolStripMenuItem(Caption, Manager == null ? null : Manager.GetImage(ImageIndex)) { Tag = link };
            menuItem.Click += (s, e) => { OnClick(link); };
            return menuItem;
        }
    }

    public partial class BarButtonItem : BarItem {
        public BarButtonItem(BarManager manager, string caption) : base(manager, caption) { CloseSubMenuOnClick = true; }

        public BarButtonStyle ButtonStyle { get; set; }
        public bool Down { get; set; }
        public bool CloseSubMenuOnClick { get; set; }

        /// <summary>Ein Knopf mit ButtonStyle Check wechselt vor ItemClick seinen Zustand.</summary>
        public override void PerformClick() {
            if(ButtonStyle == BarButtonStyle.Check) Down = !Down;
            OnClick(null);
        }

        internal override ToolStripItem CreateMenuItem(BarItemLink link) {
            var menuItem = new ToolStripMenuItem(Caption, Manager == null ? null : Manager.GetImage(ImageIndex)) { Tag = link, Checked = Down };
            menuItem.Click += (s, e) => {
                if(ButtonStyle == BarButtonStyle.Check) Down = !Down;
                OnClick(link);
                menuItem.Checked = Down;
            };
            return menuItem;
        }
    }

    public partial class BarSubItem : BarItem {
        private readonly BarLinksHolder _links = new BarLinksHolder();

        public BarSubItem(BarManager manager, string caption) : base(manager, caption) { }

        public IList<BarItemLink> ItemLinks { get { return _links.ItemLinks; } }
        public BarItemLink AddItem(BarItem item) { return _links.AddItem(item); }
        public void AddItems(BarItem[] items) { _links.AddItems(items); }

        internal override ToolStripItem CreateMenuItem(BarItemLink link) {
            var menuItem = new ToolStripMenuItem(Caption) { Tag = link };
            _links.FillMenu(menuItem.DropDownItems);
            BarLinksHolder.KeepOpen(menuItem.DropDown);
            return menuItem;
        }
    }

    /// <summary>Ein Eintrag mit einem Editor, der aus Edit erzeugt wird.</summary>
    public class BarEditItem : BarItem {
        public BarEditItem(BarManager manager) : base(manager, string.Empty) { Width = 100; }

        public RepositoryItem Edit { get; set; }
        public int Width { get; set; }

        internal override ToolStripItem CreateMenuItem(BarItemLink link) {
            var label = new Label { Text = Caption, Left = 4, Top = 3, AutoSize = true };
            var panel = new Panel { Height = 22 };
            var editor = Edit.CreateEditor();
            // Der Editor steht neben der Beschriftung, die mit der Schrift des Menüs wächst.
            EventHandler place = (s, e) => { editor.SetBounds(Math.Max(90, label.Right + 4), 0, Width, 20); panel.Width = editor.Right; };
            label.SizeChanged += place;
            place(null, EventArgs.Empty);
            panel.Controls.Add(label);
            panel.Controls.Add(editor);
            return new ToolStripControlHost(panel) { Tag = link };
        }
    }

    public class PopupMenu : BarLinksHolder {
        private ContextMenuStrip _strip;

        public PopupMenu(BarManager manager) {
            Manager = manager;
            if(manager != null) manager.Menus.Add(this);
        }

        public BarManager Manager { get; private set; }

        public void ShowPopup(Point screenPoint) {
            HidePopup();
            _strip = new ContextMenuStrip();
            FillMenu(_strip.Items);
            KeepOpen(_strip);
            _strip.Show(screenPoint);
        }

        public void HidePopup() {
            if(_strip == null) return;
            _strip.Close();
            DisposeItems(_strip.Items);
            _strip.Dispose();
            _strip = null;
        }
    }
}
