/*
 * Contravariant handler contract whose only member unsubscribes from a target of type T.
 */
namespace Infragistics.Models.Data.Bindings
{
	public interface ICustomEventHandler<in T>
	{
		void Unsubscribe(T target);
	}
}
