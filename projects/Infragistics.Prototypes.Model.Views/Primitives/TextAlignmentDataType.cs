using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
    /// <summary>
    /// Describes a value of the <see cref="TextAlignment"/> primitive type.
    /// </summary>
    public class TextAlignmentDataType : DataPrimitiveType<TextAlignment>
    {
        /// <summary>
        /// Gets an instance of the TextAlignment data type.
        /// </summary>
        public static readonly TextAlignmentDataType Instance = new TextAlignmentDataType();

        /// <summary>
        /// Private, so Instance is the only converter for TextAlignment.
        /// </summary>
        private TextAlignmentDataType()
        {
        }


        /// <summary>
        /// Converts a string to a <see cref="TextAlignment"/> enumeration value.
        /// </summary>
        /// <param name="str">The string to convert.</param>
        /// <returns>A <see cref="TextAlignment"/> enumeration value.</returns>
        protected override TextAlignment ValueFromString(string str)
        {
            // Case-insensitive, so "center" reads as Center; numeric text is also accepted, and
            // unknown names throw ArgumentException.
            return (TextAlignment)Enum.Parse(typeof(TextAlignment), str, true);
        }

        /// <summary>
        /// Converts a <see cref="TextAlignment"/> enumeration value to a string.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>A string represing the <see cref="TextAlignment"/>.</returns>
        protected override string ValueToString(TextAlignment value)
        {
            // Writes the declared member name, so text read in any casing comes back in canonical
            // casing.
            return Enum.GetName(typeof(TextAlignment), value);
        }
    }
}
