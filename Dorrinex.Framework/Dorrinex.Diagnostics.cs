namespace Dorrinex.Diagnostics
{
  /// <summary>
  /// Trace-Quelle des Frameworks; Listener werden unter dem Namen der Quelle konfiguriert.
  /// </summary>
  public class TraceSource : System.Diagnostics.TraceSource
  {
    public TraceSource(string name)
      : base(name)
    {
    }
  }
}
