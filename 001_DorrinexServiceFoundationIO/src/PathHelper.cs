/*
 * Builds and cleans file system paths with System.IO.Path through static helpers that hold no
 * state. Several methods join a directory with a bare file name; the directory comes from an
 * existing name, a special user folder or a caller root, and the data-directory methods also
 * create that folder on disk. MakeRelative strips a base prefix, and the Replace methods
 * substitute invalid characters.
 */
using System;
using System.IO;

namespace Dorrinex.ServiceFoundation.IO
{
	public static class PathHelper
	{
		/// <summary>
		/// Folds each element onto the running result, so Combine("a", "b", "c") gives a\b\c on
		/// Windows; with no elements root comes back unchanged, and a rooted element discards
		/// everything before it.
		/// </summary>
		public static string Combine(string root, params string[] elements)
		{
			string result = root;

			foreach (string element in elements)
			{
				result = Path.Combine(result, element);
			}
			return result;
		}

		/// <summary>
		/// Creates a fileName in the same directory as fileNameSource
		/// </summary>
		/// <param name="fileNameSource"></param>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public static string MakeFileNameInSameDirectory(string fileNameSource, string fileName)
		{
			// Only the name part of fileName is kept: C:\in\a.txt with D:\x\b.txt yields
			// C:\in\b.txt.
			return Path.Combine(Path.GetDirectoryName(fileNameSource), Path.GetFileName(fileName));

		}
		
		public static string MakeFileNameInLocalDataDirectory(string applicationName, string fileName)
		{
			// Delegates with a fixed company folder name, so this overload also creates the
			// folder.
			return MakeFileNameInLocalDataDirectory("Dorrinex", applicationName, fileName);
		}

		public static string MakeFileNameInLocalDataDirectory(string company, string applicationName, string fileName)
		{
			// A rooted name is cut to its file name so it lands in the data folder; a relative
			// name keeps any subdirectories it carries. CreateDirectory below builds every missing
			// level on the first call.
			if (Path.IsPathRooted(fileName))
			{
				fileName = Path.GetFileName(fileName);
			}
			string path = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), company), applicationName);
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			return Path.Combine(path, fileName);
		}

		public static string MakeFileNameInDataDirectory(string company, string applicationName, string fileName)
		{
			if (Path.IsPathRooted(fileName))
			{
				fileName = Path.GetFileName(fileName);
			}
			string path = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), company), applicationName);
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			return Path.Combine(path, fileName);
		}
		public static string MakeFileNameInSiblingDirectory(string fileName, string siblingName)
		{
			// Moves the file into a sibling of its directory: C:\a\b\f.txt with "s" gives
			// C:\a\s\f.txt. A name with no directory part, such as "f.txt", yields an empty
			// sourcePath and an ArgumentException.
			string sourcePath = Path.GetDirectoryName(fileName);
			if (sourcePath.Length > 0)
			{
				return Path.Combine(Path.GetDirectoryName(sourcePath), Path.Combine(siblingName, Path.GetFileName(fileName)));
			}
			else
				throw new ArgumentException("file must not be in root directory of a drive", "fileName");
		}
		/// <summary>
		/// Returns a fileName that is relative to path.  If fileName is in path, returns everything after path.  
		/// If not, returns fileName.
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="path"></param>
		/// <returns></returns>
		public static string MakeRelative(string fileName, string path)
		{
			// Matches path case-insensitively, then needs a trailing backslash on path or a
			// separator right after it, so C:\Database\f is not inside C:\Data. With path C:\Data,
			// C:\Data\x\f.txt becomes x\f.txt and the separator is skipped; fileName equal to path
			// comes back whole.
			if (fileName.StartsWith(path, StringComparison.InvariantCultureIgnoreCase)
				&& (path.EndsWith("\\") || (fileName.Length > path.Length && (fileName[path.Length] == '\\' || fileName[path.Length] == '/'))))
			{
				if (path.EndsWith("\\"))
				{
					return fileName.Substring(path.Length);
				}
				else
				{
					return fileName.Substring(path.Length+1);
				}
			}
			return fileName;
		}
		/// <summary>
		/// Removes invalid characters from a file name and returns the resulting file name
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public static string RemoveInvalidCharactersFromFilename(ref string filename)
		{
			// Returns the cleaned name; the ref argument itself is not reassigned, so callers must
			// use the return value.
			return ReplaceInvalidCharactersInFilename(filename, string.Empty);
		}

		/// <summary>
		/// Replaces "invalid name characters" in a file name with the given string.
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="replaceWith"></param>
		/// <returns></returns>
		public static string ReplaceInvalidCharactersInFilename(string filename, string replaceWith)
		{
			if (filename == null)
				throw new ArgumentNullException("filename");
			if (replaceWith == null)
				throw new ArgumentNullException("replaceWith");
			// Rejecting a replacement that holds invalid characters ensures none are brought back
			// in by the loop below.
			if (replaceWith.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
			{
				throw new InvalidOperationException("The replacement string itself contains invalid filename characters.");
			}
			// Each invalid character is replaced in turn, e.g. "a/b" with "_" gives "a_b".
			foreach (char c in Path.GetInvalidFileNameChars())
			{
				filename = filename.Replace(c.ToString(), replaceWith);
			}

			return filename;
		}

        public static string RemoveInvalidCharactersFromPath(string path)
        {
            return ReplaceInvalidCharactersInPath(path, string.Empty);
        }

        public static string ReplaceInvalidCharactersInPath(string path, string replaceWith)
        {
            if (path == null)
                throw new ArgumentNullException("path");
            if (replaceWith == null)
                throw new ArgumentNullException("replaceWith");
            // GetInvalidPathChars is a narrower set than the file-name one, so directory
            // separators pass through unchanged.
            if (replaceWith.IndexOfAny(Path.GetInvalidPathChars()) != -1)
            {
                throw new InvalidOperationException("The replacement string itself contains invalid path characters.");
            }
            foreach (char c in Path.GetInvalidPathChars())
            {
                path = path.Replace(c.ToString(), replaceWith);
            }

            return path;
        }
	}
}
