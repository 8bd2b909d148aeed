namespace Infragistics.Prototypes.Model
{
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using System;
    
    /// <summary>
    /// Stores information about promotions.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Promotion : DataObject
    {
        private string _id;
        private DateTime _dontShowBefore;

        /// <summary>
        /// Represents the <see cref="DataType"/> instance for <see cref="Promotion"/>.
        /// </summary>
        /// <remarks>
        /// This is a static property for <see cref="DataObject"/> types that is used throughout
        /// the type system as a representation of this type ('MetaDataType').
        /// </remarks>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model", "Promotion", DataTypeKind.DataObject, typeof(Promotion), typeof(DataObject), null, t => new Promotion(), LoadTypeMembers, null);

        /// <summary>
        /// Identifies the Id property for the <see cref="Promotion"/> type.
        /// </summary>
        public static readonly DataProperty IdProperty = DataProperty.Create(DataTypeInstance, "Id", typeof(string), (object)string.Empty, (DataPropertyFlags) 0);
        /// <summary>
        /// Identifies the DontShowBefore property for the <see cref="Promotion"/> type.
        /// </summary>
        public static readonly DataProperty DontShowBeforeProperty = DataProperty.Create(DataTypeInstance, "DontShowBefore", typeof(DateTime), (object)DateTime.MinValue, (DataPropertyFlags) 0);

        /// <summary>
        /// Initializes a new instance of the <see cref="Promotion"/> type.
        /// </summary>
        public Promotion()
        {
            this.Initialize();
        }

        /// <summary>
        /// Loads the set of data members for this type.
        /// </summary>
        /// <param name="type">The data type.</param>
        /// <param name="collection">The collection to populate.</param>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(IdProperty);
            collection.Add(DontShowBeforeProperty);
        }

        /// <summary>
        /// When implemented in a derived class, gets the <see cref="T:Infragistics.Models.Data.DataType"/> for the .
        /// </summary>
        /// <returns>
        /// The <see cref="T:Infragistics.Models.Data.DataType"/> for the current instance.
        /// </returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// When implemented by a derived type, handles writing the values to the <see cref="T:Infragistics.Models.Data.IDataPropertyWriter"/>.
        /// </summary>
        /// <param name="writer">
        /// An <see cref="T:Infragistics.Models.Data.IDataPropertyWriter"/> that can be used to write the instance's properties.
        /// </param>
        /// <remarks>
        /// When a derived type overrides this method, it must call the base implementation to ensure
        /// that properties defined in the parent type are also included.
        /// </remarks>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(Promotion.IdProperty, _id);
            writer.WriteDateTime(Promotion.DontShowBeforeProperty, _dontShowBefore);
            base.WriteValues(writer);
        }

        /// <summary>
        /// Gets the value of a property.
        /// </summary>
        /// <param name="prop">Identifies the property for which to get the value.</param>
        /// <param name="createDefaultInstance">Indicates if an invalid default instance should be created for the property.</param>
        /// <returns>The value of the specified property.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            DataMember dataMember = prop;

            switch (dataMember.Name.Length)
            {
                case 2:
                    if (prop == IdProperty)
                        return this.Id;
                    break;
                case 14:
                    if (prop == DontShowBeforeProperty)
                        return this.DontShowBefore;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the value of a property.
        /// </summary>
        /// <param name="prop">Identifies the property for which to set the value.</param>
        /// <param name="value">The new value of the property.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            DataMember dataMember = prop;

            switch (dataMember.Name.Length)
            {
                case 2:
                    if (prop == IdProperty)
                    {
                        this.Id = (string)value;
                        return;
                    }
                    break;
                case 14:
                    if (prop == DontShowBeforeProperty)
                    {
                        this.DontShowBefore = (DateTime)value;
                        return;
                    }
                    break;
            }


            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            this.Id = string.Empty;
        }

        /// <summary>
        /// Gets/sets the value of the Id property.
        /// </summary>
        public string Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Id");
                    DataObjectImpl.SetValue(this, Promotion.IdProperty, (string)value, null, ref _id);
                }
            }
        }

        /// <summary>
        /// Gets/sets the value of the DontShowBefore property.
        /// </summary>
        public DateTime DontShowBefore
        {
            get { return _dontShowBefore; }
            set
            {
                if (_dontShowBefore != value)
                {
                    DataObjectImpl.SetValue(this, Promotion.DontShowBeforeProperty, (DateTime)value, null, ref _dontShowBefore);
                }
            }
        }

    }
    
}
