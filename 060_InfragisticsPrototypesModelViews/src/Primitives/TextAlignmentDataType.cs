/*
 * Converts TextAlignment values to and from their enum names. Parsing ignores case and also
 * accepts numeric text, and writing uses Enum.GetName.
 */
using System;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
	public class TextAlignmentDataType : global::Infragistics.Models.Data.DataPrimitiveType<TextAlignment>
	{
		#region Fields

		public static readonly TextAlignmentDataType Instance = new TextAlignmentDataType();

		#endregion

		#region Methods

		private TextAlignmentDataType()
		{
		}

		protected override TextAlignment ValueFromString(string str) { return (TextAlignment)Enum.Parse(typeof(TextAlignment), str, true); }

		protected override string ValueToString(TextAlignment value) { return Enum.GetName(typeof(TextAlignment), value); }
		#endregion
	}
}
