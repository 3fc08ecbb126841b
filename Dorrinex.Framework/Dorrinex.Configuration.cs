using System;
using System.IO;

namespace Dorrinex.Configuration
{
  /// <summary>
  /// Konfigurationswerte, die das Framework kennt.
  /// </summary>
  public enum KnownConfigElement
  {
    ConfigApplicationPath,
    ConfigProfilePath,
  }

  /// <summary>
  /// Liefert Konfigurationswerte: das Verzeichnis der laufenden Anwendung, die Profile darunter in
  /// "Profiles".
  /// </summary>
  public static class ConfigValues
  {
    public static string GetConfigValue(KnownConfigElement element)
    {
      string appPath = AppDomain.CurrentDomain.BaseDirectory;
      return element == KnownConfigElement.ConfigProfilePath ? Path.Combine(appPath, "Profiles") : appPath;
    }
  }

  public enum ProfileType
  {
    None,
    Private,
    Public,
    Company,
  }

  public enum ModuleNumber
  {
    None = -1,
    AnyApplication = 0,
  }

  /// <summary>
  /// Beschreibt, wessen Profil (Typ, Modul, Nummer, Name, Kontext) gemeint ist.
  /// </summary>
  public class ProfileContext
  {
    public ProfileContext(ProfileType profileType, ModuleNumber moduleNumber, int number, string name)
    {
      ProfileType = profileType;
      ModuleNumber = moduleNumber;
      Number = number;
      Name = name;
    }

    public ProfileType ProfileType { get; set; }

    public ModuleNumber ModuleNumber { get; set; }

    public int Number { get; set; }

    public string Name { get; set; }

    /// <summary>
    /// Z. B. die Mandantennummer eines Firmenprofils.
    /// </summary>
    public string ContextName { get; set; }
  }

  /// <summary>
  /// Profile als Verzeichnisse unter dem Profilpfad:
  /// &lt;Profilpfad&gt;\&lt;Typ&gt;\&lt;Kontext&gt;\&lt;Modul&gt;\&lt;Nummer&gt;\&lt;Name&gt;.
  /// </summary>
  public class FileSystemProfileProvider
  {
    /// <summary>
    /// Liefert das Verzeichnis des Profils und legt es an; null, wenn das nicht gelingt.
    /// </summary>
    public string GetProfileLocation(ProfileContext context)
    {
      try
      {
        string path = Path.Combine(ConfigValues.GetConfigValue(KnownConfigElement.ConfigProfilePath), context.ProfileType.ToString(),
          string.IsNullOrEmpty(context.ContextName) ? "__DORRINEX__" : context.ContextName,
          ((int)context.ModuleNumber).ToString(), context.Number.ToString(), context.Name ?? "");
        Directory.CreateDirectory(path);
        return path;
      }
      catch (Exception)
      {
        return null;
      }
    }
  }
}
