/*
 * Converts HorizontalAlignment values to and from their enum names. Parsing ignores case, and
 * writing uses Enum.GetName.
 */
using System;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
	public class HorizontalAlignmentDataType : global::Infragistics.Models.Data.DataPrimitiveType<HorizontalAlignment>
	{
		#region Fields

		public static readonly HorizontalAlignmentDataType Instance = new HorizontalAlignmentDataType();

		#endregion

		#region Methods

		private HorizontalAlignmentDataType()
		{
		}

		/// <summary>
		/// Enum.Parse also accepts numeric text such as "1", and throws ArgumentException for an
		/// unknown name.
		/// </summary>
		protected override HorizontalAlignment ValueFromString(string str) { return (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), str, true); }

		protected override string ValueToString(HorizontalAlignment value) { return Enum.GetName(typeof(HorizontalAlignment), value); }

		#endregion
	}
}
