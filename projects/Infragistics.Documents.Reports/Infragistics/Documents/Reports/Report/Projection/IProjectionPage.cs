/*
 * Declares a laid-out page that can draw itself onto an IGraphics and turn its page number into
 * text. The absolute index, relative index and number are all settable, so whoever builds the page
 * can renumber it afterwards.
 */
using Infragistics.Documents.Reports.Graphics;
using System;

namespace Infragistics.Documents.Reports.Report.Projection
{
	public interface IProjectionPage
	{
		int AbsoluteIndex { get; set; }
		float Height { get; }
		int Number { get; set; }
		int RelativeIndex { get; set; }
		float Width { get; }
		void Draw(IGraphics graphics);
		string FormattedNumber();
		/// <summary>
		/// Three overloads build the page number text: a plain form, an advanced flag, and an
		/// explicit format with a template string.
		/// </summary>
		String FormattedNumber(bool advanced);
		String FormattedNumber(PageNumberFormat format, String template);
	}
}
