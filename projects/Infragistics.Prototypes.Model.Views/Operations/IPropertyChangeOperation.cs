/*
 * Names an operation's target by string and the data property it changes.
 */
using Infragistics.Models.Data;
using Infragistics.Models;

namespace Infragistics.Prototypes.Model.Views.Operations
{
	public interface IPropertyChangeOperation
	{
		string Target { get; set; }
		DataProperty Property { get; set; }
	}
}
