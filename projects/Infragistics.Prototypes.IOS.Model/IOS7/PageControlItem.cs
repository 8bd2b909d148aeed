namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Design;
    using System.CodeDom.Compiler;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class PageControlItem : ButtonBarItem
    {
        public static readonly DataType DataTypeInstance;

        public Infragistics.Prototypes.IOS.Model.IOS7.PageControlButtons PageControlButtons =>
            (Infragistics.Prototypes.IOS.Model.IOS7.PageControlButtons) base.ParentElement;

        static PageControlItem()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "PageControlItem", DataTypeKind.Class, typeof(PageControlItem), typeof(ButtonBarItem), null, t => new PageControlItem(), null, null);
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            DesignMetadata metadata = new DesignMetadata {
                DisplayInToolbox = false,
                ResizeDirection = ResizeDirections.None,
                IsMovable = false,
                IsSelectable = false,
                IsCollapsable = false,
                TextProperty = ButtonBarItem.TextProperty,
                IsSubSelectable = true,
                CanDropInAnotherParentInElementsAndLayers = false
            };
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        public PageControlItem()
        {
        }

        public override DataType GetDataType() => 
            DataTypeInstance;
    }
}
