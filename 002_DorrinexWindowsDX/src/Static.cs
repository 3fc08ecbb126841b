/*
 * Gives the assembly one shared trace source, named after the executing assembly.
 */
using System.Reflection;
using Dorrinex.Diagnostics;

namespace Dorrinex.Windows.DX {
    internal static class Static {
        internal static TraceSource Trace = new TraceSource(Assembly.GetExecutingAssembly().GetName().Name);
    }
}
