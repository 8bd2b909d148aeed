namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views.Design;
    using System.CodeDom.Compiler;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class PageControlContent : ContainerList
    {
        public static readonly DataType DataTypeInstance;

        static PageControlContent()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "PageControlContent", DataTypeKind.Class, typeof(PageControlContent), typeof(ContainerList), null, t => new PageControlContent(), null, null);
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata metadata = new ControlDesignMetadata {
                Width = 320.0,
                Height = 350.0,
                ResizeDirection = ResizeDirections.All,
                DisplayInToolbox = false,
                Fixed = true,
                ControlName = SR.PageControlContent
            };
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        public PageControlContent()
        {
        }

        public override DataType GetDataType() => 
            DataTypeInstance;
    }
}
