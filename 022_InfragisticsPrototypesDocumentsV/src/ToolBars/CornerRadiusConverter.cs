/*
 * Reads and writes corner radius text for property editing. ConvertFrom splits the string on
 * commas and accepts either one part, applied to all four corners, or four parts passed to the
 * constructor in order. Any other part count, or a negative number, raises FormatException.
 * ConvertTo writes a single number when all four corners match, so "4" read in writes back as "4".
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
    /// Converts corner radius text in the invariant culture into a CornerRadius. It accepts four
    /// values or a single uniform value.
    /// </summary>
    public class CornerRadiusConverter: TypeConverter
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
                    // Values are split on commas and parsed with the invariant culture, the one
                    // CornerRadius.ToString writes, so "2.5" is always two and a half.
                    string[] array = text.Split(',');
                    // Four parts such as "1,2,3,4" are parsed one by one, and Double.Parse throws
                    // FormatException on text like "a" before the sign checks run.
                    if (array.Length == 4)
                    {
                        double Topleft = Double.Parse(array[0], CultureInfo.InvariantCulture);
                        double Topright = Double.Parse(array[1], CultureInfo.InvariantCulture);
                        double Bottomleft = Double.Parse(array[2], CultureInfo.InvariantCulture);
                        double Bottomright = Double.Parse(array[3], CultureInfo.InvariantCulture);

                        // Every corner must be zero or more, so "1,-2,3,4" fails here.
                        if ((Topleft >= 0.0 && Topright >= 0.0) && (Bottomleft >= 0.0 && Bottomright >= 0.0))
                            return new CornerRadius(Topleft, Topright, Bottomleft, Bottomright);

                        throw new System.FormatException();
                    }
                    else if (array.Length == 1)
                    {
                        double uniform = Double.Parse(array[0], CultureInfo.InvariantCulture);
                       
                        if (uniform >= 0.0)
                            return new CornerRadius(uniform, uniform, uniform, uniform);

                        throw new System.FormatException();
                    }
                }
                else
                {
                    // An empty string yields a default CornerRadius rather than an error.
                    return new CornerRadius();
                }
                // Reached for two or three parts, or for more than four, e.g. "1,2".
                throw new System.FormatException();
           
            }
            // Non-string input, including null, converts to null instead of throwing.
            return null;
        }

        public override object ConvertTo(
                    ITypeDescriptorContext context,
                    CultureInfo culture,
                    object value,Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                CornerRadius rectangle = (CornerRadius)value;
                // Uniform corners collapse to one invariant number, matching the single-part form
                // that ConvertFrom accepts.
                if ((rectangle.TopLeft == rectangle.TopRight) && (rectangle.TopLeft == rectangle.BottomLeft) && (rectangle.TopLeft == rectangle.BottomRight))

                    return rectangle.TopLeft.ToString(CultureInfo.InvariantCulture);

                // Mixed corners fall back to the type's own string form.
                return value.ToString();
            }
            return null;
        }
    }
}
