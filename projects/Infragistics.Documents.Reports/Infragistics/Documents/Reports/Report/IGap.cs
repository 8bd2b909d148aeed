/*
 * Declares a gap element whose only settable property is Height, plus the shared measuring
 * members.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report
{
	public interface IGap
	{
		Height Height { get; set; }
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
