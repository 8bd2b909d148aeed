using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// This class will serve as the custom type converter for a <see cref="TreeItem"/>
    /// </summary>
    public class TreeItemConverter : TypeConverter
    {        
        /// <summary>
        /// Edits the text of the <see cref="TreeItem"/>
        /// </summary>
        public static void EditItem(object item, object value)
        {
            // The hard cast throws InvalidCastException when item is not a TreeItem, and a null
            // value throws NullReferenceException at ToString. Callers must pass a matching item
            // and a non-null value.
            var treeItem = (TreeItem)item;
            treeItem.Text = value.ToString();
        }

        /// <summary>
        /// Overridden method.  Will convert the specified source Object to the Converter's type
        /// </summary>
        /// <param name="context">The context which contains the source Object (usually stored in Context.Instance).</param>
        /// <param name="culture">The culture into which to convert.  Null will indicate Current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>A converted Object of the Converter's supported type.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A null input yields null rather than an item with empty text.
            if (value == null)
            {
                return null;
            }                
            
            // Any non-null value is accepted through ToString, not only strings, even though
            // CanConvertFrom reports only string.
            return new TreeItem { Text = value.ToString() };
        }

        /// <summary>
        /// Overridden method.  Converts the specified Object to the
        /// specified type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="culture">A <see cref="CultureInfo"/></param>
        /// <param name="value">An Object to convert to the specified destinationType.</param>
        /// <param name="destinationType">The Type to which you wish to convert the source Object.</param>
        /// <returns>The converted Object, or null if the conversion is not supported.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Returns null instead of throwing when the destination is not string or the value is
            // not a TreeItem, so callers must check the result for null.
            var treeItem = value as TreeItem;
            if (destinationType == typeof(string) && treeItem != null)
            {
                return treeItem.Text;
            }

            return null;
        }                
        
        /// <summary>
        /// Overridden method.  Returns whether the converter can convert an Object FROM the
        /// specified type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="sourceType">The Type from which you wish to convert.</param>
        /// <returns>True if this TypeConverter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }
       
        /// <summary>
        /// Overridden method.  Returns whether this converter can convert the object to the specified type, using the context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="destinationType">The Type that represents the type you wish to convert to.</param>
        /// <returns>True if this converter can perform the operation; otherwise, false.</returns>        
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }
    }
        
    /// <summary>
    /// This class will serve as the custom type converter for a <see cref="MenuItem"/>
    /// </summary>
    public class MenuItemConverter : TypeConverter
    {
        /// <summary>
        /// Edits the MenuItem value with the specified value
        /// </summary>
        public static void EditItem(object item, object value)
        {
            // Same contract as the other EditItem methods: a non-MenuItem item throws
            // InvalidCastException and a null value throws at ToString.
            var menuItem = (MenuItem)item;
            menuItem.Text = value.ToString();
        }

        /// <summary>
        /// Overridden method.  Will convert the specified source Object to the Converter's type
        /// </summary>
        /// <param name="context">The context which contains the source Object (usually stored in Context.Instance).</param>
        /// <param name="culture">The culture into which to convert.  Null will indicate Current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>A converted Object of the Converter's supported type.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Null in, null out. Every other value becomes a new MenuItem through ToString.
            if (value == null)
                return null;

            return new MenuItem {Text = value.ToString()};
        }

        /// <summary>
        /// Overridden method.  Converts the specified Object to the
        /// specified type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="culture">A <see cref="CultureInfo"/></param>
        /// <param name="value">An Object to convert to the specified destinationType.</param>
        /// <param name="destinationType">The Type to which you wish to convert the source Object.</param>
        /// <returns>The converted Object, or null if the conversion is not supported.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A null result means either an unsupported destination type or a value that is not a
            // MenuItem.
            var menuItem = value as MenuItem;
            if (destinationType == typeof(string) && menuItem != null)
            {
                return menuItem.Text;
            }

            return null;
        }

        /// <summary>
        /// Overridden method.  Returns whether the converter can convert an Object FROM the
        /// specified type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="sourceType">The Type from which you wish to convert.</param>
        /// <returns>True if this TypeConverter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Overridden method.  Returns whether this converter can convert the object to the specified type, using the context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="destinationType">The Type that represents the type you wish to convert to.</param>
        /// <returns>True if this converter can perform the operation; otherwise, false.</returns>        
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }        
    }

    /// <summary>
    /// This class will serve as the custom type converter for a <see cref="Item"/>
    /// </summary>
    public class ItemConverter : TypeConverter
    {
        /// <summary>
        /// Edits the value of the <see cref="Item"/>
        /// </summary>
        public static void EditItem(object item, object value)
        {
            // The cast requires an Item, and a null value throws at ToString.
            var inBarMenuItem = (Item)item;
            inBarMenuItem.Text = value.ToString();
        }

        /// <summary>
        /// Overridden method.  Will convert the specified source Object to the Converter's type
        /// </summary>
        /// <param name="context">The context which contains the source Object (usually stored in Context.Instance).</param>
        /// <param name="culture">The culture into which to convert.  Null will indicate Current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>A converted Object of the Converter's supported type.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Null in, null out. Any other value becomes a new Item through ToString.
            if (value == null)
            {
                return null;
            }
                          
            return new Item { Text = value.ToString() };
        }

        /// <summary>
        /// Overridden method.  Converts the specified Object to the
        /// specified type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="culture">A <see cref="CultureInfo"/></param>
        /// <param name="value">An Object to convert to the specified destinationType.</param>
        /// <param name="destinationType">The Type to which you wish to convert the source Object.</param>
        /// <returns>The converted Object, or null if the conversion is not supported.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A null result means either a non-string destination or a value that is not an Item.
            var item = value as Item;
            if (destinationType == typeof(string) && item != null)
            {
                return item.Text;
            }

            return null;
        }          

        /// <summary>
        /// Overridden method.  Returns whether the converter can convert an Object FROM the
        /// specified type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="sourceType">The Type from which you wish to convert.</param>
        /// <returns>True if this TypeConverter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Overridden method.  Returns whether this converter can convert the object to the specified type, using the context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="destinationType">The Type that represents the type you wish to convert to.</param>
        /// <returns>True if this converter can perform the operation; otherwise, false.</returns>        
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }
    }   
        
    /// <summary>
    /// This class will serve as the custom type converter for a list box <see cref="Item"/>
    /// </summary>
    public class ListBoxItemConverter : TypeConverter
    {
        /// <summary>
        /// Edits the value of the list box <see cref="Item"/>
        /// </summary>
        public static void EditItem(object item, object value)
        {
            // Works on the same Item type as ItemConverter, so both converters edit and produce
            // identical objects.
            var listBoxItem = (Item)item;
            listBoxItem.Text = value.ToString();
        }

        /// <summary>
        /// Overridden method.  Will convert the specified source Object to the Converter's type
        /// </summary>
        /// <param name="context">The context which contains the source Object (usually stored in Context.Instance).</param>
        /// <param name="culture">The culture into which to convert.  Null will indicate Current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>A converted Object of the Converter's supported type.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Null in, null out. Any other value becomes a new Item through ToString.
            if (value == null)
            {
                return null;
            }
                          
            return new Item { Text = value.ToString() };
        }

        /// <summary>
        /// Overridden method.  Converts the specified Object to the
        /// specified type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="culture">A <see cref="CultureInfo"/></param>
        /// <param name="value">An Object to convert to the specified destinationType.</param>
        /// <param name="destinationType">The Type to which you wish to convert the source Object.</param>
        /// <returns>The converted Object, or null if the conversion is not supported.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A null result means either a non-string destination or a value that is not an Item.
            var listBoxItem = value as Item;
            if (destinationType == typeof(string) && listBoxItem != null)
            {
                return listBoxItem.Text;
            }

            return null;
        }          

        /// <summary>
        /// Overridden method.  Returns whether the converter can convert an Object FROM the
        /// specified type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="sourceType">The Type from which you wish to convert.</param>
        /// <returns>True if this TypeConverter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Overridden method.  Returns whether this converter can convert the object to the specified type, using the context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="destinationType">The Type that represents the type you wish to convert to.</param>
        /// <returns>True if this converter can perform the operation; otherwise, false.</returns>        
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }      
    }   
        
    /// <summary>
    /// This class will serve as the custom type converter for a radio button <see cref="Option"/>
    /// </summary>
    public class RadioButtonConverter : TypeConverter
    {
        /// <summary>
        /// Edits the value of the radio button <see cref="Option"/>
        /// </summary>
        public static void EditItem(object item, object value)
        {
            // Only Option items are accepted; a null value throws at ToString.
            var radioButton = (Option)item;
            radioButton.Text = value.ToString();
        }

        /// <summary>
        /// Overridden method.  Will convert the specified source Object to the Converter's type
        /// </summary>
        /// <param name="context">The context which contains the source Object (usually stored in Context.Instance).</param>
        /// <param name="culture">The culture into which to convert.  Null will indicate Current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>A converted Object of the Converter's supported type.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Keeps the same null-in, null-out rule as the other item converters.
            return value == null 
                       ? null 
                       : new Option { Text = value.ToString() };
        }

        /// <summary>
        /// Overridden method.  Converts the specified Object to the
        /// specified type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="culture">A <see cref="CultureInfo"/></param>
        /// <param name="value">An Object to convert to the specified destinationType.</param>
        /// <param name="destinationType">The Type to which you wish to convert the source Object.</param>
        /// <returns>The converted Object, or null if the conversion is not supported.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A null result means either a non-string destination or a value that is not an
            // Option.
            var radioButton = value as Option;
            if (destinationType == typeof(string) && radioButton != null)
            {
                return radioButton.Text;
            }

            return null;
        }   

        /// <summary>
        /// Overridden method.  Returns whether the converter can convert an Object FROM the
        /// specified type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="sourceType">The Type from which you wish to convert.</param>
        /// <returns>True if this TypeConverter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }      

        /// <summary>
        /// Overridden method.  Returns whether this converter can convert the object to the specified type, using the context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="destinationType">The Type that represents the type you wish to convert to.</param>
        /// <returns>True if this converter can perform the operation; otherwise, false.</returns>        
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }
    }        

    /// <summary>
    /// This class will serve as the custom type converter for a <see cref="ButtonBarItem"/>
    /// </summary>
    public class ButtonBarItemConverter : TypeConverter
    {
        /// <summary>
        /// Edits the value of the <see cref="ButtonBarItem"/>
        /// </summary>
        public static void EditItem(object item, object value)
        {
            // The cast requires a ButtonBarItem, and a null value throws at ToString.
            var buttonBarItem = (ButtonBarItem)item;
            buttonBarItem.Text = value.ToString();
        }

        /// <summary>
        /// Overridden method.  Will convert the specified source Object to the Converter's type
        /// </summary>
        /// <param name="context">The context which contains the source Object (usually stored in Context.Instance).</param>
        /// <param name="culture">The culture into which to convert.  Null will indicate Current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>A converted Object of the Converter's supported type.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Null in, null out. Any other value becomes a new ButtonBarItem through ToString.
            if (value == null)
            {
                return null;
            }
            
            return new ButtonBarItem { Text = value.ToString() };
        }

        /// <summary>
        /// Overridden method.  Converts the specified Object to the
        /// specified type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="culture">A <see cref="CultureInfo"/></param>
        /// <param name="value">An Object to convert to the specified destinationType.</param>
        /// <param name="destinationType">The Type to which you wish to convert the source Object.</param>
        /// <returns>The converted Object, or null if the conversion is not supported.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A null result means either a non-string destination or a value that is not a
            // ButtonBarItem.
            var buttonBarItem = value as ButtonBarItem;
            if (destinationType == typeof(string) && buttonBarItem != null)
            {
                return buttonBarItem.Text;
            }

            return null;
        }        
        
        /// <summary>
        /// Overridden method.  Returns whether the converter can convert an Object FROM the
        /// specified type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="sourceType">The Type from which you wish to convert.</param>
        /// <returns>True if this TypeConverter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Overridden method.  Returns whether this converter can convert the object to the specified type, using the context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="destinationType">The Type that represents the type you wish to convert to.</param>
        /// <returns>True if this converter can perform the operation; otherwise, false.</returns>        
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }               
    }

    /// <summary>
    /// Converts between Thickness to String or visa versa
    /// </summary>
    public class ThicknessConverter : TypeConverter
    {
        /// <summary>
        /// Describes whether the <see cref="ThicknessConverter"/> can convert an Object FROM the
        /// specified type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="sourceType">The Type from which you wish to convert.</param>
        /// <returns>True if this TypeConverter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Describes whether the <see cref="ThicknessConverter"/> can convert the object to the specified type, using the context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="destinationType">The Type that represents the type you wish to convert to.</param>
        /// <returns>True if this converter can perform the operation; otherwise, false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        /// <summary>
        /// Converts <see cref="String"/> to its corresponding <see cref="Thickness"/> value.
        /// </summary>
        /// <param name="context">The context which contains the source Object (usually stored in Context.Instance).</param>
        /// <param name="culture">The culture into which to convert.  Null will indicate Current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>A converted Object of the Converter's supported type.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Only strings are parsed. Any other input, including null, falls through to the final
            // return null.
            var strValue = value as String;

            if (strValue != null)
            {
                if (!String.IsNullOrEmpty(strValue))
                {
                    // Values are split on commas and parsed with the invariant culture, not the
                    // culture argument, so "1,5" is always read as two values, 1 and 5, and
                    // "1.5" as one and a half.
                    String[] vals = strValue.Split(',');

                    // Four values go in order to the Thickness constructor's left, top, right,
                    // bottom parameters, whatever the local names say. For example, "1,2,3,4"
                    // gives Left 1, Top 2, Right 3, Bottom 4.
                    if (vals.Length == 4)
                    {

                        double top = Double.Parse(vals[0], CultureInfo.InvariantCulture);
                        double left = Double.Parse(vals[1], CultureInfo.InvariantCulture);
                        double right = Double.Parse(vals[2], CultureInfo.InvariantCulture);
                        double bottom = Double.Parse(vals[3], CultureInfo.InvariantCulture);

                        // Any negative side rejects the whole value with FormatException. A
                        // non-numeric part has already thrown from Double.Parse.
                        if (top >= 0 && left >= 0 && right >= 0 && bottom >= 0)
                        {
                            return new Thickness(top, left, right, bottom);
                        }
                        throw new FormatException();
                    }

                    // Two values give paired sides. For example, "10,5" yields Left 10, Top 5,
                    // Right 10, Bottom 5, which ConvertTo writes back as "10,5".
                    if (vals.Length == 2)
                    {
                        double top = Double.Parse(vals[0], CultureInfo.InvariantCulture);
                        double left = Double.Parse(vals[1], CultureInfo.InvariantCulture);
                        if (top >= 0 && left >= 0)
                        {
                            return new Thickness(top, left, top, left);
                        }
                        throw new FormatException();
                    }

                    // One value applies to all four sides, so "3" gives 3 on every side.
                    if (vals.Length == 1)
                    {
                        double thick = Double.Parse(vals[0], CultureInfo.InvariantCulture);

                        if (thick >= 0)
                        {
                            return new Thickness(thick, thick, thick, thick);
                        }
                        throw new FormatException();
                    }
                }
                else
                {
                    // An empty string means no thickness, with all sides zero.
                    return new Thickness();
                }
                // Three, or five or more, comma-separated values are rejected.
                throw new FormatException();
            }

            return null;
        } 

        

        /// <summary>
        /// Converts <see cref="Thickness"/> to a string representation of its value.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="culture">A <see cref="CultureInfo"/></param>
        /// <param name="value">An Object to convert to the specified destinationType.</param>
        /// <param name="destinationType">The Type to which you wish to convert the source Object.</param>
        /// <returns>The string representation, or null if the destination type is not a string.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The unboxing cast throws NullReferenceException on null and InvalidCastException on
            // a value that is not a Thickness.
            if (destinationType == typeof(string))
            {
                Thickness val = (Thickness)value;
                // When all four sides match, a single number is written, which the one-value parse
                // reads back.
                if (val.Bottom == val.Left && val.Bottom == val.Right && val.Bottom == val.Top)
                {
                    return val.Bottom.ToString(CultureInfo.InvariantCulture);
                }
                // Equal left/right and top/bottom pairs are written as "Left,Bottom", the order
                // the two-value parse expects. The doubles are formatted with the invariant
                // culture.
                if (val.Left == val.Right && val.Bottom == val.Top)
                {
                    return val.Left.ToString(CultureInfo.InvariantCulture) + "," + val.Bottom.ToString(CultureInfo.InvariantCulture);
                }
                // Any other combination falls back to Thickness.ToString, whose format this class
                // does not set.
                return value.ToString();
            }

            return null;
        }
    }

    /// <summary>
    /// Converts between Scroll to String or visa versa
    /// </summary>
    public class ScrollConverter : TypeConverter
    {
        /// <summary>
        /// Describes whether the <see cref="ScrollConverter"/> can convert an Object FROM the
        /// specified type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="sourceType">The Type from which you wish to convert.</param>
        /// <returns>True if this TypeConverter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Describes whether the <see cref="ScrollConverter"/> can convert the object to the specified type, using the context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="destinationType">The Type that represents the type you wish to convert to.</param>
        /// <returns>True if this converter can perform the operation; otherwise, false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }        

        /// <summary>
        /// Converts <see cref="String"/> to its corresponding <see cref="Scroll"/> value.
        /// </summary>
        /// <param name="context">The context which contains the source Object (usually stored in Context.Instance).</param>
        /// <param name="culture">The culture into which to convert.  Null will indicate Current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>A converted Object of the Converter's supported type.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The cast throws InvalidCastException for non-string input. A null string matches
            // none of the texts below and becomes Scroll.Both.
            var list = (string)value;
            if (list == SR.NoScroll)
            {
                return Scroll.None;
            }

            if (list == SR.VerticalScroll)
            {
                return Scroll.Vertical;
            }

            if (list == SR.HorizontalScroll)
            {
                return Scroll.Horizontal;
            }

            else
            {
                // Any text other than the three localized names, SR.BothScrolls included, maps to
                // Both, so an unknown caption does not raise an error.
                return Scroll.Both;
            }          
        }        
        
        /// <summary>
        /// Converts <see cref="Scroll"/> to a string representation of its value.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="culture">A <see cref="CultureInfo"/></param>
        /// <param name="value">An Object to convert to the specified destinationType.</param>
        /// <param name="destinationType">The Type to which you wish to convert the source Object.</param>
        /// <returns>The string representation of the value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // destinationType is not checked, and the result is always one of the localized texts.
            // An enum number outside the three named cases is written as SR.BothScrolls, and a
            // null value throws on unboxing.
            switch ((Scroll)value)
            {
                case Scroll.None:
                    return SR.NoScroll;
                case Scroll.Vertical:
                    return SR.VerticalScroll;
                case Scroll.Horizontal:
                    return SR.HorizontalScroll;
                default:
                    return SR.BothScrolls;
            }
        }
    }

    /// <summary>
    /// Converts between TTo to String or visa versa
    /// </summary>
    public class DataConverter<TTo> : TypeConverter
    {
        /// <summary>
        /// Describes whether the <see cref="DataConverter{TTo}"/> can convert an Object FROM the
        /// specified type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="sourceType">The Type from which you wish to convert.</param>
        /// <returns>True if this TypeConverter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Support is decided by the shared DataConverterCatalog for the pair of TTo and the
            // other type, so the answer depends on what that catalog holds.
            return Infragistics.Models.Data.Bindings.DataConverterCatalog.HasConverter(typeof(TTo), sourceType);
        }            

        /// <summary>
        /// Describes whether the <see cref="DataConverter{TTo}"/> can convert the object to the specified type, using the context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="destinationType">The Type that represents the type you wish to convert to.</param>
        /// <returns>True if this converter can perform the operation; otherwise, false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return Infragistics.Models.Data.Bindings.DataConverterCatalog.HasConverter(typeof(TTo), destinationType);            
        }

        /// <summary>
        /// Converts a value to its corresponding <typeparamref name="TTo"/> value.
        /// </summary>
        /// <param name="context">The context which contains the source Object (usually stored in Context.Instance).</param>
        /// <param name="culture">The culture into which to convert.  Null will indicate Current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>A converted Object of the Converter's supported type.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {        
            // Null passes through. A value whose runtime type is exactly TTo is returned without a
            // catalog lookup; a derived type still goes through the catalog.
            if (value == null) return null;
            if (typeof(TTo) == value.GetType())
            {
                return value;
            }
            // Reading into TTo uses the ConvertBack direction of the catalog converter keyed by
            // TTo and the source type. ConvertTo uses the Convert direction of the converter keyed
            // by TTo and the destination.
            return Infragistics.Models.Data.Bindings.DataConverterCatalog.GetConverter(typeof(TTo), value.GetType(), true).ConvertBack(value, null);
        }        
        
        /// <summary>
        /// Converts a <typeparamref name="TTo"/> value to the specified type.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="culture">A <see cref="CultureInfo"/></param>
        /// <param name="value">An Object to convert to the specified destinationType.</param>
        /// <param name="destinationType">The Type to which you wish to convert the source Object.</param>
        /// <returns>A converted Object to the specified type.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {           
            if (value == null) return value;
            // The shortcut compares exact runtime types, so a value of a derived type still goes
            // through the catalog.
            if (destinationType == value.GetType())
            {
                return value;
            }
            return Infragistics.Models.Data.Bindings.DataConverterCatalog.GetConverter(typeof(TTo), destinationType, true).Convert(value, null);            
        }
    }

    /// <summary>
    /// Converts between String to Enum
    /// </summary>
    public class OrientationConverter : TypeConverter
    {
        /// <summary>
        /// Describes whether the <see cref="OrientationConverter"/> can convert an Object FROM the
        /// specified type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="sourceType">The Type from which you wish to convert.</param>
        /// <returns>True if this TypeConverter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Describes whether the <see cref="OrientationConverter"/> can convert the object to the specified type, using the context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="destinationType">The Type that represents the type you wish to convert to.</param>
        /// <returns>True if this converter can perform the operation; otherwise, false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        /// <summary>
        /// Converts <see cref="String"/> to its corresponding <see cref="Orientation"/> value.
        /// </summary>
        /// <param name="context">The context which contains the source Object (usually stored in Context.Instance).</param>
        /// <param name="culture">The culture into which to convert.  Null will indicate Current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>A converted Object of the Converter's supported type.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Only the exact SR.RadioButtonHorizontal text gives Horizontal. Every other string,
            // including null, gives Vertical, and a non-string value throws InvalidCastException.
            return (string)value == SR.RadioButtonHorizontal ? Orientation.Horizontal : Orientation.Vertical;
        }

        /// <summary>
        /// Converts <see cref="Orientation"/> to a string representation of its value.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="culture">A <see cref="CultureInfo"/></param>
        /// <param name="value">An Object to convert to the specified destinationType.</param>
        /// <param name="destinationType">The Type to which you wish to convert the source Object.</param>
        /// <returns>The string representation of the value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Every value other than Horizontal, including undefined enum numbers, is written as
            // SR.RadioButtonVertical. This matches the parse, where anything not horizontal reads
            // as Vertical.
            return (Orientation)value != Orientation.Horizontal ? SR.RadioButtonVertical : SR.RadioButtonHorizontal;
        }
    }

    /// <summary>
    /// Converts between Font to String or visa versa
    /// </summary>
    public class FontConverter : TypeConverter
    {
        /// <summary>
        /// Describes whether the <see cref="FontConverter"/> can convert an Object FROM the
        /// specified type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="sourceType">The Type from which you wish to convert.</param>
        /// <returns>True if this TypeConverter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Describes whether the <see cref="FontConverter"/> can convert the object to the specified type, using the context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="destinationType">The Type that represents the type you wish to convert to.</param>
        /// <returns>True if this converter can perform the operation; otherwise, false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        /// <summary>
        /// Converts <see cref="String"/> to its corresponding <see cref="FontEditor.FontInfo"/> value.
        /// </summary>
        /// <param name="context">The context which contains the source Object (usually stored in Context.Instance).</param>
        /// <param name="culture">The culture into which to convert.  Null will indicate Current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>A converted Object of the Converter's supported type.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A null input throws NullReferenceException here. Text that is empty after ToString
            // returns null rather than a font.
            string val = value.ToString();
            if (!string.IsNullOrEmpty(val))
            {
                return FontEditor.GetFont(val);
            }

            else
            {
                return null;
            }
        }

        /// <summary>
        /// Converts <see cref="FontEditor.FontInfo"/> to a string representation of its value.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="culture">A <see cref="CultureInfo"/></param>
        /// <param name="value">An Object to convert to the specified destinationType.</param>
        /// <param name="destinationType">The Type to which you wish to convert the source Object.</param>
        /// <returns>The font id, or null if the value is not a font.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var font = value as FontEditor.FontInfo;
            if(font != null)
            {
                // The font id is returned whatever destinationType asks for, and anything that is
                // not a FontInfo gives null.
                return font.FontId;
            }
            return null;
        }
    }


    /// <summary>
    /// Converts Double Value to String or Visa versa
    /// </summary>
    public class DoubleConverter : TypeConverter
    {
        /// <summary>
        /// Only strings are reported as a source type.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Only string is reported as a destination type.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        /// <summary>
        /// Parses with the invariant culture, so "1.5" is always one and a half, as
        /// ThicknessConverter does. Null gives 0 rather than null, and
        /// an empty or non-numeric string throws FormatException.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value != null)
                return Double.Parse(value.ToString(), CultureInfo.InvariantCulture);
            return 0d;
        }

        /// <summary>
        /// Writes with the invariant culture, so the text parses back unchanged through
        /// ConvertFrom. A null or non-double value throws on unboxing, and destinationType is not
        /// checked.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
                                         Type destinationType)
        {
            return ((Double)value).ToString(CultureInfo.InvariantCulture);
        }
    }


    /// <summary>
    /// Converts Integer Value to String or Visa versa
    /// </summary>
    public class IntConverter : TypeConverter
    {
        /// <summary>
        /// Describes whether the <see cref="IntConverter"/> can convert an Object FROM the
        /// specified type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="sourceType">The Type from which you wish to convert.</param>
        /// <returns>True if this TypeConverter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Describes whether the <see cref="IntConverter"/> can convert the object to the specified type, using the context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="destinationType">The Type that represents the type you wish to convert to.</param>
        /// <returns>True if this converter can perform the operation; otherwise, false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        /// <summary>
        /// Converts <see cref="String"/> to its corresponding <see cref="Int32"/> value.
        /// </summary>
        /// <param name="context">The context which contains the source Object (usually stored in Context.Instance).</param>
        /// <param name="culture">The culture into which to convert.  Null will indicate Current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>A converted Object of the Converter's supported type.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Only strings are parsed; any other value, null included, returns null.
            var intValue = value as string;

            if (intValue != null)
            {
                // An empty string is treated as 0 rather than as an error.
                if (string.IsNullOrEmpty(intValue))
                {
                    return 0;
                }
                else
                {
                    int val;
                    // TryParse uses the current culture. Non-numeric text, or a number outside the
                    // Int32 range such as "3000000000", ends in FormatException rather than a
                    // clamped value.
                    if (int.TryParse(intValue, out val))
                    {
                        return val;
                    }
                    throw new FormatException();
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Converts <see cref="Int32"/> to a string representation of its value.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="culture">A <see cref="CultureInfo"/></param>
        /// <param name="value">An Object to convert to the specified destinationType.</param>
        /// <param name="destinationType">The Type to which you wish to convert the source Object.</param>
        /// <returns>The string representation, or null if the destination type is not a string.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Ints are formatted with the supplied culture, and a null culture falls back to
                // the current one. Other values use their own ToString, and a null value throws.
                if (value is int)
                {
                    return ((int)value).ToString(culture);
                }

                else
                {
                    return value.ToString();
                }

            }
            return null;
        }
    }

    /// <summary>
    /// Converts between CornerRadius to String or visa versa
    /// </summary>
    public class CornerRadiusConverter : TypeConverter
    {
        /// <summary>
        /// Describes whether the <see cref="CornerRadiusConverter"/> can convert an Object FROM the
        /// specified type, using the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="sourceType">The Type from which you wish to convert.</param>
        /// <returns>True if this TypeConverter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Describes whether the <see cref="CornerRadiusConverter"/> can convert the object to the specified type, using the context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="destinationType">The Type that represents the type you wish to convert to.</param>
        /// <returns>True if this converter can perform the operation; otherwise, false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        /// <summary>
        /// Converts <see cref="String"/> to its corresponding <see cref="CornerRadius"/> value.
        /// </summary>
        /// <param name="context">The context which contains the source Object (usually stored in Context.Instance).</param>
        /// <param name="culture">The culture into which to convert.  Null will indicate Current culture.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>A converted Object of the Converter's supported type.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var strValue = value as String;
            if (strValue != null)
            {
                if (!String.IsNullOrEmpty(strValue))
                {
                    // Splitting and parsing follow the same invariant-culture rules as
                    // ThicknessConverter, so a comma always separates values.
                    String[] vals = strValue.Split(',');

                    // Four values go in order to the CornerRadius constructor's topLeft, topRight,
                    // bottomRight, bottomLeft parameters. For example, "1,2,3,4" gives TopLeft 1,
                    // TopRight 2, BottomRight 3, BottomLeft 4.
                    if (vals.Length == 4)
                    {

                        double top = Double.Parse(vals[0], CultureInfo.InvariantCulture);
                        double left = Double.Parse(vals[1], CultureInfo.InvariantCulture);
                        double right = Double.Parse(vals[2], CultureInfo.InvariantCulture);
                        double bottom = Double.Parse(vals[3], CultureInfo.InvariantCulture);

                        if (top >= 0 && left >= 0 && right >= 0 && bottom >= 0)
                        {
                            return new CornerRadius(top, left, right, bottom);
                        }
                        throw new FormatException();
                    }
                    // Unlike thickness, there is no two-value form, so two or three values fall
                    // through to FormatException.
                    if (vals.Length == 1)
                    {
                        double thick = Double.Parse(vals[0], CultureInfo.InvariantCulture);

                        if (thick >= 0)
                        {
                            return new CornerRadius(thick, thick, thick, thick);
                        }
                        throw new FormatException();
                    }
                }
                else
                {
                    // An empty string means square corners, with every radius zero.
                    return new CornerRadius();
                }
                throw new FormatException();
            }
            return null;
        }
        /// <summary>
        /// Converts <see cref="CornerRadius"/> to a string representation of its value.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a context for the conversion.</param>
        /// <param name="culture">A <see cref="CultureInfo"/></param>
        /// <param name="value">An Object to convert to the specified destinationType.</param>
        /// <param name="destinationType">The Type to which you wish to convert the source Object.</param>
        /// <returns>The string representation, or null if the destination type is not a string.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // The unboxing cast throws on null or on a value that is not a CornerRadius.
                var val = (CornerRadius)value;
                // Only a uniform radius collapses to one number; every other combination uses
                // CornerRadius.ToString.
                if (val.TopLeft == val.TopRight && val.TopLeft == val.BottomLeft && val.TopLeft == val.BottomRight)
                {
                    return val.TopLeft.ToString(CultureInfo.InvariantCulture);
                }
                return value.ToString();
            }

            return null;
        }
    }

    /// <summary>
    /// This class will hold control metadata information
    /// </summary>
    public class ControlCategoryMetadata
    {        
        /// <summary>
        /// Holds display name value
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Holds the order value as an integer to set the category in a given order
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Holds the Metadata key value
        /// </summary>
        public Infragistics.Prototypes.Model.Views.Design.ControlCategory Key { get; set; }        
    }
}
