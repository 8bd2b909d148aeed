/*
 * Binds a two-state orientation choice to a checkable control. Each converter instance stands for
 * one TargetOrientation and reports whether the bound value equals it.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Infragistics.Prototypes.Model.Platforms;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public class DeviceOrientationConverter : IValueConverter
    {
        public DeviceOrientation TargetOrientation { get; set; }
        
        public object Convert(
            object value, 
            Type targetType, 
            object parameter, 
            CultureInfo culture )
        {
            if ( targetType != typeof( bool? ) )
            {
                // Any target type other than bool? gets the value's text instead of a comparison.
                return value.ToString( );
            }

            return this.TargetOrientation == ( DeviceOrientation )value;
        }

        public object ConvertBack(
            object value, 
            Type targetType, 
            object parameter, 
            CultureInfo culture )
        {
            bool isChecked = ( bool )value;
            // Unchecking yields the other orientation: with TargetOrientation Portrait an
            // unchecked box gives Landscape, and with Landscape it gives Portrait.
            return isChecked ? this.TargetOrientation : ( this.TargetOrientation == DeviceOrientation.Landscape ) ? DeviceOrientation.Portrait : DeviceOrientation.Landscape;
        }
    }
}
