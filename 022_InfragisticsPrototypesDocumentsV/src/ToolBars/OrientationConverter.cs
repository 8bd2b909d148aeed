/*
 * Maps Orientation values to and from the SR resource strings used as display text. Reading is a
 * single comparison: only text equal to SR.RadioButtonHorizontal gives Horizontal, and any other
 * string gives Vertical.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Globalization;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class OrientationConverter: TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The cast throws for non-string input.
            return (string)value == SR.RadioButtonHorizontal ? Orientation.Horizontal : Orientation.Vertical;
              
        }

        public override object ConvertTo(
                    ITypeDescriptorContext context,
                    CultureInfo culture,
                    object value,Type destinationType)
        {
            
            // Every value other than Horizontal writes SR.RadioButtonVertical, which ConvertFrom
            // reads back as Vertical.
            if ((Orientation)value != Orientation.Horizontal)
                return SR.RadioButtonVertical;
                
            return SR.RadioButtonHorizontal;
                
        }
    }
}
