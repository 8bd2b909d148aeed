namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Utilities;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Models.Data.Dynamic;
    
    /// <summary>
    /// Control allowing for tabbed, multi-content layout.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Tabs : TextItemsControl<TabItem, TabItemEventArgs>
    {
        /// <summary>
        /// The description of the <see cref="Tabs"/> type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "Tabs", DataTypeKind.Normal, typeof(Tabs), typeof(TextItemsControl<TabItem, TabItemEventArgs>), null, t => new Tabs(), LoadTypeMembers);
        
        /// <summary>
        /// The description of the TabStripPlacement property.
        /// </summary>
        public static readonly DataProperty TabStripPlacementProperty = DataProperty.Create(DataTypeInstance, "TabStripPlacement", DockDataType.Instance, Dock.Top);
        
        /// <summary>
        /// The description of the Background property.
        /// </summary>
        public static readonly DataProperty BackgroundProperty = DataProperty.Create<Tabs, Color>(DataTypeInstance, "Background", ColorDataType.Instance, obj => GetDefaultBackgroundFor(obj));
        
        /// <summary>
        /// The description of the TabBackground property.
        /// </summary>
        public static readonly DataProperty TabBackgroundProperty = DataProperty.Create(DataTypeInstance, "TabBackground", ColorDataType.Instance, Colors.White);
        
        /// <summary>
        /// The description of the BorderColor property.
        /// </summary>
        public static readonly DataProperty BorderColorProperty = DataProperty.Create(DataTypeInstance, "BorderColor", ColorDataType.Instance, Color.FromArgb(255, 185, 185, 185));
        
        /// <summary>
        /// The description of the BorderThickness property.
        /// </summary>
        public static readonly DataProperty BorderThicknessProperty = DataProperty.Create(DataTypeInstance, "BorderThickness", typeof(double), 1D);
        
        static Tabs()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var md = new ContainerDesignMetadata();
            md.Width = 300;
            md.Height = 350;
            md.Index = 7;
            md.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Layout;
            md.ControlName = "Tabs";
            md.LoadDefault = LoadDefault;

            md.BlocksSelectionBehind = true;

            md.SearchTerms.Capacity = 2;
            md.SearchTerms.Add("Container");
            md.SearchTerms.Add("Layout");

            DataObjectImpl.AddMetadata(DataTypeInstance, md);

            DataObjectImpl.SetMetadataCapacity(TabStripPlacementProperty, 1);
            var md2 = new PropertyDesignMetadata();
            md2.Description = SR.TabStripPlacement;
            DataObjectImpl.AddMetadata(TabStripPlacementProperty, md2);

            DataObjectImpl.SetMetadataCapacity(TabBackgroundProperty, 1);
            var md3 = new PropertyDesignMetadata();
            md3.Description = SR.TabBackground;
            DataObjectImpl.AddMetadata(TabBackgroundProperty, md3);
            
            DataObjectImpl.SetMetadataCapacity(BorderThicknessProperty, 1);
            var md4 = new PropertyDesignMetadata();
            md4.Description = SR.BorderThickness;
            DataObjectImpl.AddMetadata(BorderThicknessProperty, md4);
        }
        
        private static void LoadDefault(DataObject obj)
        {
            Tabs actual = (Tabs)obj;
            TabItem item1 = new TabItem() { Header = "Item 1", IsSelected = true };
            TabItem item2 = new TabItem() { Header = "Item 2" };
            actual.Items.Add(item1);
            actual.Items.Add(item2);
        }
        
        protected virtual Color GetDefaultBackground()
        {
            return Colors.White;
        }
        
        protected override TabItemEventArgs CreateItemEventArgs(TabItem item)
        {
            return new TabItemEventArgs(item);
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Tabs"/> class.
        /// </summary>
        public Tabs()
        {
            this.Initialize();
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
        
        /// <summary>
        /// Gets the described type of the object.
        /// </summary>
        /// <returns>The described type of the object.</returns>
        public override DataType GetDataType()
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
                        if ((object)prop == (object)BackgroundProperty)
                        {
                            return this.Background;
                        }

                        break;
                    }
                case 11:
                    {
                        if ((object)prop == (object)BorderColorProperty)
                        {
                            return this.BorderColor;
                        }

                        break;
                    }
                case 13:
                    {
                        if ((object)prop == (object)TabBackgroundProperty)
                        {
                            return this.TabBackground;
                        }

                        break;
                    }
                case 15:
                    {
                        if ((object)prop == (object)BorderThicknessProperty)
                        {
                            return this.BorderThickness;
                        }

                        break;
                    }
                case 17:
                    {
                        if ((object)prop == (object)TabStripPlacementProperty)
                        {
                            return this.TabStripPlacement;
                        }

                        break;
                    }
            }

            return base.GetValue(prop, createDefaultInstance);
        }
        
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    {
                        if ((object)prop == (object)BackgroundProperty)
                        {
                            this.Background = (Color)value;
                            return;
                        }

                        break;
                    }
                case 11:
                    {
                        if ((object)prop == (object)BorderColorProperty)
                        {
                            this.BorderColor = (Color)value;
                            return;
                        }

                        break;
                    }
                case 13:
                    {
                        if ((object)prop == (object)TabBackgroundProperty)
                        {
                            this.TabBackground = (Color)value;
                            return;
                        }

                        break;
                    }
                case 15:
                    {
                        if ((object)prop == (object)BorderThicknessProperty)
                        {
                            this.BorderThickness = (double)value;
                            return;
                        }

                        break;
                    }
                case 17:
                    {
                        if ((object)prop == (object)TabStripPlacementProperty)
                        {
                            this.TabStripPlacement = (Dock)value;
                            return;
                        }

                        break;
                    }
            }

            base.SetValue(prop, value);
        }
        
        private Dock _tabStripPlacement;
        
        private Color _background;
        
        private Color _tabBackground;
        
        private Color _borderColor;
        
        private double _borderThickness;
        
        private static Color GetDefaultBackgroundFor(Tabs obj)
        {
            return obj.GetDefaultBackground();
        }
        
        private void Initialize()
        {
            this.TabStripPlacement = Dock.Top;
            this.Background = this.GetDefaultBackground();
            this.TabBackground = Colors.White;
            this.BorderColor = Color.FromArgb(255, 185, 185, 185);
            this.BorderThickness = 1D;
        }
        
        /// <summary>
        /// Gets or sets the value for the 'TabStripPlacement' bindable property.
        /// </summary>
        public Dock TabStripPlacement
        {
            get
            {
                return this._tabStripPlacement;
            }
            set
            {
                if (this._tabStripPlacement != value)
                {
                    DataObjectImpl.SetValue(this, TabStripPlacementProperty, value, null, ref this._tabStripPlacement);
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the value for the 'Background' bindable property.
        /// </summary>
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
                    DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref this._background);
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the value for the 'TabBackground' bindable property.
        /// </summary>
        public Color TabBackground
        {
            get
            {
                return this._tabBackground;
            }
            set
            {
                if (this._tabBackground != value)
                {
                    DataObjectImpl.SetValue(this, TabBackgroundProperty, value, null, ref this._tabBackground);
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the value for the 'BorderColor' bindable property.
        /// </summary>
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
                    DataObjectImpl.SetValue(this, BorderColorProperty, value, null, ref this._borderColor);
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the value for the 'BorderThickness' bindable property.
        /// </summary>
        public double BorderThickness
        {
            get
            {
                return this._borderThickness;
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
