using System;
using System.CodeDom.Compiler;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
namespace Infragistics.Prototypes.IOS.Model
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class TabBar : Infragistics.Prototypes.Model.Views.Controls.Tabs
    {
        public const string DefaultIcon = "Star";
        public const string SecondaryIcon = "Circled Down Arrow";
        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty IconFillProperty;
        public static readonly DataProperty SelectedIconFillProperty;
        public static readonly DataProperty SelectedForegroundProperty;
        public static readonly DataProperty GradientTypeProperty;
        public static readonly DataProperty StripBackgroundProperty;
        public static readonly DataProperty ItemsModeProperty;
        public static readonly DataProperty StripHeightProperty;
        private System.Windows.Media.Color _iconFill;
        private System.Windows.Media.Color _selectedIconFill;
        private System.Windows.Media.Color _selectedForeground;
        private GradientType _gradientType;
        private System.Windows.Media.Color _stripBackground;
        private TabBarItemsMode _itemsMode;
        private StripHeight _stripHeight;

        protected override System.Windows.Media.Color GetDefaultBackground()
        {
            return System.Windows.Media.Colors.Transparent;
        }

        protected override System.Windows.Media.Color GetDefaultForeground()
        {
            return System.Windows.Media.Color.FromArgb((byte)255, (byte)155, (byte)155, (byte)155);
        }

        protected override double GetDefaultFontSize()
        {
            return 10d;
        }

        protected override TabItemEventArgs CreateItemEventArgs(TabItem item)
        {
            return new TabItemEventArgs(item);
        }

        protected virtual System.Windows.Media.Color GetDefaultIconFill()
        {
            return System.Windows.Media.Color.FromArgb((byte)255, (byte)90, (byte)90, (byte)90);
        }

        protected virtual System.Windows.Media.Color GetDefaultSelectedIconFill()
        {
            return System.Windows.Media.Color.FromArgb((byte)255, (byte)41, (byte)138, (byte)226);
        }

        protected virtual System.Windows.Media.Color GetDefaultSelectedForeground()
        {
            return System.Windows.Media.Colors.White;
        }

        protected virtual System.Windows.Media.Color GetDefaultStripBackground()
        {
            return System.Windows.Media.Colors.Black;
        }

        private static void LoadDefault(DataObject obj)
        {
            TabBar t = (TabBar)obj;
            t.Items.Add(new TabBarItem()
            {
                Header = "Item 1",
                IsSelected = true,
                Icon = new Infragistics.Prototypes.Model.Views.Controls.Icon()
                {
                    CatalogId = TabBar.DefaultIcon
                }
            });
            t.Items.Add(new TabBarItem()
            {
                Header = "Item 2",
                Icon = new Infragistics.Prototypes.Model.Views.Controls.Icon()
                {
                    CatalogId = TabBar.SecondaryIcon
                }
            });
        }

        static TabBar()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "TabBar", DataTypeKind.Object, typeof(TabBar), typeof(Infragistics.Prototypes.Model.Views.Controls.Tabs), null, delegate(DataType t)
            {
                return new TabBar();
            }
            , FillTypeMembers);
            IconFillProperty = DataProperty.Create<TabBar, System.Windows.Media.Color>(TabBar.DataTypeInstance, "IconFill", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, delegate(TabBar obj)
            {
                return TabBar.GetDefaultIconFillFor(obj);
            }
            );
            SelectedIconFillProperty = DataProperty.Create<TabBar, System.Windows.Media.Color>(TabBar.DataTypeInstance, "SelectedIconFill", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, delegate(TabBar obj)
            {
                return TabBar.GetDefaultSelectedIconFillFor(obj);
            }
            );
            SelectedForegroundProperty = DataProperty.Create<TabBar, System.Windows.Media.Color>(TabBar.DataTypeInstance, "SelectedForeground", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, delegate(TabBar obj)
            {
                return TabBar.GetDefaultSelectedForegroundFor(obj);
            }
            );
            GradientTypeProperty = DataProperty.Create(TabBar.DataTypeInstance, "GradientType", Infragistics.Prototypes.IOS.Model.GradientTypeDataType.Instance, Infragistics.Prototypes.IOS.Model.GradientType.Smooth);
            StripBackgroundProperty = DataProperty.Create<TabBar, System.Windows.Media.Color>(TabBar.DataTypeInstance, "StripBackground", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, delegate(TabBar obj)
            {
                return TabBar.GetDefaultStripBackgroundFor(obj);
            }
            );
            ItemsModeProperty = DataProperty.Create(TabBar.DataTypeInstance, "ItemsMode", Infragistics.Prototypes.IOS.Model.TabBarItemsModeDataType.Instance, Infragistics.Prototypes.IOS.Model.TabBarItemsMode.Stretch);
            StripHeightProperty = DataProperty.Create(TabBar.DataTypeInstance, "StripHeight", Infragistics.Prototypes.IOS.Model.StripHeightDataType.Instance, Infragistics.Prototypes.IOS.Model.StripHeight.Small);
            DataObjectImpl.SetMetadataCapacity((DataMember)TabBar.DataTypeInstance, (int)1);
            Position floatingPanelRelativeDraggingOffset = new Position(0, -24);
            DataObjectImpl.AddMetadata((DataMember)TabBar.DataTypeInstance, (object)new Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata()
            {
                Width = 300d,
                Height = 350d,
                MinHeight = 70,
                MinWidth = 130,
                Index = 1,
                Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Layout,
                ControlName = "Tabs",
                LoadDefault = TabBar.LoadDefault,
                BlocksSelectionBehind = true,
                SearchTerms = { "Container", "Layout" },
                ToolboxDraggingPosition = Infragistics.Prototypes.Model.Design.ToolboxDraggingPositions.Relative,
                ToolboxDraggingOffset = floatingPanelRelativeDraggingOffset,
                CanDropInAnotherParentInElementsAndLayers = false,
                ImageResource = "IOSTabBarImage"
            });
            DataObjectImpl.SetMetadataCapacity((DataMember)TabBar.IconFillProperty, (int)1);
            DataObjectImpl.AddMetadata((DataMember)TabBar.IconFillProperty, (object)new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata() { Description = SR.IconFill });
            DataObjectImpl.SetMetadataCapacity((DataMember)TabBar.SelectedIconFillProperty, (int)1);
            DataObjectImpl.AddMetadata((DataMember)TabBar.SelectedIconFillProperty, (object)new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata() { Description = SR.SelectedIconFill });
            DataObjectImpl.SetMetadataCapacity((DataMember)TabBar.SelectedForegroundProperty, (int)1);
            DataObjectImpl.AddMetadata((DataMember)TabBar.SelectedForegroundProperty, (object)new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata() { Description = SR.SelectedForeground });
            DataObjectImpl.SetMetadataCapacity((DataMember)TabBar.GradientTypeProperty, (int)1);
            DataObjectImpl.AddMetadata((DataMember)TabBar.GradientTypeProperty, (object)new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata() { Description = SR.Gradient });
            DataObjectImpl.SetMetadataCapacity((DataMember)TabBar.StripBackgroundProperty, (int)1);
            DataObjectImpl.AddMetadata((DataMember)TabBar.StripBackgroundProperty, (object)new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata() { Description = SR.StripBackground });
            DataObjectImpl.SetMetadataCapacity((DataMember)TabBar.ItemsModeProperty, (int)1);
            DataObjectImpl.AddMetadata((DataMember)TabBar.ItemsModeProperty, (object)new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata() { Description = SR.ItemsMode });
            DataObjectImpl.SetMetadataCapacity((DataMember)TabBar.StripHeightProperty, (int)1);
            DataObjectImpl.AddMetadata((DataMember)TabBar.StripHeightProperty, (object)new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata() { Description = SR.StripHeight });
        }

        public TabBar()
        {
            this.Initialize();
        }

        private static void FillTypeMembers(DataType type, DataCollection<DataMember> members)
        {
            members.Capacity = 7;
            members.Add((DataMember)TabBar.IconFillProperty);
            members.Add((DataMember)TabBar.SelectedIconFillProperty);
            members.Add((DataMember)TabBar.SelectedForegroundProperty);
            members.Add((DataMember)TabBar.GradientTypeProperty);
            members.Add((DataMember)TabBar.StripBackgroundProperty);
            members.Add((DataMember)TabBar.ItemsModeProperty);
            members.Add((DataMember)TabBar.StripHeightProperty);
        }

        public override DataType GetDataType()
        {
            return TabBar.DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(TabBar.IconFillProperty, this._iconFill);
            writer.WriteObject(TabBar.SelectedIconFillProperty, this._selectedIconFill);
            writer.WriteObject(TabBar.SelectedForegroundProperty, this._selectedForeground);
            writer.WriteEnum(TabBar.GradientTypeProperty, (Enum)this._gradientType, GradientTypeDataType.Instance.Flags);
            writer.WriteObject(TabBar.StripBackgroundProperty, this._stripBackground);
            writer.WriteEnum(TabBar.ItemsModeProperty, (Enum)this._itemsMode, TabBarItemsModeDataType.Instance.Flags);
            writer.WriteEnum(TabBar.StripHeightProperty, (Enum)this._stripHeight, StripHeightDataType.Instance.Flags);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 8:
                    if (prop == TabBar.IconFillProperty)
                    {
                        return this.IconFill;
                    }
                    break;
                case 9:
                    if (prop == TabBar.ItemsModeProperty)
                    {
                        return this.ItemsMode;
                    }
                    break;
                case 11:
                    if (prop == TabBar.StripHeightProperty)
                    {
                        return this.StripHeight;
                    }
                    break;
                case 12:
                    if (prop == TabBar.GradientTypeProperty)
                    {
                        return this.GradientType;
                    }
                    break;
                case 15:
                    if (prop == TabBar.StripBackgroundProperty)
                    {
                        return this.StripBackground;
                    }
                    break;
                case 16:
                    if (prop == TabBar.SelectedIconFillProperty)
                    {
                        return this.SelectedIconFill;
                    }
                    break;
                case 18:
                    if (prop == TabBar.SelectedForegroundProperty)
                    {
                        return this.SelectedForeground;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 8:
                    if (prop == TabBar.IconFillProperty)
                    {
                        this.IconFill = (System.Windows.Media.Color)value;
                        return;
                    }
                    break;
                case 9:
                    if (prop == TabBar.ItemsModeProperty)
                    {
                        this.ItemsMode = (TabBarItemsMode)((object)value);
                        return;
                    }
                    break;
                case 11:
                    if (prop == TabBar.StripHeightProperty)
                    {
                        this.StripHeight = (StripHeight)((object)value);
                        return;
                    }
                    break;
                case 12:
                    if (prop == TabBar.GradientTypeProperty)
                    {
                        this.GradientType = (GradientType)((object)value);
                        return;
                    }
                    break;
                case 15:
                    if (prop == TabBar.StripBackgroundProperty)
                    {
                        this.StripBackground = (System.Windows.Media.Color)value;
                        return;
                    }
                    break;
                case 16:
                    if (prop == TabBar.SelectedIconFillProperty)
                    {
                        this.SelectedIconFill = (System.Windows.Media.Color)value;
                        return;
                    }
                    break;
                case 18:
                    if (prop == TabBar.SelectedForegroundProperty)
                    {
                        this.SelectedForeground = (System.Windows.Media.Color)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        private static System.Windows.Media.Color GetDefaultIconFillFor(TabBar obj)
        {
            return obj.GetDefaultIconFill();
        }

        public System.Windows.Media.Color IconFill
        {
            get
            {
                return this._iconFill;
            }
            set
            {
                if (this._iconFill != value)
                {
                    this.OnPropertyChanged(TabBar.IconFillProperty, value, delegate(System.Windows.Media.Color oldValue, System.Windows.Media.Color newValue)
                    {
                        this._iconFill = newValue;
                    }
                    );
                }
            }
        }

        private static System.Windows.Media.Color GetDefaultSelectedIconFillFor(TabBar obj)
        {
            return obj.GetDefaultSelectedIconFill();
        }

        public System.Windows.Media.Color SelectedIconFill
        {
            get
            {
                return this._selectedIconFill;
            }
            set
            {
                if (this._selectedIconFill != value)
                {
                    this.OnPropertyChanged(TabBar.SelectedIconFillProperty, value, delegate(System.Windows.Media.Color oldValue, System.Windows.Media.Color newValue)
                    {
                        this._selectedIconFill = newValue;
                    }
                    );
                }
            }
        }

        private static System.Windows.Media.Color GetDefaultSelectedForegroundFor(TabBar obj)
        {
            return obj.GetDefaultSelectedForeground();
        }

        public System.Windows.Media.Color SelectedForeground
        {
            get
            {
                return this._selectedForeground;
            }
            set
            {
                if (this._selectedForeground != value)
                {
                    this.OnPropertyChanged(TabBar.SelectedForegroundProperty, value, delegate(System.Windows.Media.Color oldValue, System.Windows.Media.Color newValue)
                    {
                        this._selectedForeground = newValue;
                    }
                    );
                }
            }
        }

        public GradientType GradientType
        {
            get
            {
                return this._gradientType;
            }
            set
            {
                if (this._gradientType != value)
                {
                    this.OnPropertyChanged(TabBar.GradientTypeProperty, value, delegate(GradientType oldValue, GradientType newValue)
                    {
                        this._gradientType = newValue;
                    }
                    );
                }
            }
        }

        private static System.Windows.Media.Color GetDefaultStripBackgroundFor(TabBar obj)
        {
            return obj.GetDefaultStripBackground();
        }

        public System.Windows.Media.Color StripBackground
        {
            get
            {
                return this._stripBackground;
            }
            set
            {
                if (this._stripBackground != value)
                {
                    this.OnPropertyChanged(TabBar.StripBackgroundProperty, value, delegate(System.Windows.Media.Color oldValue, System.Windows.Media.Color newValue)
                    {
                        this._stripBackground = newValue;
                    }
                    );
                }
            }
        }

        public TabBarItemsMode ItemsMode
        {
            get
            {
                return this._itemsMode;
            }
            set
            {
                if (this._itemsMode != value)
                {
                    this.OnPropertyChanged(TabBar.ItemsModeProperty, value, delegate(TabBarItemsMode oldValue, TabBarItemsMode newValue)
                    {
                        this._itemsMode = newValue;
                    }
                    );
                }
            }
        }

        public StripHeight StripHeight
        {
            get
            {
                return this._stripHeight;
            }
            set
            {
                if (this._stripHeight != value)
                {
                    this.OnPropertyChanged(TabBar.StripHeightProperty, value, delegate(StripHeight oldValue, StripHeight newValue)
                    {
                        this._stripHeight = newValue;
                    }
                    );
                }
            }
        }

        private void Initialize()
        {
            this.IconFill = this.GetDefaultIconFill();
            this.SelectedIconFill = this.GetDefaultSelectedIconFill();
            this.SelectedForeground = this.GetDefaultSelectedForeground();
            this.GradientType = Infragistics.Prototypes.IOS.Model.GradientType.Smooth;
            this.StripBackground = this.GetDefaultStripBackground();
            this.ItemsMode = Infragistics.Prototypes.IOS.Model.TabBarItemsMode.Stretch;
            this.StripHeight = Infragistics.Prototypes.IOS.Model.StripHeight.Small;
        }
    }

}
