using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Icon = Infragistics.Prototypes.Model.Views.Controls.Icon;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// Converter of playback control
    /// </summary>
    internal class PlaybackConverter : BalsamiqControlConverter
    {
        /// <summary>
        /// Space between icons
        /// </summary>
        private const int SpaceBetweenIcons = 10;

        /// <summary>
        /// Ratio between width and height of play icon
        /// </summary>
        private const double RatioBetweenPlayAndRest = 0.9;

        /// <summary>
        /// Width of single icon
        /// </summary>
        private int _iconWidth;

        /// <summary>
        /// Bounds of current controls
        /// </summary>
        private Bounds _bounds;

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            Group group = targetObject as Group;
            _bounds = group.GetBounds();

            // The width is shared by three icons. For example, a width of 130 gives (130 - 10) / 3
            // = 40.
            _iconWidth = (_bounds.Width - SpaceBetweenIcons) / 3;

            group.Children.Add(GetIcon("rewind", 0));
            group.Children.Add(GetIcon("play", 1));
            group.Children.Add(GetIcon("fast forward", 2));
        }

        /// <summary>
        /// Get icon element to draw from playback control
        /// </summary>
        /// <param name="iconName">Icon name to draw</param>
        /// <param name="iconNumber">Icon Number</param>
        /// <returns>
        /// The icon element to draw
        /// </returns>
        private Icon GetIcon(string iconName, int iconNumber)
        {
            Icon icon = new Icon { CatalogId = iconName };
            // Only the middle (play) icon keeps the full width. The side icons get 90%, truncated,
            // so 40 becomes 36.
            int currentIconWidth = (int)(_iconWidth * (iconNumber == 1 ? 1 : RatioBetweenPlayAndRest));
            // The slots are evenly spaced by width plus gap, giving x values 0, 50 and 100 for a
            // width of 40.
            int currentIconPosition = iconNumber * _iconWidth + SpaceBetweenIcons * iconNumber;
            icon.SetBounds(Bounds.Create(currentIconPosition, 0, currentIconWidth, _bounds.Height));
            return icon;
        }
    }
}
