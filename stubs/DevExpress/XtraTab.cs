// Stand-in for DevExpress.XtraTab (DevExpress WinForms suite, not served by any registry): a tab
// control whose page change can be refused in SelectedPageChanging, by a click and in code alike;
// a page with PageEnabled false can't be selected.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
        /// <summary>
        /// PageVisible is only stored here: a page set to false still shows its tab. DevExpress
        /// hides the page's header in that case.
        /// </summary>
        public bool PageVisible { get; set; } = true;

        private bool _pageEnabled = true;

        public bool PageEnabled
        {
            get { return _pageEnabled; }
            set
            {
                _pageEnabled = Enabled = value;
                Parent?.Invalidate();
            }
        }
    }

    public class TabPageChangingEventArgs : CancelEventArgs
    {
        public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }

    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
        {
            PrevPage = prevPage;
            Page = page;
        }

        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private XtraTabPage _current;
        private bool _settingPage;

        /// <summary>
        /// Appearance and LookAndFeel are created but nothing here reads them. Tabs are drawn with
        /// the control's Font and ForeColor only, while in DevExpress these objects set the tabs'
        /// look.
        /// </summary>
        public new AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public object Images { get; set; }

        public XtraTabControl()
        {
            DrawMode = TabDrawMode.OwnerDrawFixed;
        }

        public event TabPageChangingEventHandler SelectedPageChanging;
        public event TabPageChangedEventHandler SelectedPageChanged;

        public XtraTabPage SelectedTabPage
        {
            get { return _current ?? SelectedTab as XtraTabPage; }
            set
            {
                if (value == null || !TabPages.Contains(value) || value == _current || !value.PageEnabled) return;
                if (!AllowChange(value)) return;
                _settingPage = true;
                try
                {
                    SelectedTab = value;
                }
                finally
                {
                    _settingPage = false;
                }
                RaiseChanged();
            }
        }

        private bool AllowChange(XtraTabPage page)
        {
            if (_current == null || page == _current) return true;
            var e = new TabPageChangingEventArgs(_current, page);
            SelectedPageChanging?.Invoke(this, e);
            return !e.Cancel;
        }

        private void RaiseChanged()
        {
            var page = SelectedTab as XtraTabPage;
            if (page == null || page == _current) return;
            var prev = _current;
            _current = page;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prev, page));
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            if (!_settingPage && !e.Cancel && e.TabPage is XtraTabPage page)
            {
                e.Cancel = !page.PageEnabled || !AllowChange(page);
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!_settingPage) RaiseChanged();
        }

        /// <summary>The caption of a disabled page is grey.</summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            var page = TabPages[e.Index];
            TextRenderer.DrawText(e.Graphics, page.Text, Font, e.Bounds, (page as XtraTabPage)?.PageEnabled == false ? SystemColors.GrayText : ForeColor);
            base.OnDrawItem(e);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            RaiseChanged();
        }
    }
}
