using System;

namespace Infragistics.Documents.Reports.PDF.Atoms
{
	/// <summary>
	/// Writes a bool through the writer's own boolean form.
	/// </summary>
	internal class Boolean : IAtom
	{
		bool _value;


		/// <summary>
		///     Create the atom.
		/// </summary>
		/// <param name="value">The value.</param>
		public Boolean( bool value )
		{
			_value = value;
		}


		/// <summary>
		///     Write the atom to the stream.
		/// </summary>
		public void Write( Writer writer )
		{
			writer.Write( _value );
		}
	}
}
