namespace Infragistics.Documents.Reports.PDF.Atoms
{
	/// <summary>
	/// Writes one character repeated a number of times. A count of zero or less writes nothing.
	/// </summary>
	internal class Padding : IAtom
	{
		char _ch;
		int  _count;


		/// <summary>
		///     Create the padding.
		/// </summary>
		/// <param name="ch">The padding char.</param>
		/// <param name="count">The padding count.</param>
		public Padding( char ch, int count )
		{
			_ch    = ch;
			_count = count;
		}


		/// <summary>
		///     Write the atom to the stream.
		/// </summary>
		public void Write( Writer writer )
		{
			for ( int i = 0; i < _count; i++ )
			{
				// The cast keeps only the low byte, so characters above 255 lose their high bits.
				writer.Write( (byte)_ch );
			}
		}
	}
}
