using System.IO;

namespace Dorrinex.Framework.Base
{
  public static class Tools
  {
    /// <summary>
    /// Temporäres Verzeichnis der Anwendung (wird bei Bedarf angelegt).
    /// </summary>
    public static string GetTempFolder()
    {
      string path = Path.Combine(Path.GetTempPath(), "Dorrinex");
      Directory.CreateDirectory(path);
      return path;
    }
  }
}
