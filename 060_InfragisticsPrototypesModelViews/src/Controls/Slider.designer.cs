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
    public class Slider : Control
    {
        
        /// <summary>
        /// Holds the data type information for Infragistics.Prototypes.Model.Views.Controls.Slider type.
        /// </summary>
        public new readonly static DataType DataTypeInstance;
        
        /// <summary>
        /// Holds the data property information for the <see cref="Background"/> property.
        /// </summary>
        public readonly static DataProperty BackgroundProperty;
        
        /// <summary>
        /// Holds the data property information for the <see cref="MaxValue"/> property.
        /// </summary>
        public readonly static DataProperty MaxValueProperty;
        
        /// <summary>
        /// Holds the data property information for the <see cref="MinValue"/> property.
        /// </summary>
        public readonly static DataProperty MinValueProperty;
        
        /// <summary>
        /// Holds the data property information for the <see cref="Value"/> property.
        /// </summary>
        public readonly static DataProperty ValueProperty;
        
        /// <summary>
        /// Holds the data property information for the <see cref="TrackBackground"/> property.
        /// </summary>
        public readonly static DataProperty TrackBackgroundProperty;
        
        /// <summary>
        /// Holds the data property information for the <see cref="ThumbBackground"/> property.
        /// </summary>
        public readonly static DataProperty ThumbBackgroundProperty;
        
        private Color _background;
        
        private double _maxValue;
        
        private double _minValue;
        
        private double _value;
        
        private Color _trackBackground;
        
        private Color _thumbBackground;
        
        /// <summary>
        /// Gets the default value of the track background.
        /// </summary>
        protected virtual Color GetDefaultTrackBackground()
        {
            return Color.FromArgb(255, 215, 215, 215);
        }
        
        /// <summary>
        /// Gets the default value of the thumb background.
        /// </summary>
        protected virtual Color GetDefaultThumbBackground()
        {
            return Color.FromArgb(255, 133, 133, 133);
        }
        
        /// <summary>
        /// Static constructor for the <see cref="Slider"/> type.
        /// </summary>
        static Slider()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "Slider", DataTypeKind.Class, typeof(Slider), typeof(Control), null, 
                    (DataType t) => 
                        {
                            return new Slider();
                        }, LoadTypeMembers, null);
            BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, System.Windows.Media.Colors.Transparent, DataPropertyFlags.None);
            MaxValueProperty = DataProperty.Create(DataTypeInstance, "MaxValue", typeof(double), 100D, DataPropertyFlags.None);
            MinValueProperty = DataProperty.Create(DataTypeInstance, "MinValue", typeof(double), 0D, DataPropertyFlags.None);
            ValueProperty = DataProperty.Create(DataTypeInstance, "Value", typeof(double), 50D, DataPropertyFlags.None);
            TrackBackgroundProperty = DataProperty.Create(DataTypeInstance, "TrackBackground", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, 
                (Slider obj) => 
                {
                    return GetDefaultTrackBackgroundFor(obj);
                }, DataPropertyFlags.None);
            ThumbBackgroundProperty = DataProperty.Create(DataTypeInstance, "ThumbBackground", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, 
                (Slider obj) => 
                {
                    return GetDefaultThumbBackgroundFor(obj);
                }, DataPropertyFlags.None);
            DataTypeInstance.SetMetadataCapacity(1);
            Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata displayMeta = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            displayMeta.Width = 100.0;
            displayMeta.Height = double.NaN;
            displayMeta.Index = 15;
            displayMeta.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.ListsPickers;
            displayMeta.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.Horizontal;
            Infragistics.Models.Data.DataCollection<string> SearchTermsCollection = displayMeta.SearchTerms;
            SearchTermsCollection.Capacity = 2;
            SearchTermsCollection.Add("Range");
            SearchTermsCollection.Add("Bar");
            displayMeta.SupportsResponsive = true;
            DataTypeInstance.AddMetadata(displayMeta);
            ValueProperty.SetMetadataCapacity(1);
            Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata ValuePropertyMeta = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            ValuePropertyMeta.Description = Infragistics.Prototypes.Model.Views.SR.ThumbPosition;
            ValueProperty.AddMetadata(ValuePropertyMeta);
            TrackBackgroundProperty.SetMetadataCapacity(1);
            Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata TrackBackgroundPropertyMeta = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            TrackBackgroundPropertyMeta.Description = Infragistics.Prototypes.Model.Views.SR.TrackBackground;
            TrackBackgroundProperty.AddMetadata(TrackBackgroundPropertyMeta);
            ThumbBackgroundProperty.SetMetadataCapacity(1);
            Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata ThumbBackgroundPropertyMeta = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            ThumbBackgroundPropertyMeta.Description = Infragistics.Prototypes.Model.Views.SR.ThumbBackground;
            ThumbBackgroundProperty.AddMetadata(ThumbBackgroundPropertyMeta);
        }
        
        /// <summary>
        /// Creates a new <see cref="Slider"/> instance.
        /// </summary>
        public Slider()
        {
            this.Initialize();
        }
        
        private static void LoadTypeMembers(DataType type, Infragistics.Models.Data.DataCollection<DataMember> collection)
        {
            collection.Capacity = 6;
            collection.Add(BackgroundProperty);
            collection.Add(MaxValueProperty);
            collection.Add(MinValueProperty);
            collection.Add(ValueProperty);
            collection.Add(TrackBackgroundProperty);
            collection.Add(ThumbBackgroundProperty);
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
            writer.WriteObject(BackgroundProperty, _background);
            writer.WriteDouble(MaxValueProperty, _maxValue);
            writer.WriteDouble(MinValueProperty, _minValue);
            writer.WriteDouble(ValueProperty, _value);
            writer.WriteObject(TrackBackgroundProperty, _trackBackground);
            writer.WriteObject(ThumbBackgroundProperty, _thumbBackground);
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
                case 8:
                    if ((prop == MaxValueProperty))
                    {
                        return this.MaxValue;
                    }
                    if ((prop == MinValueProperty))
                    {
                        return this.MinValue;
                    }
                    break;
                case 10:
                    if ((prop == BackgroundProperty))
                    {
                        return this.Background;
                    }
                    break;
                case 15:
                    if ((prop == TrackBackgroundProperty))
                    {
                        return this.TrackBackground;
                    }
                    if ((prop == ThumbBackgroundProperty))
                    {
                        return this.ThumbBackground;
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
                case 8:
                    if ((prop == MaxValueProperty))
                    {
                        this.MaxValue = (double)value;
                        return;
                    }
                    if ((prop == MinValueProperty))
                    {
                        this.MinValue = (double)value;
                        return;
                    }
                    break;
                case 10:
                    if ((prop == BackgroundProperty))
                    {
                        this.Background = (Color)value;
                        return;
                    }
                    break;
                case 15:
                    if ((prop == TrackBackgroundProperty))
                    {
                        this.TrackBackground = (Color)value;
                        return;
                    }
                    if ((prop == ThumbBackgroundProperty))
                    {
                        this.ThumbBackground = (Color)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }
        
        private static Color GetDefaultTrackBackgroundFor(Slider obj)
        {
            return obj.GetDefaultTrackBackground();
        }
        
        private static Color GetDefaultThumbBackgroundFor(Slider obj)
        {
            return obj.GetDefaultThumbBackground();
        }
        
        private void Initialize()
        {
            this.Background = System.Windows.Media.Colors.Transparent;
            this.MaxValue = 100D;
            this.MinValue = 0D;
            this.Value = 50D;
            this.TrackBackground = this.GetDefaultTrackBackground();
            this.ThumbBackground = this.GetDefaultThumbBackground();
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
        /// Gets or sets the value of the MaxValue property.
        /// </summary>
        public double MaxValue
        {
            get
            {
                return this._maxValue;
            }
            set
            {
                if ((this._maxValue != value))
                {
                    DataObjectImpl.SetValue<double>(this, MaxValueProperty, value, null, ref this._maxValue);
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the value of the MinValue property.
        /// </summary>
        public double MinValue
        {
            get
            {
                return this._minValue;
            }
            set
            {
                if ((this._minValue != value))
                {
                    DataObjectImpl.SetValue<double>(this, MinValueProperty, value, null, ref this._minValue);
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
        
        /// <summary>
        /// Gets or sets the value of the TrackBackground property.
        /// </summary>
        public Color TrackBackground
        {
            get
            {
                return this._trackBackground;
            }
            set
            {
                if ((this._trackBackground != value))
                {
                    DataObjectImpl.SetValue<Color>(this, TrackBackgroundProperty, value, null, ref this._trackBackground);
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the value of the ThumbBackground property.
        /// </summary>
        public Color ThumbBackground
        {
            get
            {
                return this._thumbBackground;
            }
            set
            {
                if ((this._thumbBackground != value))
                {
                    DataObjectImpl.SetValue<Color>(this, ThumbBackgroundProperty, value, null, ref this._thumbBackground);
                }
            }
        }
    }
}
