/*
 * Holds the shared TraceSource, named after this assembly, that BLEvvinor logs errors to.
 */
using System.Diagnostics;
using System.Reflection;

namespace Dorrinex.Business.Global.Evvinor
{
    static class Static
    {
        static internal TraceSource Trace = new TraceSource(Assembly.GetExecutingAssembly().GetName().Name);
    }

}
