/*
 * Builds a WPF BitmapImage from a string path or URI, one way only.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Infragistics.Models.Data.Bindings;

namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    public class StringImageSourceConverter : DataConverter<string, ImageSource>
    {
        public override ImageSource Convert(string value, IConvertContext context)
        {
            if (value == null)
                return null;
            // RelativeOrAbsolute lets both a relative path like images/logo.png and an absolute
            // URI through the Uri constructor.
            return new BitmapImage(new Uri(value, UriKind.RelativeOrAbsolute));
        }

        public override string ConvertBack(ImageSource value, IConvertContext context)
        {
            throw new NotSupportedException();
        }
    }
}
