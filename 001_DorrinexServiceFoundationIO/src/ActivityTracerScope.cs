/*
 * Groups trace output into correlated activities using System.Diagnostics. Creating an
 * ActivityTracerScope sets the correlation activity id to a Guid kept per TraceActivity value for
 * the whole process, and writes a Start event labelled with the process start time and the enum's
 * Description attribute. Disposing the scope writes Stop and restores the previous id.
 * UpdateTraceListeners points the file listeners of every source in Traces.Activity at files under
 * a data path, then sets a static flag. Until that flag is set, Trace and GetTrace fall back to
 * Static.Trace; the same call also logs program start and hooks process exit to log program end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Dorrinex.ServiceFoundation.IO
{
    public static class TraceActivityExtension
    {
        /// <summary>
        /// Returns the DescriptionAttribute text of the enum member. It returns null when the value
        /// has no single name, such as a combination with no matching member, or when the member
        /// carries no attribute.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            Type type = value.GetType();
            string name = Enum.GetName(type, value);
            if (name != null)
            {
                FieldInfo fi = type.GetField(name);
                if (fi != null)
                {
                    System.ComponentModel.DescriptionAttribute attr = Attribute.GetCustomAttribute(fi, typeof(System.ComponentModel.DescriptionAttribute)) as System.ComponentModel.DescriptionAttribute;
                    if (attr != null)
                        return attr.Description;
                }
            }
            return null;
        }
    }

    public class ActivityTracerScope : IDisposable
    {
        /// <summary>
        /// One Guid per activity, shared by every scope in the process, so all scopes of the same
        /// activity write events under one correlation id.
        /// </summary>
        private static Dictionary<TraceActivity, Guid> _dictActivities = new Dictionary<TraceActivity, Guid>();
        /// <summary>
        /// Set only by UpdateTraceListeners; it decides whether Trace and GetTrace may return the
        /// activity sources.
        /// </summary>
        private static bool _updateTraceFileDone = false;

        private readonly Guid _oldActivityId;
        private readonly Guid _newActivityId;
        private readonly TraceSource _ts;
        private readonly TraceActivity _traceActivity;
        private readonly string _activityName;

        public ActivityTracerScope(TraceSource ts, TraceActivity traceActivity)
        {
            _traceActivity = traceActivity;
            _activityName = Process.GetCurrentProcess().StartTime.ToString("yyyy-MM-dd HH:mm:ss") + " " + traceActivity.GetDescription();
            _ts = ts;
            // The outer id is saved so that Dispose can restore it, which lets nested scopes
            // unwind correctly when disposed in reverse order.
            _oldActivityId = System.Diagnostics.Trace.CorrelationManager.ActivityId;
            Guid newActivityId;
            // The first scope of an activity creates its Guid; later scopes reuse the stored one.
            if (!_dictActivities.TryGetValue(traceActivity, out newActivityId))
                _dictActivities[traceActivity] = newActivityId = Guid.NewGuid();
            _newActivityId = newActivityId;
            System.Diagnostics.Trace.CorrelationManager.ActivityId = this._newActivityId;
            ts.TraceEvent(TraceEventType.Start, 0, this._activityName);
        }

        public void Dispose()
        {
            // Stop is written before the id is restored, so the Stop event still carries this
            // activity's id.
            this._ts.TraceEvent(TraceEventType.Stop, 0, this._activityName);
            System.Diagnostics.Trace.CorrelationManager.ActivityId = this._oldActivityId;
        }

        public TraceSource Trace
        {
            get
            {
                // Before the listeners are redirected, or if no source exists for the activity,
                // output goes to Static.Trace; the missing case is also logged as an error.
                if (_updateTraceFileDone)
                {
                    TraceSource ts;
                    if (Traces.Activity.TryGetValue(this._traceActivity, out ts))
                        return ts;
                    else
                        Static.Trace.TraceEvent(TraceEventType.Error, 0, "TraceSource for activity \"" + this._traceActivity.GetDescription() + "\" not found");
                }
                return Static.Trace;
            }
        }

        /// <summary>
        /// Static form of the Trace property, for callers that have no scope instance.
        /// </summary>
        public static TraceSource GetTrace(TraceActivity traceActivity)
        {
            if (_updateTraceFileDone)
            {
                TraceSource ts;
                if (Traces.Activity.TryGetValue(traceActivity, out ts))
                    return ts;
                else
                    Static.Trace.TraceEvent(TraceEventType.Error, 0, "TraceSource for activity \"" + traceActivity.GetDescription() + "\" not found");
            }
            return Static.Trace;
        }

        public static void UpdateTraceListeners(string dataPath)
        {
            foreach (TraceSource ts in Traces.Activity.Values)
            {
                foreach (TraceListener listener in ts.Listeners)
                    UpdateTraceListener(listener, Path.Combine(dataPath, "LMQ\\LocalData", "Activity_" + ts.Name));
            }
            // The flag is set only after the redirection, so the activity sources are handed out
            // only once they point at the new files.
            _updateTraceFileDone = true;
            using (new ActivityTracerScope(Static.Trace, TraceActivity.Start))
            {
                Static.Trace.TraceInformation("Programmstart: \"" + Process.GetCurrentProcess().StartTime.ToString("yyyy-MM-dd HH:mm:ss") + "\"");
                Static.Trace.Flush();
                // Each call to UpdateTraceListeners subscribes another exit handler.
                AppDomain.CurrentDomain.ProcessExit += CurrentDomainOnProcessExit;
            }
        }

        private static void CurrentDomainOnProcessExit(object sender, EventArgs e)
        {
            using (new ActivityTracerScope(Static.Trace, TraceActivity.Stop))
            {
                Static.Trace.TraceInformation("Programmende: \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\"");
                Static.Trace.Flush();
            }
        }

        /// <summary>
        /// Replaces the private fileName field of TextWriterTraceListener through reflection.
        /// XmlWriterTraceListener is tested first because it derives from TextWriterTraceListener;
        /// it gets ".xml", while other text listeners get ".txt" plus DateTime output. The method
        /// returns true only when the field was found and set; any exception is swallowed and
        /// yields false.
        /// </summary>
        private static bool UpdateTraceListener(TraceListener listener, string logFile)
        {
            bool ret = false;
            try
            {
                FieldInfo fi = null;
                if (listener is XmlWriterTraceListener)
                {
                    fi = typeof(TextWriterTraceListener).GetField("fileName",
                                                                  System.Reflection.BindingFlags.Instance |
                                                                  System.Reflection.BindingFlags.NonPublic);
                    if (fi != null)
                    {
                        fi.SetValue(listener, logFile + ".xml");
                        ret = true;
                    }
                }
                else if (listener is TextWriterTraceListener)
                {
                    listener.TraceOutputOptions |= TraceOptions.DateTime;
                    fi = typeof(TextWriterTraceListener).GetField("fileName",
                                                      System.Reflection.BindingFlags.Instance |
                                                      System.Reflection.BindingFlags.NonPublic);
                    if (fi != null)
                    {
                        fi.SetValue(listener, logFile + ".txt");
                        ret = true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }
    }
}
