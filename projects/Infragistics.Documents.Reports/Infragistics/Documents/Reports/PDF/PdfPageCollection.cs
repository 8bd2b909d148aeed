/*
 * Holds the document's pages and writes itself as the page tree root: a Pages dictionary whose
 * Kids lists a reference to each page in list order and whose Count is the number of pages.
 */
using System;
using System.Collections.Generic;
using Infragistics.Documents.Reports.PDF.Atoms;
using Array = Infragistics.Documents.Reports.PDF.Atoms.Array;


namespace Infragistics.Documents.Reports.PDF
{
	internal class PdfPageCollection : List<PdfPage>, IObject, IAtom
	{

		#region IObject Members

		private PdfDocument _document;

		public PdfDocument Document
		{
			get { return this._document; }
			set { this._document = value; }
		}

		private int _id;

		public int Id
		{
			get { return this._id; }
			set { this._id = value; }
		}

		public void AddNotify()
		{
		}

		public void Write(Writer writer)
		{
			writer.Write(this._id);
			writer.Write(" 0 obj");
			writer.Write(Constants.LF);

			Dictionary dictionary = new Dictionary();
			dictionary.WrapBound = 1;

			dictionary.Add(new Name("Type"), new Name("Pages"));

			Array array = new Array();
			array.WrapBound = 16;

			foreach (PdfPage page in this)
			{
				array.Add(new Reference(page));
			}

			dictionary.Add(new Name("Kids"), array);
			// Count covers the listed kids, so two pages give Count 2 and a Kids array with two
			// references.
			dictionary.Add(new Name("Count"), new Integer(this.Count));

			dictionary.Write(writer);
			writer.Write(Constants.LF);

			writer.Write("endobj");
			writer.Write(Constants.LF);
		}

		#endregion

	}
}
