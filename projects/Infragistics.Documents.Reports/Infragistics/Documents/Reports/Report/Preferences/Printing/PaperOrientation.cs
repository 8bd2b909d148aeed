/*
 * Names the paper orientations for printing: Default or Landscape.
 */
namespace Infragistics.Documents.Reports.Report.Preferences.Printing
{
	public enum PaperOrientation
	{
		Default,
		Landscape,
	}
}
