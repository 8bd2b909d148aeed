/*
 * Callback delegates that deliver a single typed result or an enumerable of results.
 */
using System.Collections.Generic;


namespace Infragistics.Models.Data.Serialization
{
	public delegate void ResultCallback<in T>(T response);

	public delegate void ResultEnumerableCallback<T>(IEnumerable<T> response);
}
