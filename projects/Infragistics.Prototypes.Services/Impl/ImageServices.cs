using Infragistics.Models.Data;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.FileSystem;
using ChangeType = Infragistics.Prototypes.Services.FileSystem.ChangeType;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media.Imaging;
using Infragistics.Prototypes.Extensions;
using XIO = System.IO;
using File = Infragistics.Prototypes.Model.Files.File;
using DataObject = Infragistics.Models.Data.DataObject;

namespace Infragistics.Prototypes.Services.Impl
{
	/// <summary>
	/// Implementation of the image services.
	/// </summary>
	public sealed class ImageServices : IImageServices, IDisposable
	{
		private static readonly ILog _Log = LogFactory.GetLogger(typeof(ImageServices));

		/// <summary>
		/// Per-project bitmaps keyed by absolute file path. A project's entry is dropped when the
		/// project closes or its last open document closes. Single paths are evicted when the
		/// monitor reports a change to them.
		/// </summary>
		private readonly IDictionary<Project, Dictionary<string, BitmapImage>> _bitmapImageCache
			= new Dictionary<Project, Dictionary<string, BitmapImage>>();
		/// <summary>
		/// Bitmaps loaded for selectors, keyed by path and shared by all projects. Only
		/// CleanSelectorCache empties it; monitor changes do not evict from it.
		/// </summary>
		private readonly IDictionary<string, BitmapImage> _selectorBitmapImageCache =
					 new Dictionary<string, BitmapImage>();
		private readonly Func<IEnvironmentServices> _environmentServicesGetter;
		private readonly IEventAggregator _eventAggregator;
		private IEnvironmentServices _environmentServices;

		/// <summary>
		/// Represents the file system monitor used for images in a project.
		/// </summary>
		private readonly IFileSystemMonitor _fileSystemMonitor;
		/// <summary>
		/// Subcription to file system monitor service changes.
		/// </summary>
		private IDisposable _changedFilesSubscription;
		/// <summary>
		/// Occurs when an [image changed].
		/// </summary>
		public event EventHandler<ChangeFileEventArgs> ImageChanged;


		/// <summary>
		/// Initializes a new instance of the <see cref="ImageServices"/> class.
		/// </summary>
		/// <param name="environmentServicesGetter">The environment services getter.</param>
		/// <param name="fileSystemMonitor">The file system monitor.</param>
		/// <param name="eventAggregator">The event aggregator.</param>
		public ImageServices(Func<IEnvironmentServices> environmentServicesGetter,
			IFileSystemMonitor fileSystemMonitor,
			IEventAggregator eventAggregator)
		{
			_environmentServicesGetter = environmentServicesGetter;
			_fileSystemMonitor = fileSystemMonitor;

			// Subscribing needs only the monitor, so it runs before the aggregator is stored. If
			// the monitor has no observable yet, nothing is subscribed until
			// MonitorEveryMilliseconds is called.
			UpdateChangedFilesSubscription();

			_eventAggregator = eventAggregator;
			eventAggregator.GetEvent<ProjectClosedEvent>().Subscribe(this.OnProjectClosed);
			eventAggregator.GetEvent<DocumentClosedEvent>().Subscribe(this.OnDocumentClosed);
		}

		/// <summary>
		/// Cleans the selector cache.
		/// </summary>
		public void CleanSelectorCache()
		{
			_selectorBitmapImageCache.Clear();
		}

		/// <summary>
		/// Gets the file system monitor.
		/// </summary>
		/// <value>
		/// The file system monitor.
		/// </value>
		public IFileSystemMonitor FileSystemMonitor
		{
			get { return _fileSystemMonitor; }
		}

		private IEnvironmentServices EnvironmentServices
		{
			get
			{
				// Resolved on first use, so the getter is not called while this service is being
				// constructed.
				return _environmentServices ?? (_environmentServices = _environmentServicesGetter());
			}
		}

