/*
 * Contract for objects that expose their binding elements as an array.
 */
using Infragistics.Models.Data.Bindings.Evaluation;


namespace Infragistics.Models.Data.Bindings
{
	public interface IDataBindable
	{
		DataBindingElement[] Bindings { get; }
	}
}
