using System.Collections;
using System.IO;
using Ionic.Zip;

namespace SELBENOR.Deployment.RConnectToZip
{
  public static class ZipTool
  {
    /// <summary>
    /// Packt die Dateien in ein (mit Kennwort verschlüsseltes) Zip-Archiv; eine vorhandene
    /// Zieldatei wird ersetzt. directoryInArchive ist der Ordner der Dateien im Archiv.
    /// </summary>
    public static void ZipFiles(IList files, string zipFileName, string password, string directoryInArchive)
    {
      using (ZipFile zip = new ZipFile())
      {
        if (!string.IsNullOrEmpty(password))
        {
          zip.Password = password;
          zip.Encryption = EncryptionAlgorithm.PkzipWeak;
        }
        foreach (string file in files)
        {
          zip.AddFile(file, directoryInArchive ?? "");
        }
        if (File.Exists(zipFileName))
        {
          File.Delete(zipFileName);
        }
        zip.Save(zipFileName);
      }
    }
  }
}
