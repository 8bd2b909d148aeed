/*
 * Static front end for profiling. StartSession creates a single shared ProfilingSession under
 * _Mutex, and a second call keeps the first session. Until a session exists, Start, Increase and
 * Clear do nothing and GetCounters returns an empty array. Increase queues a measure without
 * starting it.
 */
namespace Infragistics.Prototypes.Extensions
{
    public static class Profiling
    {
        private static readonly object _Mutex = new object();

        private static ProfilingSession _Session;


        public static void StartSession()
        {
            lock (_Mutex)
            {
                if (_Session != null) return;
                _Session = new ProfilingSession();
            }
        }

        public static Counter[] GetCounters()
        {
            return _Session == null ? new Counter[0] : _Session.GetCounters();
        }

        private static Measure _DummyCounter;
        public static Measure Start(string counterId)
        {
            // Without a session, hands back _DummyCounter's default value, never started.
            if (_Session == null) return _DummyCounter;

            var ret = _Session.NewMeasure(counterId);
            ret.Start();

            return ret;
        }

        public static void Increase(string counterId)
        {
            if (_Session == null) return;

            _Session.Aggregate(new Measure(_Session, counterId));
        }

        public static void Clear()
        {
            if (_Session == null) return;
            _Session.Clear();
        }
    }
}
