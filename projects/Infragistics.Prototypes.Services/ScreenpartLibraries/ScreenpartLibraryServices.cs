/*
 * Front end for screenpart libraries: lets the user pick a library file, stores and reads the
 * global lookup folder in the user profile, lists library files there, copies a library into it,
 * and starts imports. The lookup folder falls back to the constructor's default when the profile
 * holds none. Each import runs through a new ImportScreenpartLibraryProcess that unpacks into a
 * .tmp folder under the projects default folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using System;
using Infragistics.UX.Logging;
using System.Windows.Controls;
using Infragistics.Prototypes.Extensions;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Services.ScreenpartLibraries
{
	/// <summary>
	/// Implementation of the screenpart lookup services.
	/// </summary>
	public class ScreenpartLibraryServices : IScreenpartLibraryServices
	{
		#region Members

		public const string UnpackTemporalFolderName = ".tmp";

		private readonly IEnvironmentServices _environmentServices;
		private readonly IReferenceRefactorServices _referenceRefactoringServices;
		private readonly string _defaultGlobalLibraryFolder;
		private readonly string _unpackTempFolder;

		#endregion // Members

		#region Constructor

		public ScreenpartLibraryServices(IEnvironmentServices environmentServices, IReferenceRefactorServices referenceRefactoringServices,
				string defaultGlobalLibraryFolder, string projectsDefaultFolder)
		{
			_environmentServices = environmentServices;
			_referenceRefactoringServices = referenceRefactoringServices;
			_defaultGlobalLibraryFolder = defaultGlobalLibraryFolder;
			// Built once; every import shares this same temp path.
			_unpackTempFolder = Path.Combine(projectsDefaultFolder, UnpackTemporalFolderName);
		}

		#endregion // Constructor

		#region Public Interface

		/// <summary>
		/// Lets the user pick a library file
		/// </summary>
		public File Browse()
		{
			var openFileDialog = new OpenFileDialog()
				{
					Filter = "Library (*.library)|*.library",
					Multiselect = false,
				};

			var windowResult = openFileDialog.ShowDialog();
			// ShowDialog returns a nullable bool, so both null and false count as cancel and yield
			// null.
			if (windowResult.HasValue && windowResult.Value)
			{
				var file = openFileDialog.Files.FirstOrDefault();
				if (file != null)
					return File.Create(file.FullName);
			}
			return null;
		}

		public void ChangeGlobalLookupLocation(Folder location)
		{
			// Only the folder's full path is stored in the profile.
			var path = location.FullName;
			this._environmentServices.UpdateProfile((p) =>
			{
				p.ScreenpartLibraryFolder = path;
				return true;
			});
		}

		public Folder GetGlobalLookupLocation()
		{
			var path = this._environmentServices.Profile.ScreenpartLibraryFolder;
			// Both null and empty fall back to the default folder.
			if (string.IsNullOrEmpty(path))
				path = _defaultGlobalLibraryFolder;
			// The whole path is placed in Name.
			return new Folder() { Name = path };
		}

		public IEnumerable<File> GetAvailableLibraries()
		{
			// Lists only files whose IsLibraryFile is true in the current lookup folder.
			return this._environmentServices.RepositoryServices.GetFiles(this.GetGlobalLookupLocation())
				.Where(f => f.IsLibraryFile);
		}

		/// <summary>
		/// A new process object is built per call, with the unpack temp folder as its working base.
		/// </summary>
		public Task<ImportResult> Import(Project project, File library, Folder targetFolder)
		{
			var process = new ImportScreenpartLibraryProcess(this._environmentServices.RepositoryServices, this._referenceRefactoringServices,
				project, library, targetFolder, _unpackTempFolder); 
			return process.Import();
		}

		/// <summary>
		/// Returns the library to use from the lookup folder, or null when the source file is
		/// missing or any copy step throws.
		/// </summary>
		public File InlcudeInGlobalLookupLocation(File library)
		{
			if (!System.IO.File.Exists(library.FullName))
			{ 
				_Log.Debug("Can't access file" + library.FullName);
				return null;
			}
			try
			{
				var lookupPath = GetGlobalLookupLocation().FullName;
				if (!System.IO.Directory.Exists(lookupPath))
					System.IO.Directory.CreateDirectory(lookupPath);

				var fileCopy = System.IO.Path.Combine(lookupPath, library.Name);
				// The library already lives in the lookup folder, compared ignoring case, so
				// nothing is copied.
				if (string.Compare(fileCopy, library.FullName, StringComparison.InvariantCultureIgnoreCase) == 0)
					return library;

				// No copy is made when a same-named file there has the same checksum.
				if (System.IO.File.Exists(fileCopy) && FileExtensions.GetCheckSum(fileCopy) == FileExtensions.GetCheckSum(library.FullName))
					return library;

				// A same-named file with other content is kept, and the copy gets a
				// non-conflicting name with the extension fixed to .library.
				var newFileName = FileExtensions.BuildNonConflictingName(lookupPath, library.NameWithoutExtension, ".library");
				fileCopy = System.IO.Path.Combine(lookupPath, newFileName + ".library");
				System.IO.File.Copy(library.FullName, fileCopy);
				return File.Create(fileCopy);
			}
			catch (Exception ex)
			{
				_Log.Error(ex, "Error while copying the library file to the global folder");
				return null;
			}
		}

		#endregion //Public Interface

		private static readonly ILog _Log = LogFactory.GetLogger(typeof(ScreenpartLibraryServices));
	}
}
