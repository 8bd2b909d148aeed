/*
 * Base for page pattern resources: holds a resource index and a transform matrix, and derives the
 * resource name from the index, so index 3 gives "P3".
 */
using System;
using Infragistics.Documents.Reports.PDF.Atoms;


namespace Infragistics.Documents.Reports.PDF
{
	internal class Pattern : Object
	{

		protected int                 _index;
		protected Graphics.Matrix _matrix;

		public  Pattern(int index)
		{
			this._index   = index;
			this._matrix  = new Graphics.Matrix();
		}

		public Graphics.Matrix Matrix
		{
			set
			{
				if (value == null)
					throw new ArgumentNullException();

				this._matrix  = value;
			}
		}

		public string ResourceName()
		{
			return "P" + this._index;
		}
	}
}
