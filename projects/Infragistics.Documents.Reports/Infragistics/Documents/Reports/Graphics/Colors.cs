using System;

namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// The well-known named colors (the web color names), looked up by name and back.
	/// </summary>
	public static class Colors
	{
		public static readonly Color Black = new Color(0, 0, 0);

		/// <summary>
		/// The color of a well-known name, or null when the name is not one.
		/// </summary>
		public static Color GetColor(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			System.Drawing.Color known = System.Drawing.Color.FromName(name);
			if (!known.IsKnownColor || known.IsSystemColor)
				return null;
			return new Color(known.A, known.R, known.G, known.B);
		}

		/// <summary>
		/// The name of a well-known color, or null when the color has none.
		/// </summary>
		public static string GetName(Color color)
		{
			foreach (System.Drawing.KnownColor value in Enum.GetValues(typeof(System.Drawing.KnownColor)))
			{
				System.Drawing.Color known = System.Drawing.Color.FromKnownColor(value);
				if (!known.IsSystemColor && known.A == color.A && known.R == color.R && known.G == color.G && known.B == color.B)
					return known.Name;
			}
			return null;
		}
	}
}
