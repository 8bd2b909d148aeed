/*
 * Holds the rules that ControlConverter consults when copying objects. A TypeMapping keys
 * PropertyMapping entries by source property. Each PropertyMapping pairs a source property with a
 * target property, or with none, which means the property is dropped, plus an optional value
 * converter. ControlConverter finds a mapping with GetMapping, asks Ignore whether to skip the
 * value for a given source object, and calls ConvertValue to get what is written to the target. A
 * second, conflicting registration for the same source property is rejected unless replacement is
 * requested.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Converter
{
    /// <summary>
    /// One source property's conversion rule: where its value goes, how it is transformed, and
    /// whether default values are skipped.
    /// </summary>
    internal class PropertyMapping
    {
        /// <summary>
        /// A sentinel compared by reference. A value converter may return it to say the value must
        /// not be written. ControlConverter then skips the set, and ViewConverter drops the whole
        /// operation. Since it is a fresh private object, no real property value can equal it.
        /// </summary>
        public static readonly object IgnorePropertyValue = new object();

        private readonly DataProperty _sourceProperty;
        private readonly DataProperty _targetProperty;
        private readonly CustomConverter _valueConverter;
        private readonly bool _ignoreDefaultValue;

        /// <summary>
        /// Private, so every instance comes from Create or IgnoreProperty. A null target marks an
        /// ignore mapping, which is why the read-only, calculated, collection and array checks are
        /// skipped for it, and why a converter is allowed only together with a target. Collection
        /// and array kinds must match because ControlConverter picks the array, collection or
        /// scalar copy path from the target property type, and in the first two it reads the source
        /// value as a list.
        /// </summary>
        private PropertyMapping(DataProperty sourceProperty, DataProperty targetProperty, CustomConverter valueConverter, bool ignoreDefaultValue)
        {
            DataContract.NotNull(sourceProperty, "sourceProperty");
            DataContract.Requires(targetProperty == null || !targetProperty.IsReadOnly, "Cannot map a read only property");
            DataContract.Requires(targetProperty == null || !targetProperty.IsCalculated, "Cannot map a calculated property");
            DataContract.Requires(targetProperty != null || valueConverter == null, "Target property must be given if a value converter is given");
            DataContract.Requires(targetProperty == null || targetProperty.Type.IsCollection == sourceProperty.Type.IsCollection, 
                "A collection property can only be mapped to another collection property");
            DataContract.Requires(targetProperty == null || targetProperty.Type.IsArray == sourceProperty.Type.IsArray, 
                "An array property can only be mapped to another array property");

            this._sourceProperty = sourceProperty;
            this._targetProperty = targetProperty;
            this._valueConverter = valueConverter;
            this._ignoreDefaultValue = ignoreDefaultValue;
        }

        public DataProperty SourceProperty
        {
            get { return this._sourceProperty; }
        }

        public DataProperty TargetProperty
        {
            get { return this._targetProperty; }
        }

        internal CustomConverter ValueConverter
        {
            get { return this._valueConverter; }
        }

        /// <summary>
        /// A mapping with no converter, so ConvertValue passes values through unchanged.
        /// </summary>
        public static PropertyMapping Create(DataProperty sourceProperty, DataProperty targetProperty, bool ignoreDefaultValue)
        {
            DataContract.NotNull(sourceProperty, "sourceProperty");
            DataContract.NotNull(targetProperty, "targetProperty");

            return new PropertyMapping(sourceProperty, targetProperty, null, ignoreDefaultValue);
        }

        public static PropertyMapping Create(DataProperty sourceProperty, DataProperty targetProperty, CustomConverter valueConverter, bool ignoreDefaultValue)
        {
            DataContract.NotNull(sourceProperty, "sourceProperty");
            DataContract.NotNull(targetProperty, "targetProperty");
            DataContract.NotNull(valueConverter, "valueConverter");

            return new PropertyMapping(sourceProperty, targetProperty, valueConverter, ignoreDefaultValue);
        }

        /// <summary>
        /// A mapping with no target. Ignore always returns true for it, and TryConvert reports a
        /// null target property, which ViewConverter treats as "drop the operation".
        /// </summary>
        public static PropertyMapping IgnoreProperty(DataProperty sourceProperty)
        {
            return new PropertyMapping(sourceProperty, null, null, false);
        }

        /// <summary>
        /// Converts the value using the standard properties of PropertyMapping instances.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <returns></returns>
        public object ConvertValue(DataObject source, object value, DataType targetType)
        {
            // With no converter the value is returned as is; for example, a source value of 5
            // becomes a target value of 5.
            if (this._valueConverter == null)
                return value;

            // The converter receives the source object, both properties and the target type, so it
            // can do more than map the value; ControlConverter's default converter, for instance,
            // recursively converts nested mutable DataObjects.
            return this._valueConverter(source, this._sourceProperty, value, targetType, this._targetProperty);
        }

        /// <summary>
        /// Determines whether the source value is ignored or not. Uses the properties of the current instance.
        /// </summary>
        /// <param name="sourceObj">Source object</param>
        /// <returns></returns>
        public bool Ignore(DataObject sourceObj)
        {
            // True when no target is mapped. It is also true when the mapping was made with
            // ignoreDefaultValue and HasDefaultValue reports the source property as at its default
            // on this object. In that case nothing is copied and the target keeps whatever value
            // it already had.
            return this._targetProperty == null || (this._ignoreDefaultValue && this._sourceProperty.HasDefaultValue(sourceObj));
        }
    }

    /// <summary>
    /// For one source type, the target type its instances convert to and the table of property
    /// mappings. The two types may be the same, as in the identity mappings ControlConverter
    /// builds.
    /// </summary>
    internal class TypeMapping
    {
        private readonly DataType _sourceType;
        private readonly DataType _targetType;
        /// <summary>
        /// Keyed by source property, so each source property has at most one mapping.
        /// </summary>
        private readonly Dictionary<DataProperty, PropertyMapping> _properties;

        public TypeMapping(DataType sourceType, DataType targetType)
        {
            DataContract.NotNull(sourceType, "sourceType");
            DataContract.NotNull(targetType, "targetType");
            // Both types must derive from DataObject because ControlConverter casts the created
            // target instance to DataObject.
            DataContract.Requires(DataObject.DataTypeInstance.IsAssignableFrom(sourceType), "sourceType must be a DataObject type");
            DataContract.Requires(DataObject.DataTypeInstance.IsAssignableFrom(targetType), "targetType must be a DataObject type");

            this._sourceType = sourceType;
            this._targetType = targetType;
            this._properties = new Dictionary<DataProperty, PropertyMapping>();
        }

        public DataType SourceType
        {
            get { return this._sourceType; }
        }

        public DataType TargetType
        {
            get { return this._targetType; }
        }

        /// <summary>
        /// Registers the source property as dropped. The property must be declared on the source
        /// type or one of its base types.
        /// </summary>
        public PropertyMapping Ignore(DataProperty source, bool replaceIfExist = false)
        {
            DataContract.NotNull(source, "source");
            DataContract.Requires(((DataMember)source).OwnerDataType.IsAssignableFrom(this._sourceType), "Source type");

            return Map(PropertyMapping.IgnoreProperty(source), replaceIfExist);
        }

        public PropertyMapping Map(DataProperty source, DataProperty target, bool ignoreDefaultValue = true, bool replaceIfExist = false)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(target, "target");
            DataContract.Requires(((DataMember)source).OwnerDataType.IsAssignableFrom(this._sourceType), "Source type");
            // The target property must be declared on the target type or a base type, the same
            // rule applied to the source.
            DataContract.Requires(((DataMember)target).OwnerDataType.IsAssignableFrom(this._targetType));

            return Map(PropertyMapping.Create(source, target, ignoreDefaultValue), replaceIfExist);
        }

        public PropertyMapping Map(DataProperty source, DataProperty target, CustomConverter valueConverter, bool ignoreDefaultValue = true, bool replaceIfExist = false)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(target, "target");
            DataContract.Requires(((DataMember)source).OwnerDataType.IsAssignableFrom(this._sourceType), "Source type");
            DataContract.Requires(((DataMember)target).OwnerDataType.IsAssignableFrom(this._targetType));

            return Map(PropertyMapping.Create(source, target, valueConverter, ignoreDefaultValue), replaceIfExist);
        }

        /// <summary>
        /// Returns null for an unmapped property. Callers treat null as "not mapped", which differs
        /// from an ignore mapping whose target is null.
        /// </summary>
        public PropertyMapping GetMapping(DataProperty property)
        {
            PropertyMapping propertyMapping;
            if (this._properties.TryGetValue(property, out propertyMapping))
                return propertyMapping;

            return null;
        }

        /// <summary>
        /// With replaceIfExist, the new mapping overwrites any earlier one. Otherwise a repeat
        /// registration is accepted only if it names the same target property and the same
        /// converter. In that case the earlier mapping stays stored, and the new object is returned
        /// but not kept.
        /// </summary>
        private PropertyMapping Map(PropertyMapping mapping, bool replaceIfExist)
        {
            if (replaceIfExist)
            {
                this._properties[mapping.SourceProperty] = mapping;
            }
            else
            {
                PropertyMapping existingMapping;
                if (!this._properties.TryGetValue(mapping.SourceProperty, out existingMapping))
                {
                    this._properties.Add(mapping.SourceProperty, mapping);
                }
                else
                {
                    if (existingMapping.TargetProperty != mapping.TargetProperty)
                        throw new InvalidOperationException("There's a different target property mapped to that source property.");

                    // Delegate comparison checks target and method. Two lambdas made by separate
                    // TypeMappingDefinition.CreateCustomConverter calls capture different
                    // closures, so re-registering one of those without replaceIfExist throws here.
                    if (existingMapping.ValueConverter != mapping.ValueConverter)
                        throw new InvalidOperationException("There's a different value converter mapped to that source property.");
                }
            }

            return mapping;
        }
    }


}
