using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.TOC
{
	/// <summary>
	/// Declares a contents element to which ILevel entries are added by AddLevel, plus measuring
	/// members.
	/// </summary>
	public interface ITOC
	{
		ILevel AddLevel();
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
