using System;
using System.Windows;
using Infragistics.Prototypes.Documents.Views.Controls;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Documents.Views.Adorners.RulersAndGuides
{
    /// <summary>
    /// GuideRuler creates a ruler with guides that are draggable from and to the ruler.
    /// </summary>
    public class GuideRuler : Ruler
    {
        /// <summary>
        /// Identifies the HoverState dependency property
        /// </summary>
        public static readonly DependencyProperty HoverStateProperty =
            DependencyProperty.Register("HoverState", typeof(bool), typeof(GuideRuler), new PropertyMetadata(false, HoverStateChanged));

        /// <summary>
        /// This value is true if the mouse is over the ruler.
        /// </summary>
        public bool HoverState
        {
            get { return (bool)GetValue(HoverStateProperty); }
            set { SetValue(HoverStateProperty, value); }
        }

        /// <summary>
        /// Occurs when the mark positions change.
        /// </summary>
        public event EventHandler MarksChanged;

        public GuideRuler()
        {
            DefaultStyleKey = typeof(GuideRuler);
        }

        /// <summary>
        /// Returns all visible marks.
        /// </summary>
        public List<double> GetMarks()
        {
            // Because this ruler never clears Markers, the list also holds markers that were
            // collapsed past the canvas end.
            return this.Markers.Select(mark => mark.Value).ToList();
        }

        /// <summary>
        /// Indicates to clear existing markers.
        /// </summary>
        protected override bool OverrideMarksOnPlot
        {
            get
            {
                // Markers are kept between plots and only hidden or shown again, so their
                // identities persist across resizes.
                return false;
            }
        }

        /// <summary>
        /// Gets the amount of visible markers on the viewport, the first mark to start plotting in the ruler and the initial pixel to start plotting in the ruler.
        /// </summary>
        protected override void GetMarkerPlotValues(double markerLength, double markerPixelLength, out int visibleAmountOfLinesInViewport, out double firstMark, out double initialPosition)
        {
            // Truncating division: a 250-pixel canvas with 10-pixel markers gives 25, and the base
            // loop then places 26 marks from 0 to 250.
            visibleAmountOfLinesInViewport = (int)(this.CanvasSize / markerPixelLength);
            firstMark = 0;
            initialPosition = 0;
        }

        protected override void Plot()
        {
            base.Plot();
            // Raised after every plot, even when nothing moved; handlers receive null event
            // arguments.
            if (MarksChanged != null)
                MarksChanged(this, null);
        }

        private static void HoverStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GuideRuler ruler = (GuideRuler)d;
            // Only markers that exist now change state; markers created later keep their default
            // visual state until the next hover change.
            foreach (RulerMarker control in ruler.Markers)
            {
                VisualStateManager.GoToState(control, ruler.HoverState ? "RulerHover" : "RulerMouseOut", true);
            }
        }
    }
}
