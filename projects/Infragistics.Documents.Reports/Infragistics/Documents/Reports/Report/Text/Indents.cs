namespace Infragistics.Documents.Reports.Report.Text
{
	/// <summary>
	/// Indents of a text: the sides of <see cref="Infragistics.Documents.Reports.Report.Indents"/> plus the first line's extra indent.
	/// </summary>
	public class Indents : Infragistics.Documents.Reports.Report.Indents
	{
		private float _first;

		public Indents()
		{
		}

		public Indents(float first, float left, float right)
			: base(left, right, 0f, 0f)
		{
			_first = first;
		}

		public Indents(float left, float right, float top, float bottom)
			: base(left, right, top, bottom)
		{
		}

		public float First
		{
			get { return _first; }
			set { _first = value; }
		}
	}
}
