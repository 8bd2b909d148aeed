using System;

namespace Infragistics.Documents.Reports.PDF.Atoms
{
	/// <summary>
	///     Represents a number object.
	/// </summary>
	internal abstract class Number : IAtom
	{
		/// <summary>
		///     Write the atom to the stream.
		/// </summary>
		public abstract void Write( Writer writer );
	}

	/// <summary>
	/// An unsigned 64-bit number, so every bit of a flag word can be set.
	/// </summary>
	internal class Flags : Number
	{
		ulong _value;


		/// <summary>
		///     Create the flags atom.
		/// </summary>
		/// <param name="value">The value.</param>
		public Flags( ulong value )
		{
			_value = value;
		}


		/// <summary>
		///     Write the atom to the stream.
		/// </summary>
		public override void Write( Writer writer )
		{
			writer.Write( _value );
		}
	}

	/// <summary>
	/// A 32-bit signed number atom.
	/// </summary>
	internal class Integer : Number
	{
		int _value;


		/// <summary>
		///     Create the integer atom.
		/// </summary>
		/// <param name="value">The value.</param>
		public Integer( int value )
		{
			_value = value;
		}


		/// <summary>
		///     Write the atom to the stream.
		/// </summary>
		public override void Write( Writer writer )
		{
			writer.Write( _value );
		}
	}

	/// <summary>
	/// A 64-bit signed number atom.
	/// </summary>
	internal class Long : Number
	{
		long _value;


		/// <summary>
		///     Create the big number atom.
		/// </summary>
		/// <param name="value">The vlaue.</param>
		public Long( long value )
		{
			_value = value;
		}


		/// <summary>
		///     Write the atom to the stream.
		/// </summary>
		public override void Write( Writer writer )
		{
			writer.Write( _value );
		}
	}

	/// <summary>
	/// A single-precision number whose text form is left to the writer.
	/// </summary>
	internal class Real : Number
	{
		float _value;


		/// <summary>
		///     Create the real atom.
		/// </summary>
		/// <param name="value">The value.</param>
		public Real( float value )
		{
			_value = value;
		}


		/// <summary>
		///     Write the atom to the stream.
		/// </summary>
		public override void Write( Writer writer )
		{
			writer.Write( _value );
		}
	}
}
