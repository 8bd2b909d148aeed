/*
 * Extension methods on the Callback delegates that build results, move errors between result
 * types, and chain asynchronous actions over a collection. The generic Error overloads pick a path
 * from the static type of the error argument: exceptions and existing CallbackResult values are
 * passed on, and anything else becomes an enum error code. The xxxAfterParallel methods start
 * every action at once and report after all have answered. OkAfter and CallAfter run the items one
 * at a time through DoNext, where each item's callback starts the next item. In both cases the
 * first failure seen is what reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Infragistics.Prototypes.Model
{
	public static class CallbackExtensions
	{
		#region Callback

		[DebuggerStepThrough()]
		public static void Ok(this Callback callback)
		{
			// Ok() returns one shared success instance, so no result object is allocated per call.
			callback.Invoke(CallbackResult.Ok());
		}

		[DebuggerStepThrough()]
		public static void Error(this Callback callback, Exception exception)
		{
			callback.Invoke(CallbackResult.Error(exception));
		}

		[DebuggerStepThrough()]
		public static void Error<TError>(this Callback callback, TError errorCode)
		{
			// The branch is chosen from TError, not from the runtime value. An exception or an
			// existing CallbackResult is forwarded as is. Any other type goes to
			// CallbackResult.Error, which throws InvalidOperationException unless TError is an
			// enum.
			if (typeof(Exception).IsAssignableFrom(typeof(TError)))
				callback.Error(errorCode as Exception);
			else
			if (typeof(CallbackResult).IsAssignableFrom(typeof(TError)))
				callback.Error(errorCode as CallbackResult);
			else
				callback.Invoke(CallbackResult.Error(errorCode));
		}

		[DebuggerStepThrough()]
		public static void Error(this Callback callback, CallbackResult other)
		{
			// The given result is passed through unchanged, whether it succeeded or not.
			callback.Invoke(other);
		}

		#endregion

		#region Callback<TResult>

		[DebuggerStepThrough()]
		public static void Ok<TResult>(this Callback<TResult> callback, TResult data)
		{
			callback.Invoke(CallbackResult<TResult>.Ok(data));
		}

		[DebuggerStepThrough()]
		public static void Error<TResult, TError>(this Callback<TResult> callback, TError errorCode)
		{
			// Same dispatch as the non-generic overload, but each path converts the error so the
			// callback still receives a CallbackResult<TResult> with default data.
			if (typeof(Exception).IsAssignableFrom(typeof(TError)))
				callback.Error<TResult>(errorCode as Exception);
			else
			if (typeof(CallbackResult).IsAssignableFrom(typeof(TError)))
				callback.Error<TResult>(errorCode as CallbackResult);
			else
				callback.Invoke(CallbackResult<TResult>.Error(errorCode));
		}

		[DebuggerStepThrough()]
		public static void Error<TResult>(this Callback<TResult> callback, Exception exception)
		{
			callback.Invoke(CallbackResult<TResult>.Error(exception));
		}

		[DebuggerStepThrough()]
		public static void Error<TResult>(this Callback<TResult> callback, CallbackResult other)
		{
			// CastError copies the exception, error code and error type into a typed result with
			// default data. It throws InvalidOperationException if other succeeded.
			callback.Invoke(other.CastError<TResult>());
		}

		[DebuggerStepThrough()]
		public static void Error<TResult, TOther>(this Callback<TResult> callback, CallbackResult<TOther> other)
		{
			callback.Invoke(other.CastError<TResult>());
		}

		#endregion

		#region Callback<TResult, TState>

		[DebuggerStepThrough()]
		public static void Ok<TResult, TState>(this Callback<TResult, TState> callback, TResult data, TState state)
		{
			callback.Invoke(CallbackResult<TResult, TState>.Ok(data, state));
		}

		[DebuggerStepThrough()]
		public static void Error<TResult, TState, TError>(this Callback<TResult, TState> callback, TError errorCode, TState state)
		{
			if (typeof(Exception).IsAssignableFrom(typeof(TError)))
				callback.Invoke(CallbackResult<TResult, TState>.Error(errorCode as Exception, state));
			else
			if (typeof(CallbackResult).IsAssignableFrom(typeof(TError)))
			{
				var other = errorCode as CallbackResult;
				// The error fields of the given result are copied, the caller's state is attached,
				// and the data is left at its default.
				callback.Invoke(new CallbackResult<TResult, TState>(default(TResult), state, other.Exception, other.ErrorCode, other.ErrorType));
			}
			else
				callback.Invoke(CallbackResult<TResult, TState>.Error(errorCode, state));
		}

		[DebuggerStepThrough()]
		public static void Error<TResult, TState>(this Callback<TResult> callback, Exception exception)
		{
			callback.Invoke(CallbackResult<TResult>.Error(exception));
		}

		[DebuggerStepThrough()]
		public static void Error<TResult, TState>(this Callback<TResult> callback, CallbackResult other)
		{
			// The cast result carries default data and a default TState. It can go to a
			// Callback<TResult> because CallbackResult<TResult, TState> derives from
			// CallbackResult<TResult>.
			callback.Invoke(other.CastError<TResult, TState>());
		}

		#endregion

		#region xxxAfterParallel
		#region Result first
		#region With data

		public static void OkAfterParallel<T, TResult>(this Callback<TResult> resultCallback, TResult result, IEnumerable<T> collection, Action<T, Callback<TResult>> action)
		{
			// The actions use TResult as their result type too, but their data is discarded; only
			// success or failure matters.
			OkAfterParallel<T, TResult, TResult>(resultCallback, result, collection, action);
		}

		public static void OkAfterParallel<T, TActionResult, TResult>(this Callback<TResult> resultCallback, TResult result, IEnumerable<T> collection, Action<T, Callback<TActionResult>> action)
		{
			// The collection is copied to an array first, so it is enumerated once and its length
			// stays fixed for the completion count.
			var items = collection.ToArray();

			if (items.Length == 0)
			{
				// With no items no action would ever answer, so the result is reported at once.
				resultCallback.Ok(result);
				return;
			}

			var count = 0;
			var failedResults = new List<CallbackResult<TActionResult>>();
			foreach (var item in items)
			{
				action(item, actionResult =>
				{
					// The counter and list are updated under a lock, so callbacks arriving
					// concurrently on several threads fire the result callback exactly once.
					bool done;
					lock (failedResults)
					{
						count++;
						if (!actionResult.Succeeded)
							failedResults.Add(actionResult);
						// done becomes true only for the answer that brings count up to the item
						// count. For example, with 3 items the third answer to arrive fires the
						// result callback, whatever its order.
						done = count == items.Length;
					}

					if (done)
					{
						// failedResults[0] is the first failure to arrive, not the failure of the
						// first item, and the other failures are dropped.
						if (failedResults.Count > 0)
							resultCallback.Error(failedResults[0]);
						else
							resultCallback.Ok(result);
					}
				});
			}
		}

		/// <summary>
		/// Same counting scheme as above, for a result callback that carries no data.
		/// </summary>
		public static void OkAfterParallel<T, TResult>(this Callback resultCallback, IEnumerable<T> collection, Action<T, Callback<TResult>> action)
		{
			var items = collection.ToArray();

			if (items.Length == 0)
			{
				resultCallback.Ok();
				return;
			}

			var count = 0;
			var failedResults = new List<CallbackResult<TResult>>();
			foreach (var item in items)
			{
				action(item, actionResult =>
				{
					bool done;
					lock (failedResults)
					{
						count++;
						if (!actionResult.Succeeded)
							failedResults.Add(actionResult);
						done = count == items.Length;
					}

					if (done)
					{
						if (failedResults.Count > 0)
							resultCallback.Error(failedResults[0]);
						else
							resultCallback.Ok();
					}
				});
			}
		}

		#endregion
		#endregion
		#region Action first
		#region With data

		public static void OkAfter<T, TActionResult, TResult>(this Callback<TResult> resultCallback, TResult result, IEnumerable<T> collection, Action<T, Callback<TActionResult>> action)
		{
			// Items run one after another with no stop condition, so every item runs unless one
			// fails. On success the caller's result replaces whatever the last action returned.
			var items = collection.ToArray();

			DoNext(
				items,
				0,
				default(TActionResult),
				null,
				action,
				new Callback<TActionResult>(actionResult =>
					{
						if (actionResult.Succeeded)
							resultCallback.Ok(result);
						else
							resultCallback.Error(actionResult);
					}));
		}

		public static void OkAfter<T, TResult>(this Callback<TResult> resultCallback, TResult result, IEnumerable<T> collection, Action<T, Callback> action)
		{
			// A null collection counts as empty and reports success with the given result.
			if (collection == null)
			{
				resultCallback.Ok(result);
				return;
			}

			var items = collection.ToArray();

			DoNext(
				items,
				0,
				null,
				action,
				new Callback(actionResult =>
					{
						if (actionResult.Succeeded)
							resultCallback.Ok(result);
						else
							resultCallback.Error(actionResult);
					}));
		}

		#endregion
		#region Without data

		/// <summary>
		/// Useful for logical "And" conditional execution.
		/// </summary>
		public static void CallAfter(this Callback resultCallback, Action<Callback> action)
		{
			// The action receives the caller's callback directly, so the action's outcome is the
			// final outcome.
			action(resultCallback);
		}

		/// <summary>
		/// Useful for logical "And" conditional execution with a subsequent value.
		/// </summary>
		public static void CallAfter<T>(this Callback<T> resultCallback, T result, Action<Callback> action)
		{
			// The wrapper turns the action's success into the given value and forwards any failure
			// unchanged.
			action(new Callback(actionResult =>
			{
				if (actionResult.Succeeded)
					resultCallback.Ok(result);
				else
					resultCallback.Error(actionResult);
			}));
		}

		/// <summary>
		/// Useful for logical "And" conditional execution with a subsequent value.
		/// </summary>
		public static void CallAfter<T>(this Callback<T> resultCallback, Action<Callback<T>> action)
		{
			action(resultCallback);
		}

		public static void CallAfter<T, TActionResult>(this Callback resultCallback, IEnumerable<T> collection, Action<T, Callback<TActionResult>> action)
		{
			// ToArray turns the sequence into an IList, so the overload that drives DoNext can
			// index it.
			CallAfter(resultCallback, collection.ToArray(), action);
		}

		public static void CallAfter<T, TActionResult>(this Callback resultCallback, IList<T> collection, Action<T, Callback<TActionResult>> action)
		{
			CallAfter(resultCallback, collection, null, action);
		}

		public static void CallAfter<T>(this Callback resultCallback, IList<T> collection, Action<T, Callback> action)
		{
			CallAfter(resultCallback, collection, null, action);
		}

		public static void CallAfter<T>(this Callback resultCallback, IList<T> collection, Func<CallbackResult, bool> mustContinue, Action<T, Callback> action)
		{
			DoNext(collection, 0, mustContinue, action, resultCallback);
		}

		public static void CallAfter<T, TActionResult>(this Callback resultCallback, IList<T> collection, Func<CallbackResult, int, bool> mustContinue, Action<T, Callback<TActionResult>> action)
		{
			// Typed results are passed on as plain CallbackResult values, so the caller learns
			// success or failure but not the last action's data.
			DoNext(collection, 0, default(TActionResult), mustContinue, action, new Callback<TActionResult>(result => { resultCallback(result); }));
		}

		#endregion
		#endregion
		#region Both first
		#region With data

		/// <summary>
		/// Useful for logical "And" conditional execution with a subsequent value.
		/// </summary>
		public static void CallAfter<T, TResult>(this Callback<TResult> resultCallback, TResult defaultResult, IEnumerable<T> collection, Action<T, Callback<TResult>> action)
		{
			// Passing no stop condition means all items run until one fails.
			CallAfter(resultCallback, defaultResult, collection, null, action);
		}

		/// <summary>
		/// Useful for logical "And" conditional execution with a subsequent value.
		/// </summary>
		public static void CallAfter<T, TResult>(this Callback<TResult> resultCallback, TResult defaultResult, IEnumerable<T> collection, Func<CallbackResult<TResult>, int, bool> mustContinue, Action<T, Callback<TResult>> action)
		{
			CallAfter(resultCallback, defaultResult, collection.ToArray(), mustContinue, action);
		}

		/// <summary>
		/// Useful for logical "And" conditional execution with a subsequent value.
		/// </summary>
		public static void CallAfter<T, TResult>(this Callback<TResult> resultCallback, TResult defaultResult, IList<T> collection, Func<CallbackResult<TResult>, int, bool> mustContinue, Action<T, Callback<TResult>> action)
		{
			// defaultResult is what the caller receives for an empty list; otherwise each item's
			// data replaces it in turn.
			DoNext(collection, 0, defaultResult, mustContinue, action, resultCallback);
		}

		#endregion
		#endregion
		#endregion

		#region Iterators

		#region Non-generic

		public static void DoNext<T>(IList<T> collection, int index, Func<CallbackResult, bool> mustContinue, Action<T, Callback> action, Callback callback)
		{
			// Recursion ends when index reaches Count, and a null collection reports success at
			// once.
			if (collection == null || index == collection.Count)
			{
				callback.Ok();
				return;
			}

			// The next step starts inside this item's callback, so items never overlap. When
			// actions call back synchronously, each item adds one level to the call stack.
			action(collection[index], result =>
			{
				if (result.Succeeded)
				{
					// When mustContinue returns false, this item's successful result goes to the
					// caller and the remaining items are skipped.
					if (mustContinue == null || mustContinue(result))
						DoNext(collection, index + 1, mustContinue, action, callback);
					else
						callback(result);
				}
				else
					callback(result);
			});
		}

		#endregion
		#region Generic

		public static void DoNext<T, TResult>(IList<T> collection, int index, TResult lastResult, Func<CallbackResult<TResult>, int, bool> mustContinue, Action<T, Callback<TResult>> action, Callback<TResult> callback)
		{
			// Unlike the non-generic version, this one does not check for a null collection.
			// lastResult carries the previous item's data forward to the final Ok.
			if (index == collection.Count)
			{
				callback.Ok(lastResult);
				return;
			}

			action(collection[index], result =>
			{
				if (result.Succeeded)
				{
					// mustContinue receives the zero-based index of the item just finished.
					// Example: for items [a, b] whose actions return 5 and then 7 with no stop
					// condition, the caller gets Ok(7).
					if (mustContinue == null || mustContinue(result, index))
						DoNext(collection, index + 1, result.Data, mustContinue, action, callback);
					else
						callback(result);
				}
				else
					callback(result);
			});
		}

		#endregion

		#endregion
	}
}
