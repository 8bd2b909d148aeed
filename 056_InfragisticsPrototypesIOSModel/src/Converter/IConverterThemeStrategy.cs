using Infragistics.Models.Data;
using System;

namespace Infragistics.Prototypes.IOS.Model.Converter
{
    /// <summary>
	/// An interface corresponding to a serialization/deserialization strategy for handling themed values.
	/// </summary>
	public interface IConverterThemeStrategy
	{
		/// <summary>
		/// Returns a value signaling if the object has a theme applied.
		/// </summary>
		bool HasThemeApplied(DataObject obj);

		/// <summary>
		/// Returns a value signaling if the property is a themed property.
		/// </summary>
		bool IsThemedProperty(DataType obj, DataProperty property);
	}
}
