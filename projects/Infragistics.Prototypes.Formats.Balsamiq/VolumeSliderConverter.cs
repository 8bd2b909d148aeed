using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using System.Windows.Media;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// This is the VolumeSliderConverter class.
    /// </summary>
    internal class VolumeSliderConverter : BalsamiqControlConverter
    {
        #region Members
        const int CircleMargin = 40;
        const int SmallCircleHeight = 3;
	    const int VolumeLineHeight = 3;
        const int BigCircleHeight = 13;
        private Group _group;
        private Bounds _bounds;
        private int _iconWidth;
        #endregion //Members

        #region Methods

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            _group = targetObject as Group;
            _bounds = _group.GetBounds();
            // The icon is square, so its width equals the group height, and the line starts 1
            // pixel past it.
            _iconWidth = _bounds.Height;
            var icon = GetIcon("volume");
            icon.SetBounds(Bounds.Create(0,0, _iconWidth, _bounds.Height));

            var line = CreateLine(new Point(), new Point { X = 20});
            line.Thickness = 3;
            // Vertical centring uses integer division, so a group 20 high puts the 3-high line at
            // y 8.
            line.SetBounds(Bounds.Create(_iconWidth + 1, (_bounds.Height - VolumeLineHeight)/ 2, _bounds.Width - _iconWidth, VolumeLineHeight));

            var bigCircle = new Ellipse { Thickness = 3 };
            bigCircle.SetBounds(Bounds.Create(CircleMargin, (_bounds.Height - BigCircleHeight) / 2, BigCircleHeight, BigCircleHeight));

            var smallCircle = new Ellipse { Thickness = 1, Background = Colors.Black };
            // The dot's fixed x of 45 centres it in the ring: 40 + 13 / 2 and 45 + 3 / 2 both give
            // 46.5.
            smallCircle.SetBounds(Bounds.Create( 45, (_bounds.Height - SmallCircleHeight) / 2, SmallCircleHeight, SmallCircleHeight));

            _group.Add(icon);
            _group.Add(line);
            _group.Add(bigCircle);
            _group.Add(smallCircle);
        }

        private Line CreateLine(Point startingPoint, Point endPoint)
        { 
            var line = new Line { StartPoint = startingPoint };
            line.Segments.Add(new Segment { EndPoint = endPoint});
            return line;
        }

        private Icon GetIcon(string iconName)
        {
            return new Icon { CatalogId = iconName};
        }
        #endregion //Methods


    }
}
