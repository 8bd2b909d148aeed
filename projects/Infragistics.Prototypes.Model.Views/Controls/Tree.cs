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
    public class Tree : TextItemsControl<TreeItem, TreeItemEventArgs>
    {
        #region Public
        #region Static
        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty ItemsIconProperty;
        public static readonly DataProperty BackgroundProperty;
        public static readonly DataProperty BorderColorProperty;
        public static readonly DataProperty CornerRadiusProperty;
        public static readonly DataProperty BorderThicknessProperty;
        public static readonly DataEvent ItemDoubleClickEvent;
        public static readonly DataEvent ItemExpandedEvent;
        public static readonly DataEvent ItemCollapsedEvent;
        public static readonly DataAction DoubleClickItemAction;
        public static readonly DataAction CollapseItemAction;
        public static readonly DataAction ExpandItemAction;
        #endregion
        #region Public Instance
        // CCTOR
        static Tree()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "Tree", DataTypeKind.Class, typeof(Tree), typeof(TextItemsControl<TreeItem, TreeItemEventArgs>), null, t => new Tree(), LoadTypeMembers, null);
            ItemsIconProperty = DataProperty.Create(DataTypeInstance, "ItemsIcon", typeof(Icon), null, DataPropertyFlags.None);
            BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", Primitives.ColorDataType.Instance, Colors.White, DataPropertyFlags.None);
            BorderColorProperty = DataProperty.Create(DataTypeInstance, "BorderColor", Primitives.ColorDataType.Instance, Color.FromArgb(255, 185, 185, 185), DataPropertyFlags.None);
            CornerRadiusProperty = DataProperty.Create(DataTypeInstance, "CornerRadius", Primitives.CornerRadiusDataType.Instance, CreateCornerRadiusPropertyDefaultValue(), DataPropertyFlags.None);
            BorderThicknessProperty = DataProperty.Create(DataTypeInstance, "BorderThickness", Primitives.ThicknessDataType.Instance, CreateBorderThicknessPropertyDefaultValue(), DataPropertyFlags.None);
            ItemDoubleClickEvent = DataEvent.Create<TreeItemEventArgs>(DataTypeInstance, "ItemDoubleClick");
            ItemExpandedEvent = DataEvent.Create<TreeItemEventArgs>(DataTypeInstance, "ItemExpanded");
            ItemCollapsedEvent = DataEvent.Create<TreeItemEventArgs>(DataTypeInstance, "ItemCollapsed");
            DoubleClickItemAction = new DataAction(DataTypeInstance, "DoubleClickItem", new Type[] { typeof(TreeItem) }, (t, args) => ((Tree)t).PerformDoubleClickItem((TreeItem)args[0]), ItemDoubleClickEvent);
            CollapseItemAction = new DataAction(DataTypeInstance, "CollapseItem", new Type[] { typeof(TreeItem) }, (t, args) => ((Tree)t).PerformCollapseItem((TreeItem)args[0]));
            ExpandItemAction = new DataAction(DataTypeInstance, "ExpandItem", new Type[] { typeof(TreeItem) }, (t, args) => ((Tree)t).PerformExpandItem((TreeItem)args[0]));

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata controlMetadata = new ControlDesignMetadata();
            controlMetadata.Width = 150d;
            controlMetadata.Height = 200d;
            controlMetadata.Index = 8;
            controlMetadata.Category = ControlCategory.Layout;
            DataCollection<string> searchTerms = controlMetadata.SearchTerms;
            searchTerms.Capacity = 4;
            searchTerms.Add("Hierarchy");
            searchTerms.Add("Finder");
            searchTerms.Add("Explorer");
            searchTerms.Add("Navigation");
            controlMetadata.LoadDefault = LoadDefault;
            DataObjectImpl.AddMetadata(DataTypeInstance, controlMetadata);

            DataObjectImpl.SetMetadataCapacity(ItemsIconProperty, 1);
            DesignMetadata itemsIconMetadata = new DesignMetadata();
            itemsIconMetadata.InVisualTree = false;
            DataObjectImpl.AddMetadata(ItemsIconProperty, itemsIconMetadata);

            DataObjectImpl.SetMetadataCapacity(CornerRadiusProperty, 1);
            PropertyDesignMetadata cornerRadiusMetadata = new PropertyDesignMetadata();
            cornerRadiusMetadata.Description = SR.CornerRounding;
            DataObjectImpl.AddMetadata(CornerRadiusProperty, cornerRadiusMetadata);

            DataObjectImpl.SetMetadataCapacity(BorderThicknessProperty, 1);
            PropertyDesignMetadata borderThicknessMetadata = new PropertyDesignMetadata();
            borderThicknessMetadata.Description = SR.BorderThickness;
            DataObjectImpl.AddMetadata(BorderThicknessProperty, borderThicknessMetadata);
        }
        // CTOR
        public Tree()
        {
            this.Initialize();
        }
        #region Method
        internal void NotifyItemExpanded(TreeItem item)
        {
            this.Raise<TreeItemEventArgs>(ItemExpandedEvent, new TreeItemEventArgs(item));
        }
        internal void NotifyItemCollapsed(TreeItem item)
        {
            this.Raise<TreeItemEventArgs>(ItemCollapsedEvent, new TreeItemEventArgs(item));
        }
        /// <summary>
        /// Double click the specified item.
        /// </summary>
        public void DoubleClickItem(TreeItem item)
        {
            Action<TreeItem> d = new Action<TreeItem>(this.PerformDoubleClickItem);
            DataObjectImpl.Invoke<TreeItem>(this, DoubleClickItemAction, d, item);
        }
        /// <summary>
        /// Collapse the specified item.
        /// </summary>
        public void CollapseItem(TreeItem item)
        {
            Action<TreeItem> d = new Action<TreeItem>(this.PerformCollapseItem);
            DataObjectImpl.Invoke<TreeItem>(this, CollapseItemAction, d, item);
        }
        /// <summary>
        /// Expands the specified item.
        /// </summary>
        public void ExpandItem(TreeItem item)
        {
            Action<TreeItem> d = new Action<TreeItem>(this.PerformExpandItem);
            DataObjectImpl.Invoke<TreeItem>(this, ExpandItemAction, d, item);
        }
        #endregion //Method
        #region Properties
        public Icon ItemsIcon
        {
            get
            {
                return this._itemsIcon;
            }
            set
            {
                if (this._itemsIcon != value)
                {
                    DataObjectImpl.SetDataObjectValue<Icon>(this, ItemsIconProperty, value, null, ref this._itemsIcon);
                }
            }
        }
        public Color Background
        {
            get
            {
                return this._background;
            }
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
            get
            {
                return this._borderColor;
            }
            set
            {
                if (this._borderColor != value)
                {
                    DataObjectImpl.SetValue<Color>(this, BorderColorProperty, value, null, ref this._borderColor);
                }
            }
        }
        public CornerRadius CornerRadius
        {
            get
            {
                return this._cornerRadius;
            }
            set
            {
                if (this._cornerRadius != value)
                {
                    DataObjectImpl.SetValue<CornerRadius>(this, CornerRadiusProperty, value, null, ref this._cornerRadius);
                }
            }
        }
        public Thickness BorderThickness
        {
            get
            {
                return this._borderThickness;
            }
            set
            {
                if (this._borderThickness != value)
                {
                    DataObjectImpl.SetValue<Thickness>(this, BorderThicknessProperty, value, null, ref this._borderThickness);
                }
            }
        }
        #endregion //Properties
        #region Events
        public event EventHandler<TreeItemEventArgs> ItemDoubleClick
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
        public event EventHandler<TreeItemEventArgs> ItemExpanded
        {
            add
            {
                DataObjectImpl.Subscribe(this, ItemExpandedEvent, value);
            }
            remove
            {
                DataObjectImpl.Unsubscribe(this, value);
            }
        }
        public event EventHandler<TreeItemEventArgs> ItemCollapsed
        {
            add
            {
                DataObjectImpl.Subscribe(this, ItemCollapsedEvent, value);
            }
            remove
            {
                DataObjectImpl.Unsubscribe(this, value);
            }
        }
        #endregion //Events
        #endregion //Public Instance
        #endregion //Public
        #region Internal
        #region Protected Instance
        #region Overrides
        #region Methods
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDataObject(ItemsIconProperty, this._itemsIcon);
            writer.WriteObject(BackgroundProperty, this._background);
            writer.WriteObject(BorderColorProperty, this._borderColor);
            writer.WriteObject(CornerRadiusProperty, this._cornerRadius);
            writer.WriteObject(BorderThicknessProperty, this._borderThickness);
            base.WriteValues(writer);
        }
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            string propName = prop.Name;
            switch (propName.Length)
            {
                case 9:
                    if (prop == ItemsIconProperty)
                    {
                        return this.ItemsIcon;
                    }
                    break;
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
                    break;
                case 12:
                    if (prop == CornerRadiusProperty)
                    {
                        return this.CornerRadius;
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
            string propName = prop.Name;
            switch (propName.Length)
            {
                case 9:
                    if (prop == ItemsIconProperty)
                    {
                        this.ItemsIcon = (Icon)value;
                        return;
                    }
                    break;
                case 10:
                    if (prop == BackgroundProperty)
                    {
                        this.Background = (Color)value;
                        return;
                    }
                    break;
                case 11:
                    if (prop == BorderColorProperty)
                    {
                        this.BorderColor = (Color)value;
                        return;
                    }
                    break;
                case 12:
                    if (prop == CornerRadiusProperty)
                    {
                        this.CornerRadius = (CornerRadius)value;
                        return;
                    }
                    break;
                case 15:
                    if (prop == BorderThicknessProperty)
                    {
                        this.BorderThickness = (Thickness)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }
        protected override TreeItemEventArgs CreateItemEventArgs(TreeItem item)
        {
            return new TreeItemEventArgs(item);
        }
        protected override void OnItemAdded(TreeItem item)
        {
            this.SubscribeItemCollectionChanged(item.Children);
            base.OnItemAdded(item);
        }
        protected override void OnItemRemoved(TreeItem item)
        {
            this.UnsubscribeItemCollectionChanged(item.Children);
            base.OnItemRemoved(item);
        }
        protected override void OnSelectingItem(TreeItem item)
        {
            base.OnSelectingItem(item);
            // AutoExpanding
            TreeItem parent = item.ParentControl as TreeItem;
            if (parent != null)
            {
                this.ExpandItem(parent);
            }
        }
        #endregion //Methods
        #endregion //Overrides
        #endregion //Protected Instance
        #endregion //Internal
        #region Private
        #region Static
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 11;
            collection.Add(ItemsIconProperty);
            collection.Add(BackgroundProperty);
            collection.Add(BorderColorProperty);
            collection.Add(CornerRadiusProperty);
            collection.Add(BorderThicknessProperty);
            collection.Add(DoubleClickItemAction);
            collection.Add(CollapseItemAction);
            collection.Add(ExpandItemAction);
            collection.Add(ItemDoubleClickEvent);
            collection.Add(ItemExpandedEvent);
            collection.Add(ItemCollapsedEvent);
        }
        #region Delegates
        private static void LoadDefault(DataObject obj)
        {
            Tree tree = (Tree)obj;
            var item1 = new TreeItem() { Text = "Item 1" };
            var item2 = new TreeItem() { Text = "Item 2" };
            var item3 = new TreeItem() { Text = "Item 3" };
            item2.Children.Add(item3);
            tree.Items.Add(item1);
            tree.Items.Add(item2);
        }
        #endregion //Delegates
        #endregion //Static
        #region Private Instance
        #region Methods
        #region Performers
        private void PerformDoubleClickItem(TreeItem item)
        {
            this.Raise<TreeItemEventArgs>(ItemDoubleClickEvent, new TreeItemEventArgs(item));
        }
        private void PerformExpandItem(TreeItem item)
        {
            TreeItem parent = item.ParentControl as TreeItem;
            if (parent != null)
            {
                this.ExpandItem(parent);
            }
            item.IsExpanded = true;
        }
        private void PerformCollapseItem(TreeItem item)
        {
            item.IsExpanded = false;
        }
        #endregion //Performers
        private void Initialize()
        {
            var cornerRadius = new CornerRadius()
            {
                BottomLeft = 0,
                BottomRight = 0,
                TopLeft = 0,
                TopRight = 0
            };
            var borderThickness = new Thickness()
            {
                Bottom = 1,
                Left = 1,
                Right = 1,
                Top = 1
            };
            this.Background = Colors.White;
            this.BorderColor = Color.FromArgb(255, 185, 185, 185);
            this.CornerRadius = cornerRadius;
            this.BorderThickness = borderThickness;
        }
        #region Get Defaults
        private static CornerRadius CreateCornerRadiusPropertyDefaultValue()
        {
            var cornerRadius = new CornerRadius
            {
                BottomLeft = 0,
                BottomRight = 0,
                TopLeft = 0,
                TopRight = 0
            };
            return cornerRadius;
        }
        private static Thickness CreateBorderThicknessPropertyDefaultValue()
        {
            var thickness = new Thickness
            {
                Bottom = 1,
                Left = 1,
                Right = 1,
                Top = 1
            };
            return thickness;
        }
        #endregion //Get Defaults
        #endregion //Methods
        #endregion //Private Instance
        #region Private Members
        #region Fields
        private Icon _itemsIcon;
        private Color _background;
        private Color _borderColor;
        private CornerRadius _cornerRadius;
        private Thickness _borderThickness;
        #endregion //Fields
        #endregion //Private Members
        #endregion //Private
    }
}
