/*
 * Works out, for each property-editor key, which editable properties to show for an object, and
 * converts values between types while editing. Metadata can be registered by editor key, declaring
 * type and property name. GetConfiguredProperties merges that registered metadata, then reflected
 * properties that carry BrowsableAttribute, then entries from the default key, and caches the
 * result per runtime type and key. Every add or remove of metadata clears the whole cache, so
 * results are rebuilt on the next request. Convert gets its converters from an explicit table,
 * then from registered resolvers, then from a built-in enum converter.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using Infragistics.Models.PropertyEditor.PropertyAttributes;
using Infragistics.Models.PropertyEditor.Converters;

namespace Infragistics.Models.PropertyEditor
{
    public class MetadataService : IMetadataService
    {
        /// <summary>
        /// Registered metadata, nested as editor key, then declaring type, then property name; a
        /// name appears at most once per key and type because AddPropertyMetadata replaces existing
        /// entries.
        /// </summary>
        private readonly Dictionary<string, Dictionary<Type, Dictionary<string, IEditableProperty>>>
            _propertyAttributesPerKeyAndDeclaringType;
        /// <summary>
        /// The empty key is the fallback: lookups under any other key also merge in or retry
        /// against the entries stored here.
        /// </summary>
        public const string DefaultKey = "";

        /// <summary>
        /// Finished results of GetConfiguredProperties keyed by runtime type and editor key; the
        /// cached list is the same instance returned to callers.
        /// </summary>
        private readonly Dictionary<TypeKey, List<IEditableProperty>> _configuredPropertiesCache;
        private readonly Dictionary<Type, TypeConverter> _typeConverters;
        private readonly List<IConverterResolver> _converterResolvers;

        public MetadataService()
        {
            _propertyAttributesPerKeyAndDeclaringType =
                new Dictionary<string, Dictionary<Type, Dictionary<string, IEditableProperty>>>();

            _configuredPropertiesCache = new Dictionary<TypeKey, List<IEditableProperty>>();

            // Seeded with a StringConverter so string targets have a converter before anything is
            // registered; AddConverter can replace it.
            _typeConverters = new Dictionary<Type, TypeConverter> { { typeof(string), new StringConverter() } };
            _converterResolvers = new List<IConverterResolver>();
        }

        public void RegisterConverterResolver(IConverterResolver resolver)
        {
            // Resolvers are asked in the order they were added, after the explicit converter table
            // and before the enum fallback.
            _converterResolvers.Add(resolver);
        }

        public virtual IEnumerable<IEditableProperty> GetConfiguredProperties(object obj, string propertyEditorKey)
        {
            // Objects that supply their own metadata bypass both the registry and the cache; their
            // result is neither cached nor merged with the default key.
            var provider = obj as IPropertyEditorMetadataProvider;
            if (provider != null)
                return provider.GetEditableProperties(propertyEditorKey);

            var type = obj.GetType();
            var key = new TypeKey(type, propertyEditorKey);

            List<IEditableProperty> configuredProperties;
            if (_configuredPropertiesCache.TryGetValue(key, out configuredProperties))
                return configuredProperties;

            configuredProperties = new List<IEditableProperty>();
            PropertyInfo[] properties = type.GetProperties();

            if (_propertyAttributesPerKeyAndDeclaringType.ContainsKey(propertyEditorKey))
            {
                Dictionary<Type, Dictionary<string, IEditableProperty>> editablePropertiesPerDeclaringType =
                    _propertyAttributesPerKeyAndDeclaringType[propertyEditorKey];
                // Keeps only the registered types the object is an instance of, including base
                // classes and interfaces, and orders them most-derived first. For an object of
                // type Derived : Base with Width registered on both, Derived sorts before Base, so
                // Derived's Width is the one kept below.
                IOrderedEnumerable<Type> orderedEnumerable = editablePropertiesPerDeclaringType.Keys
                                                                                               .Where(
                                                                                                   t =>
                                                                                                   t.IsInstanceOfType(
                                                                                                       obj))
                                                                                               .OrderBy(t => t,
                                                                                                        new
                                                                                                            TypeHierarchyComparer
                                                                                                            ());

                foreach (Type declaringType in orderedEnumerable)
                {
                    foreach (IEditableProperty property in editablePropertiesPerDeclaringType[declaringType].Values)
                    {
                        // The first entry with a given name wins, so a derived type's entry hides
                        // a base type's entry of the same name.
                        if (configuredProperties.All(p => p.Name != property.Name))
                            configuredProperties.Add(property);
                    }
                }
            }

            foreach (PropertyInfo property in properties)
            {
                // A reflected public property is added only when no entry already has its name,
                // and TryLoadEditableProperty yields null unless the property carries
                // BrowsableAttribute.
                if (!Contains(configuredProperties, property))
                {
                    var editableProperty = TryLoadEditableProperty(property);
                    if (editableProperty != null)
                    {
                        // Reflected entries are stamped with the requested key so they carry the
                        // same key as the registered ones.
                        editableProperty.PropertyEditorKey = propertyEditorKey;
                        configuredProperties.Add(editableProperty);
                    }
                }
            }
            // For a non-default key, default-key entries fill in names not yet present; the
            // recursive call also builds and caches the default-key list.
            if (!propertyEditorKey.Equals(DefaultKey))
            {
                configuredProperties.AddRange(
                    GetConfiguredProperties(obj, DefaultKey).Where(
                        defaultCp => configuredProperties.All(cp => cp.Name != defaultCp.Name)));
            }
            // Stored only after the default merge, so the cached list is already complete.
            _configuredPropertiesCache.Add(key, configuredProperties);
            return configuredProperties;
        }

        public void AddPropertyMetadata(IEditableProperty editableProperty)
        {
            // Null input is ignored rather than rejected.
            if (editableProperty == null)
                return;

            Dictionary<Type, Dictionary<string, IEditableProperty>> editablePropertiesPerDeclaringType;
            if (!_propertyAttributesPerKeyAndDeclaringType.TryGetValue(editableProperty.PropertyEditorKey,
                                                                       out editablePropertiesPerDeclaringType))
            {
                editablePropertiesPerDeclaringType = new Dictionary<Type, Dictionary<string, IEditableProperty>>();
                _propertyAttributesPerKeyAndDeclaringType.Add(editableProperty.PropertyEditorKey,
                                                              editablePropertiesPerDeclaringType);
            }

            Dictionary<string, IEditableProperty> editableProperties;
            if (!editablePropertiesPerDeclaringType.TryGetValue(editableProperty.DeclaringType,
                                                                out editableProperties))
            {
                editableProperties = new Dictionary<string, IEditableProperty>();
                editablePropertiesPerDeclaringType.Add(editableProperty.DeclaringType, editableProperties);
            }

            // Adding a property again with the same key, declaring type and name replaces the
            // earlier entry.
            if (editableProperties.ContainsKey(editableProperty.Name))
                editableProperties.Remove(editableProperty.Name);

            editableProperties.Add(editableProperty.Name, editableProperty);
            // Any cached result might include the changed entry, so the whole cache is dropped
            // rather than only the affected types.
            InvalidateConfiguredPropertiesCache();
        }

        public void RemovePropertyMetadata(IEditableProperty editableProperty)
        {
            RemovePropertyMetadata(editableProperty.DeclaringType, editableProperty.PropertyEditorKey,
                                   editableProperty.Name);
            InvalidateConfiguredPropertiesCache();
        }

        public void RemovePropertyMetadata(Type type, string propertyName)
        {
            // Removes only from the default key.
            RemovePropertyMetadata(type, DefaultKey, propertyName);

        }
        public void RemovePropertyMetadata(Type type, string propertyEditorKey, string propertyName)
        {
            // The indexers throw KeyNotFoundException when the key or the type has no registered
            // metadata; a missing property name is a no-op for Remove.
            Dictionary<string, IEditableProperty> editableProperties = _propertyAttributesPerKeyAndDeclaringType[propertyEditorKey][type];
            editableProperties.Remove(propertyName);
            InvalidateConfiguredPropertiesCache();
        }

        public object Convert(object value, Type type)
        {
            if (value == null)
                return null;

            // Values already of the target type or of a subtype come back unchanged, and no
            // converter is consulted.
            if (value.GetType() == type || type.IsAssignableFrom(value.GetType()))
                return value;

            // The target type's converter is tried first with ConvertFrom; only if it is missing
            // or declines is the source type's converter asked for ConvertTo. For example, the
            // string "left" sent to an enum type with no registered converter reaches
            // EnumConverter, which parses it without regard to case.
            TypeConverter converter = GetConverter(type);
            if (converter != null && converter.CanConvertFrom(value.GetType()))
                return converter.ConvertFrom(value);

            converter = GetConverter(value.GetType());
            if (converter != null && converter.CanConvertTo(type))
                return converter.ConvertTo(value, type);

            // Null here means neither side offered a conversion; callers cannot tell this apart
            // from a conversion that produced null.
            return null;
        }

        public bool ContainsTypeMetadata(string fullName, string propertyEditorKey)
        {
            Dictionary<Type, Dictionary<string, IEditableProperty>> typeMetadata;
            // Registered declaring types are matched by full name, so a type can be checked
            // without a Type instance; a miss under a non-default key is retried under the default
            // key.
            bool contains = _propertyAttributesPerKeyAndDeclaringType.TryGetValue(propertyEditorKey, out typeMetadata)
                            && typeMetadata.Keys.Any(pa => pa.FullName == fullName);
            if (!contains && !propertyEditorKey.Equals(DefaultKey))
                return ContainsTypeMetadata(fullName, DefaultKey);
            return contains;
        }

        public void AddConverter(Type type, TypeConverter converter)
        {
            // A converter registered again for the same type replaces the previous one.
            if (_typeConverters.ContainsKey(type))
                _typeConverters.Remove(type);

            _typeConverters.Add(type, converter);
        }

        internal IEditableProperty GetEditableProperty(Type declaringType, string propertyName)
        {
            return GetEditableProperty(declaringType, propertyName, DefaultKey);
        }
        internal IEditableProperty GetEditableProperty(Type declaringType, string propertyName, string propertyEditorKey)
        {
            Dictionary<Type, Dictionary<string, IEditableProperty>> editableProperties;
            if (_propertyAttributesPerKeyAndDeclaringType.TryGetValue(propertyEditorKey, out editableProperties))
            {
                IEnumerable<Type> declaringTypes = editableProperties.Keys;
                // An exact match on the declaring type is preferred. Otherwise the first
                // registered base class or interface of declaringType is used, in dictionary
                // enumeration order. Unlike GetConfiguredProperties, this lookup does not fall
                // back to the default key.
                Type key = declaringTypes.Contains(declaringType)
                               ? declaringType
                               : declaringTypes.FirstOrDefault(t => t.IsAssignableFrom(declaringType));
                if (key != null)
                {
                    Dictionary<string, IEditableProperty> properties =
                        editableProperties[key];
                    IEditableProperty propertyEditor;
                    if (properties.TryGetValue(propertyName, out propertyEditor))
                    {
                        return propertyEditor;
                    }
                }
            }
            return null;
        }

        private EditableProperty TryLoadEditableProperty(PropertyInfo property)
        {
            // ToDictionary throws ArgumentException if the property carries two attributes of the
            // same type.
            Dictionary<Type, object> attributes = property.GetCustomAttributes(true).ToDictionary(a => a.GetType());
            // Only properties carrying BrowsableAttribute produce an entry. Browsable(false)
            // produces an entry with IsBrowsable set to false.
            if (attributes.ContainsKey(typeof(BrowsableAttribute)))
            {
                var newProperty = new EditableProperty
                                        {
                                            DeclaringType = property.DeclaringType,
                                            Name = property.Name,
                                            IsBrowsable = ((BrowsableAttribute)attributes[typeof(BrowsableAttribute)]).Browsable,
                                            
                                        };
                if (attributes.ContainsKey(typeof(DescriptionAttribute)))
                    newProperty.Description = ((DescriptionAttribute)attributes[typeof(DescriptionAttribute)]).Description;
                if (attributes.ContainsKey(typeof(DefaultValueAttribute)))
                    newProperty.DefaultValue = ((DefaultValueAttribute)attributes[typeof(DefaultValueAttribute)]).Value;
                if (attributes.ContainsKey(typeof(CategoryAttribute)))
                    newProperty.Category = new EditablePropertyCategory { Name = ((CategoryAttribute)attributes[typeof(CategoryAttribute)]).Category };
                if (attributes.ContainsKey(typeof(CaptionAttribute)))
                    newProperty.Caption = ((CaptionAttribute)attributes[typeof(CaptionAttribute)]).Caption;
                if (attributes.ContainsKey(typeof(EditorAttribute)))
                    newProperty.Editor = (EditorAttribute)attributes[typeof(EditorAttribute)];
                if (attributes.ContainsKey(typeof(IsEnabledAttribute)))
                    newProperty.IsEnabled = ((IsEnabledAttribute)attributes[typeof(IsEnabledAttribute)]).IsEnabled;
                return newProperty;
            }
            return null;
        }

        private TypeConverter GetConverter(Type type)
        {
            // The explicit table takes precedence over resolvers and the enum fallback.
            if (_typeConverters.ContainsKey(type))
                return _typeConverters[type];

            for (int i = 0; i < _converterResolvers.Count; i++)
            {
                TypeConverter tc = _converterResolvers[i].GetConverter(type);
                if (tc != null)
                    return tc;
            }

            // Enum types get a new EnumConverter on each call; it is not added to the table.
            if (typeof(Enum).IsAssignableFrom(type))
                return new EnumConverter(type);

            return null;
        }

        private bool Contains(List<IEditableProperty> list, PropertyInfo property)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Only entries that derive from EditablePropertyBase are compared by name; other
                // IEditableProperty implementations never count as a match here.
                EditablePropertyBase editablePropertyBase = list[i] as EditablePropertyBase;
                if (editablePropertyBase != null && editablePropertyBase.Name == property.Name)
                    return true;

            }
            return false;
        }

        private void InvalidateConfiguredPropertiesCache()
        {
            _configuredPropertiesCache.Clear();
        }

        #region TypeKey
        /// <summary>
        /// Cache key that pairs a runtime type with an editor key; equality needs the same Type and
        /// an equal key string, and the hash is the sum of both hashes.
        /// </summary>
        private struct TypeKey
        {
            private readonly Type _type;
            private readonly string _key;
            public TypeKey(Type type, string key)
            {
                _type = type;
                _key = key;
            }
            public static bool operator ==(TypeKey value1, TypeKey value2)
            {
                return value1._type == value2._type && value1._key == value2._key;
            }

            public static bool operator !=(TypeKey value1, TypeKey value2)
            {
                return !(value1 == value2);
            }

            public override bool Equals(object obj)
            {
                if (obj is TypeKey)
                {
                    var key = (TypeKey)obj;
                    return this == key;
                }
                return false;
            }

            public override int GetHashCode()
            {
                return _type.GetHashCode() + _key.GetHashCode();
            }
        }
        #endregion

        #region TypeHierarchyComparer
        /// <summary>
        /// Sorts derived types before their bases: when x is a base of y it returns 1, so x goes
        /// after y. Unrelated types fall back to ordinal name order, which gives a fixed order
        /// between, for example, two interfaces.
        /// </summary>
        private class TypeHierarchyComparer : IComparer<Type>
        {
            public int Compare(Type x, Type y)
            {
                if (x == y)
                    return 0;

                bool isBaseForX = x.IsAssignableFrom(y);
                bool isBaseForY = y.IsAssignableFrom(x);
                if (isBaseForX && !isBaseForY)
                    return 1;

                if (!isBaseForX && isBaseForY)
                    return -1;

                return String.Compare(x.Name, y.Name, StringComparison.Ordinal);
            }
        }
        #endregion
    }
}
