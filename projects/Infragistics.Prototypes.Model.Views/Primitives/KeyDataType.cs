using System.Windows.Input;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
	/// <summary>
	/// Describes the <see cref="Key"/> enumeration.
	/// </summary>
    public static class KeyDataType
    {
        /// <summary>
        /// Gets an instance of the Key data type.
        /// </summary>
        public static readonly DataEnumType Instance = new DataPrimitiveEnumType<Key>(typeof(KeyDataType)); 
    }
}
