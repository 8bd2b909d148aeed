using System;

namespace Infragistics.Documents.Reports.PDF.Atoms
{
	/// <summary>
	/// Wraps an atom and records the writer's counter before and after it is written.
	/// </summary>
	internal class Marker : IAtom
	{
		IAtom _value;
		int   _start;
		int   _end;


		/// <summary>
		///     Create the marker.
		/// </summary>
		/// <param name="value">The value.</param>
		public Marker( IAtom value )
		{
			if ( value == null ) throw new ArgumentNullException( "value" );

			_value = value;
		}


		/// <summary>
		///     Gets the start position.
		/// </summary>
		public int Start
		{
			get
			{
				return _start;
			}
		}


		/// <summary>
		///     Gets the end position.
		/// </summary>
		public int End
		{
			get
			{
				return _end;
			}
		}


		/// <summary>
		///     Write the marked atom to the stream.
		/// </summary>
		public void Write( Writer writer )
		{
			// Start and End are only valid after Write runs, and they mark the bytes the wrapped
			// atom produced.
			_start = writer.Counter;
			_value.Write( writer );
			_end = writer.Counter;
		}
	}
}
