/*
 * The base type for PDF indirect objects, each of which carries a document, an object number and
 * an optional atom value. Write frames the value as "id 0 obj", a line feed, the value, and then
 * endobj. Subclasses override Write but keep the same framing and reuse _id.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Documents.Reports.PDF
{
	internal class Object : IObject, Infragistics.Documents.Reports.PDF.Atoms.IAtom
	{
		#region Variables

		protected PdfDocument _document;
		protected int _id;
		protected Infragistics.Documents.Reports.PDF.Atoms.IAtom _value;

		#endregion

		#region Constructors

		public Object()
		{
		}

		public Object(Infragistics.Documents.Reports.PDF.Atoms.IAtom value)
		{
			_value = value;
		}

		#endregion

		#region IObject Members

		public PdfDocument Document
		{
			get { return _document; }
			set { _document = value; }
		}

		public int Id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// Does nothing here, and subclasses may override it.
		/// </summary>
		public virtual void AddNotify()
		{
		}

		public virtual void Write(Writer writer)
		{
			writer.Write(_id);
			writer.Write(" 0 obj");
			writer.Write((byte)10);
			if (_value != null)
				_value.Write(writer);
			writer.Write((byte)10);
			writer.Write("endobj");
			writer.Write((byte)10);
		}

		#endregion
	}
}
