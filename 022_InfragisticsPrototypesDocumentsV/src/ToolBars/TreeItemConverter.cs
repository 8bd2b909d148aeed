/*
 * Converts between text and TreeItem objects through the Text property only. ConvertFrom makes a
 * new TreeItem labelled with the input's string form, and ConvertTo returns a TreeItem's Text for
 * a string destination and null for anything else. The static EditItem relabels an existing
 * TreeItem. For example, "Root" becomes a TreeItem with Text "Root" and converts back to "Root".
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
    public class TreeItemConverter : TypeConverter
    {
        public static void EditItem(object item, object value)
        {
            // The cast throws if item is not a TreeItem, and a null value throws on ToString.
            TreeItem menuitem = (TreeItem)item;
            menuitem.Text = value.ToString();

        }

        public override object ConvertFrom(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture,
            object value)
        {
            return new TreeItem() { Text = value.ToString() };
        }

        public override object ConvertTo(ITypeDescriptorContext context,
       System.Globalization.CultureInfo culture,
       object value, Type destinationType)
        {
            TreeItem back = value as TreeItem;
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
