using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Model
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class StripHeightDataType
	{
		public static readonly DataEnumType Instance = new DataEnumType(
			"Infragistics.Prototypes.IOS.Model",
			"StripHeight",
			typeof(StripHeight),
			t => { return StripHeight.Large; },
			false);
	
		static StripHeightDataType()
		{
			Instance.Values.Capacity = 2;
			Instance.Values.Add(new DataEnumValue("Large", (int)StripHeight.Large));
			Instance.Values.Add(new DataEnumValue("Small", (int)StripHeight.Small));
		}
	}
}
