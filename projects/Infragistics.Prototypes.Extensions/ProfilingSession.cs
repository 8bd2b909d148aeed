using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Gathers measures from any thread and folds them into per-id counters on a thread-pool
    /// worker, so callers never wait on the counter lock.
    /// </summary>
    public class ProfilingSession
    {
        private readonly Dictionary<string, Counter> _counters;
        private readonly Queue<Measure> _pendingMeasures;

        internal ProfilingSession()
		{
			_counters = new Dictionary<string, Counter>();
			_pendingMeasures = new Queue<Measure>(100);
		}

		internal Measure NewMeasure(string counterId)
		{
            return new Measure(this, counterId);
        }

        internal void Aggregate(Measure measure)
        {
            bool emptyQueue;
            lock (_pendingMeasures)
            {
                emptyQueue = _pendingMeasures.Count == 0;
                _pendingMeasures.Enqueue(measure);
            }
            // Only the caller that finds the queue empty schedules a flush, so at most one flush
            // is pending for each run of measures.
            if (emptyQueue)
            {
                // Avoid unbound queue growth by managing a single threadpool thread...
                ThreadPool.QueueUserWorkItem(s => FlushMeasures());
            }
        }

        /// <summary>
        /// Returns clones, so the caller gets a snapshot that later aggregation does not change.
        /// </summary>
        internal Counter[] GetCounters()
        {
            lock (_counters)
            {
                return _counters.Values.Select(c => c.Clone()).ToArray();
            }
        }

        internal void Clear()
        {
            lock (_counters)
            {
                _counters.Clear();
            }
        }

        /// <summary>
        /// Although it seems FlushMeasures can be reduced to:
        /// <code>
        /// while(_pendingMeasures.Count &gt; 0)
        ///     DoAggregate(_pendingMeasures.Dequeue());
        /// </code>
        /// And DoAggregate will still use lock on _counters, in practice I am having to lock the queue as well to prevent dedlocks.
        /// </summary>
        private void FlushMeasures()
        {
            int count;
            Measure state;
            // Keeps dequeuing while the count seen before the dequeue was above one, and stops
            // after taking the last item. An item added after that finds the queue empty and
            // schedules a new flush.
            do
            {
                lock (_pendingMeasures)
                {
                    count = _pendingMeasures.Count;
                    if (count > 0)
                        state = _pendingMeasures.Dequeue();
                    else
                        state = default(Measure);
                }

                // Skips the placeholder taken when the queue was empty.
                if (state.Id != null)
                    DoAggregate(state);
            }
            while (count > 1);
        }

        private void DoAggregate(Measure state)
		{
            var measure = state;
            Counter counter;
            lock (_counters)
            {
                if (!_counters.TryGetValue(measure.Id, out counter))
                {
                    counter = new Counter(measure.Id);
                    _counters.Add(measure.Id, counter);
                }
                // I will not use milliseconds in the counter, but this is only capable of displaying that
                counter.Add((long)System.TimeSpan.FromTicks(measure.Elapsed).TotalMilliseconds);
            }

        }
    }
}
