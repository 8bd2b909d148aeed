namespace Infragistics.Models.Data
{
    using System;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Models.Data.Bindings;
    using System.ComponentModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]    public partial class DataEnumType : DataType
    {

        #region Data Type

        /// <summary>
        /// Data type for <see cref="DataEnumType" /> model.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Models.Data", /*Namespace*/
            "DataEnumType", /*Name*/
            DataTypeKind.CompositeType, /*Kind*/
            typeof(DataEnumType), /*Type*/
            typeof(DataType), /*BaseType*/
            null, /*Subclasses*/
            DataObjectImpl.ThrowCreateInstanceNotSupported, /* Create instance method */
            LoadTypeMembers, /*Load type members method*/ 
            null /*ValueSerializer*/);
        private bool _flags;
        private DataCollection<DataEnumValue> _values;
        /// <summary>
        /// Notifies that the specified collection was created which indicates to the implementing class that it should
        /// initialize it with specific values.
        /// </summary>
        /// <param name="collection">The collection which was initialized by the property getter.</param>
        /// <remarks>
        /// Raised from <see cref="Values" />.
        /// </remarks>
        protected virtual void OnLoadValues(DataCollection<DataEnumValue> collection)
        {

        }

        private void OnValuesCollectionCreated(DataCollection<DataEnumValue> collection)
        {
            OnLoadValues(collection);
        }

        /// <summary>
        /// Called when the data type needs to load the members for the type. 
        /// This implementation manages the 2 constant members of the type.
        /// </summary>
        /// <param name="type">The data type.</param>
        /// <param name="collection">The data collection of members.</param>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(FlagsProperty);
            collection.Add(ValuesProperty);
        }

        /// <summary>
        /// Gets the data type of <see cref="DataEnumType" />.
        /// </summary>
        /// <returns></returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Writes the property values of <see cref="DataEnumType" /> with a specified writer.
        /// </summary>
        /// <param name="writer">The writer to use for writing the property values.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteBool(FlagsProperty, this._flags);
            writer.WriteCollection(ValuesProperty, this.Values);
            base.WriteValues(writer);
        }

        /// <summary>
        /// Gets the value of the property.
        /// </summary>
        /// <param name="prop">The data property.</param>
        /// <param name="createDefaultInstance">
        /// If set to <c>true</c> creates default instance of the value, otherwise returns <c>null</c> 
        /// if the value is uninitialized.
        /// </param>
        /// <returns>The value of the property or <c>null</c>.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length) { 
                case 5:
                    if (prop == FlagsProperty) {
                        return this.Flags;
                    }
                break;
                case 6:
                    if (prop == ValuesProperty) {
                        return this.Values;
                    }
                break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the property value.
        /// </summary>
        /// <param name="prop">The data property.</param>
        /// <param name="value">The value to set.</param>
        protected override void SetValue(DataProperty prop, object value) { 
            switch (prop.Name.Length) { 
                case 5:
                    if (prop == FlagsProperty) {
                        this.Flags = (bool)value;
                        return;
                    }
                break;
                case 6:
                    if (prop == ValuesProperty) {
                        DataObjectImpl.ThrowCannotSetCollectionProperty("Values");
                    }
                break;
            }
            base.SetValue(prop, value);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a bool value that indicates whether the values of the enum can be combined using binary or.
        /// </summary>
        public bool Flags
        {
            get
            {
                return _flags;
            }
            set
            {
                if (_flags != value)
                {
                    ((DataObject)this).SetValue(FlagsProperty, value, null, ref _flags);
                }
            }
        }
        /// <summary>
        /// The list names and optional values of the enum type instance type.
        /// </summary>
        public DataCollection<DataEnumValue> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new DataCollection<DataEnumValue>(this, ValuesProperty);
                    OnValuesCollectionCreated(_values);
                }
                return _values;
            }
        }
        #endregion
        #region Constant Members
        /// <summary>
        /// Gets the Flags constant DataProperty instance.
        /// </summary>
        /// <seealso cref="Flags"/>
        public static readonly DataProperty FlagsProperty = DataProperty.Create(DataTypeInstance, 
            "Flags", 
            typeof(bool),
            false,
            DataPropertyFlags.None);
        /// <summary>
        /// Gets the Values constant DataProperty instance.
        /// </summary>
        /// <seealso cref="Values"/>
        public static readonly DataProperty ValuesProperty = DataProperty.Create(DataTypeInstance, 
            "Values", 
            typeof(DataCollection<DataEnumValue>),
            null,
            DataPropertyFlags.None);
        #endregion
        #region Methods
        #endregion
    }
}
