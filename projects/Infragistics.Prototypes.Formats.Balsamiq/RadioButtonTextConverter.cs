/*
 * Adds each line of the text to an option group as an option with the line kept as it is, with no
 * markup removal or prefix stripping. Options already present stay in the group.
 */
using System;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    class RadioButtonTextConverter : BalsamiqPropertyConverter
    {
        public override void ConvertAndAssign(Model.Views.Control targetObject, object value)
        {
            var group = targetObject as OptionGroup;

            SetOptions(group, (string)value);
        }

        private void SetOptions(OptionGroup group, string options)
        {
            foreach (var item in options.Split('\n'))
            {
                group.Items.Add(new Option() { Text = item });
            }
        }
    }
}
