/*
 * Converts a Balsamiq color, given as an integer in a string, into a Color by unpacking it as
 * 0xAARRGGBB, and assigns it to the target property. An empty or null string resets the property
 * to its default instead.
 */
namespace Infragistics.Prototypes.Formats.Balsamiq
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using Infragistics.Models.Data;
    using DataObject = Infragistics.Models.Data.DataObject;
    using System.Globalization;

    internal class BalsamiqColorConverter : BalsamiqTypeConverter
    {
        public override void ConvertAndAssign(DataObject targetObject, DataProperty targetProperty, string sourcePropertyName, object sourcePropertyValue)
        {
            var colorString = sourcePropertyValue.ToString();

            // The default value is cast to Color, so this path expects the target property to hold
            // a Color.
            if (String.IsNullOrEmpty(colorString))
            {
                targetProperty.SetValue(targetObject, (Color)targetProperty.GetDefaultValue(targetObject));
                return;
            }

            // Parsed with the current culture; text that is not numeric makes Int64.Parse throw.
            var color = Int64.Parse(colorString, CultureInfo.CurrentCulture);

            // Example: 16711680 (0xFF0000) gives R 255, G 0, B 0 and A 0, because alpha is read
            // from bits 24–31. Any value below 0x1000000 therefore yields A = 0.
            var colorTransform = new
                                     {
                                         B = (byte)(color & 0xFF),
                                         G = (byte)((color >> 8) & 0xFF),
                                         R = (byte)((color >> 16) & 0xFF),
                                         A = (byte)((color >> 24) & 0xFF),
                                     };

            var silverlightColor = new Color { R = colorTransform.R, G = colorTransform.G, B = colorTransform.B, A = colorTransform.A };

            targetProperty.SetValue(targetObject, silverlightColor);
        }
    }
}
