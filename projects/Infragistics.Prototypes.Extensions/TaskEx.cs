/*
 * Task helpers built on TaskCompletionSource and ContinueWith: joining several tasks into one
 * array result, chaining a task-returning continuation, a timer-based delay with cancellation,
 * ready-made completed, canceled and failed tasks, and small run, copy and wait helpers. Each
 * combinator creates a completion source, attaches continuations that turn the fault, cancellation
 * or result of the watched task into the same outcome on that source, and returns its task. The
 * two cached static tasks serve Delay's early returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Infragistics.Prototypes
{
    public static class TaskEx
    {
        /// <summary>
        /// Results are stored in completion order, not input order: if the second of two tasks
        /// finishes first, its result lands at index 0.
        /// </summary>
        public static Task<TResult[]> WhenAll<TResult>(IEnumerable<Task<TResult>> tasks)
        {
            // The input is enumerated once into a list so its count stays fixed; an empty input
            // completes at once with an empty array.
            var taskList = tasks.ToList();
            if (taskList.Count == 0)
                return CompletedTask(new TResult[0]);

            var completionSource = new TaskCompletionSource<TResult[]>();
            var results = new List<TResult>();

            foreach (Task<TResult> task in taskList)
                task.ContinueWith(r =>
                    {
                        // A faulted or canceled task never adds a result, so the count can't reach
                        // taskList.Count afterwards and SetResult isn't reached; TrySet keeps only
                        // the first fault or cancellation.
                        if (r.IsFaulted)
                        {
                            completionSource.TrySetException(r.Exception);
                            return;
                        }

                        if (r.IsCanceled)
                        {
                            completionSource.TrySetCanceled();
                            return;
                        }

                        TResult[] resultSet = null;

                        lock (results)
                        {
                            results.Add(r.Result);
                            // Only the continuation that adds the last result copies the list, so
                            // only one of them completes the source.
                            if (results.Count == taskList.Count)
                                resultSet = results.ToArray();
                        }

                        if (resultSet != null)
                            completionSource.SetResult(resultSet);
                    });

            return completionSource.Task;
        }

        /// <summary>
        /// Waits on one task at a time in list order, so results keep input order; the tasks
        /// themselves may already be running side by side.
        /// </summary>
        public static Task<TResult[]> WhenAllSequential<TResult>(IEnumerable<Task<TResult>> tasks)
        {
            var taskList = tasks.ToList();
            if (taskList.Count == 0)
                return CompletedTask(new TResult[0]);

            var completionSource = new TaskCompletionSource<TResult[]>();
            var results = new List<TResult>();

            // Declared before assignment so the lambda can pass itself to the next ContinueWith.
            Action<Task<TResult>> nextTask = null;
            nextTask = r =>
                {
                    if (r.IsFaulted)
                    {
                        completionSource.SetException(r.Exception);
                        return;
                    }

                    if (r.IsCanceled)
                    {
                        completionSource.SetCanceled();
                        return;
                    }

                    results.Add(r.Result);
                    // results.Count doubles as the next index: after two results, taskList[2] is
                    // watched next. Only one continuation runs at a time, so no lock is needed.
                    if (results.Count == taskList.Count)
                        completionSource.SetResult(results.ToArray());
                    else
                        taskList[results.Count].ContinueWith(nextTask);
                };

            taskList[0].ContinueWith(nextTask);

            return completionSource.Task;
        }

        public static Task<TResultB> ContinueWithTask<TResultA, TResultB>(this Task<TResultA> task, Func<Task<TResultA>, Task<TResultB>> continuation)
        {
            var completionSource = new TaskCompletionSource<TResultB>();

            task.ContinueWith(tA =>
                {
                    try
                    {

                        // Runs whatever state the outer task ended in and hands it to
                        // continuation. A synchronous throw, or a null task returned, faults the
                        // result through the catch.
                        continuation(tA).ContinueWith(tb =>
                            {
                                if (tb.IsCanceled)
                                {
                                    completionSource.SetCanceled();
                                    return;
                                }

                                if (tb.IsFaulted)
                                {
                                    completionSource.SetException(tb.Exception);
                                    return;
                                }

                                completionSource.SetResult(tb.Result);
                        });
                    }
                    catch (Exception e)
                    {
                        completionSource.SetException(e);
                    }
                });

            return completionSource.Task;
        }

        #region Delay
        public static Task Delay(int dueTimeMs)
        {
            return Delay(dueTimeMs, new CancellationToken());
        }
        public static Task Delay(int dueTimeMs, CancellationToken cancellationToken)
        {
            // -1 means an infinite wait (the timer never fires, only cancellation ends the task),
            // so only values below -1 are rejected.
            if (dueTimeMs < -1)
                throw new ArgumentOutOfRangeException("dueTimeMs", "Invalid due time");

            if (cancellationToken.IsCancellationRequested)
                return _CanceledTask;

            if (dueTimeMs == 0)
                return _CompletedTask;

            var tcs = new TaskCompletionSource<object>();
            // Starts as an empty registration so the timer callback can dispose it even when the
            // token can't be canceled; the lambdas capture the variable and see its later value.
            var ctr = new CancellationTokenRegistration();

            // The single-argument Timer constructor passes the timer itself as state, which the
            // callback disposes.
            var timer = new Timer(self =>
            {
                ctr.Dispose();
                ((Timer)self).Dispose();
                tcs.TrySetResult(null); // Completed due to timing out.
            });

            // Whichever of timeout and cancellation comes first decides the outcome; the TrySet
            // call of the other one does nothing.
            if (cancellationToken.CanBeCanceled)
                ctr = cancellationToken.Register(() =>
                {
                    timer.Dispose();
                    tcs.TrySetCanceled(); // Cancelled
                });

            // The timer is started only after the registration is assigned, so the callback can't
            // run with the empty ctr of a cancelable token.
            timer.Change(dueTimeMs, -1);
            return tcs.Task;
        }
        #endregion Delay

        #region CompletedTask, CanceledTask
        /// <summary>
        /// Shared by every Delay call that returns early for a zero delay.
        /// </summary>
        private readonly static Task _CompletedTask = CompletedTask();
        public static Task CompletedTask()
        {
            return CompletedTask((object)null);
        }
        public static Task<TResult> CompletedTask<TResult>(TResult result)
        {
            var completionSource = new TaskCompletionSource<TResult>();
            completionSource.SetResult(result);
            return completionSource.Task;
        }

        /// <summary>
        /// Shared by every Delay call made with a token already canceled.
        /// </summary>
        private readonly static Task _CanceledTask = CanceledTask();
        public static Task CanceledTask()
        {
            return CanceledTask<object>();
        }
        public static Task<TResult> CanceledTask<TResult>()
        {
            var completionSource = new TaskCompletionSource<TResult>();
            completionSource.SetCanceled();
            return completionSource.Task;
        }
        #endregion CompletedTask, CanceledTask

        /// <summary>A task that has already failed with the exception.</summary>
        public static Task FailedTask(Exception exception)
        {
            var completionSource = new TaskCompletionSource<object>();
            completionSource.SetException(exception);
            return completionSource.Task;
        }

        /// <summary>Runs the action on the thread pool.</summary>
        public static Task Run(Action action)
        {
            // DenyChildAttach and the default scheduler give Task.Run-like behaviour: children
            // can't attach, and the current scheduler is ignored.
            return Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
        }

        /// <summary>When the task ends, ends the completion source the same way.</summary>
        public static void CopyResult<TResult>(Task<TResult> task, TaskCompletionSource<TResult> completionSource)
        {
            task.ContinueWith(t =>
            {
                // Faults pass InnerExceptions rather than the AggregateException itself, so the
                // copy isn't wrapped twice.
                if (t.IsFaulted)
                    completionSource.TrySetException(t.Exception.InnerExceptions);
                else if (t.IsCanceled)
                    completionSource.TrySetCanceled();
                else
                    completionSource.TrySetResult(t.Result);
            }, TaskContinuationOptions.ExecuteSynchronously);
        }

        /// <summary>Blocks until the task ends and returns its result; a failed task throws.</summary>
        public static TResult WaitAndGet<TResult>(this Task<TResult> task)
        {
            // Wait throws an AggregateException on fault or cancellation, so Result is read only
            // after success.
            task.Wait();
            return task.Result;
        }
    }
}
