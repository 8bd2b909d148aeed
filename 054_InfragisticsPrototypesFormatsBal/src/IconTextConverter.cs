/*
 * Builds an icon-with-label group. It creates an icon through the base icon conversion and a label
 * from the same properties, adds both to the target group, then positions them according to the
 * labelPosition property. These steps share state through fields and must run in this order, since
 * positioning reads the icon's bounds and the label's font size. The color property is applied
 * both to the icon and to the label's foreground.
 */
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;

using Text = Infragistics.Prototypes.Model.Views.Controls.Text;


namespace Infragistics.Prototypes.Formats.Balsamiq
{
    class IconTextConverter : IconConverter
    {
        private readonly FontSizeMapper _fontSizeMapper = new FontSizeMapper();
        private Infragistics.Prototypes.Model.Views.Controls.Icon _icon;
        private Label _label;
        private Group _group;
        private BalsamiqControlProperties _properties;

        public override void ConvertAndAssign(Infragistics.Prototypes.Model.Views.Control targetObject, BalsamiqControlProperties properties)
        {
            _properties = properties;
            _group = targetObject as Group;
            CreateAndSetIcon();
            CreateAndSetLabel();
            SetLabelPosition(_properties["labelPosition"]);
        }

        private void CreateAndSetIcon()
        {
            _icon = new Infragistics.Prototypes.Model.Views.Controls.Icon();
            base.ConvertAndAssign(_icon, _properties);
            new BalsamiqColorConverter().ConvertAndAssign(_icon, Infragistics.Prototypes.Model.Views.Controls.Icon.ColorProperty, "color", _properties["color"]);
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
            const int labelsDistanceFromIconInCaseOfHorizontalAlignment = 5;
            // Places the label so its text is vertically centred on the icon, offset by 2. For
            // example, an icon 24 high and a mapped text height of 16 give 2 + 8/2 = 6.
            var verticalPositionOfLabelVerticallyCentered = 2 + (iconBounds.Height - _fontSizeMapper.MapTextHeight((int)_label.FontSize))/2;
            // For left, the label starts at the group's left edge and the icon is moved to the
            // right edge. For right, the icon sits at the origin and the label starts 5 units past
            // it. For bottom, the icon is centred at the top and the label fills the rest of the
            // group with centred text, fixed width and auto height. Any other value leaves both
            // controls where their own conversions put them.
            switch (position)
            {
                case "left":
                    _label.SetBounds(Bounds.CreateAutoSize(0, verticalPositionOfLabelVerticallyCentered, groupBounds.Width, groupBounds.Height));
                    _icon.SetBounds(Bounds.CreateAutoSize(groupBounds.Width - iconBounds.Width, 0, iconBounds.Width, iconBounds.Height));
                    break;
                case "right":
                    _icon.SetBounds(Bounds.CreateAutoSize(0,0, iconBounds.Width, iconBounds.Height));
                    _label.SetBounds(Bounds.CreateAutoSize(iconBounds.Width + labelsDistanceFromIconInCaseOfHorizontalAlignment, verticalPositionOfLabelVerticallyCentered, groupBounds.Width, groupBounds.Height));
                    break;
                case "bottom":
                    _icon.SetBounds(Bounds.CreateAutoSize((groupBounds.Width - iconBounds.Width) / 2, 0, iconBounds.Width, iconBounds.Height));
                    _label.SetBounds(Bounds.Create(0, iconBounds.Height, groupBounds.Width, groupBounds.Height - iconBounds.Height, 0 , int.MaxValue, 0, int.MaxValue, false,true));
                    _label.Align = TextAlignment.Center;
                    break;
            }
        }
    }
}
