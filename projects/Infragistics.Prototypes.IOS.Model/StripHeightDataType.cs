using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Prototypes.IOS.Model;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// Represents the binary data format of the <see cref="StripHeight"/> enumeration.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class StripHeightDataType
	{
		#region DataType Definitions

		/// <summary>
		/// Gets the data type instance for the class.
		/// </summary>
		public static readonly DataEnumType Instance = new DataEnumType(
			"Infragistics.Prototypes.IOS.Model",
			nameof(StripHeight),
			typeof(StripHeight),
			(t) => StripHeight.Large, false);
		
		static StripHeightDataType()
		{
			Instance.Values.Capacity = 2;
			Instance.Values.Add(new DataEnumValue(nameof(StripHeight.Large), 0));
			Instance.Values.Add(new DataEnumValue(nameof(StripHeight.Small), 1));
		}
		#endregion //DataType Definitions
	}
}
