/*
 * Writes the CID font dictionary that a composite PDF font points to as its descendant. The caller
 * sets Font, CIDSystemInfo, FontDescriptor and CIDWidthArray first. Write then emits the object
 * header and a dictionary with the font subtype CIDFontType2, the base font taken from the font's
 * internal name, and an identity CID-to-glyph map. The dictionary also holds references to the
 * three companion objects, and endobj closes it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Infragistics.Documents.Reports.PDF.Atoms;

namespace Infragistics.Documents.Reports.PDF
{
	internal class DescendantFont : Object
	{
		#region Variables

		private Font _font;
		private FontDescriptor _fontDescriptor;
		private CIDSystemInfo _cidSystemInfo;
		private CIDWidthArray _cidWidthArray;

		#endregion

		#region Constructors

		public DescendantFont()
		{
		}

		#endregion //Constructors
            
		#region Properties

		public CIDSystemInfo CIDSystemInfo
		{
			get { return _cidSystemInfo; }
			set { _cidSystemInfo = value; }
		}

		public CIDWidthArray CIDWidthArray
		{
			get { return _cidWidthArray; }
			set { _cidWidthArray = value; }
		}

		public Font Font
		{
			get { return _font; }
			set { _font = value; }
		}

		public FontDescriptor FontDescriptor
		{
			get { return _fontDescriptor; }
			set { _fontDescriptor = value; }
		}
		#endregion //Properties

		public override void Write(Writer writer)
		{
			writer.Write(_id);
			writer.Write(" 0 obj");
			writer.Write((byte)10);

			Infragistics.Documents.Reports.PDF.Atoms.Dictionary dict = new Infragistics.Documents.Reports.PDF.Atoms.Dictionary();
			dict.WrapBound = 1;
			// Font must be set before Write is called, because its InternalName is read here.
			dict.Add(new Infragistics.Documents.Reports.PDF.Atoms.Name("BaseFont"), new Infragistics.Documents.Reports.PDF.Atoms.Name( _font.InternalName));
			dict.Add(new Infragistics.Documents.Reports.PDF.Atoms.Name("Subtype"), new Infragistics.Documents.Reports.PDF.Atoms.Name("CIDFontType2"));
			dict.Add(new Infragistics.Documents.Reports.PDF.Atoms.Name("Type"), new Infragistics.Documents.Reports.PDF.Atoms.Name("Font"));
			// An Identity mapping means each CID is used directly as the glyph index.
			dict.Add(new Infragistics.Documents.Reports.PDF.Atoms.Name("CIDToGIDMap"), new Infragistics.Documents.Reports.PDF.Atoms.Name("Identity"));
			
			dict.Add(new Infragistics.Documents.Reports.PDF.Atoms.Name("CIDSystemInfo"), new Reference(_cidSystemInfo));

			dict.Add(new Infragistics.Documents.Reports.PDF.Atoms.Name("FontDescriptor"), new Reference(_fontDescriptor));
			// W points to the width array through an indirect reference instead of holding the
			// widths inline.
			dict.Add(new Infragistics.Documents.Reports.PDF.Atoms.Name("W"), new Reference(_cidWidthArray));
			

			dict.Write(writer);

			writer.Write((byte)10);
			writer.Write("endobj");
			writer.Write((byte)10);
		}
	}
}
