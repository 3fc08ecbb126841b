/*
 * Runs a modal editor for one electronic objection (Einspruch) that is split across several child
 * panels, each implementing IeEinspruchControl, while eEinspruchBO loads, copies, saves and checks
 * the record. The StartDialog entry points each load or create the record, set the title, enable
 * the panels for the record's status, show the form modally and return 1 if the user confirmed or
 * the business object reports a write, else 0. Collecting data, change detection, enabling and
 * refreshing all loop over the form's direct child controls, so a panel takes part only if it sits
 * directly on the form. Closing asks whether to save, waits briefly for a running background
 * check, then disposes the record.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RConnect.Definitions;
using RConnect.Definitions.Kanzlei;
using DevExpress.XtraEditors;
using Dorrinex.Resources.ImageCollections;
using Dorrinex.Framework.Base;
using Dorrinex.Framework.Windows.MFCUIBase;

namespace Common.App.Kanzlei.eEinspruch
{
    public partial class eEinspruchDlg : DevExpress.XtraEditors.XtraForm
    {
        // private class Fields
        private eEinspruchBO _bo;
        /// <summary>
        /// Set by each StartDialog variant and applied to the note panel in EnableItems.
        /// </summary>
        private bool _bWithDocuware;
        /// <summary>
        /// Held only for callers; nothing in this form reads it.
        /// </summary>
        private int _fixedMandantNr;

        /// <summary>
        /// Routes through the business object; while _bo is null the getter yields null and the
        /// setter does nothing.
        /// </summary>
        public IeEinspruch Einspruch
        {
            get { return this._bo != null ? this._bo.Einspruch : null; }
            set 
            {
                if (this._bo != null)
                {
                    this._bo.Einspruch = value; 
                }
            }
        }

        public int FixedMandantNr
        {
            get { return this._fixedMandantNr; }
            set { this._fixedMandantNr = value; }
        }

        internal eEinspruchBO Bo
        {
            get { return this._bo; }
        }

        // ctor
        public eEinspruchDlg()
        {
            _bWithDocuware = false;
            // The business object is created before InitializeComponent so that the Einspruch
            // setter below already has somewhere to write.
            _bo = new eEinspruchBO(this);
            this.InitializeComponent();
            this.Einspruch = null;
            this._fixedMandantNr = 0;
            // Runs after InitializeComponent because the panels exist only then; each top-level
            // panel gets a back reference used for DeclareEvent, CreateStopLabel and similar
            // calls.
            foreach (Control ctrl in this.Controls)
            {
                if (ctrl is IeEinspruchControl)
                {
                    (ctrl as IeEinspruchControl).ParentDlg = this;
                }
            }
        }

        public eEinspruchDlg(IeEinspruch einEinspruch) : this()
        {
            this.Einspruch = einEinspruch;          
        }

        public int StartDialog(string sKanzleinummer, string sFristnummer, string sDocuware)
        {
            return StartDialogMdt(sKanzleinummer, sFristnummer, sDocuware, String.Empty);
        }

        /// <summary>
        /// Only "1" in sDocuware turns the Docuware option on; "true" or "0" leave it off.
        /// </summary>
        public int StartDialogMdt(string sKanzleinummer, string sFristnummer, string sDocuware, string mandantNr)
        {
            int nERet = 0;
            _bWithDocuware = sDocuware == "1";
            UInt32 kanzleiNr;
            // A missing office number ends the call with 0 without showing the form, while a
            // non-numeric one throws.
            if (String.IsNullOrEmpty(sKanzleinummer))
            {
                return nERet;
            }
            if (!UInt32.TryParse(sKanzleinummer, out kanzleiNr))
            {
                throw new ArgumentException("Fehler: Argument Kanzleinummer ist nicht definiert.");
            }
            // A missing or non-numeric deadline number is treated as 0, meaning no deadline entry
            // is linked.
            if (!Int32.TryParse(sFristnummer, out int fristNr))
            {
                fristNr = 0;
            }
            this.Einspruch = _bo.GetNewEinspruch(kanzleiNr, fristNr);
            if (!String.IsNullOrEmpty(mandantNr))
            {
                Int32 mandNr;
                if (Int32.TryParse(mandantNr, out mandNr))
                {
                    this.Einspruch.MandantNr = mandNr;
                }
            }
            if (Einspruch != null)
            {
                // In the deadline environment with no deadline given, the deadline-number field is
                // unlocked, but only if exactly one control with that name is found anywhere in
                // the control tree.
                if (_bo.GetUmgebung() == Implementierung.DORRINEX_FRIST)
                {
                    if (fristNr == 0)
                    {
                        Control[] ctls = this.Controls.Find("textFristKontrollNr", true);
                        if ((ctls != null) && (ctls.Count() == 1))
                        {
                            ctls[0].Enabled = true;
                        }
                    }
                }
                Text = BuildTitle(fristNr);
                EnableItems();
                DialogResult dlgRet = this.ShowDialog();

                // A save made during the dialog, for example via Store while it is open, still
                // counts as success even when the form is later closed with Cancel.
                if ((DialogResult.OK == dlgRet) | (_bo.WasWritten == true))
                {
                    nERet = 1;
                }
            }
            return nERet;
        }

        /// <summary>
        /// Opens an existing objection; the office context must be set before GetEinspruch so that
        /// the load uses that office.
        /// </summary>
        public int StartDialog(IWin32Window handle, int einspruchsNr, uint kanzleiTopfId, bool bWithDocuware)
        {
            _bWithDocuware = bWithDocuware;
            int nERet = 0;
            _bo.SetKanzleiContext(kanzleiTopfId);
            Einspruch = _bo.GetEinspruch(einspruchsNr, true);
            if (Einspruch != null)
            {
                Text = BuildTitle(Einspruch.FristenkontrollbuchNr);
                EnableItems();
                DialogResult dlgRet = this.ShowDialog(handle);

                if ((dlgRet == DialogResult.OK) | (_bo.WasWritten == true))
                {
                    nERet = 1;
                }
            }
            return nERet;
        }

        public int StartDialogNewCopy(IWin32Window handle, int einspruchsNr, uint kanzleiTopfId, bool bWithDocuware)
        {
            _bWithDocuware = bWithDocuware;
            int nERet = 0;
            _bo.SetKanzleiContext(kanzleiTopfId);
            // The loaded original is used only as the template for MakeCopy; marking the copy as
            // changed makes closing offer to save it even if the user edits nothing.
            IeEinspruch einspruch = _bo.GetEinspruch(einspruchsNr, false);
            if (einspruch != null)
            {
                Einspruch = _bo.MakeCopy(einspruch);
                _bo.MarkChange(true);
                Text = BuildTitle(Einspruch.FristenkontrollbuchNr);
                EnableItems();
                DialogResult dlgRet = this.ShowDialog(handle);

                if ((dlgRet == DialogResult.OK) | (_bo.WasWritten == true))
                {
                    nERet = 1;
                }
            }
            return nERet;
        }

        /// <summary>
        /// Asks each panel to compare its fields and stops at the first one after which the
        /// business object reports a change; the final answer comes from _bo either way.
        /// </summary>
        public bool CheckChanged()
        {
            if (Einspruch != null)
            {
                foreach (Control ctrl in this.Controls)
                {
                    if (ctrl is IeEinspruchControl)
                    {
                        (ctrl as IeEinspruchControl).CheckChanged();
                        if (_bo.HasChanged(true))
                        {
                            break;
                        }
                    }
                }
            }
            return _bo.HasChanged(false);
        }

        /// <summary>
        /// Writes the contents of every panel into esp; all panels are asked even after one fails,
        /// so each one gets to write.
        /// </summary>
        public bool PrepareStore(IeEinspruch esp, bool bIgnoreResult = false)
        {
            bool bRes = true;
            if (Einspruch != null)
            {
                foreach (Control ctrl in this.Controls)
                {
                    if (ctrl is IeEinspruchControl)
                    {
                        if (!(ctrl as IeEinspruchControl).Store(esp))
                        {
                            bRes = false;
                        }
                    }
                }
            }
            if (!bRes && !bIgnoreResult)
            {
                MessageBox.Show(this, "Vor dem Speichern ist die Eingabe einer Mandantennummer erforderlich.", "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // With bIgnoreResult set, no message appears and the result is always true; otherwise
            // false means a panel refused, which the message ties to a missing client number.
            return bRes | bIgnoreResult;
        }

        /// <summary>
        /// Returns false without saving when there is no record or a panel refuses its data.
        /// </summary>
        public bool Store(bool bWithLock, bool bNewAuftrag = false)
        {
            bool bRes = false;
            if (Einspruch != null)
            {
                if (PrepareStore(Einspruch))
                {
                    // Filled by SaveEinspruch; when saving fails and entries are present they are
                    // shown in the base panel's report.
                    List<Tuple<int, int, string>> reportRelevantStates = new List<Tuple<int, int, string>>();
                    bRes = _bo.SaveEinspruch(bWithLock, reportRelevantStates, bNewAuftrag);
                    if (bRes)
                    {
                        // After a successful save the status, and so the enabled state, the note
                        // status and the title, may have changed, so all three are refreshed.
                        EnableItems();
                        eEinspuchNotizControl1.UpdateStatus();
                        Text = BuildTitle(Einspruch.FristenkontrollbuchNr);
                    }
                    else if (reportRelevantStates.Count > 0)
                    {
                        eEinspruchBaseControl1.StartERICReport(-1, reportRelevantStates);
                    }
                }
            }
            else
            {
                MessageBox.Show("Keine Daten zu einem elektr. Einspruch vorhanden");
            }
            return bRes;
        }

        /// <summary>
        /// Read from the parties panel rather than the record, so it reflects the current input
        /// before any store.
        /// </summary>
        public int CurrentMandantNr
        {
            get {return this.eEinspruchBeteiligtenControl1.CurrentMandantNr; }
        }

        //private methods
        private string BuildTitle(int fristNr)
        {
            // Example: a record with EinspruchsNr 42 gets "Fiscora eEinspruch - Einspruchnummer
            // <42>", while number 0 keeps the "Neu" title.
            string title = "Fiscora eEinspruch - Neu";
            if (Einspruch.EinspruchsNr != 0)
            {
                title = String.Format("Fiscora eEinspruch - Einspruchnummer <{0}>", Einspruch.EinspruchsNr);
            }

            // A title built from the deadline data replaces the default one only in the
            // DORRINEX_FRIST environment and only when it is not empty.
            if (fristNr != 0)
            {
                if (_bo.GetUmgebung() == Implementierung.DORRINEX_FRIST)
                {
                    string titleKanzlei = this.eEinspruchVerwaltungsControl1.BuildTitleString(Einspruch);
                    if (titleKanzlei != string.Empty)
                    {
                        title = titleKanzlei;
                    }
                }
            }
            return title;
        }

        private void EnableItems()
        {
            // The status is stored as text; an empty or non-numeric value counts as status 0 for
            // every panel.
            if (!Int32.TryParse(Einspruch.Einspruchstatus, out int einspruchsstatus))
            {
                einspruchsstatus = 0;
            }

            foreach (Control control in this.Controls)
            {
                if (control is IeEinspruchControl)
                {
                    (control as IeEinspruchControl).EnableItems(einspruchsstatus);
                }
            }
            eEinspuchNotizControl1.EnableDocuware(_bWithDocuware);
        }

        /// <summary>
        /// Flow: ask to save if something changed, then wait for any running check, then release
        /// the record; setting e.Cancel at any step keeps the form open.
        /// </summary>
        private void eEinspruchDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.Einspruch != null)
            {
                if (CheckChanged())
                {
                    DialogResult res = DialogResult.None;
                    // Status "0" is the state of a record not yet saved, so the question is worded
                    // as saving a new entry.
                    if (this.Einspruch.Einspruchstatus == "0")
                    {
                        res = MessageBox.Show(this, "Soll der neue Eintrag gespeichert werden?", "Hinweis",
                                              MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    }
                    else
                    {
                        res = MessageBox.Show(this, "Sollen die Änderungen gespeichert werden?", "Hinweis",
                                              MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    }
                    if (res == DialogResult.Yes)
                    {
                        // If saving fails, the user chooses between staying, which cancels the
                        // close, and leaving without saving.
                        if (!Store(false))
                        {
                            if (MessageBox.Show(this, "Die Änderungen konnten nicht gespeichert werden. Wollen Sie den Dialog abbrechen?", "Hinweis",
                                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            {
                                e.Cancel = true;
                            }
                        }
                        else
                        {
                            // Setting OK here makes the StartDialog caller return 1.
                            this.DialogResult = DialogResult.OK;
                        }
                    }
                    else if (res == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                }
                if (!e.Cancel)
                {
                    // Polls up to 10 more times at 100 ms, about one second in all; if the check
                    // is still busy after the last try, loopCount ends at 10 and the close is
                    // refused.
                    if (!_bo.CanClose(true))
                    {
                        int loopCount = 0;
                        for (; loopCount < 10; ++loopCount)
                        {
                            System.Threading.Thread.Sleep(100);
                            if (_bo.CanClose(false))
                            {
                                break;
                            }
                        }
                        if (loopCount == 10)
                        {
                            // Fehlermeldung;
                            MessageBox.Show(this, "Der Dialog kann nicht geschlossen werden, da noch eine interne Prüfung läuft.\nVersuchen sie es später noch einmal.");
                            e.Cancel = true;
                        }
                    }

                    if (!e.Cancel)
                    {
                        // The record is released only once the close is certain, so a cancelled
                        // close keeps it editable.
                        this.Einspruch.Dispose();
                        this.Einspruch = null;
                    }
                }
            }
        }

        /// <summary>
        /// The period check runs only in the office-organisation environment, and the background
        /// check starts once the form is visible.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (_bo.GetUmgebung() == Implementierung.DORRINEX_KANZLEIORG)
            {
                if (_bo.CheckZeitraum())
                {
                    this.eEinspruchVerwaltungsControl1.ValidateZeitraum();
                }
            }
            this.StartCheckRequest();
        }

        public void StartCheckRequest()
        {
            // Panels store into the object returned by Clone, not into Einspruch itself, so the
            // check request does not change the edited record; failures are ignored here and the
            // check always starts.
            IeEinspruch esp = this.Einspruch.Clone();

            if (PrepareStore(esp, true))
            {
                _bo.StartCheckRequest(esp);
            }
        }

        /// <summary>
        /// Creates a hidden 17x17 icon label from the form's 16-pixel image list; the calling panel
        /// has to add it to its own controls and show it.
        /// </summary>
        public DevExpress.XtraEditors.LabelControl CreateStopLabel(string name, Point location)
        {
            DevExpress.XtraEditors.LabelControl label = new DevExpress.XtraEditors.LabelControl();
            label.Appearance.ImageList = this.dorrinexImageCollection16;
            label.Appearance.ImageIndex = 916;
            label.Appearance.Options.UseImageIndex = true;
            label.Appearance.Options.UseImageList = true;
            label.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            label.Location = location;
            label.Name = name;
            label.Size = new System.Drawing.Size(17, 17);
            label.Visible = false;
            return label;
        }

        /// <summary>
        /// Pushes the current record into every panel, repaints, marks the record changed so
        /// closing will offer to save, and starts a new check.
        /// </summary>
        public void RefreshData()
        {
            foreach (Control ctrl in this.Controls)
            {
                if (ctrl is IeEinspruchControl)
                {
                    (ctrl as IeEinspruchControl).RefreshData(this.Einspruch);
                }
            }
            this.Refresh();
            Bo.MarkChange(true);
            this.StartCheckRequest();
        }

        /// <summary>
        /// Broadcast hub between panels: every panel on the form except the sender gets the event,
        /// so a panel never receives its own notification.
        /// </summary>
        public void DeclareEvent(object sender, eEinspruchEventArgs args)
        {
            foreach (IeEinspruchControl ctrl in this.Controls.OfType<IeEinspruchControl>())
            {
                if (ctrl != sender)
                {
                    ctrl.OnEinspruchEvent(sender, args);
                }
            }
        }

        // Class Overrides
        protected override void Dispose(Boolean disposing)
        {
            // components stays null in InitializeComponent, so only base.Dispose releases anything
            // here.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
