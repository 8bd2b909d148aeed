using System;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
    /// <summary>
    /// Describes a value of the <see cref="Dock"/> primitive type.
    /// </summary>
    public class DockDataType : DataPrimitiveType<Dock>
    {
        /// <summary>
        /// Gets an instance of the dock data type.
        /// </summary>
        public static readonly DockDataType Instance = new DockDataType();



        /// <summary>
        /// Private, so Instance is the only converter for Dock.
        /// </summary>
        private DockDataType()
        {
        }


        /// <summary>
        /// Converts a string to a <see cref="Dock"/> enumeration value.
        /// </summary>
        /// <param name="str">The string to convert.</param>
        /// <returns>A <see cref="Dock"/> enumeration value.</returns>
        protected override Dock ValueFromString(string str)
        {
            // Case-insensitive, so "left" reads as Left; numeric text is also accepted, and
            // unknown names throw ArgumentException.
            return (Dock)Enum.Parse(typeof(Dock), str, true);
        }

        /// <summary>
        /// Converts a <see cref="Dock"/> enumeration value to a string.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>A string represing the <see cref="Dock"/>.</returns>
        protected override string ValueToString(Dock value)
        {
            // Writes the declared member name, so text read in any casing comes back in canonical
            // casing.
            return Enum.GetName(typeof(Dock), value);
        }
    }
}
