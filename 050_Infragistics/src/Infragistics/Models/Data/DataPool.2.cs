using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace Infragistics.Models.Data {
    /// <summary>
    /// Provides utilities for pooling objects.
    /// </summary>
    public static class DataPool {
        /// <summary>
        /// Gets an empty array of type <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The type of the empty array.</typeparam>
        /// <returns>An array of type <typeparamref name="T"/> which is empty.</returns>
        /// <devdoc>
        /// The implementation caches an empty array.
        /// </devdoc>
        [SuppressMessage("ReSharper", "MemberHidesStaticFromOuterClass")]
        public static T[] Empty<T>() {
            // One shared instance per element type; being zero-length, it cannot be changed
            // through.
            return EmptyArray<T>._Empty;
        }

        /// <summary>
        /// Gets an available instance of <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">a pooled type</typeparam>
        public static T Get<T>() where T : class, new() {
            return DataPoolStore<T>.Get();
        }

        /// <summary>
        /// Releases the specified instance.
        /// </summary>
        /// <typeparam name="T">a pooled type</typeparam>
        /// <param name="instance">The instance to relinquish.</param>
        public static void Release<T>(T instance) where T : class, new() {
            DataPoolStore<T>.Release(instance);
        }

        /// <summary>
        /// Holds at most two idle instances per type; Get never blocks and allocates when both
        /// slots are empty.
        /// </summary>
        private static class DataPoolStore<T> where T : class, new() {
            private static T _Value1;
            private static T _Value2;

            public static T Get() {
                // Exchange hands out each pooled instance to one caller only, even under
                // concurrency.
                var result = Interlocked.Exchange(ref _Value1, null);
                if (result != null) return result;
                result = Interlocked.Exchange(ref _Value2, null);
                if (result != null) return result;
                return new T();
            }

            /// <summary>
            /// Released instances are not reset, so callers must clear state before releasing; when
            /// both slots are full the instance is dropped.
            /// </summary>
            public static void Release(T instance) {
                if (_Value1 == null) {
                    _Value1 = instance;
                    return;
                }
                if (_Value2 == null) {
                    _Value2 = instance;
                }
            }
        }

        private static class EmptyArray<T> {
            public static readonly T[] _Empty = new T[0];
        }
    }
}
