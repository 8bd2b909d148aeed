/*
 * Gathers file helpers: SHA-1 checksums of a file or stream as hex text, the platform's path
 * separator, the directory part of a path, and a recursive delete that clears attributes first.
 * Checksums from both overloads have the same form, so a file's checksum can be compared with one
 * computed from a downloaded stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace Infragistics.Prototypes.Updater.Extensions
{
    public static class FileExtensions
    {
        /// <summary>
        /// The file stream is opened and disposed here. For hash bytes 0xAB and 0x01, BitConverter
        /// gives "AB-01" and removing the dashes gives "AB01"; a SHA-1 hash always gives 40
        /// uppercase hex characters.
        /// </summary>
        public static string GetCheckSum(this FileInfo file)
        {
            using (FileStream fs = file.OpenRead())
            {
                SHA1Managed sha1 = new SHA1Managed();
                byte[] hash = sha1.ComputeHash(fs);
                return BitConverter.ToString(hash).Replace("-", String.Empty);
            }
        }

        /// <summary>
        /// Hashes from the stream's current position to its end and leaves the stream open; the
        /// caller owns it.
        /// </summary>
        public static string GetCheckSum(Stream stream)
        {
            var sha1 = new SHA1Managed();
            var hash = sha1.ComputeHash(stream);
            return BitConverter.ToString(hash).Replace("-", String.Empty);
        }

        /// <summary>
        /// Chosen once when the type is initialized, from EnvironmentHelper.IsMac.
        /// </summary>
        public static readonly string Separator = EnvironmentHelper.IsMac ? "/" : "\\";

        /// <summary>
        /// Returns everything before the last separator. For example, "C:\a\b.txt" gives "C:\a". A
        /// path with no separator, or with one only at index 0 such as "\x", gives an empty string,
        /// as does a null or empty path.
        /// </summary>
        public static string GetAbsolutePath(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                if (path.LastIndexOf(Separator, StringComparison.Ordinal) > 0)
                {
                    return path.Substring(0, path.LastIndexOf(Separator, StringComparison.Ordinal));
                }
            }
            return string.Empty;
        }

       
        /// <summary>
        /// Deletes files first, clearing attributes so read-only files can be removed, then
        /// recurses into subdirectories, which are always deleted. Any exception ends that level's
        /// call quietly. If a child's deletion fails, its directory remains, the parent's
        /// non-recursive Directory.Delete then throws, and that exception is caught too.
        /// </summary>
        public static void DeleteDirectory(string targetDir, bool deleteTargetDir = true)
        {
            try
            {
                // Keep list of all files and folders to delete
                IEnumerable<string> files = Directory.EnumerateFiles(targetDir);
                IEnumerable<string> dirs = Directory.EnumerateDirectories(targetDir);

                foreach (string file in files)
                {
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                }

                foreach (string dir in dirs)
                {
                    DeleteDirectory(dir);
                }

                if (deleteTargetDir)
                {
                    // Non-recursive delete works only because the files and subdirectories were
                    // removed above.
                    Directory.Delete(targetDir, false);
                }
            }
            catch (Exception)
            { }
        }
    }
}
