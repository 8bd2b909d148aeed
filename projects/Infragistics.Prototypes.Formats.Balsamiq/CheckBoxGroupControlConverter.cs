/*
 * Builds a vertical stack of check boxes and labels from a multi-line "text" property. A row
 * becomes a CheckBox when it starts with one of the box prefixes, compared without case; otherwise
 * it becomes a Label that keeps its raw text. Each row's height is "measuredH" divided by the row
 * count, so 60 with 3 rows gives 20.
 */
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System;
using System.Globalization;
using System.Linq;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class CheckBoxGroupControlConverter : BalsamiqControlConverter
    {
        /// <summary>
        /// NormalizeString strips the first matching prefix in this order; none is a prefix of an
        /// earlier one, so the order does not change the result.
        /// </summary>
        private readonly string[] _prefixesToRemove = new[]
            { 
                "[]",
                "[ ]",
                "-[]",
                "-[ ]",
                "[x]",
                "-[x]",
            };

        private readonly string[] _selectedPrefixes = new[]
            {
                "[x]",
                "-[x]",
            };

        private BalsamiqControlProperties _properties;

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            var group = targetObject as Group;
            _properties = properties;

            SetOptions(
                group,
                properties["text"],
                int.Parse(properties["measuredH"], CultureInfo.CurrentCulture));
        }

        private void SetOptions(Group group, string options, int height)
        {
            string[] rows = options.Split(new[] { '\n' });

            // Split always returns at least one row, so this never divides by zero.
            int textHeight = height / rows.Length;

            foreach (var row in rows)
            {
                Text radioButton = IsCheckbox(row) ? new CheckBox() : new Label() as Text;

                // The cast holds because every selected prefix is also a box prefix.
                if (IsSelected(row))
                {
                    ((CheckBox)radioButton).IsChecked = true;
                }

                _properties.SetForeground(radioButton);
                string text = IsCheckbox(row) ? NormalizeString(row) : row;
                new TextPropertySetter(radioButton, _properties).SetProperties(text);

                // Each row goes one textHeight below the group's last child. The first row starts
                // at textHeight, not 0.
                Bounds previousRadioButtonBounds = group.Children.Count > 0 ? group.Children[group.Children.Count - 1].GetBounds() : Bounds.CreateAutoSize(0, 0, 0, textHeight);

                radioButton.SetBounds(Bounds.CreateAutoSize(previousRadioButtonBounds.Left, previousRadioButtonBounds.Top + textHeight, previousRadioButtonBounds.Width, textHeight));

                group.Children.Add(radioButton);

            }
        }

        private bool IsCheckbox(string text)
        {
            return _prefixesToRemove.FirstOrDefault((prefix) => { return text.StartsWith(prefix, StringComparison.OrdinalIgnoreCase); }) != null;
        }

        private bool IsSelected(string text)
        {
            return _selectedPrefixes.FirstOrDefault((prefix) => { return text.StartsWith(prefix, StringComparison.OrdinalIgnoreCase); }) != null;
        }

        private bool IsDisabled(string text)
        {
            // A row counts as disabled when it both starts and ends with "-".
            return text.StartsWith("-", StringComparison.OrdinalIgnoreCase) && text.EndsWith("-", StringComparison.OrdinalIgnoreCase);
        }

        private string NormalizeString(string text)
        {
            // For "-[x] a-", the dashes go first, giving "[x] a", and then "[x]" is removed,
            // leaving "a".
            text = IsDisabled(text) ? text.Substring(1, text.Length - 2) : text;
            foreach (var prefix in _prefixesToRemove)
            {
                if (text.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    text = text.Substring(prefix.Length).Trim();
                    break;
                }
            }

            return text;
        }
    }
}
