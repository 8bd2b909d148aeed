#pragma warning disable 1591
#pragma warning disable 649
#pragma warning disable 1573

namespace Infragistics.Prototypes.IOS.Model
{
    using System;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views.Design;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class SearchBar : Infragistics.Prototypes.Model.Views.Controls.SearchBox
    {
        
        static void LoadDefault(DataObject obj) 
        {
            var instance = (Infragistics.Prototypes.IOS.Model.SearchBar)obj;
            instance.WatermarkText = SR.SearchBarWatermarkDefaultText;
            instance.Foreground = System.Windows.Media.Color.FromArgb(0xff, 0x00, 0x00, 0x00);
            instance.Background = System.Windows.Media.Color.FromArgb(0xff, 0xff, 0xff, 0xff);
            instance.Border = System.Windows.Media.Color.FromArgb(0xff, 0x72, 0x76, 0x7c);
            instance.FontFamily = ThemeDefaultValues.FontFamily;
        }
        #region Statics
        /// <summary>
        /// Gets the type instance.
        /// </summary>
        public static readonly DataType DataTypeInstance;
        /// <summary>
        /// Gets the Text property.
        /// </summary>
        public static readonly DataProperty TextProperty;
        /// <summary>
        /// Gets the WatermarkText property.
        /// </summary>
        public static readonly DataProperty WatermarkTextProperty;
        
        /// <summary>
        /// Static constructor.
        /// </summary>
        static SearchBar()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "SearchBar", DataTypeKind.Concrete, typeof(SearchBar), typeof(Infragistics.Prototypes.Model.Views.Controls.SearchBox), null, t => new SearchBar(), LoadTypeMembers);
            TextProperty = DataProperty.Create(DataTypeInstance, "Text", typeof(System.String), string.Empty);
            WatermarkTextProperty = DataProperty.Create(DataTypeInstance, "WatermarkText", typeof(System.String), string.Empty);
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var typemd = new ControlDesignMetadata
            {
                Width = 150,
                Height = Double.NaN,
                MinWidth = 105,
                MinHeight = 29,
                Index = 11,
                Category = ControlCategory.Common,
                ResizeDirection = ResizeDirections.Horizontal,
                LoadDefault = SearchBar.LoadDefault,
                ControlName = SR.SearchBar,
                SearchTerms =
                {
                    (string)"Query",
                    (string)"Filter",
                    (string)"Keyword"
                }
                , ImageResource = "IOSSearchBarImage"};
            DataObjectImpl.AddMetadata(DataTypeInstance, typemd);
        }
        #endregion // Statics
        
        #region Constructor and Initialize
        /// <summary>
        /// Instantiates an instance of SearchBar.
        /// </summary>
        public SearchBar()
        {
            this.Initialize();
        }
        
        /// <summary>
        /// Loads all members of the SearchBar class.
        /// </summary>
        /// <param name="type">The type being loaded.</param>
        /// <param name="collection">The collection into which members are to be loaded.</param>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(TextProperty);
            collection.Add(WatermarkTextProperty);
        }
        #endregion // Constructor and Initialize
        
        #region MVVM Implementation
        #region GetDataType
        /// <summary>
        /// Gets the DataType for this instance.
        /// </summary>
        /// <returns>The DataType.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        #endregion // GetDataType
        
        #region WriteValues
        /// <summary>
        /// Writes all of the property values to a serialization writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(TextProperty, this._text);
            writer.WriteString(WatermarkTextProperty, this._watermarkText);
            base.WriteValues(writer);
        }
        #endregion // WriteValues
        #region GetValue
        /// <summary>
        /// Gets the value from a data property.
        /// </summary>
        /// <param name="prop">The property from which to get the value.</param>
        /// <param name="createDefaultInstance">A value indicating whether to create a default instance if the value is null.</param>
        /// <returns>The value of the property.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
            case (4):
                if ((object)prop == (object)SearchBar.TextProperty) { return this.Text;}
                break;
            case (13):
                if ((object)prop == (object)SearchBar.WatermarkTextProperty) { return this.WatermarkText;}
                break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        #endregion // GetValue
        
        #region SetValue
        /// <summary>
        /// Sets the value of a data property.
        /// </summary>
        /// <param name="prop">The property for which to set the value.</param>
        /// <param name="value">The value to set.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
            case (4):
                if ((object)prop == (object)SearchBar.TextProperty) { this.Text = (System.String)value; return;}
                break;
            case (13):
                if ((object)prop == (object)SearchBar.WatermarkTextProperty) { this.WatermarkText = (System.String)value; return;}
                break;
            }
            base.SetValue(prop, value);
        }
        #endregion // SetValue
        #endregion // MVVM Implementation

        #region Implementation
        private string _text;
        private string _watermarkText;

		private void Initialize()
		{
			this.Text = string.Empty;
			this.WatermarkText = string.Empty;
		}

        /// <summary>
        /// Gets or sets the Text value.
        /// </summary>
        public string Text
        {
            get { return this._text; }
            set
            {
                if (this._text != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Text");
                    DataObjectImpl.SetValue<string>(this, TextProperty, value, null, ref this._text);
                }
            }
        }

        /// <summary>
        /// Gets or sets the WatermarkText value.
        /// </summary>
        public string WatermarkText
        {
            get { return this._watermarkText; }
            set
            {
                if (this._watermarkText != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "WatermarkText");
                    DataObjectImpl.SetValue<string>(this, WatermarkTextProperty, value, null, ref this._watermarkText);
                }
            }
        }
        #endregion // Implementation
    }
}
