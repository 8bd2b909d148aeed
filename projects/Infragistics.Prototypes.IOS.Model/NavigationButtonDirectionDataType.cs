using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// Describes the different directions that a navigation button can navigate to.
	/// </summary>
	/// <remarks>
	/// This enum describes which direction a navigation button navigates within its container.
	/// </remarks>

	#region Type Metadata

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class NavigationButtonDirectionDataType
	{
		public static readonly DataEnumType Instance = new DataEnumType(
			"Infragistics.Prototypes.IOS.Model",
			"NavigationButtonDirection",
			typeof(NavigationButtonDirection),
			(t) => NavigationButtonDirection.Left,
			false
			);
		static NavigationButtonDirectionDataType()
		{
			Instance.Values.Capacity = 2;
			Instance.Values.Add(new DataEnumValue("Left", 0));
			Instance.Values.Add(new DataEnumValue("Right", 1));
		}
	}

	#endregion // Type Metadata

}
