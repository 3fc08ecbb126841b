/*
 * Builds a path below the user's roaming application data folder for an XML file named from a
 * table name, a filter type, the current date and the current millisecond. The company and
 * application subfolders are created if they are missing. The file itself is not created.
 */
using System;
using System.IO;

namespace Dorrinex.Business.Global.Evvinor
{
    public class FolderFiles
    {
        public string MyProperty
        {
            get { 
                return System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }
        }

        public string GetFolderAndFileNameCreated(string company, string application, string tableName, string filterTyp)
        {
            string fileNameSeparator = "_";
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("de-DE");
            string today = DateTime.Today.ToString("dd-MM-yy", ci);

            // The name looks like "PGERSEC_Pattern_<yyyyMMdd>_7.xml". The millisecond is not
            // zero-padded, so two calls with equal arguments in the same millisecond yield the
            // same path.
            String file = tableName + fileNameSeparator + filterTyp + fileNameSeparator + System.DateTime.Now.ToString("yyyyMMdd") + fileNameSeparator + System.DateTime.Now.Millisecond.ToString() + ".xml";
            // A rooted result, for example from a rooted tableName, is reduced to its last
            // segment.
            if (System.IO.Path.IsPathRooted(file))
            {
                file = System.IO.Path.GetFileName(file);
            }

            string folder = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            folder = System.IO.Path.Combine(folder, company);
            folder = System.IO.Path.Combine(folder, application);

            // CreateDirectory also creates the company folder when it is missing.
            if (!System.IO.Directory.Exists(folder))
            {
                System.IO.Directory.CreateDirectory(folder);
            }

            return System.IO.Path.Combine(folder, file);

        }

        public string GetFileLink(string p)
        {
            // Returns the input unchanged.
            return p;
        }
    }
}
