#pragma warning disable 1591

namespace CALTADEX.Storage {
    
    
    public partial class ServiceAreaEditor : System.Windows.Controls.Page {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal CALTADEX.Maps.MapControl Map;
        
        internal CALTADEX.Storage.StringLink ServiceAreaName;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/CALTADEX.Storage.Client;component/Tags/ServiceAreaEditor.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.Map = ((CALTADEX.Maps.MapControl)(this.FindName("Map")));
            this.ServiceAreaName = ((CALTADEX.Storage.StringLink)(this.FindName("ServiceAreaName")));
        }
    }
}
