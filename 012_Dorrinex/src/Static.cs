using System;
using System.Diagnostics;
using System.Reflection;

namespace Dorrinex.WorkerService.MessageGateway.ImplementationLocalSELBENORManagement
{
	internal static class Static
	{
		/// <summary>
		/// Die Trace-Quelle heißt wie diese Assembly, so dass Listener sie unter diesem Namen konfigurieren.
		/// </summary>
		internal static TraceSource Trace = new TraceSource(Assembly.GetExecutingAssembly().GetName().Name);

		/// <summary>
		/// Führt die Aktion aus; ein Fehler wird nur in die Trace-Quelle geschrieben.
		/// </summary>
		internal static void TryExecute(Action action)
		{
			try
			{
				action();
			}
			catch (Exception ex)
			{
				Trace.TraceEvent(TraceEventType.Error, 0, ex.ToString());
			}
		}
	}
}
