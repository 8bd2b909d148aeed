// Stands in for Silverlight's System.Windows.Interop.SilverlightHost, Content and Settings (the plug-in's host object).
using System.Collections.Generic;

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public SilverlightHost()
        {
            Source = new Uri(AppDomain.CurrentDomain.BaseDirectory);
            Content = new Content();
            Settings = new Settings();
            InitParams = new Dictionary<string, string>();
        }

        /// <summary>Where the application package came from; the host that starts the application sets it.</summary>
        public Uri Source { get; set; }

        public Content Content { get; private set; }

        public Settings Settings { get; private set; }

        public IDictionary<string, string> InitParams { get; private set; }

        public bool IsLoaded { get; set; }

        public string NavigationState { get; set; }
    }

    /// <summary>The plug-in's content area: its size, full-screen state and zoom.</summary>
    public class Content
    {
        private double _actualWidth, _actualHeight, _zoomFactor = 1;
        private bool _isFullScreen;

        public double ActualWidth { get { return _actualWidth; } }

        public double ActualHeight { get { return _actualHeight; } }

        public double ZoomFactor { get { return _zoomFactor; } }

        public bool IsFullScreen
        {
            get { return _isFullScreen; }
            set
            {
                if (_isFullScreen == value) return;
                _isFullScreen = value;
                FullScreenChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public FrameworkElement FullScreenOptions { get; set; }

        public event EventHandler Resized;

        public event EventHandler FullScreenChanged;

        public event EventHandler Zoomed;

        /// <summary>Called by the host when the area that shows the application changes size.</summary>
        public void Resize(double width, double height)
        {
            _actualWidth = width;
            _actualHeight = height;
            Resized?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Called by the host when its zoom changes.</summary>
        public void Zoom(double factor)
        {
            _zoomFactor = factor;
            Zoomed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }

        public bool EnableRedrawRegions { get; set; }

        public bool EnableCacheVisualization { get; set; }

        public bool EnableGPUAcceleration { get; set; }

        public bool EnableAutoZoom { get; set; }

        public bool EnableHTMLAccess { get; set; }

        public int MaxFrameRate { get; set; }

        public bool Windowless { get; set; }
    }
}
