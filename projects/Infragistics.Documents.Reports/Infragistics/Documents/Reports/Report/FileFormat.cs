namespace Infragistics.Documents.Reports.Report
{
	/// <summary>
	/// Report output formats: PDF, plain text and XPS.
	/// </summary>
	public enum FileFormat
	{
		PDF,
		PlainText,
		XPS,
	}
}
