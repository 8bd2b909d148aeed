using System.Globalization;

using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// Converter of LinkBar control
    /// </summary>
    internal class LinkBarConverter : BalsamiqControlConverter
    {
        /// <summary>
        /// Separation distance between text and separator controls
        /// </summary>
        private const int Separation = 10;

        /// <summary>
        /// Character width mapper instance
        /// </summary>
        private readonly CharacterWidthMapper _characterWidthMapper = new CharacterWidthMapper();

        /// <summary>
        /// Target group of LinkBar
        /// </summary>
        private Group _group;

        /// <summary>
        /// Properties of Balsamiq control
        /// </summary>
        private BalsamiqControlProperties _properties;

        /// <summary>
        /// Gets index of selected link
        /// </summary>
        private int SelectedIndex
        {
            // Parsed again on every access with the invariant culture. It throws if
            // "selectedIndex" is missing or not an integer.
            get { return int.Parse(_properties["selectedIndex"], CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Assign LinkBar control the specified Balsamiq properties
        /// </summary>
        /// <param name="targetObject">The target object</param>
        /// <param name="properties">The properties to assign</param>
        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            _properties = properties;
            // The target must be a Group. Otherwise _group is null and adding the first link
            // throws.
            _group = targetObject as Group;
            // The properties and group are kept in fields and replaced on each call, so one
            // instance converts one link bar at a time.
            AddLinks();
        }

        /// <summary>
        /// Add links to LinkBar control
        /// </summary>
        private void AddLinks()
        {
            // Items are comma separated. With one item no separator is added.
            string[] links = _properties.GetSplitTextWithoutPrefixSpace(',');
            int currentPosition = 0;
            for (int i = 0; i < links.Length; i++)
            {
                // Items are laid out left to right on one row. Each step returns the next free x.
                // For example, a link 40 wide at x 0 returns 50, and a separator 4 wide at 50
                // returns 64.
                currentPosition = CurrentPosition(links[i], currentPosition, i);

                // Separators go only between links, so three links get two separators.
                if (i != links.Length - 1)
                {
                    currentPosition = AddSeparator(currentPosition);
                }
            }
        }

        /// <summary>
        /// Get the current position of label
        /// </summary>
        /// <param name="text">The text of control</param>
        /// <param name="currentPosition">The current position on x coordinate</param>
        /// <param name="idx">The index of label</param>
        /// <returns>
        /// New position on x axis
        /// </returns>
        private int CurrentPosition(string text, int currentPosition, int idx)
        {
            Label label = new Label();
            var setter = new TextPropertySetter(label, _properties);
            setter.SetProperties(text);

            var dimensions = MeasureText(label);

            label.SetBounds(Model.Primitives.Bounds.CreateAutoSize(currentPosition, 0, dimensions.Width, dimensions.Height));

            // Compared once per link against the current loop index.
            if (SelectedIndex == idx)
            {
                _properties.SetForeground(label, "borderColor");
                // Clears only the underline bit and keeps bold or italic. This makes the selected
                // link stand apart from the others.
                label.FontStyle &= ~FontStyle.Underline;
            }
            else
            {
                _properties.SetForeground(label, "color");
            }

            _group.Children.Add(label);

            // The result includes the trailing gap, so the next control starts Separation past
            // this one.
            return currentPosition + dimensions.Width + Separation;
        }

        /// <summary>
        /// Add separator to control
        /// </summary>
        /// <param name="currentPosition">Position of end of recent link</param>
        /// <returns>
        /// New position on x axis
        /// </returns>
        private int AddSeparator(int currentPosition)
        {
            Label separator = new Label { Text = "|" };
            _properties.SetFontSize(separator);
            _properties.SetForeground(separator, "borderColor");

            var dimensions = MeasureText(separator);

            separator.SetBounds(Model.Primitives.Bounds.CreateAutoSize(currentPosition, 0, dimensions.Width, dimensions.Height));
            _group.Children.Add(separator);

            return currentPosition + dimensions.Width + Separation;
        }

        /// <summary>
        /// Measures the size of text
        /// </summary>
        /// <param name="text">The text to be measured</param>
        /// <returns>
        /// Dimensions of text
        /// </returns>
        private Model.Primitives.Dimensions MeasureText(Label text)
        {
            return _characterWidthMapper.Measure(text.Text, text.FontFamily, text.FontStyle, text.FontSize);
        }
    }
}
