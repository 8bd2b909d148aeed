/*
 * Orders recent items newest first by comparing y's LastOpened to x's, which reverses ascending
 * order.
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
