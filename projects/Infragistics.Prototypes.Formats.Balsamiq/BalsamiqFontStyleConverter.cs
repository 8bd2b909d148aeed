/*
 * Adds a FontStyle flag to the target when a Balsamiq property holds true and its name matches a
 * FontStyle member, ignoring case.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class BalsamiqFontStyleConverter : BalsamiqTypeConverter
    {
        public override void ConvertAndAssign(DataObject targetObject, DataProperty targetProperty, string sourcePropertyName, object sourcePropertyValue)
        {
            var isSet = false;
            if (Boolean.TryParse(sourcePropertyValue.ToString(), out isSet))
            {
                FontStyle valueNewStyle;
                // A false value, non-boolean text or a name that matches no member changes
                // nothing, and no branch here ever removes a flag.
                if (isSet && Enum.TryParse(sourcePropertyName, true, out valueNewStyle))
                {
                    FontStyle oldStyle;
                    // ORing onto the current style keeps flags set by earlier properties.
                    if (Enum.TryParse(targetProperty.GetValue(targetObject).ToString(), true, out oldStyle))
                    {
                        targetProperty.SetValue(targetObject, oldStyle | valueNewStyle);
                    }
                }
            }
        }
    }
}
