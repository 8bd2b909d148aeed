/*
 * Parses the source value as a date and time under the current culture, treating it as local time,
 * and assigns it only when parsing succeeds.
 */
using Infragistics.Models.Data;
using System;
using System.Globalization;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class BalsamiqDateTimeConverter : BalsamiqTypeConverter
    {
        public override void ConvertAndAssign(DataObject targetObject, DataProperty targetProperty, string sourcePropertyName, object sourcePropertyValue)
        {
            DateTime sourceTime;
            // Text that cannot be parsed leaves the target property unchanged instead of throwing.
            if (DateTime.TryParse(sourcePropertyValue.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out sourceTime))
            {
                targetProperty.SetValue(targetObject, sourceTime);
            }
        }
    }
}
