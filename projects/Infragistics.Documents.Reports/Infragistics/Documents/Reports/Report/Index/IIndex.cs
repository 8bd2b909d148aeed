/*
 * Declares an index that exposes its alphabet settings and grows by adding levels one at a time.
 */
using System;

namespace Infragistics.Documents.Reports.Report.Index
{
	public interface IIndex
	{
		IAlphabet Alphabet { get; }
		IIndexLevel AddLevel();
	}
}
