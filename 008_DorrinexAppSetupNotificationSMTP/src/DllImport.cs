using System.Runtime.InteropServices;
using System.Text;

namespace Dorrinex.App.Setup.NotificationSMTPClient
{
  /// <summary>
  /// Thin wrapper over the native entry point in extsetup.dll. Callers pass typed keys and flags,
  /// and the private extern receives them as raw int and uint.
  /// </summary>
  public class DllImport
  {
    [DllImport("extsetup.dll")]
    // Kapselt die DLL zum Auslesen der Proxy-Einstellungen
    private static extern int NetGetSetting(int iKey, StringBuilder szSetting, uint dwFlags); // Übergebener Schlüssel, der den auszulesenden Wert angibt

    /// <summary>
    /// The value is written into szSetting, and the StringBuilder's capacity sets how much the
    /// native side may fill. The int result is not checked by the callers shown.
    /// </summary>
    public static int NetGetSetting(ENUM_ASETTING_KEY iKey, StringBuilder szSetting, SettingFlags flags = SettingFlags.ASETTING_FLAG_STRING) // Verpackung von NetGetSetting mit Kapselung der ENUM_ASETTING_KEY-Werte
    {
      return NetGetSetting((int)iKey, szSetting, (uint)flags); // Aufruf der Importfunktion mit Cast der übergebenen ENUM-Werte in int
    }

    /// <summary>
    /// Members are passed to the native side as plain ints, so each one must keep its number.
    /// Renumbering or reordering would read a different setting.
    /// </summary>
    public enum ENUM_ASETTING_KEY : int // Enumeration, die die zu übergebenden Schlüsselwerte kapselts
    {
      ASETTING_KEY_PROXYENABLE = 0,
      ASETTING_KEY_PROXYSERVER = 1,
      ASETTING_KEY_PROXYOVERRIDE = 2,
      ASETTING_KEY_PROXYUSER = 3,
      ASETTING_KEY_PROXYPASSWORD = 4,
      ASETTING_KEY_HTTPS = 5,
      ASETTING_KEY_HTTPRELOAD = 6,
      ASETTING_KEY_SCHEMA = 7,
      ASETTING_KEY_DIR = 8,
      ASETTING_KEY_OFFLINE = 9,
      ASETTING_KEY_HTTPHOST = 10,
      ASETTING_KEY_FTPHOST = 11,
      ASETTING_KEY_FILES = 12,
      ASETTING_KEY_HTTPSHOST = 13,
    }

    /// <summary>
    /// STRING is 0, so it is the default and cannot be detected with HasFlag. The other flags are
    /// combined with it by OR.
    /// </summary>
    [System.Flags]
    public enum SettingFlags : uint
    {
      ASETTING_FLAG_STRING = 0x00000000, // (Default) Einem Settings-Wert soll als String interpretiert werden. Wird dieses Flag nicht gesetzt, dann wird dieser als Zeichenkette interpretiert.
      ASETTING_FLAG_INTEGER = 0x00000001, // Einem Settngs-Wert soll als Integer interpretiert werden (zusätzlich zu ASETTING_FLAG_STRING).
      ASETTING_FLAG_CRYPT = 0x00000002, // Einem Settngs-Wert soll als Kryptiert interpretiert werden (zusätzlich zu ASETTING_FLAG_STRING).
      ASETTING_FLAG_HOST = 0x00000004, // Einem Settngs-Wert soll als Kombination zwischen Port und Host interpretiert werden (zusätzlich zu ASETTING_FLAG_STRING).
      ASETTING_FLAG_ISETUP_CONTEXT = 0x00000008, // Der übergebene Schlüssel bezieht sich auf den ISetup-Kontext (nur für interne Zwecke).
      ASETTING_FLAG_APP_CONTEXT = 0x00000010, // Der übergebene Schlüssel bezieht sich auf den AInst-Kontext (nur für interne Zwecke).
    }
  }
}
