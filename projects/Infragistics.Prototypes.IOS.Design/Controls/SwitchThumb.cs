/*
 * Keeps a thumb's pixel offset in step with a relative position and the control's current width.
 * Changing ThumbRelativePosition or resizing the control both lead to UpdateThumbPosition. That
 * method writes the derived ThumbAbsolutePosition and then raises ThumbPositionChanged, so
 * listeners can reposition visuals from that value.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
    [TemplatePart(Name = "ellipse", Type = typeof(Ellipse))]
    public class SwitchThumb : Control
    {
        /// <summary>
        /// This is the only property here with a change callback, so setting it immediately
        /// recomputes ThumbAbsolutePosition.
        /// </summary>
        public static readonly DependencyProperty ThumbRelativePositionProperty =
            DependencyProperty.Register("ThumbRelativePosition", typeof(double), typeof(SwitchThumb), new PropertyMetadata(ThumbRelativePositionChanged));

        /// <summary>
        /// Derived output, overwritten by UpdateThumbPosition on every relative-position change or
        /// resize.
        /// </summary>
        public static readonly DependencyProperty ThumbAbsolutePositionProperty =
            DependencyProperty.Register("ThumbAbsolutePosition", typeof(double), typeof(SwitchThumb), null);

        /// <summary>
        /// No change callback, so changing ThumbWidth alone does not move the thumb until the next
        /// resize or relative-position change.
        /// </summary>
        public static readonly DependencyProperty ThumbWidthProperty =
            DependencyProperty.Register("ThumbWidth", typeof(double), typeof(SwitchThumb), null);

        public static readonly DependencyProperty StrokeProperty =
            DependencyProperty.Register("Stroke", typeof(Brush), typeof(SwitchThumb), null);

        public static readonly DependencyProperty FillProperty =
            DependencyProperty.Register("Fill", typeof(Brush), typeof(SwitchThumb), null);

        public static readonly DependencyProperty StrokeThicknessProperty =
             DependencyProperty.Register("StrokeThickness", typeof(double), typeof(SwitchThumb), null); 

        #region Public Properties

        public double StrokeThickness
        {
            get
            {
                return (double)GetValue(StrokeThicknessProperty);
            }
            set
            {
                SetValue(StrokeThicknessProperty, value);
            }
        }

        public double ThumbRelativePosition
        {
            get { return (double)GetValue(ThumbRelativePositionProperty); }
            set { SetValue(ThumbRelativePositionProperty, value); }
        }

        public double ThumbAbsolutePosition
        {
            get { return (double)GetValue(ThumbAbsolutePositionProperty); }
            set { SetValue(ThumbAbsolutePositionProperty, value); }
        }

        public double ThumbWidth
        {
            get { return (double)GetValue(ThumbWidthProperty); }
            set { SetValue(ThumbWidthProperty, value); }
        }

        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }
        #endregion

        public SwitchThumb()
        {
            // The travel distance depends on ActualWidth, so a resize must recompute the absolute
            // position.
            this.SizeChanged += new SizeChangedEventHandler(ThumbSizeChanged);
        }
        /// <summary>
        /// Static dependency-property callback; the cast is valid because the property is
        /// registered on SwitchThumb.
        /// </summary>
        private static void ThumbRelativePositionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            SwitchThumb control = (SwitchThumb)sender;
            control.UpdateThumbPosition();
        }

        private void ThumbSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateThumbPosition();
        }

        private void UpdateThumbPosition()
        {
            // Travel is the width left over after the thumb. For example, ActualWidth 100,
            // ThumbWidth 40 and relative 0.5 give 60 * 0.5 = 30. A thumb wider than the control
            // yields 0 rather than a negative offset.
            this.ThumbAbsolutePosition = Math.Max(ActualWidth - ThumbWidth, 0) * ThumbRelativePosition;
            if (this.ThumbPositionChanged != null)
            {
                // Event args are null, so handlers must not read them.
                this.ThumbPositionChanged(this, null);
            }
        }

        public event EventHandler ThumbPositionChanged;

    }
}
