/*
 * Holds the assembly's shared trace source, named after the assembly, and the interface that the
 * eEinspruch dialog's controls implement to store, refresh, enable items and handle events.
 */
using System.Reflection;
using Dorrinex.Diagnostics;

namespace Common.App.Kanzlei.eEinspruch {
  internal static class Static {
    internal static TraceSource Trace = new TraceSource(Assembly.GetExecutingAssembly().GetName().Name);
  }

  internal interface IeEinspruchControl {
    eEinspruchDlg ParentDlg { set; }
    bool Store(RConnect.Definitions.IeEinspruch einspruch);
    void EnableItems(int nStatus);
    bool CheckChanged();
    void RefreshData(RConnect.Definitions.IeEinspruch einspruch);
    void OnEinspruchEvent(object sender, eEinspruchEventArgs eventArgs);
  }
}
