using System;
using System.Collections.Generic;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// Represents an collection of <see cref="Point"/> objects.
	/// </summary>
	public class PointCollection : List<Point>
	{
		/// <summary>
		/// Adds a new <see cref="Point"/> object to the end of the collection. 
		/// </summary>
		/// <param name="x">X-coordinate of the new item.</param>
		/// <param name="y">Y-coordinate of the new item.</param>
		public void Add(float x, float y)
		{
			this.Add(new Point(x, y));
		}

		/// <summary>
		/// Inserts a <see cref="Point"/> object into the <see cref="PointCollection"/> at the specified index. 
		/// </summary>
		/// <param name="index">The zero-based index at which to insert the new item.</param>
		/// <param name="x">X-coordinate of the new item.</param>
		/// <param name="y">Y-coordinate of the new item.</param>
		public void Insert(int index, float x, float y)
		{
			this.Insert(index, new Point(x, y));
		}

		internal static PointCollection Parse(string data)
		{
			// Null or empty text returns null, not an empty collection.
			if (data == null || data.Length == 0)
				return null;

			var buffer = new CharBuffer();
			var list = new List<float>();
			char ch;
            foreach (char currenCh in data)
            {
                ch = currenCh;
                // Digits and dots form numbers and a minus sign starts a new one;
                // exponents act as separators.
                if (char.IsDigit(ch) || ch == '.')
                {
                    buffer.Add(ch);
                }
                else
                {
                    if (buffer.Count > 0)
                    {
                        // A run such as "1.2.3" fails to convert and throws.
                        list.Add(Convert.ToSingle(buffer.ToString(), Converter.NumberFormatInfo));
                        buffer.Clear();
                    }
                    if (ch == '-')
                        buffer.Add(ch);
                }
            }

            if (buffer.Count > 0)
				list.Add(Convert.ToSingle(buffer.ToString(), Converter.NumberFormatInfo));

            var points = new PointCollection();
			// An odd trailing number is dropped; e.g. "1,2 3" gives one point (1,2).
			for (int i = 0, count = (list.Count/2)*2; i < count;)
			{
				var px = list[i++];
				var py = list[i++];
				points.Add(new Point(px, py));
			}
			return points;
		}
	}
}
