/*
 * Exposes metadata for the Key enumeration as one shared DataEnumType built from that enum.
 */
namespace Infragistics.Prototypes.Model.Views.Primitives
{
	public static class KeyDataType
	{
		#region Fields

		public static readonly global::Infragistics.Models.Data.DataEnumType Instance = new global::Infragistics.Models.Data.DataPrimitiveEnumType<Key>(typeof(KeyDataType));

		#endregion
	}
}
