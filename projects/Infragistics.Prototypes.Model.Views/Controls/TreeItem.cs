using System;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class TreeItem : HierarchicalItemBase<TreeItem>
    {
        #region Public
        #region Static
        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty TextProperty;
        public static readonly DataProperty IconProperty;
        public static readonly DataProperty ShowIconProperty;
        public static readonly DataProperty CustomContentProperty;
        public static readonly DataProperty IsExpandedProperty;
        public static readonly DataProperty ForegroundProperty;
        #endregion //Static
        #region Instance
        #region Read-Only
        public Tree Tree
        {
            get
            {
                for (TreeItem item = this; item != null; item = item.ParentControl as TreeItem)
                {
                    Tree tree = item.ParentControl as Tree;
                    if (tree != null)
                    {
                        return tree;
                    }
                }
                return null;
            }
        }
        #endregion //Read-Only
        #region Read-Write
        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                if (this._text != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Text");
                    DataObjectImpl.SetValue<string>(this, TextProperty, value, null, ref this._text);
                }
            }
        }
        public Icon Icon
        {
            get
            {
                return this._icon;
            }
            set
            {
                if (this._icon != value)
                {
                    DataObjectImpl.SetDataObjectValue<Icon>(this, IconProperty, value, null, ref this._icon);
                }
            }
        }
        public bool ShowIcon
        {
            get
            {
                return this._showIcon;
            }
            set
            {
                if (this._showIcon != value)
                {
                    DataObjectImpl.SetValue<bool>(this, ShowIconProperty, value, null, ref this._showIcon);
                }
            }
        }
        public Control CustomContent
        {
            get
            {
                return this._customContent;
            }
            set
            {
                if (this._customContent != value)
                {
                    DataObjectImpl.SetDataObjectValue<Control>(this, CustomContentProperty, value, null, ref this._customContent);
                }
            }
        }
        public bool IsExpanded
        {
            get
            {
                return this._isExpanded;
            }
            set
            {
                if (this._isExpanded != value)
                {
                    Action<bool, bool> act = this.OnIsExpandedPropertyChanged;
                    DataObjectImpl.SetValue<bool>(this, IsExpandedProperty, value, act, ref this._isExpanded);
                }
            }
        }
        public Color Foreground
        {
            get
            {
                return this._foreground;
            }
            set
            {
                if (this._foreground != value)
                {
                    DataObjectImpl.SetValue<Color>(this, ForegroundProperty, value, null, ref this._foreground);
                }
            }
        }
        #endregion //Read-Write
        #region Methods
        private void OnIsExpandedPropertyChanged(bool oldValue, bool newValue)
        {
            if (newValue)
            {
                Tree tree = this.Tree;
                if (tree != null)
                {
                    tree.NotifyItemExpanded(this);
                }
            }
            else
            {
                Tree tree = this.Tree;
                if (tree != null)
                {
                    tree.NotifyItemCollapsed(this);
                }
            }
        }
        #endregion //Methods
        #endregion //Instance
        #region Constructor
        static TreeItem()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "TreeItem", DataTypeKind.Class, typeof(TreeItem), typeof(HierarchicalItemBase<TreeItem>), null, t => new TreeItem(), LoadTypeMembers, null);
            TextProperty = DataProperty.Create(DataTypeInstance, "Text", typeof(string), string.Empty, DataPropertyFlags.None);
            IconProperty = DataProperty.Create(DataTypeInstance, "Icon", typeof(Icon), null, DataPropertyFlags.None);
            ShowIconProperty = DataProperty.Create(DataTypeInstance, "ShowIcon", typeof(bool), true, DataPropertyFlags.None);
            CustomContentProperty = DataProperty.Create(DataTypeInstance, "CustomContent", typeof(Control), null, DataPropertyFlags.None);
            IsExpandedProperty = DataProperty.Create(DataTypeInstance, "IsExpanded", typeof(bool), true, DataPropertyFlags.None);
            ForegroundProperty = DataProperty.Create(DataTypeInstance, "Foreground", Primitives.ColorDataType.Instance, Colors.Black, DataPropertyFlags.None);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 2);
            SerializationMetadata serializationMetadata = new SerializationMetadata();
            serializationMetadata.Content = HierarchicalItemBase<TreeItem>.ChildrenProperty;
            DataObjectImpl.AddMetadata(DataTypeInstance, serializationMetadata);
            DesignMetadata designMetadata = new DesignMetadata();
            designMetadata.DisplayInToolbox = false;
            designMetadata.IsMovable = false;
            designMetadata.ResizeDirection = ResizeDirections.None;
            designMetadata.ControlName = SR.TreeItemControlName;
            designMetadata.TextProperty = TextProperty;
            designMetadata.IsSubSelectable = true;
            designMetadata.IsCollapsable = false;
            designMetadata.IsSelectable = false;
            designMetadata.HideInPropertyEditorTitlePath = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, designMetadata);

            DataObjectImpl.SetMetadataCapacity(IconProperty, 1);
            DesignMetadata iconMetadata = new DesignMetadata();
            iconMetadata.InVisualTree = false;
            DataObjectImpl.AddMetadata(IconProperty, iconMetadata);

            DataObjectImpl.SetMetadataCapacity(IsExpandedProperty, 1);
            PropertyDesignMetadata isExpandedMetadata = new PropertyDesignMetadata();
            isExpandedMetadata.Description = SR.Expanded;
            DataObjectImpl.AddMetadata(IsExpandedProperty, isExpandedMetadata);
        }
        public TreeItem()
        {
            this.Initialize();
        }
        #endregion //Constructor
        #endregion //Public
        #region Internal
        #region Static
        #region Methods
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 6;
            collection.Add(TextProperty);
            collection.Add(IconProperty);
            collection.Add(ShowIconProperty);
            collection.Add(CustomContentProperty);
            collection.Add(IsExpandedProperty);
            collection.Add(ForegroundProperty);
        }
        #endregion //Methods
        #endregion //Static
        #region Instance
        #region Methods
        #region Overrides
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(TextProperty, this._text);
            writer.WriteDataObject(IconProperty, this._icon);
            writer.WriteBool(ShowIconProperty, this._showIcon);
            writer.WriteDataObject(CustomContentProperty, this._customContent);
            writer.WriteBool(IsExpandedProperty, this._isExpanded);
            writer.WriteObject(ForegroundProperty, this._foreground);
            base.WriteValues(writer);
        }
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            string propName = prop.Name;
            switch (propName.Length)
            {
                case 4:
                    if (prop == TextProperty)
                    {
                        return this.Text;
                    }
                    
                    if (prop == IconProperty)
                    {
                        return this.Icon;
                    }
                    
                    break;
                case 8:
                    if (prop == ShowIconProperty)
                    {
                        return this.ShowIcon;
                    }
                    
                    break;
                case 10:
                    if (prop == IsExpandedProperty)
                    {
                        return this.IsExpanded;
                    }
                    
                    if (prop == ForegroundProperty)
                    {
                        return this.Foreground;
                    }
                    
                    break;
                case 13:
                    if (prop == CustomContentProperty)
                    {
                        return this.CustomContent;
                    }
                    
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        protected override void SetValue(DataProperty prop, object value)
        {
            string propName = prop.Name;
            switch (propName.Length)
            {
                case 4:
                    if (prop == TextProperty)
                    {
                        this.Text = (string)value;
                        return;
                    }
                    
                    if (prop == IconProperty)
                    {
                        this.Icon = (Icon)value;
                        return;
                    }
                    
                    break;
                case 8:
                    if (prop == ShowIconProperty)
                    {
                        this.ShowIcon = (bool)value;
                        return;
                    }
                    
                    break;
                case 10:
                    if (prop == IsExpandedProperty)
                    {
                        this.IsExpanded = (bool)value;
                        return;
                    }
                    
                    if (prop == ForegroundProperty)
                    {
                        this.Foreground = (Color)value;
                        return;
                    }
                    
                    break;
                case 13:
                    if (prop == CustomContentProperty)
                    {
                        this.CustomContent = (Control)value;
                        return;
                    }
                    
                    break;
            }
            base.SetValue(prop, value);
        }
        #endregion //Overrides
        #region PrivateMethods
        private void Initialize()
        {
            this.Text = string.Empty;
            this.ShowIcon = true;
            this.IsExpanded = true;
            this.Foreground = Colors.Black;
        }
        #endregion //PrivateMethods
        #endregion //Methods
        #endregion //Instance
        #endregion //Internal
        #region Private
        #region Instance
        #region Fields
        private string _text;
        private Icon _icon;
        private bool _showIcon;
        private Control _customContent;
        private bool _isExpanded;
        private Color _foreground;
        #endregion //Fields
        #endregion //Instance
        #endregion //Private
    }
}
