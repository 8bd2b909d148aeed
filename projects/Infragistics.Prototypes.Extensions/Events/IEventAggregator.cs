/*
 * Hands out events by type; each type must derive from EventBase and have a parameterless
 * constructor.
 */
namespace Infragistics.Prototypes.Extensions.Events
{
	public interface IEventAggregator
	{
		TEventType GetEvent<TEventType>()
			where TEventType : EventBase, new();
	}
}
