using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Services.FileSystem;
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.IO;

namespace Infragistics.Prototypes.Services
{
	/// <summary>
	/// Interface represents a set of services that is used for the application of the images platform.
	/// </summary>
	public interface IImageServices
	{
		/// <summary>
		/// Gets the assests folder.
		/// </summary>
		/// <param name="project">The project.</param>
		/// <param name="createIfNotExists">Create the folder if it does not exist</param>
		/// <returns>The assets folder</returns>
		IFolder GetAssetsFolder(Project project, bool createIfNotExists);

		/// <summary>
		/// Occurs when an [image changed].
		/// </summary>
		event EventHandler<ChangeFileEventArgs> ImageChanged;


		/// <summary>
		/// Cleans the selector cache.
		/// </summary>
		void CleanSelectorCache();

		/// <summary>
		/// Gets the file system monitor.
		/// </summary>
		/// <value>
		/// The file system monitor.
		/// </value>
		IFileSystemMonitor FileSystemMonitor { get; }

		/// <summary>
		/// Monitor the images assets every milliseconds.
		/// </summary>
		/// <param name="milliseconds">The milliseconds.</param>
		void MonitorEveryMilliseconds(int milliseconds);

		/// <summary>
		/// Tells if two images file paths are equal. Must be done for windows cause file systems are case insensitive.
		/// </summary>
		/// <param name="filePath1"></param>
		/// <param name="filePath2"></param>
		/// <returns></returns>
		bool EqualFiles(string filePath1, string filePath2);

		/// <summary>
		/// Unmonitors the images folder.
		/// </summary>
		/// <param name="imageFolder">The image folder.</param>
		void UnmonitorImagesFolder(string imageFolder);

		/// <summary>
		/// Monitors the images folder.
		/// </summary>
		/// <param name="imageFolder">The image folder.</param>
		void MonitorImagesFolder(string imageFolder);

		/// <summary>
		/// Gets the project images.
		/// </summary>
		/// <param name="project">The project.</param>
		/// <returns></returns>
		IEnumerable<Image> GetProjectImages(Project project);

		/// <summary>
		/// Processes the new image file.
		/// Gets the image path and copy it to the project.
		/// </summary>
		/// <param name="imageFile">The image file.</param>
		/// <param name="activeProject">The active project.</param>
		/// <returns></returns>
		ResourceFile ProcessNewImageFile(ResourceFile imageFile, Project activeProject);

		/// <summary>
		/// Prepares the image provided for serialization.
		/// </summary>
		/// <param name="imageToSerialize">The image to serialize.</param>
		/// <param name="activeProject">The active project.</param>
		void ProcessImageForSerialization(Model.Views.Controls.Image imageToSerialize, Project activeProject);

		/// <summary>
		/// Saves the images folder.
		/// </summary>
		/// <param name="project">The project.</param>
		void SaveImagesFolder(Project project);

		/// <summary>
		/// Copies the images to the destiny folder
		/// </summary>
		/// <param name="imagesToMove">List of image paths</param>
		void CopyImagesToDestinyFolder(Project originalProject, Project finalProject, IEnumerable<string> imagesToMove);

		/// <summary>
		/// Gets the bitmap image.
		/// </summary>
		/// <param name="imageSourcePath">The image source path.</param>
		/// <param name="rootObject">The root object.</param>
		/// <returns></returns>
		BitmapImage GetBitmapImage(DocRef imageSourcePath,
			DataObject rootObject,
			Project project,
			bool addToSelectorCache = false);

		/// <summary>
		/// Adds the new image to images folder.
		/// </summary>
		/// <param name="imageFile">The image file.</param>
		/// <param name="project">The project.</param>
		DocRef AddNewImageToImagesFolder(FileInfo imageFile, Project project);

		/// <summary>
		/// Gets the images.
		/// </summary>
		/// <param name="project">The project.</param>
		/// <param name="objects">The objects.</param>
		/// <returns></returns>
		IList<string> GetImages(Project project, IEnumerable<DataObject> objects);
	}

	/// <summary>
	/// Convenience overloads layered over IImageServices, so implementations only provide the
	/// FileInfo-based method. Each overload here forwards to that method, which does all reading,
	/// renaming and copying.
	/// </summary>
	public static class ImageServicesExtensions
	{
		/// <summary>
		/// Adds the new image to images folder.
		/// </summary>
		/// <param name="service">The service.</param>
		/// <param name="filePath">The file path.</param>
		/// <param name="project">The project.</param>
		/// <returns></returns>
		public static DocRef AddNewImageToImagesFolder(this IImageServices service, string filePath, Project project)
		{
			// Building the FileInfo does not touch the disk. A null path throws
			// ArgumentNullException and a malformed path throws ArgumentException here, before the
			// service is reached. The returned DocRef follows whatever name the service gives the
			// image, which may differ from the original file name.
			return service.AddNewImageToImagesFolder(new System.IO.FileInfo(filePath), project);
		}
	}
}
