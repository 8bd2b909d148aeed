/*
 * Reads and writes margin text as Thickness values. ConvertFrom splits on commas and accepts four
 * parts, two parts or one. Negative numbers, unparsable numbers and any other part count raise
 * FormatException. ConvertTo writes the shortest of those forms that fits, so a value read from
 * "5,10" writes back as "5,10".
 */
using System;
using System.ComponentModel;
using System.Windows;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Globalization;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// Converts margin text in the invariant culture into a Thickness. It accepts "l,t,r,b", "h,v" or
    /// a single uniform value.
    /// </summary>
    public class ThicknessConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return false;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;
            return false;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                if (!String.IsNullOrEmpty(text))
                {
                    // The list separator is a comma, and numbers are parsed with the invariant
                    // culture, so "1,5" is always two values and "1.5" one and a half.
                    string[] array = text.Split(',');
                    // Four parts map in order to left, top, right and bottom, so "1,2,3,4" gives
                    // Left 1, Top 2, Right 3 and Bottom 4.
                    if (array.Length == 4)
                    {
                        double left = Double.Parse(array[0], CultureInfo.InvariantCulture);
                        double top = Double.Parse(array[1], CultureInfo.InvariantCulture);
                        double right = Double.Parse(array[2], CultureInfo.InvariantCulture);
                        double bottom = Double.Parse(array[3], CultureInfo.InvariantCulture);

                        // All four sides must be zero or more.
                        if ((left >= 0.0 && top >= 0.0) && (right >= 0.0 && bottom >= 0.0))
                            return new Thickness(left, top, right, bottom);

                        throw new System.FormatException();
                    }
                    else if (array.Length == 2)
                    {
                        double horizontal = Double.Parse(array[0], CultureInfo.InvariantCulture);
                        double vertical = Double.Parse(array[1], CultureInfo.InvariantCulture);

                        if (horizontal >= 0.0 && vertical >= 0.0)
                            return new Thickness(horizontal, vertical, horizontal, vertical);

                        throw new System.FormatException();
                    }
                    else if (array.Length == 1)
                    {
                        double uniform = Double.Parse(array[0], CultureInfo.InvariantCulture);
                       
                        if (uniform >= 0.0)
                            return new Thickness(uniform, uniform, uniform, uniform);

                        throw new System.FormatException();
                    }
                }
                else
                {
                    // Empty text gives a default Thickness instead of an error.
                    return new Thickness();
                }
                // Reached for three parts or for more than four, e.g. "1,2,3".
                throw new System.FormatException();
           
            }
            // Non-string input, including null, yields null.
            return null;
        }

        public override object ConvertTo(
                    ITypeDescriptorContext context,
                    CultureInfo culture,
                    object value,Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                Thickness rectangle = (Thickness)value;
                // When all sides are equal, the single-number form is written, e.g. "3".
                if ((rectangle.Bottom == rectangle.Left) && (rectangle.Bottom == rectangle.Right) && (rectangle.Bottom == rectangle.Top))

                    return rectangle.Bottom.ToString(CultureInfo.InvariantCulture);

                // When Left equals Right and Top equals Bottom, "horizontal,vertical" is written,
                // so (5,10,5,10) becomes "5,10", which ConvertFrom reads back to the same
                // Thickness.
                if ((rectangle.Left == rectangle.Right) && (rectangle.Bottom == rectangle.Top))

                    return rectangle.Left.ToString(CultureInfo.InvariantCulture) + "," + rectangle.Bottom.ToString(CultureInfo.InvariantCulture);

                // Any other mix uses the type's own string form.
                return value.ToString();
            }
            // Destinations other than string give null.
            return null;
        }
    }
}
