/*
 * Declares an indexed, read-only collection of laid-out pages. It can be enumerated both through
 * the generic IEnumerable and through its own non-generic GetEnumerator.
 */
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Projection
{
	public interface IProjectionPageCollection : System.Collections.Generic.IEnumerable<IProjectionPage>
	{
		IProjectionPage this[int index] { get; }
		IEnumerator GetEnumerator();
	}
}
