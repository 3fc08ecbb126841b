/*
 * Holds one shared TraceSource, named after the executing assembly, for the library's internal
 * tracing.
 */
namespace Dorrinex.ServiceFoundation.IO
{
    using System.Diagnostics;
    using System.Reflection;

    internal static class Static
    {
        internal static System.Diagnostics.TraceSource Trace = new System.Diagnostics.TraceSource(Assembly.GetExecutingAssembly().GetName().Name);
    }
}
