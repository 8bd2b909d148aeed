namespace Infragistics.Models.Data
{
    using System;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Models.Data.Bindings;
    using System.ComponentModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]    public class DataProperty : DataMember
    {

        #region Data Type

        /// <summary>
        /// Data type for <see cref="DataProperty" /> model.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Models.Data", /*Namespace*/
            "DataProperty", /*Name*/
            DataTypeKind.CompositeType, /*Kind*/
            typeof(DataProperty), /*Type*/
            typeof(DataMember), /*BaseType*/
            null, /*Subclasses*/
            t => new DataProperty(), /* Create instance method */
            LoadTypeMembers, /*Load type members method*/ 
            new DataPropertySerializer() /*ValueSerializer*/);
        private DataType _type;
        private readonly System.Type _instanceType;
        private readonly DataPropertyFlags _flags;
        private readonly object _defaultValue;

        /// <summary>
        /// Called when the data type needs to load the members for the type. 
        /// This implementation manages the 1 constant member of the type.
        /// </summary>
        /// <param name="type">The data type.</param>
        /// <param name="collection">The data collection of members.</param>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(TypeProperty);
        }

        /// <summary>
        /// Gets the data type of <see cref="DataProperty" />.
        /// </summary>
        /// <returns></returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Writes the property values of <see cref="DataProperty" /> with a specified writer.
        /// </summary>
        /// <param name="writer">The writer to use for writing the property values.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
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
                case 4:
                    if (prop == TypeProperty) {
                        return this.Type;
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
                case 4:
                    if (prop == TypeProperty) {
                        this.Type = (DataType)value;
                        return;
                    }
                break;
            }
            base.SetValue(prop, value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataProperty"/> class.
        /// </summary>
        public DataProperty()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataProperty"/> class with the specified arguments.
        /// </summary>
        /// <param name="ownerDataType">The data type of the owner of this property.</param>
        /// <param name="name">The name of the property.</param>
        /// <param name="instanceType">The instance type of the property (initialized only if there's no <paramref name="dataType"/> specified).</param>
        /// <param name="dataType">The data type of the property (initialized only if there's no <paramref name="instanceType"/> specified).</param>
        /// <param name="defaultValue">The default value for the property.</param>
        /// <param name="flags">The flags of the property.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="ownerDataType"/> is null.<br />
        /// -or-<br />
        /// <paramref name="name"/> is null.<br/>
        /// -or-<br/>
        /// <paramref name="instanceType"/> is null.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="name"/> is not a valid identifier.
        /// </exception>
        protected DataProperty(
            DataType ownerDataType, 
            string name,
            System.Type instanceType,
            DataType dataType,
            object defaultValue, 
            DataPropertyFlags flags)
            : base(ownerDataType, name)
        {
            DataContract.NotNull(instanceType, "instanceType");
            _type = dataType;
            _instanceType = instanceType;
            _flags = flags;

            _flags = flags;
            _defaultValue = defaultValue;
        }

        /// <summary>
        /// Gets the flags of this data property.
        /// </summary>
        public DataPropertyFlags Flags
        {
            get
            {
                return _flags;
            }
        }

        /// <summary>
        /// Gets a value indicating if this property is calculated.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this property is calculated; otherwise, <c>false</c>.
        /// </value>
        public bool IsCalculated
        {
            get
            {
                return (this.Flags & (DataPropertyFlags.Calculated | DataPropertyFlags.Parent | DataPropertyFlags.ParentProperty)) != 0;
            }
        }
        /// <summary>
        /// Gets a value indicating whether this property is read write calculated, i.e. it translates a read only
        /// value to underlying values that are themselves settable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this property is calculated; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadWriteCalculated
        {
            get
            {
                return (this.Flags & DataPropertyFlags.ReadWriteCalculated) != 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this property can be cloned.
        /// </summary>
        /// <value><c>true</c> if this property can be cloned; otherwise, <c>false</c>.</value>
        public bool IsCloneable
        {
            get
            {
                return !IsCalculated && (Flags & DataPropertyFlags.NotCloneable) == 0;
            }
        }
        /// <summary>
        /// Gets a value indicating whether this property is an extension property.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this property is extension; otherwise, <c>false</c>.
        /// </value>
        public bool IsExtension
        {
            get
            {
                return (this.Flags & DataPropertyFlags.Extension) != 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this property is read only and cannot be set directly or through a binding.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this property is read only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly
        {
            get
            {
                return (this.Flags & DataPropertyFlags.ReadOnly) != 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this is a parent property that represents the data parent of this object.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this property represents the parent; otherwise, <c>false</c>.
        /// </value>
        public bool IsParent
        {
            get
            {
                return (this.Flags & DataPropertyFlags.Parent) != 0;
            }
        }
        /// <summary>
        /// Gets a value indicating whether this this is a parent property that returns the parent
        /// of the property rather than parent itself.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this is a parent property; otherwise, <c>false</c>.
        /// </value>
        public bool IsParentProperty
        {
            get
            {
                return (this.Flags & DataPropertyFlags.ParentProperty) != 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this property is persistent and serialized with the object.
        /// </summary>
        /// <value><c>true</c> if this property is persistent; otherwise, <c>false</c>.</value>
        public bool IsPersistent
        {
            get
            {
                return !IsCalculated && (Flags & DataPropertyFlags.NotPersistent) == 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether setting the property informs the object about its parent.
        /// </summary>
        /// <value><c>true</c> if this instance is set parent; otherwise, <c>false</c>.</value>
        public bool IsSetParent
        {
            get
            {
                return !IsCalculated && (Flags & DataPropertyFlags.NotSetParent) == 0;
            }
        }
        /// <summary>
        /// Gets a value indicating whether this property is undoable.
        /// </summary>
        /// <value><c>true</c> if this property is undoable; otherwise, <c>false</c>.</value>
        public bool IsUndoable
        {
            get
            {
                return !IsCalculated && (Flags & DataPropertyFlags.NotUndoable) == 0;
            }
        }
        /// <summary>
        /// Gets a value indicating whether this property is a weak reference property.
        /// </summary>
        /// <value><c>true</c> if this property is weak; otherwise, <c>false</c>.</value>
        public bool IsWeak
        {
            get
            {
                return (this.Flags & DataPropertyFlags.Weak) != 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this is an event command property.
        /// </summary>
        /// <value><c>true</c> if this is an event command property; otherwise, <c>false</c>.</value>
        public bool IsEventCommand
        {
            get
            {
                return (this.Flags & DataPropertyFlags.EventCommand) != 0;
            }
        }
        /// <summary>
        /// Gets a value indicating whether this is a hidden property whose value is not displayed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this is a hidden property; otherwise, <c>false</c>.
        /// </value>
        public bool IsHidden
        {
            get
            {
                return (this.Flags & DataPropertyFlags.Hidden) != 0;
            }
        }

        /// <summary>
        /// Gets the data type of this property.
        /// </summary>
        public DataType Type
        {
            get
            {
                if (_type == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref _type, DataTypeCatalog.GetDataType(_instanceType), null);
                }
                return _type;
            }
            private set
            {
                if (_type != value)
                {
                    ((DataObject)this).SetValue(TypeProperty, value, null, ref _type);
                }
            }
        }
        /// <summary>
        /// Gets the type of this member: property, method or event.
        /// </summary>
        public override DataMemberType MemberType
        {
            get
            {
                return DataMemberType.Property;
            }
        }

        #endregion

        #region Properties
        #endregion

        #region Constant Members
        /// <summary>
        /// Gets the Type constant DataProperty instance.
        /// </summary>
        /// <seealso cref="Type"/>
        public static readonly DataProperty TypeProperty = Create(DataTypeInstance, 
            "Type", 
            typeof(DataType),
            null,
            DataPropertyFlags.ReadOnly | DataPropertyFlags.Hidden);
        #endregion
        #region Methods

        #region Factory methods
        /// <summary>
        /// Creates and initializes a new instance of the <see cref="DataProperty" /> class.
        /// </summary>
        /// <param name="ownerDataType">The data type of the owner of this property.</param>
        /// <param name="name">The name of the property.</param>
        /// <param name="instanceType">The type of the instance.</param>
        /// <param name="defaultValue">The default value for the property.</param>
        /// <param name="flags">The flags of the property.</param>
        /// <returns>A new instance of the <see cref="DataProperty" /> class.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="ownerDataType" /> is null.<br />-or-<br />
        /// <paramref name="name" /> is null.<br />-or-<br />
        /// <paramref name="instanceType" /> is null.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="name" /> is not a valid identifier.
        /// </exception>
        public static DataProperty Create(
            DataType ownerDataType, 
            string name,
            Type instanceType,
            object defaultValue = null, 
            DataPropertyFlags flags = DataPropertyFlags.None)
        {
            return new DataProperty(ownerDataType, name, instanceType, null, defaultValue, flags);
        }

        /// <summary>
        /// Creates and initializes a new instance of the <see cref="DataProperty" /> class.
        /// </summary>
        /// <param name="ownerDataType">The data type of the owner of this property.</param>
        /// <param name="name">The name of the property.</param>
        /// <param name="dataType">The data type for the values of this property.</param>
        /// <param name="defaultValue">The default value for the property.</param>
        /// <param name="flags">The flags of the property.</param>
        /// <returns>A new instance of the <see cref="DataProperty" /> class.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="ownerDataType" /> is null.<br />-or-<br />
        /// <paramref name="name" /> is null.<br />-or-<br />
        /// <paramref name="dataType" /> is null.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="name" /> is not a valid identifier.
        /// </exception>
        public static DataProperty Create(
            DataType ownerDataType, 
            string name,
            DataType dataType,
            object defaultValue, 
            DataPropertyFlags flags = DataPropertyFlags.None)
        {
            return new DataProperty(ownerDataType, name, dataType.InstanceType, dataType, defaultValue, flags);
        }

        /// <summary>
        /// Creates and initializes a new instance of the <see cref="DataProperty" /> class and allows
        /// to specify custom validation logic for extension properties. The validation logic is executed
        /// everytime the property value is set.
        /// </summary>
        /// <typeparam name="TValue">The typeof the property value.</typeparam>
        /// <param name="ownerDataType">The data type of the owner of this property.</param>
        /// <param name="name">The name of the property.</param>
        /// <param name="instanceType">The type of the instance.</param>
        /// <param name="defaultValue">The default value for the property.</param>
        /// <param name="flags">The flags of the property that must include <see cref="DataPropertyFlags.Extension"/>.</param>
        /// <param name="validate">The validate method, called multiple times as a simple way to construct constraints.</param>
        /// <returns>A new instance of the <see cref="DataProperty"/> class.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="ownerDataType" /> is null.<br />-or-<br />
        /// <paramref name="name" /> is null.
        /// <paramref name="instanceType" /> is null.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="name" /> is not a valid identifier.</exception>
        public static DataProperty Create<TValue>(
            DataType ownerDataType,
            string name,
            System.Type instanceType,
            TValue defaultValue,
            DataPropertyFlags flags,
            Action<DataObject, TValue> validate)
        {
            if (validate != null)
            {
                return new DataPropertyValidateExtension<TValue>(ownerDataType, name, instanceType, null, defaultValue, flags, validate);
            }

            return Create(ownerDataType, name, instanceType, defaultValue, flags);
        }

        /// <summary>
        /// Creates and initializes a new instance of the <see cref="DataProperty" /> class and allows
        /// to specify custom validation logic for extension properties. The validation logic is executed
        /// everytime the property value is set.
        /// </summary>
        /// <typeparam name="TValue">The typeof the property value.</typeparam>
        /// <param name="ownerDataType">The data type of the owner of this property.</param>
        /// <param name="name">The name of the property.</param>
        /// <param name="dataType">The data type for the values of this property.</param>
        /// <param name="defaultValue">The default value for the property.</param>
        /// <param name="flags">The flags of the property that must include <see cref="DataPropertyFlags.Extension"/>.</param>
        /// <param name="validate">The validate method, called multiple times as a simple way to construct constraints.</param>
        /// <returns>A new instance of the <see cref="DataProperty"/> class.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="ownerDataType" /> is null.<br />-or-<br />
        /// <paramref name="name" /> is null.
        /// <paramref name="dataType" /> is null.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="name" /> is not a valid identifier.</exception>
        public static DataProperty Create<TValue>(
            DataType ownerDataType,
            string name,
            DataType dataType,
            TValue defaultValue,
            DataPropertyFlags flags, 
            Action<DataObject, TValue> validate)
        {
            if (validate != null)
            {
                return new DataPropertyValidateExtension<TValue>(ownerDataType, name, dataType.InstanceType, dataType, defaultValue, flags, validate);
            }

            return Create(ownerDataType, name, dataType, defaultValue, flags);
        }

        /// <summary>
        /// Creates and initializes a new instance of the <see cref="DataProperty" /> class and allows
        /// to specify custom implementation for method that provides the default value for the property.
        /// </summary>
        /// <typeparam name="TOwner">The type of the property owner.</typeparam>
        /// <typeparam name="TValue">The typeof the property value.</typeparam>
        /// <param name="ownerDataType">The data type of the owner of this property.</param>
        /// <param name="name">The name of the property.</param>
        /// <param name="dataType">The data type for the values of this property.</param>
        /// <param name="defaultValue">The implementation that provides the default value for the property.</param>
        /// <param name="flags">The flags of the property.</param>
        /// <returns>A new instance of the <see cref="DataProperty"/> class.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="ownerDataType" /> is null.<br />-or-<br />
        /// <paramref name="name" /> is null.
        /// <paramref name="dataType" /> is null.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="name" /> is not a valid identifier.</exception>
        public static DataProperty Create<TOwner, TValue>(
            DataType ownerDataType,
            string name,
            DataType dataType,
            Func<TOwner, TValue> defaultValue,
            DataPropertyFlags flags)
            where TOwner : DataObject
        {
            if (ownerDataType.InstanceType != typeof(TOwner) && !flags.HasFlag(DataPropertyFlags.Extension))
            {
                throw new ArgumentException("Owner data type instance must match the property TOwner type.");
            }
            return new CustomDefaultDataProperty<TOwner, TValue>(ownerDataType, name, typeof(TValue), dataType, defaultValue, flags);
        }

        /// <summary>
        /// Creates and initializes a new instance of the <see cref="DataProperty" /> class and allows
        /// to specify custom implementation for method that provides the default value for the property.
        /// </summary>
        /// <typeparam name="TOwner">The type of the property owner.</typeparam>
        /// <typeparam name="TValue">The typeof the property value.</typeparam>
        /// <param name="ownerDataType">The data type of the owner of this property.</param>
        /// <param name="name">The name of the property.</param>
        /// <param name="dataType">The data type for the values of this property.</param>
        /// <param name="defaultValue">The implementation that provides the default value for the property.</param>
        /// <param name="flags">The flags of the property.</param>
        /// <param name="validate">The validate method, called multiple times as a simple way to construct constraints.</param>
        /// <returns>A new instance of the <see cref="DataProperty"/> class.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="ownerDataType" /> is null.<br />-or-<br />
        /// <paramref name="name" /> is null.
        /// <paramref name="dataType" /> is null.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="name" /> is not a valid identifier.</exception>
        public static DataProperty Create<TOwner, TValue>(
            DataType ownerDataType,
            string name,
            DataType dataType,
            Func<TOwner, TValue> defaultValue,
            DataPropertyFlags flags,
            Action<DataObject, TValue> validate)
            where TOwner : DataObject
        {
            if (ownerDataType.InstanceType != typeof(TOwner))
            {
                throw new ArgumentException("Owner data type instance must match the property TOwner type.");
            }

            if (validate != null)
            {
                return new ValidateCustomDefaultDataProperty<TOwner, TValue>(ownerDataType, 
                    name, typeof(TValue), dataType, defaultValue, flags, validate);
            }

            return Create(ownerDataType,
                name,
                dataType,
                defaultValue,
                flags);
        }

        /// <summary>
        /// Creates and initializes a new instance of the <see cref="DataProperty" /> class and allows
        /// to specify custom implementation for method that provides the default value for the property.
        /// </summary>
        /// <typeparam name="TOwner">The type of the property owner.</typeparam>
        /// <typeparam name="TValue">The typeof the property value.</typeparam>
        /// <param name="ownerDataType">The data type of the owner of this property.</param>
        /// <param name="name">The name of the property.</param>
        /// <param name="defaultValue">The implementation that provides the default value for the property.</param>
        /// <param name="flags">The flags of the property.</param>
        /// <returns>A new instance of the <see cref="DataProperty"/> class.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="ownerDataType" /> is null.<br />-or-<br />
        /// <paramref name="name" /> is null.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="name" /> is not a valid identifier.</exception>
        public static DataProperty Create<TOwner, TValue>(
            DataType ownerDataType,
            string name,
            Func<TOwner, TValue> defaultValue,
            DataPropertyFlags flags)
            where TOwner : DataObject
        {
            if (ownerDataType.InstanceType != typeof(TOwner))
            {
                throw new ArgumentException("Owner data type instance must match the property TOwner type.");
            }
            return new CustomDefaultDataProperty<TOwner, TValue>(ownerDataType, name, typeof(TValue), null, defaultValue, flags);
        }

        /// <summary>
        /// Creates and initializes a new instance of the <see cref="DataProperty" /> class and allows
        /// to specify custom implementation for method that provides the default value for the property.
        /// </summary>
        /// <typeparam name="TOwner">The type of the property owner.</typeparam>
        /// <typeparam name="TValue">The typeof the property value.</typeparam>
        /// <param name="ownerDataType">The data type of the owner of this property.</param>
        /// <param name="dataType">The data type for the values of this property.</param>
        /// <param name="name">The name of the property.</param>
        /// <param name="defaultValue">The implementation that provides the default value for the property.</param>
        /// <param name="flags">The flags of the property.</param>
        /// <param name="validate">The validate method, called multiple times as a simple way to construct constraints.</param>
        /// <returns>A new instance of the <see cref="DataProperty"/> class.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="ownerDataType" /> is null.<br />-or-<br />
        /// <paramref name="name" /> is null.
        /// <paramref name="dataType" /> is null.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="name" /> is not a valid identifier.</exception>
        public static DataProperty Create<TOwner, TValue>(
            DataType ownerDataType,
            DataType dataType,
            string name,
            Func<TOwner, TValue> defaultValue,
            DataPropertyFlags flags,
            Action<DataObject, TValue> validate)
            where TOwner : DataObject
        {
            if (ownerDataType.InstanceType != typeof(TOwner))
            {
                throw new ArgumentException("Owner data type instance must match the property TOwner type.");
            }

            if (validate != null)
            {
                return new ValidateCustomDefaultDataProperty<TOwner, TValue>(ownerDataType,
                    name, typeof(TValue), dataType, defaultValue, flags, validate);
            }

            return Create(ownerDataType,
                name,
                dataType,
                defaultValue,
                flags);
        }

        /// <summary>
        /// Creates and initializes a new instance of the <see cref="DataProperty" /> class and allows
        /// to specify custom implementation for method that provides the default value for the property.
        /// </summary>
        /// <typeparam name="TOwner">The type of the property owner.</typeparam>
        /// <typeparam name="TValue">The typeof the property value.</typeparam>
        /// <param name="ownerDataType">The data type of the owner of this property.</param>
        /// <param name="name">The name of the property.</param>
        /// <param name="defaultValue">The implementation that provides the default value for the property.</param>
        /// <param name="flags">The flags of the property.</param>
        /// <param name="validate">The validate method, called multiple times as a simple way to construct constraints.</param>
        /// <returns>A new instance of the <see cref="DataProperty"/> class.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="ownerDataType" /> is null.<br />-or-<br />
        /// <paramref name="name" /> is null.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="name" /> is not a valid identifier.</exception>
        public static DataProperty Create<TOwner, TValue>(
            DataType ownerDataType,
            string name,
            Func<TOwner, TValue> defaultValue,
            DataPropertyFlags flags,
            Action<DataObject, TValue> validate)
            where TOwner : DataObject
        {
            if (ownerDataType.InstanceType != typeof(TOwner))
            {
                throw new ArgumentException("Owner data type instance must match the property TOwner type.");
            }

            if (validate != null)
            {
                return new ValidateCustomDefaultDataProperty<TOwner, TValue>(ownerDataType,
                    name, typeof(TValue), null, defaultValue, flags, validate);
            }

            return Create(ownerDataType,
                name,
                defaultValue,
                flags);
        }

        #endregion

        #region Default Value
        /// <summary>
        /// Returns the default value of the property.
        /// </summary>
        /// <param name="obj">The object to get the default value for.</param>
        /// <returns>The default value of the property.</returns>
        public virtual object GetDefaultValue(DataObject obj)
        {
            return _defaultValue;
        }
        #endregion

        #region Get Value
        /// <summary>
        /// Gets the value of the property.
        /// </summary>
        /// <param name="obj">The data object to get the property value for.</param>
        /// <returns>The value of the property.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="obj" /> is null.</exception>
        public object GetValue(DataObject obj)
        {
            return GetValue(obj, true);
        }
        /// <summary>
        /// Gets the value of the property.
        /// </summary>
        /// <param name="obj">The data object to get the property value for.</param>
        /// <param name="createDefaultInstance">
        /// If set to <c>true</c> creates default instance of the value, otherwise returns <c>null</c> if the value
        /// is uninitialized.
        /// </param>
        /// <returns>The value of the property.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="obj" /> is null.</exception>
        public object GetValue(DataObject obj, bool createDefaultInstance)
        {
            DataContract.NotNull(obj, "obj");
            return obj.InvokeGetValue(this, createDefaultInstance);
        }
        #endregion

        /// <summary>
        /// Gets the value of this property as a string.
        /// </summary>
        /// <param name="obj">The object to whose property to get.</param>
        /// <returns>The value of the property as a string.</returns>
        public string GetValueAsString(DataObject obj)
        {
            return GetValueAsString(obj, true);
        }
        /// <summary>
        /// Gets the value of this property as a string.
        /// </summary>
        /// <param name="obj">The object to whose property to get.</param>
        /// <param name="createDefaultInstance">
        /// If set to <c>true</c> creates default instance of the value, otherwise returns <c>null</c> if the value
        /// is uninitialized.
        /// </param>
        /// <returns>The value of the property as a string.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="obj" /> is null.</exception>
        public string GetValueAsString(DataObject obj, bool createDefaultInstance)
        {
            DataContract.NotNull(obj, "obj");
            if (Type.Serializer == null)
            {
                throw new ArgumentException(SR.PropertyNotSerializableCannotGetItAsString(Name, Type.Name));
            }
            return Type.Serializer.ObjectToString(Type, GetValue(obj, createDefaultInstance));
        }

        #region Set Default Value
        /// <summary>
        /// Sets the default value for the property on the specified object.
        /// </summary>
        /// <param name="obj">The object to set the default value on.</param>
        public void SetDefaultValue(DataObject obj)
        {
            SetValue(obj, GetDefaultValue(obj));
        }
        #endregion

        /// <summary>
        /// Sets the value of the property on the specified object.
        /// </summary>
        /// <param name="obj">The object to set the property value on.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="obj" /> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentException">
        /// Specified property is read only.<br />-or-<br />
        /// <paramref name="value" /> is not valid value for this property.
        /// </exception>
        public void SetValue(DataObject obj, object value)
        {
            DataContract.NotNull(obj, "obj");
            if (IsReadOnly)
            {
                throw new ArgumentException(SR.CannotSetAValueOnAReadOnlyProperty(Name));
            }
            obj.InvokeSetValue(this, value);
        }

        /// <summary>
        /// Sets the value of this property on the specified object from its string representation.
        /// </summary>
        /// <param name="obj">The object to set the property value on.</param>
        /// <param name="value">The value of the property in its string representation.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="obj" /> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="value" /> is not valid string representation
        /// of the value of this property.</exception>
        public void SetValueFromString(DataObject obj, string value)
        {
            DataContract.NotNull(obj, "obj");
            if (Type.Serializer == null)
            {
                throw new ArgumentException(SR.PropertyNotSerializableCannotBeSetFromString(Name, Type.Name));
            }
            SetValue(obj, Type.Serializer.ObjectFromString(Type, value));
        }

        #region HasDefaultValue
        /// <summary>
        /// Gets a value indicating whether the specified object has default value for this property.
        /// </summary>
        /// <param name="obj">The object to check for the default property value.</param>
        /// <returns>
        ///   <c>true</c> if the object has default value for this property; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="obj" /> is <c>null</c>.
        /// </exception>
        public bool HasDefaultValue(DataObject obj)
        {
            DataContract.NotNull(obj, "obj");
            return obj.InvokeHasDefaultValue(this);
        }
        #endregion

        /// <summary>
        /// Resets the value of this property on the specified object.
        /// </summary>
        /// <param name="obj">The object to reset this property on.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="obj" /> is <c>null</c>.</exception>
        public void Reset(DataObject obj)
        {
            obj.InvokeReset(this);
        }

        /// <summary>
        /// Gets the string representation of this property. This is the name of the property.
        /// </summary>
        /// <returns>The property name.</returns>
        public override string ToString()
        {
            return Name;
        }

        #endregion

        #region internal methods
        /// <summary>
        /// Sets the value of the property on the specified object - read only counts.
        /// </summary>
        /// <param name="obj">The object to set the property value on.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="obj" /> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentException">
        /// Specified property is read only.<br />-or-<br />
        /// <paramref name="value" /> is not valid value for this property.
        /// </exception>
        internal void SetValueEvenReadOnly(DataObject obj, object value)
        {
            DataContract.NotNull(obj, "obj");
            obj.InvokeSetValue(this, value);
        }
        #endregion

        #region Validation

        internal void InvokeValidate(DataObject obj, object value)
        {
            OnValidate(obj, value);
        }
        /// <summary>
        /// Provides custom validation for value of extension properties. Can be used to implement a simple way
        /// to specify constraints to the property values.
        /// </summary>
        /// <param name="obj">The object on which the value is set.</param>
        /// <param name="value">The value.</param>
        protected virtual void OnValidate(DataObject obj, object value)
        {
            
        }

        private class DataPropertyValidateExtension<TValue> : DataProperty
        {
            private readonly Action<DataObject, TValue> _validate;

            public DataPropertyValidateExtension(DataType ownerDataType,
                string name,
                System.Type instanceType,
                DataType dataType,
                object defaultValue,
                DataPropertyFlags flags,
                Action<DataObject, TValue> validate)
                : base(ownerDataType, name, instanceType, dataType, defaultValue, flags)
            {
                if (!IsExtension)
                {
                    throw new ArgumentException(SR.ValidateMethodIsOnlyUsedForExtensionProperties);
                }
                _validate = validate;
            }

            protected override void OnValidate(DataObject obj, object value)
            {
                this._validate(obj, (TValue)value);
                base.OnValidate(obj, value);
            }
        }
        #endregion Validation
        #region Delegate Properties
        private class CustomDefaultDataProperty<TOwner, TValue>
            : DataProperty
            where TOwner : DataObject
        {
            private readonly Func<TOwner, TValue> _getDefaultValue;

            public CustomDefaultDataProperty(DataType ownerDataType,
                string name,
                System.Type instanceType,
                DataType dataType,
                Func<TOwner, TValue> getDefaultValue,
                DataPropertyFlags flags)
                : base(ownerDataType, name, instanceType, dataType, null, flags)
            {
                _getDefaultValue = getDefaultValue;
            }

            /// <summary>
            /// Returns the default value of the property.
            /// </summary>
            /// <param name="obj">The object to get the default value for.</param>
            /// <returns>The default value of the property.</returns>
            public override object GetDefaultValue(DataObject obj)
            {
                return _getDefaultValue((TOwner)obj);
            }
        }

        private class ValidateCustomDefaultDataProperty<TOwner, TValue>
            : DataProperty
            where TOwner : DataObject
        {
            private readonly Func<TOwner, TValue> _getDefaultValue;
            private readonly Action<DataObject, TValue> _validate;

            public ValidateCustomDefaultDataProperty(DataType ownerDataType,
                string name,
                System.Type instanceType,
                DataType dataType,
                Func<TOwner, TValue> getDefaultValue,
                DataPropertyFlags flags,
                Action<DataObject, TValue> validate)
                : base(ownerDataType, name, instanceType, dataType, null, flags)
            {

                if (!IsExtension)
                {
                    throw new ArgumentException( SR.ValidateMethodIsOnlyUsedForExtensionProperties);
                }
                this._validate = validate;
                this._getDefaultValue = getDefaultValue;
            }

            /// <summary>
            /// Returns the default value of the property.
            /// </summary>
            /// <param name="obj">The object to get the default value for.</param>
            /// <returns>The default value of the property.</returns>
            public override object GetDefaultValue(DataObject obj)
            {
                return _getDefaultValue((TOwner)obj);
            }

            protected override void OnValidate(DataObject obj, object value)
            {
                _validate(obj, (TValue)value);
                base.OnValidate(obj, value);
            }
        }
        #endregion



        #region Global Index

        private readonly int _globalIndex = Global.GetNextIndex();

        /// <summary>
        /// Gets the global unique index of this data property.
        /// </summary>
        public int GlobalIndex
        {
            get
            {
                return _globalIndex;
            }
        }

        private static class Global
        {
            private static int _LastIndex;

            public static int GetNextIndex()
            {
                return System.Threading.Interlocked.Add(ref _LastIndex, 3);
            }
        }
        #endregion // Global Index
    }
}
