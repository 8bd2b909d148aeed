/*
 * Declares the header band of a quick table, with a Repeat flag. Its AddCell overloads choose the
 * cell kind from the argument: none gives a container cell, a string gives a text cell, and an
 * image gives an image cell.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.QuickTable
{
	public interface IQuickTableHeader
	{
		bool Repeat { get; set; }
		float ActiveHeight { get; }
		Height Height { get; set; }
		bool KeepSolid { get; set; }
		bool KeepWithNext { get; set; }
		IQuickTable Parent { get; }
		IContainerCell AddCell();
		ITextCell AddCell(string text);
		IImageCell AddCell(Graphics.Image image);
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
