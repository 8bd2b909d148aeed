namespace Infragistics.Documents.Reports.PDF.Atoms
{
	/// <summary>
	/// Values for the WrapBound of arrays and dictionaries: after how many entries a line break is written.
	/// </summary>
	internal static class Bound
	{
		/// <summary>No line breaks: entries are separated by spaces.</summary>
		public const int SpaceBound = 0;

		/// <summary>Every entry on its own line, brackets on lines of their own.</summary>
		public const int BracketBound = 1;
	}
}
