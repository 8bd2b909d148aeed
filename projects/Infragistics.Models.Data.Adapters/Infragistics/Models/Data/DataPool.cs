/*
 * Provides a shared empty array per element type and a tiny per-type pool of up to two reusable
 * instances. Get takes a pooled instance with an atomic exchange and falls back to new T().
 * Release puts the instance into the first free slot, or discards it when both slots are full.
 */
using System.Threading;

namespace Infragistics.Models.Data
{
    public static class DataPool
    {
        public static T[] Empty<T>()
        {
            return EmptyArray<T>._Empty;
        }

        public static T Get<T>() where T : class, new()
        {
            return DataPoolStore<T>.Get();
        }

        /// <summary>
        /// Instances are stored as they are, and Get returns them without resetting any state.
        /// </summary>
        public static void Release<T>(T instance) where T : class, new()
        { 
            DataPoolStore<T>.Release(instance);
        }

        private static class DataPoolStore<T> where T: class, new()
        {
            private static T _Value1;
            private static T _Value2;

            public static T Get()
            {
                // Exchange reads and clears the slot in one step, so two concurrent Get calls
                // never take the same slot's value.
                var value = Interlocked.Exchange(ref _Value1, null);

                if (value != null)
                    return value;

                value = Interlocked.Exchange(ref _Value2, null);

                if (value != null)
                    return value;

                return new T();
            }

            public static void Release(T instance)
            {
                if (_Value1 == null)
                {
                    _Value1 = instance;
                }
                else if (_Value2 == null)
                {
                    _Value2 = instance;
                }
            }
        }

        private static class EmptyArray<T>
        {
            public static readonly T[] _Empty = new T[0];
        }
    }
}
