/*
 * Wraps kernel32 INI-file functions and advapi32 service-manager calls. The two string wrappers
 * turn the native results into a string and a bool. The service functions are exposed raw: the
 * caller opens the manager, opens a service, queries its configuration into an unmanaged buffer it
 * allocates, and closes the handles itself.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;


namespace Dorrinex.App.Setup.UpdateServerConfiguration
{
    public class WinApiIniFunctions
    {
        /// <summary>
        /// Public and not readonly, so changing it changes the buffer size of every later read; the
        /// API truncates longer values to the buffer.
        /// </summary>
        public static int MAXCHARS = 4096;

        // Imports an DLL-Included Method
        [DllImportAttribute("kernel32.dll")]
        public static extern bool WritePrivateProfileSection(string section, string val, string filePath);

        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileString")]
        private static extern uint GetPrivProfString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);

        /// <summary>
        /// The count of characters copied is ignored; a missing key yields defaultValue as the API
        /// copies it.
        /// </summary>
        public static string GetPrivateProfileString(string section, string key, string defaultValue, string fileName)
        {
            StringBuilder sb = new StringBuilder(WinApiIniFunctions.MAXCHARS);
            WinApiIniFunctions.GetPrivProfString(section, key, defaultValue, sb, sb.Capacity, fileName);
            return sb.ToString();
        }

        [DllImport("kernel32.dll")]
        public static extern int GetPrivateProfileInt(string section, string key, int nDefault, string filename);

        [DllImport("kernel32.dll", EntryPoint = "WritePrivateProfileString")]
        private static extern int WritePrivProfString(string lpAppName, string lpKeyName, string lpString, string lpFilename);

        /// <summary>
        /// Maps the native nonzero success result to true.
        /// </summary>
        public static bool WritePrivateProfileString(string section, string key, string value, string filename)
        {
            return WinApiIniFunctions.WritePrivProfString(section, key, value, filename) > 0;
        }

        [DllImport("advapi32.dll")]
        public static extern IntPtr OpenSCManager(
            string lpMachineName,
            string lpSCDB,
            int dwDesiredAccess);

        [DllImport("advapi32.dll")]
        public static extern void CloseServiceHandle(
            IntPtr SCHANDLE);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern IntPtr OpenService(
            IntPtr SCHANDLE,
            string lpSvcName,
            int dwDesiredAccess);


        [DllImport("kernel32.dll")]
        // Getting Last Error if service returns NULL
        public static extern int GetLastError();


        /// <summary>
        /// The caller supplies the unmanaged buffer and its size; when it is too small the call
        /// fails and pcbBytesNeeded reports the size required, so a second call can use a larger
        /// buffer.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool QueryServiceConfig(
        IntPtr hService,
        IntPtr intPtrQueryConfig,
        uint cbBufSize,
        out uint pcbBytesNeeded
        );

        /// <summary>
        /// Field order and types mirror the native structure for Marshal.PtrToStructure and must
        /// not change. Marshaled as LPWStr, lpDependencies yields only the text up to the first
        /// null of the native list.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class QUERY_SERVICE_CONFIG
        {
            [MarshalAs(UnmanagedType.U4)]
            public uint dwServiceType;
            [MarshalAs(UnmanagedType.U4)]
            public uint dwStartType;
            [MarshalAs(UnmanagedType.U4)]
            public uint dwErrorControl;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpBinaryPathName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpLoadOrderGroup;
            [MarshalAs(UnmanagedType.U4)]
            public uint dwTagID;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpDependencies;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpServiceStartName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpDisplayName;
        }
    }
}
