using System;
using System.Threading.Tasks;

namespace Infragistics.Prototypes
{
    /// <summary>
    /// A task completion source seen without its result type.
    /// </summary>
    public interface ITaskCompletionSource
    {
        Task Task { get; }

        void SetException(Exception exception);

        void SetResult(object obj);
    }

    /// <summary>
    /// A task completion source of a known result type.
    /// </summary>
    public interface ITaskCompletionSource<T>
    {
        Task<T> Task { get; }

        void SetException(Exception exception);

        void SetResult(T obj);
    }
}
