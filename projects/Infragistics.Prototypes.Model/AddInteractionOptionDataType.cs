using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class AddInteractionOptionDataType
	{
		public static readonly DataEnumType Instance;

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "By Design")]
		static AddInteractionOptionDataType()
		{
			var t = new DataEnumType("Infragistics.Prototypes.Model", "AddInteractionOption", typeof(AddInteractionOption), t2 => AddInteractionOption.None, false);
			var vals = t.Values;
			vals.Capacity = 3;

			vals.Add(new DataEnumValue("None", (int)AddInteractionOption.None));
			vals.Add(new DataEnumValue("NewScreen", (int)AddInteractionOption.NewScreen));
			vals.Add(new DataEnumValue("Navigate", (int)AddInteractionOption.Navigate));

			Instance = t;
		}
	}
}
