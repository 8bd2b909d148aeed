using System.Windows.Input;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
	/// <summary>
	/// Describes the <see cref="ModifierKeys"/> enumeration.
	/// </summary>
    public static class ModifierKeysDataType
    {
        /// <summary>
        /// Gets an instance of the ModifierKeys data type.
        /// </summary>
        public static readonly DataEnumType Instance = new DataPrimitiveEnumType<ModifierKeys>(typeof(ModifierKeysDataType)); 
    }
}
