/*
 * Produces an ImageSource for two kinds of model value. An Image that belongs to a view is loaded
 * through the environment's image services, using the project found from the view's source file
 * or, failing that, the active project. A ResourceFile is converted by a new
 * ImageFileImageSourceConverter. Any other value, including null, yields null, and converting back
 * throws.
 */
using System.Windows.Media;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Model.Views.Controls;
using Image = Infragistics.Prototypes.Model.Views.Controls.Image;
using Infragistics.Prototypes.Model;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Presentation;

namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    /// <summary>  
    /// Converts resource file to image  
    /// </summary>  
    public class ResourceFileAndStringToImageSourceConverter : DataConverter<object, ImageSource>
    {
        /// <summary>
        /// Supplies both the fallback ActiveProject and the ImageServices used to load view images.
        /// </summary>
        readonly IEnvironmentServices _environmentServices;

        #region Constructors
        /// <summary>  
        /// The constructor  
        /// </summary>  
        /// <param name="environmentServices">Environment service</param>  
        public ResourceFileAndStringToImageSourceConverter(IEnvironmentServices environmentServices)
        {
            _environmentServices = environmentServices;
        }
        #endregion

        #region Methods
        #region Public
        #region Interface Members

        #region ConvertFileSourceToImageSource

        /// <summary>  
        /// Converts file source to image  
        /// </summary>  
        /// <param name="value">The Source path</param>  
        /// <param name="context">Convert context</param>  
        /// <returns>The converted image source</returns>  
        public override ImageSource Convert(object value, IConvertContext context)
        {
            Image image = value as Image;

            // An Image without an OwnerView skips this branch and is tested as a ResourceFile
            // instead, so it ends in null unless it is one.
            if(image != null && image.OwnerView != null)
            {
                Model.Project project = null;

                // The project is looked up from the owning view's source file first. A missing
                // source, or a source with no project, falls back to the active project below.
                var dataObj = File.GetSource(image.OwnerView);
                if (dataObj != null)
                {
                    project = dataObj.GetProject();
                }

                if (project == null)
                {
                    project = _environmentServices.ActiveProject;
                }

                return _environmentServices.ImageServices.GetBitmapImage(
                    image.SourcePath, image.OwnerView,
                    project, true);
            }
            else
            {
                var resource = value as Model.Views.ResourceFile;
                if (resource != null)
                {
                    // A new converter is created on each call and receives the same context.
                    var converter = new ImageFileImageSourceConverter();
                    return converter.Convert(resource, context);
                }
            }

            return null;
        }
        #endregion

        #region ConvertFileSourceToImageSourceBack

        /// <summary>  
        /// Not supported  
        /// </summary>  
        /// <param name="value">The value to convert</param>  
        /// <param name="context">Convert context</param>  
        /// <returns>Nothing</returns>  
        /// <exception cref="System.NotSupportedException">Always because it is not supported</exception>  
        public override object ConvertBack(ImageSource value, IConvertContext context)
        {
            throw new System.NotSupportedException();
        }

        #endregion

        #endregion
        #endregion

        #endregion
    }
}
