using System;
using System.CodeDom.Compiler;


namespace Infragistics.Models.Data
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	[Flags]
	public enum DataPropertyFlags
	{
		None = 0x00000000,
		Extension = 0x00000001,
		ReadOnly = 0x00000002,
		NotCloneable = 0x00000004,
		NotPersistent = 0x00000008,  
		Calculated = 0x00000010,
		ReadWriteCalculated = 0x00000020,
		Parent = 0x00000040,
		ParentProperty = 0x00000080,
		NotSetParent = 0x00000100,
		NotUndoable = 0x00000200,
		EventCommand = 0x00000400,
		Hidden = 0x00000800,
		Weak = 0x00001000,
		// Names that the generated model code gives some of the flags above.
		Default = None,
		ReadWrite = None,
		Serializable = None,
		IsExtension = Extension,
		ExtensionProperty = Extension,
		Transient = NotPersistent,
		Readable = None,
		Basic = None,
		TwoWayBinding = None,
		DefaultFlags = None,
		Cached = None
	}
}
