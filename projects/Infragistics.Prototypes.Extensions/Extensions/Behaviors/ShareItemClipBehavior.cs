/*
 * Clips a FrameworkElement to circles inside the largest square centred in its bounds. In Library
 * mode the clip is a 2×2 grid of four circles; in any other mode it is a single circle. The clip
 * is rebuilt on every SizeChanged and whenever any of the four dependency properties changes. The
 * padding properties shrink the circles, and IsEnabled switches clipping off by clearing Clip.
 */
namespace Infragistics.Prototypes.Extensions.Behaviors
{
	using System.Windows;
    using System.Windows.Interactivity;
    using System.Windows.Media;

    public class ShareItemClipBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Defaults to Library, the four-circle layout.
        /// </summary>
        public static readonly DependencyProperty BehaviorProperty = DependencyProperty.Register(
            "Behavior",
            typeof(ClipBehavior),
            typeof(ShareItemClipBehavior),
            new PropertyMetadata(ClipBehavior.Library, OnPropertyChanged));

        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register(
            "IsEnabled", 
            typeof(bool), 
            typeof(ShareItemClipBehavior), 
            new PropertyMetadata(true, OnPropertyChanged));

        /// <summary>
        /// Fraction of the square's side that is subtracted before the circle radii are worked out;
        /// the default 0 gives the largest circles.
        /// </summary>
        public static readonly DependencyProperty PaddingPercentageProperty = DependencyProperty.Register(
            "PaddingPercentage",
            typeof(double),
            typeof(ShareItemClipBehavior),
            new PropertyMetadata(0.0, OnPropertyChanged));

        public static readonly DependencyProperty PaddingPixelCorrectionProperty = DependencyProperty.Register(
            "PaddingPixelCorrection",
            typeof(int),
            typeof(ShareItemClipBehavior),
            new PropertyMetadata(0, OnPropertyChanged));

