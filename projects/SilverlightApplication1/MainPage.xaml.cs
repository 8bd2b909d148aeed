/*
 * Switches the content area among three views. Each button clears ContentGrid, creates its view on
 * first use, and adds it back, so later clicks reuse the same instance with its state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using SilverlightApplication1.Views;

namespace SilverlightApplication1
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Cached views that stay null until their button is first clicked, so each view is built
        /// at most once.
        /// </summary>
        Home HomePage = null;
        Page1 Page1 = null;
        Page2 Page2 = null;

        public MainPage()
        {
            InitializeComponent();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Clearing first leaves only one view in the grid and detaches the cached view before
            // it is added again.
            ContentGrid.Children.Clear();
            if (HomePage == null) { HomePage = new Home(); }
            ContentGrid.Children.Add(HomePage);
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            ContentGrid.Children.Clear();
            if (Page1 == null) { Page1 = new Page1(); }
            ContentGrid.Children.Add(Page1);
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            ContentGrid.Children.Clear();
            if (Page2 == null) { Page2 = new Page2(); }
            ContentGrid.Children.Add(Page2);
        }
    }
}
