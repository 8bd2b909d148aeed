using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Prototypes.IOS.Model
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class ContentList : Infragistics.Prototypes.Model.Views.Controls.List
	{
        public static readonly DataType DataTypeInstance;

        static ContentList()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "ContentList", DataTypeKind.Class, typeof(ContentList), typeof(Infragistics.Prototypes.Model.Views.Controls.List), null, (DataType type) => { return new ContentList(); }, null, null);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata metadata = new ControlDesignMetadata();
            metadata.Width = 320;
            metadata.Height = double.NaN;
            metadata.Index = 6;
            metadata.Category = ControlCategory.Lists;
            metadata.ControlName = SR.ContentList;
            metadata.ImageResource = "IOSContentListImage";
            metadata.HasHorizontalAutoSize = true;
            DataCollection<string> searchTerms = metadata.SearchTerms;
            searchTerms.Capacity = 1;
            searchTerms.Add(SR.Email);
            metadata.HasVerticalAutoSize = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        public ContentList()
        {
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