		/// <summary>
		/// Gets the assets folder.
		/// </summary>
		/// <param name="project">The project.</param>
		/// <param name="createIfNotExists">Create the folder if it does not exist</param>
		/// <returns>The assets folder</returns>
		public IFolder GetAssetsFolder(Project project, bool createIfNotExists)
		{
			// Set when either the model's assets folder or its directory on disk was missing.
			var wasAssetsNull = false;

			// Loose-file projects never get an assets folder.
			if (project.IsForLooseFiles) return null;
			if (project.AssetsFolder == null)
			{
				if (createIfNotExists)
				{
					project.CreateAssetsFolder();
				}
				wasAssetsNull = true;
			}

			if (!project.AssetsFolderPath.Exists(true))
			{
				if (createIfNotExists)
				{
						Directory.CreateDirectory(project.AssetsFolderPath);
				}
				wasAssetsNull = true;
			}

			// Without createIfNotExists, null is returned whenever either part was missing, even
			// if the model folder existed. After creating it, monitoring starts and an Add is
			// raised for each image already on disk, so listeners learn of files that predate the
			// monitoring.
			if (wasAssetsNull)
			{
				if (!createIfNotExists) return null;

				MonitorImagesFolder(project.AssetsFolderPath);
				if (!project.IsForLooseFiles)
				{
					var images = Directory.EnumerateFiles(project.AssetsFolderPath);
					foreach (var imageFile in images)
					{
						string extension = Path.GetExtension(imageFile);
						if (File.ImageExtensions.Contains(extension) && ImageChanged != null)
							ImageChanged(this, new ChangeFileEventArgs
							{
								ChangeFile = new ChangeFile
								{
									ChangeType = ChangeType.Add,
									FileInfo = new FileInfo(imageFile)
								}
							});

					}
				}
			}
			return project.AssetsFolder;
		}

		#region IDispose Implementation

		/// <summary>
		/// Disposes this instance.
		/// </summary>
		public void Dispose()
		{
			// Dispose undoes the constructor: it drops the monitor subscription and both
			// aggregator subscriptions.
			if (_changedFilesSubscription != null)
			{
				_changedFilesSubscription.Dispose();
			}
			_eventAggregator.GetEvent<ProjectClosedEvent>().Unsubscribe(this.OnProjectClosed);
			_eventAggregator.GetEvent<DocumentClosedEvent>().Unsubscribe(this.OnDocumentClosed);
		}

		#endregion // IDispose Implementation

		/// <summary>
		/// Monitor the images assets every milliseconds.
		/// </summary>
		/// <param name="milliseconds">The milliseconds.</param>
		public void MonitorEveryMilliseconds(int milliseconds)
		{
			_fileSystemMonitor.MonitorEveryMilliseconds = milliseconds;
			// The observable is fetched again after the interval changes, and it replaces the
			// previous subscription.
			this.UpdateChangedFilesSubscription();
		}

		/// <summary>
		/// Tells if two images file paths are equal. Must be done for windows cause file systems are case insensitive.
		/// </summary>
		/// <param name="filePath1"></param>
		/// <param name="filePath2"></param>
		/// <returns></returns>
		public bool EqualFiles(string filePath1, string filePath2)
		{
			// FullName resolves relative paths, and lowercasing makes the comparison
			// case-insensitive. For example, "img\A.PNG" and "IMG\a.png" under the same current
			// directory compare equal.
			return new XIO.FileInfo(filePath1).FullName.ToLowerInvariant() == new XIO.FileInfo(filePath2).FullName.ToLowerInvariant();
		}

		/// <summary>
		/// Unmonitors the images folder.
		/// </summary>
		/// <param name="imageFolder">The image folder.</param>
		public void UnmonitorImagesFolder(string imageFolder)
		{
			_fileSystemMonitor.RemoveFolderToMonitor(imageFolder);
		}

		/// <summary>
		/// Monitors the images folder.
		/// </summary>
		/// <param name="imageFolder">The image folder.</param>
		public void MonitorImagesFolder(string imageFolder)
		{
			_fileSystemMonitor.AddFolderToMonitor(imageFolder);
		}

		/// <summary>
		/// Gets the project images.
		/// </summary>
		/// <param name="project">The project.</param>
		/// <returns></returns>
		public IEnumerable<Image> GetProjectImages(Project project)
		{
			// Returns null rather than an empty sequence when there is no assets folder or it has
			// no file list; callers must check for null.
			var assetsFolder = project.AssetsFolder;
			if (assetsFolder != null)
			{
				if (assetsFolder.Files == null)
					return null;
				return assetsFolder.Files.OfType<Image>();
			}
			return null;
		}

