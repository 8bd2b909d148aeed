/*
 * Builds a bitmap ImageSource from a ResourceFile for one-way bindings, reading either its
 * in-memory bytes or a resource embedded in this assembly. GetImageSource is internal and static,
 * so other code in the assembly can load images the same way.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    public class ImageFileImageSourceConverter : DataConverter<ResourceFile, ImageSource>
    {
        public override ImageSource Convert(ResourceFile value, IConvertContext context)
        {
            return GetImageSource(value);
        }

        public override ResourceFile ConvertBack(ImageSource value, IConvertContext context)
        {
            throw new NotSupportedException();
        }

        internal static ImageSource GetImageSource(ResourceFile value)
        {
            if (value == null)
                return null;

            var bitmapImage = new BitmapImage();
            Stream stream = null;
            // Source bytes take precedence over Name; the name is appended to a fixed namespace
            // prefix to form the manifest resource name.
            if (value.Source != null)
                stream = new MemoryStream(value.Source);
            else if (!string.IsNullOrEmpty(value.Name))
                stream =
                    Assembly.GetExecutingAssembly().
                    GetManifestResourceStream("Infragistics.Prototypes.Controls.Views.Bindings.Resources." + value.Name);

            if (stream != null)
            {
                bitmapImage.SetSource(stream);
                return bitmapImage;
            }

            // Returns null when there are no bytes and no name, or when no embedded resource has
            // that name.
            return null;
        }
    }
}
