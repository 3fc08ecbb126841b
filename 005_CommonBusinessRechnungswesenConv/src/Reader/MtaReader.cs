/*
 * Opens a file by path and hands a reader over it to Header.Deserialize together with
 * mandantNrExtern. It first checks that a path was given and that the file exists.
 */
using System;
using System.IO;
using System.Text;
using Common.Business.Rechnungswesen.Convert.MtaToCsv.MtaProperties;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv.Reader
{
    class MtaReader
    {
        public static Header Create(string mtaFilePath, uint mandantNrExtern)
        {
            if (string.IsNullOrEmpty(mtaFilePath))
            {
                throw new ArgumentException("Es wurde kein Dateiname angegeben");
            }
            if (!File.Exists(mtaFilePath))
            {
                throw new FileNotFoundException($"Die Datei {mtaFilePath} konnte nicht gefunden werden");
            }

            // The using block disposes the reader after Header.Deserialize returns or throws.
            using (var sr = new StreamReader(mtaFilePath, Encoding.Default))
            {
                return Header.Deserialize(sr, mandantNrExtern);
            }
        }
    }
}
