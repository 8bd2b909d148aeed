using System.CodeDom.Compiler;
using System; 
using System.ComponentModel;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Design
{
	/// <summary>
	/// Provides information about a single property and value pair that should be included in themed XAML for a control, where the control is identified by another parent object.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class ThemePropertyValue : DataObject
	{
	    
		private DataProperty _property;
		private String _value;
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ThemePropertyValue"/> class.
		/// </summary>
        public ThemePropertyValue()
		{
			Initialize();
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
			writer.WriteDataObject(PropertyProperty, _property);
			writer.WriteString(ValueProperty, _value);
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
				case 5:
					if (prop == ValueProperty)
					{
						return this.Value;
					}
					break;
				case 8:
					if (prop == PropertyProperty)
					{
						return this.Property;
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
                case 5:
					if (prop == ValueProperty)
					{
						this.Value = (String)value;
						return;
					}
					break;
				case 8:
					if (prop == PropertyProperty)
					{
						this.Property = (DataProperty)value;
						return;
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
			"ThemePropertyValue",
			DataTypeKind.CompositeType,
			typeof(ThemePropertyValue),
			typeof(DataObject),
			null,
			t => new ThemePropertyValue(),
            _LoadTypeMembers,
			null);
        
		/// <summary>
		/// Identifies the Property<see cref="DataProperty"/>.
		/// </summary>
		public static readonly DataProperty PropertyProperty = DataProperty.Create(_dataTypeInstance, "Property", typeof(DataProperty), null);
		/// <summary>
		/// Identifies the Value<see cref="DataProperty"/>.
		/// </summary>
		public static readonly DataProperty ValueProperty = DataProperty.Create(_dataTypeInstance, "Value", typeof(String), string.Empty);
        #endregion // Member Variables

		#region Public Members

		/// <summary>
		/// Gets a statically cached instance of the metadata about this type.
		/// </summary>
		public static readonly DataType DataTypeInstance = _dataTypeInstance;
	    
		#region Data Properties

		/// <summary>
		/// Gets or sets the property on the parent control whose value should be included in generated theme XAML.
        /// </summary>
		public DataProperty Property
		{
			get
			{
				return _property;
			}
			set
			{
				if (_property != value)
				{
					DataObjectImpl.SetDataObjectValue<DataProperty>(this, PropertyProperty, value, null, ref _property);
				}
			}
		}
		/// <summary>
		/// Gets or sets the value that should be set on the property in generated theme XAML.
        /// </summary>
		public String Value
		{
			get
			{
				return _value;
			}
			set
			{
				if (_value != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Value");
					DataObjectImpl.SetValue<String>(this, ValueProperty, value, null, ref _value);
				}
			}
		}
		#endregion // Data Properties
	    
		#endregion // Public Members

		#region Private Members

        private void Initialize()
        {
            this.Value = string.Empty;
        }

        private static void _LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(PropertyProperty);
            collection.Add(ValueProperty);
        }

        #endregion // Private Members        		
	}
}
