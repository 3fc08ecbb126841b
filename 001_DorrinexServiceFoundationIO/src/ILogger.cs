using System;
using System.Collections.Generic;

namespace Dorrinex.ServiceFoundation.IO
{
    /// <summary>
    /// The supported log verbosity levels
    /// </summary>
    [FlagsAttribute]
    public enum LogVerbosity
    {
        /// <summary>
        /// Each level is one bit so levels combine as a mask. The value 8 is not used.
        /// </summary>
        None = 0,
        Debug = 1,
        Verbose = 2,
        Info = 4,
        Error = 16,
        Fatal = 32,
        Invalid = 64,
        /// <summary>
        /// 4 | 16 | 32 = 52.
        /// </summary>
        Standard = Info | Error | Fatal,
        /// <summary>
        /// 52 | 1 | 2 = 55. Invalid (64) lies outside All, so masking with All drops it.
        /// </summary>
        All = Standard | Debug | Verbose

    }

    /// <summary>
    /// The interface for a Logger
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface ILogger<T> : IDisposable where T : class
    {
        /// <summary>
        /// Log a debug entry
        /// </summary>
        /// <param name="entry"></param>
        void LogDebug(T entry);
        /// <summary>
        /// Log a verbose entry
        /// </summary>
        /// <param name="entry"></param>
        void LogVerbose(T entry);
        /// <summary>
        /// Log an info entry
        /// </summary>
        /// <param name="entry"></param>
        void LogInfo(T entry);

        /// <summary>
        /// Log an error entry
        /// </summary>
        /// <param name="entry"></param>
        void LogError(T entry);
        /// <summary>
        /// Log a fatal entry
        /// </summary>
        /// <param name="entry"></param>
        void LogFatal(T entry);

        /// <summary>
        /// Enumerate the log entries since the start time
        /// </summary>
        /// <param name="verbosity"></param>
        /// <param name="startTime"></param>
        /// <returns></returns>
        IEnumerable<T> GetLogEntries(LogVerbosity verbosity, DateTime startTime);

        /// <summary>
        /// Enumerate the log entries between the two times
        /// </summary>
        /// <param name="verbosity"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        IEnumerable<T> GetLogEntries(LogVerbosity verbosity, DateTime startTime, DateTime endTime);

        /// <summary>
        /// Clear the log
        /// </summary>
        void Clear();

    }
}
