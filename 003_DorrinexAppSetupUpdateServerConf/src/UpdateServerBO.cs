/*
 * Loads and stores the update server configuration from three places. The keys of one ini section
 * are read and written with private-profile calls, two proxy setting sets (interactive and service
 * context) go through the installer engine's setting functions, and one Windows service is managed
 * through the service control manager. LoadIniFile must run first, because it sets IniFile, which
 * every ini read and write and the install-path logic use. Each Save method writes one group of
 * properties and joins the results with non-short-circuit &, so every key is attempted and false
 * means at least one write failed. All service operations go through OnService, which owns the
 * handles and turns a failed action into a German error text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Dorrinex.App.Setup.UpdateServerConfiguration
{
    /// <summary>
    /// Business rules of the configuration: the settings of the section "Update Server" of ISetup.ini,
    /// the proxy settings of the installer engine (extsetup.dll) and the Windows service "DORRINEX
    /// Update Server".
    /// </summary>
    public class UpdateServerBO
    {
        /// <summary>
        /// None means no status could be determined: the manager did not open, the query failed, or
        /// the service failed to open for a reason other than not existing.
        /// </summary>
        public enum ServiceState
        {
            None,
            NotInstalled,
            Running,
            Stopped
        }

        public const string IniFileName = "ISetup.ini";
        public const string IniSection = "Update Server";
        public const string ServiceName = "DORRINEX Update Server";
        public const string ServiceFileName = "UpdateServer.exe";

        private const int SC_MANAGER_ALL_ACCESS = 0xF003F;
        private const int SERVICE_ALL_ACCESS = 0xF01FF;
        private const int SERVICE_WIN32_OWN_PROCESS = 0x10;
        private const int SERVICE_AUTO_START = 2;
        private const int SERVICE_ERROR_NORMAL = 1;
        private const int SERVICE_CONTROL_STOP = 1;
        /// <summary>
        /// A code in the user-defined control range, so the running service has to handle it
        /// itself.
        /// </summary>
        private const int SERVICE_CONTROL_RECONFIGURE = 128;
        private const int SERVICE_STOPPED = 1;
        /// <summary>
        /// GetServiceStatus counts a service that is still stopping as Stopped.
        /// </summary>
        private const int SERVICE_STOP_PENDING = 3;
        private const int ERROR_SERVICE_DOES_NOT_EXIST = 1060;

        /// <summary>
        /// Sequential layout keeps the Win32 field order, so the struct can be passed by ref to
        /// ControlService and QueryServiceStatus.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SERVICE_STATUS
        {
            public int dwServiceType;
            public int dwCurrentState;
            public int dwControlsAccepted;
            public int dwWin32ExitCode;
            public int dwServiceSpecificExitCode;
            public int dwCheckPoint;
            public int dwWaitHint;
        }

        /// <summary>
        /// SetLastError lets OnService report the cause of a failure through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern IntPtr CreateService(IntPtr hSCManager, string lpServiceName, string lpDisplayName, int dwDesiredAccess, int dwServiceType,
            int dwStartType, int dwErrorControl, string lpBinaryPathName, string lpLoadOrderGroup, IntPtr lpdwTagId, string lpDependencies,
            string lpServiceStartName, string lpPassword);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool DeleteService(IntPtr hService);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool StartService(IntPtr hService, int dwNumServiceArgs, string[] lpServiceArgVectors);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool ControlService(IntPtr hService, int dwControl, ref SERVICE_STATUS lpServiceStatus);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool QueryServiceStatus(IntPtr hService, ref SERVICE_STATUS lpServiceStatus);

        public FileInfo IniFile { get; private set; }

        // general
        public string DownloadDir { get; set; }
        public int Schema { get; set; }
        public int Secure { get; set; }
        public bool UpdateAllWorkstations { get; set; }
        public int WorkstationInstallDelay { get; set; }
        public int WorkstationRetryInterval { get; set; }

        // installation
        public bool InstallActivated { get; set; }
        /// <summary>
        /// DateTime.MinValue stands for "not set". It is read back from an empty or unparsable
        /// value and written out as an empty string.
        /// </summary>
        public DateTime InstallDate { get; set; }
        public int InstallDayOfWeek { get; set; }
        public int InstallStartHr { get; set; }
        public int InstallStartMin { get; set; }
        public int InstallEndHr { get; set; }
        public int InstallEndMin { get; set; }
        public bool DbUpdateActivated { get; set; }

        // mail
        public string SmtpHost { get; set; }
        /// <summary>
        /// Kept as text and written unchanged, with no numeric check.
        /// </summary>
        public string SmtpPort { get; set; }
        public string SmtpUser { get; set; }
        /// <summary>
        /// Held in plain text here; only the ini value is encrypted (see SaveMailSettings and
        /// LoadIniFile).
        /// </summary>
        public string SmtpPassword { get; set; }
        public bool SmtpSpa { get; set; }
        public bool SmtpSsl { get; set; }
        public string SmtpSender { get; set; }
        public string SmtpRecipients { get; set; }

        // service
        public bool ServiceActivated { get; set; }
        public int DownloadHr { get; set; }
        public int DownloadMin { get; set; }
        public int DownloadInterval { get; set; }

        // proxy
        public ProxySettings InteractiveProxySettings { get; set; }

        /// <summary>
        /// Separate proxy of the service; null while the service context holds none.
        /// </summary>
        public ProxySettings ServiceProxySettings { get; set; }

        /// <summary>
        /// Result of the last GetServiceStatus call; None until that method has run.
        /// </summary>
        public ServiceState ServiceStatus { get; private set; }

        /// <summary>
        /// Reads ISetup.ini of the given directory and the proxy settings. Missing keys give the
        /// defaults; false when the ini file does not exist.
        /// </summary>
        public bool LoadIniFile(string directory)
        {
            // Must be set before any Read call, since ReadString and ReadInt pass IniFile.FullName
            // to the private-profile functions.
            IniFile = new FileInfo(Path.Combine(directory, IniFileName));

            DownloadDir = ReadString("DownloadDir");
            Schema = ReadInt("Schema", 0);
            Secure = ReadInt("Secure", 1);
            UpdateAllWorkstations = ReadInt("UpdateAllWorkstations", 0) != 0;
            WorkstationInstallDelay = ReadInt("WorkstationInstallDelay", 15);
            WorkstationRetryInterval = ReadInt("WorkstationRetryInterval", 15);

            InstallActivated = ReadInt("InstallActivated", 1) != 0;
            DateTime installDate;
            // Needs exactly the invariant pattern "yyyy-MM-dd HH:mm". Empty text, seconds or any
            // other layout gives MinValue.
            InstallDate = DateTime.TryParseExact(ReadString("InstallDate"), "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out installDate)
                              ? installDate : DateTime.MinValue;
            InstallDayOfWeek = ReadInt("InstallDayOfWeek", 0);
            InstallStartHr = ReadInt("InstallStartHr", 0);
            InstallStartMin = ReadInt("InstallStartMin", 0);
            InstallEndHr = ReadInt("InstallEndHr", 0);
            InstallEndMin = ReadInt("InstallEndMin", 0);
            DbUpdateActivated = ReadInt("DbUpdateActivated", 0) != 0;

            SmtpHost = ReadString("SMTPHost");
            SmtpPort = ReadString("SMTPPort");
            SmtpUser = ReadString("SMTPUser");
            // The ini value stores each '=' as "\=", so the escape is undone before Base64
            // decoding. Decrypt returns an empty string for an empty or undecodable value.
            SmtpPassword = Decrypt(ReadString("SMTPPassword").Replace(@"\=", "="));
            SmtpSpa = ReadInt("SMTPSpa", 0) != 0;
            SmtpSsl = ReadInt("SMTPSsl", 0) != 0;
            SmtpSender = ReadString("SMTPSender");
            SmtpRecipients = ReadString("SMTPRecipient");

            ServiceActivated = ReadInt("ServiceActivated", 1) != 0;
            DownloadHr = ReadInt("DownloadHr", 0);
            DownloadMin = ReadInt("DownloadMin", 0);
            DownloadInterval = ReadInt("DownloadInterval", 0);

            InteractiveProxySettings = ReadProxySettings(DllImportUpdateServerAndProxy.SettingFlags.ASETTING_FLAG_STRING);
            // The interactive context always yields settings (falling back to the standard ones),
            // while the service context may yield null.
            ServiceProxySettings = ReadProxySettings(DllImportUpdateServerAndProxy.SettingFlags.ASETTING_FLAG_SERVICE_CONTEXT);

            // A missing file still leaves every property at its default, because the profile
            // functions return the supplied defaults; the return value only reports whether the
            // file exists.
            return IniFile.Exists;
        }

        public bool SaveGeneralSettings()
        {
            // Single & instead of && so a failed key does not stop the remaining keys from being
            // written.
            return Write("DownloadDir", DownloadDir) & Write("Schema", Schema) & Write("Secure", Secure) &
                   Write("UpdateAllWorkstations", UpdateAllWorkstations ? 1 : 0) &
                   Write("WorkstationInstallDelay", WorkstationInstallDelay) & Write("WorkstationRetryInterval", WorkstationRetryInterval);
        }

        public bool SaveInstallationSettings()
        {
            return Write("InstallActivated", InstallActivated ? 1 : 0) &
                   Write("InstallDate", InstallDate == DateTime.MinValue ? "" : InstallDate.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)) &
                   Write("InstallDayOfWeek", InstallDayOfWeek) & Write("InstallStartHr", InstallStartHr) & Write("InstallStartMin", InstallStartMin) &
                   Write("InstallEndHr", InstallEndHr) & Write("InstallEndMin", InstallEndMin) & Write("DbUpdateActivated", DbUpdateActivated ? 1 : 0);
        }

        /// <summary>
        /// Writes the SMTP keys that the notification program (FenleBex) reads; the password
        /// encrypted as it decrypts it.
        /// </summary>
        public bool SaveMailSettings()
        {
            // Base64 padding '=' is escaped as "\=", the reverse of the step in LoadIniFile. An
            // empty password is stored as an empty string, so it reads back as empty without
            // decryption.
            var password = string.IsNullOrEmpty(SmtpPassword) ? "" : Encrypt(SmtpPassword).Replace("=", @"\=");
            return Write("SMTPHost", SmtpHost) & Write("SMTPPort", SmtpPort) & Write("SMTPUser", SmtpUser) & Write("SMTPPassword", password) &
                   Write("SMTPSpa", SmtpSpa ? 1 : 0) & Write("SMTPSsl", SmtpSsl ? 1 : 0) & Write("SMTPSender", SmtpSender) &
                   Write("SMTPRecipient", SmtpRecipients);
        }

        public bool SaveServiceSettings()
        {
            return Write("ServiceActivated", ServiceActivated ? 1 : 0) & Write("DownloadHr", DownloadHr) & Write("DownloadMin", DownloadMin) &
                   Write("DownloadInterval", DownloadInterval);
        }

        /// <summary>
        /// Writes the interactive proxy settings; user and password go through ProxyCryptography
        /// when encryptCredentials is set.
        /// </summary>
        public bool SaveNormalProxySettings(bool encryptCredentials)
        {
            return WriteProxySettings(InteractiveProxySettings, DllImportUpdateServerAndProxy.SettingFlags.ASETTING_FLAG_STRING, encryptCredentials);
        }

        public bool SaveServiceProxySettings()
        {
            // Returns false without writing when there are no service settings. Service
            // credentials are always encrypted.
            return ServiceProxySettings != null &&
                   WriteProxySettings(ServiceProxySettings, DllImportUpdateServerAndProxy.SettingFlags.ASETTING_FLAG_SERVICE_CONTEXT, true);
        }

        public void DeleteServiceProxySection()
        {
            // Writes a null value for each of the five proxy keys in the service context; the
            // individual results are ignored.
            foreach (var key in ProxyKeys)
            {
                DllImportUpdateServerAndProxy.NetWriteSetting(key, null, DllImportUpdateServerAndProxy.SettingFlags.ASETTING_FLAG_SERVICE_CONTEXT);
            }
        }

        /// <summary>
        /// Factory settings: the Internet Explorer settings, nothing else. They are stored at once.
        /// </summary>
        public void ResetProxySettings()
        {
            InteractiveProxySettings = StandardProxySettings();
            // The result of the save is ignored, so the in-memory settings are reset even if
            // writing fails.
            SaveNormalProxySettings(true);
        }

        public bool IsEqualToInteractiveProxySettingsOrStandard(ProxySettings settings)
        {
            // AreEqual treats null and empty strings as equal, so settings differing only in that
            // respect count as equal.
            return AreEqual(settings, InteractiveProxySettings) || AreEqual(settings, StandardProxySettings());
        }

        /// <summary>
        /// Empty when the address is a valid host name or IP address, else the error text.
        /// </summary>
        public string ValidateProxyServerAddress(string address)
        {
            return Uri.CheckHostName(address.Trim()) == UriHostNameType.Unknown ? "Ungültige Proxy-Server-Adresse." : "";
        }

        /// <summary>
        /// Hash of a body file path as the notification program checks it.
        /// </summary>
        public uint GetHash(string key)
        {
            uint prime = 7;
            uint add = 5;
            uint hash = 0;

            if (!string.IsNullOrEmpty(key))
            {
                // Each step computes prime = 2 * prev - 1 after the first: 7 → 11 → 21 → 41 → 81 →
                // … → 83886081 → 167772161, where the loop stops. Every non-empty key uses that
                // final multiplier.
                while (prime < 99999999)
                {
                    prime = prime + add - 1;
                    add = prime;
                }

                for (int i = 0; i < key.Length; i++)
                {
                    // Each character is cut to its low byte. The arithmetic wraps in uint, and a
                    // uint shift uses only the low five bits of its count, so shifts of 32 to 36
                    // become 0 to 4.
                    hash = (hash + ((byte)key[i]) * prime + ((hash) >> (((int)(hash) & 31) + 5)));
                }
            }
            // Result lies in 0..99999998; an empty or null key gives 0.
            return hash % 99999999;
        }

        /// <summary>
        /// Queries the service manager and keeps the result in ServiceStatus.
        /// </summary>
        public ServiceState GetServiceStatus()
        {
            // Reset first, so a manager that cannot be opened leaves None.
            ServiceStatus = ServiceState.None;
            OnService(null, "", (manager, service) =>
            {
                var status = new SERVICE_STATUS();
                if (service == IntPtr.Zero)
                {
                    // Reads the last Win32 error recorded after OpenService returned no handle;
                    // any other open failure leaves None.
                    if (Marshal.GetLastWin32Error() == ERROR_SERVICE_DOES_NOT_EXIST)
                    {
                        ServiceStatus = ServiceState.NotInstalled;
                    }
                }
                else if (QueryServiceStatus(service, ref status))
                {
                    ServiceStatus = status.dwCurrentState == SERVICE_STOPPED || status.dwCurrentState == SERVICE_STOP_PENDING
                                        ? ServiceState.Stopped : ServiceState.Running;
                }
                // Always true, so OnService produces no error text; the outcome is held only in
                // ServiceStatus.
                return true;
            });
            return ServiceStatus;
        }

        /// <summary>
        /// Installs the service with the service program of the given directory, or of the ini
        /// file's directory when it is empty.
        /// </summary>
        public string InstallService(EventHandler onExit, string directory)
        {
            // Falls back to the ini file's directory, so LoadIniFile must have run.
            var file = Path.Combine(string.IsNullOrEmpty(directory) ? IniFile.DirectoryName : directory, ServiceFileName);
            return OnService(onExit, "Der Dienst konnte nicht installiert werden", (manager, service) =>
            {
                // The path is quoted so spaces in it do not split the command line. The service
                // starts automatically in its own process, and a null start name means it runs as
                // LocalSystem.
                var created = CreateService(manager, ServiceName, ServiceName, SERVICE_ALL_ACCESS, SERVICE_WIN32_OWN_PROCESS, SERVICE_AUTO_START,
                                            SERVICE_ERROR_NORMAL, "\"" + file + "\"", null, IntPtr.Zero, null, null, null);
                // Fails, among other cases, when a service of this name already exists; OnService
                // then reports the error code.
                if (created == IntPtr.Zero)
                {
                    return false;
                }
                // Only the newly created handle is closed here; the handle OnService opened is
                // closed there.
                WinApiIniFunctions.CloseServiceHandle(created);
                return true;
            });
        }

        /// <summary>
        /// Stops and removes the service. The service manager removes it by name, wherever its
        /// program (in the given directory) lies.
        /// </summary>
        public string UninstallService(EventHandler onExit, string directory)
        {
            return OnService(onExit, "Der Dienst konnte nicht entfernt werden", (manager, service) =>
            {
                var status = new SERVICE_STATUS();
                // A stop is requested unless the service is already stopped. Deletion follows
                // immediately, and the service manager removes the service once it has stopped and
                // its handles are closed.
                if (service != IntPtr.Zero && QueryServiceStatus(service, ref status) && status.dwCurrentState != SERVICE_STOPPED)
                {
                    ControlService(service, SERVICE_CONTROL_STOP, ref status);
                }
                // A service that is not installed yields false and therefore an error text.
                return service != IntPtr.Zero && DeleteService(service);
            });
        }

        public string StartService(EventHandler onExit)
        {
            // The inner call resolves to the imported three-parameter StartService, not this
            // method.
            return OnService(onExit, "Der Dienst konnte nicht gestartet werden", (manager, service) => service != IntPtr.Zero && StartService(service, 0, null));
        }

        public string StopService(EventHandler onExit)
        {
            return OnService(onExit, "Der Dienst konnte nicht angehalten werden", (manager, service) =>
            {
                var status = new SERVICE_STATUS();
                return service != IntPtr.Zero && ControlService(service, SERVICE_CONTROL_STOP, ref status);
            });
        }

        /// <summary>
        /// Tells a running service to read its settings again.
        /// </summary>
        public void ReconfigService(string iniPath)
        {
            // Does nothing unless the service is running; any failure of the control call is not
            // returned.
            if (GetServiceStatus() == ServiceState.Running)
            {
                OnService(null, "", (manager, service) =>
                {
                    var status = new SERVICE_STATUS();
                    return service != IntPtr.Zero && ControlService(service, SERVICE_CONTROL_RECONFIGURE, ref status);
                });
            }
        }

        /// <summary>
        /// Path of the installed service program, empty when the service is not installed.
        /// </summary>
        public string GetServiceInstallFilePath()
        {
            var path = "";
            OnService(null, "", (manager, service) =>
            {
                uint needed;
                if (service == IntPtr.Zero)
                {
                    return false;
                }
                // The first call, with no buffer, only obtains the required size. Its failure is
                // expected and ignored.
                WinApiIniFunctions.QueryServiceConfig(service, IntPtr.Zero, 0, out needed);
                var buffer = Marshal.AllocHGlobal((int)needed);
                try
                {
                    if (WinApiIniFunctions.QueryServiceConfig(service, buffer, needed, out needed))
                    {
                        var config = new WinApiIniFunctions.QUERY_SERVICE_CONFIG();
                        Marshal.PtrToStructure(buffer, config);
                        // InstallService writes the binary path in quotes, so surrounding quotes
                        // and blanks are trimmed to get a plain file path.
                        path = config.lpBinaryPathName.Trim().Trim('"');
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(buffer);
                }
                // Returns true even if the query failed, leaving the path empty.
                return true;
            });
            return path;
        }

        /// <summary>
        /// A warning when the service is installed from another directory than the one this
        /// configuration runs from, else empty. installPath receives the service's directory.
        /// </summary>
        public string GetWrongStartPathWarning(out string installPath)
        {
            installPath = "";
            var file = GetServiceInstallFilePath();
            if (string.IsNullOrWhiteSpace(file))
            {
                return "";
            }

            installPath = Path.GetDirectoryName(file);
            // Compares full paths case-insensitively after removing trailing separators, so
            // "C:\App\" and "c:\app" count as the same directory.
            if (string.Equals(Path.GetFullPath(installPath).TrimEnd('/', '\\'), Path.GetFullPath(IniFile.DirectoryName).TrimEnd('/', '\\'),
                              StringComparison.OrdinalIgnoreCase))
            {
                return "";
            }

            return "Der DORRINEX Update Server Dienst ist für die Version im Verzeichnis \"" + installPath +
                   "\" installiert, diese Konfiguration wurde aus \"" + IniFile.DirectoryName + "\" gestartet. Möchten Sie die Konfiguration beenden?";
        }

        /// <summary>
        /// Runs an action on the opened service manager and service (IntPtr.Zero when not
        /// installed), then calls onExit. Gives the error text, empty on success.
        /// </summary>
        private string OnService(EventHandler onExit, string errorText, Func<IntPtr, IntPtr, bool> action)
        {
            var message = "";
            // Full access to the service manager usually needs administrative rights; without them
            // only the "kein Zugriff" text is returned.
            var manager = WinApiIniFunctions.OpenSCManager(null, null, SC_MANAGER_ALL_ACCESS);
            if (manager == IntPtr.Zero)
            {
                message = errorText + ": kein Zugriff auf die Dienstverwaltung.";
            }
            else
            {
                // The handle may be IntPtr.Zero when the service is missing or cannot be opened;
                // each action checks for that itself.
                var service = WinApiIniFunctions.OpenService(manager, ServiceName, SERVICE_ALL_ACCESS);
                if (!action(manager, service))
                {
                    // The error code is read right after the action, so it reflects the action's
                    // last failing Win32 call.
                    message = errorText + " (Fehler " + Marshal.GetLastWin32Error() + ").";
                }
                if (service != IntPtr.Zero)
                {
                    WinApiIniFunctions.CloseServiceHandle(service);
                }
                WinApiIniFunctions.CloseServiceHandle(manager);
            }

            // onExit runs on success and failure alike, after all handles are closed.
            if (onExit != null)
            {
                onExit(this, EventArgs.Empty);
            }
            return message;
        }

        /// <summary>
        /// The five keys that DeleteServiceProxySection clears.
        /// </summary>
        private static readonly DllImportUpdateServerAndProxy.ENUM_ASETTING_KEY[] ProxyKeys =
        {
            DllImportUpdateServerAndProxy.ENUM_ASETTING_KEY.ASETTING_KEY_PROXYENABLE,
            DllImportUpdateServerAndProxy.ENUM_ASETTING_KEY.ASETTING_KEY_PROXYSERVER,
            DllImportUpdateServerAndProxy.ENUM_ASETTING_KEY.ASETTING_KEY_PROXYOVERRIDE,
            DllImportUpdateServerAndProxy.ENUM_ASETTING_KEY.ASETTING_KEY_PROXYUSER,
            DllImportUpdateServerAndProxy.ENUM_ASETTING_KEY.ASETTING_KEY_PROXYPASSWORD
        };

        private static ProxySettings StandardProxySettings()
        {
            return new ProxySettings((int)DllImportUpdateServerAndProxy.ProxyMode.AM_AUTOMATIC_PROXY_IE_SETTINGS, "", "", "", "");
        }

        private static bool AreEqual(ProxySettings a, ProxySettings b)
        {
            return a != null && b != null && a.Enabled == b.Enabled && (a.Server ?? "") == (b.Server ?? "") && (a.User ?? "") == (b.User ?? "") &&
                   (a.Password ?? "") == (b.Password ?? "") && (a.Override ?? "") == (b.Override ?? "");
        }

        /// <summary>
        /// Null for the service context while it holds no proxy mode; the interactive context
        /// falls back to the standard settings.
        /// </summary>
        private static ProxySettings ReadProxySettings(DllImportUpdateServerAndProxy.SettingFlags context)
        {
            var value = new StringBuilder(4096);
            // The INTEGER flag is added for the enable key only, matching how WriteProxySettings
            // stores it. A zero return means nothing is stored in this context.
            var stored = DllImportUpdateServerAndProxy.NetGetSetting(DllImportUpdateServerAndProxy.ENUM_ASETTING_KEY.ASETTING_KEY_PROXYENABLE, value,
                                                                     context | DllImportUpdateServerAndProxy.SettingFlags.ASETTING_FLAG_INTEGER) != 0;
            int enabled;
            if (!stored || !int.TryParse(value.ToString(), out enabled))
            {
                // A missing or non-numeric mode is how the service context shows that it has no
                // settings of its own.
                return context == DllImportUpdateServerAndProxy.SettingFlags.ASETTING_FLAG_SERVICE_CONTEXT ? null : StandardProxySettings();
            }

            // Only user and password are decrypted; server and override are stored in plain text.
            return new ProxySettings(enabled,
                                     GetSetting(DllImportUpdateServerAndProxy.ENUM_ASETTING_KEY.ASETTING_KEY_PROXYSERVER, context),
                                     ProxyCryptography.DecryptSettingString(GetSetting(DllImportUpdateServerAndProxy.ENUM_ASETTING_KEY.ASETTING_KEY_PROXYUSER, context)),
                                     ProxyCryptography.DecryptSettingString(GetSetting(DllImportUpdateServerAndProxy.ENUM_ASETTING_KEY.ASETTING_KEY_PROXYPASSWORD, context)),
                                     GetSetting(DllImportUpdateServerAndProxy.ENUM_ASETTING_KEY.ASETTING_KEY_PROXYOVERRIDE, context));
        }

        private static string GetSetting(DllImportUpdateServerAndProxy.ENUM_ASETTING_KEY key, DllImportUpdateServerAndProxy.SettingFlags context)
        {
            var value = new StringBuilder(4096);
            DllImportUpdateServerAndProxy.NetGetSetting(key, value, context);
            return value.ToString();
        }

        private static bool WriteProxySettings(ProxySettings settings, DllImportUpdateServerAndProxy.SettingFlags context, bool encryptCredentials)
        {
            // Null credentials become empty strings before encryption, so every key receives a
            // value.
            var user = settings.User ?? "";
            var password = settings.Password ?? "";
            if (encryptCredentials)
            {
                user = ProxyCryptography.EncryptSettingString(user);
                password = ProxyCryptography.EncryptSettingString(password);
            }
            // Enabled is written as invariant integer text with the INTEGER flag, mirroring
            // ReadProxySettings.
            return DllImportUpdateServerAndProxy.NetWriteSetting(DllImportUpdateServerAndProxy.ENUM_ASETTING_KEY.ASETTING_KEY_PROXYENABLE,
                                                                 settings.Enabled.ToString(CultureInfo.InvariantCulture),
                                                                 context | DllImportUpdateServerAndProxy.SettingFlags.ASETTING_FLAG_INTEGER) &
                   DllImportUpdateServerAndProxy.NetWriteSetting(DllImportUpdateServerAndProxy.ENUM_ASETTING_KEY.ASETTING_KEY_PROXYSERVER, settings.Server ?? "", context) &
                   DllImportUpdateServerAndProxy.NetWriteSetting(DllImportUpdateServerAndProxy.ENUM_ASETTING_KEY.ASETTING_KEY_PROXYOVERRIDE, settings.Override ?? "", context) &
                   DllImportUpdateServerAndProxy.NetWriteSetting(DllImportUpdateServerAndProxy.ENUM_ASETTING_KEY.ASETTING_KEY_PROXYUSER, user, context) &
                   DllImportUpdateServerAndProxy.NetWriteSetting(DllImportUpdateServerAndProxy.ENUM_ASETTING_KEY.ASETTING_KEY_PROXYPASSWORD, password, context);
        }

        private string ReadString(string key)
        {
            // A missing key or file yields an empty string.
            return WinApiIniFunctions.GetPrivateProfileString(IniSection, key, "", IniFile.FullName);
        }

        private int ReadInt(string key, int defaultValue)
        {
            // A missing key or file yields defaultValue.
            return WinApiIniFunctions.GetPrivateProfileInt(IniSection, key, defaultValue, IniFile.FullName);
        }

        private bool Write(string key, string value)
        {
            // Null is turned into an empty string because a null value would delete the key
            // instead of clearing it.
            return WinApiIniFunctions.WritePrivateProfileString(IniSection, key, value ?? "", IniFile.FullName);
        }

        private bool Write(string key, int value)
        {
            return Write(key, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Counterpart of the notification program's decryption of SMTPPassword.
        /// </summary>
        private static string Encrypt(string plainText)
        {
            // UTF-8 bytes are encrypted, then Base64-encoded; LoadIniFile and Decrypt run the
            // reverse path.
            return Convert.ToBase64String(Rijndael(Encoding.UTF8.GetBytes(plainText), true));
        }

        private static string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return "";
            }

            try
            {
                // Bad Base64, wrong padding or a wrong key all throw, and every such failure
                // returns an empty password.
                return Encoding.UTF8.GetString(Rijndael(Convert.FromBase64String(cipherText), false));
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// AES-CBC with the key, salt and vector of the notification program.
        /// </summary>
        private static byte[] Rijndael(byte[] input, bool encrypt)
        {
            // The key is derived again on each call: PasswordDeriveBytes with SHA1 and two
            // iterations gives 32 bytes, a 256-bit key. The IV is 16 ASCII bytes. Both must stay
            // identical to the notification program's values, or stored passwords no longer
            // decrypt.
            var key = new PasswordDeriveBytes("<decryption-password>", Encoding.ASCII.GetBytes("<salt>"), "SHA1", 2).GetBytes(256 / 8);
            var initialVector = Encoding.ASCII.GetBytes("<init-vector-16>");
            // CBC with the default 128-bit block and PKCS7 padding. This lets TransformFinalBlock
            // process the whole input in one call.
            using (var symmetricKey = new RijndaelManaged { Mode = CipherMode.CBC })
            using (var transform = encrypt ? symmetricKey.CreateEncryptor(key, initialVector) : symmetricKey.CreateDecryptor(key, initialVector))
            {
                return transform.TransformFinalBlock(input, 0, input.Length);
            }
        }
    }
}
