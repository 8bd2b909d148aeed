/*
 * Generic handler contract that subscribes to and unsubscribes from a typed binding target.
 */
namespace Infragistics.Models.Data.Bindings
{
	public interface ICustomBindingHandler<TTarget>
	{
		void Subscribe(TTarget target);
		void Unsubscribe(TTarget target);
	}
}
