/*
 * Builds the visual for a single data item, or one visual standing for a group of map objects.
 */
namespace CALTADEX.Maps
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    public abstract class GroupingPresenter
    {
        public abstract FrameworkElement Create(object DataContext);
        public abstract FrameworkElement CreateGroup(List<IGroupingMapObject> Objects);
    }
}
