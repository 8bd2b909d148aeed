#pragma warning disable 1591

namespace CALTADEX.Storage {
    
    
    public partial class ServiceAreaTreeItem : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.HyperlinkButton AddArea;
        
        internal System.Windows.Controls.HyperlinkButton DeleteArea;
        
        internal System.Windows.Controls.HyperlinkButton AssignVehicles;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CALTADEX.Storage.Client;component/Tags/ServiceAreaTreeItem.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.AddArea = ((System.Windows.Controls.HyperlinkButton)(this.FindName("AddArea")));
            this.DeleteArea = ((System.Windows.Controls.HyperlinkButton)(this.FindName("DeleteArea")));
            this.AssignVehicles = ((System.Windows.Controls.HyperlinkButton)(this.FindName("AssignVehicles")));
        }
    }
}
