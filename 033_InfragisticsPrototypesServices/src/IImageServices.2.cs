using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services.FileSystem;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Provides services to manipulate the image assets associated to a project
    /// </summary>
    public interface IImageServices
    {
        /// <summary>
        /// Gets the file system monitor
        /// </summary>
        IFileSystemMonitor FileSystemMonitor { get; }

        /// <summary>
        /// Saves the Images Folder of the project in question. Doing this will trigger a recover.
        /// </summary>
        void SaveImagesFolder(Project project);

        /// <summary>
        /// Called when an image is renamed in the shell image selector. Will make sure to delete the resource-generated thumbnail and move the original file to the new name
        /// Will return the "updated" resourcefile
        /// </summary>
        ResourceFile ProcessNewImageFile(ResourceFile f, Project activeProject);

        /// <summary>
        /// Gets the images resource folder
        /// </summary>
        IFolder GetAssetsFolder(Project activeProject, bool createIfNotExists);

        /// <summary>
        /// Allows to monitor a given folder looking for changes in the images contained in it
        /// </summary>
        void MonitorImagesFolder(string imageFolder);

        /// <summary>
        /// Allows to unmonitor a given images folder
        /// </summary>
        void UnmonitorImagesFolder(string imageFolder);

        /// <summary>
        /// Compares the images of two given
        /// </summary>
        bool EqualFiles(string filePath1, string filePath2);

        /// <summary>
        /// Copies files into the project folder of the destinyProject, avoiding some images that already exists
        /// </summary>
        void CopyImagesToDestinyFolder(Project originalProject, Project finalProject, IEnumerable<string> images);
        /// <summary>
        /// Resolves an image reference for the given root object and project. addToSelectorCache is
        /// off by default; turning it on uses the cache that CleanSelectorCache empties.
        /// </summary>
        BitmapImage GetBitmapImage(DocRef imageSourcePath, DataObject rootObject, Project project, bool addToSelectorCache = false);

        /// <summary>
        /// Gets or creates an appropriate image folder for the given project
        /// </summary>
        /// <returns>The docRef of the file created if any</returns>
        DocRef AddNewImageToImagesFolder(FileInfo imageFile, Project project);

        /// <summary>
        /// Obtains the list of the images related to the project
        /// </summary>
        /// <returns>The list of the images related to the project</returns>
        IList<string> GetImages(Project project, IEnumerable<DataObject> objects);
        /// <summary>
        /// The interval is in milliseconds; for example, 500 means two checks per second.
        /// </summary>
        void MonitorEveryMilliseconds(int milliseconds);
        /// <summary>
        /// Raised for changes to images in folders registered through MonitorImagesFolder.
        /// </summary>
        event EventHandler<ChangeFileEventArgs> ImageChanged;
        void CleanSelectorCache();
        /// <summary>
        /// Returns Image objects for the whole project, whereas GetImages returns strings limited
        /// to the given objects.
        /// </summary>
        IEnumerable<Image> GetProjectImages(Project project);
    }
}
