/*
 * Writes an attachment's file specification as an indirect PDF object. The object is a Filespec
 * dictionary holding the name, an optional description, and an EF dictionary whose F entry refers
 * to the attachment object. Only the attachment is kept, and Name and Description are read at
 * write time, so later changes to them still appear in the output.
 */
using System;
using Infragistics.Documents.Reports.PDF.Atoms;
using Dictionary = Infragistics.Documents.Reports.PDF.Atoms.Dictionary;
using String = Infragistics.Documents.Reports.PDF.Atoms.String;

namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// The file specification of an attachment: its file name and description, and a reference to
	/// the embedded file stream.
	/// </summary>
	internal class FileSpecification : Object
	{
		private Attachment _attachment;

		public FileSpecification(Attachment attachment)
		{
			if (attachment == null) throw new ArgumentNullException("attachment");
			_attachment = attachment;
		}

		public override void Write(Writer writer)
		{
			writer.Write(_id);
			writer.Write(" 0 obj");
			writer.Write((byte)10);
			Dictionary dict = new Dictionary();
			dict.WrapBound = Bound.BracketBound;
			dict.Add(new Name("Type"), new Name("Filespec"));
			dict.Add(new Name("F"), new String(_attachment.Name));
			// A null or empty description adds no Desc entry at all, rather than an empty string.
			if (!string.IsNullOrEmpty(_attachment.Description))
				dict.Add(new Name("Desc"), new String(_attachment.Description));
			Dictionary ef = new Dictionary();
			ef.Add(new Name("F"), new Reference(_attachment));
			dict.Add(new Name("EF"), ef);
			dict.Write(writer);
			writer.Write((byte)10);
			writer.Write("endobj");
			writer.Write((byte)10);
		}
	}
}
