/*
 * Turns the source text into a bool with bool.Parse, which accepts "true" or "false" in any case
 * and throws on anything else, then assigns it.
 */
namespace Infragistics.Prototypes.Formats.Balsamiq
{
    using Infragistics.Models.Data;
    using DataObject = Infragistics.Models.Data.DataObject;

    internal class BalsamiqBoolConverter : BalsamiqTypeConverter
    {
        public override void ConvertAndAssign(DataObject targetObject, DataProperty targetProperty, string sourcePropertyName, object sourcePropertyValue)
        {
            var value = bool.Parse(sourcePropertyValue.ToString());
            targetProperty.SetValue(targetObject, value);
        }
    }
}
