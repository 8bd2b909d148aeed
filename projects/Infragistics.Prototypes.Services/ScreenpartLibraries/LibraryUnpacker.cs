/*
 * Extracts a .library ZIP archive into the base class's working directory and checks that it holds
 * a project file and at least one screenpart. TryUnpackLibrary resets its result properties and
 * then walks the entries. Each qualifying entry is streamed to a file with the same relative path,
 * the first project-file entry name is recorded, and .screenpart entries are counted. An
 * exception, a missing project file or zero screenparts removes the working directory and returns
 * false. A true result therefore means the directory is populated and ProjectFileName is set.
 */
using System;
using System.IO;
using Infragistics.Compression;
using Infragistics.Prototypes.Model;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Services.ScreenpartLibraries
{
	/// <summary>
	/// Class responsible for unpacking the library that will be imported in the working directory.
	/// </summary>
	public class LibraryUnpacker : LibraryImportStep
	{
		public LibraryUnpacker(string tempFolderPath)
			: base(tempFolderPath)
		{
		}

		#region Public Interface

		/// <summary>
		/// Counts extracted entries whose extension is .screenpart in any casing.
		/// </summary>
		public int ScreenpartFileCount
		{
			get;
			private set;
		}

		/// <summary>
		/// Archive-relative name of the first project-file entry, or null when none was found.
		/// </summary>
		public string ProjectFileName
		{
			get;
			private set;
		}

        public bool PathTooLong
        {
            get;
            private set;
        }

		/// <summary>
		/// Returns false without creating the working directory when the library file does not
		/// exist.
		/// </summary>
		public bool TryUnpackLibrary(string libraryFilePath)
		{
			this.ScreenpartFileCount = 0;
			this.ProjectFileName = null;
            this.PathTooLong = false;

			if (!File.Exists(libraryFilePath))
			{
				_Log.Debug("Library file not found when unpack started: " + libraryFilePath);
				return false;
			}

			try
			{
				CreateWorkingDirectory();

				//410  Open a ZIP file a read the entries (unpack the library)
				using (var libraryArchive = new ZipFile(File.OpenRead(libraryFilePath)))
				{
					// One buffer is reused for every entry's copy.
					var buffer = new byte[4096];

					//421  Unpack each of the entries specified in the .library file and identify the project file
					foreach (ZipEntry entry in libraryArchive.Entries)
					{
						//410  Opens the stream of each entry to copy the content in a file with the same path in the tmp folder
						using (var entryStream = entry.OpenReader())
						{
							// Entries without an extension, including folder entries such as
							// "dir/", are skipped and never written.
							var entryExtension = Path.GetExtension(entry.FileName);
							if (string.IsNullOrEmpty(entryExtension))
								continue;

							//410  Entries must resolve to a location inside the working directory
							if (!IsRelativeEntryName(entry.FileName))
							{
								_Log.Debug("Skipping library entry outside the working directory: " + entry.FileName);
								continue;
							}

							//410  Check and retrieve the project file of the .library file
							if (string.Compare(entryExtension, Project.FileExtension, StringComparison.InvariantCultureIgnoreCase) == 0)
							{
								//421  A .library should contain just a single project file
								if (ProjectFileName != null)
									continue; //421  Just ignore the content

								ProjectFileName = entry.FileName;
							}

							//421  Check and retriev the screenparts in the .library file
							if (string.Compare(entryExtension, ".screenpart", StringComparison.InvariantCultureIgnoreCase) == 0)
							{
								ScreenpartFileCount++;
							}

							//410  copy the file in the destination TMP folder for importing
							var fileName = Path.Combine(WorkingDirectory, entry.FileName);

							//410  The library file may include folders inside the .library, make sure they are already created in the destination
							var fileFolder = Path.GetDirectoryName(fileName);
							if (!Directory.Exists(fileFolder))
							{
								Directory.CreateDirectory(fileFolder);
							}

							//425 Using the CRC stream validator will make sure the file is not corrupted
							using (var fileStream = File.Create(fileName))
							{
								int read;
								// The final read returns 0 and writes nothing, which ends the
								// loop; a zero-length entry yields an empty file.
								do
								{
									read = entryStream.Read(buffer, 0, buffer.Length);
									fileStream.Write(buffer, 0, read);
								} while (read > 0);
							}
						}
					}
				}
			}
			catch (PathTooLongException ex)
			{
				_Log.Error(ex, "Error while unpacking screenpart library, path too long. Library file: " + libraryFilePath);
				this.PathTooLong = true;
				// Any partially extracted files are removed together with the folder.
				RemoveWorkingDirectory();
				return false;
			}
			catch (Exception ex)
			{
				_Log.Error(ex, "Error while unpacking screenpart library. Library file: " + libraryFilePath);
				RemoveWorkingDirectory();
				return false;
			}

			//421  The .library should contain at least one project file
			if (ProjectFileName == null)
			{
				_Log.Error("Can't find project file when unpacking screenpart library. Library file: " + libraryFilePath);
				RemoveWorkingDirectory();
				return false;
			}

			//421  Cannot create an empty library... that's not what the idea is
			if (ScreenpartFileCount == 0)
			{
				_Log.Error("Can't find any screnpart file when unpacking screenpart library. Library file: " + libraryFilePath);
				RemoveWorkingDirectory();
				return false;
			}

			//401  .library contents succesfully unpacked in the destination folder
			return true;
		}

		#endregion //Public Interface

		/// <summary>
		/// Splits on both slash kinds and trims each segment, so "a/../b.x", "a\ ..\b.x", "C:x" and
		/// rooted names are rejected, while "lib/a.screenpart" passes.
		/// </summary>
		private static bool IsRelativeEntryName(string entryName)
		{
			if (string.IsNullOrEmpty(entryName) || Path.IsPathRooted(entryName) || entryName.IndexOf(':') >= 0)
				return false;

			foreach (var segment in entryName.Split('/', '\\'))
			{
				if (segment.Trim() == "..")
					return false;
			}
			return true;
		}

		private static readonly ILog _Log = LogFactory.GetLogger(typeof(LibraryUnpacker));
	}
}
