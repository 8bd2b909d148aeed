/*
 * Parses the source value's string form as a boolean and assigns it. Only "true" or "false" in any
 * case is accepted; anything else makes bool.Parse throw.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class BalsamiqBoolConverter : BalsamiqTypeConverter
    {
        public override void ConvertAndAssign(DataObject targetObject, DataProperty targetProperty, string sourcePropertyName, object sourcePropertyValue)
        {
            bool isItalic = bool.Parse(sourcePropertyValue.ToString());
            targetProperty.SetValue(targetObject, isItalic);
        }
    }
}
