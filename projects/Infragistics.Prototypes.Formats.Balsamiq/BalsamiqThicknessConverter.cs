/*
 * Reads an integer from the source text and assigns a Thickness with that value on all four sides.
 * Text that is not an integer leaves the property unchanged.
 */
using System.Windows;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class BalsamiqThicknessConverter : BalsamiqTypeConverter
    {
        public override void ConvertAndAssign(DataObject targetObject, DataProperty targetProperty, string sourcePropertyName, object sourcePropertyValue)
        {
            int value;

            if (int.TryParse(sourcePropertyValue.ToString(), out value))
            {
                targetProperty.SetValue(targetObject, new Thickness(value));
            }
        }
    }
}
