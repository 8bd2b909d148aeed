using System;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Primitives;

using Color = Infragistics.Prototypes.Model.Views.Primitives.Color;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// Class responsible for converting Balsamiq FieldSet controls to Infragistics FieldSet controls
    /// </summary>
    internal class FieldSetConverter : BalsamiqControlConverter
    {
        /// <summary>
        /// Margin of top level of title
        /// </summary>
        private const int TitleTopMargin = 6;

        /// <summary>
        /// Margin between left edge and title position
        /// </summary>
        private const int TitleLeftMargin = 13;

        /// <summary>
        /// Balsamiq color converter object reference
        /// </summary>
        private readonly BalsamiqColorConverter _balsamiqControlConverter = new BalsamiqColorConverter();

        /// <summary>
        /// Mapper object responsible for measuring dimensions of characters
        /// </summary>
        private readonly CharacterWidthMapper _mapper = new CharacterWidthMapper();

        /// <summary>
        /// The current Balsamiq properties
        /// </summary>
        private BalsamiqControlProperties _properties;
      
        /// <summary>
        /// The current group reference
        /// </summary>
        private Group _group;

        /// <summary>
        /// The current subtract bounds
        /// </summary>
        private Bounds _bounds;

        /// <summary>
        /// Assigns a new Infragistics FieldSet control properties based upon the properties and children of the Balsamiq element
        /// </summary>
        /// <param name="targetObject">The target object</param>
        /// <param name="properties">The properties to use</param>
        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            _properties = properties;
            _group = targetObject as Group;
            // The target must be a Group. The bounds are read once and used by both the border and
            // the title.
            _bounds = _group.GetBounds();

            this.AddRectangle();

            // A null, empty or whitespace title adds no label or white patch.
            if (!String.IsNullOrWhiteSpace(properties.Text))
            {
                this.AddLabel();
            }
        }

        /// <summary>
        /// Add rectangle on output element
        /// </summary>
        private void AddRectangle()
        {
            var borderRectangle = new Rectangle { Thickness = new Thickness(2) };
            // The border is moved down by TitleTopMargin so the title crosses its top edge. The
            // height is cut by the same amount to keep the bottom edge. For example, a height of
            // 100 gives y 6 and height 94.
            borderRectangle.SetBounds(Bounds.Create(0, TitleTopMargin, _bounds.Width, _bounds.Height - TitleTopMargin));
            _properties.SetOpacity(borderRectangle);
            // The border rectangle's background comes from the "color" property.
            _balsamiqControlConverter.ConvertAndAssign(borderRectangle, Shape.BackgroundProperty, "color", _properties["color"]);
            _group.Add(borderRectangle);
        }

        /// <summary>
        /// Add label on output element
        /// </summary>
        private void AddLabel()
        {
            // Markup is stripped before measuring so the markers add no width. The same bold, size
            // 12 font is used for both display and measuring.
            var label = new Label { Text = new MarkupRemover().RemoveAll(_properties.Text), FontSize = 12, FontStyle = FontStyle.Bold };
            // The label sits 4 past the left edge of the white patch.
            label.SetBounds(Bounds.CreateAutoSize(TitleLeftMargin + 4, 0));

            var dimensions = _mapper.Measure(label.Text, label.FontFamily, label.FontStyle, label.FontSize);

            var whiteRectangle = new Rectangle { Thickness = new Thickness(0), Background = Colors.White };
            // The patch covers the border behind the title. It is 12 wider and 2 taller than the
            // text, so text measuring 50 by 15 gets a 62 by 17 patch at (13, 0).
            whiteRectangle.SetBounds(Bounds.Create(TitleLeftMargin, 0, dimensions.Width + 12, dimensions.Height + 2));
            
            // It is added before the label, so the label follows it in the child order.
            _group.Add(whiteRectangle);
            _group.Add(label);
        }
    }
}
