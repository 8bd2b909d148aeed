using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// Describes the different places that the arrow of a popover can be placed.
	/// </summary>
	/// <remarks>
	/// This enum describes whether the popover will be placed above or below the content.
	/// </remarks>

	#region Type Metadata

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class PopoverArrowPlacementDataType
	{
		public static readonly DataEnumType Instance = new DataEnumType(
			"Infragistics.Prototypes.IOS.Model",
			"PopoverArrowPlacement",
			typeof(PopoverArrowPlacement),
			(t) => PopoverArrowPlacement.Top,
			false
			);
		static PopoverArrowPlacementDataType()
		{
			Instance.Values.Capacity = 2;
			Instance.Values.Add(new DataEnumValue("Top", 0));
			Instance.Values.Add(new DataEnumValue("Bottom", 1));
		}
	}

	#endregion // Type Metadata

}
