/*
 * Builds a breadcrumb in a Group from comma-separated Balsamiq text. Every item except the last
 * becomes an underlined link followed by a ">" label, and the last item becomes a plain label.
 * Items are laid out left to right on one row, advancing x by each width measured by
 * CharacterWidthMapper plus fixed gaps. AdjustPropertyValues runs first and edits the caller's
 * dictionary, so the later text and style setting sees the altered values.
 */
using System;
using System.Globalization;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Linq;
using System.Windows;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class BreadCrumbConverter : BalsamiqControlConverter
    {
        /// <summary>
        /// Gap in pixels after each item before the next element.
        /// </summary>
        const int Separation = 10;
        private readonly CharacterWidthMapper _characterWidthMapper = new CharacterWidthMapper();

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            var group = targetObject as Group;
            AdjustPropertyValues(properties);
            AddBreadcrumbs(properties, group);
        }

        private void AddBreadcrumbs(BalsamiqControlProperties properties, Group group)
        {
            // Items are trimmed, so "Home, Products" becomes "Home" and "Products".
            var breadcrumbs = properties.TextSplit.Select(s => s.Trim()).ToArray();
            var left = 0;
            // The required "size" key is used to centre the 13-point separator vertically: size 17
            // gives a top of (17 − 13) / 2 = 2.
            var height = int.Parse(properties["size"], CultureInfo.InvariantCulture);
            for (int i = 0; i < breadcrumbs.Length; i++)
            {
                // Only the final item is a plain label, with no separator after it.
                if (i+1 == breadcrumbs.Length)
                {
                    var label = new Label();
                    new TextPropertySetter(label, properties).SetProperties(breadcrumbs[i]);
                    var size = MeasureText(label);
                    label.SetBounds(Bounds.CreateAutoSize(left, 0, (int) size.Width, (int)size.Height));
                    left += (int)size.Width + Separation;
                    properties.SetTextStyleProperties(label);
                    group.Children.Add(label);
                }
                else
                {
                    var link = new Link();
                    new TextPropertySetter(link, properties).SetProperties(breadcrumbs[i]);
                    var label = new Label { Text = ">" };
                    label.FontSize = 13;
                    var linkSize = MeasureText(link);
                    var labelSize = MeasureText(label);
                    // linkSize is measured before styles and underline are applied and is used for
                    // the bounds. The advance below re-measures after styling, so the gap follows
                    // the styled width.
                    properties.SetTextStyleProperties(link);
                    link.SetBounds(Bounds.CreateAutoSize(left, 0, (int)linkSize.Width, (int)linkSize.Height));
                    link.Foreground = System.Windows.Media.Color.FromArgb(0xFF, 0x20, 0x5A, 0x8D);
                    // Underline is added explicitly because AdjustPropertyValues removed the
                    // "underline" attribute, so SetTextStyleProperties does not set it.
                    link.FontStyle |= FontStyle.Underline;
                    left += (int)(MeasureText(link).Width) + Separation;
                    label.SetBounds(Bounds.CreateAutoSize(left, (height-13)/2, (int)labelSize.Width, (int)labelSize.Height));
                    left += (int)(labelSize.Width) + 5; //double angle bracket has margin
                    group.Children.Add(link);
                    group.Children.Add(label);
                }
            }
        }

        private Size MeasureText(Label text)
        {
            return _characterWidthMapper.Measure(text.Text, text.FontFamily, text.FontStyle, text.FontSize);
        }

        private Size MeasureText(Infragistics.Prototypes.Model.Views.Controls.Link text)
        {
            return _characterWidthMapper.Measure(text.Text, text.FontFamily, text.FontStyle, text.FontSize);
        }

        /// <summary>
        /// Mutates the dictionary passed in, so these changes remain visible to the caller after
        /// conversion. A lone item "Home" becomes "Home,...", which renders as a link "Home" and a
        /// label "...".
        /// </summary>
        private static void AdjustPropertyValues(BalsamiqControlProperties properties)
        {
            //If only one elemente in list, concatenalte "..." with first
            if (properties.TextSplit.Length == 1)
                properties["text"] = properties["text"] + ",...";

            //Underline is not the same semantic in balsamiq than prototypes, remove property
            if (properties.ContainsKey("underline"))
                properties.Remove("underline");
        }
    }
}
