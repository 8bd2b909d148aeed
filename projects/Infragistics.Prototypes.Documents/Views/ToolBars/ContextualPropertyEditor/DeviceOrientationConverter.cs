/*
 * Converts between a DeviceOrientation and a bool? "is this the target orientation" flag, so a
 * toggle can be bound to one orientation. For any other target type, Convert returns the value's
 * text instead.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Infragistics.Prototypes.Model.Platforms;

    public class DeviceOrientationConverter : IValueConverter
    {
        public DeviceOrientation TargetOrientation { get; set; }

        /// <summary>
        /// Example: with TargetOrientation set to Landscape, a value of Portrait converts to false.
        /// If the value is not a DeviceOrientation, the cast throws.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(bool?))
            {
                return value.ToString();
            }

            var current = (DeviceOrientation)value;
            return TargetOrientation == current;
        }
        
        /// <summary>
        /// A true value maps back to TargetOrientation, and false maps to the other of the two
        /// orientations.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var flipped = (bool)value;

            if (flipped) return TargetOrientation;

            // Landscape actually means wide
            return TargetOrientation == DeviceOrientation.Landscape ? DeviceOrientation.Portrait : DeviceOrientation.Landscape;
        }

    }
}
