using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Services.Impl
{
    internal static class FileSystem
    {
        /// <summary>
        /// Reads the specified file.
        /// </summary>
        /// <param name="fullName">Full path to the file being read.</param>
        /// <returns>The content of the file.</returns>
        public static string Read(string fullName)
        {
            return _Instance.Read(fullName);
        }

        /// <summary>
        /// Determines whether the specified file exists.
        /// </summary>
        /// <param name="fullName">The full name.</param>
        /// <returns><see langword="true"/> if the specified file exists; otherwise, <see langword="false"/>.</returns>
        public static bool FileExists(string fullName)
        {
            return _Instance.FileExists(fullName);
        }

        /// <summary>
        /// Determines whether the specified folder exists.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns><see langword="true"/> if the specified folder exists; otherwise, <see langword="false"/>.</returns>
        public static bool FolderExists(string folder)
        {
            return _Instance.FolderExists(folder);
        }

        /// <summary>
        /// Writes the specified file.
        /// </summary>
        /// <param name="fullName">Full path to the file to write to.</param>
        /// <param name="content">The content to write to the file.</param>
        public static void Write(string fullName, string content)
        {
            _Instance.Write(fullName, content);
        }

        /// <summary>
        /// Writes the specified file.
        /// </summary>
        /// <param name="fullName">Full path to the file to write to.</param>
        /// <param name="bytes">The content to write to the file.</param>
        public static void Write(string fullName, byte[] bytes)
        {
            _Instance.Write(fullName, bytes);
        }

        /// <summary>
        /// Deletes the specified file.
        /// </summary>
        /// <param name="fullName">Full path to the file to delete.</param>
        public static void Delete(string fullName)
        {
            _Instance.Delete(fullName);
        }

        /// <summary>
        /// Singleton instance of the file system (i.e. default <see cref="IFileSystem"/>).
        /// </summary>
        private static readonly IFileSystem _Instance = new SystemIOFileSystem();

        #region SystemIOFileSystem class

        internal class SystemIOFileSystem : IFileSystem
        {
            public string Read(string fullName)
            {
                // Reads the whole file as text, with the encoding detected by File.ReadAllText.
                return System.IO.File.ReadAllText(fullName);
            }

            public void Write(string fullName, string content)
            {
                // The parent directory is created first so writing to a new folder does not fail.
                // CreateDirectory does nothing if the folder already exists.
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fullName));
                System.IO.File.WriteAllText(fullName, content);
            }

            public void Write(string fullName, byte[] bytes)
            {
                // Same directory preparation as the text overload, so both overloads behave the
                // same on missing folders.
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fullName));
                System.IO.File.WriteAllBytes(fullName, bytes);
            }
            public void Delete(string fullName)
            {
                // File.Delete does not throw when the file is missing, but it does throw when the
                // directory is missing.
                System.IO.File.Delete(fullName);        
            }

            public bool FileExists(string fullName)
            {
                return System.IO.File.Exists(fullName);
            }

            public bool FolderExists(string folder)
            {
                return DirectoryInfoExtensions.Exists(folder, true);
            }
        }

        #endregion

        /// <summary>
        /// Seam between the static facade and System.IO, with one member per static method.
        /// </summary>
        internal interface IFileSystem
        {
            string Read(string fullName);
            void Write(string fullName, string content);
            void Write(string fullName, byte[] bytes);
            void Delete(string fullName);
            bool FileExists(string fullName);
            bool FolderExists(string folder);
        }
    }
}
