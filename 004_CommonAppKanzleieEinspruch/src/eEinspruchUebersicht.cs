/*
 * Hosts the objection overview list as a navigable view: the constructor fills the control with an
 * eEinspOverviewBaseControl and publishes the view title to the application. Navigation calls set
 * the selection and optionally a fixed client and then reload the list. Between BuildUp and
 * TearDown the view listens to application events, closing itself when the active client changes
 * and refreshing one row when an electronic entry changes.
 */
using System;
using System.Windows.Forms;
using Dorrinex.Framework.Base;

namespace Common.App.Kanzlei.eEinspruch
{
    public partial class eEinspruchUebersicht : UserControl, ISupportControlNotification, IHaufeOnlineController
    {
        private eEinspOverviewBaseControl _control;
        /// <summary>
        /// Serves both as the navigation address of this view and as the link closed when the
        /// client changes.
        /// </summary>
        private const string RootUri = "dorrinex-net://Common/App/Kanzlei/eEinspruch";

        // HOC
        public bool EnableHaufeOnlineControl
        {
            get { return true; }
        }

        /// <summary>
        /// Forwarded from the inner control, which must already exist, so it is valid only after
        /// the constructor.
        /// </summary>
        public object BarManager { get { return _control.BarManager; } }

        [Navigation(PreferredView=ViewNames.List, Uri = RootUri)]
        public eEinspruchUebersicht()
        {
            InitializeComponent();
            _control = new eEinspOverviewBaseControl();
            Controls.Add(_control);
            _control.Dock = DockStyle.Fill;
            _control.Parent = this;
            ApplicationFactory.Application.OnRaiseTextChanged(this, new ChangeEventArgs<string>(RootUri + "", "name://Dorrinex.Framework.Base/controltitle", "Übersicht eEinspruch"));
        }

        [Navigation(Uri = "dorrinex-net://Common/App/Kanzlei/eEinspruch#SetSelection")]
        public void SetEinspruchDataSet(string selektion, string docuware, string currentKanzleiId)
        {
            _control.SetSelektion(selektion, docuware, currentKanzleiId);
            _control.RefreshData();
        }
        [Navigation(Uri = "dorrinex-net://Common/App/Kanzlei/eEinspruch#SetSelection2")]
        public void SetEinspruchDataSet(string selektion, string docuware, string currentKanzleiId, string fixmandant)
        {
            // A fixed client number that is missing or not numeric becomes 0 before it reaches the
            // inner control.
            _control.SetSelektion(selektion, docuware, currentKanzleiId);
            int fixMandant;
            if (!Int32.TryParse(fixmandant, out fixMandant))
            {
                fixMandant = 0;
            }
            _control.FixedMandant = fixMandant;
            _control.RefreshData();
        }

        /// <summary>
        /// Must be paired with TearDown, since the application keeps these handlers, and with them
        /// this view, alive until they are removed.
        /// </summary>
        public void BuildUp()
        {
            ApplicationFactory.Application.NumberChanged += new EventHandler<ChangeEventArgs<int>>(Application_NumberChanged);
            ApplicationFactory.Application.TextChanged += new EventHandler<ChangeEventArgs<string>>(Application_EintragChanged);
        }

        public bool CanClose(SaveMode parentSaveMode)
        {
            return true;
        }

        public void TearDown()
        {
            // Removing a newly created delegate works because delegates compare equal when target
            // and method match.
            ApplicationFactory.Application.NumberChanged -= new EventHandler<ChangeEventArgs<int>>(Application_NumberChanged);
            ApplicationFactory.Application.TextChanged -= new EventHandler<ChangeEventArgs<string>>(Application_EintragChanged);
            _control.TearDown();
        }

        private void Application_NumberChanged(object sender, ChangeEventArgs<int> e)
        {
            if (e.Topic == "name://Dorrinex.Framework.Base/client")
            {
                ApplicationFactory.Application.CloseLink(RootUri);
            }
        }

        private void Application_EintragChanged(object sender, ChangeEventArgs<string> e)
        {
            if (e.Topic == "name://Dorrinex.Framework.Base/ElektronischerEintrag")
            {
                // The changed value is expected to be a numeric entry id; Convert.ToInt32 throws
                // on any other text.
                _control.RefreshRow(Convert.ToInt32(e.ChangedValue));
            }
        }
    }
}
