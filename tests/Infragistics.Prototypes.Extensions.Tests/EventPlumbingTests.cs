/*
 * Tests the event aggregator. Each GetEvent call for the same type must reach the same
 * subscribers, since subscribing and publishing go through separate calls. A payloadless event
 * delivers EventArgs.Empty, and unsubscribing one handler stops only that handler.
 */
using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Extensions.Events;
using Xunit;

namespace Infragistics.Prototypes.Extensions.Tests
{
    public class EventPlumbingTests
    {
        public class NameChangedEvent : CompositePresentationEvent<string>
        {
        }

        public class RefreshEndedEvent : CompositePresentationEvent
        {
        }

        [Fact]
        public void PayloadlessEventReachesItsSubscribers()
        {
            var aggregator = new EventAggregator();
            var received = new List<EventArgs>();
            // The handler is held in a local so that the same delegate instance is subscribed and
            // later kept alive.
            Action<EventArgs> onEnded = received.Add;

            aggregator.GetEvent<RefreshEndedEvent>().Subscribe(onEnded);
            aggregator.GetEvent<RefreshEndedEvent>().Publish();

            Assert.Equal(new[] { EventArgs.Empty }, received);
            // GC.KeepAlive keeps the delegate reachable until after the assertions, so the result
            // does not depend on how long the aggregator keeps it alive.
            GC.KeepAlive(onEnded);
        }

        [Fact]
        public void PublishedPayloadReachesSubscribersUntilTheyUnsubscribe()
        {
            var aggregator = new EventAggregator();
            var first = new List<string>();
            var second = new List<string>();
            Action<string> onFirst = first.Add;
            Action<string> onSecond = second.Add;

            aggregator.GetEvent<NameChangedEvent>().Subscribe(onFirst);
            aggregator.GetEvent<NameChangedEvent>().Subscribe(onSecond);
            aggregator.GetEvent<NameChangedEvent>().Publish("a");

            // After this call, "b" must reach only the second handler, and Contains must no longer
            // find the first.
            aggregator.GetEvent<NameChangedEvent>().Unsubscribe(onFirst);
            aggregator.GetEvent<NameChangedEvent>().Publish("b");

            Assert.Equal(new[] { "a" }, first);
            Assert.Equal(new[] { "a", "b" }, second);
            Assert.False(aggregator.GetEvent<NameChangedEvent>().Contains(onFirst));
            // onFirst stays reachable through the Contains call above. Only onSecond needs
            // KeepAlive here.
            GC.KeepAlive(onSecond);
        }
    }
}
