/*
 * Code-behind for the open-design panel. The constructor wires the Open File button to the shell's
 * OpenAndActivate, and Prepare stores the shell services and binds the recently-opened list to a
 * new view model.
 */
namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;

    using Infragistics.Prototypes.Services;

    public partial class OpenDesignPanel : UserControl
    {
        private IShellServices _services;
        public OpenDesignPanel()
        {
            this.InitializeComponent();

            this.OpenFile.Click += OnOpenFile;
        }

        /// <summary>
        /// Must run before Open File is clicked, since OnOpenFile calls _services without a null
        /// check.
        /// </summary>
        public void Prepare(IShellServices services)
        {
            _services = services;
            this.RecentlyOpened.DataContext = new RecentlyOpenedViewModel(services);
        }

        private void OnOpenFile(object sender, EventArgs e)
        {
            _services.OpenAndActivate();            
        }

        private void OnStartNewProjectClick(object sender, RoutedEventArgs e)
        {
            // Unlike OnOpenFile, this handler does nothing if Prepare has not been called yet.
            if (_services != null)
            {
                _services.NewProject();                
            }
        }
    }
}
