using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// Describes the possible types of gradients.
	/// </summary>
	/// <remarks>
	/// This enum describes the type of a gradient. When the user is selecting a background fill type,
	/// they will be selecting either no fill, a smooth gradient, or a sharp gradient.
	/// </remarks>

	#region Type Metadata

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class GradientTypeDataType
	{
		public static readonly DataEnumType Instance = new DataEnumType(
			"Infragistics.Prototypes.IOS.Model",
			"GradientType",
			typeof(GradientType),
			(t) => GradientType.None,
			false
			);
		static GradientTypeDataType()
		{
			Instance.Values.Capacity = 3;
			Instance.Values.Add(new DataEnumValue("None", 0));
			Instance.Values.Add(new DataEnumValue("Smooth", 1));
			Instance.Values.Add(new DataEnumValue("Sharp", 2));
		}
	}

	#endregion // Type Metadata

}
