// Stand-in for DevExpress.XtraEditors.Repository (DevExpress WinForms suite, not served by any
// registry): the Properties objects of the editors. Members that change what an editor does (caption,
// password char, items, buttons, read-only text) act on the editor; the rest are looks only.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public enum CalendarView { Default, Classic, Vista, TouchUI }

    /// <summary>
    /// Properties of one editor (OwnerEdit), or, without an owner, settings and events for every
    /// editor that CreateEditor makes from it.
    /// </summary>
    public partial class RepositoryItem : Component, ISupportInitialize
    {
        public RepositoryItem() : this(null)
        {
        }

        public RepositoryItem(Control owner)
        {
            OwnerEdit = owner;
        }

        public Control OwnerEdit { get; }
        public object Tag { get; set; }
        public event KeyEventHandler KeyDown;

        public virtual Control CreateEditor()
        {
            var editor = new TextEdit();
            editor.KeyDown += (s, e) => KeyDown?.Invoke(s, e);
            return editor;
        }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool AutoHeight { get; set; } = true;
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
        public BorderStyles BorderStyle { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public partial class RepositoryItemTextEdit : RepositoryItem
    {
        public RepositoryItemTextEdit()
        {
        }

        public RepositoryItemTextEdit(Control owner) : base(owner)
        {
        }

        public MaskProperties Mask { get; } = new MaskProperties();

        public char PasswordChar
        {
            get { return (OwnerEdit as TextBox)?.PasswordChar ?? '\0'; }
            set { if (OwnerEdit is TextBox t) t.PasswordChar = value; }
        }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles _textEditStyle;

        public RepositoryItemButtonEdit(Control owner) : base(owner)
        {
        }

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        /// <summary>DisableTextEditor leaves the value to the buttons (and code): no typing.</summary>
        public TextEditStyles TextEditStyle
        {
            get { return _textEditStyle; }
            set
            {
                _textEditStyle = value;
                if (OwnerEdit is TextBox t) t.ReadOnly = value != TextEditStyles.Standard;
            }
        }
    }

    public partial class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox(Control owner) : base(owner)
        {
        }

        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemSpinEdit(Control owner) : base(owner)
        {
        }
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemTimeEdit(Control owner) : base(owner)
        {
        }
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemDateEdit(Control owner) : base(owner)
        {
            CalendarTimeProperties = new RepositoryItemTimeEdit(owner);
        }

        public RepositoryItemTimeEdit CalendarTimeProperties { get; }
        public CalendarView CalendarView { get; set; }
        public DefaultBoolean VistaDisplayMode { get; set; } = DefaultBoolean.Default;
    }

    public partial class RepositoryItemCheckEdit : RepositoryItem
    {
        public RepositoryItemCheckEdit(Control owner) : base(owner)
        {
        }

        private string _caption;

        /// <summary>The text beside the box.</summary>
        public string Caption
        {
            get { return OwnerEdit?.Text ?? _caption; }
            set { _caption = value; if (OwnerEdit != null) OwnerEdit.Text = value; }
        }

        public CheckStyles CheckStyle { get; set; }

        /// <summary>Check edits of one parent with the same index >= 0 act as one radio group.</summary>
        public int RadioGroupIndex { get; set; } = -1;
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public RepositoryItemPictureEdit(Control owner) : base(owner)
        {
        }
    }

    public class RepositoryItemMarqueeProgressBar : RepositoryItem
    {
        public RepositoryItemMarqueeProgressBar(Control owner) : base(owner)
        {
        }
    }
}
