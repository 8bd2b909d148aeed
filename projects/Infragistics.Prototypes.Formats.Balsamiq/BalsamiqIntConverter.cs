/*
 * Converts a Balsamiq property value to an int using the current culture and stores it on the
 * target property; text such as 12.5 throws FormatException.
 */
using System.Globalization;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class BalsamiqIntConverter : BalsamiqTypeConverter
    {
        public override void ConvertAndAssign(DataObject targetObject, DataProperty targetProperty, string sourcePropertyName, object sourcePropertyValue)
        {
            var convertedValue = int.Parse(sourcePropertyValue.ToString(), CultureInfo.CurrentCulture);
            targetProperty.SetValue(targetObject, convertedValue);
        }
    }
}
