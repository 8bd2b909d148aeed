/*
 * Shows a child window saying that a recently opened item could not be found. ShowDialog builds
 * the window, attaches an optional callback to its close events, hands it the shell services and
 * shows it. The Okay button only closes the window. The browse button closes it and then asks the
 * services to open and activate a file.
 */
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Services;
using System;
using System.Windows;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public partial class RecentlyOpenedNotFound : ExtendedChildWindow
    {
        private IShellServices _services;

        public RecentlyOpenedNotFound()
        {
            InitializeComponent();
        }

        public event EventHandler DialogClosed;

        /// <summary>
        /// When callback is non-null it is attached to both DialogClosed and Closing.
        /// </summary>
        public static void ShowDialog(IShellServices services, Action callback)
        {
            RecentlyOpenedNotFound notFoundDialog = new RecentlyOpenedNotFound();
            
            if (callback != null)
            {
                notFoundDialog.DialogClosed += (sender, args) => callback();
                notFoundDialog.Closing += (sender, args) => callback();
            }
            
            // OnBrowseFile needs _services, so it is set before Show.
            notFoundDialog._services = services;
            notFoundDialog.UpdateLayout();
            notFoundDialog.Show();
        }

        internal void OnOkayClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        internal void OnBrowseFile(object sender, RoutedEventArgs e)
        {
            Close();
            _services.OpenAndActivate();
        }

        /// <summary>
        /// Raises DialogClosed before the base handler runs. The delegate is copied to a local
        /// first, so the null check and the call use the same value.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            EventHandler handler = DialogClosed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            base.OnClosed(e);
        }
    }
}
