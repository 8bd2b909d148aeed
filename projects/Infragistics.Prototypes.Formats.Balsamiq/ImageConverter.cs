/*
 * Resolves a Balsamiq image's "src" into the image's document reference. The raw src is assigned
 * first. It is then resolved against the mockup's file name, and if the result has a valid image
 * extension, one of three paths replaces the reference: the Balsamiq image service when one was
 * supplied, otherwise a copy into the active project's images folder when the file exists,
 * otherwise a reference to the resolved name. Without "src" the image is left untouched. When
 * resolution gives null or a non-image name, the raw src stays.
 */
using System;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Services;
using Image = Infragistics.Prototypes.Model.Views.Controls.Image;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class ImageConverter : BalsamiqControlConverter
    {
        /// <summary>
        /// Called each time an image is converted, so it reflects the file name at conversion time.
        /// </summary>
        private readonly Func<string> _fileName;
        private readonly IImageServices _imageServices;
        private readonly IEnvironmentServices _environmentServices;
        private readonly IBalsamiqImageService _balsamiqImageService;

        /// <summary>
        /// The Balsamiq image service is optional; when supplied, it takes precedence over the
        /// file-system paths.
        /// </summary>
        public ImageConverter(Func<string> fileName, IImageServices imageServices, IEnvironmentServices environmentServices, IBalsamiqImageService balsamiqImageService = null)
        {
            _balsamiqImageService = balsamiqImageService;
            _fileName = fileName;
            _imageServices = imageServices;
            _environmentServices = environmentServices;
        }

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            Image image = targetObject as Image;

            if (properties.ContainsKey("src"))
            {
                image.SourcePath = new DocRef(properties["src"]);
                // RelativeOrAbsolute lets "src" be a bare relative path as well as a full URI.
                Uri relativeUri = new Uri(image.SourcePath.Source, UriKind.RelativeOrAbsolute);
                string fileName = relativeUri.GetFileNameFromRelativeUri(_fileName());

                if (fileName != null && File.IsValidImageExtension(fileName))
                {
                    if (_balsamiqImageService != null)
                        image.SourcePath = _balsamiqImageService.AddImage(fileName);
                    else if (System.IO.File.Exists(fileName))
                        image.SourcePath = _imageServices.AddNewImageToImagesFolder(new System.IO.FileInfo(fileName), _environmentServices.ActiveProject);
                    else
                        image.SourcePath = new DocRef(fileName); // support relative (not existing) Uris
                }
            }
        }

    }
}
