/*
 * Writes a PDF interactive form object whose one field is a signature field built from the given
 * Signature. AddNotify adds that field to the owning document. Write then emits the form as an
 * indirect object whose Fields array refers to the field.
 */
using System;
using Infragistics.Documents.Reports.PDF.Atoms;
using Dictionary = Infragistics.Documents.Reports.PDF.Atoms.Dictionary;

namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// Serves as a container for the interactive form field data in the document's form.
	/// </summary>
	internal class AcroForm : Object
	{
		#region Private Members

		private SignatureField _sf;

		#endregion //Private Members

		#region Constructor

		public AcroForm(Signature signature)
		{
			_sf = new SignatureField(signature);
		}
		#endregion //Constructor

		#region Methods

		#region Object overrides

		public override void AddNotify()
		{
			_document.Add(_sf);
		}

		public override void Write(Writer writer)
		{
			writer.Write(_id);
			writer.Write(" 0 obj");
			writer.Write((byte)10);

			Dictionary d = new Dictionary();
			d.WrapBound = 1;

			Infragistics.Documents.Reports.PDF.Atoms.Array a = new Infragistics.Documents.Reports.PDF.Atoms.Array();
			// The field appears here only as a reference; this method does not write the field's
			// own content.
			a.Add(new Reference(_sf));
			d.Add(new Infragistics.Documents.Reports.PDF.Atoms.Name("Fields"), a);

			d.Add(new Infragistics.Documents.Reports.PDF.Atoms.Name("SigFlags"), new Integer(3));
			d.Write(writer);

			writer.Write((byte)10);
			writer.Write("endobj");
			writer.Write((byte)10);
		}

		#endregion

		#endregion //Methods
	}
}