		/// <summary>
		/// Processes the new image file.
		/// Gets the image path and copy it to the project.
		/// </summary>
		/// <param name="resourceFile">The resource file.</param>
		/// <param name="activeProject">The active project.</param>
		/// <returns></returns>
		public ResourceFile ProcessNewImageFile(ResourceFile resourceFile, Project activeProject)
		{
            _Log.Debug("ProcessNewImageFile: {0} ", resourceFile.Name);
			// Without elevated permissions, nothing is written to disk and the input is returned
			// unchanged.
			if (!Application.Current.HasElevatedPermissions)
			{
				return resourceFile;
			}
			// A resource with no source directory cannot be placed, so null is returned.
			if (string.IsNullOrEmpty(resourceFile.Directory)) return null;
			var directory = new DirectoryInfo(resourceFile.Directory);
			var directoryImages = new DirectoryInfo(activeProject.AssetsFolderPath);

			// The folder is created before the paths are compared. It can still be null
			// afterwards, which the check below handles.
			if (activeProject.AssetsFolder == null)
				this.GetAssetsFolder(activeProject, true);

			//if the resource directory and the current project assets path is the same .. the user made a brosw and select a file in the project assets folder
			if (directory.FullName.Equals(directoryImages.FullName))
			{
				_Log.Debug("FileSystemMonitor: The user did a browse to select an image and selected something from assets folder");
				return resourceFile;
			}

			_Log.Debug("FileSystemMonitor: using diferent files on browse. paths : {0}, {1}", directory.FullName, directoryImages.FullName);

			if (activeProject.AssetsFolder == null)
				return resourceFile;

			string path;
			string originalFileName = resourceFile.Name;
			// Renames the caller's ResourceFile in place; originalFileName keeps the old name for
			// OriginalPath.
			resourceFile.Name = GetUniqueImageName(originalFileName, activeProject);

			if (!activeProject.IsForLooseFiles)
			{
				if (!activeProject.AssetsFolderPath.Exists(true))
				{
                    Directory.CreateDirectory(activeProject.AssetsFolderPath);
				}

				path = Path.Combine(activeProject.AssetsFolderPath, resourceFile.Name);
				// With no Source bytes, no file is written, yet the unique name is still used for
				// the Image below.
				if (resourceFile.Source != null)
					XIO.File.WriteAllBytes(path, resourceFile.Source);
			}
			else
			{
				path = Path.Combine(resourceFile.Directory, resourceFile.Name);
			}


			// The Image takes the unique name. OriginalPath records where the file came from
			// before renaming.
			var image = new Image(activeProject.AssetsFolder, resourceFile.Name);
			image.OriginalPath = Path.Combine(resourceFile.Directory, originalFileName);

			// Points at the directory the bytes were written to, not at the source directory.
			return new ResourceFile { Name = resourceFile.Name, Directory = Path.GetDirectoryName(path), Source = resourceFile.Source };
		}

