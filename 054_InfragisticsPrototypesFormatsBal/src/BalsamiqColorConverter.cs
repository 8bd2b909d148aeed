/*
 * Unpacks a Balsamiq color number into a Color and assigns it to the target property. An empty
 * value falls back to the property's default color.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Primitives;
using System.Globalization;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class BalsamiqColorConverter : BalsamiqTypeConverter
    {
        public override void ConvertAndAssign(DataObject targetObject, DataProperty targetProperty, string sourcePropertyName, object sourcePropertyValue)
        {
            string number = sourcePropertyValue.ToString();
            if (string.IsNullOrEmpty(number))
            {
                // An empty string skips parsing and keeps the property's default color.
                targetProperty.SetValue(targetObject, (Color)targetProperty.GetDefaultValue(targetObject));
                return;
            }

            long argb = long.Parse(number, CultureInfo.CurrentCulture);
            // The bytes from low to high are blue, green, red and alpha. For example, 16711680
            // (0xFF0000) gives R=255, G=0, B=0 and A=0.
            byte blue = (byte)(argb & 0xff);
            byte green = (byte)((argb >> 8) & 0xff);
            byte red = (byte)((argb >> 16) & 0xff);
            byte alpha = (byte)((argb >> 24) & 0xff);

            targetProperty.SetValue(targetObject, new Color() { R = red, G = green, B = blue, A = alpha });
        }
    }
}
