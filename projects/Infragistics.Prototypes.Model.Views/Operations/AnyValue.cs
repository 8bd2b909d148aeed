using System.CodeDom.Compiler;
using Infragistics.Models.Data;
namespace Infragistics.Prototypes.Model.Views.Operations
{

	/// <summary>
	/// AnyValue
	/// </summary>
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class AnyValue : DataObject, IViewValue
	{
		#region DataType

/// <summary>
/// Gets the data type that describes this instance.
/// </summary>
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Operations", "AnyValue", DataTypeKind.Object, typeof(AnyValue), typeof(DataObject), null, t => new AnyValue(), null, null);	/// <summary>
/// Gets the data type that describes this instance.
/// </summary>
		public override DataType GetDataType() { return DataTypeInstance; }
		#endregion
		/// <summary>
		/// Equaleses the specified value.
		/// </summary>
		public bool Equals(IViewValue value)
		{
			return true;
		}
	}
}
