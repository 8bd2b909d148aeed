using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// Provides functionality for editing images in views.
    /// </summary>
    public class ImageEditor
    {
        /// <summary>
        /// Returns the full <see cref="ResourceFile"/> for the specified image.
        /// </summary>
        /// <param name="ownerView">
        /// The view the specified image belongs to.
        /// </param>
        /// <param name="image">
        /// The image for which to get the full resource file.
        /// </param>
        /// <returns>
        /// The full <see cref="ResourceFile"/> for the specified image.
        /// </returns>
        public static ResourceFile GetAbsoluteResourceFile(Prototypes.Model.IDocument ownerView, Image image)
        {
            // A view and its file are both needed to reach the project. Without either, the
            // image's own SourceFile is returned, which may be null.
            if (ownerView != null && ownerView.File != null)
            {
                var project = ownerView.File.GetProject();
                if (project != null)
                {
                    // we only load the external resource if it was not shadowed
                    // If we select it from the UI it will be shadowed in project
                    if (image.SourceFile == null || image.SourceFile.Source == null || image.SourceFile.Source.Length == 0)
                    {
                        // An external path is used only when the image has no embedded bytes. The
                        // name comes from the path as stored, and the directory comes from the
                        // project's absolute asset path.
                        if (image.SourcePath != default(Prototypes.Model.DocRef) && !string.IsNullOrEmpty(image.SourcePath.FullName))
                        {
                            // we use the image source to locate the actual image
                            var filePath = image.SourcePath.FullName;
                            var resource = new ResourceFile
                            {
                                Name = Infragistics.UX.IO.Path.GetFileName(filePath),
                                Directory = Infragistics.UX.IO.Path.GetDirectoryName(project.GetAssetAbsolutePath(filePath))
                            };

                            return resource;
                        }
                    }
                }
            }

            return image.SourceFile;
        }
    }
}
