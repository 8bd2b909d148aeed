/*
 * Writes a shading pattern: a Pattern dictionary with PatternType 2, the inherited matrix and a
 * reference to its shading object, which AddNotify registers with the document so the reference
 * has an object to point to.
 */
using System;
using Infragistics.Documents.Reports.PDF.Atoms;
using Array = Infragistics.Documents.Reports.PDF.Atoms.Array;


namespace Infragistics.Documents.Reports.PDF
{
	internal class ShadingPattern : Pattern
	{

		private Shading     _shading;

		public  ShadingPattern(int index, Shading shading) : base(index)
		{
			if (shading == null)
				throw new ArgumentNullException("shading");

			this._shading = shading;
		}

		public override void AddNotify()
		{
			this._document.Add(this._shading);
		}

		public override void	Write(Writer writer)
		{
			writer.Write(this._id);
			writer.Write(" 0 obj");
			writer.Write(Constants.LF);

			Dictionary dictionary = new Dictionary();
			dictionary.WrapBound = 1;

			dictionary.Add(new Name("Type"), new Name("Pattern"));
			dictionary.Add(new Name("PatternType"), new Integer(2));

			// The matrix is written as [M11 M12 M21 M22 OffsetX OffsetY], the six-number order PDF
			// uses for a transform.
			Array matrix = new Array();
			matrix.Add(new Real(this._matrix.M11));
			matrix.Add(new Real(this._matrix.M12));
			matrix.Add(new Real(this._matrix.M21));
			matrix.Add(new Real(this._matrix.M22));
			matrix.Add(new Real(this._matrix.OffsetX));
			matrix.Add(new Real(this._matrix.OffsetY));

			dictionary.Add(new Name("Matrix"), matrix);
			dictionary.Add(new Name("Shading"), new Reference(this._shading));

			dictionary.Write(writer);
			writer.Write(Constants.LF);
			writer.Write("endobj");
			writer.Write(Constants.LF);
		}
	}
}
