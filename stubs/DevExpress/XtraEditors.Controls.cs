// Stand-in for DevExpress.XtraEditors.Controls and DevExpress.XtraEditors.Mask (DevExpress WinForms
// suite, not served by any registry): editor buttons, item lists, event types and the enums that
// the designers set. Masks are looks only.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Ellipsis, Combo, SpinUp, SpinDown }

    public enum CheckStyles { Standard, Radio }

    public enum EditValueChangedFiringMode { Default, Buffered }

    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
    }

    public class EditorButtonCollection : List<EditorButton>
    {
    }

    public class ComboBoxItemCollection : List<object>
    {
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button)
        {
            Button = button;
        }

        public EditorButton Button { get; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class SpinEventArgs : EventArgs
    {
        public SpinEventArgs(bool isSpinUp)
        {
            IsSpinUp = isSpinUp;
        }

        public bool IsSpinUp { get; }

        public bool Handled { get; set; }
    }

    public delegate void SpinEventHandler(object sender, SpinEventArgs e);
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, Simple, Regular, RegEx, Numeric, DateTime, DateTimeAdvancingCaret }

    public enum AutoCompleteType { Default, None, Strong, Optimistic }

    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = "";
        public bool UseMaskAsDisplayFormat { get; set; }
        public AutoCompleteType AutoComplete { get; set; }
        public bool SaveLiteral { get; set; } = true;
    }
}
