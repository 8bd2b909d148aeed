/*
 * Computes geometry for a picker's wheel area. The geometry consists of a path string that covers
 * the whole control with a rounded-corner window cut out of the middle, a margin that places a
 * light shadow just outside that window, and a clip to the control's own bounds. UpdateClips does
 * all the computing. It runs on every size change once a template has been applied, and whenever
 * WheelsWindowWidth changes. In Stretch mode the window width follows the control width; in other
 * modes the assigned width is kept.
 */
using System;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design.Adorners
{
    public class PickerAdornerMask : System.Windows.Controls.ContentControl
    {
        #region Constants
        /// <summary>
        /// These heights are overwritten by UpdateClips with values taken from ActualHeight; the
        /// initial numbers hold only until the first update.
        /// </summary>
        private double _wheelsAreaHeight = 216;

        /// <summary>
        /// After UpdateClips this is ActualHeight minus four corner radii (20), which leaves a
        /// 10-unit band above and below the window.
        /// </summary>
        private double _wheelsWindowHeight = 196;

        /// <summary>
        /// Corner radius of the window. In Stretch mode the window is inset by twice this radius on
        /// each side.
        /// </summary>
        private const double WheelsCornerRadius = 5;

        /// <summary>
        /// Path markup that draws a closed outer rectangle of {0} by {1}, then a closed inner
        /// rounded rectangle. {2} and {4} are the window's left and right x; {6} and {7} are its
        /// top and bottom y; {3}, {5}, {8} and {9} are those edges moved inward by the radius,
        /// where each quadratic curve ends. With the 320 by 216 example, the inner shape runs from
        /// (15,10) to (305,10), curves to (310,15), goes down to (310,201), and continues round to
        /// its start.
        /// </summary>
        private const string WheelsWindowClipFormat = "M 0 0 " +
                                                      "{0} 0 " +
                                                      "L{0} {1} " +
                                                      "L0 {1} " +
                                                      "z " +
                                                      "M{3} {6} " +

                                                      "L{5} {6} " +
                                                      
                                                      "Q {4} {6} " +
                                                      "{4} {8} " +
                                                      
                                                      "L{4} {9} " +

                                                      "Q{4} {7} " +
                                                      "{5} {7} " +

                                                      "L{3} {7} " +

                                                      "Q{2} {7} " +
                                                      "{2} {9} " +

                                                      "L {2} {8} " +
                                                      
                                                      "Q{2} {6} " +
                                                      "{3} {6} " +

                                                      "z";
        #endregion

        #region Dependency properties

        /// <summary>
        /// Written by UpdateClips; nothing in this class reads it.
        /// </summary>
        public static readonly System.Windows.DependencyProperty WheelsWindowClipProperty =
            System.Windows.DependencyProperty.Register(
                "WheelsWindowClip",
                typeof(string),
                typeof(PickerAdornerMask),
                new System.Windows.PropertyMetadata(null));

        /// <summary>
        /// Neither set nor read by this class; it defaults to Visible.
        /// </summary>
        public static readonly System.Windows.DependencyProperty GlassVisibilityProperty =
            System.Windows.DependencyProperty.Register(
                "GlassVisibility",
                typeof(System.Windows.Visibility),
                typeof(PickerAdornerMask),
                new System.Windows.PropertyMetadata(System.Windows.Visibility.Visible));


        /// <summary>
        /// Changing this value runs UpdateClips again through WheelsWindowWidthChanged.
        /// </summary>
        public static readonly System.Windows.DependencyProperty WheelsWindowWidthProperty =
            System.Windows.DependencyProperty.Register(
                "WheelsWindowWidth",
                typeof(double),
                typeof(PickerAdornerMask),
                new System.Windows.PropertyMetadata(0.0,
                new System.Windows.PropertyChangedCallback(
                    WheelsWindowWidthChanged)));

        /// <summary>
        /// Only Stretch makes UpdateClips derive the window width from ActualWidth; it is the
        /// default.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SizeModeProperty =
            System.Windows.DependencyProperty.Register(
                "SizeMode",
                typeof(PickerSizeMode),
                typeof(PickerAdornerMask),
                new System.Windows.PropertyMetadata(PickerSizeMode.Stretch));

        /// <summary>
        /// Written by UpdateClips: on each side it is one unit less than the gap between the
        /// control edge and the window.
        /// </summary>
        public static readonly System.Windows.DependencyProperty LightShadowMarginProperty =
            System.Windows.DependencyProperty.Register(
                "LightShadowMargin",
                typeof(System.Windows.Thickness),
                typeof(PickerAdornerMask),
                new System.Windows.PropertyMetadata(new System.Windows.Thickness()));

        #endregion Dependency properties

        #region Public properties

        public PickerSizeMode SizeMode
        {
            get
            {
                return (PickerSizeMode)this.GetValue(SizeModeProperty);
            }
            set
            {
                this.SetValue(SizeModeProperty, value);
            }
        }

        public System.Windows.Thickness LightShadowMargin
        {
            get
            {
                return (System.Windows.Thickness)this.GetValue(LightShadowMarginProperty);
            }
            set
            {
                this.SetValue(LightShadowMarginProperty, value);
            }
        }
        public double WheelsWindowWidth
        {
            get
            {
                return (double)this.GetValue(WheelsWindowWidthProperty);
            }
            set
            {
                this.SetValue(WheelsWindowWidthProperty, value);
            }
        }

        public System.Windows.Visibility GlassVisibility
        {
            get
            {
                return (System.Windows.Visibility)this.GetValue(GlassVisibilityProperty);
            }
            set
            {
                this.SetValue(GlassVisibilityProperty, value);
            }
        }

        public string WheelsWindowClip
        {
            get
            {
                return (string)this.GetValue(WheelsWindowClipProperty);
            }
            set
            {
                this.SetValue(WheelsWindowClipProperty, value);
            }
        }
        #endregion Public properties

        #region Overrides

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
          
            // Clips are recomputed on size changes only after a template has been applied; before
            // that, size changes are not observed.
            this.SizeChanged += PickerAdornerMaskSizeChanged;
        }

        /// <summary>
        /// Example: in Stretch mode with a 320 by 216 control, the width becomes 300 and the window
        /// height 196. The window corner sits at (10,10), the shadow margin is 9 all round, and the
        /// clip covers 320 by 216.
        /// </summary>
        public void UpdateClips()
        {
            if (this.SizeMode == PickerSizeMode.Stretch)
            {
                // Assigning a different width fires WheelsWindowWidthChanged, which enters
                // UpdateClips again. The nested call assigns the same width, which raises no
                // change, and computes everything; the outer call then recomputes the same values.
                this.WheelsWindowWidth = this.ActualWidth - (WheelsCornerRadius * 4);
            }
            _wheelsAreaHeight = this.ActualHeight;
            _wheelsWindowHeight = this.ActualHeight - (WheelsCornerRadius * 4);

            // Subtracting 1 places the shadow one unit outside the window on each side.
            double lightShadowHorizontalMargin = ((double)this.ActualWidth - (double)this.WheelsWindowWidth) / 2 - 1;
            double lightShadowVerticalMargin = (this.ActualHeight - _wheelsWindowHeight) / 2 - 1;

            this.LightShadowMargin = new System.Windows.Thickness(lightShadowHorizontalMargin, lightShadowVerticalMargin , lightShadowHorizontalMargin, lightShadowVerticalMargin);

            double wheelsWindowLeftCornerX = ((double)this.ActualWidth - (double)this.WheelsWindowWidth) / 2;
            double wheelsWindowTopCornerY = (this.ActualHeight - _wheelsWindowHeight) / 2;

            // String.Format uses the current culture, which may write decimals with a comma. The
            // format separates numbers only with spaces, so replacing commas with dots keeps the
            // numbers valid path syntax.
            this.WheelsWindowClip = String.Format(WheelsWindowClipFormat,
                this.ActualWidth,
                _wheelsAreaHeight,
                wheelsWindowLeftCornerX,
                wheelsWindowLeftCornerX + PickerAdornerMask.WheelsCornerRadius,
                this.ActualWidth - wheelsWindowLeftCornerX,
                this.ActualWidth - wheelsWindowLeftCornerX - PickerAdornerMask.WheelsCornerRadius,
                wheelsWindowTopCornerY, _wheelsAreaHeight - wheelsWindowTopCornerY,
                wheelsWindowTopCornerY + PickerAdornerMask.WheelsCornerRadius,
                _wheelsAreaHeight - wheelsWindowTopCornerY - PickerAdornerMask.WheelsCornerRadius).Replace(",", ".");

            // Since _wheelsAreaHeight equals ActualHeight at this point, the control is clipped to
            // exactly its own bounds.
            this.Clip = new System.Windows.Media.RectangleGeometry() { Rect = new System.Windows.Rect(0, 0, this.ActualWidth, _wheelsAreaHeight) };
        }

        #endregion Overrides

        #region Dependency properties changed handlers
        static void WheelsWindowWidthChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            PickerAdornerMask mask = d as PickerAdornerMask;
            mask.UpdateClips();
        }
        #endregion Dependency properties changed handlers

        #region Events handlers
        void PickerAdornerMaskSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            this.UpdateClips();
        }
        #endregion Events handlers
    }
}
