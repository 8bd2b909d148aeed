/*
 * Draws a device frame around the design canvas and clips a hole where the canvas is.
 * DisplayDevice looks up a style in application resources by the device's ChromeId plus an
 * orientation suffix. It also sets ViewportOffset from a matching Offset resource. Each offset
 * change shifts the control by the negated offset through a render transform. The clip on the
 * ClipMe template part is rebuilt from the offset, the canvas size and the actual size when the
 * template is applied, when the control resizes, or when either canvas dimension changes. Rebuilds
 * that come from template application or a canvas dimension change are queued on the dispatcher.
 */
namespace Infragistics.Prototypes.Documents.Views.Chromes
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Infragistics.Prototypes.Model.Platforms;
    using Infragistics.Prototypes.Model.Views.Platforms;

    /// <summary>
    /// A control to display device mask
    /// </summary>
    [TemplateVisualState(GroupName = "Orientation", Name = "Portrait")]
    [TemplateVisualState(GroupName = "Orientation", Name = "Landscape")]
    public class Chrome : ContentControl
    {
        /// <summary>
        /// A change to either canvas dimension queues a clip rebuild.
        /// </summary>
        public static readonly DependencyProperty CanvasHeightProperty = DependencyProperty.Register(
            "CanvasHeight",
            typeof(double),
            typeof(Chrome),
            new PropertyMetadata(double.NaN, CanvasSizeChanged));

        public static readonly DependencyProperty CanvasWidthProperty = DependencyProperty.Register(
            "CanvasWidth",
            typeof(double),
            typeof(Chrome),
            new PropertyMetadata(double.NaN, CanvasSizeChanged));

        public static readonly DependencyProperty ViewportOffsetProperty = DependencyProperty.Register(
            "ViewportOffset",
            typeof(Point),
            typeof(Chrome),
            new PropertyMetadata(default(Point), ViewportOffsetChanged));

        /// <summary>
        /// The template part named ClipMe. While it is null, clip updates do nothing.
        /// </summary>
        private UIElement _clipMe;

        public Chrome()
        {
            this.DefaultStyleKey = typeof(Chrome);
            this.SizeChanged += (s, e) => this.UpdateCalculatedClip();
        }

        public Point ViewportOffset
        {
            get { return (Point)this.GetValue(ViewportOffsetProperty); }
            set { this.SetValue(ViewportOffsetProperty, value); }
        }

        public double CanvasWidth
        {
            get { return (double)this.GetValue(CanvasWidthProperty); }
            set { this.SetValue(CanvasWidthProperty, value); }
        }

        public double CanvasHeight
        {
            get { return (double)this.GetValue(CanvasHeightProperty); }
            set { this.SetValue(CanvasHeightProperty, value); }
        }
         
        public static Point GetVisualOffset(Device device, DeviceOrientation orientation)
        {
            // A device with a null or empty ChromeId has no offset.
            if (!string.IsNullOrEmpty(device.ChromeId))
            {
                // Portrait uses the bare ChromeId. Other orientations append their name, so a
                // ChromeId "Tab" in Landscape looks up "TabLandscapeOffset".
                var orientationString = orientation == DeviceOrientation.Portrait ? string.Empty : orientation.ToString();
                var offset = Application.Current.Resources[device.ChromeId + orientationString + "Offset"];
                // A missing resource falls back to the origin. A resource that is present must be
                // a Point, or the cast throws.
                if (offset == null)
                {
                    return default(Point);
                }

                return (Point)offset;
            }

            return default(Point);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this._clipMe = this.GetTemplateChild("ClipMe") as UIElement;

            this.Dispatcher.BeginInvoke(this.UpdateCalculatedClip);
        }

        public void DisplayDevice(Device device, DeviceOrientation orientation)
        {
            if (!string.IsNullOrEmpty(device.ChromeId))
            {
                var orientationString = orientation == DeviceOrientation.Portrait ? string.Empty : orientation.ToString();
                // Uses the same key scheme without the Offset suffix. A missing resource or one
                // that isn't a Style leaves Style null, just like a device without chrome.
                this.Style = Application.Current.Resources[device.ChromeId + orientationString] as Style;
            }
            else
            {
                this.Style = null;
            }

            // The property callback moves the control. An offset change doesn't itself rebuild the
            // clip.
            this.ViewportOffset = GetVisualOffset(device, orientation);
        }

        private static void ViewportOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((Chrome)d).OffsetUpdated();
        }

        private static void CanvasSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Deployment.Current.Dispatcher.BeginInvoke(((Chrome)d).UpdateCalculatedClip);
        }

        private void UpdateCalculatedClip()
        {
            if (this._clipMe != null)
            {
                // The group holds the canvas rectangle at the viewport offset and the full control
                // rectangle. Under the group's default even-odd fill, their overlap is excluded,
                // which leaves the frame visible around a hole for the canvas.
                var geometryGroup = new GeometryGroup();
                geometryGroup.Children.Add(new RectangleGeometry { Rect = new Rect(this.ViewportOffset.X, this.ViewportOffset.Y, this.CanvasWidth, this.CanvasHeight) });
                geometryGroup.Children.Add(new RectangleGeometry { Rect = new Rect(0, 0, this.ActualWidth, this.ActualHeight) });
                this._clipMe.Clip = geometryGroup;
            }
        }

        private void OffsetUpdated()
        {
            // Moves the whole control back by the offset. For example, an offset of (40, 100)
            // shifts it 40 left and 100 up, so the canvas inside the frame lines up with the
            // control's origin.
            this.RenderTransform = new CompositeTransform
                                       {
                                           TranslateX = -this.ViewportOffset.X,
                                           TranslateY = -this.ViewportOffset.Y,
                                       };
        }
    }
}
