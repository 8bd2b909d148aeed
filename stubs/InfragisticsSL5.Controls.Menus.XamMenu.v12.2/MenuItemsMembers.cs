// Stand-in for the vendor menus' Items being a generic collection of objects (LINQ over menu.Items binds without a cast).
using System;
using System.Linq;
using System.Windows.Controls;

namespace Infragistics.Controls.Menus
{
	public static class MenuItemsMembers
	{
		/// <summary>The first item the predicate accepts, or null.</summary>
		public static object FirstOrDefault(this ItemCollection items, Func<object, bool> predicate)
		{
			return items.Cast<object>().FirstOrDefault(predicate);
		}
	}
}
