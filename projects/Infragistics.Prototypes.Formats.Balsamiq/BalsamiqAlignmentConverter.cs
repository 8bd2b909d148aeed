/*
 * Parses the source text into a TextAlignment member, ignoring case, for example "center" becomes
 * TextAlignment.Center, and stores it. A name that is not in the enum makes Enum.Parse throw.
 */
namespace Infragistics.Prototypes.Formats.Balsamiq
{
    using System;
    using System.Windows;
    using Infragistics.Models.Data;
    using DataObject = Infragistics.Models.Data.DataObject;

    internal class BalsamiqAlignmentConverter : BalsamiqTypeConverter
    {
        public override void ConvertAndAssign(DataObject targetObject, DataProperty targetProperty, string sourcePropertyName, object sourcePropertyValue)
        {
            var value = Enum.Parse(typeof(TextAlignment), sourcePropertyValue.ToString(),true);
            targetProperty.SetValue(targetObject, value);
        }
    }
}
