/*
 * Maps the source text to a Dock member, ignoring case, so "left" becomes Dock.Left, and stores
 * it. Unknown names make Enum.Parse throw.
 */
using System;
using System.Windows.Controls;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class BalsamiqDockConverter : BalsamiqTypeConverter
    {
        public override void ConvertAndAssign(DataObject targetObject, DataProperty targetProperty, string sourcePropertyName, object sourcePropertyValue)
        {
            targetProperty.SetValue(targetObject, Enum.Parse(typeof(Dock), sourcePropertyValue.ToString(), true));
        }
    }
}
