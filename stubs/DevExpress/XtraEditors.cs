// Stand-in for DevExpress.XtraEditors (DevExpress WinForms suite, not served by any registry): the
// form, buttons, labels, panels and value editors that the designers place. Each derives from the
// nearest Windows Forms control. Values flow: EditValue/Text/Checked, IsModified, ErrorText,
// DoValidate raising Validating/Validated, EditValueChanged/CheckedChanged when a value changes.
// An ErrorText is shown as an error icon beside the editor, with the text as its tooltip.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public partial class XtraForm : Form
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    public partial class SimpleButtonImageOptions
    {
        public ImageLocation Location { get; set; }
    }

    public partial class SimpleButton : Button
    {
        public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    public partial class LabelControl : Label
    {
        private LabelAutoSizeMode autoSizeMode;

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>
        /// Vertical: the height follows the text wrapped at the label's width, at most MaximumSize.Height;
        /// the text is drawn without Mono's line limit, as Mono's lines are a pixel taller than the designer's.
        /// </summary>
        public LabelAutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set { autoSizeMode = value; FitHeight(); }
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); FitHeight(); }

        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); FitHeight(); }

        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); FitHeight(); }

        private void FitHeight()
        {
            // Only Vertical is handled. With Horizontal, DevExpress fits the label's width to its
            // text, and this stub does not.
            if (autoSizeMode == LabelAutoSizeMode.Vertical)
            {
                var height = TextRenderer.MeasureText(Text, Font, new Size(Width, 0), TextFormatFlags.WordBreak).Height;
                Height = MaximumSize.Height > 0 ? Math.Min(height, MaximumSize.Height) : height;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (autoSizeMode != LabelAutoSizeMode.Vertical)
            {
                base.OnPaint(e);
                return;
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak);
        }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public PanelControl()
        {
            BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class PictureEdit : PictureBox
    {
        public PictureEdit()
        {
            Properties = new RepositoryItemPictureEdit(this);
            SizeMode = PictureBoxSizeMode.CenterImage;
        }

        public RepositoryItemPictureEdit Properties { get; }
    }

    public class MarqueeProgressBarControl : ProgressBar
    {
        public MarqueeProgressBarControl()
        {
            Properties = new RepositoryItemMarqueeProgressBar(this);
            Style = ProgressBarStyle.Marquee;
        }

        public RepositoryItemMarqueeProgressBar Properties { get; }
        public object EditValue { get; set; }
    }

    /// <summary>
    /// A check box; with Properties.CheckStyle Radio and a RadioGroupIndex it acts as a radio button
    /// of its group (checking it unchecks the others, a click does not uncheck it).
    /// </summary>
    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Properties = new RepositoryItemCheckEdit(this);
            AutoCheck = false;
        }

        public RepositoryItemCheckEdit Properties { get; }

        public object EditValue
        {
            get { return Checked; }
            // Any value other than true unchecks the box here. DevExpress maps EditValue through
            // Properties.ValueChecked and ValueUnchecked.
            set { Checked = value is bool b && b; }
        }

        protected override void OnClick(EventArgs e)
        {
            Checked = Properties.CheckStyle == CheckStyles.Radio || !Checked;
            base.OnClick(e);
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (Checked && Properties.RadioGroupIndex >= 0 && Parent != null)
            {
                foreach (Control control in Parent.Controls)
                {
                    if (control != this && control is CheckEdit other && other.Properties.RadioGroupIndex == Properties.RadioGroupIndex)
                    {
                        other.Checked = false;
                    }
                }
            }
            base.OnCheckedChanged(e);
        }
    }

    /// <summary>
    /// Text editor: EditValue is the text. Subclasses keep another value type in EditValue and show it
    /// as text; what is typed is taken over when the editor is left or validated.
    /// </summary>
    public class TextEdit : TextBox
    {
        private object _editValue;
        private int _updating;
        private string _errorText = "";
        private ErrorProvider _fehleranzeige;

        public TextEdit()
        {
            Properties = CreateProperties();
        }

        protected virtual RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemTextEdit(this);
        }

        public RepositoryItemTextEdit Properties { get; }

        public event EventHandler EditValueChanged;

        /// <summary>Set when the user changes the text; cleared after a passed validation.</summary>
        public bool IsModified { get; set; }

        /// <summary>
        /// Error shown for the editor (an error icon beside it, the text as its tooltip); cleared
        /// when its value changes.
        /// </summary>
        public string ErrorText
        {
            get { return _errorText; }
            set
            {
                _errorText = value ?? "";
                if (_fehleranzeige == null && _errorText.Length == 0) return;
                if (_fehleranzeige == null) _fehleranzeige = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
                _fehleranzeige.SetError(this, _errorText);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _fehleranzeige?.Dispose();
            base.Dispose(disposing);
        }

        public object EditValue
        {
            get { return _editValue; }
            set { SetEditValue(value, true); }
        }

        public override string Text
        {
            get { return base.Text; }
            set { SetEditValue(ParseText(value ?? ""), true); }
        }

        /// <summary>True for editors whose typed text becomes the value at once.</summary>
        protected virtual bool TakesTextWhileTyping => true;

        protected virtual string FormatValue(object value)
        {
            return value == null ? "" : Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        protected virtual object ParseText(string text)
        {
            return text;
        }

        private void SetEditValue(object value, bool showText)
        {
            var changed = !Equals(_editValue, value);
            _editValue = value;
            if (showText)
            {
                _updating++;
                try
                {
                    base.Text = FormatValue(value);
                }
                finally
                {
                    _updating--;
                }
            }
            if (changed)
            {
                ErrorText = "";
                OnEditValueChanged(EventArgs.Empty);
            }
        }

        protected virtual void OnEditValueChanged(EventArgs e)
        {
            EditValueChanged?.Invoke(this, e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (_updating == 0)
            {
                IsModified = true;
                if (TakesTextWhileTyping) SetEditValue(ParseText(base.Text), false);
            }
            base.OnTextChanged(e);
        }

        /// <summary>Takes over the typed text as the value and shows the value in its format.</summary>
        protected void TakeText()
        {
            if (!TakesTextWhileTyping) SetEditValue(ParseText(base.Text), true);
        }

        protected override void OnLeave(EventArgs e)
        {
            TakeText();
            base.OnLeave(e);
        }

        /// <summary>Validating and Validated reach the handlers only while the editor is modified.</summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            TakeText();
            if (IsModified) base.OnValidating(e);
        }

        protected override void OnValidated(EventArgs e)
        {
            if (!IsModified) return;
            base.OnValidated(e);
            IsModified = false;
        }

        /// <summary>
        /// Validates a modified editor: raises Validating and, unless cancelled, Validated.
        /// </summary>
        public bool DoValidate()
        {
            if (!IsModified) return string.IsNullOrEmpty(ErrorText);
            var e = new CancelEventArgs();
            OnValidating(e);
            if (e.Cancel) return false;
            OnValidated(EventArgs.Empty);
            return string.IsNullOrEmpty(ErrorText);
        }

        public event SpinEventHandler Spin;

        /// <summary>Up/Down keys and the mouse wheel spin the value of spin editors.</summary>
        protected virtual void DoSpin(bool up)
        {
        }

        private void RaiseSpin(bool up)
        {
            var e = new SpinEventArgs(up);
            Spin?.Invoke(this, e);
            if (!e.Handled) DoSpin(up);
        }

        protected virtual bool Spins => false;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (Spins && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down))
            {
                TakeText();
                RaiseSpin(e.KeyCode == Keys.Up);
                IsModified = true;
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (Spins && e.Delta != 0)
            {
                TakeText();
                RaiseSpin(e.Delta > 0);
                IsModified = true;
            }
            base.OnMouseWheel(e);
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Multiline = true;
            AcceptsReturn = true;
            ScrollBars = ScrollBars.Vertical;
        }
    }

    /// <summary>Text editor with the buttons of Properties.Buttons at its right edge.</summary>
    public class ButtonEdit : TextEdit
    {
        protected override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemButtonEdit(this);
        }

        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        public event ButtonPressedEventHandler ButtonClick;

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Spin editors get no buttons in this stub, so the Up/Down keys and the mouse wheel
            // are their only way to spin. DevExpress draws spin buttons on them.
            if (Spins) return;
            // The buttons are built once, when the control is created. A button added to
            // Properties.Buttons later, or a Kind changed later, does not show. Every kind other
            // than Combo gets the same "…" face. DevExpress updates the editor when the collection
            // changes and draws a glyph for each kind.
            foreach (var editorButton in Properties.Buttons)
            {
                var pressed = editorButton;
                var button = new Button
                {
                    Dock = DockStyle.Right,
                    Width = 18,
                    Text = editorButton.Kind == ButtonPredefines.Combo ? "▾" : "…",
                    Cursor = Cursors.Default,
                    TabStop = false
                };
                button.Click += (s, e) => OnButtonClick(new ButtonPressedEventArgs(pressed));
                Controls.Add(button);
            }
        }

        protected virtual void OnButtonClick(ButtonPressedEventArgs e)
        {
            ButtonClick?.Invoke(this, e);
        }
    }

    /// <summary>Chooses one of Properties.Items; its button lists them.</summary>
    public class ComboBoxEdit : ButtonEdit
    {
        private int _selectedIndex = -1;

        protected override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemComboBox(this);
        }

        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;

        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get { return Properties.Items.IndexOf(EditValue); }
            set { EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null; }
        }

        public object SelectedItem
        {
            get { return SelectedIndex >= 0 ? EditValue : null; }
            set { EditValue = value; }
        }

        protected override void OnEditValueChanged(EventArgs e)
        {
            var index = SelectedIndex;
            if (index != _selectedIndex)
            {
                _selectedIndex = index;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
            base.OnEditValueChanged(e);
        }

        protected override void OnButtonClick(ButtonPressedEventArgs e)
        {
            var menu = new ContextMenuStrip();
            foreach (var item in Properties.Items)
            {
                var chosen = item;
                menu.Items.Add(Convert.ToString(item)).Click += (s, a) =>
                {
                    EditValue = chosen;
                    IsModified = true;
                };
            }
            menu.Show(this, new Point(0, Height));
            base.OnButtonClick(e);
        }
    }

    /// <summary>Decimal value (Value); Up/Down and the wheel spin it by one.</summary>
    public class SpinEdit : ButtonEdit
    {
        protected override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemSpinEdit(this);
        }

        public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;

        public decimal Value
        {
            get { return EditValue == null ? 0m : Convert.ToDecimal(EditValue, CultureInfo.CurrentCulture); }
            set { EditValue = value; }
        }

        protected override bool TakesTextWhileTyping => false;
        protected override bool Spins => true;

        protected override object ParseText(string text)
        {
            decimal value;
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value) ? value : EditValue;
        }

        protected override void DoSpin(bool up)
        {
            // The step is always one here, with no lower or upper limit. DevExpress spins by
            // Properties.Increment and keeps the value within MinValue and MaxValue.
            Value += up ? 1 : -1;
        }
    }

    /// <summary>Time of day (Time) shown as HH:mm; spinning moves the hours or, with the caret in them, the minutes.</summary>
    public class TimeEdit : ButtonEdit
    {
        protected override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemTimeEdit(this);
        }

        public new RepositoryItemTimeEdit Properties => (RepositoryItemTimeEdit)base.Properties;

        public DateTime Time
        {
            get { return EditValue is DateTime time ? time : DateTime.MinValue; }
            set { EditValue = value; }
        }

        protected override bool TakesTextWhileTyping => false;
        protected override bool Spins => true;

        protected override string FormatValue(object value)
        {
            return value is DateTime time ? time.ToString("HH:mm", CultureInfo.CurrentCulture) : "";
        }

        protected override object ParseText(string text)
        {
            DateTime parsed;
            if (DateTime.TryParseExact(text.Trim(), new[] { "HH:mm", "H:mm", "HH:m", "H:m", "HH", "H" }, CultureInfo.CurrentCulture, DateTimeStyles.None, out parsed))
            {
                return Time.Date + parsed.TimeOfDay;
            }
            return EditValue;
        }

        protected override void DoSpin(bool up)
        {
            Time = SelectionStart >= 3 ? Time.AddMinutes(up ? 1 : -1) : Time.AddHours(up ? 1 : -1);
        }
    }

    /// <summary>Date (DateTime) in the culture's short format; its button opens a calendar.</summary>
    public class DateEdit : ButtonEdit
    {
        protected override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemDateEdit(this);
        }

        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;

        public DateTime DateTime
        {
            get { return EditValue is DateTime date ? date : DateTime.MinValue; }
            set { EditValue = value; }
        }

        protected override bool TakesTextWhileTyping => false;

        protected override string FormatValue(object value)
        {
            return value is DateTime date ? date.ToString("d", CultureInfo.CurrentCulture) : "";
        }

        protected override object ParseText(string text)
        {
            DateTime parsed;
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out parsed))
            {
                return parsed.Date + DateTime.TimeOfDay;
            }
            return string.IsNullOrWhiteSpace(text) ? null : EditValue;
        }

        protected override void OnButtonClick(ButtonPressedEventArgs e)
        {
            var calendar = new MonthCalendar { MaxSelectionCount = 1 };
            if (DateTime != DateTime.MinValue) calendar.SetDate(DateTime);
            var drop = new ToolStripDropDown();
            drop.Items.Add(new ToolStripControlHost(calendar));
            calendar.DateSelected += (s, a) =>
            {
                DateTime = a.Start.Date + DateTime.TimeOfDay;
                IsModified = true;
                drop.Close();
            };
            drop.Show(this, new Point(0, Height));
            base.OnButtonClick(e);
        }
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    /// <summary>Only imported by the proxy form; the editors keep their errors in ErrorText.</summary>
    public class DXErrorProvider : Component
    {
    }
}
