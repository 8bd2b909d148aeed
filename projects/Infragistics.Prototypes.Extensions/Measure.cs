using System.Diagnostics;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// One timed run of a profiling counter. Disposing it hands the elapsed ticks to its session;
    /// the default value (no session) does nothing.
    /// </summary>
    public struct Measure : System.IDisposable
    {
        private readonly ProfilingSession _session;
        private readonly string _id;
        private long _startTicks;
        private long _elapsed;

        internal Measure(ProfilingSession session, string id)
        {
            _session = session;
            _id = id;
            _startTicks = 0;
            _elapsed = 0;
        }

        public string Id
        {
            get { return _id; }
        }

        /// <summary>Elapsed time in TimeSpan ticks.</summary>
        public long Elapsed
        {
            get { return _elapsed; }
        }

        internal void Start()
        {
            _startTicks = Stopwatch.GetTimestamp();
        }

        public void Dispose()
        {
            if (_session == null)
                return;
            _elapsed = (long)((Stopwatch.GetTimestamp() - _startTicks) * (10000000.0 / Stopwatch.Frequency));
            _session.Aggregate(this);
        }
    }
}
