using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Primitives
{
	/// <summary>
	/// Converter for <see cref="OptionalDimensions"/> values.
	/// </summary>
	public class OptionalDimensionsDataType : DataPrimitiveType<OptionalDimensions>
	{
		#region Fields

		/// <summary>
		/// Singleton instance.
		/// </summary>
		public static readonly OptionalDimensionsDataType Instance = new OptionalDimensionsDataType();
		#endregion

		#region Methods

		#region ValueFromString

		/// <summary>
		/// Converts a string value to <see cref="OptionalDimensions"/> value.
		/// </summary>
		/// <param name="str">String to convert.</param>
		/// <returns>
		/// Value produced by converting the <paramref name="str"/> string.
		/// </returns>
		protected override OptionalDimensions ValueFromString(string str)
		{
			// Null and empty text both mean no value. This matches the empty string written for an
			// empty instance, so empty values round-trip.
			if (string.IsNullOrEmpty(str))
				return new OptionalDimensions { HasValue = false };

			// Non-empty text goes through the Dimensions converter's serializer, so it has to be
			// in the "width,height" form.
			var position = (Dimensions)DimensionsDataType.Instance.Serializer.ObjectFromString(
				DimensionsDataType.Instance, str);
			return new OptionalDimensions { Value = position, HasValue = true };
		}
		#endregion

		#region ValueToString

		/// <summary>
		/// Converts a <see cref="OptionalDimensions"/> value to a string.
		/// </summary>
		/// <param name="value"><see cref="OptionalDimensions"/> value to convert.</param>
		/// <returns>
		/// A string value produced by converting the <paramref name="value"/> argument.
		/// </returns>
		protected override string ValueToString(OptionalDimensions value)
		{
			if (value.HasValue)
			{
				// A filled instance is written in the Dimensions text form, for example "100,40".
				return DimensionsDataType.Instance.Serializer.ObjectToString(
					DimensionsDataType.Instance, value.Value);
			}
			return string.Empty;
		}
		#endregion
		#endregion
	}
}
