// Stand-in for DevExpress.XtraEditors (part of the DevExpress WinForms suite, which no registry
// serves): the text editor that the grid's bar menus host.
using System.Windows.Forms;

namespace DevExpress.XtraEditors {
    public class TextEdit : TextBox { }
}

namespace DevExpress.XtraEditors.Repository {
    /// <summary>Einstellungen und Ereignisse, die für jeden daraus erzeugten Editor gelten.</summary>
    public class RepositoryItem : System.ComponentModel.Component {
        public object Tag { get; set; }
        public event KeyEventHandler KeyDown;

        public virtual Control CreateEditor() {
            var editor = new TextEdit();
            editor.KeyDown += (s, e) => { if(KeyDown != null) KeyDown(s, e); };
            return editor;
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem { }
}
