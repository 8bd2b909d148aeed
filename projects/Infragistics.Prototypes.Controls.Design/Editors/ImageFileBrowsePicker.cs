/*
 * Lets the user choose image files from disk and turns each one into a ResourceFile holding its
 * name, directory and bytes. BrowseForImages shows a file dialog on Windows or a native picker
 * elsewhere, then checks every returned path, extension and size. As soon as any file fails, it
 * publishes an error event through the event aggregator and returns null. A cancelled dialog also
 * yields null. PickImage and PickImages read the accepted files and pass the results to the
 * caller's callback, which is not called when nothing usable was chosen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Services.Events;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    public class ImageFileBrowsePicker : ImageFilePicker<ResourceFile>
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ImageFileBrowsePicker));

        private IEventAggregator _eventAggregator; 

        public ImageFileBrowsePicker(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }
        
        public sealed override void PickImage()
        {            
            // A chosen file is delivered through ImageSelected, as the callback.
            PickImage(null, RaiseImageSelected);
        }

        public sealed override void PickImages(ResourceFile currentControl, Action<List<ResourceFile>> imagesSelectedCallback)
        {
            // One invalid file aborts the whole batch, so the callback either gets every chosen
            // image or is not called at all.
            var files = BrowseForImages(true);

            if (files == null)
                return;

            var images = new List<ResourceFile>();
            foreach (var fileInfo in files)
            {
                // Each file's bytes are copied into its ResourceFile while the stream is open, and
                // the stream is closed before the next file is read.
                using (var fs = fileInfo.OpenRead())
                {
                    var source = ConvertStreamToByteArray(fs);
                    var innerImage = new ResourceFile
                    {
                        Name = fileInfo.Name,
                        Directory = fileInfo.DirectoryName,
                        Source = source
                    };

                    images.Add(innerImage);
                }
            }

            imagesSelectedCallback(images);
        }


        public sealed override void PickImage(ResourceFile currentControl, Action<ResourceFile> imageSelectedCallback)
        {
            // A null or empty result, meaning cancelled or rejected, ends the pick without calling
            // the callback.
            var files = BrowseForImages(false);

            if (files == null || files.Count == 0)
                return;

            // Relies on the single-select browse returning exactly one file, since Single throws
            // if more come back.
            var fileInfo = files.Single();
            using (var fs = fileInfo.OpenRead())
            {
                var source = ConvertStreamToByteArray(fs);
                var image = new ResourceFile
                {
                    Name = fileInfo.Name,
                    Directory = fileInfo.DirectoryName,
                    Source = source 
                };
                imageSelectedCallback(image);
            }

        }

        private List<FileInfo> BrowseForImages(bool multiselect)
        {
            // Both strings come from the same extension list. If the list were .png and .jpg, the
            // filter would read "Image Files (*.png, *.jpg)|*.png;*.jpg".
            var extensions = string.Join(";", File.ImageExtensions.Select(ext => "*" + ext).ToArray());
            var labels = string.Join(", ", File.ImageExtensions.Select(ext => "*" + ext).ToArray());

            IEnumerable<string> pathsToImages;

            if (EnvironmentHelper.IsWin)
            {
                var dlg = new OpenFileDialog
                {
                    Filter = "Image Files (" + labels + ")|" + extensions,
                    Multiselect = multiselect
                };


                // Any exception from showing the dialog is reported as InvalidFileNameEvent and
                // ends the browse with null, the same result as a cancel.
                try
                {
                    if (dlg.ShowDialog() != true)
                    {
                        return null;
                    }
                }
                catch
                {
                    _eventAggregator.GetEvent<InvalidFileNameEvent>().Publish(null);
                    return null;
                }

                pathsToImages = dlg.Files.Select(f => f.FullName).ToList();
            }
            else
            {
                // Empty entries from the native picker are dropped. Because Where is deferred,
                // this sequence is enumerated again by the validation loop below and by the
                // FileInfo loop.
                pathsToImages = NativeExtensions.PickImages(multiselect).Where(selectedFile => !string.IsNullOrEmpty(selectedFile));
                foreach (var pathToImage in pathsToImages)
                {
                    var absolutePath = pathToImage.GetAbsolutePath();
                    // A path with a folder name ending in a dot gets its own event. Any other path
                    // the helper deems invalid gets InvalidFileNameEvent, and the whole selection
                    // is dropped in both cases.
                    if (absolutePath.PathContainsSubFolderEndingWithDot())
                    {
                        _eventAggregator.GetEvent<InvalidPathNameEndsWithDotEvent>().Publish(null);
                        return null;
                    }

                    if (!absolutePath.IsValidAbsolutePath())
                    {
                        _eventAggregator.GetEvent<InvalidFileNameEvent>().Publish(null);
                        return null;
                    }
                }
            }

            // Creating a FileInfo or reading its Length can throw for a bad or missing path, and
            // that is reported as InvalidFileNameEvent.
            try
            {
                var selectedImages = new List<FileInfo>();
                foreach (var fullFileName in pathsToImages)
                {
                    var fileInfo = new FileInfo(fullFileName);
                    // A file with an unsupported extension or a length of zero rejects the entire
                    // selection with InvalidImageEvent.
                    if (File.IsValidImageExtension(fileInfo.Name) && fileInfo.Length != 0)
                    {
                        selectedImages.Add(fileInfo);
                    }
                    else
                    {
                        _eventAggregator.GetEvent<InvalidImageEvent>().Publish(null);
                        return null;
                    }
                }

                return selectedImages;
               
            }
            catch
            {
                _eventAggregator.GetEvent<InvalidFileNameEvent>().Publish(null);
                return null;
            }
        }
    }
}
