/*
 * Maps Scroll values to and from SR resource strings. ConvertFrom checks the text against the
 * none, vertical and horizontal strings in turn and treats anything else as Both. ConvertTo picks
 * the matching string, using SR.BothScrolls for Both and for any other value.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Globalization;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class ScrollConverter: TypeConverter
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
            // The cast throws if value is not a string.
            string text = (string)value;
            if (text == SR.NoScroll)
                return Scroll.None;
            if (text == SR.VerticalScroll)
                return Scroll.Vertical;
            if (text == SR.HorizontalScroll)
                return Scroll.Horizontal;
            // Both needs no explicit match, because unrecognised text, including SR.BothScrolls,
            // lands here.
            return Scroll.Both;
              
        }

        public override object ConvertTo(
                    ITypeDescriptorContext context,
                    CultureInfo culture,
                    object value,Type destinationType)
        {
            // Unboxing throws if value is not a Scroll.
            Scroll scroll = (Scroll)value;

            switch (scroll)
            {
                case Scroll.None:
                    return SR.NoScroll;
                case Scroll.Vertical:
                    return SR.VerticalScroll;
                case Scroll.Horizontal:
                    return SR.HorizontalScroll;
                // The default arm also covers numeric values outside the named members.
                default: return SR.BothScrolls;
            }
                
        }
    }
}
