/*
 * Converts between text and MenuItem objects through their Text property. ConvertFrom creates a
 * fresh MenuItem labelled with the input's string form, ConvertTo returns a MenuItem's Text when a
 * string is requested, and the static EditItem relabels an existing MenuItem in place. Only the
 * label survives a round trip, and other properties of the new item start at their defaults.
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
    public class MenuItemConverter : TypeConverter
    {

        public static void EditItem(object item, object value)
        {
            MenuItem menuitem = (MenuItem)item;
            menuitem.Text = value.ToString();

        }

        public override object ConvertFrom(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture,
            object value)
        {
            return new MenuItem() { Text = value.ToString() };
        }

        public override object ConvertTo(ITypeDescriptorContext context,
       System.Globalization.CultureInfo culture,
       object value, Type destinationType)
        {
            MenuItem back = value as MenuItem;
            // A value that is not a MenuItem, or a destination other than string, yields null
            // rather than an exception.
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
