/*
 * Orders items by LastOpened, newest first: comparing y with x reverses the natural date order, so
 * sorted collections list the most recently opened item at the top.
 */
using System.Collections.Generic;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public class RecentlyOpenedItemComparer : IComparer<RecentlyOpenedItemViewModel>
    {
        public int Compare(RecentlyOpenedItemViewModel x, RecentlyOpenedItemViewModel y)
        {
            return y.LastOpened.CompareTo(x.LastOpened);
        }
    }
}
