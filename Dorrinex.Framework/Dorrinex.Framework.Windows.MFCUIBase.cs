// The maker's framework (Dorrinex.Framework.Windows.MFCUIBase): the help provider of the screens.
// The PDF help itself is not in the tree; F1 on a control asks the help system for the topic
// DefaultHelpString in the file HelpNamespaceXml.
using System.Windows.Forms;

namespace Dorrinex.Framework.Windows.MFCUIBase
{
    public class PDFHelpProvider : HelpProvider
    {
        public string DefaultHelpString { get; set; }

        public string HelpNamespaceXml
        {
            get { return HelpNamespace; }
            set { HelpNamespace = value; }
        }

        public override string GetHelpKeyword(Control ctl)
        {
            return base.GetHelpKeyword(ctl) ?? DefaultHelpString;
        }
    }
}
