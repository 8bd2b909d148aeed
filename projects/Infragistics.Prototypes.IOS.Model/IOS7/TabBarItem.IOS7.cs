namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using System;
    using System.CodeDom.Compiler;
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class TabBarItem : Infragistics.Prototypes.IOS.Model.TabBarItem
    {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "TabBarItem", DataTypeKind.Standard, typeof(TabBarItem), typeof(Infragistics.Prototypes.IOS.Model.TabBarItem), default(Type[]), t => new TabBarItem(), default(Action<DataType, DataCollection<DataMember>>), default(DataSerializer));

        static TabBarItem()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 2);
            DataObjectImpl.AddMetadata(DataTypeInstance, new DesignMetadata
            {
                DisplayInToolbox = false,
                IsMovable = false,
                ControlName = "Item",
                IsSubSelectable = true,
                ResizeDirection = ResizeDirections.None,
                IsSelectable = false,
                IsCollapsable = false,
                CanDropInAnotherParentInElementsAndLayers = false,
                TextProperty = TabItem.HeaderProperty,
            });
            DataObjectImpl.AddMetadata(DataTypeInstance, new SerializationMetadata
            {
                Content = TabItem.ContentProperty
            });
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
