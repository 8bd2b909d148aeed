/*
 * Generic enum converter: parses the source text into a member of T, ignoring case, and assigns
 * it. T must be an enum type, or Enum.Parse throws.
 */
using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class BalsamiqEnumConverter<T> : BalsamiqTypeConverter
    {
        public override void ConvertAndAssign(DataObject targetObject, DataProperty targetProperty, string sourcePropertyName, object sourcePropertyValue)
        {
            targetProperty.SetValue(targetObject, Enum.Parse(typeof(T), sourcePropertyValue.ToString(), true));
        }
    }
}
