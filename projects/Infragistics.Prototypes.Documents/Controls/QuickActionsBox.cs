using System.Windows;
using System.Windows.Controls;
using Infragistics.Designers;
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
        private ZoomPanDesignSurface _zoomPan;

        public QuickActionsBox()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(_zoomSlider);
            panel.Children.Add(_zoomFit);
            panel.Children.Add(_zoomNormal);
            Content = panel;

            _zoomSlider.ValueChanged += (sender, e) => { if (Services != null) Services.ViewportServices.Zoom = e.NewValue; };
            _zoomFit.Click += (sender, e) => _zoomPan.FitToContents();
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
            _zoomPan = new ZoomPanDesignSurface(services.ContainerServices.GetExportedValue<DesignSurface>());
            Services = services;
        }
    }
}
