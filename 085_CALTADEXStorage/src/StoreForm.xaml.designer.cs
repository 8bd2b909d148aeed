#pragma warning disable 1591

namespace CALTADEX.Storage {
    
    
    public partial class StoreForm : System.Windows.Controls.Page {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal CALTADEX.GUI.TextBoxEx Name;
        
        internal CALTADEX.Storage.RefBox Parent;
        
        internal CALTADEX.Storage.AddressBox Adr;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/CALTADEX.Storage.Client;component/Stores/StoreForm.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.Name = ((CALTADEX.GUI.TextBoxEx)(this.FindName("Name")));
            this.Parent = ((CALTADEX.Storage.RefBox)(this.FindName("Parent")));
            this.Adr = ((CALTADEX.Storage.AddressBox)(this.FindName("Adr")));
        }
    }
}
