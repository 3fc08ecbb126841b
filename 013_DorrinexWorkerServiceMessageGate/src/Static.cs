/*
 * Holds one shared TraceSource named after the executing assembly, for diagnostics across this
 * assembly.
 */
using System.Diagnostics;
using System.Reflection;

namespace Dorrinex.WorkerService.MessageGateway.Contract
{
    internal static class Static
    {
        internal static TraceSource Trace = new TraceSource(Assembly.GetExecutingAssembly().GetName().Name);
    }
}
