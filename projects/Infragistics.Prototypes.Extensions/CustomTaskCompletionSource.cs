/*
 * Wraps a TaskCompletionSource<T> behind the generic and non-generic ITaskCompletionSource
 * interfaces, exposing one task either typed or untyped.
 */
using System;
using System.Threading.Tasks;

namespace Infragistics.Prototypes
{
    public class CustomTaskCompletionSource<T> : ITaskCompletionSource<T>, ITaskCompletionSource
    {
        private readonly TaskCompletionSource<T> _taskCompletionSource;

        public CustomTaskCompletionSource()
        {
            _taskCompletionSource = new TaskCompletionSource<T>();
        }

        #region Implementation of ITaskCompletionSource

        Task ITaskCompletionSource.Task
        {
            get
            {
                return _taskCompletionSource.Task;
            }
        }

        public Task<T> Task
        {
            get
            {
                return _taskCompletionSource.Task;
            }
        }

        /// <summary>
        /// As with the wrapped source, completing a second time throws.
        /// </summary>
        public void SetException(Exception exception)
        {
            _taskCompletionSource.SetException(exception);
        }

        /// <summary>
        /// obj is cast to T, so a value of another type throws before the task is touched, and null
        /// throws when T is a value type.
        /// </summary>
        void ITaskCompletionSource.SetResult(object obj)
        {
            _taskCompletionSource.SetResult((T)obj);
        }

        public void SetResult(T obj)
        {
            _taskCompletionSource.SetResult(obj);
        }
        #endregion
    }
}
