/*
 * Writes the DescendantFonts array object of a composite PDF font. The array holds a single
 * reference to the DescendantFont set through the property.
 */
using System;

using Infragistics.Documents.Reports.PDF.Atoms;

namespace Infragistics.Documents.Reports.PDF
{
	internal class DescendantFonts : Object
	{
		#region Variables

		private DescendantFont _descendantFont;

		#endregion

		#region Constructors

		public DescendantFonts()
		{
		}

		#endregion

		#region Properties

		public DescendantFont DescendantFont
		{
			get { return _descendantFont; }
			set { _descendantFont = value; }
		}

		#endregion

		#region Overrides

		public override void Write(Writer writer)
		{
			writer.Write(_id);

			// No line feed follows the header here; the array is written straight after it.
			writer.Write(" 0 obj");

			Infragistics.Documents.Reports.PDF.Atoms.Array array = new Infragistics.Documents.Reports.PDF.Atoms.Array();
			array.Add(new Reference(_descendantFont));

			array.Write(writer);

			writer.Write((byte)10);
			writer.Write("endobj");
			writer.Write((byte)10);
		}

		#endregion
	}
}
