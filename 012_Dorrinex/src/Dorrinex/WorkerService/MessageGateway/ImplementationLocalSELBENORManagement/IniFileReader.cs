/*
 * Reads values from an INI file through the Windows GetPrivateProfileString API; if the file is
 * missing, the default is returned without calling the API.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Dorrinex.WorkerService.MessageGateway.ImplementationLocalSELBENORManagement {
    internal class IniFileReader {
        public readonly string IniFile;

        public IniFileReader(string fileName) {
            IniFile = fileName;
        }

        public string GetString(string section, string key, string defaultValue) {
            return GetProfileEntry(section, key, defaultValue);
        }

        public string GetString(string section, string key) {
            // This fixed string is passed as the default on the assumption that no real entry
            // equals it, so a missing key comes back as null.
            var result = GetProfileEntry(section, key, "|xxx||xxx||xxx||xxx|");
            return result == "|xxx||xxx||xxx||xxx|" ? null : result;
        }
        
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string applicationName, string keyName, string defaultValue, StringBuilder returnedString, int size, string fileName);
        private string GetProfileEntry(string section, string key, string defaultValue) {
            if (!File.Exists(IniFile)) {
                return defaultValue;
            }
            // The buffer holds 100000 characters; the API cuts off longer values, and its returned
            // character count is ignored.
            var returnValue = new StringBuilder(100000);
            GetPrivateProfileString(section, key, defaultValue, returnValue, returnValue.Capacity, IniFile);
            return returnValue.ToString();
        }
    }
}
