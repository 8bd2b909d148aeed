using System.Windows;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;


namespace Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// Builds a field set as a border rectangle pushed down by TitleTopMargin, with an optional
    /// bold title drawn over the top edge.
    /// </summary>
    internal class FieldSetConverter : BalsamiqControlConverter
    {
        /// <summary>
        /// Offset from the top of the field set to the inner rectangle.
        /// </summary>
        private const int TitleTopMargin = 6;
        /// <summary>
        /// Margin from the left border of the Field set and the title rectangle.
        /// </summary>
        private const int TitleLeftMargin = 13;
        private readonly BalsamiqColorConverter _balsamiqControlConverter = new BalsamiqColorConverter();
        private readonly CharacterWidthMapper _mapper = new CharacterWidthMapper();
        private BalsamiqControlProperties _properties;
        private Group _group;
        private Bounds _bounds;

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            _properties = properties;
            _group = targetObject as Group;
            _bounds = _group.GetBounds();
            AddRectangle();
            // No title and no white backing are added for empty or whitespace text.
            if (!string.IsNullOrWhiteSpace(properties.Text))
                AddLabel();
        }

        /// <summary>
        /// Adds the rectangle that represents the border of the control
        /// </summary>
        private void AddRectangle()
        {
            var rectangle = new Rectangle { Thickness = new Thickness(2) };
            // The height is reduced by the same offset, so the bottom edge stays at the group's
            // bottom.
            rectangle.SetBounds(Bounds.Create(0, TitleTopMargin, _bounds.Width, _bounds.Height - TitleTopMargin));
            _properties.SetOpacity(rectangle);
            _balsamiqControlConverter.ConvertAndAssign(rectangle, Shape.BackgroundProperty, "color", _properties["color"]);
            _group.Add(rectangle);
        }

        /// <summary>
        /// Adds the labels that describe the title/text of the field set.
        /// </summary>
        private void AddLabel()
        {
            var label = new Label
                            {
                                Text = new MarkupRemover().RemoveAll(_properties.Text),
                                FontSize = 12,
                                FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold
                            };
            // The text starts 4 past the backing rectangle's left edge and sizes itself
            // automatically.
            label.SetBounds(Bounds.CreateAutoSize(TitleLeftMargin + 4, 0, 0, 0));
            var textSize = _mapper.Measure(label.Text, label.FontFamily, label.FontStyle, label.FontSize);
            // The white backing covers the border line behind the title. It is 12 wider and 2
            // taller than the text, e.g. 60 by 14 text gives 72 by 16.
            var titleRectangle = new Rectangle { Thickness = new Thickness(0), Background = Colors.White };
            titleRectangle.SetBounds(Bounds.Create(TitleLeftMargin, 0, (int)textSize.Width + 12, (int)textSize.Height + 2));
            // The backing is added before the label so the label is drawn on top of it.
            _group.Add(titleRectangle);
            _group.Add(label);

        }

    }
}
