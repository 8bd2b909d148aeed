using System;
using System.CodeDom.Compiler;

namespace Infragistics.Models.Data.Clone
{
	/// <summary>
	/// Provides bit flags that control how values are cloned.
	/// </summary>
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	[FlagsAttribute()]
	public enum CloneOption
	{
		/// <summary>
		/// Use default behavior.
		/// </summary>
		None = 0,

		/// <summary>
		/// Perform a deep copy of the object.  DataObjects and Collections are cloned as well.
		/// </summary>
		Deep = 1,

		/// <summary>
		/// Perform a shallow copy of the object.  Collections are cloned but their items are
		/// simply copied to the new collection.
		/// </summary>
		Shallow = 2,

		/// <summary>
		/// Do not attempt to clone the object, and use null for any target property.
		/// </summary>
		Ignore = 4,
	}
}
