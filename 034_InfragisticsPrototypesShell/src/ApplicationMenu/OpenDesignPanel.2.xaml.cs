/*
 * Code-behind for the open-design panel: Prepare stores the services and binds the recently opened
 * list to a new RecentlyOpenedViewModel, and the open-file button calls the services'
 * OpenAndActivate, so Prepare must run before that button is clicked.
 */
using Infragistics.Prototypes.Services;
using System;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public partial class OpenDesignPanel : UserControl
    {
        private IShellServices _services;

        public OpenDesignPanel()
        {
            this.InitializeComponent();

            this.OpenFile.Click += this.OnOpenFile;
        }

        public void Prepare(IShellServices services)
        {
            _services = services;
            this.RecentlyOpened.DataContext = new RecentlyOpenedViewModel(services); 
        }

        private void OnOpenFile(object sender, EventArgs e)
        {
            _services.OpenAndActivate();
        }
    }
}
