using System;
using System.IO;

namespace Dorrinex.ServiceFoundation.IO
{
    /// <summary>
    /// Represents a temporary file that will be destroyed when it is disposed
    /// </summary>
    public class TemporaryFile : IDisposable
    { 
        /// <summary>
        /// Initializes a new instance of the class with the default extension
        /// </summary>
        public TemporaryFile() : this("tmp")
        {
        } 
        /// <summary>
        /// Initializes a new instance of the class with an extension
        /// </summary>
        /// <param name="requiredExtension">File extension</param>
        public TemporaryFile(string requiredExtension)
        {
            if (string.IsNullOrEmpty(requiredExtension))
            {
                requiredExtension = "tmp";
            }
            // Only a name is made and no file is created. The GUID keeps names unique in the
            // shared per-user local data folder.
            FileFullName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), string.Format("{0}.{1}", Guid.NewGuid().ToString(), requiredExtension));
        }
        /// <summary>
        /// The full path to the temporary file
        /// </summary>
        public string FileFullName { get; private set; }
        /// <summary>
        /// Deletes the temporary file
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Deleting a file that does not exist does not throw, so Dispose works even if the
                // file was never written.
                File.Delete(this.FileFullName);
            }
            catch
            {
                // don't worry about failing.  It was just a temporary file, and the OS will clean any leftovers up.
            }
        }

    }
}
