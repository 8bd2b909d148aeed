namespace Infragistics.Prototypes.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Media.Imaging;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Services.FileSystem;
    using FileImage = Infragistics.Prototypes.Model.Files.Image;
    using ImageControl = Infragistics.Prototypes.Model.Views.Controls.Image;

    /// <summary>
    /// Provides services for managing the images used by the projects and their documents.
    /// </summary>
    public interface IImageServices
    {
        /// <summary>
        /// Gets the file system monitor used to watch image folders.
        /// </summary>
        IFileSystemMonitor FileSystemMonitor { get; }

        /// <summary>
        /// Saves the images folder of the project provided.
        /// </summary>
        /// <param name="project">The project.</param>
        void SaveImagesFolder(Project project);

        /// <summary>
        /// Processes a newly added image file for the active project.
        /// </summary>
        /// <param name="f">The resource file.</param>
        /// <param name="activeProject">The active project.</param>
        /// <returns></returns>
        ResourceFile ProcessNewImageFile(ResourceFile f, Project activeProject);

        /// <summary>
        /// Gets the absolute image path for an image path relative to the project root.
        /// </summary>
        /// <param name="relativeToProjectRootImagePath">The image path relative to the project root.</param>
        /// <param name="activeProject">The active project.</param>
        /// <returns></returns>
        string GetAbsoluteImagePathForProject(string relativeToProjectRootImagePath, Project activeProject);

        /// <summary>
        /// Gets the images of the project provided.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <returns></returns>
        IEnumerable<FileImage> GetProjectImages(Project project);

        /// <summary>
        /// Prepares the image provided for serialization.
        /// </summary>
        /// <param name="imageToSerialize">The image to serialize.</param>
        /// <param name="activeProject">The active project.</param>
        void ProcessImageForSerialization(ImageControl imageToSerialize, Project activeProject);

        /// <summary>
        /// Prepares the images provided after deserialization.
        /// </summary>
        /// <param name="imagesToDeserialize">The images to deserialize.</param>
        /// <param name="activeProject">The active project.</param>
        void ProcessImagesForDeserialization(IEnumerable<ImageControl> imagesToDeserialize, Project activeProject);

        /// <summary>
        /// Starts monitoring the image folder provided.
        /// </summary>
        /// <param name="imageFolder">The image folder.</param>
        void MonitorImagesFolder(string imageFolder);

        /// <summary>
        /// Stops monitoring the image folder provided.
        /// </summary>
        /// <param name="imageFolder">The image folder.</param>
        void UnmonitorImagesFolder(string imageFolder);

        /// <summary>
        /// Determines whether the two files provided are equal.
        /// </summary>
        /// <param name="filePath1">The first file path.</param>
        /// <param name="filePath2">The second file path.</param>
        /// <returns></returns>
        bool EqualFiles(string filePath1, string filePath2);

        /// <summary>
        /// Copies the images provided from the original project to the final project.
        /// </summary>
        /// <param name="originalProject">The original project.</param>
        /// <param name="finalProject">The final project.</param>
        /// <param name="images">The images.</param>
        void CopyImagesToDestinyFolder(Project originalProject, Project finalProject, IEnumerable<string> images);

        /// <summary>
        /// Gets the bitmap image of the image provided.
        /// </summary>
        /// <param name="img">The image.</param>
        /// <param name="project">The project.</param>
        /// <returns></returns>
        BitmapImage GetBitmapImage(ImageControl img, Project project);

        /// <summary>
        /// Gets the bitmap image for the image source path provided.
        /// </summary>
        /// <param name="imageSourcePath">The image source path.</param>
        /// <param name="rootObject">The root object.</param>
        /// <param name="project">The project.</param>
        /// <param name="addToCache">if set to <c>true</c> [add to cache].</param>
        /// <returns></returns>
        BitmapImage GetBitmapImage(DocRef imageSourcePath, DataObject rootObject, Project project, bool addToCache = true);

        /// <summary>
        /// Adds the image file provided to the images folder of the project.
        /// </summary>
        /// <param name="imageFile">The image file.</param>
        /// <param name="project">The project.</param>
        /// <returns></returns>
        DocRef AddNewImageToImagesFolder(FileInfo imageFile, Project project);

        /// <summary>
        /// Gets the images used by the documents provided.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="selectedDocuments">The selected documents.</param>
        /// <returns></returns>
        IList<string> GetImagesOfDocuments(Project project, IEnumerable<DataDocument> selectedDocuments);

        /// <summary>
        /// Sets the interval in milliseconds at which image folders are monitored.
        /// </summary>
        /// <param name="milliseconds">The milliseconds.</param>
        void MonitorEveryMilliseconds(int milliseconds);

        /// <summary>
        /// Occurs when a monitored image changes.
        /// </summary>
        event EventHandler<ChangeFileEventArgs> ImageChanged;
    }
}
