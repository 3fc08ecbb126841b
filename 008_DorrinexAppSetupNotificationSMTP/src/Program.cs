/*
 * Sends one notification mail from the command line and reports the outcome through the exit code
 * and an error file. It first tries to set the process-wide default web proxy from values read
 * through the native NetGetSetting wrapper, decoding user and password with ProxyCryptography, and
 * ignores any failure there. It then makes sure a Protokoll folder exists beside the executable
 * and parses the arguments. It gets the SMTPNotification singleton and calls the SendNotification
 * overload that matches the number of positional arguments. On failure the notification's ErrorLog
 * or a usage text goes to Protokoll\email.err and -1 is returned; on success that file is deleted.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Dorrinex.App.Setup.NotificationSMTPClient
{
  internal class Program
  {
    /// <summary>
    /// usage: FenleBex.exe [-inifile "IniPfad" "Inisektion"] "MailinhaltPfad" MailinhaltHash [von Empfängerliste]
    /// </summary>
    public static int Main(string[] args)
    {
      // Exit code: -1 after a failed send, a bad argument or an exception inside the main block, 0
      // after a successful send; the branch where the executable folder is not found leaves it at
      // 0.
      int ret = 0;
      // Holds SendNotification's result; together with smtp being non-null it decides between
      // writing the error file and deleting it.
      bool send = false;
      SMTPNotification smtp = null;
      // Opened on the first error that has to be reported and closed once at the end of Main,
      // which flushes what was written.
      TextWriter tw = null;

      // Folder of the running executable; the log folder is created beneath it.
      DirectoryInfo di = new DirectoryInfo(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location));
      if (di.Exists)
      {
        {
          DirectoryInfo baseDirectory;

          string logPath;

          try
          {
            // One 4096-character buffer is reused for every proxy setting the native call writes
            // into.
            StringBuilder szSetting = new StringBuilder(4096);

            DllImport.NetGetSetting(DllImport.ENUM_ASETTING_KEY.ASETTING_KEY_PROXYENABLE, szSetting, DllImport.SettingFlags.ASETTING_FLAG_STRING);
            // The proxy is set only when the enable value parses to a nonzero integer, e.g. "1"
            // gives true and "0" gives false; a non-numeric value throws and the catch below
            // leaves the default proxy as it is.
            if (!string.IsNullOrEmpty(szSetting.ToString()) && Convert.ToBoolean(int.Parse(szSetting.ToString())))
            {
              szSetting.Clear();
              DllImport.NetGetSetting(DllImport.ENUM_ASETTING_KEY.ASETTING_KEY_PROXYSERVER, szSetting, DllImport.SettingFlags.ASETTING_FLAG_STRING);

              if (!string.IsNullOrEmpty(szSetting.ToString()))
              {
                // Replaces the process-wide default proxy used by WebRequest; the credentials
                // below are attached to this object.
                WebRequest.DefaultWebProxy = new WebProxy(szSetting.ToString());

                szSetting.Clear();
                DllImport.NetGetSetting(DllImport.ENUM_ASETTING_KEY.ASETTING_KEY_PROXYUSER, szSetting, DllImport.SettingFlags.ASETTING_FLAG_STRING);
                // The stored user name is encoded; DecryptSettingString turns it back into text
                // before it is split into domain and user.
                string user = ProxyCryptography.DecryptSettingString(szSetting.ToString());
                // Without a stored user the proxy gets the credentials of the current Windows
                // logon.
                if (string.IsNullOrEmpty(user))
                {
                  WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
                }
                else
                {
                  string domain = "";
                  if (user.Contains("\\"))
                  {
                    string[] temp = user.Split('\\');
                    if (temp.Length > 1)
                    {
                      domain = temp[0];
                      user = temp[1];
                    }
                  }
                  else if (user.Contains("@"))
                  {
                    string[] temp = user.Split('@');
                    if (temp.Length > 1)
                    {
                      domain = temp[1];
                      user = temp[0];
                    }
                  }

                  DllImport.NetGetSetting(DllImport.ENUM_ASETTING_KEY.ASETTING_KEY_PROXYPASSWORD, szSetting, DllImport.SettingFlags.ASETTING_FLAG_STRING);
                  string password = ProxyCryptography.DecryptSettingString(szSetting.ToString());
                  // An empty domain or "." produces a credential without a domain part.
                  if (string.IsNullOrEmpty(domain) || domain.Equals("."))
                  {
                    WebRequest.DefaultWebProxy.Credentials = new NetworkCredential(user, password);
                  }
                  else
                  {
                    WebRequest.DefaultWebProxy.Credentials = new NetworkCredential(user, password, domain);
                  }
                }
              }
            }
          }
          // ignoriere Systemeinträge - wenn es keine gibt, dann soll so weitergemacht werden als gäbe es sie auch
          catch
          {
          }

          // Errors of the main path go to Protokoll\email.err below the executable folder; the
          // folder is created when missing.
          baseDirectory = new DirectoryInfo(Path.Combine(di.FullName, "Protokoll"));
          if (!baseDirectory.Exists)
          {
            baseDirectory.Create();
            // Refresh updates the cached Exists flag, which the later baseDirectory.Exists checks
            // read; without it they would still see false.
            baseDirectory.Refresh();
          }
          logPath = Path.Combine(baseDirectory.FullName, "email.err");

          try
          {
            // Index of the first positional argument: 0 normally, 3 after "-inifile path section".
            int argPos = 0;
            string iniPath = "";
            string iniSection = "";
            // The -inifile form needs at least five arguments: switch, ini path, section, body
            // path and hash.
            if (args.Length > 1 && args[0].ToUpper().Equals("-INIFILE"))
            {
              if (args.Length < 5)
              {
                ret = -1;
                try
                {
                  tw = new StreamWriter(logPath);
                  tw.WriteLine("Argument \"-Inifile\" angegeben, aber es fehlt der Pfad, die Sektion, die Body-Txt oder der Hash.");
                }
                catch { }
              }
              else
              {
                argPos = 3;
                iniPath = args[1];
                // A missing ini file sets ret to -1, which skips every send branch below and leads
                // to the usage text in the error file.
                if (File.Exists(iniPath))
                {
                  iniSection = args[2];
                }
                else
                {
                  ret = -1;
                  try
                  {
                    tw = new StreamWriter(logPath);
                    tw.WriteLine("Ini-Datei \"" + iniPath + "\" existiert nicht.");
                  }
                  catch { }
                }
              }
            }
            // The count of positional arguments picks the overload: 2 means body path and hash, 3
            // adds the sender, 4 adds the recipient list; e.g. "-inifile a.ini S body.txt 123"
            // gives 5 - 3 = 2.
            if (args.Length - argPos == 2 && ret == 0)
            {
              try
              {
                // Bestimmtheit wird durch den Test im if sichergestellt
                uint hash = uint.Parse(args[argPos + 1]);
                // GetInstance returns null for an empty body path; the following call then throws
                // and ends in the catch, as does a hash that is not a valid uint.
                smtp = SMTPNotification.GetInstance(args[argPos + 0].Trim(), hash, iniPath, iniSection);

                // A null sender makes SendNotification use the default display name and Reply-To
                // and read recipients from the ini file.
                send = smtp.SendNotification(null);
              }
              catch
              {
                try
                {
                  tw = new StreamWriter(logPath);
                  tw.WriteLine("Falsches Argument " + args[argPos + 1]);
                }
                catch { }
              }
            }
            else if (args.Length - argPos == 3 && ret == 0)
            {
              try
              {
                // Bestimmtheit wird durch den Test im if sichergestellt
                uint hash = uint.Parse(args[argPos + 1]);
                smtp = SMTPNotification.GetInstance(args[argPos + 0].Trim(), hash, iniPath, iniSection);

                // Three positionals: the third is the sender, recipients still come from the
                // SMTPRecipient ini entry.
                send = smtp.SendNotification(args[argPos + 2].Trim());
              }
              catch
              {
                try
                {
                  tw = new StreamWriter(logPath);
                  tw.WriteLine("Falsches Argument " + args[argPos + 2]);
                }
                catch { }
              }
            }
            else if (args.Length - argPos == 4 && ret == 0)
            {
              try
              {
                // Bestimmtheit wird durch den Test im if sichergestellt
                uint hash = uint.Parse(args[argPos + 1]);
                smtp = SMTPNotification.GetInstance(args[argPos + 0].Trim(), hash, iniPath, iniSection);

                // Four positionals: the fourth is a semicolon-separated recipient list that
                // replaces the ini entry.
                send = smtp.SendNotification(args[argPos + 2].Trim(), args[argPos + 3].Trim());
              }
              catch
              {
                try
                {
                  tw = new StreamWriter(logPath);
                  tw.WriteLine("Falsches Argument " + args[argPos + 2]);
                }
                catch { }
              }
            }
            else if (ret == 0)
            {
              // Any other count only prints usage; smtp stays null, so the block below still
              // writes the error file and sets ret to -1.
              Console.WriteLine("Verwendung: FenleBex.exe [-inifile \"IniPfad\" \"Inisektion\"] \"MailinhaltPfad\" MailinhaltHash [Absender Empfängerliste]");
              Console.WriteLine("     Absender- und Empfängerangabe optional, jedoch kann nicht nur einer der Parameter angegeben werden.");
            }

            // smtp is null when no send branch ran or GetInstance failed; send is false when
            // SendNotification reported any problem, even if the mail went out.
            if (smtp == null || !send)
            {
              if (!baseDirectory.Exists)
              {
                Console.WriteLine(baseDirectory.FullName + " existiert nicht");
              }
              else
              {
                if (smtp != null)
                {
                  try
                  {
                    if (tw == null)
                    {
                      tw = new StreamWriter(logPath);
                    }
                    // ErrorLog starts with a timestamp and holds every message collected during
                    // the send attempt.
                    tw.Write(smtp.ErrorLog);
                  }
                  catch { }
                }
                else
                {
                  try
                  {
                    if (tw == null)
                    {
                      tw = new StreamWriter(logPath);
                    }

                    tw.WriteLine("Fehlerhafte Ausführung");
                    tw.WriteLine("Verwendung: FenleBex.exe [-inifile \"IniPfad\" \"Inisektion\"] \"MailinhaltPfad\" MailinhaltHash [Absender Empfängerliste]");
                  }
                  catch { }
                }
              }

              ret = -1;
            }
            else
            {
              if (!baseDirectory.Exists)
              {
                Console.WriteLine(baseDirectory.FullName + " existiert nicht");
              }
              else
              {
                // Closing the writer first releases a handle on the file so that the delete can
                // succeed.
                if (tw != null)
                {
                  tw.Close();
                }
                // Removes an error file left by an earlier failed run, so its presence always
                // means the last run failed.
                File.Delete(logPath);
              }
            }
          }
          catch
          {
            // Any unexpected exception in the main block, e.g. from File.Delete, ends as exit code
            // -1.
            ret = -1;
          }
        }
      }
      else
      {
        try
        {
          // When the executable folder is not found, the message goes to email.err directly beside
          // the executable instead of the Protokoll folder.
          tw = new StreamWriter(Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "email.err"));
        }
        catch { }
        if (tw != null)
        {
          tw.WriteLine("Fehler beim Auslesen des Internet-Assistent-Ordners.");
        }
      }

      // ignoriere jegliche Fehlermeldung
      if (tw != null)
      {
        tw.Close();
      }

      return ret;
    }
  }
}
