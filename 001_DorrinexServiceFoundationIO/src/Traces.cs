/*
 * Defines trace activities and maps only UserConfig to its own TraceSource, so looking up Start or
 * Stop in Activity throws KeyNotFoundException; setup also turns on Trace auto-flush with
 * four-space indents.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Dorrinex.ServiceFoundation.IO
{

	public enum TraceActivity
	{
		[System.ComponentModel.Description("start")]
		Start,
		[System.ComponentModel.Description("stop")]
		Stop,
        [System.ComponentModel.Description("user.config")]
        UserConfig
	};
	internal static class Traces
	{
		static Traces()
		{
			Activity = new Dictionary<TraceActivity, TraceSource>();
            Activity[TraceActivity.UserConfig] = new TraceSource(TraceActivity.UserConfig.GetDescription());
			Trace.AutoFlush = true;
			Trace.IndentSize = 4;
		}
		internal static Dictionary<TraceActivity, TraceSource> Activity;
	}
}
