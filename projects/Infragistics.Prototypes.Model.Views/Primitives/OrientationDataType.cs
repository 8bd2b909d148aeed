using System;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
    /// <summary>
    /// Describes a value of the <see cref="Orientation"/> primitive type.
    /// </summary>
    public class OrientationDataType : DataPrimitiveType<Orientation>
    {
        /// <summary>
        /// Gets an instance of the orientation data type.
        /// </summary>
        public static readonly OrientationDataType Instance = new OrientationDataType();



        /// <summary>
        /// Private, so Instance is the only converter for Orientation.
        /// </summary>
        private OrientationDataType()
        {
        }


        /// <summary>
        /// Converts a string to a <see cref="Orientation"/> enumeration value.
        /// </summary>
        /// <param name="str">The string to convert.</param>
        /// <returns>A <see cref="Orientation"/> enumeration value.</returns>
        protected override Orientation ValueFromString(string str)
        {
            // Case-insensitive, so "vertical" reads as Vertical; numeric text is also accepted,
            // and unknown names throw ArgumentException.
            return (Orientation)Enum.Parse(typeof(Orientation), str, true);
        }

        /// <summary>
        /// Converts a <see cref="Orientation"/> enumeration value to a string.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>A string represing the <see cref="Orientation"/>.</returns>
        protected override string ValueToString(Orientation value)
        {
            // Writes the declared member name, so text read in any casing comes back in canonical
            // casing.
            return Enum.GetName(typeof(Orientation), value);
        }
    }
}
