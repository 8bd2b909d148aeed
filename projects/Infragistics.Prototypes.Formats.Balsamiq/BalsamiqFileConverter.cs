/*
 * Turns a Balsamiq property value into a new ResourceFile whose Name is the value's string form,
 * and assigns that object to the target property.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class BalsamiqFileConverter : BalsamiqTypeConverter
    {
        public override void ConvertAndAssign(DataObject targetObject, DataProperty targetProperty, string sourcePropertyName, object sourcePropertyValue)
        {
            var convertedValue = new ResourceFile { Name = sourcePropertyValue.ToString() };
            targetProperty.SetValue(targetObject, convertedValue);
        }
    }
}
