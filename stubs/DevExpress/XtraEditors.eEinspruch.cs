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
}
