/*
 * Generic enum converter. It parses the source text as a member of T, ignoring case, and assigns
 * it. T must be an enum type, and an unknown name makes Enum.Parse throw.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Primitives;
using System;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class BalsamiqEnumConverter<T> : BalsamiqTypeConverter
    {
        public override void ConvertAndAssign(DataObject targetObject, DataProperty targetProperty, string sourcePropertyName, object sourcePropertyValue)
        {
            var parsedEnumValue = Enum.Parse(typeof(T), sourcePropertyValue.ToString(), true);
            targetProperty.SetValue(targetObject, parsedEnumValue);
        }
    }
}
