namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// Class defining the font Ascent, Descent and Height.
	/// </summary>
	public class FontMetrics
	{
		private float _ascent;
		private float _descent;
		private float _height;

		public FontMetrics(float ascent, float descent, float height)
		{
			_ascent = ascent;
			_descent = descent;
			_height = height;
		}

		/// <summary>
		/// Gets the ascent, or amount of space above the baseline, of the font.
		/// </summary>
		public float Ascent 
		{ 
			get { return _ascent; }
			set { _ascent = value; }
		}

		/// <summary>
		/// Gets the descent, or amount of space below the baseline, of the font.
		/// </summary>
		public float Descent
		{
			get { return _descent; }
			set { _descent = value; }
		}

		/// <summary>
		/// Stored on its own. It is not computed from Ascent and Descent, and nothing keeps the
		/// three values consistent.
		/// </summary>
		public float Height
		{
			get { return _height; }
			set { _height = value; }
		}
	}
}
