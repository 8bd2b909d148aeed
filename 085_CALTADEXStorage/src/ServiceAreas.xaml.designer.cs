#pragma warning disable 1591

namespace CALTADEX.Storage {
    
    
    public partial class ServiceAreas : System.Windows.Controls.Page {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Infragistics.Controls.Menus.XamTree Tree;
        
        internal System.Windows.Controls.Grid Pages;
        
        internal CALTADEX.Maps.MapControl Map;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CALTADEX.Storage.Client;component/Tags/ServiceAreas.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.Tree = ((Infragistics.Controls.Menus.XamTree)(this.FindName("Tree")));
            this.Pages = ((System.Windows.Controls.Grid)(this.FindName("Pages")));
            this.Map = ((CALTADEX.Maps.MapControl)(this.FindName("Map")));
        }
    }
}
