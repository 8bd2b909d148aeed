/*
 * Appends one option to the group for each line of the text, using each line exactly as given,
 * with no markup removal, marker stripping or trimming; existing options are not cleared.
 */
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;


namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class RadioButtonTextConverter : BalsamiqPropertyConverter
    {
        public override void ConvertAndAssign(Infragistics.Prototypes.Model.Views.Control targetObject, object value)
        {
            OptionGroup group = targetObject as OptionGroup;
            SetOptions(group, (string)value);
        }

        private void SetOptions(OptionGroup group, string options)
        {
            foreach (var option in options.Split('\n'))
            {
                group.Items.Add(new Option{ Text = option });
            }
        }
    }
}
