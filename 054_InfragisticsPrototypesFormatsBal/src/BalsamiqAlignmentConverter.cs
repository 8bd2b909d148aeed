/*
 * Turns a Balsamiq text value into a TextAlignment member, matching names without regard to case,
 * and stores it on the target property. A name that matches no member makes Enum.Parse throw.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Primitives;
using System;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class BalsamiqAlignmentConverter : BalsamiqTypeConverter
    {
        public override void ConvertAndAssign(DataObject targetObject, DataProperty targetProperty, string sourcePropertyName, object sourcePropertyValue)
        {
            var alignment = Enum.Parse(typeof(TextAlignment), sourcePropertyValue.ToString(), true);
            targetProperty.SetValue(targetObject, alignment);
        }
    }
}
