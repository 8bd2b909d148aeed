/*
 * Border description carrying only the Pen it is drawn with; the internal constructor leaves Pen
 * null, which layout code checks before reading the pen width.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report
{
	public class Border
	{
		private Pen _pen;

		internal Border()
		{

		}

		public Border( Pen pen )
		{

			_pen = pen;
		}

		public Pen Pen
		{
			get
			{

				return _pen;
			}
		}
	}
}
