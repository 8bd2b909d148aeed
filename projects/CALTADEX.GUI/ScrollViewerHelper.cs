/*
 * Shows the vertical scrollbar of a ScrollViewer only when the content's desired height exceeds
 * the viewport height and hides it otherwise, writing the property only when it changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace CALTADEX.GUI
{
    /// <summary>
    /// Automatic Vertical Scroll Bar Visibility
    /// </summary>
    public static class ScrollViewerHelper
    {

       public static void UpdateScrollbarsVisibility(this ScrollViewer Viewer)
       {
           //// Viewer.Content.ActualSize.Height doesn't work! You never get actual height
           if (((FrameworkElement)Viewer.Content).DesiredSize.Height > Viewer.ViewportHeight)
           {
               if (!(Viewer.VerticalScrollBarVisibility == ScrollBarVisibility.Visible))
               {
                   Viewer.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
               }
           }
           else
           {
               if (!(Viewer.VerticalScrollBarVisibility == ScrollBarVisibility.Hidden))
               {
                   Viewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
               }
           }
       }
    }
}
