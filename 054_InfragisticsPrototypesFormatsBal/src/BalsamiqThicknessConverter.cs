/*
 * Reads an integer from the source text and assigns a Thickness built from that single number.
 * Text that is not an integer, such as "2.5", leaves the property unchanged.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class BalsamiqThicknessConverter : BalsamiqTypeConverter
    {
        public override void ConvertAndAssign(DataObject targetObject, DataProperty targetProperty, string sourcePropertyName, object sourcePropertyValue)
        {
            int thickness;
            if (int.TryParse(sourcePropertyValue.ToString(), out thickness))
            {
                targetProperty.SetValue(targetObject, new Thickness(thickness));
            }
        }
    }
}
