/*
 * Maps a Balsamiq value onto a Dock member by name, ignoring case, and assigns it. A name that
 * matches no member makes Enum.Parse throw.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Primitives;
using System;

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
