/*
 * Orders RefreshedDoc items alphabetically by Name under the current culture's comparison rules,
 * so refresh results can be sorted.
 */
using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell.ProjectHome.Comparers
{
	public class RefreshResultsComparer : IComparer<RefreshedDoc>
	{
		public int Compare(RefreshedDoc x, RefreshedDoc y)
		{
			return string.Compare(x.Name, y.Name, StringComparison.CurrentCulture);
		}
	}
}
