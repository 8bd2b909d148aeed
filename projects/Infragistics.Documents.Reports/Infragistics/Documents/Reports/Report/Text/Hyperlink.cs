using System;

namespace Infragistics.Documents.Reports.Report.Text
{
	/// <summary>
	/// A link of a text run: the URI or target name it points to.
	/// </summary>
	public class Hyperlink
	{
		private string _reference;

		public Hyperlink(string reference)
		{
			this._reference = reference;
		}

		public string Reference
		{
			get { return this._reference; }
		}
	}
}
