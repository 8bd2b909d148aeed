using System.CodeDom.Compiler;
using System; 
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Design
{
	/// <summary>
	/// Provides additional information about the designability of themed controls.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class ThemedControlDesignMetadata : ControlDesignMetadata
	{
	    
		private DataCollection<ThemePropertyValue> _propertyValues;
		private bool _defaultBlue;
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ThemedControlDesignMetadata"/> class.
		/// </summary>
        public ThemedControlDesignMetadata()
		{
		}

		#endregion // Constructor
	
		#region Public Instance Methods

		/// <summary>
		/// Gets the metadata about this object's type
		/// </summary>
		/// <returns>Type metadata</returns>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		
		
		#endregion
		#region Internal members

		/// <summary>
		/// Writes the property values of this object to the specified writer.
		/// </summary>
		/// <param name="writer">The <see cref="IDataPropertyWriter"/> object to be used while writing values.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteCollection(PropertyValuesProperty, _propertyValues);
			writer.WriteBool(DefaultBlueProperty, _defaultBlue);
			base.WriteValues(writer);

		}
        
        /// <summary>
        /// Gets the value of the specified property.
        /// </summary>
        /// <param name="prop">The <see cref="DataProperty"/> whose value should be returned.</param>
        /// <param name="createDefaultInstance">If true, property values that are not yet set will be created as their default value if possible.</param>
        /// <returns></returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
			// switch on the length of the property name first
			switch (prop.Name.Length)
			{
				case 11:
					if (prop == DefaultBlueProperty)
					{
						return this.DefaultBlue;
					}
					break;
				case 14:
					if (prop == PropertyValuesProperty)
					{
						return this.PropertyValues;
					}
					break;

			}			
			return base.GetValue(prop, createDefaultInstance);
       }

        /// <summary>
        /// Sets the value of the specified property
        /// </summary>
        /// <param name="prop">The <see cref="DataProperty"/> whose value should be set.</param>
        /// <param name="value">The value to set.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            // switch on the length of the property name first
            switch (prop.Name.Length)
            {
                case 11:
					if (prop == DefaultBlueProperty)
					{
						this.DefaultBlue = (bool)value;
						return;
					}
					break;
				case 14:
					if (prop == PropertyValuesProperty)
					{
						DataObjectImpl.ThrowCannotSetCollectionProperty("PropertyValues");
					}
					break;

            }
            base.SetValue(prop, value);
        }
		#endregion
        
        #region Overrides

		#endregion // Overrides

		#region Member Variables

		private static readonly DataType _dataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Views.Design",
			"ThemedControlDesignMetadata",
			DataTypeKind.CompositeType,
			typeof(ThemedControlDesignMetadata),
			typeof(ControlDesignMetadata),
			null,
			t => new ThemedControlDesignMetadata(),
            _LoadTypeMembers,
			null);
        
		/// <summary>
		/// Identifies the PropertyValues<see cref="DataProperty"/>.
		/// </summary>
		public static readonly DataProperty PropertyValuesProperty = DataProperty.Create(_dataTypeInstance, "PropertyValues", typeof(DataCollection<ThemePropertyValue>), null);
		/// <summary>
		/// Identifies the DefaultBlue<see cref="DataProperty"/>.
		/// </summary>
		public static readonly DataProperty DefaultBlueProperty = DataProperty.Create(_dataTypeInstance, "DefaultBlue", typeof(bool), false);
        #endregion // Member Variables

		#region Public Members

		/// <summary>
		/// Gets a statically cached instance of the metadata about this type.
		/// </summary>
		public static readonly DataType DataTypeInstance = _dataTypeInstance;
	    
		#region Data Properties

		/// <summary>
		/// Gets a collection that is a set of properties and their corresponding theme based values to be applied to this control during generated theme XAML.
        /// </summary>
		public DataCollection<ThemePropertyValue> PropertyValues
		{
			get
			{
				if (null == _propertyValues)
				{
					_propertyValues = new DataCollection<ThemePropertyValue>(this, PropertyValuesProperty);
					DataObjectImpl.NotifyCollectionCreated(this, PropertyValuesProperty, _propertyValues);
				}
				
				return _propertyValues;
			}
		}
		/// <summary>
		/// Gets or sets a value that indicates whether set properties should default to Infragistics blue color values.
        /// </summary>
		public bool DefaultBlue
		{
			get
			{
				return _defaultBlue;
			}
			set
			{
				if (_defaultBlue != value)
				{
					DataObjectImpl.SetValue<bool>(this, DefaultBlueProperty, value, null, ref _defaultBlue);
				}
			}
		}
		#endregion // Data Properties
	    
		#endregion // Public Members

		#region Private Members


        private static void _LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(PropertyValuesProperty);
            collection.Add(DefaultBlueProperty);
        }

        #endregion // Private Members        		
	}
}
