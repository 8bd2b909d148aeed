/*
 * Contract for converters that turn one Balsamiq attribute value into a typed value and set it on
 * a data property.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal abstract class BalsamiqTypeConverter
    {
        public abstract void ConvertAndAssign(DataObject targetObject, DataProperty targetProperty, string sourcePropertyName, object sourcePropertyValue);
    }
}
