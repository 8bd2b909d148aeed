/*
 * Converts Orientation values to and from their enum names. Parsing ignores case, and writing uses
 * Enum.GetName, which returns null for an undefined value.
 */
using System;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
	public class OrientationDataType : global::Infragistics.Models.Data.DataPrimitiveType<Orientation>
	{
		#region Fields

		public static readonly OrientationDataType Instance = new OrientationDataType();

		#endregion

		#region Methods

		private OrientationDataType()
		{
		}

		protected override Orientation ValueFromString(string str) { return (Orientation)Enum.Parse(typeof(Orientation), str, true); }

		protected override string ValueToString(Orientation value) { return Enum.GetName(typeof(Orientation), value); }
		#endregion
	}
}
