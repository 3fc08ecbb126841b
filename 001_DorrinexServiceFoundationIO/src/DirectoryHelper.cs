/*
 * Searches directory trees for files and copies directory trees. One FindFiles family recurses
 * depth-first, skips directories whose full path matches an exclusion, and reports listing errors
 * to stderr. The other family collects files only from directories whose own name is in an include
 * list, swallowing errors. The StringCollection overloads add to a caller-owned collection, which
 * the array-returning overloads create and copy out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.Specialized;

namespace Dorrinex.ServiceFoundation.IO
{
	public static class DirectoryHelper
	{
		public static string[] FindFiles(string rootDirectory, string pattern, string[] excludeDirs)
		{
			var result = new System.Collections.Specialized.StringCollection();
			FindFiles(result, rootDirectory, pattern,  excludeDirs);
			string[] resultStrings = new string[result.Count];
			result.CopyTo(resultStrings, 0);
			return resultStrings;
		}

		public static string[] FindFiles(string rootDirectory, string pattern)
		{
			return FindFiles(rootDirectory, pattern, new string[0]);
		}

		public static void FindFiles(StringCollection result, string rootDirectory, string pattern, string[] excludeDirs)
		{
			// Exclusion compares the whole path case-insensitively, so an entry must match
			// rootDirectory exactly as the recursion builds it, not just the folder name. An
			// excluded directory's subtree is skipped entirely.
			foreach (string excludeDir in excludeDirs)
			{
				if (rootDirectory.ToLower() == excludeDir.ToLower()) return;		
			}

			// This call sits outside the try, so an unreadable directory throws out of the whole
			// search. Errors from listing files are only logged.
			string[] subDirectories = Directory.GetDirectories(rootDirectory);
			try
			{
				string[] foundFiles = Directory.GetFiles(rootDirectory, pattern);

				foreach (string file in foundFiles) {
					result.Add(file);
				}
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("IO error: {0} in dir {1}", ex.Message, rootDirectory);
			}


			// Files of a directory come before those of its subdirectories, giving depth-first
			// pre-order results.
			foreach (string dir in subDirectories) {
				FindFiles(result, dir, pattern, excludeDirs );
			}
		}
		
		public static void FindFiles(
			string rootDir, StringCollection includeDirs,
			StringCollection filePatterns,
			StringCollection resultFiles)
		{
			// Any exception, including one from GetDirectories, is swallowed, so an unreadable
			// subtree is silently left out.
			try {
				GetFiles(
					includeDirs, filePatterns, rootDir, resultFiles);
			
				string[] dirs = Directory.GetDirectories(rootDir);
				foreach(string dir in dirs) {
					FindFiles(dir, includeDirs, filePatterns, resultFiles);
				}
			}
			catch(Exception) {
				
			}
		}

			
		public static void GetFiles(
			StringCollection includeDirs,
			StringCollection filePatterns, string dir, StringCollection resultFiles)
		{
			// With null or empty includeDirs, every visited directory contributes matching files.
			if (includeDirs == null || includeDirs.Count == 0) {
				foreach(string filePattern in filePatterns) {
					try {
						foreach(string file in Directory.GetFiles(dir, filePattern)) {
							resultFiles.Add(file);
						}
					}
					catch(Exception) {
					}
				}
			}
			else {
				foreach(string includeDir in includeDirs) {
				
					// Only the last path segment is compared, case-insensitively. A subdirectory
					// of an included directory is searched only if its own name is also included.
					// Duplicate include entries add the same files again.
					if (includeDir.ToLower() == 
						Path.GetFileName(dir).ToLower()) {
						foreach(string filePattern in filePatterns) {	
							try {
								foreach(string file in Directory.GetFiles(dir, filePattern)) {
									resultFiles.Add(file);
								}
							}
							catch(Exception) {
							}
						}
					}
				}
			}			
		}
		
		public static void CopyDirectory(string source, string destination)
		{
			CopyDirectory(new DirectoryInfo(source), new DirectoryInfo(destination));
		}

		public static void CopyDirectory(DirectoryInfo source, DirectoryInfo destination)
		{
			if (!destination.Exists)
			{
				destination.Create();
			}

			// Copy all files.
			FileInfo[] files = source.GetFiles();
			foreach (FileInfo file in files)
			{
                string destPath=Path.Combine(destination.FullName, file.Name);
				// CopyTo without overwrite throws if the destination file exists, which stops the
				// copy part way.
				file.CopyTo(destPath);
                FileHelper.MakeWritable(destPath);
			}

			// Process subdirectories.
			DirectoryInfo[] dirs = source.GetDirectories();
			foreach (DirectoryInfo dir in dirs)
			{
				// Get destination directory.
				string destinationDir = Path.Combine(destination.FullName, dir.Name);

				// Call CopyDirectory() recursively.
				CopyDirectory(dir, new DirectoryInfo(destinationDir));
			}
		}

		/// <summary>
		/// Drives that are not ready, such as an empty tray, are skipped. An empty string means no
		/// ready CD drive was found.
		/// </summary>
		public static string GetFirstCDDrive()
		{
			DriveInfo[] drives = DriveInfo.GetDrives();
			foreach (DriveInfo currDrive in drives)
			{
				if (currDrive.IsReady && currDrive.DriveType == DriveType.CDRom)
				{
					return currDrive.RootDirectory.FullName;
				}
			}
			return "";
		}
	}
}
