using System.CodeDom.Compiler;

namespace Infragistics.Models.Data
{
	/// <summary>
	/// Bitstruct values indicating characteristics of <see cref="DataProperty"/> instances.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class DataPropertyFlagsDataType
	{
		public static readonly DataEnumType Instance = new DataEnumType("Infragistics.Models.Data", "DataPropertyFlags", typeof(DataPropertyFlags), t => DataPropertyFlags.None, true)
		{
			Values =
			{
				new DataEnumValue("Extension", 0x0001),
				new DataEnumValue("ReadOnly", 0x0002),
				new DataEnumValue("NotCloneable", 0x0004),
				new DataEnumValue("NotPersistent", 0x0008),
				new DataEnumValue("Calculated", 0x0010),
				new DataEnumValue("ReadWriteCalculated", 0x0020),
				new DataEnumValue("Parent", 0x0040),
				new DataEnumValue("ParentProperty", 0x0080),
				new DataEnumValue("NotSetParent", 0x0100),
				new DataEnumValue("NotUndoable", 0x0200),
				new DataEnumValue("EventCommand", 0x0400),
				new DataEnumValue("Hidden", 0x0800),
				new DataEnumValue("Weak", 0x1000),
			}
		};
	}
}
