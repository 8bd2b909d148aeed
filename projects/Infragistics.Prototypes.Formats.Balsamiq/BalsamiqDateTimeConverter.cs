/*
 * Parses the source text as a date using the current culture, treating values without a zone as
 * UTC. It assigns the result only when parsing succeeds and leaves the property untouched
 * otherwise.
 */
using System;
using System.Globalization;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class BalsamiqDateTimeConverter :BalsamiqTypeConverter
    {
        public override void ConvertAndAssign(DataObject targetObject, DataProperty targetProperty, string sourcePropertyName, object sourcePropertyValue)
        {
            DateTime value;

            if (DateTime.TryParse(sourcePropertyValue.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.AssumeUniversal, out value))
            {
                targetProperty.SetValue(targetObject, value);
            }
        }
    }
}
