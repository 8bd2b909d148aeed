using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents.Controls
{
    /// <summary>
    /// The box of quick actions a designer shows over its surface. One per designer container;
    /// the designer control hands it the services and places it in its QuickActionsBoxContainer.
    /// It holds a zoom slider, zoom-to-fit and 100%, which act on the surface's zoom (a percentage).
    /// </summary>
    public class QuickActionsBox : ContentControl
    {
        private readonly Slider _zoomSlider = new Slider { Width = 100 };
        private readonly Button _zoomFit = new Button { Content = SR.QuickActions_ZoomFit };
        private readonly Button _zoomNormal = new Button { Content = SR.QuickActions_Zoom100 };

        public QuickActionsBox()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(_zoomSlider);
            panel.Children.Add(_zoomFit);
            panel.Children.Add(_zoomNormal);
            Content = panel;

            _zoomSlider.ValueChanged += (sender, e) => { if (Services != null) Services.ViewportServices.Zoom = e.NewValue; };
            _zoomFit.Click += (sender, e) => ZoomFit();
            _zoomNormal.Click += (sender, e) => Services.ContainerServices.GetExportedValue<ZoomTask>().Zoom100();
        }

        public DesignerServices Services { get; private set; }

        // Whether the zoom slider, zoom-to-fit and normal-zoom actions show (the flow designer hides them).
        public bool ZoomSliderVisible
        {
            get { return _zoomSlider.Visibility == Visibility.Visible; }
            set { _zoomSlider.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool ZoomFitVisible
        {
            get { return _zoomFit.Visibility == Visibility.Visible; }
            set { _zoomFit.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool ZoomNormalVisible
        {
            get { return _zoomNormal.Visibility == Visibility.Visible; }
            set { _zoomNormal.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public void Initialize(DesignerServices services)
        {
            var viewport = services.ViewportServices;
            _zoomSlider.Minimum = viewport.ZoomMinimum;
            _zoomSlider.Maximum = viewport.ZoomMaximum;
            _zoomSlider.Value = viewport.Zoom;
            // The slider follows zoom changes made elsewhere (the wheel, the keyboard, the buttons).
            viewport.ViewportChanged += (sender, e) => _zoomSlider.Value = viewport.Zoom;
            Services = services;
        }

        /// <summary>
        /// Centres the document's content and its root's viewport, and zooms so that they fill the
        /// surface, within the zoom's limits.
        /// </summary>
        private void ZoomFit()
        {
            var viewport = Services.ViewportServices;
            Rect bounds = Services.GetContentViewportBounds();
            Size size = viewport.ViewportRealSize;
            viewport.ViewportCenter = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
            viewport.Zoom = Math.Max(viewport.ZoomMinimum, Math.Min(viewport.ZoomMaximum, 100 * Math.Min(size.Width / bounds.Width, size.Height / bounds.Height)));
        }
    }
}
