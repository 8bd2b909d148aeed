/*
 * Page frame that hosts another page as its content. It copies that page's title and places the
 * page in row 2, column 0 of its layout grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace CALTADEX.GUI
{
    public partial class PageForm : Page
    {
        public PageForm()
        {
            InitializeComponent();
        }

        public void SetContent(FrameworkElement ContentVisual)
        {
            // The hosted element becomes the frame's DataContext, so the frame's own bindings read
            // from it.
            DataContext = ContentVisual;

            // ContentVisual must be a Page, because its Title is read through this cast.
            Page Page = ContentVisual as Page;

            Title = Page.Title;
           
            LayoutRoot.Children.Add(ContentVisual);
            Grid.SetColumn(ContentVisual, 0);
            Grid.SetRow(ContentVisual, 2);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }
}
