using Infragistics.Prototypes.Model.Views.Primitives;
using System;
using System.Windows.Media;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    /// <summary>
    /// Converts a <see cref="Color"/> to the color from a given list that is most distant from it.
    /// </summary>
    public class MostDistantColorConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        ///  Converts a specified value to a Silverlight color.
        /// </summary>
        /// <param name="value">The value that is produced by the source. Must be Infragistics Color.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The list of multiple colors sepearted by | delimiter.</param>
        /// <param name="culture">The culture is ignored.</param>
        /// <returns>The new color object.</returns>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws if the value is not an Infragistics Color.
            var sourceColor = (Color)value;
            // A null parameter throws here. Each piece between '|' is parsed on its own, so "A|B"
            // gives two candidate colors.
            var colorStrings = parameter.ToString().Split('|');
            var distance = 0.0;
            // The source color is the fallback. If every listed color is at distance 0, or the
            // list yields no candidate, the input color comes back unchanged.
            var maxDistanceColor = sourceColor;

            foreach (var colorString in colorStrings)
            {
                var otherColor = ColorDataType.GetColor(colorString);
                var otherDistance = GetDistance(otherColor, sourceColor);

                // The strict comparison means that on a tie the color listed first wins.
                if (otherDistance > distance)
                {
                    distance = otherDistance;
                    maxDistanceColor = otherColor;
                }
            }

            return maxDistanceColor.ToNative();
        }

        /// <summary>
        /// Converts a specified value from a Silverlight Color back to Infragistics Color. This method is not supported.
        /// </summary>
        /// <param name="value">The value that is produced by the target. Must be Silverlight Color.</param>
        /// <param name="targetType">The type that this converter supports.</param>
        /// <param name="parameter">The list of multiple colors sepearted by | delimiter.</param>
        /// <param name="culture">The culture is ignored.</param>
        /// <returns> The new Infragistics Color object. This method isn't supported, it always throws NotImplementedException.</returns>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private double GetDistance(Color color1, Color color2)
        {
            // This is plain Euclidean distance over R, G and B, and alpha is ignored. For example,
            // (10,20,30) against (13,24,30) gives sqrt(9+16+0) = 5.
            var distanceR = Math.Pow(color1.R - color2.R, 2);
            var distanceG = Math.Pow(color1.G - color2.G, 2);
            var distanceB = Math.Pow(color1.B - color2.B, 2);

            return Math.Sqrt(distanceR + distanceG + distanceB);
        }
    }
}
