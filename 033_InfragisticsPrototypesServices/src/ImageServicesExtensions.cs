/*
 * Adds a path-string overload of AddNewImageToImagesFolder that wraps the path in a FileInfo and
 * delegates to the service.
 */
using System.IO;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services
{
    public static class ImageServicesExtensions
    {
        public static DocRef AddNewImageToImagesFolder(this IImageServices service, string filePath, Model.Project project)
        {
            return service.AddNewImageToImagesFolder(new FileInfo(filePath), project);
        }
    }
}
