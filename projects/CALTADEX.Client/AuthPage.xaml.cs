/*
 * Page whose button replaces everything in the application's root Grid with a new MainPage. If the
 * button's content is a non-empty string, that page's frame then navigates to it as a relative
 * URI.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using CALTADEX.Client;

namespace CALTADEX.Client
{
    public partial class AuthPage : Page
    {
        public AuthPage()
        {
            InitializeComponent();
        }

        // Executes when the user navigates to this page.
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            MainPage NewForm = new MainPage();
            Grid LayoutGrid = (Application.Current.RootVisual as Grid);
            LayoutGrid.Children.Clear();
            LayoutGrid.Children.Add(NewForm);
            // A BTN whose content is not a string, or is empty, leaves MainPage on its default
            // frame content.
            if (!string.IsNullOrEmpty(BTN.Content as string))
            {
                NewForm.MainFrame.Navigate(new Uri(BTN.Content as string, UriKind.Relative));
            }
        }

    }
}
