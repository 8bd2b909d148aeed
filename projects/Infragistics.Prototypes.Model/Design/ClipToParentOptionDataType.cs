using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Design
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class ClipToParentOptionDataType
	{
		public static readonly DataEnumType Instance;

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "By Design")]
		static ClipToParentOptionDataType()
		{
			var t = new DataEnumType("Infragistics.Prototypes.Model.Design", "ClipToParentOption", typeof(ClipToParentOption), t2 => ClipToParentOption.None, false);
			var vals = t.Values;
			vals.Capacity = 3;

			vals.Add(new DataEnumValue("None", (int)ClipToParentOption.None));
			vals.Add(new DataEnumValue("Clip", (int)ClipToParentOption.Clip));
			vals.Add(new DataEnumValue("NoClip", (int)ClipToParentOption.NoClip));

			Instance = t;
		}
	}
}
