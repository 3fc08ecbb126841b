namespace Dorrinex.Diagnostics {
    /// <summary>Trace-Quelle eines Teils, benannt nach seiner Assembly.</summary>
    public class TraceSource : System.Diagnostics.TraceSource {
        public TraceSource(string name) : base(name) {
        }
    }
}
