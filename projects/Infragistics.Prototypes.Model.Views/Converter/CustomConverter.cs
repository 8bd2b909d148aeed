/*
 * Delegate that converts a source object's property value into an object for a target type and
 * property.
 */
using Infragistics.Models.Data;
using System;

namespace Infragistics.Prototypes.Model.Views.Converter
{
    public delegate object CustomConverter(DataObject source, DataProperty sourceProperty, object sourceValue, DataType targetType, DataProperty targetProperty);
}
