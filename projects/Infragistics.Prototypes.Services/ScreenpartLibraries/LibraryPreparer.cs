/*
 * Moves an opened library project's files into a fresh working directory laid out for import into
 * a target project, then has the reference refactor service rewrite on-disk references to the new
 * paths. TryPrepareForImport first finds the root folder. It then moves the project file to the
 * working-directory root and every non-image file under the target relative folder, recording old
 * and new document references. Assets go into the assets folder, and any name that would clash is
 * renamed. Every destination is built from the base class's WorkingDirectory, so
 * CreateWorkingDirectory must run before any move. Failures are logged and reported through the
 * two flag properties and a false result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Models.Data.Serialization.Migration;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Extensions;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Services.ScreenpartLibraries
{
	public class LibraryPreparer : LibraryImportStep
	{
		#region Members

		/// <summary>
		/// Used once, at the end of TryPrepareForImport, with all moved destination paths and all
		/// rename pairs.
		/// </summary>
		private readonly IReferenceRefactorServices _referenceRefactorServices;
		/// <summary>
		/// Only appears in log messages.
		/// </summary>
		private readonly string _libraryFileName;

		#endregion //Members

		#region Constructor

		public LibraryPreparer(IReferenceRefactorServices referenceRefactorServices, string tempFolderPath, string libraryFileName)
			: base(tempFolderPath)
		{
			_referenceRefactorServices = referenceRefactorServices;
			_libraryFileName = libraryFileName;
		}

		#endregion //Constructor

		#region Public Interface

		/// <summary>
		/// True only when a MigrationException whose Error equals
		/// MigrationError.UnsupportErrorVersion ended the last call; reset to false at the start of
		/// every call.
		/// </summary>
		public bool UnsupportedDocumentVersionInsideLibrary
		{
			get;
			private set;
		}

        /// <summary>
        /// True only when a PathTooLongException ended the last call; also reset at the start of
        /// every call.
        /// </summary>
        public bool PathTooLong
        {
            get;
            private set;
        }

		/// <summary>
		/// Returns true only when every move and the final reference rewrite succeed. Files are
		/// moved, not copied, so an exception partway leaves some files in the working directory
		/// and the rest where they were.
		/// </summary>
		public async Task<bool> TryPrepareForImport(Project libraryProject, string targetRelativeFolderPath, IFolder targetProjectAssetsFolder)
		{
            Func<File, bool> filter = x => x != libraryProject.AssetsFolder; //Filter out the assets folder. This way it won't mess the relative path calculations for the rest of the files

            // Both flags are cleared first so a failure from an earlier call is never reported for
            // this one.
            this.PathTooLong = false;
            this.UnsupportedDocumentVersionInsideLibrary = false;

            //#246  We can't fix the extension of the project dynamically because the Project.FileExtension is fixed in the models so we cannot change the project by code,
            //instead we add the project extension in two distinct properties of the import preparation step
			var projectFileName = libraryProject.ProjectFile.Name;
			var sourcePjFullName = libraryProject.ProjectFile.FullName;
			// The check ignores case, so "Lib" becomes "Lib" plus Project.FileExtension, while a
			// name already ending in it in any casing is left alone; source path and destination
			// name get the same suffix.
			if (!projectFileName.EndsWith(Project.FileExtension, StringComparison.InvariantCultureIgnoreCase))
			{
				projectFileName += Project.FileExtension;
				sourcePjFullName += Project.FileExtension;
			}

			//#264  The Library may have subfolders in the root level, and will be wrapped with the library folder in the import process
			//so this way we can dig the remaining files without assume there is also a wrapper in the pak file
			IFolder rootFolder = null;
			// Starts at the project itself, so rootFolder is never null after the loop: it ends as
			// the last folder reached before the FirstIfSingle step over the filtered entries
			// yields something other than a Folder.
			var currentFolder = libraryProject as IFolder;
			while (currentFolder != null)
			{
				rootFolder = currentFolder;
				currentFolder = currentFolder.Files.Where(filter).FirstIfSingle() as Folder;
			}

			try
			{
				// Must run before MoveFile, which resolves every destination against
				// WorkingDirectory.
				CreateWorkingDirectory();
				var list = new List<string>();
				//410  The project file is placed in the root folder of the destination working directory
				list.Add(MoveFile(sourcePjFullName, projectFileName));

				//#264  we use the current subfolder as the root folder here
				var files = new List<RenamePair>();
				// Image files are left out of this loop; the project file was already moved above.
				foreach (var f in rootFolder.GetFiles(f => !(f is Image)))
				{
					// For example, if MakeRelativePath yields a\b.x and targetRelativeFolderPath
					// is Parts, the file lands at WorkingDirectory\Parts\a\b.x.
					var relativePath = rootFolder.FullName.MakeRelativePath(f.FullName);
					var relativeName = LibraryPreparer.SafeCombine(targetRelativeFolderPath, relativePath);
					// The old reference is built from the file's Content.Source and the new one
					// from its destination relative name, both resolved against WorkingDirectory.
					var oldRef = new DocRef(f.Content.Source, WorkingDirectory);
					var newRef = new DocRef(relativeName, WorkingDirectory);
					files.Add(new RenamePair(oldRef, newRef));
					// list collects full destination paths for ReplaceDiskReferences.
					list.Add(MoveFile(f.FullName, relativeName));
				}
                //#575  The assets folder is only touched when the library has one
				if (libraryProject.AssetsFolder != null)
				{
					foreach (var f in libraryProject.AssetsFolder.GetFiles())
					{
						string name = f.Name;
						// Without a target assets folder no conflict check runs and every asset
						// keeps its name.
						if (targetProjectAssetsFolder != null)
						{
							// Names are checked against both the target project's assets folder
							// and the working-directory assets folder, so an asset clashes neither
							// with an existing one nor with one moved earlier in this loop.
							var n = FileExtensions.BuildNonConflictingName(new[] { targetProjectAssetsFolder.FullName, SafeCombine(WorkingDirectory, Project.AssetsFolderName) }, f.NameWithoutExtension, f.Extension);
							// A rename pair is recorded only when the returned base name differs,
							// ignoring case; if logo comes back as n, references to the assets
							// folder's logo file are mapped to n with the same extension.
							if (string.Compare(n, f.NameWithoutExtension, StringComparison.InvariantCultureIgnoreCase) != 0)
							{
								name = n + f.Extension;
								var oldRef = new DocRef(SafeCombine(Project.AssetsFolderName, f.Name));
								var newRef = new DocRef(SafeCombine(Project.AssetsFolderName, name));
								files.Add(new RenamePair(oldRef, newRef));
							}
						}
						// Asset destinations are not added to list; renamed assets reach the
						// refactor service only through their pairs in files.
						MoveFile(f.FullName, SafeCombine(Project.AssetsFolderName, name));
					} 
				}
				await _referenceRefactorServices.ReplaceDiskReferences(WorkingDirectory, list, files);
				return true;
			}
			catch (MigrationException ex)
			{
				_Log.Error(ex, "Libary document migration failed while preparing for import. Library file: " + this._libraryFileName);
				// Other migration errors still return false but leave this flag false.
				this.UnsupportedDocumentVersionInsideLibrary = MigrationError.UnsupportErrorVersion == ex.Error;
            }
            catch (PathTooLongException ex)
            {
                _Log.Error(ex, "Libary document migration failed while preparing for import, path too long. Library file: " + this._libraryFileName);
                this.PathTooLong = true;
            }
			catch (Exception ex) //Unknows errors are just logged
			{
				_Log.Error(ex, "Error while preparing library for import. Library: " + this._libraryFileName);
			}
			// Reached only after one of the catch blocks.
			return false;
		}
        
        #endregion //Public Interface

        #region Private Methods

		/// <summary>
		/// Concatenates two paths. In case that <paramref name="relative"/> path is already rooted, then is just attached to the rool as a single path.
		/// </summary>
		/// <param name="root">Runt of the safe combine</param>
		/// <param name="relative">Relative path</param>
		private static string SafeCombine(string root, string relative)
		{
			// Path.Combine would drop root when relative is rooted, so for root Parts and relative
			// \a.x this concatenates to Parts\a.x instead of returning \a.x.
			return Path.IsPathRooted(relative) ? root + relative : Path.Combine(root, relative);
		}

		private string MoveFile(string source, string relativeTarget)
		{
			var fullTarget = LibraryPreparer.SafeCombine(WorkingDirectory, relativeTarget);
			// File.Move does not create missing folders, so the destination's parent directories
			// are created first.
			Directory.CreateDirectory(Path.GetDirectoryName(fullTarget));
			System.IO.File.Move(source, fullTarget);
			return fullTarget;
		}

		private static readonly ILog _Log = LogFactory.GetLogger(typeof(LibraryPreparer));

		#endregion //Private Methods
	}
}
