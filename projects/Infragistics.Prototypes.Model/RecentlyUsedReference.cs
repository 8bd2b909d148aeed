namespace Infragistics.Prototypes.Model
{
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using System;
    
    /// <summary>
    /// Defines details about a doc that was used most recently.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class RecentlyUsedReference : DataObject
    {
        private DocRef _reference;
        private DateTime _lastOpened;
        private bool _isOpened;
        private bool _isSelected;
        private bool _isLoose;

        /// <summary>
        /// Represents the <see cref="DataType"/> instance for <see cref="RecentlyUsedReference"/>.
        /// </summary>
        /// <remarks>
        /// This is a static property for <see cref="DataObject"/> types that is used throughout
        /// the type system as a representation of this type ('MetaDataType').
        /// </remarks>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model", "RecentlyUsedReference", DataTypeKind.DataObject, typeof(RecentlyUsedReference), typeof(DataObject), null, t => new RecentlyUsedReference(), LoadTypeMembers, null);

        /// <summary>
        /// Identifies the Reference property for the <see cref="RecentlyUsedReference"/> type.
        /// </summary>
        public static readonly DataProperty ReferenceProperty = DataProperty.Create(DataTypeInstance, "Reference", DocRefDataType.Instance, (object)null, (DataPropertyFlags) 0);
        /// <summary>
        /// Identifies the LastOpened property for the <see cref="RecentlyUsedReference"/> type.
        /// </summary>
        public static readonly DataProperty LastOpenedProperty = DataProperty.Create(DataTypeInstance, "LastOpened", typeof(DateTime), (object)DateTime.MinValue, (DataPropertyFlags) 0);
        /// <summary>
        /// Identifies the IsOpened property for the <see cref="RecentlyUsedReference"/> type.
        /// </summary>
        public static readonly DataProperty IsOpenedProperty = DataProperty.Create(DataTypeInstance, "IsOpened", typeof(bool), (object)false, (DataPropertyFlags) 0);
        /// <summary>
        /// Identifies the IsSelected property for the <see cref="RecentlyUsedReference"/> type.
        /// </summary>
        public static readonly DataProperty IsSelectedProperty = DataProperty.Create(DataTypeInstance, "IsSelected", typeof(bool), (object)false, (DataPropertyFlags) 0);
        /// <summary>
        /// Identifies the IsLoose property for the <see cref="RecentlyUsedReference"/> type.
        /// </summary>
        public static readonly DataProperty IsLooseProperty = DataProperty.Create(DataTypeInstance, "IsLoose", typeof(bool), (object)false, (DataPropertyFlags) 0);

        /// <summary>
        /// Initializes a new instance of the <see cref="RecentlyUsedReference"/> type.
        /// </summary>
        public RecentlyUsedReference()
        {
        }

        /// <summary>
        /// Loads the set of data members for this type.
        /// </summary>
        /// <param name="type">The data type.</param>
        /// <param name="collection">The collection to populate.</param>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 5;
            collection.Add(ReferenceProperty);
            collection.Add(LastOpenedProperty);
            collection.Add(IsOpenedProperty);
            collection.Add(IsSelectedProperty);
            collection.Add(IsLooseProperty);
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
            writer.WriteObject(RecentlyUsedReference.ReferenceProperty, _reference);
            writer.WriteDateTime(RecentlyUsedReference.LastOpenedProperty, _lastOpened);
            writer.WriteBool(RecentlyUsedReference.IsOpenedProperty, _isOpened);
            writer.WriteBool(RecentlyUsedReference.IsSelectedProperty, _isSelected);
            writer.WriteBool(RecentlyUsedReference.IsLooseProperty, _isLoose);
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
                case 7:
                    if (prop == IsLooseProperty)
                        return this.IsLoose;
                    break;
                case 8:
                    if (prop == IsOpenedProperty)
                        return this.IsOpened;
                    break;
                case 9:
                    if (prop == ReferenceProperty)
                        return this.Reference;
                    break;
                case 10:
                    if (prop == LastOpenedProperty)
                        return this.LastOpened;
                    if (prop == IsSelectedProperty)
                        return this.IsSelected;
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
                case 7:
                    if (prop == IsLooseProperty)
                    {
                        this.IsLoose = (bool)value;
                        return;
                    }
                    break;
                case 8:
                    if (prop == IsOpenedProperty)
                    {
                        this.IsOpened = (bool)value;
                        return;
                    }
                    break;
                case 9:
                    if (prop == ReferenceProperty)
                    {
                        this.Reference = (DocRef)value;
                        return;
                    }
                    break;
                case 10:
                    if (prop == LastOpenedProperty)
                    {
                        this.LastOpened = (DateTime)value;
                        return;
                    }
                    if (prop == IsSelectedProperty)
                    {
                        this.IsSelected = (bool)value;
                        return;
                    }
                    break;
            }


            base.SetValue(prop, value);
        }

        /// <summary>
        /// Gets/sets the value of the Reference property.
        /// </summary>
        public DocRef Reference
        {
            get { return _reference; }
            set
            {
                if (_reference != value)
                {
                    DataObjectImpl.SetValue(this, RecentlyUsedReference.ReferenceProperty, (DocRef)value, null, ref _reference);
                }
            }
        }

        /// <summary>
        /// Gets/sets the value of the LastOpened property.
        /// </summary>
        public DateTime LastOpened
        {
            get { return _lastOpened; }
            set
            {
                if (_lastOpened != value)
                {
                    DataObjectImpl.SetValue(this, RecentlyUsedReference.LastOpenedProperty, (DateTime)value, null, ref _lastOpened);
                }
            }
        }

        /// <summary>
        /// Gets/sets the value of the IsOpened property.
        /// </summary>
        public bool IsOpened
        {
            get { return _isOpened; }
            set
            {
                if (_isOpened != value)
                {
                    DataObjectImpl.SetValue(this, RecentlyUsedReference.IsOpenedProperty, (bool)value, null, ref _isOpened);
                }
            }
        }

        /// <summary>
        /// Gets/sets the value of the IsSelected property.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    DataObjectImpl.SetValue(this, RecentlyUsedReference.IsSelectedProperty, (bool)value, null, ref _isSelected);
                }
            }
        }

        /// <summary>
        /// Gets/sets the value of the IsLoose property.
        /// </summary>
        public bool IsLoose
        {
            get { return _isLoose; }
            set
            {
                if (_isLoose != value)
                {
                    DataObjectImpl.SetValue(this, RecentlyUsedReference.IsLooseProperty, (bool)value, null, ref _isLoose);
                }
            }
        }

    }
    
}
