/*
 * Uses a sibling "<path>.lock" file as a lock marker: it is created exclusively to acquire the
 * lock, deleted to release it, and treated as stale once its creation time is older than a
 * timeout. Failures return false instead of throwing, and the IsLocked overloads delete stale
 * locks as a side effect.
 */
using System;
using System.IO;
using Dorrinex.ServiceFoundation.LegacyApplicationHelper;

namespace Dorrinex.ServiceFoundation.IO
{
    public class FileLock
	{
        public static bool Lock(string fileToLock)
        {
            try
            {
                Static.Trace.TraceInformation("lock created {0}", fileToLock);
                // CreateNew throws when the .lock file already exists, so a held lock, like any
                // I/O error, lands in the catch and yields false.
                using (File.Open(fileToLock + ".lock", FileMode.CreateNew))
                {
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public static bool Lock(string fileToLock, TimeSpan lockTimeOut)
        {
            string lockFileName = fileToLock + ".lock";
            try
            {
                // If the file is absent, this age is meaningless; the Exists check below guards
                // its use.
                TimeSpan lockFileAge = DateTime.Now - File.GetCreationTime(lockFileName);

                // if file is there but timeout, remove and create a new one
                if (File.Exists(lockFileName) && lockFileAge >= lockTimeOut)
                {
                    // Removing the stale lock lets CreateNew succeed; if the delete fails
                    // silently, CreateNew throws and false is returned.
                    Unlock(fileToLock);
                }

                using (File.Open(lockFileName, FileMode.CreateNew))
                {
                    Static.Trace.TraceInformation("lock created {0}", lockFileName);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public static void Unlock(string fileToLock)
        {
            try
            {
                // File.Delete ignores a missing file, and other errors are swallowed, so Unlock
                // never throws.
                File.Delete(fileToLock + ".lock");
                Static.Trace.TraceInformation("unlock {0}", fileToLock);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Determines if there is a lock, also checks if it has expired
        /// </summary>
        /// <param name="fileToLock"></param>
        /// <param name="lockTimeOut"></param>
        /// <returns></returns>
        public static bool IsLocked(string fileToLock, TimeSpan lockTimeOut)
        {
            string lockFileName = fileToLock + ".lock";
            if (File.Exists(lockFileName))
            {
                TimeSpan lockFileAge = DateTime.Now - File.GetCreationTime(lockFileName);
                if (lockFileAge >= lockTimeOut)
                {
                    // Checking the lock therefore also frees an expired one.
                    Unlock(fileToLock);
                    return false;
                }
                return true;
            }
            return false;
        }

        public static bool IsLocked(string fileToLock)
        {
            string lockFileName = fileToLock + ".lock";
            if (File.Exists(lockFileName))
            {
                TimeSpan lockFileAge = DateTime.Now - File.GetCreationTime(lockFileName);
                // Fixed ten-minute timeout: a lock created 12 minutes ago gives an age of 12 >=
                // 10, so it is deleted and false is returned.
                if (lockFileAge >= new TimeSpan(0, 10, 0))
                {
                    Unlock(fileToLock);
                    return false;
                }
                return true;
            }
            return false;
        }
	}
}
