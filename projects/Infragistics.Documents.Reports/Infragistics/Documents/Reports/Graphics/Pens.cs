namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// Pens of the well-known colors.
	/// </summary>
	public static class Pens
	{
		public static readonly Pen Black = new Pen(Colors.Black);
	}
}
