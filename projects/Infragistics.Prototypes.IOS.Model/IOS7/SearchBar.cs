using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;
using SWM = System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class SearchBar : Infragistics.Prototypes.IOS.Model.SearchBar
	{
		public static readonly DataType DataTypeInstance;

#pragma warning disable 1591
		protected override SWM.Color GetDefaultBorder()
		{
			return SWM.Color.FromArgb(255, 213, 213, 213); // Gray
		}
#pragma warning restore 1591

		static SearchBar()
		{
			DataTypeInstance = new DataType(typeof(SearchBar).Namespace, "SearchBar", DataTypeKind.Object, typeof(SearchBar), typeof(Infragistics.Prototypes.IOS.Model.SearchBar), null, (DataType t) => { { return new SearchBar(); } }, null, null);

#pragma warning disable 1591
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			var tMetadata = new ControlDesignMetadata()
			{
				Width = 150,
				Height = 30,
				MinWidth = 105,
				Index = 16,
				Category = ControlCategory.NavigationFilter,
				ResizeDirection = ResizeDirections.Horizontal,
				LoadDefault = Infragistics.Prototypes.IOS.Model.SearchBar.LoadDefault,
				ControlName = SR.SearchBar,
				SearchTerms = { "Query", "Filter", "Keyword" },
				ImageResource = "IOS7SearchBarImage"
			};
			DataObjectImpl.AddMetadata(DataTypeInstance, tMetadata);
#pragma warning restore 1591
		}

		public SearchBar()
		{
		}

#pragma warning disable 1591
		public override DataType GetDataType() { return DataTypeInstance; }
#pragma warning restore 1591
	}
}
