/*
 * Fills a group with rewind, play and fast forward icons side by side. The group width less
 * SpaceBetweenIcons is split into three slots, and each icon starts at its slot offset plus
 * SpaceBetweenIcons for each earlier icon; only play takes its full slot width, the other two take
 * 90 percent of it.
 */
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class PlaybackConverter : BalsamiqControlConverter
    {
        private const int SpaceBetweenIcons = 10;
        private const double RatioBetweenPlayAndRest = 0.9;
        private int _iconWidth;
        private Bounds _bounds;

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            var group = targetObject as Group;
            _bounds = group.GetBounds();
            _iconWidth = (_bounds.Width - SpaceBetweenIcons) / 3;
            group.Children.Add(GetIcon("rewind", 0));
            group.Children.Add(GetIcon("play", 1));
            group.Children.Add(GetIcon("fast forward", 2));
        }

        private Icon GetIcon(string iconName, int iconNumber)
        {
            Icon icon = new Icon { CatalogId = iconName };
            int width =  (int)(_iconWidth * (iconNumber == 1 ? 1 : RatioBetweenPlayAndRest));
            // With group width 130 the slots are 40 wide, so the icons start at 0, 50 and 100.
            int left = iconNumber * _iconWidth + SpaceBetweenIcons * iconNumber;
            icon.SetBounds(Bounds.Create(left, 0, width,_bounds.Height));
            return icon;
        }
    }
}
