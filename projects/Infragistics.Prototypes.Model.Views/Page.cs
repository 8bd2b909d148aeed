using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using System.CodeDom.Compiler;
using Infragistics.Prototypes.Model.Views.Data;
namespace Infragistics.Prototypes.Model.Views
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Page : View
    {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "Page", DataTypeKind.Entity, typeof (Page), typeof (View), null, (t) => new Page(), null, null);
        static Page()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var metadata = new RootModelMetadata();
            metadata.Version = "25";
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }
        protected override IBindScope CreateBindScope()
        {
            return new ViewBindScope(this);
        }
        
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
