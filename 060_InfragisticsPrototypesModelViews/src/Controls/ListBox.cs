using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.ObjectModel;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Primitives;
using System;

// DO NOT EDIT THIS CODE!
// It was generated automatically. Any edits will be lost when the code is regenerated.

namespace Infragistics.Prototypes.Model.Views.Controls
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ListBox : TextItemsControl<Item, ItemEventArgs>
    {
        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty BackgroundProperty;
        public static readonly DataProperty BorderColorProperty;
        public static readonly DataProperty CornerRadiusProperty;
        public static readonly DataProperty BorderThicknessProperty;
        private Color _background;
        private Color _borderColor;
        private CornerRadius _cornerRadius;
        private Thickness _borderThickness;
        protected override ItemEventArgs CreateItemEventArgs(Item item)
        {
            return new ItemEventArgs(item);
        }
        private static void LoadDefault(DataObject obj)
        {
            var listBox = (ListBox)obj;
            
            var item1 = new Item { Text = "Item 1" };
            var item2 = new Item { Text = "Item 2" };

            listBox.Items.Add(item1);
            listBox.Items.Add(item2);
        }
        static ListBox()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.Model.Views.Controls",
                "ListBox",
                DataTypeKind.Object,
                typeof(ListBox),
                typeof(TextItemsControl<Item, ItemEventArgs>),
                null,
                delegate (DataType t){ return new ListBox(); },
                LoadTypeMembers,
                null
            );
            BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", ColorDataType.Instance, Colors.White, DataPropertyFlags.None);
            BorderColorProperty = DataProperty.Create(DataTypeInstance, "BorderColor", ColorDataType.Instance, Color.FromArgb(255, 185, 185, 185), DataPropertyFlags.None);
            CornerRadiusProperty = DataProperty.Create(DataTypeInstance, "CornerRadius", CornerRadiusDataType.Instance, CreateCornerRadiusPropertyDefaultValue(), DataPropertyFlags.None);
            BorderThicknessProperty = DataProperty.Create(DataTypeInstance, "BorderThickness", ThicknessDataType.Instance, CreateBorderThicknessPropertyDefaultValue(), DataPropertyFlags.None);
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var controlDesignMetadata = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            controlDesignMetadata.Width = 110;
            controlDesignMetadata.Height = 200;
            controlDesignMetadata.Index = 11;
            controlDesignMetadata.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.ListsPickers;
            controlDesignMetadata.ControlName = "List Box";
            var controlDesignMetadataSearchTerms = controlDesignMetadata.SearchTerms;
            controlDesignMetadataSearchTerms.Capacity = 2;
            controlDesignMetadataSearchTerms.Add("Selector");
            controlDesignMetadataSearchTerms.Add("Picker");
            controlDesignMetadata.LoadDefault = LoadDefault;
            controlDesignMetadata.SupportsResponsive = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, controlDesignMetadata);
            DataObjectImpl.SetMetadataCapacity(CornerRadiusProperty, 1);
            var cornerRadiusPropertyDesignMetadata = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            cornerRadiusPropertyDesignMetadata.Description = SR.CornerRounding;
            DataObjectImpl.AddMetadata(CornerRadiusProperty, cornerRadiusPropertyDesignMetadata);
            DataObjectImpl.SetMetadataCapacity(BorderThicknessProperty, 1);
            var borderThicknessPropertyDesignMetadata = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            borderThicknessPropertyDesignMetadata.Description = SR.BorderThickness;
            DataObjectImpl.AddMetadata(BorderThicknessProperty, borderThicknessPropertyDesignMetadata);
        }
        public ListBox() : base()
        {
            
            Initialize();
        }
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 4;
            collection.Add(BackgroundProperty);
            collection.Add(BorderColorProperty);
            collection.Add(CornerRadiusProperty);
            collection.Add(BorderThicknessProperty);
        }
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        // Overrides.
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(BackgroundProperty, _background);
            writer.WriteObject(BorderColorProperty, _borderColor);
            writer.WriteObject(CornerRadiusProperty, _cornerRadius);
            writer.WriteObject(BorderThicknessProperty, _borderThickness);
            base.WriteValues(writer);
        }
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 10: if (prop == BackgroundProperty)
                    {
                        return Background;
                    }
                    break;
                case 11: if (prop == BorderColorProperty)
                    {
                        return BorderColor;
                    }
                    break;
                case 12: if (prop == CornerRadiusProperty)
                    {
                        return CornerRadius;
                    }
                    break;
                case 15: if (prop == BorderThicknessProperty)
                    {
                        return BorderThickness;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        protected override void SetValue(DataProperty prop, Object value)
        {
        switch (prop.Name.Length)
        {
            case 10: if (prop == BackgroundProperty)
                {
                    Background = (Color)value;
                    return;
                }
                break;
            case 11: if (prop == BorderColorProperty)
                {
                    BorderColor = (Color)value;
                    return;
                }
                break;
            case 12: if (prop == CornerRadiusProperty)
                {
                    CornerRadius = (CornerRadius)value;
                    return;
                }
                break;
            case 15: if (prop == BorderThicknessProperty)
                {
                    BorderThickness = (Thickness)value;
                    return;
                }
                break;
        }
        base.SetValue(prop, value);
        }
        // Backing field accessors. 
        public Color Background
        {
            get
            {
                return _background;
            }
            set
            {
                if (_background != value)
                {
                    DataObjectImpl.SetValue(this, BackgroundProperty, value, ref _background);
                }
            }
        }
        public Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                if (_borderColor != value)
                {
                    DataObjectImpl.SetValue(this, BorderColorProperty, value, ref _borderColor);
                }
            }
        }
        public CornerRadius CornerRadius
        {
            get
            {
                return _cornerRadius;
            }
            set
            {
                if (_cornerRadius != value)
                {
                    DataObjectImpl.SetValue(this, CornerRadiusProperty, value, ref _cornerRadius);
                }
            }
        }
        public Thickness BorderThickness
        {
            get
            {
                return _borderThickness;
            }
            set
            {
                if (_borderThickness != value)
                {
                    DataObjectImpl.SetValue(this, BorderThicknessProperty, value, ref _borderThickness);
                }
            }
        }
        private void Initialize()
        {
            var cornerRadius = new CornerRadius(0);
            var borderThickness = new Thickness(1);
            // initialize the instance
            Background = Colors.White;
            BorderColor = Color.FromArgb(255, 185, 185, 185);
            CornerRadius = cornerRadius;
            BorderThickness = borderThickness;
        }
        private static CornerRadius CreateCornerRadiusPropertyDefaultValue()
        {
            var value = new CornerRadius(0);
            return value;
        }
        private static Thickness CreateBorderThicknessPropertyDefaultValue()
        {
            var value = new Thickness(1);
            return value;
        }
    }
}
