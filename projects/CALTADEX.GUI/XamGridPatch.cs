/*
 * Registers two Visibility dependency properties with the grid's Column type as owner, one for the
 * ascending and one for the descending sort indicator. Each defaults to Collapsed. No wrappers are
 * declared, so they are read and written with GetValue and SetValue.
 */
using System.Windows;
using Infragistics.Controls.Grids;

namespace CALTADEX.GUI
{
    public static class XamGridPatch
    {
        public static readonly DependencyProperty AscSortIndicatorVisibility = DependencyProperty.Register(
            "AscSortIndicatorVisibility", 
            typeof(Visibility), 
            typeof(Column), 
            new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty DescSortIndicatorVisibility = DependencyProperty.Register(
            "DescSortIndicatorVisibility",
            typeof(Visibility),
            typeof(Column),
            new PropertyMetadata(Visibility.Collapsed));
    }
}
