// Stand-in for DevExpress.LookAndFeel (part of the DevExpress WinForms suite, which no registry
// serves): skin settings are plain properties without effect on the drawing.
namespace DevExpress.LookAndFeel {
    public class UserLookAndFeel {
        public UserLookAndFeel() { UseDefaultLookAndFeel = true; }
        public string SkinName { get; set; }
        public bool UseDefaultLookAndFeel { get; set; }
    }
}
