/*
 * Reads integer settings from an ini file: each call passes section, key, default and the stored
 * file name to the kernel32 profile function, which returns the default when the key is absent.
 */
using System.Runtime.InteropServices;

namespace Dorrinex.Sys.Win32
{
  /// <summary>
  /// Liest eine Ini-Datei über die Profil-Funktionen von kernel32.
  /// </summary>
  public class IniFile
  {
    [DllImport("kernel32.dll")]
    private static extern int GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName);

    private readonly string _fileName;

    public IniFile(string fileName)
    {
      _fileName = fileName;
    }

    public int ReadIniInt32(string section, string key, int defaultValue)
    {
      return GetPrivateProfileInt(section, key, defaultValue, _fileName);
    }
  }
}
