using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
    /// <summary>
    /// Describes a value of the <see cref="HorizontalAlignment"/> primitive type.
    /// </summary>
    public class HorizontalAlignmentDataType : DataPrimitiveType<HorizontalAlignment>
    {
        /// <summary>
        /// Gets an instance of the HorizontalAlignment data type.
        /// </summary>
        public static readonly HorizontalAlignmentDataType Instance = new HorizontalAlignmentDataType();

        /// <summary>
        /// Private, so Instance is the only converter for HorizontalAlignment.
        /// </summary>
        private HorizontalAlignmentDataType()
        {
        }

		
        /// <summary>
        /// Converts a string to a <see cref="HorizontalAlignment"/> enumeration value.
        /// </summary>
        /// <param name="str">The string to convert.</param>
        /// <returns>A <see cref="HorizontalAlignment"/> enumeration value.</returns>
        protected override HorizontalAlignment ValueFromString(string str)
        {
            // Case-insensitive, so "stretch" reads as Stretch; numeric text is also accepted, and
            // unknown names throw ArgumentException.
            return (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), str, true);
        }

        /// <summary>
        /// Converts a <see cref="HorizontalAlignment"/> enumeration value to a string.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>A string represing the <see cref="HorizontalAlignment"/>.</returns>
        protected override string ValueToString(HorizontalAlignment value)
        {
            // Writes the declared member name, so text read in any casing comes back in canonical
            // casing.
            return Enum.GetName(typeof(HorizontalAlignment), value);
        }
    }
}
