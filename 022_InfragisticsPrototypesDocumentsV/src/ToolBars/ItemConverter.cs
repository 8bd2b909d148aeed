/*
 * Converts between text and Item objects through the Text property alone. ConvertFrom wraps the
 * input's string form in a new Item, and ConvertTo returns an Item's Text when a string is
 * requested and null otherwise. The static EditItem writes new text into an existing Item. No
 * other Item state is carried through a round trip.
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
    public class ItemConverter : TypeConverter
    {
        public static void EditItem(object item, object value)
        {
            // A non-Item argument makes the cast throw, and a null value throws when ToString is
            // called.
            Item itembox = (Item)item;
            itembox.Text = value.ToString();
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture,
            object value)
        {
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
