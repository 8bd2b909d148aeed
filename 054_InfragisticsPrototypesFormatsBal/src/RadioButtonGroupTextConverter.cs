/*
 * Appends one option to the group for each line of the text, after removing markup and then a
 * leading radio marker from each line.
 */
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;


namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class RadioButtonGroupTextConverter : BalsamiqPropertyConverter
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
                group.Items.Add(new Option { Text = NormalizeString(new MarkupRemover().RemoveAll(option) )});
            }
        }

        private string NormalizeString(string text)
        {
            // Markers are tried in order, and only the first match is stripped, with the remainder
            // trimmed. For example, "(o) Yes" becomes "Yes", while text with no marker is returned
            // untrimmed.
            foreach (var itemMarker in new[]{"()", "( )", "(o)"})
            {
                if (text.StartsWith(itemMarker, System.StringComparison.OrdinalIgnoreCase))
                {
                    text = text.Substring(itemMarker.Length).Trim();
                    break;
                }
            }
            return text;
        }
    }
}
