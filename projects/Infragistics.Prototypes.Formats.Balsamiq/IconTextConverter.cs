/*
 * Turns one icon-with-text element into a group holding an icon and a label, then places the two
 * inside the group according to "labelPosition". ConvertAndAssign stores the properties and the
 * target group in fields. It creates the icon before the label and positions them last, because
 * SetLabelPosition reads the bounds and font size that the creation steps left on them.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Primitives;
using Label = Infragistics.Prototypes.Model.Views.Controls.Label;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    class IconTextConverter : IconConverter
    {
        private Icon _icon;
        private Label _label;
        private Model.Views.Group _group;
        private readonly FontSizeMapper _fontSizeMapper = new FontSizeMapper();
        private BalsamiqControlProperties _properties;

        public override void ConvertAndAssign(Model.Views.Control targetObject, BalsamiqControlProperties properties)
        {
            _properties = properties;
            // The target is used as the group that receives both children.
            _group = targetObject as Model.Views.Group;

            CreateAndSetIcon();
            CreateAndSetLabel();

            SetLabelPosition(_properties["labelPosition"]);
        }

        private void CreateAndSetIcon()
        {
            _icon = new Icon();
            // The inherited icon conversion fills the new icon from the same properties before its
            // color is set.
            base.ConvertAndAssign(_icon, _properties);
            // The icon and the label both take their color from the single "color" property.
            new BalsamiqColorConverter().ConvertAndAssign(_icon, Icon.ColorProperty, "color", _properties["color"]);
            _group.Children.Add(_icon);
        }

        private void CreateAndSetLabel()
        {
            _label = new Label();

            new TextPropertySetter(_label, _properties).SetProperties();
            new BalsamiqColorConverter().ConvertAndAssign(_label, Text.ForegroundProperty, "color", _properties["color"]);

            _group.Children.Add(_label);
        }

        private void SetLabelPosition(string position)
        {
            var groupBounds = _group.GetBounds();
            var iconBounds = _icon.GetBounds();

            // Puts the label's text line near the icon's vertical middle. For a 32-high icon and a
            // mapped text height of 16, the label starts 2 + (32 - 16) / 2 = 10 from the top.
            var vertialMarginToCenter = 2 + (iconBounds.Height - _fontSizeMapper.MapTextHeight((int)_label.FontSize)) / 2;
            var    horizintalMarginBetweenIconAndLabel = 5;

            switch (position)
            {
                // Any other position, including a missing value, leaves both children at the
                // bounds they got when created.
                default:
                    return;
                case "left":
                    // The label text starts at the left edge, while the icon is pushed against the
                    // group's right edge.
                    _label.SetBounds(Bounds.CreateAutoSize(0, vertialMarginToCenter, groupBounds.Width, groupBounds.Height));
                    _icon.SetBounds(Bounds.CreateAutoSize(groupBounds.Width - iconBounds.Width, 0, iconBounds.Width, iconBounds.Height));
                    break;
                case "right":
                    _icon.SetBounds(Bounds.CreateAutoSize(0, 0, iconBounds.Width, iconBounds.Height));
                    // The label starts 5 units to the right of the icon.
                    _label.SetBounds(Bounds.CreateAutoSize(iconBounds.Width + horizintalMarginBetweenIconAndLabel, vertialMarginToCenter, groupBounds.Width, groupBounds.Height));
                    break;
                case "bottom":
                    _icon.SetBounds(Bounds.CreateAutoSize((groupBounds.Width - iconBounds.Width) / 2, 0, iconBounds.Width, iconBounds.Height));
                    // Under the horizontally centered icon, the label spans the group's width,
                    // takes the remaining height with automatic height, and centers its text.
                    _label.SetBounds(Bounds.Create(0, iconBounds.Height, groupBounds.Width, groupBounds.Height - iconBounds.Height, 0, int.MaxValue, 0, int.MaxValue, autoWidth: false, autoHeight: true));
                    _label.Align = TextAlignment.Center;
                    break;
            }
        }
    }
}
