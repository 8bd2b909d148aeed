namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using System.Windows;
    using DataObject = Infragistics.Models.Data.DataObject;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using System.CodeDom.Compiler;


    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Tabs : TextItemsControl<TabItem, TabItemEventArgs>
    {
        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty TabStripPlacementProperty, BackgroundProperty, TabBackgroundProperty, BorderColorProperty, BorderThicknessProperty;
        private System.Windows.Controls.Dock _tabStripPlacement;
        private System.Windows.Media.Color _background;
        private System.Windows.Media.Color _tabBackground;
        private System.Windows.Media.Color _borderColor;
        private double _borderThickness;
        private static Func<DataType, object> _ =
           t => new Tabs();
        static Tabs()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "Tabs", DataTypeKind.Class, typeof(Tabs), typeof(TextItemsControl<TabItem, TabItemEventArgs>), (System.Type[])null, Tabs._, new System.Action<DataType, DataCollection<DataMember>>(LoadTypeMembers), (DataSerializer)null);

            TabStripPlacementProperty = DataProperty.Create(DataTypeInstance, "TabStripPlacement", Infragistics.Prototypes.Model.Views.Primitives.DockDataType.Instance, System.Windows.Controls.Dock.Top, 0);

            BackgroundProperty = DataProperty.Create<Tabs, System.Windows.Media.Color>(DataTypeInstance, "Background", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, (obj) => GetDefaultBackgroundFor(obj), 0);

            TabBackgroundProperty = DataProperty.Create(DataTypeInstance, "TabBackground", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, System.Windows.Media.Colors.White, 0);

            BorderColorProperty = DataProperty.Create(DataTypeInstance, "BorderColor", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, System.Windows.Media.Color.FromArgb(255, 185, 185, 185), 0);

            BorderThicknessProperty = DataProperty.Create(DataTypeInstance, "BorderThickness", typeof(double), 1d, 0);

            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata ControlDesignMetadata_4d61a33b = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            ControlDesignMetadata_4d61a33b.Width = 300;
            ControlDesignMetadata_4d61a33b.Height = 350;
            ControlDesignMetadata_4d61a33b.Index = 7;
            ControlDesignMetadata_4d61a33b.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Layout;
            ControlDesignMetadata_4d61a33b.ControlName = "Tabs";
            ControlDesignMetadata_4d61a33b.LoadDefault = new System.Action<DataObject>(LoadDefault);
            ControlDesignMetadata_4d61a33b.BlocksSelectionBehind = true;
            Infragistics.Models.Data.DataCollection<String> ControlDesignMetadata_4d61a33b_SearchTerms = ControlDesignMetadata_4d61a33b.SearchTerms;
            ControlDesignMetadata_4d61a33b_SearchTerms.Capacity = 2;
            ControlDesignMetadata_4d61a33b_SearchTerms.Add("Container");
            ControlDesignMetadata_4d61a33b_SearchTerms.Add("Layout");
            ControlDesignMetadata_4d61a33b.Fixed = true;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, ControlDesignMetadata_4d61a33b);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(TabStripPlacementProperty, 1);
            Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata PropertyDesignMetadata_ceed6e2a = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            PropertyDesignMetadata_ceed6e2a.Description = SR.TabStripPlacement;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(TabStripPlacementProperty, PropertyDesignMetadata_ceed6e2a);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(TabBackgroundProperty, 1);
            Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata PropertyDesignMetadata_e62b77fd = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            PropertyDesignMetadata_e62b77fd.Description = SR.TabBackground;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(TabBackgroundProperty, PropertyDesignMetadata_e62b77fd);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(BorderThicknessProperty, 1);
            Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata PropertyDesignMetadata_787b3b28 = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            PropertyDesignMetadata_787b3b28.Description = SR.BorderThickness;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(BorderThicknessProperty, PropertyDesignMetadata_787b3b28);
        }

        public Tabs()
        {
            Initialize();
        }

        protected virtual System.Windows.Media.Color GetDefaultBackground()
        {
            return System.Windows.Media.Colors.White;
        }

        protected override TabItemEventArgs CreateItemEventArgs(TabItem item)
        {
            return new TabItemEventArgs(item);
        }

        private static void LoadDefault(DataObject obj)
        {
            Infragistics.Prototypes.Model.Views.Controls.Tabs Tabs_7abb38cb = (Infragistics.Prototypes.Model.Views.Controls.Tabs)obj;
            {
                TabItem TabItem_ = new Infragistics.Prototypes.Model.Views.Controls.TabItem();
                TabItem_.Header = "Item 1";
                TabItem_.IsSelected = true;
                Tabs_7abb38cb.Items.Add(TabItem_);
            }
            {
                TabItem TabItem_ = new Infragistics.Prototypes.Model.Views.Controls.TabItem();
                TabItem_.Header = "Item 2";
                Tabs_7abb38cb.Items.Add(TabItem_);
            }
        }
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 5;
            collection.Add(TabStripPlacementProperty);
            collection.Add(BackgroundProperty);
            collection.Add(TabBackgroundProperty);
            collection.Add(BorderColorProperty);
            collection.Add(BorderThicknessProperty);
        }

        ///<summary>Gets the <see cref="Infragistics.Models.Data.DataType"/> that represents data for this class.</summary>
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(TabStripPlacementProperty, this._tabStripPlacement);
            writer.WriteObject(BackgroundProperty, this._background);
            writer.WriteObject(TabBackgroundProperty, this._tabBackground);
            writer.WriteObject(BorderColorProperty, this._borderColor);
            writer.WriteDouble(BorderThicknessProperty, this._borderThickness);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    {
                        if (prop == Tabs.BackgroundProperty)
                        {
                            return this.Background;
                        }
                    }
                    break;
                case 11:
                    {
                        if (prop == Tabs.BorderColorProperty)
                        {
                            return this.BorderColor;
                        }
                    }
                    break;
                case 13:
                    {
                        if (prop == Tabs.TabBackgroundProperty)
                        {
                            return this.TabBackground;
                        }
                    }
                    break;
                case 15:
                    {
                        if (prop == Tabs.BorderThicknessProperty)
                        {
                            return this.BorderThickness;
                        }
                    }
                    break;
                case 17:
                    {
                        if (prop == Tabs.TabStripPlacementProperty)
                        {
                            return this.TabStripPlacement;
                        }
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
                    {
                        if (prop == Tabs.BackgroundProperty)
                        {
                            this.Background = (System.Windows.Media.Color)value;
                            return;
                        }
                    }
                    break;
                case 11:
                    {
                        if (prop == Tabs.BorderColorProperty)
                        {
                            this.BorderColor = (System.Windows.Media.Color)value;
                            return;
                        }
                    }
                    break;
                case 13:
                    {
                        if (prop == Tabs.TabBackgroundProperty)
                        {
                            this.TabBackground = (System.Windows.Media.Color)value;
                            return;
                        }
                    }
                    break;
                case 15:
                    {
                        if (prop == Tabs.BorderThicknessProperty)
                        {
                            this.BorderThickness = (double)value;
                            return;
                        }
                    }
                    break;
                case 17:
                    {
                        if (prop == Tabs.TabStripPlacementProperty)
                        {
                            this.TabStripPlacement = (System.Windows.Controls.Dock)value;
                            return;
                        }
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        private static System.Windows.Media.Color GetDefaultBackgroundFor(Tabs obj)
        {
            return obj.GetDefaultBackground();
        }

        private void Initialize()
        {
            // data typed fields with explicit defaults...
            this.TabStripPlacement = System.Windows.Controls.Dock.Top;
            this.Background = this.GetDefaultBackground();
            this.TabBackground = System.Windows.Media.Colors.White;
            this.BorderColor = System.Windows.Media.Color.FromArgb(255, 185, 185, 185);
            this.BorderThickness = 1.0;
        }

        public System.Windows.Controls.Dock TabStripPlacement
        {
            get
            {
                return _tabStripPlacement;
            }
            set
            {
                if (this._tabStripPlacement != value)
                {
                    DataObjectImpl.SetValue(this, TabStripPlacementProperty, value, null, ref this._tabStripPlacement);
                }
            }
        }

        public System.Windows.Media.Color Background
        {
            get
            {
                return _background;
            }
            set
            {
                if (this._background != value)
                {
                    DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref this._background);
                }
            }
        }

        public System.Windows.Media.Color TabBackground
        {
            get
            {
                return _tabBackground;
            }
            set
            {
                if (this._tabBackground != value)
                {
                    DataObjectImpl.SetValue(this, TabBackgroundProperty, value, null, ref this._tabBackground);
                }
            }
        }

        public System.Windows.Media.Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                if (this._borderColor != value)
                {
                    DataObjectImpl.SetValue(this, BorderColorProperty, value, null, ref this._borderColor);
                }
            }
        }

        public double BorderThickness
        {
            get
            {
                return _borderThickness;
            }
            set
            {
                if (this._borderThickness != value)
                {
                    DataObjectImpl.SetValue(this, BorderThicknessProperty, value, null, ref this._borderThickness);
                }
            }
        }
    }
}
