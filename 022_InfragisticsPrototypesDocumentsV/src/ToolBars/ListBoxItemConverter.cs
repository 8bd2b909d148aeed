/*
 * Converts between text and Item objects, the same type ItemConverter handles, using only the Text
 * property. ConvertFrom wraps the input's string form in a new Item, ConvertTo hands back an
 * Item's Text for a string destination, and the static EditItem updates the Text of an existing
 * Item. For example, "Red" becomes an Item labelled "Red" and converts back to "Red".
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
    public class ListBoxItemConverter : TypeConverter
    {
        public static void EditItem(object item, object value)
        {
            Item itembox = (Item)item;
            itembox.Text = value.ToString();
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture,
            object value)
        {
            // Null input throws on ToString. Any non-null value is accepted, since only its string
            // form is used.
            return new Item() { Text = value.ToString() };
        }

        public override object ConvertTo(ITypeDescriptorContext context,
       System.Globalization.CultureInfo culture,
       object value, Type destinationType)
        {
            Item back = value as Item;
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
