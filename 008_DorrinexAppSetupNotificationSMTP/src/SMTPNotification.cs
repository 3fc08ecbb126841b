/*
 * Sends one plain-text mail whose subject, attachment list and body come from a file, with server,
 * port, credentials, SSL, sender and default recipients read from an ini section through WinApi.
 * GetInstance creates the single instance once with the body path, its expected hash and the ini
 * location; later calls return that same instance and ignore their arguments. SendNotification
 * first checks that GetHash of the body path equals the stored hash, then configures the client
 * and builds the message. Problems go into ErrorLog: fatal ones return false at once, others only
 * clear the result flag and the mail is still sent.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Dorrinex.App.Setup.NotificationSMTPClient
{
  public sealed class SMTPNotification
  {
    /// <summary>
    /// Only the first GetInstance call with a non-empty body path fills this field; it is never
    /// reset.
    /// </summary>
    private static SMTPNotification _instance = null;
    /// <summary>
    /// Expected value of GetHash(_bodyPath); without a match SendNotification sends nothing.
    /// </summary>
    private uint _pathHash;
    private SmtpClient client;
    /// <summary>
    /// Capacity of every buffer that receives an ini string; GetPrivateProfileString truncates
    /// longer values to fit.
    /// </summary>
    public const int MaxChars = 4096;
    /// <summary>
    /// Collects messages in the order they occur; Program writes it to the error file when the send
    /// fails.
    /// </summary>
    private StringBuilder _errorLog;
    public StringBuilder ErrorLog
    {
      get { return _errorLog; }
    }
    private string _bodyPath = "";
    private string _iniPath = "";
    private string _iniSection = "";

    private SMTPNotification()
    {
    }

    /// <summary>
    /// An empty bodyPath returns null without creating an instance, so a later call can still
    /// succeed. The ini path and section are kept only when both are non-blank; otherwise
    /// ISetup.ini beside the executable with section "Update Server" is used.
    /// </summary>
    public static SMTPNotification GetInstance(string bodyPath, uint hash, string iniPath, string iniSection)
    {
      if (_instance == null)
      {
        if (string.IsNullOrEmpty(bodyPath))
        {
          return null;
        }

        _instance = new SMTPNotification();
        _instance._bodyPath = bodyPath;
        _instance._pathHash = hash;
        _instance.client = new SmtpClient();
        _instance._errorLog = new StringBuilder();
        _instance._errorLog.AppendLine(DateTime.Now.ToString());

        if (!string.IsNullOrWhiteSpace(iniPath)
            && !string.IsNullOrWhiteSpace(iniSection))
        {
          _instance._iniPath = iniPath;
          _instance._iniSection = iniSection;
        }
        else
        {
          _instance._iniPath = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "ISetup.ini");
          _instance._iniSection = "Update Server";
        }
      }

      return _instance;
    }

    /// <summary>
    /// Decodes a Base64 Rijndael CBC ciphertext with a key derived from Password and Salt by
    /// PasswordDeriveBytes; KeySize 256 gives 256 / 8 = 32 key bytes. Empty input and any failure
    /// both return an empty string, which the caller treats as an undecryptable password.
    /// </summary>
    private string Decrypt(
      String CipherText,
      String Password,
      String Salt = "<salt>",
      String HashAlgorithm = "SHA1",
      Int32 PasswordIterations = 2,
      String InitialVector = "<init-vector-16>",
      Int32 KeySize = 256)
    {
      if (String.IsNullOrEmpty(CipherText))
      {
        return "";
      }

      try
      {
        var initialVectorBytes = Encoding.ASCII.GetBytes(InitialVector);
        var saltValueBytes = Encoding.ASCII.GetBytes(Salt);

        // Restores Base64 padding dropped from the stored value, e.g. 10 characters get 4 - 10 % 4
        // = 2 '=' appended.
        if (CipherText.Length % 4 != 0)
        {
          CipherText = CipherText + new string('=', 4 - (CipherText.Length % 4));
        }

        var cipherTextBytes = Convert.FromBase64String(CipherText);
        var password = new PasswordDeriveBytes(
          Password, saltValueBytes, HashAlgorithm, PasswordIterations);
        var keyBytes = password.GetBytes(KeySize / 8);
        var symmetricKey = new RijndaelManaged();
        symmetricKey.Mode = CipherMode.CBC;
        // Decrypted data is never longer than the ciphertext, so this buffer is large enough;
        // byteCount keeps the number of bytes read so only those are decoded.
        var plainTextBytes = new byte[cipherTextBytes.Length];
        var byteCount = 0;
        using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, initialVectorBytes))
        {
          using (var memoryStream = new MemoryStream(cipherTextBytes))
          {
            using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
            {
              byteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
              memoryStream.Close();
              cryptoStream.Close();
            }
          }
        }
        symmetricKey.Clear();

        return Encoding.UTF8.GetString(plainTextBytes, 0, byteCount);
      }
      catch
      {
        return "";
      }
    }

    /// <summary>
    /// The while loop grows prime from 7 through 11, 21, 41 and so on (each step doubles it minus
    /// one) until it reaches 99999999. Each character's low byte times prime is added to the hash
    /// together with the hash shifted right by a count taken from its own low bits; uint arithmetic
    /// wraps. The result is reduced modulo 99999999, so only a hash argument below that value can
    /// match.
    /// </summary>
    private uint GetHash(string key)
    {
      bool primeNext = false;
      uint prime = 7;
      uint add = 5;
      uint hash = 0;

      if (!string.IsNullOrEmpty(key))
      {
        if (!primeNext)
        {
          while (prime < 99999999)
          {
            prime = prime + add - 1;
            add = prime;
          }
          primeNext = true;
        }

        for (int i = 0; i < key.Length; i++)
        {
          hash = (hash + ((byte)key[i]) * prime + ((hash) >> (((int)(hash) & 31) + 5) /* A litle shift to micromize collision even more */));
        }
      }
      return hash % 99999999;
    }

    private bool CheckHash()
    {
      if (GetHash(_bodyPath) == _pathHash)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// A null recipient list makes the two-argument overload read recipients from the ini file.
    /// </summary>
    public bool SendNotification(string from)
    {
      return SendNotification(from, null);
    }

    public bool SendNotification(string from, string mailRecipients)
    {
      // Cleared by problems that still allow sending, so the mail can go out while the method
      // returns false.
      bool ret_on_error = true;

      if (CheckHash())
      {
        StringBuilder smtpUser = new StringBuilder(MaxChars);
        // Missing keys yield the empty default string.
        WinApi.GetPrivateProfileString(_iniSection, "SMTPUser", "", smtpUser, smtpUser.Capacity, _iniPath);
        StringBuilder smtpPw = new StringBuilder(MaxChars);
        WinApi.GetPrivateProfileString(_iniSection, "SMTPPassword", "", smtpPw, smtpPw.Capacity, _iniPath);

        string ePw = smtpPw.ToString();
        // Only a stored password is decrypted; an escaped "\=" is turned back into "=" before
        // Base64 decoding.
        if (!string.IsNullOrEmpty(smtpPw.ToString()))
        {
          smtpPw.Replace(@"\=", "=");
          ePw = Decrypt(smtpPw.ToString(), "<decryption-password>");
          if (string.IsNullOrEmpty(ePw))
          {
            _errorLog.AppendLine("Passwort konnte nicht entschlüsselt werden. Es wird keines übergeben.");
            ret_on_error = false;
          }
        }

        // Sende das Passwort nur, wenn es überhaupt eines gibt, oder auch wenn es eines gibt, aber kein Username angegeben ist.
        NetworkCredential nc = null;
        // A credential is built only when a user name exists; a password without a user is logged
        // and the client keeps its default credential settings.
        if (!string.IsNullOrEmpty(ePw) || !string.IsNullOrEmpty(smtpUser.ToString()))
        {
          if (string.IsNullOrEmpty(smtpUser.ToString()))
          {
            _errorLog.AppendLine("Kein Username angegeben, es wird versucht ohne Logindaten zu senden.");
            ret_on_error = false;
          }
          else
          {
            client.UseDefaultCredentials = false;
            nc = new NetworkCredential(smtpUser.ToString(), ePw);
          }
        }

        StringBuilder smtpServer = new StringBuilder(MaxChars);
        WinApi.GetPrivateProfileString(_iniSection, "SMTPHost", "", smtpServer, smtpServer.Capacity, _iniPath);
        if (string.IsNullOrEmpty(smtpServer.ToString()))
        {
          _errorLog.AppendLine("Kein SMTP-Host angegeben.");
          return false;
        }

        client.Host = smtpServer.ToString();
        // A missing or zero SMTPPort falls back to port 25.
        Int32 port = WinApi.GetPrivateProfileInt(_iniSection, "SMTPPort", 0, _iniPath);
        if (port == 0)
        {
          client.Port = 25;
        }
        else
        {
          client.Port = port;
        }

        try
        {
          // A nonzero SMTPSpa selects NTLM: the credential is registered in a CredentialCache for
          // host, port and "NTLM" and the matching entry is set on the client; SPA without a user
          // name aborts.
          if (Convert.ToBoolean(WinApi.GetPrivateProfileInt(_iniSection, "SMTPSpa", 0, _iniPath)))
          {
            if (nc != null)
            {
              CredentialCache cc = new CredentialCache();
              cc.Add(client.Host, client.Port, "NTLM", nc);
              client.Credentials = cc.GetCredential(client.Host, client.Port, "NTLM");
            }
            else
            {
              _errorLog.AppendLine("SPA ausgewählt, aber keine Logindaten angegeben.");
              return false;
            }
          }
          else if (nc != null)
          {
            client.Credentials = nc;
          }
        }
        catch
        {
          _errorLog.AppendLine("Falscher Wert in SMTPSpa-Eintrag in der \"" + _iniPath + "\"");
          ret_on_error = false;
        }

        try
        {
          // A nonzero SMTPSsl turns on SSL/TLS for the connection.
          client.EnableSsl = Convert.ToBoolean(WinApi.GetPrivateProfileInt(_iniSection, "SMTPSsl", 0, _iniPath));
        }
        catch
        {
          _errorLog.AppendLine("Falscher Wert in SMTPSsl-Eintrag in der \"" + _iniPath + "\"");
          ret_on_error = false;
        }

        MailMessage mail = new MailMessage();

        string displayname = "";
        // The display name is the text between the first and last double quote of the URL-decoded
        // sender, e.g. "\"Help Desk\" <x>" gives start 1, length 10 - 1 - 1 + 1 = 9, "Help Desk";
        // a single quote gives length -1 and an empty name, no quote keeps the whole string.
        if (!string.IsNullOrEmpty(from))
        {
          displayname = Uri.UnescapeDataString(from);
          int startFound = displayname.IndexOf("\"") + 1;
          if (startFound >= 1)
          {
            int length = displayname.LastIndexOf("\"") - 1 - startFound + 1;
            if (length >= 0 && (startFound + (length - 1)) < displayname.Length)
            {
              displayname = displayname.Substring(startFound, length);
            }
            else
            {
              displayname = "";
            }
          }
        }
        else
        {
          //default Wert
          displayname = "DORRINEX Internet-Assistent";
        }

        // The From address always comes from SMTPSender; the sender argument supplies only the
        // display name and the Reply-To address.
        StringBuilder smtpSender = new StringBuilder(MaxChars);
        WinApi.GetPrivateProfileString(_iniSection, "SMTPSender", "", smtpSender, smtpSender.Capacity, _iniPath);

        // Absender und displayname (Absendername) setzen
        try
        {
          mail.From = new MailAddress(smtpSender.ToString(), displayname);

          if (!string.IsNullOrEmpty(from))
          {
            mail.ReplyToList.Add(new MailAddress(Uri.UnescapeDataString(from)));
          }
          else
          {
            mail.ReplyToList.Add(new MailAddress("NoReply@dorrinex.de", "DORRINEX Internet-Assistent"));
          }
        }
        catch (Exception e)
        {
          _errorLog.AppendLine(string.Format("Problem beim Hinzufügen des Absenders {0}: ", smtpSender.ToString()));
          _errorLog.AppendLine(e.Message);
          return false;
        }

        //Ist die Datei nicht vorhanden, so ist auch verwendung der Funktion für den IAssi sinnlos
        //Der Pfad auf den Inhalt des Mail Texts wird verwendet (Rückgabewert GetInstance()).
        if (!File.Exists(this._bodyPath))
        {
          _errorLog.AppendLine("Nachrichtendatei nicht vorhanden.");
          return false;
        }



        //Mail-Inhalt der aus einer Datei ausgelesen wird, welche im Ordner Mail.txt liegt laden.
        Encoding enc = System.Text.Encoding.GetEncoding("iso-8859-1");

        StreamReader sr = new StreamReader(this._bodyPath, enc);

        //Das Mail-Subject wird aus der Datei Mail.txt ausgelesen
        mail.Subject = sr.ReadLine();
        mail.SubjectEncoding = enc;

        /** HANDING OF ATTACHEMENTS IF SAVED IN THE MAIL FILE **/
        // Attachements werden in der Datei MailTxt direkt nach dem Betreff eingetragen.
        string mailAttachements = sr.ReadLine();
        if (!string.IsNullOrEmpty(mailAttachements))
        {
          // The first attachment that fails stops adding further ones but not the send.
          string[] attachements = mailAttachements.Trim().Split(';');
          if (attachements.Length > 0)
          {
            foreach (string attachement in attachements)
            {
              string atch = attachement.Trim(); // Entfernt alle führenden und abschliessenden spaces
              if (!string.IsNullOrWhiteSpace(atch))
              {
                try
                {
                  mail.Attachments.Add(new Attachment(atch));
                }
                catch (Exception e)
                {
                  _errorLog.AppendLine("Problem beim Hinzufügen des Attachments \"" + atch + "\": ");
                  _errorLog.AppendLine(e.Message);
                  ret_on_error = false;
                  break;
                }
              }
            }
          }
        }

        mail.BodyEncoding = enc;
        mail.Body = sr.ReadToEnd();
        mail.IsBodyHtml = false;
        mail.Priority = MailPriority.Normal;
        mail.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure;

        //Empfänger der Email verarbeiten:
        string[] recp;
        // A recipient argument replaces the SMTPRecipient ini entry; either list is split on ';'
        // and empty parts are skipped.
        if (string.IsNullOrEmpty(mailRecipients))
        {
          StringBuilder smtpRecipient = new StringBuilder(MaxChars);
          WinApi.GetPrivateProfileString(_iniSection, "SMTPRecipient", "", smtpRecipient, smtpRecipient.Capacity, _iniPath);
          if (string.IsNullOrEmpty(smtpRecipient.ToString()))
          {
            _errorLog.AppendLine("Keine Empfänger vorhanden.");
            return false;
          }
          recp = smtpRecipient.ToString().Split(';');
        }
        else
        {
          //Empfänger sind nun syspara retrievers-mail wert mit separator ;
          recp = mailRecipients.Split(';');
        }

        // A rejected address is logged and skipped; the remaining recipients stay and the mail is
        // still sent.
        foreach (string mailadr in recp)
        {
          if (!string.IsNullOrEmpty(mailadr))
          {
            try
            {
              // prüft nicht auf gültigkeit innerhalb mail.To.Add
              // muss hier aufgerufen werden um auch gültige Namensangaben zu akzeptieren
              mail.To.Add(Uri.UnescapeDataString(mailadr.Trim()));
            }
            catch (Exception e)
            {
              _errorLog.AppendLine(string.Format("Problem beim Hinzufügen des Empfängers \"{0}\": ", mailadr));
              _errorLog.AppendLine(e.Message);
              ret_on_error = false;
            }
          }
        }

        // SMTP Client
        try
        {
          client.Send(mail);
        }
        catch (Exception exc)
        {
          string message = exc.Message;
          // Inner exception messages are appended one per line so the whole chain reaches the log.
          for (Exception inner = exc.InnerException; inner != null; inner = inner.InnerException)
          {
            message += Environment.NewLine + inner.Message;
          }
          _errorLog.AppendLine("Fehler: \"" + message + "\", bitte Eingaben überprüfen.");
          return false;
        }

        // True only when no non-fatal problem was logged along the way.
        return ret_on_error;
      }
      // Reached when the body path does not hash to the value given to GetInstance; nothing is
      // read or sent.
      _errorLog.AppendLine("falscher Hash");
      return false;
    }
  }
}