        /// <summary>
        /// Shared by all four properties, so any change rebuilds the clip from scratch.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ShareItemClipBehavior)d).UpdateClip();
        }

        public ClipBehavior Behavior
        {
            get
            {
                return (ClipBehavior)this.GetValue(ShareItemClipBehavior.BehaviorProperty);
            }

            set
            {
                this.SetValue(ShareItemClipBehavior.BehaviorProperty, value);
            }
        }

        public int PaddingPixelCorrection
        {
            get
            {
                return (int)this.GetValue(ShareItemClipBehavior.PaddingPixelCorrectionProperty);
            }

            set
            {
                this.SetValue(ShareItemClipBehavior.PaddingPixelCorrectionProperty, value);
            }
        }

        public double PaddingPercentage
        {
            get
            {
                return (double)this.GetValue(ShareItemClipBehavior.PaddingPercentageProperty);
            }

            set
            {
                this.SetValue(ShareItemClipBehavior.PaddingPercentageProperty, value);
            }
        }

        public bool IsEnabled
        {
            get
            {
                return (bool)this.GetValue(ShareItemClipBehavior.IsEnabledProperty);
            }

            set
            {
                this.SetValue(ShareItemClipBehavior.IsEnabledProperty, value);
            }
        }

        /// <summary>
        /// No clip is computed on attach; the first one appears with the element's first
        /// SizeChanged or the next property change.
        /// </summary>
        protected override void OnAttached()
        {
            this.AssociatedObject.SizeChanged += this.AssociatedObjectSizeChanged;
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.SizeChanged -= this.AssociatedObjectSizeChanged;
        }

        private void AssociatedObjectSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.UpdateClip();
        }

        private void UpdateClip()
        {
            // Property changes can arrive before attachment, when there is no element to clip yet.
            if (this.AssociatedObject == null)
            {
                return;
            }

            if (!this.IsEnabled)
            {
                this.AssociatedObject.Clip = null;
                return;
            }

            double width = this.AssociatedObject.ActualWidth;
            double height = this.AssociatedObject.ActualHeight;

            // A zero or NaN size would give a degenerate square, so the clip is removed instead.
            if (double.IsNaN(width) || width == 0 || double.IsNaN(height) || height == 0)
            {
                this.AssociatedObject.Clip = null;
                return;
            }

            double c_sizeOfShape;
            double mediumTopLeft = 0;
            double mediumTopLeftWidth = 0;
            
            // The square's side is the smaller dimension, and the spare length in the other
            // dimension is halved to centre it. For example, 200×100 gives side 100, a horizontal
            // offset of 50 and a vertical offset of 0.
            if (width < height)
            {
                c_sizeOfShape = width;
                mediumTopLeft = (height - width) / 2;
            }
            else
            {
                c_sizeOfShape = height;
                mediumTopLeftWidth = (width - height) / 2;
            }

            if (this.Behavior == ClipBehavior.Library)
            {
                // Here the pixel correction counts four times, while the single-circle branch adds
                // it once.
                double circleDiameter = c_sizeOfShape * this.PaddingPercentage + 4 * this.PaddingPixelCorrection;
                double circleRadius = circleDiameter / 2;
                
                double space = (c_sizeOfShape - circleDiameter) / 2;

                double horizontalStart;
                
                double halfSpace = space / 2;
                horizontalStart = circleDiameter / 4;
                
                // Both centres reduce to quarter points of the square regardless of padding:
                // second = d/4 + (s−d)/4 = s/4 and third = 3s/4. Only the radius (s−d)/4 depends
                // on the padding. For s = 100 and padding 0, the centres are at 25 and 75 with
                // radius 25, four touching circles that fill the square.
                double c_secondCircleStart = horizontalStart + halfSpace;
                double c_thirdCircleStart = 3 * (halfSpace + horizontalStart);
               
                // Circles in order: top-left, top-right, bottom-left, bottom-right. The element
                // offsets shift each centre into the centred square.
                var group = new GeometryGroup();
                group.Children.Add(
                    new EllipseGeometry
                    {
                        Center = new Point(mediumTopLeftWidth + c_secondCircleStart, mediumTopLeft + c_secondCircleStart),
                        RadiusX = halfSpace,
                        RadiusY = halfSpace,
                    });

                group.Children.Add(
                    new EllipseGeometry
                    {
                        Center = new Point(mediumTopLeftWidth + c_thirdCircleStart, mediumTopLeft + c_secondCircleStart),
                        RadiusX = halfSpace,
                        RadiusY = halfSpace,
                    });

                group.Children.Add(
                    new EllipseGeometry
                    {
                        Center = new Point(mediumTopLeftWidth + c_secondCircleStart, mediumTopLeft + c_thirdCircleStart),
                        RadiusX = halfSpace,
                        RadiusY = halfSpace,
                    });

                group.Children.Add(
                    new EllipseGeometry
                    {
                        Center = new Point(mediumTopLeftWidth + c_thirdCircleStart, mediumTopLeft + c_thirdCircleStart),
                        RadiusX = halfSpace,
                        RadiusY = halfSpace,
                    });

                this.AssociatedObject.Clip = group;
            }
            else
            {
                double circleDiameter = c_sizeOfShape * this.PaddingPercentage + this.PaddingPixelCorrection;
                double c_horizontalStart;
				var c_space = c_sizeOfShape - circleDiameter;
                
                double c_halfSpace = c_space / 2;
                c_horizontalStart = circleDiameter / 2;
                // The centre works out to offset + s/2, so the circle is always centred, and its
                // radius is (s−d)/2. For 200×100 with PaddingPercentage 0.5, d = 50, giving centre
                // (100, 50) and radius 25. With padding 0, the circle is inscribed with radius 50.
                this.AssociatedObject.Clip = new EllipseGeometry
                                 {
                                     Center = new Point(mediumTopLeftWidth + c_horizontalStart + c_halfSpace, mediumTopLeft + c_horizontalStart + c_halfSpace),
                                     RadiusX = c_halfSpace,
                                     RadiusY = c_halfSpace,
                                 };
            }
        }
    }
}
