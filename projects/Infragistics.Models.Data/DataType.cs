using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// Contains type metadata for the <see cref="DataObject"/> instances.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// Each <see cref="DataObject"/> instance type is represented by a <see cref="DataType"/> object containing schema information
    /// about the type such as the property schema for the type. System <see cref="DataType"/> instances are cached in the
    /// <see cref="DataTypeCatalog"/> to allow for faster access to their metadata. Types can be registered with the
    /// <see cref="DataTypeCatalog"/> so they can be further extended. Only registered types can be serialized using a <see cref="Serialization.DataSerializer"/> object.
    /// </para>
    /// <para class="body">
    /// All types deriving from <see cref="DataObject"/> can have a corresponding <see cref="DataType"/> instance even if the <see cref="DataObject"/> type is a system type defined
    /// in the CLR What this means is that the data type for <see cref="DataObject"/> data system types cannot be treated as a data object itself and a serializer cannot be
    /// created for it.
    /// </para>
    /// </remarks>
    /// <seealso cref="DataTypeCatalog.GetDataType(System.Type)"/>
    /// <seealso cref="Serialization.DataSerializer"/>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class DataType : DataObject
    {
        #region Members

        #region static Members

        /// <summary>
        /// Defines an empty array of <see cref="DataType"/>.
        /// </summary>
        public static readonly DataType[] EmptyTypes = new DataType[] { };

        #region Static metadata start

        /// <summary>
        /// Defines a data type instance for the DataType object.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Models.Data", "DataType", DataTypeKind.CompositeType, typeof(DataType), typeof(DataObject),
        	null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, new DataTypeSerializer());

        /// <summary>
        /// Gets data property used to get or set the type namespace.
        /// </summary>
        public static readonly DataProperty NamespaceProperty = DataProperty.Create(DataTypeInstance, "Namespace", typeof(string), string.Empty);

        /// <summary>
        /// Gets data property used to get or set the type name.
        /// </summary>
        public static readonly DataProperty NameProperty = DataProperty.Create(DataTypeInstance, "Name", typeof(string), string.Empty);

        /// <summary>
        /// Gets data property used to get or set the type kind.
        /// </summary>
        public static readonly DataProperty KindProperty = DataProperty.Create(DataTypeInstance, "Kind", typeof(DataTypeKind), DataTypeKind.PrimitiveType);

        /// <summary>
        /// Gets data property used to get or set the base type.
        /// </summary>
        public static readonly DataProperty BaseTypeProperty = DataProperty.Create(DataTypeInstance, "BaseType", typeof(DataType), null, DataPropertyFlags.Hidden);

        /// <summary>
        /// Gets data property used to get or set the type arguments.
        /// </summary>
        public static readonly DataProperty TypeArgumentsProperty = DataProperty.Create(DataTypeInstance, "TypeArguments", typeof(DataType[]), null, DataPropertyFlags.Hidden);

        /// <summary>
        /// Gets data property used to get or set the implemented types.
        /// </summary>
        public static readonly DataProperty ImplementsProperty = DataProperty.Create(DataTypeInstance, "Implements", typeof(DataCollection<DataType>), null, DataPropertyFlags.Hidden);

        /// <summary>
        /// Gets data property used to access the data type members.
        /// </summary>
        public static readonly DataProperty MembersProperty = DataProperty.Create(DataTypeInstance, "Members", typeof(DataCollection<DataMember>), null, DataPropertyFlags.None);

        /// <summary>
        /// Gets data property used to access the data type metadata.
        /// </summary>
        public static readonly DataProperty MetadataProperty = DataProperty.Create(DataTypeInstance, "Metadata", typeof(DataCollection<DataObject>), null, DataPropertyFlags.Hidden);

        #endregion Static metadata start

        #endregion static Members

        private readonly System.Type _instanceBaseType;                                                  // The base type of the underlying instance. data types might choose to wrap this base type
        private readonly System.Type _instanceType;             // The instance type for the underlying DataObject
        private readonly System.Type[] _instanceTypeArguments;           // The type arguments of the underlying instance

        private string _assemblyName;                           // The native instance type AssemblyName
        private string _assemblyQualifiedName;                          // The native instance type AssemblyQualifiedName

        private Func<DataType, object> _createInstanceFunc;
        private Action<DataType, DataCollection<DataMember>> _loadMembersAction;

        private Serialization.DataSerializer _serializer;

        // Metadata
        private string _namespace;            // This type Namespace
        private string _name;                 // This type Name
        private DataTypeKind _kind;               // This type Kind
        private DataType _baseType;           // The DataType of the base class of this type
        private DataType[] _typeArguments;    // The DataTypes for each of the TypeArguments of this type
        private DataCollection<DataType> _implements;       // The types from which this type extends
        private DataCollection<DataMember> _members;    // This type members definition
        private DataCollection<DataObject> _metadata;         // Extended metadata about this type
        #endregion // Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataType"/> class.
        /// </summary>
        /// <param name="ns">The namespace that contains this type.</param>
        /// <param name="name">The name of the type.</param>
        /// <param name="kind">The kind of type represented by this object</param>
        /// <param name="instanceType">The type of the underlying object that this <see cref="DataType"/> instance represents.</param>
        public DataType(string ns, string name, DataTypeKind kind, System.Type instanceType)
            : this(ns, name, kind, instanceType, typeof(DataObject), null, null, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataType"/> class.
        /// </summary>
        /// <param name="ns">The namespace that contains this type.</param>
        /// <param name="name">The name of the type.</param>
        /// <param name="kind">The kind of type represented by this object</param>
        /// <param name="instanceType">The type of the underlying object that this <see cref="DataType"/> instance represents.</param>
        /// <param name="baseType">The native base type for the type of the underlying object.</param>
        /// <param name="typeArguments">The underlying object type arguments.</param>
        /// <param name="createInstanceFunc">Delegate used to create new type instances.</param>
        /// <param name="loadMembersAction">Delegate to if provided will be called to load type members when the member collection is first created.</param>
        /// <param name="serializer">The serializer for the type.</param>
        public DataType(string ns, string name, DataTypeKind kind, System.Type instanceType, System.Type baseType,
            System.Type[] typeArguments, Func<DataType, object> createInstanceFunc, Action<DataType, DataCollection<DataMember>> loadMembersAction,
            Serialization.DataSerializer serializer = null)
        {
            DataContract.NotNull(ns, "ns");
            DataContract.NotNull(name, "name");
            DataContract.NotNull(instanceType, "instanceType");
            DataContract.Requires(instanceType == typeof(DataObject) || instanceType == typeof(object) || baseType != null,
                "instanceType == typeof(DataObject) || instanceType == typeof(object) || baseType != null");

            InternalInitialize(ns, name, createInstanceFunc, loadMembersAction, serializer);

            this._kind = kind;
            this._instanceBaseType = baseType;
            this._instanceTypeArguments = typeArguments;
            this._instanceType = instanceType;
        }

        #endregion // Constructor

        #region Properties

        #region Public Properties

        /// <summary>
        /// Gets the <see cref="DataType.AssemblyName"/> object of the underlying type. May be a null reference (Nothing in Visual Basic) for DataTypes that are not associated with clr types.
        /// </summary>
        public string AssemblyName
        {
            get
            {
                if (_assemblyName == null)
                    BuildAssemblyName();

                return _assemblyName;
            }
        }

        /// <summary>
        /// Gets the <see cref="DataType.AssemblyQualifiedName"/> object of the underlying type. May be a null reference (Nothing in Visual Basic) for DataTypes that are not associated with clr types.
        /// </summary>
        public string AssemblyQualifiedName
        {
            get
            {
                if (_assemblyQualifiedName == null)
                    BuildAssemblyQualifiedName();

                return _assemblyQualifiedName;
            }
        }

        /// <summary>
        /// Gets the <see cref="DataType"/> of the base class of this type.
        /// </summary>
        public DataType BaseType
        {
            get
            {
                if (IsEnumType)
                    return null;

                if (_baseType == null && _instanceBaseType != null)
                    Interlocked.CompareExchange<DataType>(ref _baseType, DataTypeCatalog.GetDataType(_instanceBaseType, false), null);

                return _baseType;
            }
            set
            {
                if (_baseType != value)
                {
                    DataObjectImpl.SetValue<DataType>(this, BaseTypeProperty, value, null, ref _baseType);
                }
            }
        }

        /// <summary>
        /// Gets the default value of this type.
        /// </summary>
        public virtual object DefaultValueObject
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the type full name.
        /// </summary>
        public string FullName
        {
            get
            {
                if (TypeArguments != null && TypeArguments.Length > 0)
                    return GetFullNameWithTypeArguments(Namespace, Name, TypeArguments);

                if (!string.IsNullOrEmpty(Namespace))
                    return Namespace + '.' + Name;

                return Name;
            }
        }

        /// <summary>
        /// Gets the underlying CLR type.
        /// </summary>
        public System.Type InstanceType
        {
            get { return _instanceType; }
        }

        /// <summary>
        /// Gets the value that indicates whether the underlying type is an abstract type that cannot be instanciated.
        /// </summary>
        public bool IsAbstract
        {
            get { return InstanceType.IsAbstract; }
        }

        /// <summary>
        /// Gets a value indicating if this type is a <see cref="DataArray"/> type.
        /// </summary>
        public virtual bool IsArray
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating if this type is an IEnumerable specialized type.
        /// </summary>
        /// <remarks>True for <see cref="DataSet"/>, <see cref="DataCollection"/>, <see cref="DataStack"/> and <see cref="DataQueue"/> types.</remarks>
        public virtual bool IsCollection
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating if this type is a <see cref="DataPrimitiveType"/>.
        /// </summary>
        public bool IsPrimitiveType
        {
            get { return Kind == DataTypeKind.PrimitiveType; }
        }

        /// <summary>
        /// Gets a value indicating if this type is an Enum type.
        /// </summary>
        public bool IsEnumType
        {
            get { return Kind == DataTypeKind.Enum; }
        }

        /// <summary>
        /// Gets the value of the underlying instance type.
        /// </summary>
        public System.Type UnderlyingInstanceType
        {
            get { return _instanceType; }
        }

        /// <summary>
        /// Gets a value indicating of this <see cref="DataType"/> is immutable.
        /// </summary>
        /// <value><c>true</c> if this instance has immutable instances; otherwise, <c>false</c>.</value>
        /// <remarks>
        ///     <para class="body">
        ///         This property is used by methods that could speed up eficiency is dealing with exact copies
        ///         of immutable values (like system primitive types) instead of creating a clone at each time.
        ///     </para>
        /// </remarks>
        public bool IsImmutable
        {
            get 
            { 
                return this == DataTypeInstance
                   || this == DataProperty.DataTypeInstance
                   || this == DataEventCommandProperty.DataTypeInstance;
            }
        }

        /// <summary>
        /// Gets the type serializer.
        /// </summary>
        public Serialization.DataSerializer Serializer
        {
            internal set { _serializer = value; }

            get { return _serializer; }
        }

        /// <summary>
        /// Gets or sets the DataType of the type arguments of this type.
        /// </summary>
        public DataType[] TypeArguments
        {
            get
            {
                if (_typeArguments == null)
                {
                    // InstanceTypeArguments may contain only a subset of the native instance type arguments,
                    // for example if the underlying_instance is already a closed instance type, the generic arguments
                    // may not have all the native arguments as a corresponding DataProperty.
                    //
                    // For example: the following generic type requires 2 arguments:
                    // class MyClass<T1,T2>
                    //
                    // Typically, a derived type might define the TypeArguments to just
                    // the necessary subset of native type arguments
                    // class MyPoint<double>
                    //
                    // The type arguments instanceType types are being lazily loaded because the native type arguments
                    // could be types not yet defined as DataTypes so we must call GetDataType for
                    // each type argument

                    if (_instanceTypeArguments != null)
                    {
                        DataType[] typeArguments = new DataType[_instanceTypeArguments.Length];
                        for (int i = 0; i < _instanceTypeArguments.Length; i++)
                            typeArguments[i] = DataTypeCatalog.GetDataType(_instanceTypeArguments[i], true);

                        Interlocked.CompareExchange<DataType[]>(ref _typeArguments, typeArguments, null);
                    }
                    else
                    {
                        _typeArguments = EmptyTypes;
                    }
                }

                return _typeArguments;
            }
            set
            {
                if (_typeArguments != value)
                {
                    DataObjectImpl.SetValue<DataType[]>(this, TypeArgumentsProperty, value, null, ref _typeArguments);
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="DataType"/> of the items contained in a <see cref="DataArray"/>.
        /// </summary>
        /// <exception cref="NotSupportedException">DataType is not a <see cref="DataArray"/> type.</exception>
        public virtual DataType ItemType
        {
            get { throw new NotSupportedException(SR.CannotGetItemType); }
        }

        internal bool HasMetadata
        {
            get { return _metadata != null && _metadata.Count > 0; }
        }

        /// <summary>
        /// Gets indiciation of whether the members have been loaded. 
        /// </summary>
        protected bool MembersLoaded
        {
            get { return _members != null; }
        }

        #endregion Public Properties

        #region Private/Internal Properties

        /// <summary>
        /// Gets the <see cref="DataCollection&lt;DataType&gt;"/> implemented by this type.
        /// </summary>
        /// <value>A <see cref="DataCollection&lt;DataType&gt;"/> object that represents all the interfaces implemented by this DataType.</value>
        public DataCollection<DataType> Implements
        {
            get
            {
                if (null == _implements)
                    _implements = new DataCollection<DataType>(this, ImplementsProperty);

                return _implements;
            }
        }

        /// <summary>
        /// Gets the <see cref="DataCollection&lt;DataMember&gt;"/> of members in this type.
        /// </summary>        
        public DataCollection<DataMember> Members
        {
            get
            {
                lock (this)
                {
                    if (_members == null)
                    {
                        _members = new DataCollection<DataMember>(this, MembersProperty);

                        OnMembersCollectionCreated(_members);

                        DataObjectImpl.NotifyCollectionCreated(this, MembersProperty, _members);
                    }
                }

                return _members;
            }
        }

        internal DataCollection<DataObject> Metadata
        {
            get
            {
                if (null == _metadata)
                    _metadata = new DataCollection<DataObject>(this, MetadataProperty);

                return _metadata;
            }
        }

        #endregion // Private/Internal Properties

        #endregion // Properties

        #region Methods

        #region Public Methods

        /// <summary>
        /// Creates a <see cref="DataType"/> for a native type.
        /// </summary>
        /// <param name="type">The native type to describe.</param>
        /// <returns>A new composite <see cref="DataType"/> whose instances are created through the native type's default constructor.</returns>
        public static DataType CreateNativeDataType(System.Type type)
        {
            return new DataType(type.Namespace, type.Name, DataTypeKind.CompositeType, type, type.BaseType,
                null, dt => Activator.CreateInstance(type), null, null);
        }

        /// <summary>
        /// Creates a <see cref="System.Object"/> instance of the underlying type for this data type.
        /// </summary>
        /// <returns>A new instance of the underlying system type.</returns>
        public object CreateInstance()
        {
            return _createInstanceFunc(this);
        }

        /// <summary>
        /// Gets the members of the specified type.
        /// </summary>
        /// <typeparam name="T">The specific member type to return.</typeparam>
        /// <param name="includeBaseTypes">True to also include members of base types of this type.</param>
        /// <returns>
        /// A collection of data members of the specified type optionally including all members of the <see cref="BaseType"/>.
        /// </returns>
        public IEnumerable<T> GetMembers<T>(bool includeBaseTypes = true) where T : DataMember
        {
            for (DataType type = this; type != null; type = type.BaseType)
            {
                DataCollection<DataMember> members = type.Members;
                for (int i = 0; i < members.Count; i++)
                {
                    T member = members[i] as T;
                    if (member != null)
                        yield return member;
                }

                if (includeBaseTypes == false)
                    break;
            }
        }

        /// <summary>
        /// Gets the extension properties defined for this type.
        /// </summary>
        /// <param name="includeBaseTypes">True to include extension properties defined on base types.</param>
        /// <returns>Enumerable of extension properties.</returns>
        public IEnumerable<DataProperty> GetExtensionProperties(bool includeBaseTypes = true)
        {
            foreach (DataProperty prop in this.GetMembers<DataProperty>(includeBaseTypes))
            {
                if (prop.IsExtension)
                    yield return prop;
            }
        }

        /// <summary>
        /// Gets the extension property registerd by a given name.
        /// </summary>
        /// <param name="name">The case sensitive name of the extension property.</param>
        /// <param name="includeBaseProperties">True to also search for the property on ancestor types.</param>
        /// <param name="throwExceptionIfNotFound">True to throw an exception if a property not found. False to simply return null if not found.</param>
        /// <returns>The found extension property.</returns>
        /// <exception cref="System.ArgumentException">If an extension property by the specified name is not defined.</exception>
        /// <seealso cref="GetExtensionProperties"/>
        public DataProperty GetExtensionProperty(string name, bool includeBaseProperties, bool throwExceptionIfNotFound)
        {
            for (DataType currentType = this; currentType != null; currentType = currentType.BaseType)
            {
                DataCollection<DataMember> members = currentType.Members;
                for (int i = 0; i < members.Count; i++)
                {
                    DataProperty property = members[i] as DataProperty;
                    if (property != null && property.IsExtension && property.Name == name)
                        return property;
                }

                if (includeBaseProperties == false)
                    break;
            }

            if (throwExceptionIfNotFound == true)
                throw new ArgumentException(SR.ExtensionPropertyNotDefined(name, FullName));

            return null;
        }

        /// <summary>
        /// Gets the metadata defined for this type.
        /// </summary>
        /// <returns>Enumerable of metadata.</returns>
        /// <remarks>
        /// Metadata for this call is all metadata defined for this type (as opposed to being called with no type)
        /// so it will not include any metadata defined be base classes.
        /// </remarks>
        public IEnumerable<DataObject> GetMetadata()
        {
            if (_metadata == null)
                return DataObject.EmptyDataObjects;

            return _metadata;
        }

        /// <summary>
        /// Gets the first metadata of the specified type instance defined for this type.
        /// </summary>
        /// <typeparam name="T">The type of data object metadata to get.</typeparam>
        /// <param name="checkOnAncestorsTypes">True if the metadata is to be checked on metadata defined in ancestor types.</param>
        /// <returns>Enumerable of first metadata of the specified type.</returns>
        /// <remarks>
        /// Metadata for this call is all metadata defined for this type (as opposed to being called with no type)
        /// so it will not include any metadata defined be base classes.
        /// </remarks>
        public T GetMetadata<T>(bool checkOnAncestorsTypes = true) where T : DataObject
        {
            if (_metadata != null)
            {
                T metadata = _metadata.Find<T>();

                if (null != metadata)
                    return metadata;
            }

            if (checkOnAncestorsTypes && BaseType != null)
                return BaseType.GetMetadata<T>(true);

            return default(T);
        }

        /// <summary>
        /// Gets a value from the metadata collection specified by its type and a selector function.
        /// </summary>
        /// <typeparam name="T">The type of metadata object in th emetadata collection.</typeparam>
        /// <typeparam name="TResult">The type of the value being returned.</typeparam>
        /// <param name="selector">The function used to get the value from the metadata object.</param>
        /// <param name="defaultValue">A default value to return if the metadat is not found.</param>
        /// <returns>The requested metadata value.</returns>
        public TResult GetMetadata<T, TResult>(Func<T, TResult> selector, TResult defaultValue = default(TResult))
            where T : DataObject
        {
            if (_metadata == null)
                return defaultValue;

            T metadata = _metadata.Find<T>();
            if (metadata != null)
                return selector(metadata);

            return defaultValue;
        }

        /// <summary>
        /// Gets the data properties of this type.
        /// </summary>
        /// <param name="includeBaseTypes">True to also include properties of <see cref="BaseType"/>. False to only include properties defined in this type.</param>
        /// <param name="includeCommandProperties">True to also include <see cref="CommandProperty"/> properties. False to only include properties that directly represent state of the type.</param>
        /// <returns>An array of properties.</returns>
        public IEnumerable<DataProperty> GetProperties(bool includeBaseTypes = true, bool includeCommandProperties = false)
        {
            foreach (DataProperty prop in this.GetMembers<DataProperty>(includeBaseTypes))
            {
                if (prop.IsExtension)
                    continue;

                yield return prop;
            }

            if (includeCommandProperties == true)
            {
                foreach (DataEvent e in this.GetMembers<DataEvent>(includeBaseTypes))
                    yield return e.CommandProperty;
            }
        }

        /// <summary>
        /// Gets a property by name.
        /// </summary>
        /// <param name="name">The case senstive name of the property to retrieve.</param>
        /// <returns>The <see cref="DataProperty"/> object that represents the specified property.</returns>
        /// <exception cref="ArgumentException">No property exists with the specified name.</exception>
        /// <remarks>
        ///     Note that this method throws an exception if the property is not located. Use <see cref="DataType.GetProperty(string, bool, bool)"/> to overload
        ///     to also specify whether to throw an exception if the property does not exist.
        /// </remarks>
        public DataProperty GetProperty(string name)
        {
            return GetProperty(name, true, true);
        }

        /// <summary>
        /// Gets a property by name and optional whether to search on the <see cref="BaseType"/>.
        /// </summary>
        /// <param name="name">The case senstive name of the property to retrieve.</param>
        /// <param name="includeBaseProperties">True to also search the properties of the <see cref="BaseType"/> type.</param>
        /// <param name="throwExceptionIfNotFound">True to throw an <see cref="ArgumentException"/> if the specified property is not found. 
        /// If False and the property is not found, a value of null will be returned.</param>
        /// <returns>The <see cref="DataProperty"/> object that represents the specified property.</returns>
        /// <exception cref="ArgumentException">No property exists with the specified name and <paramref name="throwExceptionIfNotFound"/> is True.</exception>
        public DataProperty GetProperty(string name, bool includeBaseProperties, bool throwExceptionIfNotFound)
        {
            return GetProperty(name, includeBaseProperties, false, throwExceptionIfNotFound);
        }

        public DataProperty GetProperty(string name, bool includeBaseProperties, bool includeExtensionProperties, bool throwExceptionIfNotFound)
        {
            // We cannot call the DataType.GetMember<DataProperty> method because it will also include
            // DataEvents as DataEvents derive from DataProperty.
            for (DataType currentType = this; currentType != null; currentType = currentType.BaseType)
            {
                DataCollection<DataMember> members = currentType.Members;
                for (int i = 0; i < members.Count; i++)
                {
                    DataMember member = currentType.Members[i];
                    if (member.Name == name)
                    {
                        DataProperty prop = member as DataProperty;
                        if (prop != null)
                        {
                            // If it is an extension property, then only return it if requested
                            if (!prop.IsExtension || includeExtensionProperties)
                            {
                                if (prop.Name == name)
                                    return prop;
                            }
                        }

                        DataEvent e = member as DataEvent;
                        if (e != null)
                            return e.CommandProperty;
                    }
                }

                if (includeBaseProperties == false)
                    break;
            }

            if (throwExceptionIfNotFound == true)
                throw new ArgumentException(SR.PropertyNotDefined(name, FullName));

            return null;
        }

        /// <summary>
        /// Gets an action by name.
        /// </summary>
        /// <param name="name">The case senstive name of the action to retrieve.</param>
        /// <returns>The <see cref="DataAction"/> object that represents the specified action.</returns>
        /// <exception cref="ArgumentException">No action exists with the specified name.</exception>
        /// <remarks>
        ///     Note that this method throws an exception if the action is not located. Use <see cref="DataType.GetAction(string, bool, bool)"/> to overload
        ///     to also specify whether to throw an exception if the action does not exist.
        /// </remarks>
        public DataAction GetAction(string name)
        {
            return GetAction(name, true, true);
        }

        /// <summary>
        /// Gets an event by name and optional whether to search on the <see cref="BaseType"/>.
        /// </summary>
        /// <param name="name">The case senstive name of the action to retrieve.</param>
        /// <param name="includeBaseEvents">True to also search the events of the <see cref="BaseType"/> type.</param>
        /// <param name="throwExceptionIfNotFound">True to throw an <see cref="ArgumentException"/> if the specified action is not found. 
        /// If False and the event is not found, a value of null will be returned.</param>
        /// <returns>The <see cref="DataAction"/> object that represents the specified event.</returns>
        /// <exception cref="ArgumentException">No event exists with the specified name and <paramref name="throwExceptionIfNotFound"/> is True.</exception>
        public DataAction GetAction(string name, bool includeBaseEvents, bool throwExceptionIfNotFound)
        {
            DataType currentType = this;
            while (currentType != null)
            {
                DataCollection<DataMember> members = currentType.Members;
                for (int i = 0; i < members.Count; i++)
                {
                    DataAction action = currentType.Members[i] as DataAction;
                    if (action != null && action.Name == name)
                        return action;
                }

                if (includeBaseEvents)
                    currentType = currentType.BaseType;
                else
                    break;
            }

            if (throwExceptionIfNotFound)
                throw new ArgumentException(SR.ActionNotDefined(name, FullName));

            return null;
        }

        /// <summary>
        /// Gets a value indicating whether a data event with the specified name exists on this type or base types.
        /// </summary>
        /// <param name="name">The case senstive name of the event to retrieve.</param>
        /// <returns>bool</returns>
        public bool HasEvent(string name)
        {
            return GetEvent(name, true, false) != null;
        }

        /// <summary>
        /// Gets an event by name.
        /// </summary>
        /// <param name="name">The case senstive name of the event to retrieve.</param>
        /// <returns>The <see cref="DataEvent"/> object that represents the specified event.</returns>
        /// <exception cref="ArgumentException">No event exists with the specified name.</exception>
        /// <remarks>
        /// Note that this method throws an exception if the event is not located. Use <see cref="DataType.GetEvent(string, bool, bool)"/> to overload
        ///     to also specify whether to throw an exception if the event does not exist.
        /// </remarks>
        public DataEvent GetEvent(string name)
        {
            return GetEvent(name, true, true);
        }

        /// <summary>
        /// Gets an event by name and optional whether to search on the <see cref="BaseType"/>.
        /// </summary>
        /// <param name="name">The case senstive name of the event to retrieve.</param>
        /// <param name="includeBaseEvents">True to also search the events of the <see cref="BaseType"/> type.</param>
        /// <param name="throwExceptionIfNotFound">True to throw an <see cref="ArgumentException"/> if the specified event is not found. 
        /// If False and the event is not found, a value of null will be returned.</param>
        /// <returns>The <see cref="DataEvent"/> object that represents the specified event.</returns>
        /// <exception cref="ArgumentException">No event exists with the specified name and <paramref name="throwExceptionIfNotFound"/> is True.</exception>
        public DataEvent GetEvent(string name, bool includeBaseEvents, bool throwExceptionIfNotFound)
        {
            DataType currentType = this;
            while (currentType != null)
            {
                DataCollection<DataMember> members = currentType.Members;
                for (int i = 0; i < members.Count; i++)
                {
                    DataEvent evt = currentType.Members[i] as DataEvent;
                    if (evt != null && evt.Name == name)
                        return evt;
                }

                if (includeBaseEvents)
                    currentType = currentType.BaseType;
                else
                    break;
            }

            if (throwExceptionIfNotFound)
                throw new ArgumentException(SR.EventNotDefined(name, FullName));

            return null;
        }

        /// <summary>
        /// Determines whether the specified data object instance can be cast to the instance base type. 
        /// </summary>
        /// <param name="obj">The data object to check.</param>
        /// <returns>true if the specified object can be assigned to the instance base type; otherwise, false.</returns>
        public bool IsInstanceOfType(DataObject obj)
        {
            return IsAssignableFrom(obj.GetDataType());
        }

        /// <summary>
        /// Determines whether the specified object instance can be cast to the instance base type. 
        /// </summary>
        /// <param name="obj">The object to check.</param>
        /// <returns>true if the specified object can be assigned to the instance base type; otherwise, false.</returns>
        public bool IsInstanceOfType(object obj)
        {
            DataObject dataObj = obj as DataObject;
            return dataObj != null && IsInstanceOfType(dataObj);
        }

        /// <summary>
        /// Determines whether the specified data type can be cast to this type. 
        /// </summary>
        /// <param name="type">The type to check.</param>
        /// <returns>true if the specified object can be assigned to this type; otherwise, false.</returns>
        public bool IsAssignableFrom(DataType type)
        {
            if (type == this)
                return true;

            return IsBaseTypeOf(type);
        }

        /// <summary>
        /// Gets a value indicating if this <see cref="DataType"/> instance is a super class of a specified data type.
        /// </summary>
        /// <param name="dataType">The <see cref="DataType"/> to check.</param>
        /// <returns>
        /// True if this <see cref="DataType"/> instance is a base type of the specified data type, false otherwise.
        /// </returns>
        public bool IsBaseTypeOf(DataType dataType)
        {
            for (DataType type = dataType.BaseType; type != null; type = type.BaseType)
            {
                if (type == this)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Gets a value indicating if this <see cref="DataType"/> instance is a subclass of a specified data type.
        /// </summary>
        /// <param name="dataType">The <see cref="DataType"/> to check.</param>
        /// <returns>
        /// True if this <see cref="DataType"/> instance is a subclass of the specified data type, false otherwise.
        /// </returns>
        public bool IsSubTypeOf(DataType dataType)
        {
            return dataType.IsBaseTypeOf(this);
        }

        public virtual System.Collections.IComparer GetComparer()
        {
            throw new InvalidOperationException(SR.DataTypeIsNotComparable(this.FullName));
        }

        public override string ToString()
        {
            return "DataType: " + Name;
        }

        #endregion Public Methods

        #region Private/Internal Methods

        /// <summary>
        /// Converts an object of DataType type to specified CLR or DataObject type.
        /// </summary>
        /// <param name="value">The value of this data type to be converted.</param>
        /// <param name="type">The CLR or DataObject type.</param>
        /// <returns>An object of CLR or DataObject type.</returns>
        public virtual object ConvertTo(object value, System.Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;

            if (this.InstanceType.IsInstanceOfType(value))
                throw new ArgumentException(SR.InvalidValueForDataType(value.GetType().Name, type.Name));
            else
                throw new ArgumentException(SR.ConvertToNotDefined(this.Name, value.GetType().Name, type.Name));
        }

        /// <summary>
        /// Converts an object of the CLR type for this type to this data type.
        /// </summary>
        /// <param name="value">A value of the CLR type for this type.</param>
        /// <returns>An object of this type.</returns>
        public virtual object ConvertFrom(object value)
        {
            if (value == null || this.InstanceType.IsInstanceOfType(value))
                return value;

            throw new ArgumentException(SR.ConvertFromNotDefined(this.Name, value.GetType().Name));
        }

        internal static string GetFullNameWithTypeArguments(string ns, string name, DataType[] typeArguments)
        {
            StringBuilder sb = new StringBuilder();

            AppendFullNameWithTypeArguments(sb, ns, name, typeArguments, null);

            return sb.ToString();
        }

        #endregion Private/Internal methods

        #region Base Class Override Methods

        internal void InternalInitialize(string ns, string name, Func<DataType, object> createInstanceFunc,
            Action<DataType, DataCollection<DataMember>> loadMembersAction, Serialization.DataSerializer serializer)
        {
            _namespace = ns;
            _name = name;
            _createInstanceFunc = createInstanceFunc;
            _loadMembersAction = loadMembersAction;
            _serializer = serializer;
        }

        /// <summary>
        /// Reserves room for the metadata objects that will be added to this type.
        /// </summary>
        public void SetMetadataCapacity(int capacity)
        {
            DataObjectImpl.SetMetadataCapacity(this, capacity);
        }

        /// <summary>
        /// Adds a metadata object (for example a <see cref="Serialization.RootModelMetadata"/>) to this type.
        /// </summary>
        public void AddMetadata(DataObject metadata)
        {
            DataObjectImpl.AddMetadata(this, metadata);
        }

        internal void AddMetadata(DataType type, DataObject metadata)
        {
            if (this._metadata == null)
            {
                this._metadata = new DataCollection<DataObject>(this, MetadataProperty);
                DataObjectImpl.NotifyCollectionCreated(this, MetadataProperty, _metadata);
            }

            _metadata.Add(metadata);
        }

        #endregion // Base Class Override Methods

        #region Private Methods

        private static void AppendFullNameWithTypeArguments(StringBuilder stringBuilder, string ns, string name, DataType[] typeArguments, string assemblyName)
        {
            if (!string.IsNullOrEmpty(ns))
            {
                stringBuilder.Append(ns);
                stringBuilder.Append('.');
            }

            stringBuilder.Append(name);

            if (typeArguments != null && typeArguments.Length > 0)
            {
                stringBuilder.Append('<');
                for (int i = 0; i < typeArguments.Length; i++)
                {
                    if (i != 0)
                        stringBuilder.Append(';');

                    DataType dataType = typeArguments[i];
                    AppendFullNameWithTypeArguments(stringBuilder, dataType.Namespace, dataType.Name, dataType.TypeArguments, assemblyName != null ? dataType.AssemblyName : null);
                }

                stringBuilder.Append('>');
            }

            if (assemblyName != null)
            {
                stringBuilder.Append(',');
                stringBuilder.Append(assemblyName);
            }
        }

        private void BuildAssemblyName()
        {
            if (this is DataPrimitiveType)
            {
                _assemblyName = DataTypeCatalog.GetAssemblyName(GetType().Assembly);
                return;
            }

            _assemblyName = DataTypeCatalog.GetAssemblyName(this.InstanceType.Assembly);
        }

        private void BuildAssemblyQualifiedName()
        {
            StringBuilder stringBuilder = new StringBuilder();

            AppendFullNameWithTypeArguments(stringBuilder, Namespace, Name, TypeArguments, AssemblyName);

            _assemblyQualifiedName = stringBuilder.ToString();
        }

        /// <summary>
        /// Invokes the load members delegate, if any, for the newly created member collection. 
        /// </summary>
        /// <param name="collection">The <see cref="DataCollection&lt;DataMember&gt;"/> of members in this type.</param>
        private void OnMembersCollectionCreated(DataCollection<DataMember> collection)
        {
            if (_loadMembersAction != null)
                _loadMembersAction(this, collection);
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 8;

            collection.Add(NamespaceProperty);
            collection.Add(NameProperty);
            collection.Add(KindProperty);
            collection.Add(BaseTypeProperty);
            collection.Add(TypeArgumentsProperty);
            collection.Add(ImplementsProperty);
            collection.Add(MembersProperty);
            collection.Add(MetadataProperty);
        }

        #endregion // Private Methods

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
            writer.WriteString(DataType.NamespaceProperty, _namespace);
            writer.WriteString(DataType.NameProperty, this._name);
            writer.WriteEnum(DataType.KindProperty, this._kind, DataTypeKindDataType.Instance.Flags);
            writer.WriteCollection(DataType.MembersProperty, this._members);

            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == NameProperty) return Name;
                    if (prop == KindProperty) return Kind;
                    break;
                case 7:
                    if (prop == MembersProperty) return Members;
                    break;
                case 8:
                    if (prop == BaseTypeProperty) return BaseType;
                    if (prop == MetadataProperty) return Metadata;
                    break;
                case 9:
                    if (prop == NamespaceProperty) return Namespace;
                    break;
                case 10:
                    if (prop == ImplementsProperty) return Implements;
                    break;
                case 13:
                    if (prop == TypeArgumentsProperty) return TypeArguments;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == NameProperty) { Name = (string)value; return; }
                    if (prop == KindProperty) { Kind = (DataTypeKind)value; return; }
                    break;
                case 7:
                    if (prop == MembersProperty) DataObjectImpl.ThrowCannotSetCollectionProperty("Members"); break;
                case 8:
                    if (prop == BaseTypeProperty) { BaseType = (DataType)value; return; }
                    if (prop == MetadataProperty) DataObjectImpl.ThrowCannotSetCollectionProperty("Metadata"); break;
                case 9:
                    if (prop == NamespaceProperty) { Namespace = (string)value; return; }
                    break;
                case 10:
                    if (prop == ImplementsProperty) DataObjectImpl.ThrowCannotSetCollectionProperty("Implements"); break;
                case 13:
                    if (prop == TypeArgumentsProperty) { TypeArguments = (DataType[])value; return; }
                    break;
            }

            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            this.Namespace = string.Empty;
            this.Name = string.Empty;
        }

        #endregion // Instance overrides

        #region Instance properties

        public string Namespace
        {
            get { return _namespace; }
            set
            {
                if (_namespace != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Namespace");
                    DataObjectImpl.SetValue<string>(this, NamespaceProperty, value, null, ref _namespace);
                }
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Name");
                    DataObjectImpl.SetValue<string>(this, NameProperty, value, null, ref _name);
                }
            }
        }

        public DataTypeKind Kind
        {
            get { return _kind; }
            set
            {
                if (_kind != value)
                {
                    DataObjectImpl.SetValue<DataTypeKind>(this, KindProperty, value, null, ref _kind);
                }
            }
        }

        #endregion // Instance properties

        #endregion // Instance class members
    }
}
