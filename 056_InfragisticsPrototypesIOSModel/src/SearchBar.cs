namespace Infragistics.Prototypes.IOS.Model {
    using System;
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class SearchBar : SearchBox {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "SearchBar", DataTypeKind.Class, typeof(SearchBar), typeof(SearchBox), null, (t) => { return new SearchBar(); }, null);

        protected override Color GetDefaultForeground() {
            return Color.FromArgb((255), (0), (0), (0));
        }
        protected override Color GetDefaultBorder() {
            return Color.FromArgb((255), (114), (118), (124));
        }
        protected static void LoadDefault(DataObject obj) {
            SearchBar searchBar = ((SearchBar)(obj));
            searchBar.WatermarkText = SR.SearchBarWatermarkDefaultText;
            searchBar.FontFamily = ThemeDefaultValues.FontFamily;
        }

        static SearchBar() {
            DataTypeInstance.SetMetadataCapacity(1);
            ControlDesignMetadata meta_0 = (ControlDesignMetadata)new ControlDesignMetadata() {
                Width = ((double)(150)),
                Height = ((double)(30)),
                MinWidth = ((int)(105)),
                Index = ((int)(16)),
                Category = ((ControlCategory)(1)),
                ResizeDirection = ((ResizeDirections)(3)),
                LoadDefault = ((Action<DataObject>)(LoadDefault)),
                ControlName = SR.SearchBar,
                SearchTerms = { 
                    "Query",
                    "Filter",
                    "Keyword",
                },
                ImageResource = "IOSSearchBarImage",
            };
            DataTypeInstance.AddMetadata(meta_0);
        }

        public SearchBar() {
        }

        public override DataType GetDataType() {
            return SearchBar.DataTypeInstance;
        }
    }
}
