// Stand-in for DevExpress.XtraBars (DevExpress WinForms suite, not served by any registry): the
// toolbars of the appeal screens (004). A bar docked at the top becomes a ToolStrip in the
// manager's top dock control once the manager is initialised: a button item is a button, a sub
// item a drop-down of its links. Enabled and Visibility of an item act on what was built from it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }

    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }

    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }

    public enum BarLinkUserDefines { None, Caption, PaintStyle }

    public class BarItemImageOptions
    {
        private readonly BarItem _item;

        internal BarItemImageOptions(BarItem item)
        {
            _item = item;
        }

        public int ImageIndex
        {
            get { return _item.ImageIndex; }
            set { _item.ImageIndex = value; }
        }
    }

    /// <summary>A link of a bar or sub item to an item, as the designer stores it.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        /// <summary>
        /// This stub ignores userDefine and paintStyle, so the link takes the item's own caption
        /// and paint style. In DevExpress these arguments give the link a caption or paint style of
        /// its own.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle) : this(item, false) { }

        public BarItem Item { get; private set; }
        public bool BeginGroup { get; private set; }
    }

    public class LinksInfo : List<LinkPersistInfo>
    {
        private readonly Action<LinkPersistInfo> _added;

        internal LinksInfo(Action<LinkPersistInfo> added)
        {
            _added = added;
        }

        public new void AddRange(IEnumerable<LinkPersistInfo> links)
        {
            foreach (var link in links)
            {
                Add(link);
                _added?.Invoke(link);
            }
        }
    }

    public class BarOptions
    {
        public bool DrawDragBorder { get; set; }
        public bool UseWholeRow { get; set; }
    }

    public class Bar
    {
        public Bar()
        {
            LinksPersistInfo = new LinksInfo(null);
        }

        public string BarName { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public BarOptions OptionsBar { get; } = new BarOptions();
        public LinksInfo LinksPersistInfo { get; private set; }
    }

    public class BarDockControl : Panel
    {
        public BarManager Manager { get; set; }
    }

    public partial class BarManager
    {
        public bool AllowCustomization { get; set; }
        public bool AllowMoveBarOnToolbar { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public object LargeImages { get; set; }
        public List<Bar> Bars { get; } = new List<Bar>();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public List<BarItem> Items { get; } = new List<BarItem>();

        /// <summary>Builds the toolbar of each bar docked at the top.</summary>
        private void BuildBars()
        {
            var top = DockControls.FirstOrDefault(d => d.Dock == DockStyle.Top);
            foreach (var item in Items.Where(i => i.Manager == null)) item.Manager = this;
            if (top == null) return;
            // Only bars docked at the top get a toolbar here. DevExpress also shows bars that are
            // docked left, right, at the bottom or floating.
            foreach (var bar in Bars.Where(b => b.DockStyle == BarDockStyle.Top))
            {
                var strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, Text = bar.Text };
                foreach (var info in bar.LinksPersistInfo)
                {
                    if (info.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                    strip.Items.Add(info.Item.CreateToolItem(new BarItemLink(info.Item)));
                }
                top.Controls.Add(strip);
            }
        }
    }

    public abstract partial class BarItem
    {
        private readonly List<ToolStripItem> _built = new List<ToolStripItem>();
        private bool _enabled = true;
        private BarItemVisibility _visibility;

        protected BarItem() : this(null, null) { }

        public int Id { get; set; }
        public string Name { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarItemImageOptions ImageOptions { get { return new BarItemImageOptions(this); } }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; Update(); }
        }

        public BarItemVisibility Visibility
        {
            get { return _visibility; }
            set { _visibility = value; Update(); }
        }

        private void Update()
        {
            foreach (var built in _built)
            {
                built.Enabled = _enabled;
                // Every visibility except Never shows the entry here, including OnlyInCustomizing.
                // DevExpress hides OnlyInCustomizing items outside customization mode.
                built.Visible = _visibility != BarItemVisibility.Never;
            }
        }

        /// <summary>The toolbar entry of this item; a click raises ItemClick while it is enabled.</summary>
        internal virtual ToolStripItem CreateToolItem(BarItemLink link)
        {
            var button = new ToolStripButton(Caption) { Tag = link, ToolTipText = SuperTip?.ToString() };
            button.Click += (s, e) => { if (Enabled) OnClick(link); };
            return Register(button);
        }

        internal ToolStripItem Register(ToolStripItem built)
        {
            _built.Add(built);
            built.Enabled = _enabled;
            built.Visible = _visibility != BarItemVisibility.Never;
            return built;
        }
    }

    public partial class BarButtonItem
    {
        public BarButtonItem() : this(null, null) { }
    }

    public partial class BarSubItem
    {
        public BarSubItem() : this(null, null)
        {
            LinksPersistInfo = new LinksInfo(l => _links.AddItem(l.Item).BeginGroup = l.BeginGroup);
        }

        public LinksInfo LinksPersistInfo { get; private set; }

        internal override ToolStripItem CreateToolItem(BarItemLink link)
        {
            var button = new ToolStripDropDownButton(Caption) { Tag = link };
            foreach (var l in _links.ItemLinks)
            {
                if (l.BeginGroup && button.DropDownItems.Count > 0) button.DropDownItems.Add(new ToolStripSeparator());
                // A sub item placed inside a sub item becomes a plain menu entry here, without its
                // own links. In DevExpress it opens a nested menu.
                button.DropDownItems.Add(l.Item.CreateToolItemInMenu(l));
            }
            return Register(button);
        }
    }

    public abstract partial class BarItem
    {
        internal ToolStripItem CreateToolItemInMenu(BarItemLink link)
        {
            var item = new ToolStripMenuItem(Caption) { Tag = link };
            item.Click += (s, e) => { if (Enabled) OnClick(link); };
            return Register(item);
        }
    }

    /// <summary>The list of the manager's toolbars (for showing and hiding them); no entries here.</summary>
    public class BarToolbarsListItem : BarItem
    {
    }
}
