/*
 * Lays out a Balsamiq link bar as a row of labels inside a group: the text is split on commas, and
 * each link and each separator bar between links is measured and placed left to right at a running
 * x position. The link at selectedIndex is drawn in the border color without underline, the others
 * in the normal color. ConvertAndAssign must store the properties and group in fields before
 * AddLinks runs, since every helper reads them.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class LinkBarConverter : BalsamiqControlConverter
    {
        private const int Separation = 10;
        private readonly CharacterWidthMapper _characterWidthMapper = new CharacterWidthMapper();
        /// <summary>
        /// Parsed again on every read with the invariant culture, so a non-numeric value makes
        /// int.Parse throw.
        /// </summary>
        private int SelectedIndex { get { return int.Parse(_properties["selectedIndex"], CultureInfo.InvariantCulture); } }
        private BalsamiqControlProperties _properties;
        private Group _group;

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            _properties = properties;
            _group = targetObject as Group;
            AddLinks();
        }

        private void AddLinks()
        {
            string[] linkList = _properties.GetSplitTextWithoutPrefixSpace(',');
            int currentPosition = 0;
            for (int i = 0; i < linkList.Length; i++)
            {
                currentPosition =  CurrentPosition(linkList[i], currentPosition, i);
                // No separator follows the last link, so n links get n-1 separators.
                if (i != linkList.Length - 1)
                    currentPosition = AddSeparator(currentPosition);
            }

        }

        private int CurrentPosition(string text, int currentPosition, int idx)
        {
            var label = new Label();
            new TextPropertySetter(label, _properties).SetProperties(text);
            var textSize = MeasureText(label);
            label.SetBounds(Bounds.CreateAutoSize(currentPosition, 0, (int)textSize.Width, (int)textSize.Height));
            if (SelectedIndex == idx)
            {
                _properties.SetForeground(label, "borderColor");
                label.FontStyle = label.FontStyle & ~FontStyle.Underline;
            } else _properties.SetForeground(label, "color");
            _group.Children.Add(label);
            // The returned position leaves Separation pixels after the text; a link 40 wide at x 0
            // puts the next item at 50.
            return currentPosition + (int)textSize.Width + Separation;

        }

        private int AddSeparator(int currentPosition)
        {
            var label = new Label { Text = "|" };
            _properties.SetFontSize(label);
            _properties.SetForeground(label, "borderColor");
            var textSize = MeasureText(label);
            label.SetBounds(Bounds.CreateAutoSize(currentPosition, 0, (int)textSize.Width, (int)textSize.Height));
            _group.Children.Add(label);
            return currentPosition + (int)textSize.Width + Separation;

        }

        private System.Windows.Size MeasureText(Label text)
        {
            return _characterWidthMapper.Measure(text.Text, text.FontFamily, text.FontStyle, text.FontSize);
        }
    }
}
