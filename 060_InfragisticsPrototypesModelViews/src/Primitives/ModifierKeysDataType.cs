/*
 * Exposes metadata for the ModifierKeys enumeration as one shared DataEnumType built from that
 * enum.
 */
namespace Infragistics.Prototypes.Model.Views.Primitives
{
	public static class ModifierKeysDataType
	{
		#region Fields

		public static readonly global::Infragistics.Models.Data.DataEnumType Instance = new global::Infragistics.Models.Data.DataPrimitiveEnumType<ModifierKeys>(typeof(ModifierKeysDataType));

		#endregion
	}
}
