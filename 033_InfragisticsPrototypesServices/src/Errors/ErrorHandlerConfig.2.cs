/*
 * Maps enum error values, keyed by enum type and value, to configured ErrorData, with a default
 * for values never configured. Set stores or replaces an entry; Get reads it back and throws
 * through the dictionary indexer if it was never set. Merge combines the configured or default
 * data with caller-supplied data.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Services.Errors
{
	/// <summary>
	/// A configuration object for an error type that allows to override behavior for a particular enum error value.
	/// </summary>
	public class ErrorHandlerConfig
	{
		/// <summary>
		/// Dictionary key pairing an enum type with a boxed value; two keys match only when the
		/// types are identical and the values are equal by Equals.
		/// </summary>
		private struct EnumEntry
		{
			private readonly Type _type;
			private readonly Enum _value;

			public EnumEntry( Type type, Enum value )
			{
				_type = type;
				_value = value;
			}

			#region Equality Operators

			public static bool operator ==( EnumEntry entry1, EnumEntry entry2 )
			{
				return entry1._type == entry2._type && Equals( entry1._value, entry2._value );
			}

			public static bool operator !=( EnumEntry entry1, EnumEntry entry2 )
			{
				return !( entry1 == entry2 );
			}

			public override bool Equals( object obj )
			{
				return ( obj is EnumEntry && (EnumEntry)obj == this );
			}

			public override int GetHashCode()
			{
				// ORing the two hashes keeps equal entries on equal hashes, which is what the
				// dictionary needs.
				return _type.GetHashCode() | _value.GetHashCode();
			}

			#endregion
		}

		private readonly ErrorData _defaultErrorData;
		private readonly IDictionary<EnumEntry, ErrorData> _config = new Dictionary<EnumEntry, ErrorData>();

		public ErrorHandlerConfig( ErrorData defaultErrorData )
		{
			_defaultErrorData = defaultErrorData;
		}

		public ErrorData Get<TError>( TError errorCode )
			where TError : struct
		{
			return _config[new EnumEntry( typeof( TError ), errorCode as Enum )];
		}

		public void Set<TError>( TError errorCode, ErrorData errorData )
			where TError : struct
		{
			_config[new EnumEntry( typeof( TError ), errorCode as Enum )] = errorData;
		}

		public ErrorData Merge( Type errorType, Enum errorCode, ErrorData customData )
		{
			DataContract.NotNull( errorType, "errorType" );
			DataContract.Requires( errorType.IsEnum, "errorType.IsEnum" );

			var entry = new EnumEntry( errorType, errorCode );
			ErrorData errorData;
			// With no configured entry, a fresh ErrorData built from the type and code is first
			// merged with the custom data, and that result is then merged into the default.
			return _config.TryGetValue( entry, out errorData )
				? errorData.Merge( customData )
				: _defaultErrorData.Merge(
					new ErrorData( errorType, errorCode ).Merge( customData ) );
		}

		public ErrorData Merge<TError>( TError errorCode, ErrorData customData )
			where TError : struct
		{
			// The struct constraint alone admits non-enum types, so the enum check happens here at
			// run time, before the code is boxed as Enum.
			DataContract.Requires( typeof( TError ).IsEnum, "typeof(TError).IsEnum" );

			return Merge( typeof( TError ), errorCode as Enum, customData );
		}
	}
}
