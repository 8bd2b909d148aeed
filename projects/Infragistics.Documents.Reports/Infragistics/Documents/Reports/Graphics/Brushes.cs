namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// Solid brushes of the well-known colors.
	/// </summary>
	public static class Brushes
	{
		public static readonly Brush Black = new SolidColorBrush(Colors.Black);
		public static readonly Brush Gray = GetBrush("Gray");
		public static readonly Brush LightGray = GetBrush("LightGray");

		/// <summary>
		/// A solid brush of a well-known color, or null when the name is not one.
		/// </summary>
		public static Brush GetBrush(string name)
		{
			Color color = Colors.GetColor(name);
			return color != null ? new SolidColorBrush(color) : null;
		}
	}
}
