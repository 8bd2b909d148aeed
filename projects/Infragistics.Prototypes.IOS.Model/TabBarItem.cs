namespace Infragistics.Prototypes.IOS.Model
{
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using System;
    using System.CodeDom.Compiler;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class TabBarItem : TabItem
    {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "TabBarItem", DataTypeKind.Standard, typeof(TabBarItem), typeof(TabItem), default(Type[]), t => new TabBarItem(), LoadTypeMembers, default(DataSerializer));
        public static readonly DataProperty IconProperty = DataProperty.Create(DataTypeInstance,
                                                    "Icon",
                                                    typeof(Infragistics.Prototypes.Model.Views.Controls.Icon),
                                                    default(Infragistics.Prototypes.Model.Views.Controls.Icon),
                                                    DataPropertyFlags.None);
        private Infragistics.Prototypes.Model.Views.Controls.Icon _icon;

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

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(TabBarItem.IconProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDataObject(IconProperty, _icon);
            base.WriteValues(writer);
        }
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (((object)prop == (object)TabBarItem.IconProperty))
                    {
                        return this.Icon;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (((object)prop == (object)TabBarItem.IconProperty))
                    {
                        this.Icon = ((Infragistics.Prototypes.Model.Views.Controls.Icon)value);
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        public Infragistics.Prototypes.Model.Views.Controls.Icon Icon
        {
            get
            {
                return this._icon;
            }
            set
            {
                if (((object)this._icon != (object)value))
                {
                    DataObjectImpl.SetDataObjectValue<Infragistics.Prototypes.Model.Views.Controls.Icon>(this, TabBarItem.IconProperty, value, null, ref this._icon);
                }
            }
        }

        public TabBar TabBar
        {
            get { return this.ParentControl as TabBar; }
        }
    }
}
