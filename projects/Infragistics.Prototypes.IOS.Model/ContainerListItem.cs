using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using System;
using System.CodeDom.Compiler;

namespace Infragistics.Prototypes.IOS.Model
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class ContainerListItem : Infragistics.Prototypes.Model.Views.Controls.Item
	{
        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty ContentProperty;
        private Container _content;

        static ContainerListItem()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "ContainerListItem", DataTypeKind.Class, typeof(ContainerListItem), typeof(Infragistics.Prototypes.Model.Views.Controls.Item), null, (DataType type) => { return new ContainerListItem(); }, new Action<DataType, DataCollection<DataMember>>(LoadTypeMembers), null);
            ContentProperty = DataProperty.Create(DataTypeInstance, "Content", typeof(Container), CreateContentPropertyDefaultValue(), DataPropertyFlags.None);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata metadata = new ControlDesignMetadata();
            metadata.Width = 320;
            metadata.Height = 350;
            metadata.ResizeDirection = ResizeDirections.All;
            metadata.DisplayInToolbox = false;
            metadata.CanDragInElementsAndLayers = false;
            metadata.IsSelectable = false;
            metadata.IsCollapsable = false;
            metadata.CanBeRenamed = false;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        public ContainerListItem()
        {
            Initialize();
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Gets the parent container list.
        /// </summary>
        public ContainerList ContainerList { get { return this.ParentElement as ContainerList; } }

        public Container Content
        {
            get { return _content; }
            set
            {
                if (_content != value)
                {
                    DataObjectImpl.SetDataObjectValue<Container>(this, ContentProperty, value, null, ref _content);
                }
            }
        }

        private void Initialize()
        {
            Container prop0 = new Container();
            prop0.ClipToContainer = true;
            this.Content = prop0;
        }
        private static Container CreateContentPropertyDefaultValue()
        {
            return new Container() { ClipToContainer = true };
        }
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(ContentProperty);
        }
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDataObject(ContentProperty, _content);
            base.WriteValues(writer);
        }
        protected override object GetValue(DataProperty prop, bool createDefaultInstance = false)
        {
            int lenCheck = prop.Name.Length;
            if (lenCheck == 7 && prop == ContentProperty)
            {
                return this.Content;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        protected override void SetValue(DataProperty prop, object value)
        {
            int lenCheck = prop.Name.Length;
            if (lenCheck == 7 && prop == ContentProperty)
            {
                this.Content = (Container)value;
                return;
            }
            base.SetValue(prop, value);
        }
    }
}
