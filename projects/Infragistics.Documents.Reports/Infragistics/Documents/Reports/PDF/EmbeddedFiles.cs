using System;
using Infragistics.Documents.Reports.PDF.Atoms;
using Dictionary = Infragistics.Documents.Reports.PDF.Atoms.Dictionary;
using String = Infragistics.Documents.Reports.PDF.Atoms.String;
using Array_ = Infragistics.Documents.Reports.PDF.Atoms.Array;

namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// The embedded-files name tree of the catalog: each attachment's resource name paired with
	/// its file specification.
	/// </summary>
	internal class EmbeddedFiles : Object
	{
		private AttachmentCollection _attachments;

		public EmbeddedFiles(AttachmentCollection attachments)
		{
			if (attachments == null) throw new ArgumentNullException("attachments");
			_attachments = attachments;
		}

		public override void Write(Writer writer)
		{
			writer.Write(_id);
			writer.Write(" 0 obj");
			writer.Write((byte)10);
			Array_ names = new Array_();
			names.WrapBound = 2;
			// The name tree's keys must be sorted; resource names are numbered in order.
			foreach (Attachment attachment in _attachments)
			{
				names.Add(new String(attachment.ResourceName));
				names.Add(new Reference(attachment.FileSpecification));
			}
			Dictionary dict = new Dictionary();
			dict.Add(new Name("Names"), names);
			dict.Write(writer);
			writer.Write((byte)10);
			writer.Write("endobj");
			writer.Write((byte)10);
		}
	}
}
