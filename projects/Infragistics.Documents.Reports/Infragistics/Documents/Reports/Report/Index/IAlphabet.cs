/*
 * Declares the alphabet settings of an index: alignment, indents and text style, all read and
 * written through properties.
 */
using Infragistics.Documents.Reports.Report.Text;

namespace Infragistics.Documents.Reports.Report.Index
{
	public interface IAlphabet
	{
		AlphabetAlignment Alignment { get; set; }
		Indents Indents { get; set; }
		Style Style { get; set; }
	}
}
