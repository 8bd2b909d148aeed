/*
 * Turns a Balsamiq button bar into a row of Buttons in the target Group, one per comma-separated
 * text item. Each button is sized in proportion to its measured text width. ConvertAndAssign
 * stores the group and properties in fields, then calls AddButtons, SetButtonSizes and
 * SetSelectedIndex in that order, because sizing and selection index into the children that the
 * first step adds. "selectedIndex" is a required key.
 */
using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Linq;
using System.Windows;
using System.Globalization;
using Color = System.Windows.Media.Color;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class ButtonBarConverter : BalsamiqControlConverter
    {
        private BalsamiqControlProperties _properties;
        private Group _group;
        readonly CharacterWidthMapper _characterWidthMapper = new CharacterWidthMapper();

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            _group = targetObject as Group;
            _properties = properties;
            AddButtons();
            SetButtonSizes();
            SetSelectedIndex(int.Parse(properties["selectedIndex"], CultureInfo.InvariantCulture));
        }

        private void AddButtons()
        {
            foreach (var text in _properties.TextSplit)
            {
                var button = new Button();
                new TextPropertySetter(button, _properties).SetProperties(text);
                _group.Children.Add(button);
            }
        }

        private void SetButtonSizes()
        {
            // Every item is measured with the first button's font, so the group must already
            // contain at least one child, or First throws.
            var sizes = CalculateButtonSizes(_group.Children.First() as Button).ToList();
            var totalWidth = sizes.Sum(b => b.Width);
            var currentValue = 0;
            var bounds = _group.GetBounds();
            var i = 0;
            foreach (Button button in _group.Children)
            {
                // Each width is a share of the group width: in a 300-wide group with measured
                // widths 40 and 80, the buttons get 100 and 200.
                button.SetBounds(Bounds.Create(currentValue, 0, (int)(bounds.Width * sizes[i].Width / totalWidth), bounds.Height));
                // Stepping back one pixel makes neighbouring buttons overlap by one pixel.
                currentValue += (button.GetBounds().Width - 1);
                i++;
            }
        }

        private IEnumerable<Size> CalculateButtonSizes(Button button)
        {
            return _properties.TextSplit.Select(text => _characterWidthMapper.Measure(text, button.FontFamily, button.FontStyle, button.FontSize));
        }

        void SetSelectedIndex(int selectedIndex)
        {
            // An index out of range, such as -1, leaves every button without the highlight.
            if (selectedIndex >= 0 && selectedIndex < _group.Children.Count)
            {
                ((Button) _group.Children[selectedIndex]).Background = Color.FromArgb(255, 159, 197, 248);
            }
        }
    }
}
