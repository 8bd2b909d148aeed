using System.CodeDom.Compiler;
using System;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// Represents a <see cref="DataType"/> as an enumeration of one or more named primitive values.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class DataEnumType : DataType
    {
        #region Members

        #region static Members

        #region Static metadata start

        /// <summary>
        /// Defines a data type instance for the data type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Models.Data", "DataEnumType", DataTypeKind.CompositeType, typeof(DataEnumType), typeof(DataType),
        	null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);

        /// <summary>
        /// Gets data property used to get or set the enum type flags setting.
        /// </summary>
        public static readonly DataProperty FlagsProperty = DataProperty.Create(DataTypeInstance, "Flags", typeof(bool), false);

        /// <summary>
        /// Gets data property used to get or set the enum values.
        /// </summary>
        public static readonly DataProperty ValuesProperty = DataProperty.Create(DataTypeInstance, "Values", typeof(DataCollection<DataEnumValue>), null);

        #endregion Static metadata start

        #endregion Static members

        private bool _flags;
        private DataCollection<DataEnumValue> _values;

        #endregion // Members

        #region Methods

        #region Private/Internal Methods

        protected virtual void OnLoadValues(DataCollection<DataEnumValue> collection)
        {
        }

        private void OnValuesCollectionCreated(DataCollection<DataEnumValue> collection)
        {
            OnLoadValues(collection);
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;

            collection.Add(FlagsProperty);
            collection.Add(ValuesProperty);
        }

        #endregion // Private/Internal Methods

        #endregion // Methods

        #region Instance class members

        #region Instance overrides

        /// <summary>
        /// Gets the DataType definition for this instance.
        /// </summary>
        /// <returns>The underlying DataType.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(Serialization.IDataPropertyWriter writer)
        {
            writer.WriteBool(DataEnumType.FlagsProperty, _flags);
            writer.WriteCollection(DataEnumType.ValuesProperty, _values);

            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (prop == FlagsProperty) return Flags;
                    break;
                case 6:
                    if (prop == ValuesProperty) return Values;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (prop == FlagsProperty) { Flags = (bool)value; return; }
                    break;
                case 6:
                    if (prop == ValuesProperty) DataObjectImpl.ThrowCannotSetCollectionProperty("Values"); break;
            }

            base.SetValue(prop, value);
        }

        #endregion // Instance overrides

        #region Instance properties

        public bool Flags
        {
            get { return _flags; }
            set
            {
                if (_flags != value)
                {
                    DataObjectImpl.SetValue<bool>(this, FlagsProperty, value, null, ref _flags);
                }
            }
        }

        public DataCollection<DataEnumValue> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new DataCollection<DataEnumValue>(this, ValuesProperty);
                    
                    OnValuesCollectionCreated(_values);

                    DataObjectImpl.NotifyCollectionCreated(this, ValuesProperty, _values);
                }

                 return _values;
            }
        }

        #endregion // Instance properties

        #endregion // Instance class members
    }
}
