using Infragistics.Models.Data;
using System;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Services.Errors
{
	/// <summary>
	/// The configuration of the <see cref="IErrorHandlerServices"/>.
	/// </summary>
	public class ErrorHandlerConfig
	{
		/// <summary>
		/// Dictionary key pairing an enum type with one of its values. The type is compared by
		/// reference, so equal numeric codes from two different enum types stay separate entries.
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
			public static bool operator ==(EnumEntry entry1, EnumEntry entry2)
			{
				return ReferenceEquals(entry1._type, entry2._type) && object.Equals(entry1._value, entry2._value);
			}
			public static bool operator !=(EnumEntry entry1, EnumEntry entry2)
			{
				return !(entry1 == entry2);
			}
			public override bool Equals(object obj)
			{
				return obj is EnumEntry && (EnumEntry)obj == this;
			}
			public override int GetHashCode()
			{
				// Equal entries share the same type and an equal value, so they always get equal
				// hashes, as Dictionary requires.
				return _type.GetHashCode() | _value.GetHashCode();
			}
		}

		private readonly ErrorData _defaultErrorData;
		private readonly IDictionary<EnumEntry, ErrorData> _config = new Dictionary<EnumEntry, ErrorData>();

		/// <summary>
		/// Initializes a new instance of the <see cref="ErrorHandlerConfig"/> class.
		/// </summary>
		public ErrorHandlerConfig( ErrorData defaultErrorData )
		{
			_defaultErrorData = defaultErrorData;
		}
		/// <summary>
		/// Gets error data for the specified error code.
		/// </summary>
		/// <typeparam name="TError">
		/// Type of the error code.
		/// </typeparam>
		/// <param name="errorCode">
		/// Error code for which to retrieve the associated error data.
		/// </param>
		public ErrorData Get<TError>(TError errorCode)
			where TError : struct
		{
			// Throws KeyNotFoundException when nothing was Set for this code. Use Merge when the
			// default data should apply instead.
			return _config[new EnumEntry(typeof(TError), errorCode as Enum)];
		}
		/// <summary>
		/// Sets error data for the specified error code.
		/// </summary>
		/// <typeparam name="TError">
		/// Type of the error code.
		/// </typeparam>
		/// <param name="errorCode">
		/// Error code for which to set the associated error data.
		/// </param>
		/// <param name="errorData">
		/// Error data for the specified error code.
		/// </param>
		public void Set<TError>(TError errorCode, ErrorData errorData)
			where TError : struct
		{
			_config[new EnumEntry(typeof(TError), errorCode as Enum)] = errorData;
		}

		/// <summary>
		/// A configured entry is merged with customData. Otherwise a fresh ErrorData carrying only
		/// the type and code is merged with customData, and that result is merged into the default
		/// data.
		/// </summary>
		public ErrorData Merge( Type errorType, Enum errorCode, ErrorData customData )
		{
			DataContract.NotNull(errorType, "errorType");
			// Non-enum types are rejected before the key is built, because the key stores the code
			// as an Enum.
			DataContract.Requires(errorType.IsEnum, "errorType.IsEnum");
			var entry = new EnumEntry(errorType, errorCode);
			ErrorData result;
			if (_config.TryGetValue(entry, out result))
				return result.Merge(customData);
			else
				return _defaultErrorData.Merge(new ErrorData(errorType, errorCode).Merge(customData));
		}
		public ErrorData Merge<TError>( TError errorCode, ErrorData customData )
			where TError : struct
		{
			DataContract.Requires(typeof(TError).IsEnum, "typeof(TError).IsEnum");

			return Merge(typeof(TError), errorCode as Enum, customData);
		}
	}
}
