namespace Infragistics.Prototypes.IOS.Model.IOS7 {
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class SearchBar : Infragistics.Prototypes.IOS.Model.SearchBar {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "SearchBar", DataTypeKind.Class, typeof(SearchBar), typeof(Infragistics.Prototypes.IOS.Model.SearchBar), null, (t) => { return new SearchBar(); }, null);

        protected override Color GetDefaultBorder() {
            return Color.FromArgb((255), (213), (213), (213));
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
                LoadDefault = (Infragistics.Prototypes.IOS.Model.SearchBar.LoadDefault),
                ControlName = SR.SearchBar,
                SearchTerms = { 
                    "Query",
                    "Filter",
                    "Keyword",
                },
                ImageResource = "IOS7SearchBarImage",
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
