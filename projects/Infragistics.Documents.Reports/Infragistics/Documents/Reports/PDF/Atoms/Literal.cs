using System;

namespace Infragistics.Documents.Reports.PDF.Atoms
{
	/// <summary>
	/// Raw bytes written as a hex string between angle brackets. The format is reset afterwards so
	/// later output is not hex.
	/// </summary>
	internal class Literal : IAtom
	{
		byte[] _value;


		/// <summary>
		///     Create the literal atom.
		/// </summary>
		/// <param name="value">The bytes.</param>
		public Literal( byte[] value )
		{
			if ( value == null ) throw new ArgumentNullException( "value" );

			_value = value;
		}


		/// <summary>
		///     Write the atom to the stream as hex.
		/// </summary>
		public void Write( Writer writer )
		{
			writer.Write( "<" );
			writer.Format = StreamFormat.Hex;

			writer.Write( _value );

			writer.Format = StreamFormat.Default;
			writer.Write( ">" );
		}
	}
}
