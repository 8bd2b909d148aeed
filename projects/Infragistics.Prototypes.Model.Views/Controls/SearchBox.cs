using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// A text box for entering a search query.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class SearchBox : TextBox
    {
        public static new readonly DataType DataTypeInstance;

        static SearchBox()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "SearchBox", DataTypeKind.CompositeType, typeof(SearchBox), typeof(TextBox), null, (t) => new SearchBox(), null, null);
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata controlMetadata = new ControlDesignMetadata { Width = 150, Height = double.NaN, Index = 14, Category = ControlCategory.CommonContent, ControlName = "Search Box", ResizeDirection = ResizeDirections.Horizontal };
            controlMetadata.SearchTerms.Capacity = 3;
            controlMetadata.SearchTerms.Add("Search");
            controlMetadata.SearchTerms.Add("Query");
            controlMetadata.SearchTerms.Add("Filter");
            DataObjectImpl.AddMetadata(DataTypeInstance, controlMetadata);
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SearchBox"/>.
        /// </summary>
        public SearchBox()
        {
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
