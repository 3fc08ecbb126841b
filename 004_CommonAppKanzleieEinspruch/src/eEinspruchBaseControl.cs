/*
 * Toolbar control for the eEinspruch dialog that turns button clicks into calls on the parent
 * dialog and its business object (check, store, validate, generate, Word output, switch to the
 * Elster order list). ParentDlg must be set before EnableItems, OnEinspruchEvent or any click
 * handler runs, since they all dereference the dialog. Validation results appear in one modeless
 * ERICReport window placed beside the dialog, and a new check replaces the previous window. Button
 * states follow the status number passed to EnableItems, the dialog's environment (GetUmgebung)
 * and the check results that arrive through OnEinspruchEvent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Dorrinex.Resources.ImageCollections;
using DevExpress.XtraBars;
using RConnect.Definitions;
using Dorrinex.Framework.Base;
using DevExpress.XtraEditors;

namespace Common.App.Kanzlei.eEinspruch
{
  public partial class eEinspruchBaseControl : XtraUserControl, IeEinspruchControl
  {
    #region Members
    private eEinspruchDlg _parentDlg;
    /// <summary>
    /// Report window from the last StartERICReport call, kept so the next call can close it first.
    /// </summary>
    private ERICReport    _currentReport;
    #endregion

    #region Properties
    public eEinspruchDlg ParentDlg
    {
      private get { return _parentDlg; }
      set { _parentDlg = value; }
    }
    #endregion

    #region Method

    public bool Store(IeEinspruch esp)
    {
      return true;
    }

    public bool CheckChanged()
    {
      return false;
    }

    public void RefreshData( IeEinspruch esp )
    {
    }

    /// <summary>
    /// Example: status 2 under LocaleFiles enables ElsterView, enables Anschreiben only when
    /// MandantNr is above zero, and disables Send. In other environments ElsterView is hidden and
    /// Anschreiben needs status 1 or higher plus a MandantId above zero. Status 0 or 1 leaves Send
    /// as it was.
    /// </summary>
    public void EnableItems(int nStatus)
    {
      if (_parentDlg.Bo.GetUmgebung() != Implementierung.LocaleFiles)
      {
        barButtonElsterView.Visibility = BarItemVisibility.Never;
        barButtonItemAnschreiben.Enabled = (nStatus >= 1) && (_parentDlg.Einspruch.MandantId > 0);
      }
      else
      {
        barButtonElsterView.Enabled = nStatus >= 2;
        barButtonItemAnschreiben.Enabled = (_parentDlg.Einspruch.MandantNr > 0);
      }
      if (nStatus > 1)
        barButtonItemSend.Enabled = false;
    }

    public void OnEinspruchEvent(object sender, eEinspruchEventArgs eventArgs)
    {
      switch (eventArgs.Type)
      {
        case eEinspruchEventArgs.EventType._SETSTOPICONS:
          {
            // The cast requires the dictionary-typed event args; any other args type throws
            // InvalidCastException.
            Dictionary<int, string> errorDescr = ((eEinspruchEventSpecificArgs<Dictionary<int, string>>)eventArgs).Arg;
            DisplayCheckResults(errorDescr);
          }
          break;
        case eEinspruchEventArgs.EventType._MANDANT_CHANGED:
          {
            // Client changes only affect Anschreiben under LocaleFiles, and other event types are
            // ignored.
            if (_parentDlg.Bo.GetUmgebung() == Implementierung.LocaleFiles)
            {
              int mandantId = ((eEinspruchEventSpecificArgs<int>)eventArgs).Arg;
              barButtonItemAnschreiben.Enabled = (mandantId > 0);
            }
          }
          break;
      }
    }

    /// <summary>
    /// Tries the space right of the dialog first, then the space left of it, top-aligned both
    /// times, on the primary screen only. Example: working width 1920, dialog Left 200 and Width
    /// 800 leave 920 pixels, so a 600-wide report goes to x=1000. If neither side fits,
    /// StartPosition stays unchanged.
    /// </summary>
    private void CalculatePosition(ERICReport aReport)
    {
      int clientWidth = Screen.PrimaryScreen.WorkingArea.Width;
      int clientHeight = Screen.PrimaryScreen.WorkingArea.Height;

      int availWidth = clientWidth - (_parentDlg.Left + _parentDlg.Width);
      int availHeight = clientHeight - _parentDlg.Top;
      if (availWidth > aReport.Width && availHeight > aReport.Height)
      {
        aReport.StartPosition = FormStartPosition.Manual;
        aReport.Location = new Point(_parentDlg.Left + _parentDlg.Width, _parentDlg.Top);
        return;
      }

      int availWidth2 = _parentDlg.Left;
      availHeight = clientHeight - _parentDlg.Top;
      if (availWidth2 > aReport.Width && availHeight > aReport.Height)
      {
        aReport.StartPosition = FormStartPosition.Manual;
        aReport.Location = new Point(_parentDlg.Left - aReport.Width, _parentDlg.Top);
        return;
      }

      //Sonderfall: die beiden anderen Konstellationen wären noch bildschirmfüllend, wird nicht unterstützt.
    }

    public eEinspruchBaseControl()
    {
      _currentReport = null;
      InitializeComponent();
    }

    /// <summary>
    /// Closes any earlier report so only one is open, then shows the new one without blocking,
    /// owned by the dialog.
    /// </summary>
    public void StartERICReport(int rc, List<Tuple<int, int, string>> errorList)
    {
      if (_currentReport != null)
      {
        _currentReport.Close();
        _currentReport = null;
      }

      var report = new ERICReport(_parentDlg, rc, errorList);
      CalculatePosition(report);
      report.Show(_parentDlg);
      _currentReport = report;
    }
    
    /// <summary>
    /// Hands the built link to the application, which opens the Elster order list filtered to
    /// eEinspruch for this client, then always closes the dialog.
    /// </summary>
    private void CallElsterView()
    {
      IeEinspruch esp = _parentDlg.Einspruch;
      var cmdBuilder = new StringBuilder("dorrinex-net://Dorrinex/App/Global/Elster/ElsterViewer");
      cmdBuilder.AppendFormat("?mandant={0}", esp.MandantNr);
      cmdBuilder.Append   ("?projekt=");
      cmdBuilder.Append   ("?jahr=");
      cmdBuilder.Append   ("?userName=");
      cmdBuilder.Append   ("?filter=eeinspruch#InitializeFilter");
      ApplicationFactory.Application.HandleLink(cmdBuilder.ToString());

      _parentDlg.Close();
    }

    #endregion

    #region EventHandles

    public virtual void barButtonItemPreview_ItemClick(object sender, ItemClickEventArgs e)
    {
      List<Tuple<int, int, string>> errorList = new List<Tuple<int, int, string>>();
      eEinspruchBO einspruchBO = _parentDlg.Bo;
      
      // Must run before PrepareStore so the change flags are current.
      _parentDlg.CheckChanged(); //Flags für Datenänderungen setzen, falls notwendig

      // When PrepareStore fails, no validation runs and no report is shown.
      if (_parentDlg.PrepareStore(einspruchBO.Einspruch, false))   //Alle Controls prüfen und ggf. Daten aktualisieren
      {
        int retVal = einspruchBO.ValidateElsterAuftrag(einspruchBO.Einspruch, errorList, false);    // Alle Pflichtfelder prüfen und ERIC Lib nutzen
        StartERICReport(retVal, errorList);
      }
    }

    /// <summary>
    /// The dialog closes when nothing changed or the store succeeded; a failed store leaves it
    /// open.
    /// </summary>
    public virtual void barButtonItemStoreClose_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_parentDlg.CheckChanged())
      {
        if (_parentDlg.Store(false,false))
        {
          ParentForm.Close();
          _parentDlg.DialogResult = DialogResult.OK;
        }
      }
      else
      {
        ParentForm.Close();
        _parentDlg.DialogResult = DialogResult.OK;
      }
    }

    public virtual void barButtonItemStore_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_parentDlg.CheckChanged())
        _parentDlg.Store(true,false);
    }

    /// <summary>
    /// The business object is flagged with MarkChange(true) before storing. The deadline notice and
    /// the offer to switch to the order list only appear under LocaleFiles after a successful
    /// store.
    /// </summary>
    public virtual void barButtonItemGenerate_ItemClick(object sender, ItemClickEventArgs e)
    {
      if( _parentDlg.PrepareStore(_parentDlg.Einspruch, false))
      {
        _parentDlg.Bo.MarkChange(true);
        if( _parentDlg.Store(true,true) && (_parentDlg.Bo.GetUmgebung() == Implementierung.LocaleFiles))
        {
          string txt = "Der Elsterauftrag wurde generiert.\n\n";
          txt += "eEinsprüche müssen bis Fristende 24 Uhr dem Finanzamt vorliegen. Wir empfehlen ";
          txt += "daher zugehörige Elsteraufträge spätestens bis 22 Uhr am Fälligkeitstag zu versenden.\n\n";
          txt += "Wollen Sie in die Elster-Auftragsliste wechseln?";
          if(MessageBox.Show(_parentDlg, txt , "Hinweis", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            CallElsterView();
        }
      }
    }

    public virtual void barButtonItemAnschreiben_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_parentDlg.PrepareStore(_parentDlg.Einspruch, false))
      {
        _parentDlg.Bo.StartAnschreiben();
        // Tells the other controls to reload their document references after the Word output.
        _parentDlg.DeclareEvent(this, new eEinspruchEventArgs(eEinspruchEventArgs.EventType._REFRESH_DOCUMENTVERWEISE));
      }
    }

    /// <summary>
    /// Unsaved changes are stored first; a failed store cancels the switch.
    /// </summary>
    void barButtonElsterView_ItemClick(object sender, ItemClickEventArgs e)
    {
      bool stored = true;
      if (_parentDlg.CheckChanged())
        stored = _parentDlg.Store(true,false);
      if (stored)
        CallElsterView();
    }

    /// <summary>
    /// Entries whose text starts with "WARNING:" do not count as errors. Example: three entries,
    /// two of them warnings, give one error, so the error icon 772 is shown and, under RConnect,
    /// Send is disabled.
    /// </summary>
    private void DisplayCheckResults(Dictionary<int, string> errorDescr)
    {
      int numerrors = errorDescr.Count;
      if (numerrors > 0)
      {
        foreach (var pair in errorDescr)
        {
          if (pair.Value.IndexOf("WARNING:") == 0)
            numerrors--;
        }
      }
        
      barButtonItemVerify.ImageOptions.ImageIndex = (numerrors > 0) ? 772 : 773;

      if (_parentDlg.Bo.GetUmgebung() == Implementierung.RConnect)
      {
        if (numerrors > 0)
          barButtonItemSend.Enabled = false;
        else
        {
          int nStatus;
          // Send is re-enabled only when the status parses as an integer below 3; an unparseable
          // status leaves Send unchanged.
          if (_parentDlg != null && _parentDlg.Bo != null && _parentDlg.Bo.Einspruch != null && int.TryParse(_parentDlg.Bo.Einspruch.Einspruchstatus, out nStatus) && nStatus < 3)
            barButtonItemSend.Enabled = true;
        }
      }
    }

    #endregion

  }
}
