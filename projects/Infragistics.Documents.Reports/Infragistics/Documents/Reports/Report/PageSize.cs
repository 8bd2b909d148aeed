using System;
using System.Linq;
using System.ComponentModel;
using System.Resources;
using System.Reflection;
using System.Globalization;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report
{
   /// <summary>
   /// Describes size of a page.
   /// </summary>
   [Serializable]
   [TypeConverter(typeof(PageSize.PageSizeTypeConverter))]
   
   public class PageSize
   {
      #region PageSizeTypeConverter

      /// <summary>
      /// Lets designers and serializers turn a PageSize to and from text and emit constructor code
      /// for it.
      /// </summary>
      private class PageSizeTypeConverter : TypeConverter
      {
         #region CanConvertFrom

         /// <summary>
         /// Determines whether the converter can convert an object from a specific type to the converter's native type.
         /// </summary>
         /// <param name="context">A TypeConverterContext that provides a format context.</param>
         /// <param name="sourceType"> A Type that represents the type that you wish to convert from.</param>
         /// <returns>true if the converter can convert from the specified type, otherwise false.</returns>
         public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
         {
            if (sourceType == typeof(String))
            {
               return true;
            }

            return base.CanConvertFrom(context, sourceType);
         }
         #endregion

         #region CanConvertTo

         /// <summary>
         /// Determines whether the converter can convert the object to the specified type.
         /// </summary>
         /// <param name="context">A TypeConverterContext that provides a format context.</param>
         /// <param name="destinationType">A Type that represents the type to which you want to convert.</param>
         /// <returns>true if the converter can convert to the specified type, otherwise false.</returns>
         public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
         {
            if (destinationType == typeof(String))
               return true;
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
               return true;
            return base.CanConvertTo(context, destinationType);
         }
         #endregion

         #region ConvertTo

         /// <summary>
         /// Converts the value to the requested definition.
         /// </summary>
         /// <param name="context">A <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
         /// <param name="culture">The output <see cref="CultureInfo"/> culture.</param>
         /// <param name="value">The value to convert.</param>
         /// <param name="destinationType">Destination type to convert specified value to.</param>
         /// <returns>Converted value.</returns>
         public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            Object value, Type destinationType)
         {
            PageSize pageSize = value as PageSize;
            if (typeof(String) == destinationType)
            {
               if ((pageSize != null))
               {
                  // A predefined size is written as its name, such as "A4", which ConvertFrom
                  // accepts back via the name lookup.
                  if (pageSize.Name != null && pageSize.Name.Length > 0)
                     return pageSize.Name;
                  if (culture == null)
                     culture = CultureInfo.CurrentCulture;
                  // Custom sizes use the culture's list separator, so the text round-trips only
                  // under the same culture in ConvertFrom.
                  String separator = culture.TextInfo.ListSeparator;
                  return String.Format("{0}{2} {1}",
                     pageSize.Width, pageSize.Height, separator);
               }
            }
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && pageSize != null)
            {
               // Emits a call to the (width, height) constructor, so generated code rebuilds an
               // equal size rather than a named one.
               ConstructorInfo ci = 
                  typeof(PageSize).GetConstructor (new Type[] { typeof(float), typeof(float)});
               if (ci != null)
               {
                  return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, new object[] { pageSize.Width, pageSize.Height }, true);
               }
            }

            return base.ConvertTo(context, culture, value, destinationType);
         }

         #endregion

         #region ConvertFrom

         /// <summary>
         /// Converts the given value to the type of this converter
         /// </summary>
         /// <param name="context">The ITypeDescriptorContext for this converter.</param>
         /// <param name="culture">The converter is assumed to be in same culture as the non-invariant assembly resource.</param>
         /// <param name="value">The value to convert.</param>
         /// <returns>Converted value.</returns>
         public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
         {
            if (value is String)
            {
               if (culture == null)
                  culture = CultureInfo.CurrentCulture;
               String separator = culture.TextInfo.ListSeparator;
               String text = ((String)value).Trim();
               // Blank or whitespace-only text yields Letter rather than an error.
               if (text.Length == 0)
                  return PageSizes.Letter;
               // Names are tried before numbers, so "A4" resolves to the shared predefined
               // instance.
               PageSize predefinedSize = PageSizes.GetPageSize(text);
               if (predefinedSize != null)
                  return predefinedSize;
               
               // let's try to parse given string as a pair
               String[] strs = text.Split(separator[0]);
               if (strs.Length != 2)
               {
                  throw new ArgumentException(
                     String.Format("Unable to parse text '{0}' into a PageSize. Expected format is 'Width, Height'", text));
               }
               
               TypeConverter converter = TypeDescriptor.GetConverter(typeof(float));
               float[] pair = new float[2];
               for (int i = 0; i < pair.Length; i++)
               {
                  // Each part goes through the float converter, so a part that is not a number
                  // makes the conversion throw.
                  pair[i] = (float)converter.ConvertFromString(strs[i]);
               }
               return new PageSize(pair[0], pair[1]);
            }
            return base.ConvertFrom(context, culture, value);
         }

         #endregion
      }
      #endregion

      private float _width;
      private float _height;
      

      /// <summary>
      /// Initializes an instance of <see cref="PageSize"/> class.
      /// </summary>
      /// <param name="width">Width of page.</param>
      /// <param name="height">Height of page.</param>
      public PageSize(float width, float height)
      {
         // Zero is allowed; only negative dimensions are rejected.
         if (width < 0)
            throw new ArgumentOutOfRangeException("width", "[0.0, ...]");
         if (height < 0)
            throw new ArgumentOutOfRangeException("height", "[0.0, ...]");
         _width = width;
         _height = height;
      }

      /// <summary>
      /// Gets the height of page.
      /// </summary>
      public float Height
      {
         get { return _height; }
      }
      
      /// <summary>
      /// Gets the corresponding predefined name of page size.
      /// </summary>
      public String Name
      {
         // Computed on every call through the reverse lookup in PageSizes, so it reflects the
         // current dimensions.
         get { return PageSizes.GetName(this); }
      }

      /// <summary>
      /// Gets the width of page.
      /// </summary>
      public float Width
      {
         get { return _width; }
      }

      /// <summary>
      /// Returns the string representation of the PageSize.
      /// </summary>
      /// <returns>Returns the string representation of the PageSize.</returns>
      public override String ToString()
      {
         // Uses a fixed number format and ", " whatever the culture. This text is the key used by
         // PageSizes.GetName, so changing the format would break name lookup.
         return _width.ToString(Converter.NumberFormatInfo) + ", " + _height.ToString(Converter.NumberFormatInfo);
      }
   }
}
