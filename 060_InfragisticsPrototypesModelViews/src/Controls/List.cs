using Infragistics.Models.Data;
using Infragistics.ObjectModel;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Design.Smart;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

// DO NOT EDIT THIS CODE!
// It was generated automatically. Any edits will be lost when the code is regenerated.

namespace Infragistics.Prototypes.Model.Views.Controls
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class List : ItemsControl<ListItem, ListItemEventArgs>, ITemplatedItemsControl, IContainerCustomBounds
    {
        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty DirectionProperty;
        public static readonly DataProperty BorderColorProperty;
        public static readonly DataProperty BackgroundProperty;
        public static readonly DataProperty ThicknessProperty;
        public static readonly DataProperty CornerRadiusProperty;
        public static readonly DataProperty TemplateProperty;
        public static readonly DataEvent ItemDoubleClickEvent;
        public static readonly DataAction DoItemDoubleClickAction;
        private ListDirection _direction;
        private Color _borderColor;
        private Color _background;
        private Thickness _thickness;
        private CornerRadius _cornerRadius;
        private Template _template;
        Bounds IContainerCustomBounds.GetContentBounds()
        {
            Bounds bounds = Infragistics.Prototypes.Model.Design.BoundsHelper.GetBounds(this);
            return bounds.ResizeBy((int)Thickness.Left, (int)Thickness.Top, (int)(-Thickness.Right), (int)(-Thickness.Bottom));
        }
        SharedPart ITemplatedItemsControl.GetSharedPart(IContentItem item)
        {
            var listItem = item as ListItem;
            return listItem?.Content as SharedPart;
        }
        public IContentItem CreateTemplatedItem(string id = null)
        {
            return new ListItem
            {
                Content = new SharedPart
                {
                    Id = id ?? ViewElement.NewId()
                }
            };
        }
        
        public override void LabelModels(string id)
        {
            Template.Id = id + "_template";
            Template.Content.Id = id + "_item_content";
            ((ListItemContent)Template.Content).Content.Id = id + "_item_container";
        }
        static List()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.Model.Views.Controls",
                "List",
                DataTypeKind.Object,
                typeof(List),
                typeof(ItemsControl<ListItem, ListItemEventArgs>),
                null,
                delegate (DataType t){ return new List(); },
                LoadTypeMembers,
                null
            );
            DirectionProperty = DataProperty.Create(DataTypeInstance, "Direction", ListDirectionDataType.Instance, ListDirection.Vertical, DataPropertyFlags.None);
            BorderColorProperty = DataProperty.Create(DataTypeInstance, "BorderColor", ColorDataType.Instance, Color.FromArgb(255, 102, 102, 102), DataPropertyFlags.None);
            BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", ColorDataType.Instance, Colors.White, DataPropertyFlags.None);
            ThicknessProperty = DataProperty.Create(DataTypeInstance, "Thickness", ThicknessDataType.Instance, CreateThicknessPropertyDefaultValue(), DataPropertyFlags.None);
            CornerRadiusProperty = DataProperty.Create(DataTypeInstance, "CornerRadius", CornerRadiusDataType.Instance, CreateCornerRadiusPropertyDefaultValue(), DataPropertyFlags.None);
            TemplateProperty = DataProperty.Create(DataTypeInstance, "Template", typeof(Template), CreateDefaultTemplate(), DataPropertyFlags.None);
            ItemDoubleClickEvent = DataEvent.Create<ListItemEventArgs>(DataTypeInstance, "ItemDoubleClick");
            DoItemDoubleClickAction = new DataAction(
                DataTypeInstance, // declaring type
                "DoItemDoubleClick", // name
                new [] { typeof(ListItem) }, // parameter types
                delegate (DataObject t, object[] args) { ((List)t).PerformDoItemDoubleClick((ListItem)args[0]); }, // invoker
                ItemDoubleClickEvent
                );
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 2);
            var controlDesignMetadata = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            controlDesignMetadata.Width = 240;
            controlDesignMetadata.Height = 300;
            controlDesignMetadata.Index = 10;
            controlDesignMetadata.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.ListsPickers;
            controlDesignMetadata.ControlName = SR.ListControlName;
            var controlDesignMetadataSearchTerms = controlDesignMetadata.SearchTerms;
            controlDesignMetadataSearchTerms.Capacity = 3;
            controlDesignMetadataSearchTerms.Add("Templated List");
            controlDesignMetadataSearchTerms.Add("List View");
            controlDesignMetadataSearchTerms.Add("Stack");
            controlDesignMetadata.HasHorizontalAutoSize = true;
            controlDesignMetadata.HasVerticalAutoSize = true;
            controlDesignMetadata.BlocksSelectionBehind = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, controlDesignMetadata);
            var itemsControlDesignMetadata = new Infragistics.Prototypes.Model.Views.Design.ItemsControlDesignMetadata();
            itemsControlDesignMetadata.Direction = Infragistics.Prototypes.Model.Views.Design.ItemDirection.Vertical;
            DataObjectImpl.AddMetadata(DataTypeInstance, itemsControlDesignMetadata);
            DataObjectImpl.SetMetadataCapacity(ThicknessProperty, 1);
            var thicknessPropertyDesignMetadata = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            thicknessPropertyDesignMetadata.Description = SR.BorderThickness;
            DataObjectImpl.AddMetadata(ThicknessProperty, thicknessPropertyDesignMetadata);
            DataObjectImpl.SetMetadataCapacity(CornerRadiusProperty, 1);
            var cornerRadiusPropertyDesignMetadata = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            cornerRadiusPropertyDesignMetadata.Description = SR.CornerRounding;
            DataObjectImpl.AddMetadata(CornerRadiusProperty, cornerRadiusPropertyDesignMetadata);
        }
        // Private methods.
        private static Template CreateDefaultTemplate()
        {
            var template = new Template();
            var content = new ListItemContent();
            content.Thickness = new Thickness(0);
            Panel.SetLayout(content, Layout.Stretch);
            Panel.SetBounds(content, Bounds.Create(0, 0, 0, 0, 0, int.MaxValue, 0, int.MaxValue, true, true));
            Panel.SetBounds(content.Content, Bounds.Create(0, 0, 0, 0, 0, int.MaxValue, 0, int.MaxValue, true, true));
            template.Content = content;

            return template;
        }
        public List() : base()
        {
            
            Initialize();
        }
        public void DoItemDoubleClick(ListItem item)
        {
            DataObjectImpl.Invoke(this, DoItemDoubleClickAction, PerformDoItemDoubleClick, item);
        }
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 8;
            collection.Add(DirectionProperty);
            collection.Add(BorderColorProperty);
            collection.Add(BackgroundProperty);
            collection.Add(ThicknessProperty);
            collection.Add(CornerRadiusProperty);
            collection.Add(TemplateProperty);
            collection.Add(DoItemDoubleClickAction);
            collection.Add(ItemDoubleClickEvent);
        }
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        // Overrides.
        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteEnum(DirectionProperty, _direction, ListDirectionDataType.Instance.Flags);
            writer.WriteObject(BorderColorProperty, _borderColor);
            writer.WriteObject(BackgroundProperty, _background);
            writer.WriteObject(ThicknessProperty, _thickness);
            writer.WriteObject(CornerRadiusProperty, _cornerRadius);
            writer.WriteDataObject(TemplateProperty, _template);
            base.WriteValues(writer);
        }
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 8: if (prop == TemplateProperty)
                    {
                        return Template;
                    }
                    break;
                case 9: if (prop == DirectionProperty)
                    {
                        return Direction;
                    }
                    else if (prop == ThicknessProperty)
                    {
                        return Thickness;
                    }
                    break;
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
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        protected override void SetValue(DataProperty prop, Object value)
        {
        switch (prop.Name.Length)
        {
            case 8: if (prop == TemplateProperty)
                {
                    Template = (Template)value;
                    return;
                }
                break;
            case 9: if (prop == DirectionProperty)
                {
                    Direction = (ListDirection)value;
                    return;
                }
                else if (prop == ThicknessProperty)
                {
                    Thickness = (Thickness)value;
                    return;
                }
                break;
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
        }
        base.SetValue(prop, value);
        }
        // Backing field accessors. 
        public ListDirection Direction
        {
            get
            {
                return _direction;
            }
            set
            {
                if (_direction != value)
                {
                    DataObjectImpl.SetValue(this, DirectionProperty, value, ref _direction);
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
        public Thickness Thickness
        {
            get
            {
                return _thickness;
            }
            set
            {
                if (_thickness != value)
                {
                    DataObjectImpl.SetValue(this, ThicknessProperty, value, ref _thickness);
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
        public Template Template
        {
            get
            {
                return _template;
            }
            set
            {
                if (_template != value)
                {
                    DataObjectImpl.SetDataObjectValue<Template>(this, TemplateProperty, value, OnTemplatePropertyChanged, ref _template);
                }
            }
        }
        private void OnTemplatePropertyChanged(Template oldTemplate, Template newTemplate)
        {
            if (oldTemplate != null)
            {
                if (oldTemplate.TemplateOwner != this)
                {
                    throw DataContract.RaiseArgumentException("oldTemplate", "Old Template assigned to a different template owner.");
                }
                oldTemplate.TemplateOwner = null;
            }
            if (newTemplate != null)
            {
                if (newTemplate.TemplateOwner != null)
                {
                    throw DataContract.RaiseArgumentException("newTemplate", "New Template assigned to a different template owner.");
                }
                newTemplate.TemplateOwner = this;
            }
        }
        // Event accessors. 
        new public event EventHandler<ListItemEventArgs> ItemDoubleClick
        {
            add
            {
                DataObjectImpl.Subscribe(this, ItemDoubleClickEvent, value);
            }
            remove
            {
                DataObjectImpl.Unsubscribe(this, value);
            }
        }
        // Event dispatchers. 
        private void PerformDoItemDoubleClick(ListItem item)
        {
            Raise(ItemDoubleClickEvent, new ListItemEventArgs(item));
        }
        private void Initialize()
        {
            var thickness = new Thickness(1);
            var cornerRadius = new CornerRadius(0);
            // initialize the instance
            BorderColor = Color.FromArgb(255, 102, 102, 102);
            Background = Colors.White;
            Thickness = thickness;
            CornerRadius = cornerRadius;
            this.Template = CreateDefaultTemplate();
        }
        private static Thickness CreateThicknessPropertyDefaultValue()
        {
            var value = new Thickness(1);
            return value;
        }
        private static CornerRadius CreateCornerRadiusPropertyDefaultValue()
        {
            var value = new CornerRadius(0);
            return value;
        }
        protected override ListItemEventArgs CreateItemEventArgs(ListItem item)
        {
            return new ListItemEventArgs((ListItem)item);
        }
    }
}
