/*
 * Builds Uri objects from strings, one forcing UriKind.Relative and the other UriKind.Absolute.
 */
using System;

namespace Infragistics.Controls.Reports
{
	internal static class UriFactory
	{
		internal static Uri GetNewRelativeUri(string uriString)
		{
			return new Uri(uriString, UriKind.Relative);
		}

		internal static Uri GetNewAbsoluteUri(string uriString)
		{
			return new Uri(uriString, UriKind.Absolute);
		}
	}
}
