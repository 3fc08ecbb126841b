/*
 * Declares the kernel32 functions that read string and integer values from a section of an ini
 * file, used for every SMTP setting.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Dorrinex.App.Setup.NotificationSMTPClient
{
  class WinApi
  {
    [DllImport("kernel32.dll")]
    public static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);

    [DllImport("kernel32.dll")]
    public static extern int GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName);
  }
}
