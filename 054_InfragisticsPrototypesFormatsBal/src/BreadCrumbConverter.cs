/*
 * Builds a breadcrumb inside a Group from the comma-separated text. Each section except the last
 * becomes a blue underlined Link followed by a ">" Label, and the last section becomes a plain
 * Label. Items are laid out left to right by adding up their measured widths. AdjustPropertyValues
 * must run first, because it rewrites the shared properties dictionary that the layout reads
 * afterwards.
 */
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class BreadCrumbConverter : BalsamiqControlConverter
    {
        private const int Separation = 10;

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            // The target must be a Group, because children are added to it below.
            var group = targetObject as Group;

            // This mutates properties before layout, so the extra "..." element and the removed
            // underline are already in place when the sections are split and styled.
            AdjustPropertyValues(properties);
            AddBreadcrumbs(properties, group);
        }

        private void AddBreadcrumbs(BalsamiqControlProperties properties, Group group)
        {
            var textSections = properties.TextSplit.Select(s => s.Trim()).ToArray();

            // Running x offset where the next element is placed.
            int length = 0;
            // The "size" value is treated as the row height and is used below to center the ">"
            // separator vertically.
            int controlHeight = int.Parse(properties["size"], CultureInfo.InvariantCulture);
            for (int i = 0; i < textSections.Length; i++)
            {
                if (i + 1 == textSections.Length)
                {
                    var label = new Label();
                    // The last section is a plain Label, so it gets no link color and no forced
                    // underline.
                    new TextPropertySetter(label, properties).SetProperties(textSections[i]);
                    Dimensions dimensions = MeasureText(label);
                    label.SetBounds(Bounds.CreateAutoSize(length, 0, dimensions.Width, dimensions.Height));

                    length += dimensions.Width + Separation;

                    properties.SetTextStyleProperties(label);
                    group.Children.Add(label);
                }
                else
                {
                    var link = new Link();
                    new TextPropertySetter(link, properties).SetProperties(textSections[i]);

                    var separator = new Label() { Text = ">", FontSize = 13 };

                    var dimensions = MeasureText(link);
                    var arrowDimensions = MeasureText(separator);
                    properties.SetTextStyleProperties(link);
                    link.SetBounds(Bounds.CreateAutoSize(length, 0, dimensions.Width, dimensions.Height));
                    // Links always get this fixed color, whatever the source properties say.
                    link.Foreground = Color.FromArgb(0xff, 0x20, 0x5a, 0x8d);
                    // The underline is added here explicitly because AdjustPropertyValues removed
                    // the "underline" key, so SetTextStyleProperties does not apply it.
                    link.FontStyle |= FontStyle.Underline;

                    // For example, a link 30 wide placed at 0 moves length to 40, the separator
                    // goes at x 40, and with an arrow 8 wide the next item starts at 53.
                    length += MeasureText(link).Width + Separation;

                    // Vertical offset (size - 13) / 2 uses integer division, so size 13 gives 0
                    // and size 20 gives 3.
                    separator.SetBounds(Bounds.CreateAutoSize(length, (controlHeight - 13) / 2, arrowDimensions.Width, arrowDimensions.Height));
                    // Only a 5-pixel gap follows the arrow, which is narrower than the Separation
                    // used after text.
                    length += arrowDimensions.Width + 5;

                    group.Children.Add(link);
                    group.Children.Add(separator);
                }
            }
        }

        /// <summary>
        /// One width mapper is shared by every measurement this converter makes.
        /// </summary>
        private readonly CharacterWidthMapper _characterWidthMapper = new CharacterWidthMapper();

        private Dimensions MeasureText(Label text)
        {
            return _characterWidthMapper.Measure(text.Text, text.FontFamily, text.FontStyle, text.FontSize);
        }

        private Dimensions MeasureText(Link text)
        {
            return _characterWidthMapper.Measure(text.Text, text.FontFamily, text.FontStyle, text.FontSize);
        }

        private static void AdjustPropertyValues(BalsamiqControlProperties properties)
        {
            // "Home" becomes "Home,...", so "Home" is rendered as a link and "..." as the trailing
            // label.
            if (properties.TextSplit.Length == 1)
            {
                // in balsamiq a single breadcrumb element is followed by an extra "..." element.
                properties["text"] = properties["text"] + ",...";
            }

            if (properties.ContainsKey("underline"))
            {
                properties.Remove("underline");
            }
        }
    }
}
