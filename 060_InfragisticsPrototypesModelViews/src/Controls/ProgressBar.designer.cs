namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using System.ComponentModel;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Palettes;
    using Infragistics.Prototypes.Model.Views.Primitives;
    using Infragistics.Prototypes.Model.Views.Transforms;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ProgressBar : Control
    {
        
        /// <summary>
        /// Holds the data type information for Infragistics.Prototypes.Model.Views.Controls.ProgressBar type.
        /// </summary>
        public new readonly static DataType DataTypeInstance;
        
        /// <summary>
        /// Holds the data property information for the <see cref="Foreground"/> property.
        /// </summary>
        public readonly static DataProperty ForegroundProperty;
        
        /// <summary>
        /// Holds the data property information for the <see cref="Background"/> property.
        /// </summary>
        public readonly static DataProperty BackgroundProperty;
        
        /// <summary>
        /// Holds the data property information for the <see cref="IsIndeterminate"/> property.
        /// </summary>
        public readonly static DataProperty IsIndeterminateProperty;
        
        /// <summary>
        /// Holds the data property information for the <see cref="Value"/> property.
        /// </summary>
        public readonly static DataProperty ValueProperty;
        
        private Color _foreground;
        
        private Color _background;
        
        private bool _isIndeterminate;
        
        private double _value;
        
        /// <summary>
        /// Loads default property values.
        /// </summary>
        protected static new void LoadDefault(DataObject obj)
        {
            ((ProgressBar)obj).Value = 50D;
        }
        
        /// <summary>
        /// Gets the default value of the background.
        /// </summary>
        protected virtual Color GetDefaultBackground()
        {
            return Color.FromArgb(255, 218, 218, 218);
        }
        
        /// <summary>
        /// Static constructor for the <see cref="ProgressBar"/> type.
        /// </summary>
        static ProgressBar()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "ProgressBar", DataTypeKind.Class, typeof(ProgressBar), typeof(Control), null, 
                    (DataType t) => 
                        {
                            return new ProgressBar();
                        }, LoadTypeMembers, null);
            ForegroundProperty = DataProperty.Create(DataTypeInstance, "Foreground", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, Color.FromArgb(255, 133, 133, 133), DataPropertyFlags.None);
            BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, 
                (ProgressBar obj) => 
                {
                    return GetDefaultBackgroundFor(obj);
                }, DataPropertyFlags.None);
            IsIndeterminateProperty = DataProperty.Create(DataTypeInstance, "IsIndeterminate", typeof(bool), false, DataPropertyFlags.None);
            ValueProperty = DataProperty.Create(DataTypeInstance, "Value", typeof(double), 0D, DataPropertyFlags.None);
            DataTypeInstance.SetMetadataCapacity(1);
            Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata displayMeta = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            displayMeta.Width = 150.0;
            displayMeta.Height = 12.0;
            displayMeta.Index = 16;
            displayMeta.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.ListsPickers;
            Infragistics.Models.Data.DataCollection<string> SearchTermsCollection = displayMeta.SearchTerms;
            SearchTermsCollection.Capacity = 3;
            SearchTermsCollection.Add("Indicator");
            SearchTermsCollection.Add("Range");
            SearchTermsCollection.Add("Bar");
            displayMeta.ControlName = "Progress";
            displayMeta.LoadDefault = LoadDefault;
            displayMeta.HideEnableDisableAllIteractionsAction = true;
            displayMeta.SupportsResponsive = true;
            DataTypeInstance.AddMetadata(displayMeta);
            ForegroundProperty.SetMetadataCapacity(1);
            Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata ForegroundPropertyMeta = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            ForegroundPropertyMeta.Description = Infragistics.Prototypes.Model.Views.SR.ProgressColor;
            ForegroundProperty.AddMetadata(ForegroundPropertyMeta);
            IsIndeterminateProperty.SetMetadataCapacity(1);
            Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata IsIndeterminatePropertyMeta = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            IsIndeterminatePropertyMeta.Description = Infragistics.Prototypes.Model.Views.SR.ProgressType;
            IsIndeterminateProperty.AddMetadata(IsIndeterminatePropertyMeta);
            ValueProperty.SetMetadataCapacity(1);
            Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata ValuePropertyMeta = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            ValuePropertyMeta.Description = Infragistics.Prototypes.Model.Views.SR.ProgressAmount;
            ValueProperty.AddMetadata(ValuePropertyMeta);
        }
        
        /// <summary>
        /// Creates a new <see cref="ProgressBar"/> instance.
        /// </summary>
        public ProgressBar()
        {
            this.Initialize();
        }
        
        private static void LoadTypeMembers(DataType type, Infragistics.Models.Data.DataCollection<DataMember> collection)
        {
            collection.Capacity = 4;
            collection.Add(ForegroundProperty);
            collection.Add(BackgroundProperty);
            collection.Add(IsIndeterminateProperty);
            collection.Add(ValueProperty);
        }
        
        /// <summary>
        /// Gets the <see cref="DataType"/> instance corresponding to this DataObject.
        /// </summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        
        /// <summary>
        /// Writes property values.
        /// </summary>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(ForegroundProperty, _foreground);
            writer.WriteObject(BackgroundProperty, _background);
            writer.WriteBool(IsIndeterminateProperty, _isIndeterminate);
            writer.WriteDouble(ValueProperty, _value);
            base.WriteValues(writer);
        }
        
        /// <summary>
        /// Gets the value of the given property.
        /// </summary>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if ((prop == ValueProperty))
                    {
                        return this.Value;
                    }
                    break;
                case 10:
                    if ((prop == ForegroundProperty))
                    {
                        return this.Foreground;
                    }
                    if ((prop == BackgroundProperty))
                    {
                        return this.Background;
                    }
                    break;
                case 15:
                    if ((prop == IsIndeterminateProperty))
                    {
                        return this.IsIndeterminate;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        
        /// <summary>
        /// Sets the value of the given property.
        /// </summary>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if ((prop == ValueProperty))
                    {
                        this.Value = (double)value;
                        return;
                    }
                    break;
                case 10:
                    if ((prop == ForegroundProperty))
                    {
                        this.Foreground = (Color)value;
                        return;
                    }
                    if ((prop == BackgroundProperty))
                    {
                        this.Background = (Color)value;
                        return;
                    }
                    break;
                case 15:
                    if ((prop == IsIndeterminateProperty))
                    {
                        this.IsIndeterminate = (bool)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }
        
        private static Color GetDefaultBackgroundFor(ProgressBar obj)
        {
            return obj.GetDefaultBackground();
        }
        
        private void Initialize()
        {
            this.Foreground = Color.FromArgb(255, 133, 133, 133);
            this.Background = this.GetDefaultBackground();
        }
        
        /// <summary>
        /// Gets or sets the value of the Foreground property.
        /// </summary>
        public Color Foreground
        {
            get
            {
                return this._foreground;
            }
            set
            {
                if ((this._foreground != value))
                {
                    DataObjectImpl.SetValue<Color>(this, ForegroundProperty, value, null, ref this._foreground);
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the value of the Background property.
        /// </summary>
        public Color Background
        {
            get
            {
                return this._background;
            }
            set
            {
                if ((this._background != value))
                {
                    DataObjectImpl.SetValue<Color>(this, BackgroundProperty, value, null, ref this._background);
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the value of the IsIndeterminate property.
        /// </summary>
        public bool IsIndeterminate
        {
            get
            {
                return this._isIndeterminate;
            }
            set
            {
                if ((this._isIndeterminate != value))
                {
                    DataObjectImpl.SetValue<bool>(this, IsIndeterminateProperty, value, null, ref this._isIndeterminate);
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the value of the Value property.
        /// </summary>
        public double Value
        {
            get
            {
                return this._value;
            }
            set
            {
                if ((this._value != value))
                {
                    DataObjectImpl.SetValue<double>(this, ValueProperty, value, null, ref this._value);
                }
            }
        }
    }
}
