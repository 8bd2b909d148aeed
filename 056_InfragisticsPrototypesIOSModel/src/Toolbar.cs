namespace Infragistics.Prototypes.IOS.Model
{
    using System;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Toolbar : Infragistics.Prototypes.Model.Views.Control
    {
        #region Static

        /// <summary>
        /// Serves as a field for the <see cref="DataTypeInstance"/> property.
        /// </summary>
        #pragma warning disable 109
        public static readonly new DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "Toolbar", DataTypeKind.Object, typeof(Toolbar), typeof(Infragistics.Prototypes.Model.Views.Control), null, t=>new Toolbar(), LoadTypeMembers, null);
        #pragma warning restore 109
        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 3;
            collection.Add(BackgroundProperty);

                    
            collection.Add(GradientTypeProperty);

            collection.Add(CornerRadiusProperty);

        }
        /// <summary>
        /// Serves as a field for the <see cref="BackgroundProperty"/> property.
        /// </summary>
        public static readonly DataProperty BackgroundProperty = DataProperty.Create<Toolbar, Color>(DataTypeInstance, "Background", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, obj => GetDefaultBackgroundFor(obj), DataPropertyFlags.None);
        /// <summary>
        /// Serves as a field for the <see cref="GradientTypeProperty"/> property.
        /// </summary>
        public static readonly DataProperty GradientTypeProperty = DataProperty.Create(DataTypeInstance, "GradientType", GradientTypeDataType.Instance, Infragistics.Prototypes.IOS.Model.GradientType.Smooth, DataPropertyFlags.None);
        /// <summary>
        /// Serves as a field for the <see cref="CornerRadiusProperty"/> property.
        /// </summary>
        public static readonly DataProperty CornerRadiusProperty = DataProperty.Create(DataTypeInstance, "CornerRadius", Infragistics.Prototypes.Model.Views.Primitives.CornerRadiusDataType.Instance, CreateCornerRadiusPropertyDefaultValue(), DataPropertyFlags.None);

        /// <summary>
        /// Attaches the design metadata to the type and its properties.
        /// </summary>
        static Toolbar()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ThemePropertyValue backgroundThemeValue = new ThemePropertyValue();
            backgroundThemeValue.Property = BackgroundProperty;
            backgroundThemeValue.Value = "Background";
            ThemedControlDesignMetadata typeMetadata = new ThemedControlDesignMetadata();
            typeMetadata.Height = 45;
            typeMetadata.MinHeight = 20;
            typeMetadata.Width = 320;
            typeMetadata.Index = 2;
            typeMetadata.Category = ControlCategory.Bars;
            DataCollection<string> searchTerms = typeMetadata.SearchTerms;
            searchTerms.Capacity = 3;
            searchTerms.Add("Section");
            searchTerms.Add("Toolbar");
            searchTerms.Add("Footer");
            typeMetadata.ControlName = SR.Toolbar;
            typeMetadata.ImageResource = "IOSToolbarImage";
            DataCollection<ThemePropertyValue> propertyValues = typeMetadata.PropertyValues;
            propertyValues.Capacity = 1;
            propertyValues.Add(backgroundThemeValue);
            typeMetadata.HideEnableDisableAllIteractionsAction = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, typeMetadata);

            DataObjectImpl.SetMetadataCapacity(GradientTypeProperty, 1);
            PropertyDesignMetadata gradientMetadata = new PropertyDesignMetadata();
            gradientMetadata.Description = SR.Gradient;
            DataObjectImpl.AddMetadata(GradientTypeProperty, gradientMetadata);

            DataObjectImpl.SetMetadataCapacity(CornerRadiusProperty, 1);
            PropertyDesignMetadata cornerRadiusMetadata = new PropertyDesignMetadata();
            cornerRadiusMetadata.Description = SR.CornerRounding;
            DataObjectImpl.AddMetadata(CornerRadiusProperty, cornerRadiusMetadata);
        }

        protected virtual Color GetDefaultBackground()
        {
            return System.Windows.Media.Colors.Transparent;
        }

        #endregion Static

        #region Instance

        /// <summary>
        /// Serves as a field for the <see cref="Background"/> property.
        /// </summary>
        private System.Windows.Media.Color _background;
        /// <summary>
        /// Serves as a field for the <see cref="GradientType"/> property.
        /// </summary>
        private Infragistics.Prototypes.IOS.Model.GradientType _gradientType;
        /// <summary>
        /// Serves as a field for the <see cref="CornerRadius"/> property.
        /// </summary>
        private System.Windows.CornerRadius _cornerRadius;

        /// <summary>
        /// Initializes a new instance of the <see cref="Toolbar"/> class.
        /// </summary>
        public Toolbar()
        {
            this.Initialize();
        }
        /// <summary>
        /// Returns the data type associated with the current instance.
        /// </summary>
        /// <returns>The data type of the object.</returns>
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }
        /// <summary>
        /// Writes all the values of the object to the data container.
        /// </summary>
        /// <param name="writer">The object to which the <see cref="DataProperty"/> values should be written to.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(BackgroundProperty, _background);
            writer.WriteEnum(GradientTypeProperty, _gradientType, GradientTypeDataType.Instance.Flags);
            writer.WriteObject(CornerRadiusProperty, _cornerRadius);
            base.WriteValues(writer);
        }
        /// <summary>
        /// Returns the value for the data property.
        /// </summary>
        /// <param name="prop">The <see cref="DataProperty"/> value to retrieve.</param>
        /// <param name="createDefaultInstance">When <see langword="true"/>, the value of the property will be initialized to a default value.</param>
        /// <returns>The value to set for the specified property.</returns>
        protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    if ((object)prop == (object)BackgroundProperty) { return Background; }
                    break;
                case 12:
                    if ((object)prop == (object)GradientTypeProperty) { return GradientType; }
                    if ((object)prop == (object)CornerRadiusProperty) { return CornerRadius; }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        /// <summary>
        /// Sets a value for the specified data property.
        /// </summary>
        /// <param name="prop">The <see cref="DataProperty"/> value to set.</param>
        /// <param name="value">The value to set for the specified property.</param>
        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    if ((object)prop == (object)BackgroundProperty) { Background = (System.Windows.Media.Color)value; return; }
                    break;
                case 12:
                    if ((object)prop == (object)GradientTypeProperty) { GradientType = (Infragistics.Prototypes.IOS.Model.GradientType)value; return; }
                    if ((object)prop == (object)CornerRadiusProperty) { CornerRadius = (System.Windows.CornerRadius)value; return; }
                    break;
            }
            base.SetValue(prop, value);
        }

        private static Color GetDefaultBackgroundFor(Toolbar obj)
        {
            return obj.GetDefaultBackground();
        }
        /// <summary>
        /// Initializes the <see cref="Background"/>, <see cref="GradientType"/>, and <see cref="CornerRadius"/> properties, setting them to default values.
        /// </summary>
        private void Initialize()
        {
			System.Windows.CornerRadius cornerRadBackground = new System.Windows.CornerRadius(0);
            this.Background = this.GetDefaultBackground();
            this.GradientType = Infragistics.Prototypes.IOS.Model.GradientType.Smooth;
            this.CornerRadius = cornerRadBackground;
        }
        private static System.Windows.CornerRadius CreateCornerRadiusPropertyDefaultValue()
		{
			System.Windows.CornerRadius cornerRadius = new System.Windows.CornerRadius(0);
			return cornerRadius;
		}

        /// <summary>
        /// Accesses the Background value.
        /// </summary>
        public Color Background 
        { 
            get
            {
                return _background; 
            }
            set
            {
                if(_background != value)
                {
                    DataObjectImpl.SetValue<System.Windows.Media.Color>(this, BackgroundProperty, value, null, ref _background);
                }
            }
        }

        /// <summary>
        /// Accesses the GradientType value.
        /// </summary>
        public GradientType GradientType 
        { 
            get
            {
                return _gradientType; 
            }
            set
            {
                if(_gradientType != value)
                {
                    DataObjectImpl.SetValue<Infragistics.Prototypes.IOS.Model.GradientType>(this, GradientTypeProperty, value, null, ref _gradientType);
                }
            }
        }

        /// <summary>
        /// Accesses the CornerRadius value.
        /// </summary>
        public System.Windows.CornerRadius CornerRadius 
        { 
            get
            {
                return _cornerRadius; 
            }
            set
            {
                if(_cornerRadius != value)
                {
                    DataObjectImpl.SetValue<System.Windows.CornerRadius>(this, CornerRadiusProperty, value, null, ref _cornerRadius);
                }
            }
        }

        #endregion Instance
    }
}
