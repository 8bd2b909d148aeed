namespace Infragistics.Prototypes.Model.Views.Controls
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class FilterTypeDataType
	{
		public static readonly Infragistics.Models.Data.DataEnumType Instance;
		
		static FilterTypeDataType()
		{
			Instance = new global::Infragistics.Models.Data.DataEnumType("Infragistics.Prototypes.Model.Views.Controls", "FilterType", typeof(global::Infragistics.Prototypes.Model.Views.Controls.FilterType), (t) => { return global::Infragistics.Prototypes.Model.Views.Controls.FilterType.None; }, false);
			Instance.Values.Capacity = 4;
			Instance.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("None", 0));
			Instance.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("Top", 1));
			Instance.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("Bottom", 2));
			Instance.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("Menu", 3));
		}
	}
}
