#pragma warning disable 1591
#pragma warning disable 649
#pragma warning disable 1573

namespace Infragistics.Prototypes.IOS.Model
{
    using System;
    using System.Windows.Media;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views.Design;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ActivityIndicator : Infragistics.Prototypes.Model.Views.Control
    {
        #region Statics
        /// <summary>
        /// Gets the type instance.
        /// </summary>
        public static readonly DataType DataTypeInstance;
        /// <summary>
        /// Gets the OnText property.
        /// </summary>
        public static readonly DataProperty OnTextProperty;
        /// <summary>
        /// Gets the Fill property.
        /// </summary>
        public static readonly DataProperty FillProperty;
        
        /// <summary>
        /// Static constructor.
        /// </summary>
        static ActivityIndicator()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "ActivityIndicator", DataTypeKind.Concrete, typeof(ActivityIndicator), typeof(Infragistics.Prototypes.Model.Views.Control), null, t => new ActivityIndicator(), LoadTypeMembers);
            OnTextProperty = DataProperty.Create(DataTypeInstance, "OnText", typeof(System.String), string.Empty);
            FillProperty = DataProperty.Create(DataTypeInstance, "Fill", Prototypes.Model.Views.Primitives.ColorDataType.Instance, System.Windows.Media.Color.FromArgb(0xff, 0x57, 0x97, 0xc7));
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var typemd = new ControlDesignMetadata
            {
                Width = 35,
                Height = 35,
                MinWidth = 20,
                MinHeight = 20,
                Index = 7,
                ResizeKeepsProportions = true,
                Category = ControlCategory.Indicators,
                SearchTerms =
                {
                    (string)"Indicator"
                },
                ControlName = SR.ActivityIndicator
                , ImageResource = "IOSActivityIndicatorImage"};
            DataObjectImpl.AddMetadata(DataTypeInstance, typemd);
            DataObjectImpl.SetMetadataCapacity(FillProperty, 1);
            var fillmd = new PropertyDesignMetadata()
            {
                Description = SR.Fill            };
            DataObjectImpl.AddMetadata(FillProperty, fillmd);
        }
        #endregion // Statics
        
        #region Constructor and Initialize
        /// <summary>
        /// Instantiates an instance of ActivityIndicator.
        /// </summary>
        public ActivityIndicator()
        {
            this.Initialize();
        }
        
        /// <summary>
        /// Loads all members of the ActivityIndicator class.
        /// </summary>
        /// <param name="type">The type being loaded.</param>
        /// <param name="collection">The collection into which members are to be loaded.</param>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(OnTextProperty);
            collection.Add(FillProperty);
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
            writer.WriteString(OnTextProperty, this._onText);
            writer.WriteObject(FillProperty, this._fill);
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
                if ((object)prop == (object)ActivityIndicator.FillProperty) { return this.Fill;}
                break;
            case (6):
                if ((object)prop == (object)ActivityIndicator.OnTextProperty) { return this.OnText;}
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
                if ((object)prop == (object)ActivityIndicator.FillProperty) { this.Fill = (System.Windows.Media.Color)value; return;}
                break;
            case (6):
                if ((object)prop == (object)ActivityIndicator.OnTextProperty) { this.OnText = (System.String)value; return;}
                break;
            }
            base.SetValue(prop, value);
        }
        #endregion // SetValue
        #endregion // MVVM Implementation

        #region Implementation
        private string _onText;
        private System.Windows.Media.Color _fill;

		private void Initialize()
		{
			this.OnText = string.Empty;
			this.Fill = System.Windows.Media.Color.FromArgb(0xff, 0x57, 0x97, 0xc7);
		}

        /// <summary>
        /// Gets or sets the OnText value.
        /// </summary>
        public string OnText
        {
            get { return this._onText; }
            set
            {
                if (this._onText != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "OnText");
                    DataObjectImpl.SetValue<string>(this, OnTextProperty, value, null, ref this._onText);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Fill value.
        /// </summary>
        public System.Windows.Media.Color Fill
        {
            get { return this._fill; }
            set
            {
                if (this._fill != value)
                {
                    DataObjectImpl.SetValue<System.Windows.Media.Color>(this, FillProperty, value, null, ref this._fill);
                }
            }
        }
        #endregion // Implementation
    }
}
