using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Contains information/services about the ListDirection data type.
	/// </summary>
	public static class ListDirectionDataType
	{
		#region Members

		/// <summary>
		/// Gets the data type.
		/// </summary>
		public static readonly DataEnumType Instance =
			new DataEnumType(
				"Infragistics.Prototypes.Model.Views.Controls",
				"ListDirection",
				typeof(ListDirection),
				t => ListDirection.Vertical,
				false);

		#endregion  //Members

		#region Constructor

		/// <summary>
		/// Enumeration values registered for serialization by name; the declared default factory
		/// returns Vertical.
		/// </summary>
		static ListDirectionDataType()
		{
			// enumeration values
			Instance.Values.Capacity = 2;
			Instance.Values.Add(new DataEnumValue("Vertical", (int)ListDirection.Vertical));
			Instance.Values.Add(new DataEnumValue("Horizontal", (int)ListDirection.Horizontal));
		}

		#endregion  //Constructor
	}
}
