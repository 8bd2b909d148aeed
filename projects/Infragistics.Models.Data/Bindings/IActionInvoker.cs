/*
 * Contract that invokes an action with any arguments, or raises it with sender and args.
 */
namespace Infragistics.Models.Data.Bindings
{
	public interface IActionInvoker
	{
		void Invoke(params object[] args);
		void Raise(object sender, object args);
	}
}
