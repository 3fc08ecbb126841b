/*
 * Guards a directory through a lock file that Lock creates with CreateNew, so only one holder at a
 * time succeeds. Dispose deletes the file only if this instance created it. A lock file older than
 * Timeout is treated as stale and removed before trying again.
 */
using System;
using System.IO;

namespace Dorrinex.ServiceFoundation.IO
{
	public class DirectoryLock: IDisposable
	{
		private string _lockFile;
		private bool _ownsLock=false;
		/// <summary>
		/// Defaults to 20 minutes. It must be set before Lock to affect the stale check.
		/// </summary>
		private TimeSpan _Timeout=new TimeSpan(0,20,0);
		private bool disposed = false;

		public DirectoryLock(string path)
		{
			_lockFile=Path.Combine(path,"all.lock");
		}

		public DirectoryLock(string path, string lockName)
		{
			if (string.IsNullOrEmpty(lockName))
			{
				throw new ArgumentException("Must not be null or empty.", "lockName");
			}
			_lockFile=Path.Combine(path,
				string.Format("{0}.lock", lockName));
		}

		public bool Lock()
		{
			if(_ownsLock)
				return true;

			try
			{
				if (File.Exists(_lockFile))
				{
					DateTime dt=File.GetLastWriteTime(_lockFile);

					// Age is measured from the file's last write time in local time. A file
					// written 25 minutes ago with the default timeout is deleted.
					if (DateTime.Now.Subtract(dt) > _Timeout)
					{
						File.Delete(_lockFile);
					}
				}
				// CreateNew fails if another holder created the file, which is what makes the lock
				// exclusive.
				using (File.Open(_lockFile, FileMode.CreateNew, FileAccess.Write))
				{
					// Don't need to do anything here, we just want the lock file
				}
			}
			catch (Exception)
			{
				// Any failure, whether contention, permissions or a missing directory, reports
				// false rather than throwing.
				return false;
			}

			_ownsLock=true;
			return true;

		}

		private void Unlock()
		{
			// The file is removed only when this instance owns the lock, so disposing after a
			// failed Lock leaves another holder's file in place.
			if (_ownsLock && File.Exists(_lockFile))
			{
				File.Delete(_lockFile);
				_ownsLock=false;
			}
		}

        public TimeSpan Timeout
        {
            get { return _Timeout; }
			set { _Timeout = value; }
        }

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.Unlock();
                }
            }
            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
