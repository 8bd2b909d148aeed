/*
 * Converts between text and Option objects using only their Text property. ConvertFrom builds a
 * new Option labelled with the input's string form, ConvertTo returns an Option's Text when a
 * string is requested, and the static EditItem relabels an existing Option. So "Yes" becomes an
 * Option with Text "Yes" and converts back to "Yes".
 */
using System;
using System.ComponentModel;
using System.Windows;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Rendering;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class RadioButtonConverter: TypeConverter
    {
        public static void EditItem(object item, object value)
        {
            // The item must be an Option or the cast throws, and a null value throws on ToString.
            Option radiobutton = (Option)item;
            radiobutton.Text = value.ToString();
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture,
            object value)
        {
            return new Option() { Text = value.ToString() };
        }

        public override object ConvertTo(ITypeDescriptorContext context,
       System.Globalization.CultureInfo culture,
       object value, Type destinationType)
        {
            Option back = value as Option;
            if (destinationType == typeof(string) && back != null)
            {
                return back.Text;
            }
            return null;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }
    }
}
