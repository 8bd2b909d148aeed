/*
 * Sets an image's source from the Balsamiq "src" property. When that source resolves to a file
 * name with a valid image extension, the source is replaced by the reference the image service
 * returns. Without "src" the image is left as it is.
 */
using System;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Utility.Portable;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
  internal class ImageConverter : BalsamiqControlConverter
  {
    /// <summary>
    /// Invoked on each conversion, so it yields the file name current at that moment rather than at
    /// construction.
    /// </summary>
    readonly Func<string> _fileName;
    private readonly IBalsamiqImageService _imageServices;

    public ImageConverter(Func<string> fileName, IBalsamiqImageService imageServices)
    {
      this._fileName = fileName;
      this._imageServices = imageServices;
    }

    public override void ConvertAndAssign(Model.Views.Control targetObject, BalsamiqControlProperties properties)
    {
      var image = targetObject as Image;

      if (properties.ContainsKey("src"))
      {
        image.SourcePath = new DocRef(properties["src"]);
      
        var url = new Uri(image.SourcePath.Source, UriKind.RelativeOrAbsolute);

        // The relative path is resolved against that file name; when null comes back or the
        // extension is not an image, the plain DocRef from "src" stays.
        var filename = url.GetFileNameFromRelativeUri(this._fileName());

        if (filename != null && File.IsValidImageExtension(filename))
        {
          image.SourcePath = _imageServices.AddImage(filename);
        }
      }
    }
  }
}
