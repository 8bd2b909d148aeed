using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Model
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class PopoverArrowPlacementDataType
	{
		public static readonly DataEnumType Instance = new DataEnumType(
			"Infragistics.Prototypes.IOS.Model",
			"PopoverArrowPlacement",
			typeof(PopoverArrowPlacement),
			t => { return PopoverArrowPlacement.Top; },
			false);
	
		static PopoverArrowPlacementDataType()
		{
			Instance.Values.Capacity = 2;
			Instance.Values.Add(new DataEnumValue("Top", (int)PopoverArrowPlacement.Top));
			Instance.Values.Add(new DataEnumValue("Bottom", (int)PopoverArrowPlacement.Bottom));
		}
	}
}
