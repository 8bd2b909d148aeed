/*
 * Adds one option per text line to an option group, after removing markup and a leading radio-mark
 * prefix from each line. Items already in the group are kept.
 */
using System;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    class RadioButtonGroupTextConverter : BalsamiqPropertyConverter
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
                group.Items.Add(new Option() { Text = NormalizeString(new MarkupRemover().RemoveAll(item)) });
            }
        }

        private string NormalizeString(string text)
        {
            // Only the first matching prefix is removed, tested in this order and ignoring case:
            // "(o) Yes" gives "Yes" and "( ) No" gives "No". Text without a prefix is returned
            // untrimmed.
            foreach (var option in new[] { "()", "( )", "(o)" })
            {
                if (text.StartsWith(option, StringComparison.OrdinalIgnoreCase))
                {
                    text = text.Substring(option.Length).Trim();
                    break;
                }
            }

            return text;
        }
    }
}
