using System;

namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// Base for objects that an annotation can reference through its "A" entry.
	/// </summary>
	internal abstract class Action : Object
	{
		/// <summary>
		///     Create the action.
		/// </summary>
		protected Action()
		{
		}
	}
}
