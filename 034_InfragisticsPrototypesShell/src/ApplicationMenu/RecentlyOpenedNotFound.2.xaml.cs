using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public partial class RecentlyOpenedNotFound : Controls.ExtendedChildWindow
    {
        private IShellServices _services;


        public RecentlyOpenedNotFound()
        {
            InitializeComponent();
        }


        public static void ShowDialog(IShellServices services, Action callback)
        {
            var rlof = new RecentlyOpenedNotFound();

            if (callback != null)
            {
                rlof.DialogClosed += (sender, args) => callback();
                rlof.Closing += (sender, args) => callback();
            }

            rlof._services = services;
            rlof.UpdateLayout();
            rlof.Show();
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





        public event EventHandler DialogClosed;
        protected override void OnClosed(EventArgs e)
        {
            if (DialogClosed != null) DialogClosed(this, new EventArgs());
            base.OnClosed(e);
        }
    }
}
