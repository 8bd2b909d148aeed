namespace Infragistics.Prototypes
{
    using Infragistics.Prototypes.Extensions;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Microsoft.CSharp.RuntimeBinder;

    public static class DirectoryInfoExtensions
    {
        /// <summary>
        /// A source/target pair waiting on the work stack of MoveDirectoryContents.
        /// </summary>
        private class Folders
        {
            public Folders(string source, string target)
            {
                this.Source = source;
                this.Target = target;
            }

            public string Source
            {
                get;
                private set;
            }

            public string Target
            {
                get;
                private set;
            }
        }

        //
        // Summary:
        //     Returns an enumerable collection of directory information in the current
        //     directory that matches the search patterns.
        //
        // Parameters:
        //   searchPatterns:
        //     The search strings to match against the names of directories.
        //
        // Returns:
        //     An enumerable collection of directories that matches searchPatterns.
        public static IEnumerable<DirectoryInfo> EnumerateDirectoriesSafe(this DirectoryInfo directory, IList<string> searchPatterns)
        {
            return EnumerateDirectoriesSafe(directory, global::System.IO.SearchOption.TopDirectoryOnly, searchPatterns);
        }

        //
        // Summary:
        //     Returns an enumerable collection of directory information that matches the
        //     search patterns and search subdirectory option.
        //
        // Parameters:
        //   searchOption:
        //     One of the enumeration values that specifies whether the search operation
        //     should include all subdirectories or only the current directory.
        //
        //   searchPatterns:
        //     The search strings to match against the names of directories.
        //
        // Returns:
        //     An enumerable collection of directories that matches searchPatterns and searchOption.
        public static IEnumerable<DirectoryInfo> EnumerateDirectoriesSafe(this DirectoryInfo directory, global::System.IO.SearchOption searchOption, IList<string> searchPatterns)
        {
            // The results for each pattern follow one another in pattern order, and a directory
            // matching two patterns is yielded twice. Nothing runs until the caller enumerates.
            for (int i = 0; i < searchPatterns.Count; i++)
            {
                foreach (DirectoryInfo childDirectory in EnumerateDirectoriesSafe(directory, searchPatterns[i], searchOption))
                {
                    yield return childDirectory;
                }
            }
        }

        //
        // Summary:
        //     Returns an enumerable collection of directory information in the current directory.
        //
        // Returns:
        //     An enumerable collection of the directories in the current directory.
        public static IEnumerable<DirectoryInfo> EnumerateDirectoriesSafe(this DirectoryInfo directory)
        {
            // The argument is evaluated when this method is called, outside the filter. Errors
            // raised while creating the enumeration itself reach the caller.
            return SafeEnumerable<DirectoryInfo>(directory.EnumerateDirectories());
        }

        //
        // Summary:
        //     Returns an enumerable collection of directory information that matches the
        //     search pattern and search subdirectory option.
        //
        // Parameters:
        //   searchPattern:
        //     The search string to match against the names of directories.
        //
        //   searchOption:
        //     One of the enumeration values that specifies whether the search operation
        //     should include all subdirectories or only the current directory.
        //
        // Returns:
        //     An enumerable collection of directories that matches searchPattern and searchOption.
        public static IEnumerable<DirectoryInfo> EnumerateDirectoriesSafe(this DirectoryInfo directory, string searchPattern, global::System.IO.SearchOption searchOption)
        {
            // The argument is evaluated here, outside the filter. Errors raised while creating the
            // enumeration reach the caller.
            return SafeEnumerable<DirectoryInfo>(directory.EnumerateDirectories(searchPattern, searchOption));
        }

        // Summary:
        //     Returns an enumerable collection of file information in the current directory
        //     that matches the search patterns.
        //
        // Returns:
        //     An enumerable collection of the matching files in the current directory.
        public static IEnumerable<FileInfo> EnumerateFilesSafe(this DirectoryInfo directory, IList<string> searchPatterns)
        {
            return EnumerateFilesSafe(directory, global::System.IO.SearchOption.TopDirectoryOnly, searchPatterns);
        }

        public static IEnumerable<DirectoryInfo> EnumerateDirectoriesSafe(this DirectoryInfo directory, string searchPattern)
        {
            return EnumerateDirectoriesSafe(directory, searchPattern, global::System.IO.SearchOption.TopDirectoryOnly);
        }

        public static IEnumerable<FileInfo> EnumerateFilesSafe(this DirectoryInfo directory, string searchPattern)
        {
            return EnumerateFilesSafe(directory, global::System.IO.SearchOption.TopDirectoryOnly, searchPattern);
        }

        //
        // Summary:
        //     Returns an enumerable collection of file information that matches a specified
        //     search pattern and search subdirectory option.
        //
        // Parameters:
        //   searchOption:
        //     One of the enumeration values that specifies whether the search operation
        //     should include all subdirectories or only the current directory.
        //
        //   searchPattern:
        //     The search string to match against the names of files.
        //
        // Returns:
        //     An enumerable collection of files that matches searchPattern and searchOption.
        public static IEnumerable<FileInfo> EnumerateFilesSafe(this DirectoryInfo directory, global::System.IO.SearchOption searchOption, string searchPattern)
        {
            return EnumerateFilesSafe(directory, searchOption, new string[] { searchPattern });
        }

        /// <summary>
        /// The results for each pattern are concatenated in order, so a file matching two patterns
        /// appears twice.
        /// </summary>
        public static IEnumerable<FileInfo> EnumerateFilesSafe(this DirectoryInfo directory, global::System.IO.SearchOption searchOption, IList<string> searchPatterns)
        {
            for (int i = 0; i < searchPatterns.Count; i++)
            {
                foreach (FileInfo file in (directory.EnumerateFilesSafe(searchPatterns[i], searchOption)))
                {
                    yield return file;
                }
            }
        }

        //
        // Summary:
        //     Returns an enumerable collection of file information in the current directory.
        //
        // Returns:
        //     An enumerable collection of the files in the current directory.
        public static IEnumerable<FileInfo> EnumerateFilesSafe(this DirectoryInfo directory)
        {
            return SafeEnumerable<FileInfo>(directory.EnumerateFiles());
        }

        //
        // Summary:
        //     Returns an enumerable collection of file information that matches a specified
        //     search pattern and search subdirectory option.
        //
        // Parameters:
        //   searchPattern:
        //     The search string to match against the names of files.
        //
        //   searchOption:
        //     One of the enumeration values that specifies whether the search operation
        //     should include all subdirectories or only the current directory.
        //
        // Returns:
        //     An enumerable collection of files that matches searchPattern and searchOption.
        public static IEnumerable<FileInfo> EnumerateFilesSafe(this DirectoryInfo directory, string searchPattern, global::System.IO.SearchOption searchOption)
        {
            return SafeEnumerable<FileInfo>(directory.EnumerateFiles(searchPattern, searchOption));
        }

        public static bool Exists(string folder, bool checkAlias = true)
        {
            bool exists = Directory.Exists(folder);

            // The alias fallback runs only for a missing folder, outside test mode, when hosted on
            // a Mac, and with checkAlias true. Otherwise the plain Directory.Exists result stands.
            if (!exists && !Test.InTestMode && EnvironmentHelper.IsHosted && EnvironmentHelper.IsMac)
            {
                if (checkAlias)
                {
                    exists = NativeExtensions.IsFolderAlias(folder);
                }
            }

            return exists;
        }

        public static void Copy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            var dir = new DirectoryInfo(sourceDirName);
            var subdirs = dir.EnumerateDirectoriesSafe();

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
            }

            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            var files = dir.EnumerateFilesSafe();

            foreach (var file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                // Overwrite is false, so a file that already exists at the target raises
                // IOException and stops the copy. Files copied before it stay in place.
                file.CopyTo(temppath, false);
            }

            // Files are copied first, then each subfolder recursively, so recursion depth equals
            // folder depth.
            if (copySubDirs)
            {
                foreach (var subdir in subdirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    Copy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }

        /// <summary>
        /// This walks folders itself so that an unreadable subfolder is skipped instead of ending
        /// the whole search. Each folder's own files come before its subfolders' files. A missing
        /// path yields nothing.
        /// </summary>
        public static IEnumerable<FileInfo> FindAccessableFiles(this DirectoryInfo path, IList<string> searchPatterns, global::System.IO.SearchOption searchOption)
        {
            if (path.Exists)
            {
                IEnumerator<FileInfo> files;

                try
                {
                    // Patterns apply to this folder only; depth comes from the recursion below. A
                    // failure here drops this folder's files, but its subfolders are still
                    // searched.
                    files = path.EnumerateFilesSafe(searchPatterns).GetEnumerator();
                }
                catch
                {
                    files = null;
                }

                while (true)
                {
                    FileInfo file = null;

                    try
                    {
                        if (files != null && files.MoveNext())
                        {
                            file = files.Current;
                        }
                        else
                        {
                            break;
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // Skips the entry and asks the same enumerator for the next one.
                        continue;
                    }
                    catch (PathTooLongException)
                    {
                        continue;
                    }

                    yield return file;
                }

                if (searchOption != global::System.IO.SearchOption.TopDirectoryOnly)
                {
                    IEnumerator<DirectoryInfo> directories;

                    try
                    {
                        // Subfolders are listed with "*" whatever the patterns are, so every
                        // readable folder is descended into.
                        directories = path.EnumerateDirectories("*").GetEnumerator();
                    }
                    catch
                    {
                        directories = null;
                    }

                    while (true)
                    {
                        DirectoryInfo directory = null;

                        try
                        {
                            if (directories != null && directories.MoveNext())
                            {
                                directory = directories.Current;
                            }
                            else
                            {
                                break;
                            }
                        }
                        catch (UnauthorizedAccessException)
                        {
                            continue;
                        }
                        catch (PathTooLongException)
                        {
                            continue;
                        }

                        // recursion to FindAccessableFiles
                        foreach (var file in directory.FindAccessableFiles(searchPatterns, searchOption))
                        {
                            yield return file;
                        }
                    }
                }
            }
        }

        public static void MoveDirectoryContents(this string source, string target)
        {
            if (!Directory.Exists(source))
            {
                return;
            }

            // An explicit stack replaces recursion, so deep trees do not grow the call stack.
            // Folders are processed last-pushed first.
            Stack<Folders> stack = new Stack<Folders>();
            stack.Push(new Folders(source, target));

            while (stack.Count > 0)
            {
                Folders folders = stack.Pop();
                // This does nothing when the target exists, so moving into an existing tree merges
                // into it.
                Directory.CreateDirectory(folders.Target);
                foreach (string file in Directory.EnumerateFiles(folders.Source, "*.*"))
                {
                    string targetFile = Path.Combine(folders.Target, Path.GetFileName(file));
                    // Existing target files are replaced. They are deleted first because File.Move
                    // fails when the destination already exists.
                    if (File.Exists(targetFile))
                    {
                        File.Delete(targetFile);
                    }

                    File.Move(file, targetFile);
                }

                // Subfolders are listed after the files have been moved out, and each is queued
                // with its matching target path.
                foreach (string folder in Directory.EnumerateDirectories(folders.Source))
                {
                    stack.Push(new Folders(folder, Path.Combine(folders.Target, Path.GetFileName(folder))));
                }
            }

            // This runs only if every move succeeded. Any exception above leaves both the partly
            // filled target and the remaining source in place.
            Directory.Delete(source, true);
        }

        public static void TryCreateDirectory(this string folder)
        {
            // Every failure is swallowed, so callers need to check that the folder exists before
            // using it.
            try
            {
                Directory.CreateDirectory(folder);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Deletes the folder's files (read-only ones too) and subfolders, and the folder itself when
        /// <paramref name="deleteTargetDir"/> is true. Failures throw.
        /// </summary>
        public static void DeleteDirectory(this string targetDir, bool deleteTargetDir)
        {
            foreach (var file in Directory.EnumerateFiles(targetDir))
            {
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }
            foreach (var dir in Directory.EnumerateDirectories(targetDir))
                DeleteDirectory(dir, true);
            if (deleteTargetDir)
                Directory.Delete(targetDir, false);
        }

        /// <summary>
        /// Returns instance of enumerable, throwing out any elements that cause Argument Exception
        /// </summary>
        private static IEnumerable<T> SafeEnumerable<T>(IEnumerable<T> enumerable)
        {
            // Only ArgumentException is filtered. Other exceptions from MoveNext or Current
            // propagate and end the enumeration. The enumerator is disposed when the loop ends or
            // the caller stops early.
            using (var e = enumerable.GetEnumerator())
            {
                while (true)
                {
                    T item;

                    try
                    {
                        if (!e.MoveNext())
                        {
                            break;
                        }
                        
                        item = e.Current;
                    }
                    catch (ArgumentException)
                    {
                        // Drops the failing item and tries the next one.
                        continue;
                    }

                    yield return item;
                }
            }
        }
    }
}
