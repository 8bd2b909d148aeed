using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using SWM = System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Model
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class SearchBar : Infragistics.Prototypes.Model.Views.Controls.SearchBox
	{
		public static readonly DataType DataTypeInstance;

#pragma warning disable 1591
		protected override SWM.Color GetDefaultForeground()
		{
			return SWM.Color.FromArgb(255, 0, 0, 0); // Black;
		}
		protected override SWM.Color GetDefaultBorder()
		{
			return SWM.Color.FromArgb(255, 114, 118, 124); // Gray
		}

		protected static void LoadDefault(DataObject obj)
		{
			var sb = (SearchBar)obj;
			sb.WatermarkText = SR.SearchBarWatermarkDefaultText;
			sb.FontFamily = ThemeDefaultValues.FontFamily;
		}
#pragma warning restore 1591

		static SearchBar()
		{
			DataTypeInstance = new DataType(typeof(SearchBar).Namespace, "SearchBar", DataTypeKind.Object, typeof(SearchBar), typeof(Infragistics.Prototypes.Model.Views.Controls.SearchBox), null, (DataType t) => { { return new SearchBar(); } }, null, null);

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
				LoadDefault = LoadDefault,
				ControlName = SR.SearchBar,
				SearchTerms = { "Query", "Filter", "Keyword" },
				ImageResource = "IOSSearchBarImage"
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
