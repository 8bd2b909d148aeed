using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Converter
{
    /// <summary>
    /// Fluent wrapper for configuring a single TypeMapping; every method returns this, so calls can
    /// be chained.
    /// </summary>
    public class TypeMappingDefinition
    {
        private readonly ControlConverter _converter;
        private readonly TypeMapping _typeMapping;

        internal TypeMappingDefinition(ControlConverter converter, TypeMapping typeMapping)
        {
            this._converter = converter;
            this._typeMapping = typeMapping;
        }

        /// <summary>
        /// Specifies that the source property is to be ignored. Only the properties whose mappings
        /// are specified by the source type are copied when converting an object. By ignoring the source
        /// type it is possible to specify that a source property should not be copied.
        /// </summary>
        /// <param name="source">Source property.</param>
        /// <param name="replaceIfExist">if set to <c>true</c>, replaces the previous mapping, if any.</param>
        /// <returns></returns>
        public TypeMappingDefinition Ignore(DataProperty source, bool replaceIfExist = false)
        {
            // With replaceIfExist false, an existing mapping for the property to a real target
            // makes this throw, because an ignore has a null target.
            this._typeMapping.Ignore(source, replaceIfExist);
            return this;
        }

        /// <summary>
        /// Maps the specified source property to a target property, optionally specifying whether if the 
        /// source property has a default value it should be ignored. This value is specified to save memory
        /// because much the properties of the view controls don't have a value assigned and so don't need to be 
        /// converted to the target instance. 
        /// </summary>
        /// <param name="source">Source property</param>
        /// <param name="target">Target property</param>
        /// <param name="ignoreDefaultValue">
        /// if set to <c>true</c>, when the source property has no value assigned, 
        /// then it is not converted to the target instance.
        /// </param>
        /// <param name="replaceIfExist">if set to <c>true</c>, replaces any existing mapping for the source property.</param>
        /// <returns></returns>
        public TypeMappingDefinition Map(DataProperty source, DataProperty target, bool ignoreDefaultValue = true, bool replaceIfExist = false)
        {
            // Uses the converter's current DefaultValueConverter, captured now; changes made to
            // the property later do not reach this mapping.
            this._typeMapping.Map(source, target, this._converter.DefaultValueConverter, ignoreDefaultValue, replaceIfExist);
            return this;
        }

        /// <summary>
        /// Maps the specified source property to a target property, using a custom converter. The custom converter is a delegate
        /// that is given the original or source value and the data type of the target instance and  return the value to set to the
        /// target property.
        /// </summary>
        /// <param name="source">Source property.</param>
        /// <param name="target">Target property.</param>
        /// <param name="valueConverter">The value converter.</param>
        /// <param name="ignoreDefaultValue">
        /// if set to <c>true</c>, when the source property has no value assigned, 
        /// then it is not converted to the target instance.
        /// </param>
        /// <param name="replaceIfExist">if set to <c>true</c>, replaces any existing mapping for the source property.</param>
        /// <returns></returns>
        public TypeMappingDefinition Map(DataProperty source, DataProperty target, Func<object, /* sourceValue */ object /* targetValue */> valueConverter, bool ignoreDefaultValue = true, bool replaceIfExist = false)
        {
            // Each call wraps the delegate in a new CustomConverter, so repeating the same mapping
            // without replaceIfExist throws, because the converters differ by reference.
            return Map(source, target, CreateCustomConverter(valueConverter), ignoreDefaultValue, replaceIfExist);
        }

        /// <summary>
        /// Maps the specified source property to a target property of the same name, using a custom converter. The custom converter is a delegate
        /// that is given the original or source value and the data type of the target instance and  return the value to set to the
        /// target property.
        /// </summary>
        /// <param name="source">Source property.</param>
        /// <param name="valueConverter">The value converter.</param>
        /// <param name="ignoreDefaultValue">
        /// if set to <c>true</c>, when the source property has no value assigned, 
        /// then it is not converted to the target instance.
        /// </param>
        /// <param name="replaceIfExist">if set to <c>true</c>, replaces any existing mapping for the source property.</param>
        /// <returns></returns>
        public TypeMappingDefinition Map(DataProperty source, Func<object, /* sourceValue */ object /* targetValue */> valueConverter, bool ignoreDefaultValue = true, bool replaceIfExist = false)
        {
            return Map(source, source, CreateCustomConverter(valueConverter), ignoreDefaultValue, replaceIfExist);
        }

        /// <summary>
        /// Maps the specified source property to a target property, using a custom converter. The custom converter is a delegate
        /// that is given the original or source data object, the original or source property and the original or source value and the data type 
        /// of the target instance and the target property and 
        /// return the value to set to the entry of the target collection.
        /// </summary>
        /// <param name="source">Source property.</param>
        /// <param name="target">Target property.</param>
        /// <param name="valueConverter">The value converter.</param>
        /// <param name="ignoreDefaultValue">
        /// if set to <c>true</c>, when the source property has no value assigned, 
        /// then it is not converted to the target instance.
        /// </param>
        /// <param name="replaceIfExist">if set to <c>true</c>, replaces any existing mapping for the source property.</param>
        /// <returns></returns>
        public TypeMappingDefinition Map(DataProperty source, DataProperty target, CustomConverter valueConverter, bool ignoreDefaultValue = true, bool replaceIfExist = false)
        {
            this._typeMapping.Map(source, target, valueConverter, ignoreDefaultValue, replaceIfExist);
            return this;
        }

        /// <summary>
        /// Maps the specified source property to a target property of the same name, using a custom converter. 
        /// The custom converter is a delegate
        /// that is given the original or source data object, the original or source property and the original or source value and the data type 
        /// of the target instance and the target property and 
        /// return the value to set to the entry of the target collection.
        /// </summary>
        /// <param name="source">Source property.</param>
        /// <param name="valueConverter">The value converter.</param>
        /// <param name="ignoreDefaultValue">
        /// if set to <c>true</c>, when the source property has no value assigned, 
        /// then it is not converted to the target instance.
        /// </param>
        /// <param name="replaceIfExist">if set to <c>true</c>, replaces any existing mapping for the source property.</param>
        /// <returns></returns>
        public TypeMappingDefinition Map(DataProperty source, CustomConverter valueConverter, bool ignoreDefaultValue = true, bool replaceIfExist = false)
        {
            this._typeMapping.Map(source, source, valueConverter, ignoreDefaultValue, replaceIfExist);
            return this;
        }

        /// <summary>
        /// Adapts a value-only function to the full CustomConverter signature, dropping the source
        /// object, the properties and the target type.
        /// </summary>
        private static CustomConverter CreateCustomConverter(Func<object, /* sourceValue */ object /* targetValue */> valueConverter)
        {
            return (source, sourceProperty, sourceValue, targetType, targetProperty) => valueConverter(sourceValue);
        }
    }
}
