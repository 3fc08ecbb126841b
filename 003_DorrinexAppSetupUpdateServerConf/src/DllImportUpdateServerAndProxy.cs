/*
 * Declares the extsetup.dll entry points this tool uses: patch queries for the update chooser,
 * destination lookups, and reading and writing network settings. The public wrappers turn the
 * enums into the plain int or uint that the native side takes. Text comes back in StringBuilders
 * that the caller allocates, and for most calls the builder's Capacity is passed as the buffer
 * size.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;


namespace Dorrinex.App.Setup.UpdateServerConfiguration
{
    public class DllImportUpdateServerAndProxy
    {
        /// <summary>
        /// Each value is turned into a native key string inside DestinationManagerGetValue.
        /// </summary>
        public enum Destination : int
        {
            Zmis,
            Wac,
            Handwerk,
            ISetup,
            Docuware,
            Wiki
        }

        /// <summary>
        /// Stored value of ASETTING_KEY_PROXYENABLE: no proxy, the Internet Explorer settings, or
        /// the server of ASETTING_KEY_PROXYSERVER.
        /// </summary>
        public enum ProxyMode : int
        {
            AM_NO_PROXY = 0,
            AM_AUTOMATIC_PROXY_IE_SETTINGS = 1,
            AM_FIXED_SERVER_OR_MANUAL_CONFIG = 2
        }

        /// <summary>
        /// Values combine bitwise, for example ASETTING_FLAG_INTEGER | ASETTING_FLAG_CRYPT is 3;
        /// ASETTING_FLAG_STRING is 0, so it just means that no other flag is set.
        /// </summary>
        [Flags()]
        public enum SettingFlags : UInt32
        {
            ASETTING_FLAG_STRING = 0x00000000,
            ASETTING_FLAG_INTEGER = 0x00000001,
            ASETTING_FLAG_CRYPT = 0x00000002,
            ASETTING_FLAG_HOST = 0x00000004,
            ASETTING_FLAG_ISETUP_CONTEXT = 0x00000008,
            ASETTING_FLAG_SERVICE_CONTEXT = 0x00000010
        }

        /// <summary>
        /// Numbered implicitly from 0 (PROXYENABLE) to 13 (HTTPSHOST) in declaration order and sent
        /// as int, so reordering the members changes which setting is addressed.
        /// </summary>
        public enum ENUM_ASETTING_KEY : int
        {
            ASETTING_KEY_PROXYENABLE,
            ASETTING_KEY_PROXYSERVER,
            ASETTING_KEY_PROXYOVERRIDE,
            ASETTING_KEY_PROXYUSER,
            ASETTING_KEY_PROXYPASSWORD,
            ASETTING_KEY_HTTPS,
            ASETTING_KEY_HTTPRELOAD,
            ASETTING_KEY_SCHEMA,
            ASETTING_KEY_DIR,
            ASETTING_KEY_OFFLINE,
            ASETTING_KEY_HTTPHOST,
            ASETTING_KEY_FTPHOST,
            ASETTING_KEY_FILES,
            ASETTING_KEY_HTTPSHOST
        }

        [DllImportAttribute("extsetup.dll", EntryPoint = "ISetupIsValidPatch")]
        public static extern bool ISetupIsValidPatch(string szSrcInf);

        /// <summary>
        /// This is the only patch import declared with SetLastError, so Marshal.GetLastWin32Error
        /// is meaningful only after this call.
        /// </summary>
        [DllImportAttribute("extsetup.dll", EntryPoint = "ISetupGetDependencies", SetLastError = true)]
        public static extern bool ISetupGetDependencies(StringBuilder value, int bufferSize, string szSrcInf);

        [DllImportAttribute("extsetup.dll", EntryPoint = "ISetupGetPatchStatus")]
        public static extern bool ISetupGetPatchStatus(string szSrcInf);

        [DllImportAttribute("extsetup.dll", EntryPoint = "ISetupSetPatchStatus")]
        public static extern bool ISetupSetPatchStatus(string szSrcInf, bool bInstallationEnabled);

        [DllImportAttribute("extsetup.dll", EntryPoint = "ISetupGetTitle")]
        public static extern bool ISetupGetTitle(StringBuilder value, int bufferSize, string szSrcInf);

        [DllImportAttribute("extsetup.dll", EntryPoint = "ISetupGetDate")]
        public static extern bool ISetupGetDate(StringBuilder value, int bufferSize, string szSrcInf);

        [DllImportAttribute("extsetup.dll", EntryPoint = "DestinationManagerGetValue")]
        private static extern bool DestinationManagerGetValue(String key, StringBuilder buffer, int bufferSize);

        /// <summary>
        /// Maps the enum to its key string and reads the value into a 512-character buffer. The
        /// native bool result is ignored, so the caller gets whatever the buffer holds after the
        /// call.
        /// </summary>
        public static string DestinationManagerGetValue(Destination destination)
        {
            StringBuilder value = new StringBuilder(512);
            string strDest = "";
            switch (destination)
            { 
                case Destination.Zmis:
                    strDest = "ZMIS";
                    break;
                case Destination.ISetup:
                    strDest = "ISETUP";
                    break;
                case Destination.Handwerk:
                    strDest = "HANDWERK";
                    break;
                case Destination.Wac:
                    strDest = "WAC";
                    break;
                case Destination.Docuware:
                    strDest = "SBA2DW";
                    break;
                case Destination.Wiki:
                    strDest = "WIKI";
                    break;

            }
            DllImportUpdateServerAndProxy.DestinationManagerGetValue(strDest, value, value.Capacity);
            return value.ToString();
        }

        [DllImportAttribute("extsetup.dll", EntryPoint = "NetGetSetting")]
        private static extern int NetGetSetting(int iKey, StringBuilder szSetting, uint dwFlags);

        /// <summary>
        /// The native call takes no size argument, so the caller must pass a StringBuilder with
        /// enough capacity; flags default to the string form.
        /// </summary>
        public static int NetGetSetting(ENUM_ASETTING_KEY iKey, StringBuilder szSetting, SettingFlags flags = SettingFlags.ASETTING_FLAG_STRING)
        {
            return DllImportUpdateServerAndProxy.NetGetSetting((int)iKey, szSetting, (UInt32)flags);
        }

        [DllImportAttribute("extsetup.dll", EntryPoint = "NetWriteSetting")]
        public static extern bool NetWriteSetting(int iKey, string szSetting, uint dwFlags);

        /// <summary>
        /// Overload resolution picks this wrapper when the key is passed as the enum, and the
        /// extern when it is passed as int.
        /// </summary>
        public static bool NetWriteSetting(ENUM_ASETTING_KEY iKey, string szSetting, SettingFlags flags = SettingFlags.ASETTING_FLAG_STRING)
        { 
            return DllImportUpdateServerAndProxy.NetWriteSetting((int)iKey,szSetting,(UInt32)flags);
        }

   }
}
