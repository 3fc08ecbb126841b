// Stand-in for DevExpress.XtraLayout (the DevExpress layout control, which no registry serves):
// only the layout item type that 009's drag manager names.
using System.ComponentModel;

namespace DevExpress.XtraLayout {
    public class LayoutControlItem : Component {
    }
}