		/// <summary>
		/// Gets the bitmap image.
		/// </summary>
		/// <param name="imageSourcePath">The image source path.</param>
		/// <param name="rootObject">The root object.</param>
		/// <returns></returns>
		public BitmapImage GetBitmapImage(DocRef imageSourcePath,
			DataObject rootObject,
			Project project,
			bool addToSelectorCache = false)
		{
			// ProjectFile must be non-null whenever a project is given. This runs before the null
			// check on the image path.
			var sProject = project == null ? string.Empty : project.ProjectFile.ParentFolder.ToString();

			if (imageSourcePath == null)
				return null;

			string path;
			// Resolution order: a relative path joins the project folder when that folder exists.
			// Otherwise it is resolved through the project of the file owning rootObject. A path
			// with a RootPath is used as it stands.
			if (string.IsNullOrEmpty(imageSourcePath.RootPath))
			{
				if (string.IsNullOrEmpty(sProject) || !sProject.Exists(true))
				{
					var bitmapFile = (File)File.GetSource(rootObject);
					if (bitmapFile != null)
					{
						var ownerProject = bitmapFile.GetProject() != null ? bitmapFile.GetProject() : project;
						path = ownerProject != null ? GetAbsoluteImagePathForProject(imageSourcePath.FullName, ownerProject) : imageSourcePath.FullName;
					}
					else
						return null;
				}
				else
					path = sProject + FileExtensions.Separator + imageSourcePath;
			}
			else
				path = imageSourcePath.FullName;
			
			// Last fallback, for loose files or no project: the path is resolved relative to the
			// directory of rootObject's document.
			if (!XIO.File.Exists(path) )
			{
				if(project == null || project.IsForLooseFiles)
				{
					if(rootObject != null)
					{
						var rootPath = DocRef.GetDocumentId(rootObject);
						path = Path.Combine(Path.GetDirectoryName(rootPath.FullName), path);
					}
				}

			}

			if (!XIO.File.Exists(path))
				  return null;


			try
			{
				// The project cache is checked first, even for selector loads; the selector cache
				// is checked second.
				Dictionary<string, BitmapImage> imageCache = null;
				if (project != null && _bitmapImageCache.TryGetValue(project, out imageCache)
					&& imageCache != null && imageCache.ContainsKey(path))
				{
					return imageCache[path];
				}

				if (addToSelectorCache)
				{
					if (_selectorBitmapImageCache.ContainsKey(path))
						return _selectorBitmapImageCache[path];
				}
				else
				{
					// A project cache is created only for non-selector loads with a project. Loads
					// without a project are never cached.
					if (project != null && imageCache == null)
					{
						imageCache = new Dictionary<string, BitmapImage>();
						_bitmapImageCache[project] = imageCache;
					}
				}

				using (var stream = new FileInfo(path).OpenRead())
				{
					var bitmap = new BitmapImage();
					bitmap.SetSource(stream);

					if (addToSelectorCache)
						_selectorBitmapImageCache.Add(path, bitmap);
					else if (imageCache != null)
						imageCache.Add(path, bitmap);

					return bitmap;
				}

			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Saves the images folder.
		/// </summary>
		/// <param name="project">The project.</param>
		public void SaveImagesFolder(Project project)
		{
			// Copies each model image that is not yet in the assets directory there, then points
			// its Content at the copy.
			if (project.AssetsFolder == null)
				return;

			if (!project.AssetsFolderPath.Exists(true))
			{
				Directory.CreateDirectory(project.AssetsFolderPath);
			}

			Dictionary<string, BitmapImage> imageCache;
			_bitmapImageCache.TryGetValue(project, out imageCache);

			foreach (var imageFile in project.AssetsFolder.Files.OfType<Image>())
			{
				var finalPath = Path.Combine(project.AssetsFolderPath, imageFile.Name);

				if (!XIO.File.Exists(finalPath))
				{
					XIO.File.Copy(imageFile.Content.FullName, finalPath);

					if (imageCache != null)
					{
						var oldFilePath = imageFile.Content.FullName;
						if (imageCache.ContainsKey(oldFilePath))
						{
							// The cached bitmap moves to the new path key, so it is reused instead
							// of reloaded. It is added before the old key is removed.
							imageCache.Add(finalPath, imageCache[oldFilePath]);
							imageCache.Remove(oldFilePath);
						}
					}

					//Set Document ID
					imageFile.Content = new DocRef(project.AssetsFolderPath + FileExtensions.Separator + imageFile.Name);
				}
			}
		}

		/// <summary>
		/// Copies the images to the destiny folder
		/// </summary>
		/// <param name="imagesToMove">List of image paths</param>
		public void CopyImagesToDestinyFolder(Project originalProject, Project finalProject, IEnumerable<string> imagesToMove)
		{
			foreach (var path in imagesToMove)
			{
				if (XIO.File.Exists(path))
				{
					// Each existing file goes through ProcessNewImageFile and may be renamed to
					// stay unique in finalProject. Paths that no longer exist are skipped
					// silently.
					this.ProcessNewImageFile(new ResourceFile { Directory = Path.GetDirectoryName(path), Name = Path.GetFileName(path), Source = XIO.File.ReadAllBytes(path) }, finalProject);
				}
			}
		}

		/// <summary>
		/// Adds the new image to images folder.
		/// </summary>
		/// <param name="imageFile">The image file.</param>
		/// <param name="project">The project.</param>
		public DocRef AddNewImageToImagesFolder(FileInfo imageFile, Project project)
		{
			FileStream fs = imageFile.OpenRead();
			int numBytesToRead = (int)fs.Length;
			var bytes = new byte[numBytesToRead];
			fs.Read(bytes, 0, numBytesToRead);
			fs.Close();

			var resource = this.ProcessNewImageFile(new ResourceFile { Name = imageFile.Name, Directory = imageFile.DirectoryName, Source = bytes }, project);
			// Uses the returned name, which may differ from imageFile.Name after renaming.
			return Project.GetImageDocRef(resource.Name);
		}

		/// <summary>
		/// Gets the images.
		/// </summary>
		/// <param name="project">The project.</param>
		/// <param name="objects">The objects.</param>
		/// <returns></returns>
		public IList<string> GetImages(Project project, IEnumerable<DataObject> objects)
		{
			// An empty array, not null, when the project has no assets folder.
			if (project.AssetsFolder == null)
				return new string[0];

			// The set removes images referenced more than once. The order of the returned list is
			// not defined.
			var images = new HashSet<string>();

			foreach (var obj in objects)
			{
				var allObjects = this.EnvironmentServices.GetObjects<DataObject>(obj).ToList();

				foreach (var image in allObjects.OfType<IImageSource>())
				{
					if (image.SourcePath != null)
						images.Add(GetAbsoluteImagePathForProject(image.SourcePath.FullName, project));
				}

				// Only Set operations on the image source path or the column background image
				// count as image references.
				foreach (var set in from set in allObjects.OfType<Set>()
									where set.Property == Model.Views.Controls.Image.SourcePathProperty ||
										set.Property == Model.Views.Controls.Bootstrap.Column.BackgroundImageProperty
									select set)
				{
					if (set.Value != null)
					{
						var imageRef = (DocRef)set.GetValue();
						if (imageRef != null)
							images.Add(GetAbsoluteImagePathForProject(imageRef.FullName, project));
					}
				}

				foreach (var step in allObjects.OfType<Step>())
				{
					if (step.ContentImage != null)
						images.Add(GetAbsoluteImagePathForProject(step.ContentImage.FullName, project));
				}
			}
			return images.ToList();
		}

		/// <summary>
		/// Embeds the image bytes in SourceFile so copied content carries its data. Does nothing if
		/// bytes are already present or there is no source path. A missing file gives a null Source
		/// rather than an exception.
		/// </summary>
		public void ProcessImageForSerialization(Model.Views.Controls.Image image, Project activeProject)
		{
			if (image.SourceFile != null && image.SourceFile.Source != null && image.SourceFile.Source.Length > 0)
			{
				return;
			}

			if (image.SourcePath == null || String.IsNullOrEmpty(image.SourcePath.FullName))
			{
				return;
			}

			var fullPath = GetAbsoluteImagePathForProject(image.SourcePath.FullName, activeProject);

			image.SourceFile = new ResourceFile()
							   {
								   Name = Path.GetFileName(image.SourcePath.FullName),
								   Directory = Path.GetDirectoryName(fullPath),
								   Source = XIO.File.Exists(fullPath) ? XIO.File.ReadAllBytes(fullPath) : null
							   };

			// Marks the embedded data as temporary, to be turned back into a path reference on
			// paste.
			image.TemporaryImageSource = true;
		}

		private static string GetAbsoluteImagePathForProject(string relativeToProjectRootImagePath, Project activeProject)
		{
			return activeProject.GetAssetAbsolutePath(relativeToProjectRootImagePath);
		}

		#region ProjectEvents Handling
		/// <summary>
		/// Handles the ProjectClosed event.
		/// </summary>
		/// <param name="projectActionEventArgs">The arguments of the event.</param>
		private void OnProjectClosed(ProjectActionEventArgs projectActionEventArgs)
		{
			_bitmapImageCache.Remove(projectActionEventArgs.Project);
        }

		/// <summary>
		/// Handles the OnDocumentClosed event.
		/// </summary>
		/// <param name="projectActionEventArgs">The arguments of the event.</param>
		private void OnDocumentClosed(DocumentClosedEventArgs projectActionEventArgs)
		{
			// The cache is kept while other documents of the same project remain open.
			if (projectActionEventArgs.LastOpenedInProject && projectActionEventArgs.Document.Project != null)
			{
				_bitmapImageCache.Remove(projectActionEventArgs.Document.Project);
			}
		}
		#endregion // ProjectEvents Handling

		#region FileSystem Monitoring

		private void UpdateChangedFilesSubscription()
		{
			var observable = _fileSystemMonitor.GetChangedFilesObservable();
			// A null observable leaves any existing subscription in place.
			if (observable == null)
				return;

			if (_changedFilesSubscription != null)
			{
				_changedFilesSubscription.Dispose();
			}
			_changedFilesSubscription =
				observable.Subscribe(cf =>
					{
						// With no ImageChanged listeners, the change is ignored entirely,
						// including cache eviction.
						if (this.ImageChanged == null)
							return;
						_Log.Debug("FileSystemMonitor: ImageChanged");
						if (File.IsValidImageExtension(cf.FileInfo.Name))
						{
							// Raised with a null sender, unlike the Add events raised in
							// GetAssetsFolder.
							ImageChanged(null, new ChangeFileEventArgs { ChangeFile = cf });
							// Only the first project cache holding the path is cleared, so its
							// next GetBitmapImage reloads from disk. The selector cache is
							// untouched.
							Dictionary<string, BitmapImage> cachedImages = this._bitmapImageCache.Values.FirstOrDefault(images => images.ContainsKey(cf.FileInfo.FullName));
							if (cachedImages != null)
								cachedImages.Remove(cf.FileInfo.FullName);
						}
					});
		}
		#endregion // FileSystem Monitoring

		/// <summary>
		/// Gets the unique name of the image.
		/// </summary>
		/// <param name="currentName">Current name of the image.</param>
		/// <param name="project">The project.</param>
		/// <returns></returns>
		private string GetUniqueImageName(string currentName, Project project)
		{
			System.Guid guid;
			// Only the part before the extension is parsed, so "<guid>.png" becomes
			// "PastedImage.png".
			if (System.Guid.TryParse(System.IO.Path.GetFileNameWithoutExtension(currentName), out guid))
			{
				//The name is an image pasted in the browser, replace the guid of that file by PastedImage
				currentName = "PastedImage" + System.IO.Path.GetExtension(currentName);
			}
			//WPF does not allow Ampersands in file names while it allows it in Silverlight
			currentName = currentName.FixInvalidFileNameChars(new string[] { "&" }, '_');
			string newName = GetNewName(currentName, project);
			// While the full path is too long, one character is dropped from the base name and
			// uniqueness is checked again. Example: "Banner.png" becomes "Banne.png".
			while (!System.IO.Path.Combine(project.AssetsFolderPath, newName).IsValidFileLength())
			{
				string filenameWOExtensionTemp = System.IO.Path.GetFileNameWithoutExtension(currentName);
				currentName = filenameWOExtensionTemp.Substring(0, filenameWOExtensionTemp.Length - 1) + System.IO.Path.GetExtension(currentName);
				newName = GetNewName(currentName, project);
			}
			return newName;
		}

		private string GetNewName(string currentName, Project project)
		{
			// Suffixes start at (1). For example, if "Logo.png" is taken, "Logo(1).png" is tried,
			// then "Logo(2).png".
			int lastIdentifier = 1;
			string newName = currentName;
			//when the image name finish with (N) the pegasus image service fails and create an infinite cycle when you try to upload an existing image
			// see B7476: Flow :: Importing project from one Flow to another does not dispose the image.
			//           Importing a project import images multiple times

			//NativeImageServices.AddNewImageToImagesFolder calls ProcessNewImageFile for the image service of the presentation
			//First call for image Example_1.jpg 
			//Second call for the same image renamed like Example_1(1).jpg
			//The third call is the Example_1(1).jpg identical to previous cycle make an infinite loop
			const string pattern = ".*\\([0-9]*\\)";
			var extensionImage = System.IO.Path.GetExtension(newName);
			var fileName = System.IO.Path.GetFileNameWithoutExtension(newName);
			// The match is unanchored, so any "(digits)" in the name counts. Everything from the
			// last '(' on is cut, and numbering restarts. Example: "Example_1(1).jpg" gets the
			// base "Example_1" and the candidate "Example_1(1).jpg".
			if (Regex.IsMatch(fileName, pattern))
			{
				fileName = fileName.Substring(0, fileName.LastIndexOf('('));
				newName = fileName + "(" + lastIdentifier + ")" + extensionImage;
			}
			// Uniqueness is checked case-insensitively against the model's image names, not against
			// files on disk.
			var images = project.AssetsFolder.Files.OfType<Image>();
			while (images.Any(im => string.Equals(im.Name, newName, StringComparison.OrdinalIgnoreCase)))
			{
				newName = fileName + "(" + lastIdentifier + ")" + extensionImage;
				lastIdentifier++;
			}

			return newName;
		}
	}
}
