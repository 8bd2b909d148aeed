/*
 * Converts Dock values to and from their enum names. Parsing ignores case, and writing uses
 * Enum.GetName, which returns null for a value with no defined name.
 */
using System;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
	public class DockDataType : global::Infragistics.Models.Data.DataPrimitiveType<Dock>
	{
		#region Fields

		public static readonly DockDataType Instance = new DockDataType();

		#endregion

		#region Methods

		private DockDataType()
		{
		}

		protected override Dock ValueFromString(string str) { return (Dock)Enum.Parse(typeof(Dock), str, true); }

		protected override string ValueToString(Dock value) { return Enum.GetName(typeof(Dock), value); }
		#endregion
	}
}
