using System;
using System.Collections.Generic;
using System.IO;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes {
	/// <summary>
	/// Helper service to deal with directories.
	/// </summary>
	public static class DirectoryInfoExtensions {
		/// <summary>
		/// Enumerates directories using the supplied pattern and wraps all methods in a try catch block
		/// </summary>
		public static IEnumerable<DirectoryInfo> EnumerateDirectoriesSafe(this DirectoryInfo directory, string[] searchPatterns) {
			return directory.EnumerateDirectoriesSafe( SearchOption.TopDirectoryOnly, searchPatterns );
		}

		/// <summary>
		/// Enumerates directories using the supplied pattern with the option to search sub directories
		/// and wraps all methods in a try catch block
		/// </summary>
		public static IEnumerable<DirectoryInfo> EnumerateDirectoriesSafe(this DirectoryInfo directory, SearchOption searchOption, string[] searchPatterns) {
			// Each pattern is enumerated separately, so a directory that matches several patterns
			// is yielded once per pattern.
			for (int i = 0; i < searchPatterns.Length; i++) {
				foreach( var childDirectory in directory.EnumerateDirectoriesSafe( searchPatterns[ i ], searchOption ) )
					yield return childDirectory;
			}
		}

		/// <summary>
		/// Enumerates the Directories in the Directory in a try catch wrapper
		/// </summary>
		public static IEnumerable<DirectoryInfo> EnumerateDirectoriesSafe(this DirectoryInfo directory) {
			return SafeEnumerable( directory.EnumerateDirectories() );
		}


		/// <summary>
		/// Enumerates the Directories in the Directory in a try catch wrapper
		/// </summary>
		public static IEnumerable<DirectoryInfo> EnumerateDirectoriesSafe(this DirectoryInfo directory, string searchPattern, SearchOption searchOption) {
			// Enumeration is lazy. Enumerating entries can throw only when the caller iterates.
			return SafeEnumerable( directory.EnumerateDirectories( searchPattern, searchOption ) );
		}

		/// <summary>
		/// Enumerates the Files in the Directory in a try catch wrapper
		/// </summary>
		public static IEnumerable<FileInfo> EnumerateFilesSafe(this DirectoryInfo directory, string[] searchPatterns) {
			return directory.EnumerateFilesSafe( SearchOption.TopDirectoryOnly, searchPatterns );
		}

		/// <summary>
		/// Enumerates the Files in the Directory in a try catch wrapper
		/// </summary>
		public static IEnumerable<FileInfo> EnumerateFilesSafe(this DirectoryInfo directory, string searchPattern) {
			return directory.EnumerateFilesSafe( SearchOption.TopDirectoryOnly, searchPattern );
		}

		/// <summary>
		/// Enumerates the Files in the Directory in a try catch wrapper
		/// </summary>
		public static IEnumerable<FileInfo> EnumerateFilesSafe(this DirectoryInfo directory, SearchOption searchOption, string searchPattern) {
			return directory.EnumerateFilesSafe( searchOption, new [] { searchPattern } );
		}
		
		/// <summary>
		/// Enumerates the Files in the Directory in a try catch wrapper
		/// </summary>
		public static IEnumerable<FileInfo> EnumerateFilesSafe(this DirectoryInfo directory, SearchOption searchOption, string[] searchPatterns) {
			// A file that matches several patterns is yielded once per pattern, in pattern order.
			for (int i = 0; i < searchPatterns.Length; i++) {
				foreach (var file in directory.EnumerateFilesSafe( searchPatterns[i], searchOption )) {
					yield return file;
				}
			}
		}

		/// <summary>
		/// Enumerates the Files in the Directory in a try catch wrapper
		/// </summary>
		public static IEnumerable<FileInfo> EnumerateFilesSafe(this DirectoryInfo directory) {
			return SafeEnumerable( directory.EnumerateFiles() );
		}
		
		public static IEnumerable<FileInfo> EnumerateFilesSafe(this DirectoryInfo directory, string searchPattern, SearchOption searchOption) {
			return SafeEnumerable( directory.EnumerateFiles( searchPattern, searchOption ) );
		}
		
		/// <summary>
		/// Determines whether a given path refers to an existing directory on disk.
		/// </summary>
		/// <param name="folder">The folder path to check</param>
		/// <param name="checkAlias">If set to <c>true</c> it'll check if <paramref name="folder"/> is an alias and if it is 
		/// will return <value>True</value>.</param>
		/// <returns>
		///   <value>True</value> if path refers to an existing directory; otherwise, <value>False</value>
		/// </returns>
		public static bool Exists(string folder, bool checkAlias = true) {
			var dirExists = Directory.Exists( folder );

			// The alias check runs only when the normal check fails, test mode is off, the app is
			// hosted, and the host is a Mac.
			if (!dirExists && !Test.InTestMode && EnvironmentHelper.IsHosted && EnvironmentHelper.IsMac) {
				
				// Folder alias fallback, only when hosted on a Mac.
				if ( checkAlias ) {
					dirExists = NativeExtensions.IsFolderAlias( folder );
				}
			}

			return dirExists;
		}

		/// <summary>
		/// Enumerates all files from searchPath that match the given search patterns and options while skipping entries that cannot be accessed.
		/// If the search path does not exist the enumeration is empty.
		/// </summary>
		/// <remarks>
		/// Entries that throw UnauthorizedAccessException or PathTooLongException are skipped, so that the underlying enumeration can continue on if a directory fails.
		/// </remarks>
		/// <param name="path">The directory to find the files in.</param>
		/// <param name="searchPatterns">The array of search patterns to enumerate over.</param>
		/// <param name="searchOption">Options about how to enumerate the search</param>
		/// <returns>An enumerator of FileInfo objects for all files found.</returns>
		public static IEnumerable<FileInfo> FindAccessableFiles(this DirectoryInfo path, string[] searchPatterns, SearchOption searchOption) {
			// A missing path gives an empty enumeration instead of an exception.
			if (path.Exists) {
				IEnumerator<FileInfo> fileEnumerator = null;
				try {
					// Files are taken from this level only. Subdirectories are handled below by
					// recursion, so each directory can fail on its own.
					fileEnumerator = path.EnumerateFilesSafe(SearchOption.TopDirectoryOnly, searchPatterns).GetEnumerator();
				} catch (Exception) {
				}

				while (true) {
					FileInfo currEnum = null;
					try {
						// If the enumerator could not be created, it is null and this level yields
						// no files.
						if (fileEnumerator == null || !fileEnumerator.MoveNext()) {
							break;
						}
						currEnum = fileEnumerator.Current;
					} catch (UnauthorizedAccessException) {
						// An entry that cannot be accessed is skipped, and the next MoveNext is
						// tried.
						continue;
					} catch (PathTooLongException) {
						continue;
					}
					yield return currEnum;
				}

				// Depth-first: all files at this level are yielded before any subdirectory is
				// searched.
				if (searchOption == SearchOption.AllDirectories) {
					IEnumerator<DirectoryInfo> crawler = null;
					try {
						// Uses the plain framework call, not the safe wrapper, so only the catches
						// below guard each step.
						crawler = path.EnumerateDirectories("*").GetEnumerator();
					} catch (Exception) {
					}

					while (true) {
						DirectoryInfo currentDir = null;
						try {
							if (crawler == null || !crawler.MoveNext()) {
								break;
							}
							currentDir = crawler.Current;
						} catch (UnauthorizedAccessException) {
							continue;
						} catch (PathTooLongException) {
							continue;
						}

						// Recurses with the same options, so every subdirectory is searched in the
						// same way.
						foreach( var file in currentDir.FindAccessableFiles( searchPatterns, searchOption ) )
							yield return file;
							
					}
				}
			}
		}

		/// <summary>
		/// Skips entries whose MoveNext throws ArgumentException. Other exceptions go to the
		/// caller.
		/// </summary>
		private static IEnumerable<T> SafeEnumerable<T>( IEnumerable<T> enumerable ) {
			var e = enumerable.GetEnumerator();
			while (true) {
				try {
					if (!e.MoveNext()) {
						break;
					}
				} catch (ArgumentException) {
					continue;
				}
				yield return e.Current;
			}
		}
	}
}
