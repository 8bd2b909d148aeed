/*
 * Declares a metafile element wrapping a read-only Metafile Value, with a read-only ActiveScale
 * and the box and measuring members shared by the other elements.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report
{
	public interface IMetafile
	{
		float ActiveScale { get; }
		Graphics.Metafile Value { get; }
		Background Background { get; set; }
		Borders Borders { get; set; }
		Height Height { get; set; }
		Paddings Paddings { get; set; }
		Width Width { get; set; }
		Margins Margins { get; set; }
		Margins MarginsResolved { get; }
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
