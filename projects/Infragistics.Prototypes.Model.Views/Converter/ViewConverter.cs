/*
 * Rewrites a View in place. Each Add, Set and Remove operation in every key frame of every scene
 * goes through the shared ControlConverter, so it targets the mapped property and carries the
 * converted value. Operations whose mapping drops the property, or whose target cannot be found,
 * are removed. A ConverterContext built once per call resolves targets by id. During a call, the
 * ControlConverter's DefaultValueConverter is swapped for a wrapper that also converts the
 * Customizations of SharedControl values, and the original is restored even if conversion throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views.Converter
{
    /// <summary>
    /// Converts an instance of Shared design-time model (View) to other data model.
    /// </summary>
    public class ViewConverter
    {
        /// <summary>
        /// Convert temporarily replaces this converter's DefaultValueConverter, so other code using
        /// the same ControlConverter during a call sees the wrapper.
        /// </summary>
        private readonly ControlConverter _converter;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewConverter"/> class.
        /// </summary>
        /// <param name="converter">The converter.</param>
        public ViewConverter(ControlConverter converter)
        {
            this._converter = converter;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewConverter"/> class.
        /// </summary>
        public ViewConverter() : this(new ControlConverter())
        {
        }

        /// <summary>
        /// Adds mappings for the specified source. This means that instances of the source type can be converted
        /// into instances of another target type specified when the TypeMappingDefinition is initialized. If 
        /// a target type has already previously been specified, an exception will be thrown.
        /// </summary>
        /// <param name="source">The source type.</param>
        /// <param name="target">The target type.</param>
        /// <returns></returns>
        public TypeMappingDefinition Add(DataType source, DataType target)
        {
            return this._converter.Add(source, target);
        }

        /// <summary>
        /// Converts the specified view instance in place.
        /// </summary>
        /// <param name="view">The view.</param>
        public void Convert(View view)
        {
            // Built before any operation is rewritten, so targets are resolved against the
            // elements the view holds at the start.
            var context = new ConverterContext(view);
            var oldConverter = this._converter.DefaultValueConverter;

            // The swap only reaches mappings that read DefaultValueConverter while it is in place.
            // An example is the identity mappings ControlConverter.Convert builds for unmapped
            // types. Mappings added earlier through TypeMappingDefinition.Map kept the converter
            // that was current when they were registered.
            this._converter.DefaultValueConverter = this.CreateViewConverterDefaultValueConverter(oldConverter, context);

            try
            {
                foreach (var scene in view.Scenes)
                {
                    ConvertScene(context, scene);
                }
            }
            finally
            {
                // Restores the previous converter so later conversions outside a view call don't
                // carry this call's context.
                this._converter.DefaultValueConverter = oldConverter;
            }
        }

        private void ConvertScene(ConverterContext context, Scene scene)
        {
            foreach (var keyFrame in scene.KeyFrames)
            {
                ConvertKeyFrame(context, keyFrame);
            }
        }

        private void ConvertKeyFrame(ConverterContext context, KeyFrame keyFrame)
        {
            var converted = new List<Operation>();

            // The operations are copied first because the collection is replaced once the loop
            // ends. Only non-null results are kept, so dropped operations vanish while the rest
            // keep their order.
            var operationsToConvert = new List<Operation>(keyFrame.Operations);
            foreach (var operation in operationsToConvert)
            {
                var convertedOperation = ConvertOperation(context, operation);
                if (convertedOperation != null)
                {
                    converted.Add(convertedOperation);
                }
            }

            keyFrame.Operations.ReplaceWith(converted);
        }

        private Operation ConvertOperation(ConverterContext context, Operation operation)
        {
            switch (operation.OperationType)
            {
                case OperationType.Add:
                    return ConvertAddOperation(context, (Add)operation);
                case OperationType.Set:
                    return ConvertSetOperation(context, (Set)operation);
                case OperationType.Remove:
                    return ConvertRemoveOperation(context, (Remove)operation);
            }

            // Operations of any other type are kept as unchanged clones.
            return operation.Clone();
        }

        private Remove ConvertRemoveOperation(ConverterContext context, Remove operation)
        {
            var converted = operation.Clone();
            // A Remove without a property passes through as a clone. One with a property whose
            // target element is not in the view returns null and is dropped.
            if (converted.Property != null)
            {
                var sharedControl = context.Get(converted.Target);
                if (sharedControl != null)
                {
                    DataProperty targetProperty;
                    object targetValue;
                    // A mapping with no target property, or a converter result of
                    // IgnorePropertyValue, drops the operation. An unmapped property keeps the
                    // clone unchanged.
                    if (_converter.TryConvert(sharedControl.GetDataType(), converted.Property, converted.Item, out targetProperty, out targetValue))
                    {
                        if (targetProperty == null)
                            return null;

                        if (targetValue == PropertyMapping.IgnorePropertyValue)
                            return null;

                        converted.Property = targetProperty;
                        converted.Item = targetValue;
                        return converted;
                    }
                    else
                    {
                        return converted;
                    }
                }

                return null;
            }
            else
            {
                return converted;
            }
        }

        private Set ConvertSetOperation(ConverterContext context, Set operation)
        {
            // An operation whose target id is unknown returns null and is dropped. Only after the
            // target is found is a clone made.
            var sharedControl = context.Get(operation.Target);
            if (sharedControl != null)
            {
                var converted = operation.Clone();
                DataProperty targetProperty;
                object targetValue;
                // TryConvert finds the mapping by the runtime data type of the target element and
                // passes the Set's current value through that property's converter.
                if (_converter.TryConvert(sharedControl, converted.Property, converted.GetValue(), out targetProperty, out targetValue))
                {
                    if (targetProperty == null)
                        return null;

                    if (targetValue == PropertyMapping.IgnorePropertyValue)
                        return null;

                    converted.Property = targetProperty;
                    converted.SetValue(targetValue);
                    return converted;
                }
                else
                {
                    return converted;
                }
            }

            return null;
        }

        private Add ConvertAddOperation(ConverterContext context, Add operation)
        {
            var sharedControl = context.Get(operation.Target);
            if (sharedControl != null)
            {
                var converted = operation.Clone();
                DataProperty targetProperty;
                object targetValue;
                // The item is taken from the original operation, not the clone.
                if (_converter.TryConvert(sharedControl, converted.Property, operation.Item, out targetProperty, out targetValue))
                {
                    if (targetProperty == null)
                        return null;

                    if (targetValue == PropertyMapping.IgnorePropertyValue)
                        return null;

                    converted.Property = targetProperty;
                    converted.Item = targetValue;
                    return converted;
                }
                else
                {
                    // When the property is not mapped, a DataObject item is still run through
                    // ControlConverter.Convert, which falls back to an identity mapping for its
                    // type, so the clone carries a converted copy. The ?? keeps the original item
                    // if Convert returns null.
                    var operationItem = operation.Item as DataObject;
                    if (operationItem != null)
                        converted.Item = _converter.Convert(operationItem) ?? operationItem;

                    return converted;
                }
            }

            return null;
        }

        /// <summary>
        /// Wraps the previous default converter. SharedControl values get their customizations
        /// converted, and every other value is delegated to the previous converter unchanged.
        /// </summary>
        private CustomConverter CreateViewConverterDefaultValueConverter(CustomConverter defaultValueConverter, ConverterContext context)
        {
            CustomConverter viewConverter = (source, sourceProperty, sourceValue, targetType, targetProperty) =>
            {
                var sharedControlSource = sourceValue as SharedControl;
                if (sharedControlSource != null)
                {
                    // Customizations are copied out and cleared on the source before delegating,
                    // so the delegate converts the control without them. The source control keeps
                    // the cleared list. Each saved operation is then converted with the same
                    // context and added to the result; any that ConvertOperation returns null for
                    // is left out.
                    var operationsToConvert = sharedControlSource.Customizations.ToList();
                    sharedControlSource.Customizations.Clear();

                    var sharedControlTarget = defaultValueConverter(source, sourceProperty, sharedControlSource, targetType, targetProperty);
                    var sharedControlTargetObject = sharedControlTarget as SharedControl;
                    // If the delegate returns anything other than a SharedControl, the saved
                    // customizations are discarded.
                    if (sharedControlTargetObject != null)
                    {
                        foreach (var operation in operationsToConvert)
                        {
                            var newOperation = this.ConvertOperation(context, operation);
                            if (newOperation != null)
                                sharedControlTargetObject.Customizations.Add(newOperation);
                        }
                    }

                    return sharedControlTarget;
                }
                else
                {
                    return defaultValueConverter(source, sourceProperty, sourceValue, targetType, targetProperty);
                }
            };

            return viewConverter;
        }

        /// <summary>
        /// An index from id to every ViewElement that DataVisitor.GetObjects finds in the view.
        /// </summary>
        private class ConverterContext
        {
            private readonly Dictionary<string, ViewElement> _objById;


            public ConverterContext(View view)
            {
                this._objById = new Dictionary<string, ViewElement>();

                foreach (var sharedControlInstance in DataVisitor.GetObjects(view).OfType<ViewElement>())
                {
                    // Indexer assignment, so a repeated id keeps the last element visited instead
                    // of throwing.
                    this._objById[sharedControlInstance.Id] = sharedControlInstance;
                }
            }

            public ViewElement Get(string qualifiedId)
            {
                ViewElement instance;
                // Operation targets are qualified ids; ObjectReference.GetId reduces them to the
                // plain id used as the key. An unknown id yields null, which makes the Add, Set
                // and property-bearing Remove conversions drop the operation.
                if (this._objById.TryGetValue(ObjectReference.GetId(qualifiedId), out instance))
                    return instance;

                return null;
            }
        }
    }
}
