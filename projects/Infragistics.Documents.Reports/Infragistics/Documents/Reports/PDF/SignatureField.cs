/*
 * Writes the signature form field as one indirect object that is both a field and a widget
 * annotation. As a field it has FT Sig, the name Signature1, and V referring to the Signature
 * object. AddNotify adds that Signature to the document, so adding the field brings the signature
 * dictionary into the output with it.
 */
using System;
using Infragistics.Documents.Reports.PDF.Atoms;
using Dictionary = Infragistics.Documents.Reports.PDF.Atoms.Dictionary;
using String = Infragistics.Documents.Reports.PDF.Atoms.String;

namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// The form field that holds the document's signature: an invisible widget whose value is the
	/// signature dictionary.
	/// </summary>
	internal class SignatureField : Object
	{
		private Signature _signature;

		public SignatureField(Signature signature)
		{
			if (signature == null) throw new ArgumentNullException("signature");
			_signature = signature;
		}

		public override void AddNotify()
		{
			_document.Add(_signature);
		}

		public override void Write(Writer writer)
		{
			writer.Write(_id);
			writer.Write(" 0 obj");
			writer.Write((byte)10);
			Dictionary dict = new Dictionary();
			dict.WrapBound = Bound.BracketBound;
			dict.Add(new Name("FT"), new Name("Sig"));
			dict.Add(new Name("T"), new String("Signature1"));
			dict.Add(new Name("V"), new Reference(_signature));
			dict.Add(new Name("Type"), new Name("Annot"));
			dict.Add(new Name("Subtype"), new Name("Widget"));
			// An all-zero rectangle gives the widget no area on the page.
			dict.Add(new Name("Rect"), new Rectangle(new Graphics.Rectangle(0, 0, 0, 0)));
			// Flags 132: print and locked.
			dict.Add(new Name("F"), new Integer(132));
			dict.Write(writer);
			writer.Write((byte)10);
			writer.Write("endobj");
			writer.Write((byte)10);
		}
	}
}
