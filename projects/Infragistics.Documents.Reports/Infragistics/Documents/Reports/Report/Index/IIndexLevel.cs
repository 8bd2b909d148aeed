/*
 * Declares one index level, carrying only its own indents and text style.
 */
using Infragistics.Documents.Reports.Report.Text;
using System;

namespace Infragistics.Documents.Reports.Report.Index
{
	public interface IIndexLevel
	{
		Indents Indents { get; set; }
		Style Style { get; set; }
	}
}
