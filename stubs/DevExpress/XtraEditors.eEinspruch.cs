// Stand-in for DevExpress.XtraEditors (DevExpress WinForms suite, not served by any registry): the
// editor pieces that only the appeal screens (004) use: the validate/changing event arguments of
// in-place editors, the radio group, the user control base.
using System;
using System.ComponentModel;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>Value of an in-place editor about to be accepted; Valid = false keeps the editor open.</summary>
    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; }
    }

    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

}

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>View info of an in-place editor: the bounds it is drawn in.</summary>
    public class BaseEditViewInfo
    {
        public System.Drawing.Rectangle Bounds { get; set; }
    }
}

namespace DevExpress.Utils
{
    public partial class AppearanceOptions
    {
        public bool UseImage { get; set; }
        public bool UseImageIndex { get; set; }
        public bool UseImageList { get; set; }
    }

    public partial class AppearanceObject
    {
        public object ImageList { get; set; }
        public int ImageIndex { get; set; } = -1;
    }

    public partial class ImageCollection
    {
        public DefaultBoolean IsDpiAware { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem
    {
        public string Name { get; set; }

        /// <summary>An editor of a read-only item shows its value but does not change it.</summary>
        public bool ReadOnly { get; set; }
    }

    public partial class RepositoryItemComboBox
    {
        public int DropDownRows { get; set; } = 7;
    }

    public partial class RepositoryItemTextEdit
    {
        public bool ValidateOnEnterKey { get; set; }

        /// <summary>Raised by an editor made from this item before its value changes.</summary>
        public event ChangingEventHandler EditValueChanging;

        /// <summary>Asks EditValueChanging whether the value may change from oldValue to newValue.</summary>
        public bool RaiseEditValueChanging(object oldValue, object newValue)
        {
            var e = new ChangingEventArgs(oldValue, newValue);
            EditValueChanging?.Invoke(this, e);
            return !e.Cancel;
        }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public System.Windows.Forms.ScrollBars ScrollBars { get; set; }
        public bool WordWrap { get; set; } = true;
    }

    public partial class RepositoryItemCheckEdit
    {
        public RepositoryItemCheckEdit() : this(null)
        {
        }

        public bool AutoWidth { get; set; }
        public System.Drawing.Image PictureChecked { get; set; }
        public System.Drawing.Image PictureUnchecked { get; set; }

        /// <summary>Raised by an editor made from this item when its check changes.</summary>
        public event EventHandler CheckedChanged;

        public void RaiseCheckedChanged(object editor)
        {
            CheckedChanged?.Invoke(editor, EventArgs.Empty);
        }
    }

    /// <summary>Properties of a radio group: its items and whether the user may change it.</summary>
    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RepositoryItemRadioGroup(System.Windows.Forms.Control owner) : base(owner)
        {
            Items = new Controls.RadioGroupItemCollection(() => ((RadioGroup)owner).BuildButtons());
        }

        public Controls.RadioGroupItemCollection Items { get; private set; }
        public DevExpress.Utils.AppearanceObject AppearanceReadOnly { get; } = new DevExpress.Utils.AppearanceObject();

        /// <summary>RepositoryItem.ReadOnly; changing it rebuilds the buttons.</summary>
        public new bool ReadOnly
        {
            get { return base.ReadOnly; }
            set { base.ReadOnly = value; ((RadioGroup)OwnerEdit).BuildButtons(); }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; set; }
        public string Description { get; set; }
    }

    public class RadioGroupItemCollection : System.Collections.Generic.List<RadioGroupItem>
    {
        private readonly Action _changed;

        internal RadioGroupItemCollection(Action changed)
        {
            _changed = changed;
        }

        public new void AddRange(System.Collections.Generic.IEnumerable<RadioGroupItem> items)
        {
            base.AddRange(items);
            _changed();
        }
    }
}

namespace DevExpress.XtraEditors
{

    /// <summary>An editor's value about to change; Cancel keeps the old value.</summary>
    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; private set; }
        public object NewValue { get; set; }
    }

    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);


    public partial class XtraForm
    {
        private bool _closing;

        public DevExpress.Utils.AppearanceObject Appearance { get; } = new DevExpress.Utils.AppearanceObject();

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            bool closing = _closing;
            _closing = m.Msg == 0x0010; // WM_CLOSE
            try
            {
                base.WndProc(ref m);
            }
            finally
            {
                _closing = closing;
            }
        }

        /// <summary>
        /// Closing a dialog validates no field and closing another form the active control only,
        /// as Windows Forms does on Windows (Mono's close validates every child, so each field's
        /// check would run again).
        /// </summary>
        public override bool ValidateChildren()
        {
            return _closing ? Modal || Validate() : base.ValidateChildren();
        }
    }

    public partial class SimpleButtonImageOptions
    {
        public int ImageIndex { get; set; } = -1;
        public object ImageList { get; set; }
    }

    public partial class SimpleButton
    {
        public Controls.BorderStyles ButtonStyle { get; set; }
        public string ToolTip { get; set; }
    }

    public partial class LabelControl
    {
        public string ToolTip { get; set; }
    }

    /// <summary>The base of the screens' user controls.</summary>
    public class XtraUserControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// An auto-scaling parent scales the control's size too, as on Windows (Mono moves a nested
        /// container control only, though the control has scaled its contents itself).
        /// </summary>
        protected override void ScaleControl(System.Drawing.SizeF factor, System.Windows.Forms.BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified == System.Windows.Forms.BoundsSpecified.Location ? System.Windows.Forms.BoundsSpecified.All : specified);
        }
    }

    /// <summary>
    /// One radio button per item, side by side; EditValue is the value of the checked item and
    /// SelectedIndex its index. Changing either raises SelectedIndexChanged.
    /// </summary>
    public class RadioGroup : System.Windows.Forms.Control, ISupportInitialize
    {
        private int _selectedIndex = -1;

        public RadioGroup()
        {
            Properties = new Repository.RepositoryItemRadioGroup(this);
        }

        public Repository.RepositoryItemRadioGroup Properties { get; private set; }

        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex == value) return;
                _selectedIndex = value;
                var buttons = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OfType<System.Windows.Forms.RadioButton>(Controls));
                for (int i = 0; i < buttons.Count; i++) buttons[i].Checked = i == value;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public object EditValue
        {
            get { return _selectedIndex >= 0 && _selectedIndex < Properties.Items.Count ? Properties.Items[_selectedIndex].Value : null; }
            set { SelectedIndex = Properties.Items.FindIndex(i => Equals(i.Value, value)); }
        }

        internal void BuildButtons()
        {
            Controls.Clear();
            int width = Properties.Items.Count == 0 ? 0 : Width / Properties.Items.Count;
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                int index = i;
                var button = new System.Windows.Forms.RadioButton { Text = Properties.Items[i].Description, Left = i * width, Width = width, Checked = i == _selectedIndex, AutoCheck = !Properties.ReadOnly };
                button.Click += (s, e) => { if (!Properties.ReadOnly) SelectedIndex = index; };
                Controls.Add(button);
            }
        }

        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit() { BuildButtons(); }
    }
}
