/*
 * Fills a Group with the parts of a Balsamiq menu bar: a border rectangle covering the whole
 * group, an optional icon, then one label per comma-separated item, placed left to right by a
 * running x offset.
 */
using System.Linq;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class MenuBarConverter : BalsamiqControlConverter
    {
        private readonly CharacterWidthMapper _characterWidthMapper = new CharacterWidthMapper();
        private readonly IconMapper _iconMapper = new IconMapper();

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            // The target must be a Group; any other control leaves group null, and the next lines
            // throw.
            var group = targetObject as Group;

            var rectangle = new Rectangle();
            rectangle.SetBounds(Bounds.Create(0, 0, group.GetBounds().Width, group.GetBounds().Height));
            // Only borderStyle "none" removes the border, and any other value gives a thickness of
            // 2.
            rectangle.Thickness = new System.Windows.Thickness(properties["borderStyle"] == "none" ? 0 : 2);
            rectangle.Name = "MenuBar";

            group.Children.Add(rectangle);

            var x = 0;
            if (properties.ContainsKey("icon"))
            {
                var icon = _iconMapper.MapIcon(properties["icon"], 18, 6);
                group.Children.Add(icon);
                x = 18 + icon.GetBounds().Width;
            }

            // Items are split on commas and trimmed, so "File, Edit" yields File and Edit.
            var texts = properties["text"].Split(',').Select(p => p.Trim());
            foreach (var text in texts)
            {
                var label = new Label
                {
                    Text = text,
                    FontSize = 12
                };

                x += 17;

                var size = _characterWidthMapper.Measure(label.Text, label.FontFamily, label.FontStyle, label.FontSize);
                label.SetBounds(Bounds.CreateAutoSize(x, 6, (int)size.Width, (int)size.Height));

                group.Children.Add(label);
                // Each label starts 17 past the running offset and is followed by 5 more. With no
                // icon, the first label sits at 17; if it is 20 wide, the next sits at
                // 17+20+5+17=59.
                x += label.Bounds.Width + 5;
            }
        }
    }
}
