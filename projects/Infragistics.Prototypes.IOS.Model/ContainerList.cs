namespace Infragistics.Prototypes.IOS.Model
{
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Clone;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ContainerList : ItemsControl<ContainerListItem, ItemEventArgs>, ICompositeControlPart
    {
        private IButtonBar _header;
        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty BackgroundProperty;

        public IButtonBar Header
        {
            get
            {
                if ((this._header == null) && (this.CompositeParts != null))
                {
                    this._header = this.CompositeParts.OfType<IButtonBar>().FirstOrDefault<IButtonBar>();
                }
                return this._header;
            }
        }

        public IEnumerable<Infragistics.Prototypes.Model.Views.Control> CompositeParts { get; set; }

        public static readonly DataProperty BorderColorProperty;
        public static readonly DataProperty BorderThicknessProperty;
        public static readonly DataProperty OtherItemIdProperty;
        private Color _background;
        private Color _borderColor;
        private double _borderThickness;
        private string _otherItemId;

        public bool OtherPartsPresentIn(IEnumerable<ICompositeControlPart> elements)
        {
            string key = CompositeControl.GetKey(this);
            return (elements.Count<ICompositeControlPart>((ICompositeControlPart element) => (CompositeControl.GetKey((DataObject) element) == key)) == 2);
        }

        public override void OnUserRemove()
        {
            Infragistics.Prototypes.Model.Views.Control control = this.Header as Infragistics.Prototypes.Model.Views.Control;
            if (control != null)
            {
                IContainer parentElement = control.ParentElement as IContainer;
                if (parentElement != null)
                {
                    parentElement.Remove(control);
                }
            }
        }

        protected override void CustomCopyFrom(DataObject source, CloneContext context)
        {
            base.CustomCopyFrom(source, context);
            CompositeControl.CustomCopyFrom(source, this, context);
        }

        protected override ItemEventArgs CreateItemEventArgs(ContainerListItem item) =>
            new ItemEventArgs(item);

        static ContainerList()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "ContainerList", DataTypeKind.Class, typeof(ContainerList), typeof(ItemsControl<ContainerListItem, ItemEventArgs>), null, t => new ContainerList(), new Action<DataType, DataCollection<DataMember>>(ContainerList.LoadTypeMembers), null);
            BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", ColorDataType.Instance, Colors.White, DataPropertyFlags.None);
            BorderColorProperty = DataProperty.Create(DataTypeInstance, "BorderColor", ColorDataType.Instance, Color.FromArgb(0xff, 0xb9, 0xb9, 0xb9), DataPropertyFlags.None);
            BorderThicknessProperty = DataProperty.Create(DataTypeInstance, "BorderThickness", typeof(double), 0.0, DataPropertyFlags.None);
            OtherItemIdProperty = DataProperty.Create(DataTypeInstance, "OtherItemId", typeof(string), string.Empty, DataPropertyFlags.None);
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata metadata = new ControlDesignMetadata {
                Width = 320.0,
                Height = 350.0,
                ResizeDirection = ResizeDirections.All,
                DisplayInToolbox = false,
                Fixed = true
            };
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
            DataObjectImpl.SetMetadataCapacity(BorderThicknessProperty, 1);
            DataObjectImpl.AddMetadata(BorderThicknessProperty, new PropertyDesignMetadata { Description = SR.BorderThickness });
        }

        public ContainerList()
        {
            this.Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 4;
            collection.Add(BackgroundProperty);
            collection.Add(BorderColorProperty);
            collection.Add(BorderThicknessProperty);
            collection.Add(OtherItemIdProperty);
        }

        public override DataType GetDataType() => 
            DataTypeInstance;

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(BackgroundProperty, this._background);
            writer.WriteObject(BorderColorProperty, this._borderColor);
            writer.WriteDouble(BorderThicknessProperty, this._borderThickness);
            writer.WriteString(OtherItemIdProperty, this._otherItemId);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    if (prop == BackgroundProperty)
                    {
                        return this.Background;
                    }
                    break;

                case 11:
                    if (prop == BorderColorProperty)
                    {
                        return this.BorderColor;
                    }
                    if (prop == OtherItemIdProperty)
                    {
                        return this.OtherItemId;
                    }
                    break;

                case 15:
                    if (prop == BorderThicknessProperty)
                    {
                        return this.BorderThickness;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    if (prop == BackgroundProperty)
                    {
                        this.Background = (Color) value;
                        return;
                    }
                    break;

                case 11:
                    if (prop == BorderColorProperty)
                    {
                        this.BorderColor = (Color) value;
                        return;
                    }
                    if (prop == OtherItemIdProperty)
                    {
                        this.OtherItemId = (string) value;
                        return;
                    }
                    break;

                case 15:
                    if (prop == BorderThicknessProperty)
                    {
                        this.BorderThickness = (double) value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            this.Background = Colors.White;
            this.BorderColor = Color.FromArgb(0xff, 0xb9, 0xb9, 0xb9);
            this.BorderThickness = 0.0;
            this.OtherItemId = string.Empty;
        }

        public Color Background
        {
            get => 
                this._background;
            set
            {
                if (this._background != value)
                {
                    DataObjectImpl.SetValue<Color>(this, BackgroundProperty, value, null, ref this._background);
                }
            }
        }

        public Color BorderColor
        {
            get => 
                this._borderColor;
            set
            {
                if (this._borderColor != value)
                {
                    DataObjectImpl.SetValue<Color>(this, BorderColorProperty, value, null, ref this._borderColor);
                }
            }
        }

        public double BorderThickness
        {
            get => 
                this._borderThickness;
            set
            {
                if (this._borderThickness != value)
                {
                    DataObjectImpl.SetValue<double>(this, BorderThicknessProperty, value, null, ref this._borderThickness);
                }
            }
        }

        public string OtherItemId
        {
            get => 
                this._otherItemId;
            set
            {
                if (this._otherItemId != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "OtherItemId");
                    DataObjectImpl.SetValue<string>(this, OtherItemIdProperty, value, null, ref this._otherItemId);
                }
            }
        }
    }
}
