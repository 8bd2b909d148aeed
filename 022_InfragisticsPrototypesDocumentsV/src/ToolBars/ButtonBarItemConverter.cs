/*
 * Converts between text and ButtonBarItem objects using only the item's Text. ConvertFrom builds a
 * new item whose Text is the input's string form, and ConvertTo reads that Text back when a string
 * is requested, returning null for any other destination or value. The static EditItem sets the
 * same Text on an existing item, so "Save" becomes an item labelled "Save" and converts back to
 * "Save", with nothing else carried.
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
using Type = System.Type;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class ButtonBarItemConverter   : TypeConverter
    {
        public static void EditItem(object item, object value)
        {
            // item must be a ButtonBarItem and value must be non-null, or the cast or ToString
            // throws.
            ButtonBarItem radiobutton = (ButtonBarItem)item;
            radiobutton.Text = value.ToString();
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture,
            object value)
        {
            return new ButtonBarItem() { Text = value.ToString() };
        }

        public override object ConvertTo(ITypeDescriptorContext context,
       System.Globalization.CultureInfo culture,
       object value, Type destinationType)
        {
            ButtonBarItem back = value as ButtonBarItem;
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
