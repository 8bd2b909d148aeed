/*
 * Converts VerticalAlignment values to and from their enum names. Parsing ignores case and also
 * accepts numeric text, and writing uses Enum.GetName, which returns null for an undefined value.
 */
using System;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
	public class VerticalAlignmentDataType : global::Infragistics.Models.Data.DataPrimitiveType<VerticalAlignment>
	{
		#region Fields

		public static readonly VerticalAlignmentDataType Instance = new VerticalAlignmentDataType();

		#endregion

		#region Methods

		private VerticalAlignmentDataType()
		{
		}

		protected override VerticalAlignment ValueFromString(string str) { return (VerticalAlignment)Enum.Parse(typeof(VerticalAlignment), str, true); }

		protected override string ValueToString(VerticalAlignment value) { return Enum.GetName(typeof(VerticalAlignment), value); }
		#endregion
	}
}
