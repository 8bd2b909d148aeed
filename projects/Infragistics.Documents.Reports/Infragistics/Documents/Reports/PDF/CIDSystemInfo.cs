/*
 * Writes the CIDSystemInfo indirect object of a PDF font. It emits the object header, then three
 * name entries (ordering, registry and supplement) on separate lines, then endobj.
 */
using System;
using Infragistics.Documents.Reports.PDF.Atoms;

namespace Infragistics.Documents.Reports.PDF
{
	internal class CIDSystemInfo : Object
	{
		#region Overrides

		public override void Write(Infragistics.Documents.Reports.PDF.Writer writer)
		{
			writer.Write(_id);
			writer.Write(" 0 obj");
			// Byte 10 is a line feed, which separates each group of PDF tokens.
			writer.Write((byte)10);
			writer.Write("<<");
			writer.Write((byte)10);

			Atoms.Name name;
			name = new Infragistics.Documents.Reports.PDF.Atoms.Name("Ordering(Identity)", false);
			name.Write(writer);
			writer.Write((byte)10);
			name = new Infragistics.Documents.Reports.PDF.Atoms.Name("Registry(Adobe)", false);
			name.Write(writer);
			writer.Write((byte)10);
			name = new Infragistics.Documents.Reports.PDF.Atoms.Name("Supplement 0", false);
			name.Write(writer);
			writer.Write((byte)10);

			writer.Write(">>");
			writer.Write((byte)10);
			writer.Write("endobj");
			writer.Write((byte)10);
		}

		#endregion
	}
}
