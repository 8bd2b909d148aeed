namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// The line-end bytes of PDF syntax.
	/// </summary>
	internal static class Constants
	{
		public const byte LF = 10;
		public const byte CR = 13;
	}
}
