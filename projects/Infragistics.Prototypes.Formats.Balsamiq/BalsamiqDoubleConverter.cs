/*
 * Converts a Balsamiq property value to a double and stores it on the target data property.
 */
using System.Globalization;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class BalsamiqDoubleConverter : BalsamiqTypeConverter
    {
        public override void ConvertAndAssign(DataObject targetObject, DataProperty targetProperty, string sourcePropertyName, object sourcePropertyValue)
        {
            // Parsing follows the current culture's number separators, and text that is not a
            // number throws FormatException.
            var convertedValue = double.Parse(sourcePropertyValue.ToString(), CultureInfo.CurrentCulture);
            targetProperty.SetValue(targetObject, convertedValue);
        }
    }
}
