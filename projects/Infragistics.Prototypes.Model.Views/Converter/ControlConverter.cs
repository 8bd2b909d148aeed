using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Converter
{
    /// <summary>
    /// Converts data objects by type: each source DataType maps to one TypeMapping, and a source
    /// type with no mapping is copied through an identity mapping built on demand.
    /// </summary>
    public class ControlConverter
    {
        /// <summary>
        /// Keyed by the exact runtime DataType; a mapping registered for a base type is not used
        /// for derived types.
        /// </summary>
        private readonly Dictionary<DataType, TypeMapping> _mappings;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlConverter"/> class.
        /// </summary>
        public ControlConverter()
        {
            this._mappings = new Dictionary<DataType, TypeMapping>();
            // Stored in a settable property so ViewConverter can wrap it during a view conversion
            // and restore it afterwards.
            this.DefaultValueConverter = new CustomConverter(ControlConverterDefaultValueConverter);
        }

        internal CustomConverter DefaultValueConverter { get; set; }


        /// <summary>
        /// Adds mappings for the specified source. This means that instances of the source type can be converted
        /// into instances of another target type specified when the TypeMappingDefinition is initialized. If 
        /// a target type has already previously been specified, an exception will be thrown.
        /// </summary>
        /// <param name="source">The source type.</param>
        /// <returns></returns>
        public TypeMappingDefinition Add(DataType source)
        {
            DataContract.NotNull(source, "source");
            // SharedControl and View instances must go through ViewConverter, so this class
            // refuses to map them.
            DataContract.Requires(!SharedControl.DataTypeInstance.IsAssignableFrom(source), "cannot map SharedControl instances, they are handled by the ViewConverter class");
            DataContract.Requires(!View.DataTypeInstance.IsAssignableFrom(source), "cannot map View instances, they are handled by the ViewConverter class");

            TypeMapping typeMapping;

            // A first call registers an identity mapping holding every persistent, writable,
            // non-calculated property. Later calls return the same mapping so more rules can be
            // added to it.
            if (!this._mappings.TryGetValue(source, out typeMapping))
            {
                typeMapping = this.CreateIndentityMapping(source);
                this._mappings.Add(source, typeMapping);
            }

            // Throws if the source type was first registered through Add(source, target) with a
            // different target.
            if (typeMapping.TargetType != source)
                throw new InvalidOperationException("There's a different target type mapped to that source type.");

            return new TypeMappingDefinition(this, typeMapping);
        }

        /// <summary>
        /// Adds mappings for the specified source and target.
        /// </summary>
        /// <param name="source">The source type.</param>
        /// <param name="target">The target type.</param>
        /// <returns></returns>
        public TypeMappingDefinition Add(DataType source, DataType target)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(target, "target");
            DataContract.Requires(!SharedControl.DataTypeInstance.IsAssignableFrom(source), "cannot map SharedControl instances, they are handled by the ViewConverter class");
            DataContract.Requires(!View.DataTypeInstance.IsAssignableFrom(source), "cannot map View instances, they are handled by the ViewConverter class");

            TypeMapping typeMapping;

            if (!this._mappings.TryGetValue(source, out typeMapping))
            {
                // Unlike the one-argument overload, this mapping starts empty, so only properties
                // mapped explicitly afterwards are copied.
                typeMapping = new TypeMapping(source, target);
                this._mappings.Add(source, typeMapping);
            }

            // Registering the same pair twice is allowed and returns a definition over the same
            // mapping.
            if (typeMapping.TargetType != target)
                throw new InvalidOperationException("There's a different target type mapped to that source type.");

            return new TypeMappingDefinition(this, typeMapping);
        }

        /// <summary>
        /// Gets the mapping definition for the specified type.
        /// </summary>
        /// <param name="source">The source type</param>
        /// <returns>The type mapping definition for the source type, if any; possibly null otherwise.</returns>
        public TypeMappingDefinition Get(DataType source)
        {
            DataContract.NotNull(source, "source");

            TypeMapping typeMapping;
            if (this._mappings.TryGetValue(source, out typeMapping))
                return new TypeMappingDefinition(this, typeMapping);

            return null;
        }

        /// <summary>
        /// Tries to retrieve the corresponding <see cref="DataProperty"/> of the 
        /// </summary>
        /// <param name="sourceType">Type declaring the source property</param>
        /// <param name="sourceProperty">Source property</param>
        /// <param name="targetProperty">Corresponding target property</param>
        /// <returns></returns>
        /// <remarks>
        /// This method is useful when a property has value constraints to be ensured.
        /// The source property can be used as reference to access the possible values,
        /// while the returned target property can be used to set it.
        /// </remarks>
        public bool TryGetTargetProperty(DataType sourceType, DataProperty sourceProperty, out DataProperty targetProperty)
        {
            TypeMapping typeMapping;
            if (this._mappings.TryGetValue(sourceType, out typeMapping))
            {
                var propertyMapping = typeMapping.GetMapping(sourceProperty);
                if (propertyMapping != null)
                {
                    targetProperty = propertyMapping.TargetProperty;
                    // True with a null targetProperty means the source property is mapped as
                    // ignored, which differs from being unmapped.
                    return true; // there's a mapping, even if it doesn't define a target prop (ignore)
                }
            }

            targetProperty = null;
            return false; // source prop not mapped.
        }

        /// <summary>
        /// Gets the corresponding <see cref="DataProperty"/> of the 
        /// </summary>
        /// <param name="sourceType">Type declaring the source property</param>
        /// <param name="sourceProperty">Source property</param>
        /// <returns></returns>
        /// <remarks>
        /// This method is useful when a property has value constraints to be ensured.
        /// The source property can be used as reference to access the possible values,
        /// while the returned target property can be used to set it.
        /// </remarks>
        public DataProperty GetTargetProperty(DataType sourceType, DataProperty sourceProperty)
        {
            DataProperty targetProperty;
            // Only an unmapped property throws; an ignored one returns null.
            if (!TryGetTargetProperty(sourceType, sourceProperty, out targetProperty))
                throw new InvalidOperationException("No mapping for that property and type");

            return targetProperty;
        }

        /// <summary>
        /// Determines whether this instance has a mapping for the specified data type.
        /// </summary>
        /// <param name="sourceType">Type of the source.</param>
        /// <returns>
        /// 	<c>true</c> if this instance has a mapping for the specified data type; otherwise, <c>false</c>.
        /// </returns>
        public bool CanConvert(DataType sourceType)
        {
            // Only explicitly registered types count; Convert's on-demand identity mappings are
            // never stored.
            return this._mappings.ContainsKey(sourceType);
        }

        /// <summary>
        /// Tries to convert a <see cref="DataObject"/> instance, using its runtime data type to find the TypeMapping to use.
        /// </summary>
        /// <param name="source">Actual source object</param>
        /// <param name="sourceProperty">Source property whose mapping is to be retrieved</param>
        /// <param name="sourceValue">Source value being converted</param>
        /// <param name="targetProperty">Corresponding target property</param>
        /// <param name="targetValue">Value to set in the target property, if a mapped, non-ignored, property</param>
        /// <returns></returns>
        public bool TryConvert(DataObject source, DataProperty sourceProperty, object sourceValue, out DataProperty targetProperty, out object targetValue)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(sourceProperty, "sourceProperty");
            // Extension properties may be attached to any object, so only declared properties are
            // checked against the source type.
            DataContract.Requires(sourceProperty.IsExtension || ((DataMember)sourceProperty).OwnerDataType.IsAssignableFrom(source.GetDataType()), "Property must be declared on the source data type or one of its base data types");

            DataType sourceObjectType = source.GetDataType();

            TypeMapping typeMapping;
            if (this._mappings.TryGetValue(sourceObjectType, out typeMapping))
            {
                var propertyMapping = typeMapping.GetMapping(sourceProperty);
                if (propertyMapping != null)
                {
                    targetProperty = propertyMapping.TargetProperty;
                    // The value converter may return PropertyMapping.IgnorePropertyValue, and
                    // callers must check for it.
                    targetValue = propertyMapping.ConvertValue(source, sourceValue, typeMapping.TargetType);
                    return true; // there's a mapping, even if it doesn't define a target prop (ignore)
                }
            }

            targetProperty = null;
            targetValue = null;

            return false; // source prop not mapped.
        }

        /// <summary>
        /// Converts a source object to a corresponding object based on the mappings available for the runtime type of the 
        /// source object.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="throwExceptionIfNoMapping">if set to <c>true</c>, throws an exception when there's no mapping.</param>
        /// <returns></returns>
        public DataObject Convert(DataObject source, bool throwExceptionIfNoMapping = false)
        {
            DataContract.NotNull(source, "source");

            TypeMapping typeMapping;
            if (!this._mappings.TryGetValue(source.GetDataType(), out typeMapping))
            {
                if (throwExceptionIfNoMapping)
                    throw new InvalidOperationException("No mapping for data type");

                // Not cached, so unmapped types rebuild their identity mapping on every call.
                typeMapping = this.CreateIndentityMapping(source.GetDataType());
            }

            var sourceObject = source;
            // The target type must be creatable; an abstract target fails here.
            var targetObject = (DataObject)typeMapping.TargetType.CreateInstance();

            Convert(sourceObject, targetObject, typeMapping);

            return targetObject;
        }

        /// <summary>
        /// Immutable data objects are shared as they are, other data objects are converted
        /// recursively, and non-object values are returned unchanged.
        /// </summary>
        private object ControlConverterDefaultValueConverter(DataObject owner, DataProperty property, object sourceObject, DataType targetType, DataProperty targetProperty)
        {
            if (sourceObject != null)
            {
                var sourceObj = sourceObject as DataObject;
                if (sourceObj != null)
                {
                    if (sourceObj.GetDataType().IsImmutable)
                        return sourceObj;

                    return Convert(sourceObj);
                }
            }

            return sourceObject;
        }

        private void Convert(DataObject source, DataObject target, TypeMapping mapping)
        {
            // Extension properties are copied first and never pass through the mappings or value
            // converters.
            foreach (var propertyValue in source.GetExtensionProperties())
            {
                if (!propertyValue.Property.IsCalculated && !propertyValue.Property.IsReadOnly)
                {
                    propertyValue.Property.SetValue(target, propertyValue.Value);
                }
            }

            // Iterates the source type's properties rather than the mapping's entries, so a mapped
            // property the source type does not list is never copied.
            foreach (var property in mapping.SourceType.GetProperties(true, true))
            {
                var propertyMapping = mapping.GetMapping(property);
                // Skipped when the mapping is an ignore, or when ignoreDefaultValue is set and the
                // source holds its default, which leaves the target's own default.
                if (propertyMapping != null && !propertyMapping.Ignore(source))
                {
                    var sourceValue = propertyMapping.SourceProperty.GetValue(source);

                    if (propertyMapping.TargetProperty.Type.IsArray)
                    {
                        var sourceValueList = sourceValue as IList;
                        if (sourceValueList != null)
                        {
                            // The array is sized to the full source count, so any item a converter
                            // ignores leaves a default slot in the array.
                            var targetArray = Array.CreateInstance(propertyMapping.TargetProperty.Type.ItemType.InstanceType, sourceValueList.Count);
                            this.ConvertCollection(source, sourceValueList, target, targetArray, propertyMapping);
                            propertyMapping.TargetProperty.SetValue(target, targetArray);
                        }
                        else
                        {
                            // A source value that is not an IList clears the target array rather
                            // than leaving the previous value.
                            propertyMapping.TargetProperty.SetValue(target, null);
                        }
                    }
                    else if (propertyMapping.TargetProperty.Type.IsCollection)
                    {
                        var sourceValueList = (IList)sourceValue;
                        // Collections are filled in place on the target's existing instance; a
                        // null source value makes ConvertCollection fail.
                        var targetList = (IDataCollection)propertyMapping.TargetProperty.GetValue(target);
                        this.ConvertCollection(source, sourceValueList, target, targetList, propertyMapping);
                    }
                    else
                    {
                        var value = propertyMapping.ConvertValue(source, sourceValue, target.GetDataType());
                        if (value != PropertyMapping.IgnorePropertyValue)
                            propertyMapping.TargetProperty.SetValue(target, value);
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites existing target slots by index and appends past the end. Ignored items leave
        /// gaps, so later items do not shift: skipping index 1 of 3 puts item 2 at slot 2 when the
        /// list already holds 3 entries.
        /// </summary>
        private void ConvertCollection(DataObject source, IList sourceList, DataObject target, IList targetList, PropertyMapping propertyMapping)
        {
            for (int i = 0; i < sourceList.Count; i++)
            {
                object item = sourceList[i];
                var value = propertyMapping.ConvertValue(source, item, target.GetDataType());
                if (value != PropertyMapping.IgnorePropertyValue)
                {
                    if (targetList.Count > i)
                    {
                        targetList[i] = value;
                    }
                    else
                    {
                        targetList.Add(value);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a mapping onto the same type that copies only persistent, writable,
        /// non-calculated properties and skips those still at their default.
        /// </summary>
        private TypeMapping CreateIndentityMapping(DataType sourceType)
        {
            var indentityMapping = new TypeMapping(sourceType, sourceType);
            foreach (var dataProperty in sourceType.GetProperties(true, true))
            {
                if (dataProperty.IsPersistent && !dataProperty.IsCalculated && !dataProperty.IsReadOnly)
                {
                    indentityMapping.Map(dataProperty, dataProperty, this.DefaultValueConverter, ignoreDefaultValue: true);
                }
            }

            return indentityMapping;
        }
    }
}
