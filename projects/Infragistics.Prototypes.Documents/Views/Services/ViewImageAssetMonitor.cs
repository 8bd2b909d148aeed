/*
 * Watches the model so that every image control with a pending SourceFile ends up referring to an
 * image in the project's assets instead. An image is handled when it is attached to the model, or
 * when its SourceFile property changes while no other image is being handled. If the file's bytes
 * are not loaded, they are read from disk. A same-named asset file with identical bytes is reused.
 * Otherwise ImageServices.ProcessNewImageFile creates a new one. The _processingImage flag is
 * shared between both event handlers, and Dispose detaches them.
 */
using System;
using System.IO;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using File = System.IO.File;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class DataObjectEventArgs : EventArgs
    {
        public DataObject DataObject { get; set; }
    }

    public class ViewImageAssetMonitor : IDisposable
    {
        private static readonly ILog _Log = Log.GetLogger(typeof(ViewImageAssetMonitor));
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// True while OnImageAdded runs, so SourceFile changes made by OnImageAdded itself are not
        /// handled a second time.
        /// </summary>
        private bool _processingImage;

        /// <summary>
        /// Subscribes at once, so the instance must be disposed to stop handling model events.
        /// </summary>
        public ViewImageAssetMonitor(ViewDesignerServices services)
        {
            _services = services;
            _services.ModelServices.ModelAttached += OnModelAttached;
            _services.ModelServices.ModelPropertyChanged += OnModelPropertyChanged;
        }

        public void Dispose()
        {
            _services.ModelServices.ModelAttached -= OnModelAttached;
            _services.ModelServices.ModelPropertyChanged -= OnModelPropertyChanged;
        }

        private void OnModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Only the image SourceFile property counts, and only when no image is already being
            // handled.
            if (e.Property != Model.Views.Controls.Image.SourceFileProperty || _processingImage)
            {
                return;
            }

            var image = sender as Model.Views.Controls.Image;
            if (image != default(Model.Views.Controls.Image))
            {
                OnImageAdded(image, _services.Project);
            }
        }

        private void OnModelAttached(object sender, DataObjectAttachedEventArgs e)
        {
            var image = e.Object as Model.Views.Controls.Image;
            if (image != default(Model.Views.Controls.Image))
            {
                OnImageAdded(image, _services.Project);
            }
        }

        /// <summary>
        /// Resolves the image's SourceFile into a SourcePath document reference and then clears
        /// SourceFile. An image without a SourceFile is left untouched.
        /// </summary>
        private void OnImageAdded(Model.Views.Controls.Image image, Project project)
        {
            _processingImage = true;
            try
            {
                if (image.SourceFile == null)
                {
                    return;
                }

                // see if we know about source
                if (image.SourceFile.Source == null)
                {
                    // If this file does not exist, Source stays null, so the byte comparison below
                    // cannot match and the image goes on to ProcessNewImageFile.
                    string sourcePath = Path.Combine(image.SourceFile.Directory, image.SourceFile.Name);
                    if (File.Exists(sourcePath))
                    {
                        image.SourceFile.Source = File.ReadAllBytes(sourcePath);
                    }
                }

                // see if image file is already present in assets folder
                IFolder assetsFolder = _services.ImageServices.GetAssetsFolder(project, false);
                // The assets folder may be null, and then existingFile is null too. Files are
                // matched by name only, and the first match wins.
                Model.Files.File existingFile = assetsFolder?.Files.FirstOrDefault(f => f.Name == image.SourceFile.Name);
                if (existingFile != default(Model.Files.File))
                {
                    string existingFilePath = project.GetAssetAbsolutePath(existingFile.FullName);
                    byte[] sourceBytes = null;
                    try
                    {
                        if (File.Exists(existingFilePath))
                        {
                            sourceBytes = File.ReadAllBytes(existingFilePath);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed read is only logged. sourceBytes stays null and the file counts
                        // as not matching.
                        _Log.Debug(ex, "Error reading assets image file: '{0}'.", existingFilePath);
                    }

                    // The existing asset is reused only when its bytes equal the source bytes
                    // exactly. A same-named file with different content falls through and is
                    // processed as a new file.
                    if (sourceBytes != null && image.SourceFile.Source != null &&
                        sourceBytes.SequenceEqual(image.SourceFile.Source))
                    {
                        image.SourcePath = Project.GetImageDocRef(image.SourceFile.Name);
                        image.SourceFile = null;
                        return;
                    }
                }

                // process source file and create new one
                ResourceFile resourceFile = _services.ImageServices.ProcessNewImageFile(image.SourceFile, project);
                // If processing returns null, SourceFile is kept and SourcePath is unchanged.
                if (resourceFile != null)
                {
                    image.SourcePath = Project.GetImageDocRef(resourceFile.Name);
                    image.SourceFile = null;
                }
            }
            finally
            {
                // Reset in finally so that an exception or early return does not leave later
                // SourceFile changes ignored.
                _processingImage = false;
            }
        }
    }
}
