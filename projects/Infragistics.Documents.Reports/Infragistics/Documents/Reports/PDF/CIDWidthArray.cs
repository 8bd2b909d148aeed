/*
 * Collects glyph widths keyed by CID and writes them as a PDF width array object. Each CID is
 * followed by a one-element array that holds its width.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Infragistics.Documents.Reports.PDF.Atoms;

namespace Infragistics.Documents.Reports.PDF
{
	[SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
	internal class CIDWidthArray : Object
	{
		#region Variables

		private FontReference _fontReference;
		private FontDescriptor _fontDescriptor;
		private Dictionary<int, int> _content;

		#endregion

		#region Constructors	

		internal CIDWidthArray()
		{
			_content = new Dictionary<int, int>(256);
		}

		#endregion

		#region Methods

        public void Add(int cid, int value)
		{
			// A repeated CID keeps its first width, and later values are ignored.
			if (! _content.ContainsKey(cid))
				_content.Add(cid, value);
		}

		#endregion

		#region Overrides

		public override void Write(Writer writer)
		{
			writer.Write(_id);

			writer.Write(" 0 obj ");

			Infragistics.Documents.Reports.PDF.Atoms.Array array = new Infragistics.Documents.Reports.PDF.Atoms.Array();

			// Entries come out in the dictionary's enumeration order, not sorted. For example,
			// adding widths 3→500 and then 7→600 yields the pairs 3 [500] followed by 7 [600].
			foreach (int item in _content.Keys)
			{
				array.Add(new Integer(item));
				Infragistics.Documents.Reports.PDF.Atoms.Array ay = new Infragistics.Documents.Reports.PDF.Atoms.Array();
				ay.Add(new Integer(_content[item]));
				array.Add(ay);
			}

			array.Write(writer);

			writer.Write((byte)10);
			writer.Write("endobj");
			writer.Write((byte)10);
		}

		#endregion
	}
}
