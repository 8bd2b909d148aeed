using System.IO;
using System.IO.IsolatedStorage;

namespace Infragistics.Models.Data.Serialization
{
	/// <summary>
	/// Simple wrapper on top of Isolated Storage to load/save files from/to.
	/// </summary>
	public static class AppStorage
	{
		#region Members

		/// <summary>
		/// Reads a file as text.
		/// </summary>
		/// <param name="path">The full path to the file.</param>
		/// <param name="content">Receives the file content. Is null if the file doesn't exist.</param>
		/// <returns><c>true</c> if the file existed; otherwise <c>false</c>.</returns>
        public static bool ReadFile(string path, out string content)
        {
            // The per-application user store, disposed at the end of every call so that no handle
            // outlives the method.
            using (IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // A missing file is not an error: the method returns false with content set to
                // null.
                if (iso.FileExists(path))
                {
                    using (var stream = new IsolatedStorageFileStream(path, FileMode.Open, iso))
                    {
                        using (var reader = new StreamReader(stream))
                        {
                            content = reader.ReadToEnd();
							return true;
						}
					}
				}
            }

			content = null;
			return false;
		}

		/// <summary>
		/// Saves text as a file.
		/// </summary>
		/// <param name="path">The full path to the file.</param>
		/// <param name="content">The content to save.</param>
		public static void SaveFile(string path, string content)
		{
			using (IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication())
			{
				// Create truncates an existing file and CreateNew is used when none exists, so
				// either way the file ends up holding exactly the given content.
				using (var stream = new IsolatedStorageFileStream(path, iso.FileExists(path) ? FileMode.Create : FileMode.CreateNew, iso))
				{
					using (var writer = new StreamWriter(stream))
					{
						writer.Write(content);
						// Flushes the buffered text before the stream is disposed.
						writer.Close();
					}
				}
			}
		}

		#endregion
	}
}
