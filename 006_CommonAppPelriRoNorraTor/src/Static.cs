/*
 * Holds one trace source, named after the executing assembly, for this library's trace output.
 */
using System.Reflection;
using Dorrinex.Diagnostics;

namespace Common.App.PelriRo.NorraTor
{
  internal static class Static
  {
    internal static TraceSource Trace = new TraceSource(Assembly.GetExecutingAssembly().GetName().Name);
  }
}
