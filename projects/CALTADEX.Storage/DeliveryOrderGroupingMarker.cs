/*
 * Wraps one delivery order as an object the map's grouping layer can place, size and draw. Its
 * position is the order's location. Its size and anchor point come from a visual that the assigned
 * presenter builds once and measures with unbounded space, so Order and Presenter must both be set
 * before Size or Center is read. The load figures are read from the order's underlying object,
 * while the time and text members return fixed values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CALTADEX.Maps;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    public class DeliveryOrderGroupingMarker : IGroupingMapObject
    {
        public CALTADEX.Data.DeliveryOrderExRef Order;

        /// <summary>
        /// Measured visual used only for sizing. RightSize fills it on first use and nothing in
        /// this class replaces it afterwards, so Size and Center keep the first measurement.
        /// </summary>
        FrameworkElement VisualBuffer;

        public DeliveryOrderGroupingMarker()
        {
        }

        public GeoPoint Coordinates
        {
            get
            {
                return Order.Location;
            }
        }
        public Size Size
        {
            get
            {
                // Size is half the measured size, cut to whole units. For example, a callout
                // measuring 81 x 37 reports 40 x 18.
                return new Size((int)(RightSize.Width * 0.5), (int)(RightSize.Height * 0.5));
            }
        }
        private Size RightSize
        {
            get
            {
                if (VisualBuffer == null)
                {
                    VisualBuffer = Presenter.Create(Order);
                    // Measuring against infinite space gives the element's natural DesiredSize
                    // without putting it into a layout. Without this call, DesiredSize would stay
                    // zero.
                    VisualBuffer.Measure(new Size(Double.MaxValue, Double.MaxValue));
                }
                return VisualBuffer.DesiredSize;
            }
        }
        public Point Center
        {
            get
            {
                // The anchor is the horizontal middle of the bottom edge of the full measured
                // visual. For example, 81 x 37 gives (40, 37).
                return new Point((int)(RightSize.Width / 2), (int)(RightSize.Height));
            }
        }
        public FrameworkElement GetPresentation(MapControl Map)
        {
            // A fresh element is built on every call instead of handing out VisualBuffer. A WPF
            // element can have only one visual parent, and this way the measured copy is never
            // placed in a tree by this class.
            return Presenter.Create(Order);
        }

        GroupingPresenter om;
        public GroupingPresenter Presenter
        {
            get => om;
            set => om = value;
        }

        public FrameworkElement GetDetalizationPresentation(MapControl Map)
        {
            return null;
        }
        bool _Selected = false;
        /// <summary>
        /// DeliveryPlanningMap reads this after a map selection to add or drop the order, and sets
        /// it to false on refresh or cancel.
        /// </summary>
        public bool Selected { get => _Selected; set => _Selected = value; }

        public void OpenEditForm(FrameworkElement Place)
        {
            Forms.OpenForm(Order, Place);
        }

        /// <summary>
        /// Order.Object must be a DeliveryOrderEx. Otherwise the as cast yields null and reading
        /// the property throws NullReferenceException.
        /// </summary>
        public double Weight => (Order.Object as DeliveryOrderEx).Weight;
        public double Volume1 => (Order.Object as DeliveryOrderEx).Volume1;
        public double Volume2 => (Order.Object as DeliveryOrderEx).Volume2;
        public DateTime StartTime => DateTime.MinValue;
        public DateTime EndTime => DateTime.MinValue;
        public string Customers => "";
        public string Address => "";
        public string DownWeightStr => Weight.ToString();
        /// <summary>
        /// F1 gives one decimal in the current culture. For example, 3 becomes "3.0" and 1.26
        /// becomes "1.3".
        /// </summary>
        public string DownVolume1Str => String.Format("{0:F1}", Volume1);
        public string DownVolume2Str => String.Format("{0:F1}", Volume2);
        /// <summary>
        /// The result is empty when either time is MinValue. Both getters above return MinValue, so
        /// this is always "".
        /// </summary>
        public string WindowStr => StartTime == DateTime.MinValue || EndTime == DateTime.MinValue ?
            "" : StartTime.ToString("HH:mm") + "-" + EndTime.ToString("HH:mm");
    }
}
