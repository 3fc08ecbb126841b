/*
 * Shared trace source, named after the executing assembly, for diagnostic messages.
 */
using System.Diagnostics;

namespace Dorrinex.App.Global.GadgetHosting
{
	static class Static
	{
		internal static TraceSource Trace = new TraceSource(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name);
	}
}
