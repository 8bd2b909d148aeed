namespace Infragistics.Prototypes.IOS.Model
{
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views.Controls;
    using System;
    using System.CodeDom.Compiler;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ButtonBarItem : ItemBase
    {
        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty TextProperty;
        private string _text;

        static ButtonBarItem()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "ButtonBarItem", DataTypeKind.Class, typeof(ButtonBarItem), typeof(ItemBase), null, t => new ButtonBarItem(), new Action<DataType, DataCollection<DataMember>>(ButtonBarItem.LoadTypeMembers), null);
            TextProperty = DataProperty.Create(DataTypeInstance, "Text", typeof(string), string.Empty, DataPropertyFlags.None);
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            DesignMetadata metadata = new DesignMetadata {
                DisplayInToolbox = false,
                ResizeDirection = ResizeDirections.None,
                IsMovable = false,
                IsSelectable = false,
                IsCollapsable = false,
                TextProperty = TextProperty,
                IsSubSelectable = true,
                CanDropInAnotherParentInElementsAndLayers = false
            };
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        public ButtonBarItem()
        {
            this.Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(TextProperty);
        }

        public override DataType GetDataType() => 
            DataTypeInstance;

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(TextProperty, this._text);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            if (((prop.Name.Length == 4) && (prop == TextProperty)))
            {
                return this.Text;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            if (((prop.Name.Length == 4) && (prop == TextProperty)))
            {
                this.Text = (string) value;
            }
            else
            {
                base.SetValue(prop, value);
            }
        }

        private void Initialize()
        {
            this.Text = string.Empty;
        }

        public string Text
        {
            get => 
                this._text;
            set
            {
                if (this._text != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Text");
                    DataObjectImpl.SetValue<string>(this, TextProperty, value, null, ref this._text);
                }
            }
        }
    }
}
