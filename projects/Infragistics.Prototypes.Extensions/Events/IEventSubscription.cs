/*
 * Pairs a settable subscription token with an execution strategy taking an object array.
 */
using System;

namespace Infragistics.Prototypes.Extensions.Events
{
	public interface IEventSubscription
	{
		SubscriptionToken SubscriptionToken { get; set; }
		Action<object[]> GetExecutionStrategy();
	}
}
