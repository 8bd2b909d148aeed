using System;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data
{
	/// <summary>
	/// A representation of a single value defined in a <see cref="DataEnumType"/>.
	/// </summary>
	public partial class DataEnumValue
	{
		/// <summary>
		/// Assigns through the property setters, so each write notifies like any other change.
		/// </summary>
		public DataEnumValue(String name, int value)
		{
			Name = name;
			Value = value;
		}
	}
}
