using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
    /// <summary>
    /// Describes a value of the <see cref="VerticalAlignment"/> primitive type.
    /// </summary>
    public class VerticalAlignmentDataType : DataPrimitiveType<VerticalAlignment>
    {
        /// <summary>
        /// Gets an instance of the VerticalAlignment data type.
        /// </summary>
        public static readonly VerticalAlignmentDataType Instance = new VerticalAlignmentDataType();

        /// <summary>
        /// Private, so Instance is the only converter for VerticalAlignment.
        /// </summary>
        private VerticalAlignmentDataType()
        {
        }


        /// <summary>
        /// Converts a string to a <see cref="VerticalAlignment"/> enumeration value.
        /// </summary>
        /// <param name="str">The string to convert.</param>
        /// <returns>A <see cref="VerticalAlignment"/> enumeration value.</returns>
        protected override VerticalAlignment ValueFromString(string str)
        {
            // Case-insensitive, so "bottom" reads as Bottom; numeric text is also accepted, and
            // unknown names throw ArgumentException.
            return (VerticalAlignment)Enum.Parse(typeof(VerticalAlignment), str, true);
        }

        /// <summary>
        /// Converts a <see cref="VerticalAlignment"/> enumeration value to a string.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>A string represing the <see cref="VerticalAlignment"/>.</returns>
        protected override string ValueToString(VerticalAlignment value)
        {
            // Writes the declared member name, so text read in any casing comes back in canonical
            // casing.
            return Enum.GetName(typeof(VerticalAlignment), value);
        }
    }
}
