/*
 * Wraps one process-wide ProfilingSession behind static calls. StartSession creates the session
 * once. Until then, Start, Increase, GetCounters and Clear do nothing or return an empty result,
 * so profiling calls can stay in code while no session runs.
 */
namespace Infragistics.Prototypes.Extensions
{
    public static class Profiling
    {
        static readonly object _Mutex = new object();
        private static ProfilingSession _Session;
        static Measure _DummyCounter = default(Measure);

        public static void StartSession()
        {
            // The lock keeps two threads from both creating a session, and a second call keeps the
            // existing session.
            lock (_Mutex)
            {
                if (_Session != null)
                    return;
                _Session = new ProfilingSession();
            }
        }

        public static Counter[] GetCounters()
        {
            if (_Session == null)
                return new Counter[0];
            return _Session.GetCounters();
        }

        public static Measure Start(string counterId)
        {
            if (_Session == null)
                return _DummyCounter;
            var newMeasure = _Session.NewMeasure(counterId);
            newMeasure.Start();
            return newMeasure;
        }

        public static void Increase(string counterId)
        {
            if (_Session == null)
                return;
            _Session.Aggregate(new Measure(_Session, counterId));
        }


        public static void Clear()
        {
            if (_Session == null)
                return;
            _Session.Clear();
        }
    }
}
