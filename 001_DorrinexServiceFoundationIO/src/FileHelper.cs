/*
 * Helpers for rewriting text files in place, stripping an encoding's byte order mark, hashing,
 * copying over read-only targets, and saving and loading objects with the XML, binary and
 * data-contract serializers. The in-place rewrites first fill a temporary file from
 * Path.GetTempFileName and only then copy it over the original. The loaders return null for a
 * missing file instead of throwing. The binary loader limits the types it will create through a
 * nested binder built from the requested type. DeleteFileSafely cleans up after a failed copy and
 * can hand a locked file to MoveFileEx for deletion at restart.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.ComponentModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Diagnostics;
using Dorrinex.ServiceFoundation.LegacyApplicationHelper;

namespace Dorrinex.ServiceFoundation.IO
{
    public static class FileHelper
	{
        // http://msdn.microsoft.com/en-us/library/aa365240(VS.85).aspx
        // http://www.pinvoke.net/default.aspx/kernel32.movefileex
        [DllImport("kernel32.dll")]
        static extern bool MoveFileEx(string lpExistingFileName,
            string lpNewFileName, MoveFileFlags dwFlags);

        /// <summary>
        /// Bit flags passed to MoveFileEx. Of these, only MOVEFILE_DELAY_UNTIL_REBOOT is used
        /// below.
        /// </summary>
        internal enum MoveFileFlags
        {
            MOVEFILE_REPLACE_EXISTING = 0x00000001,
            MOVEFILE_COPY_ALLOWED = 0x00000002,
            MOVEFILE_DELAY_UNTIL_REBOOT = 0x00000004,
            MOVEFILE_WRITE_THROUGH = 0x00000008
        }

        /// <summary>
        /// Reads and writes with the windows-1252 code page.
        /// </summary>
        public static void SearchReplace(string file, string search, string replace)
        {
            SearchReplace(file, search, replace, "windows-1252");
        }

        /// <summary>
        /// Find a specified regex in a given file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="search"></param>
        /// <returns></returns>
        public static Match Find(string fileName, Regex search)
        {
            return Find(fileName, search, "windows-1252");
        }

        /// <summary>
        /// Without RegexOptions.Singleline the file is matched one line at a time and the first
        /// matching line wins, so a pattern cannot span lines and Match.Index is relative to that
        /// line. With Singleline the whole text is matched at once. Returns null when nothing
        /// matches.
        /// </summary>
        public static Match Find(string fileName, Regex search, string codePage)
        {
            Match theMatch = null;
            StreamReader sourceFile = new StreamReader(File.OpenRead(fileName), Encoding.GetEncoding(codePage));

            if ((search.Options & RegexOptions.Singleline) == 0)
            {
                sourceFile.BaseStream.Seek(0, SeekOrigin.Begin);
                // Peek returns -1 at the end of the stream. For an empty file the loop never runs
                // and theMatch stays null.
                while (sourceFile.Peek() > -1)
                {
                    string theLine = sourceFile.ReadLine();
                    theMatch = search.Match(theLine);
                    if (theMatch.Success)
                        break;
                }
            }
            else
            {
                string theContent = sourceFile.ReadToEnd();
                theMatch = search.Match(theContent);
            }

            sourceFile.Close();

            // Callers get either a successful Match or null, never a failed Match.
            if (theMatch != null && theMatch.Success)
                return theMatch;

            return null;
        }

        /// <summary>
        /// The search text is compiled as a case-insensitive regex, so its special characters are
        /// pattern syntax and replace may use group references such as $1. Each line is replaced on
        /// its own. Because ReadLine drops line endings and WriteLine adds Environment.NewLine,
        /// every output line, the last included, ends with that newline.
        /// </summary>
        public static void SearchReplace(string fileName, string search, string replace, string codePage)
        {
            string theTempFileName = Path.GetTempFileName();

            Regex replaceRegex = new Regex(search, RegexOptions.Compiled | RegexOptions.IgnoreCase);

            // setup the streams
            StreamReader sourceFile = new StreamReader(File.OpenRead(fileName), Encoding.GetEncoding(codePage));
            // The temporary file is written with the same code page as the source, so bytes that
            // round-trip through it are unchanged.
            StreamWriter targetFile = new StreamWriter(theTempFileName, false, Encoding.GetEncoding(codePage));

            // find our strings and replace them with the new value
            sourceFile.BaseStream.Seek(0, SeekOrigin.Begin);
            while (sourceFile.Peek() > -1)
            {
                String theLine = sourceFile.ReadLine();
                targetFile.WriteLine(replaceRegex.Replace(theLine, replace));
            }

            sourceFile.Close();
            targetFile.Close();

            try
            {
                // If the copy over the original fails, the temporary file is removed and the
                // exception is rethrown to the caller.
                File.Copy(theTempFileName, fileName, true);
            }
            catch (Exception)
            {
                DeleteFileSafely(theTempFileName, false);
                throw;
            }

            try
            {
                // A leftover temporary file is tolerated, since the original has already been
                // replaced at this point.
                File.Delete(theTempFileName);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// An encoding whose preamble is empty, such as windows-1252, leaves the file untouched.
        /// Otherwise the rest of the file is copied to a temporary file, starting after the
        /// preamble only when the first bytes match it exactly, and then copied back over the
        /// original.
        /// </summary>
        public static void RemoveByteOrderMark(string fileName, string encodingName)
        {
            byte[] preamble = Encoding.GetEncoding(encodingName).GetPreamble();
            int preambleLength = preamble.Length;

            if (preambleLength > 0)
            {
                string theTempFileName = Path.GetTempFileName();
                FileStream sourceFile = new FileStream(fileName, FileMode.Open);
                // GetTempFileName has already created the file empty, so Append mode starts
                // writing at offset 0.
                FileStream destinationFile = new FileStream(theTempFileName, FileMode.Append, FileAccess.Write);
                Byte[] head = new Byte[preambleLength];
                // A file shorter than the preamble fails the length test and is copied back whole
                // from offset 0.
                bool hasPreamble = sourceFile.Read(head, 0, preambleLength) == preambleLength && head.SequenceEqual(preamble);
                sourceFile.Seek(hasPreamble ? preambleLength : 0, SeekOrigin.Begin);
                Byte[] buffer = new Byte[10000];
                int bytesRead = 0;

                while ((bytesRead = sourceFile.Read(buffer, 0, 10000)) > 0)
                    destinationFile.Write(buffer, 0, bytesRead);

                sourceFile.Close();
                destinationFile.Close();

                File.Copy(theTempFileName, fileName, true);
                File.Delete(theTempFileName);
            }
        }

        /// <summary>
        /// Returns the 16-byte MD5 digest as a 24-character Base64 string, the same format as the
        /// file overload, so the two results can be compared directly.
        /// </summary>
        public static string GetMD5Hash(byte[] content)
        {
            MD5CryptoServiceProvider md5CSP = new MD5CryptoServiceProvider();
            return Convert.ToBase64String(md5CSP.ComputeHash(content));
        }

        // http://support.microsoft.com/kb/321447/en-us
        public static string GetMD5Hash(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                // generate hash
                MD5CryptoServiceProvider md5CSP = new MD5CryptoServiceProvider();
                return Convert.ToBase64String(md5CSP.ComputeHash(fs));
            }
        }

        /// <summary>
        /// Creates a missing parent directory. When the directory already exists, it clears
        /// ReadOnly on an existing destination, because File.Copy with overwrite refuses a
        /// read-only target.
        /// </summary>
        public static void ForceCopy(string sourceFile, string destinationFile)
        {
            string parentPath = Path.GetDirectoryName(destinationFile);

            if (Directory.Exists(parentPath) == false)
            {
                Directory.CreateDirectory(parentPath);
            }
            else
            {
                if (File.Exists(destinationFile))
                {
                    FileAttributes attributes = File.GetAttributes(destinationFile);
                    if ((attributes & FileAttributes.ReadOnly) > 0)
                    {
                        File.SetAttributes(destinationFile, attributes & ~FileAttributes.ReadOnly);
                    }
                }
            }
            File.Copy(sourceFile, destinationFile, true);
        }

        /// <summary>
        /// Does nothing for a missing file. Only the ReadOnly bit is cleared; all other attributes
        /// are kept.
        /// </summary>
        public static void MakeWritable(string fileName)
        {
            if (File.Exists(fileName))
            {
                FileAttributes attributes = File.GetAttributes(fileName);
                if ((attributes & FileAttributes.ReadOnly) > 0)
                {
                    File.SetAttributes(fileName, attributes & ~FileAttributes.ReadOnly);
                }
            }
        }

        /// <summary>
        /// Returns null when the file is absent, and also when the deserialized object is not a T,
        /// because of the as cast.
        /// </summary>
        public static T DeserializeObjectFromXml<T>(string fileName) where T : class
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            T rc;
            
            if (File.Exists(fileName))
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    rc = serializer.Deserialize(fs) as T;
                }
            }
            else
            {
                return default(T);
            }
        
            return rc;
        }

        public static T DeserializeObject<T>(string fileName) where T : class
        {
            // The binder is what restricts which types a file may bring into being.
            IFormatter formatter = new BinaryFormatter { Binder = new ExpectedTypesBinder(typeof(T)) };

            T rc;

            if (File.Exists(fileName))
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    rc = formatter.Deserialize(fs) as T;
                }
            }
            else
            {
                return default(T);
            }
        
            return rc;
        }

        // Binds only the expected type and what it is built from (generic arguments, fields, base
        // types), arrays of these and the generic collections over them (comparers, pairs). A file
        // that names any other type is refused before that type is created.
        private class ExpectedTypesBinder : SerializationBinder
        {
            /// <summary>
            /// Every type reachable from the expected type, filled once in the constructor.
            /// </summary>
            private readonly HashSet<Type> _expectedTypes = new HashSet<Type>();

            public ExpectedTypesBinder(Type expectedType)
            {
                Expect(expectedType);
            }

            /// <summary>
            /// Recursion stops when Add reports a type it has already seen, so self-referencing and
            /// cyclic types terminate. For types that do not implement ISerializable, it follows
            /// the element type, the base chain, generic arguments and declared instance fields,
            /// which are what the formatter writes. Fields declared on base types are reached by
            /// following BaseType. For an ISerializable type, its own fields are not followed.
            /// Example: a class with a List&lt;Line&gt; field adds List&lt;Line&gt;, Line and
            /// whatever List&lt;Line&gt; declares as fields.
            /// </summary>
            private void Expect(Type type)
            {
                if (type == null || !_expectedTypes.Add(type))
                {
                    return;
                }

                Expect(type.GetElementType());
                Expect(type.BaseType);
                foreach (Type argument in type.GetGenericArguments())
                {
                    Expect(argument);
                }
                if (!typeof(ISerializable).IsAssignableFrom(type))
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Expect(field.FieldType);
                    }
                }
            }

            /// <summary>
            /// Beyond the collected set, this accepts arrays of accepted types and any
            /// System.Collections.Generic type whose arguments are all accepted. For example,
            /// Dictionary&lt;string, Line&gt; passes when both string and Line were collected.
            /// </summary>
            private bool IsExpected(Type type)
            {
                return _expectedTypes.Contains(type)
                    || (type.IsArray && IsExpected(type.GetElementType()))
                    || (type.IsGenericType && type.Namespace == "System.Collections.Generic" && type.GetGenericArguments().All(IsExpected));
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Type.GetType returns null for an assembly-qualified name it cannot resolve, and
                // that case is refused just like an unexpected type.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsExpected(type))
                {
                    // Throwing here makes Deserialize fail before the named type is instantiated.
                    throw new SerializationException("Der Typ " + typeName + " wird nicht gelesen.");
                }

                return type;
            }
        }

        public static void SerializeObjectToXml(string fileName, object objectToSerialize)
        {
            // The serializer uses the object's runtime type, and FileMode.Create truncates any
            // existing file.
            XmlSerializer serializer = new XmlSerializer(objectToSerialize.GetType());
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                serializer.Serialize(fs, objectToSerialize);
            }
        }

        public static void SerializeObject(string fileName, object objectToSerialize)
        {
            // A graph written here can be read back by DeserializeObject only if every type in it
            // is accepted by the binder built from the requested T.
            IFormatter formatter = new BinaryFormatter();
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                formatter.Serialize(fs, objectToSerialize);
            }
        }


        public static void SerializeDataContract<T>(string fileName, T objectToSerialize)
        {
            // The serializer is built for the declared T, so DeserializeDataContract must be
            // called with the same T to read the file back.
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                serializer.WriteObject(fs, objectToSerialize);
            }
        }

        public static T DeserializeDataContract<T>(string fileName) where T : class
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));

            T rc;

            if (File.Exists(fileName))
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    rc = serializer.ReadObject(fs) as T;
                }
            }
            else
            {
                return default(T);
            }

            return rc;
        }

        /// <summary>
        /// Returns silently for a null, empty or missing path. Any failure to delete is swallowed.
        /// When scheduleDeleteOnReboot is set, MoveFileEx is called with a null new name and
        /// DELAY_UNTIL_REBOOT, which registers the file for deletion at the next system restart.
        /// </summary>
        public static void DeleteFileSafely(string fileToDelete, bool scheduleDeleteOnReboot)
        {
            if ( string.IsNullOrEmpty(fileToDelete))
                return;

            if (File.Exists(fileToDelete) == false)
                return;

            try
            {
                File.Delete(fileToDelete);
            }
            catch
            {
                if (scheduleDeleteOnReboot)
                {
                    Trace.TraceInformation("Scheduling {0} for deletion on system restart", fileToDelete);
                    MoveFileEx(fileToDelete, null, MoveFileFlags.MOVEFILE_DELAY_UNTIL_REBOOT);
                }
            }

        }
	}
}
