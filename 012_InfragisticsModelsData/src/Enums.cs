using System;
using System.CodeDom.Compiler;

namespace Infragistics.Models.Data
{
	/// <summary>
	/// Provides the list of possible values for the DataMemberType.
	/// </summary>
	public enum DataMemberType
	{
		/// <summary>
		/// The data member is a data property.
		/// </summary>
		Property,

		/// <summary>
		/// The data member is a data event.
		/// </summary>
		Event,

		/// <summary>
		/// The data member is a data action.
		/// </summary>
		Action,

		/// <summary>
		/// The data member represents a collection of data bindings.
		/// </summary>
		Bindings,
	}

	/// <summary>
	/// A set of flags that are used to customize the behavior of data properties.
	/// </summary>
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	[FlagsAttribute()]
	public enum DataPropertyFlags
	{
		/// <summary>
		/// Use default behavior.
		/// </summary>
		None = 0,

		/// <summary>
		/// The property is defined as an extension property.  Used by properties marked as Calculated.
		/// </summary>
		Extension = 1,

		/// <summary>
		/// This property is read-only.  An exception will be thrown if SetValue attempts to set a new value.
		/// </summary>
		ReadOnly = 2,

		/// <summary>
		/// The value of the property will not be copied when a clone operation is performed.
		/// </summary>
		NotCloneable = 4,

		/// <summary>
		/// The value of the property will not be saved.  Note that calculated properties can also
		/// save their values by setting this flag and calling SetPropertyValue.
		/// </summary>
		NotPersistent = 8,

		/// <summary>
		/// The property value is automatically calculated based on a bindings specification.
		/// </summary>
		Calculated = 16,

		/// <summary>
		/// The property value is automatically calculated but may be overridden.
		/// </summary>
		ReadWriteCalculated = 32,

		/// <summary>
		/// The property is defined as a parent reference.
		/// </summary>
		Parent = 64,

		/// <summary>
		/// The parent property on the parent object property where this object is.
		/// </summary>
		ParentProperty = 128,

		/// <summary>
		/// The property value will not be automatically set as a parent.  It will be set the
		/// logic associated with parent property.
		/// </summary>
		NotSetParent = 256,

		/// <summary>
		/// The property value should be ignored by the undo system; undo commands should not be created.
		/// If IgnoreNonPersistentChanges is set, then those changes will still count towards the change count.
		/// </summary>
		NotUndoable = 512,

		/// <summary>
		/// The property is intended to hold event commands.
		/// </summary>
		EventCommand = 1024,

		/// <summary>
		/// Used by enum data properties to indicate that the property is not to be exposed for data binding purposes.
		/// This does not apply to Enum members of collection properties; please set DataTypeSpecificFlags.NotSupported
		/// when populating a collection of data enum properties.
		/// </summary>
		Hidden = 2048,

		/// <summary>
		/// Used with properties of type DataObject to indicate that the property is a weak reference and therefore is NotPersistent.  
		/// </summary>
		Weak = 4096,
	}

	public enum DataCollectionChangedAction
	{
		Add,
		Remove,
		Clear,
		Replace,
		ReplaceAll,
	}

	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public enum DataTypeKind
	{
		PrimitiveType,
		CompositeType,
		Enum,
		Bindings,
		ViewModel,
	}

}
