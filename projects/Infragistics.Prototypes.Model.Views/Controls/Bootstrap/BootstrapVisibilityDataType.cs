using System;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Controls.Bootstrap
{
	/// <summary>
	/// Metadata object describing the <c>BootstrapVisibility</c> enumeration.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class BootstrapVisibilityDataType
	{
		/// <summary>
		/// Data model type instance for <see cref="BootstrapVisibility"/>.
		/// </summary>
		public static readonly DataEnumType Instance;

		static BootstrapVisibilityDataType()
		{
			Instance = new DataEnumType("Infragistics.Prototypes.Model.Views.Controls.Bootstrap", "BootstrapVisibility", typeof(BootstrapVisibility), (t) => BootstrapVisibility.Default, false);
			Instance.Values.Capacity = 3;
			Instance.Values.Add(new DataEnumValue("Default", (Int32)BootstrapVisibility.Default));
			Instance.Values.Add(new DataEnumValue("Visible", (Int32)BootstrapVisibility.Visible));
			Instance.Values.Add(new DataEnumValue("Hidden", (Int32)BootstrapVisibility.Hidden));
		}
	}
}
