/*
 * Lets code that reports results through AsyncCallback delegates be written and combined more
 * easily. Adapt turns a callback-based operation into a Task. The Ok and Error extensions build an
 * AsyncResult and invoke the callback with it, choosing the factory from the static type of the
 * error argument. The Parallels helpers start an action for every item at once and report a single
 * outcome after all of their callbacks have come back. DoNext, and the CallAfter and OkAfter
 * overloads built on it, run items one at a time, start each item only after the previous one
 * succeeds, and stop at the first failure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;


namespace Infragistics.Prototypes.Services
{
	public static class AsyncCallbackExtensions
	{
        #region TPL support

        /// <summary>
        /// The action is invoked synchronously with a callback that completes the
        /// TaskCompletionSource. A failure that carries an error type becomes an
        /// AsyncCallbackException holding the code, the type and any exception; any other failure
        /// uses its stored exception as is. The callback must run at most once, because a second
        /// SetResult or SetException on the same source throws InvalidOperationException.
        /// </summary>
        public static Task<T> Adapt<T>(Action<AsyncCallback<T>> action)
        {
            var tcs = new TaskCompletionSource<T>();
            AsyncCallback<T> callback = result =>
            {
                if (result.Succeeded)
                    tcs.SetResult(result.Data);
                else
                    tcs.SetException(result.ErrorType != null ? new AsyncCallbackException(result.ErrorCode, result.ErrorType, result.Exception) : result.Exception);
            };
            
            action.Invoke(callback);

            return tcs.Task;
        }

        /// <summary>
        /// Works like the overload above, but for callbacks that also carry a state value; the
        /// state is dropped and only Data reaches the task.
        /// </summary>
        public static Task<T> Adapt<T, TState>(Action<AsyncCallback<T, TState>> action)
        {
            var tcs = new TaskCompletionSource<T>();
            AsyncCallback<T, TState> callback = result =>
            {
                if (result.Succeeded)
                    tcs.SetResult(result.Data);
                else
                    tcs.SetException(result.ErrorType != null ? new AsyncCallbackException(result.ErrorCode, result.ErrorType, result.Exception) : result.Exception);
            };

            action.Invoke(callback);

            return tcs.Task;
        }

        #endregion

        #region AsyncCallback

        [DebuggerStepThrough]
        public static void Ok(this AsyncCallback callback)
        {
            callback.Invoke(AsyncResult.Ok());
        }

        [DebuggerStepThrough]
        public static void Error(this AsyncCallback callback, Exception exception)
        {
            callback.Invoke(AsyncResult.Error(exception));
        }

        /// <summary>
        /// The branch is chosen by TError, not by the runtime value. Exception and AsyncResult
        /// types go to their own overloads through as-casts. Any other type goes to
        /// AsyncResult.Error, which throws InvalidOperationException unless TError is an enum.
        /// </summary>
        [DebuggerStepThrough]
        public static void Error<TError>(this AsyncCallback callback, TError errorCode)
        {
            if (typeof(Exception).IsAssignableFrom(typeof(TError)))
                callback.Invoke(AsyncResult.Error(errorCode as Exception));
            else if (typeof(AsyncResult).IsAssignableFrom(typeof(TError)))
                Error(callback, errorCode as AsyncResult);
            else
                callback.Invoke(AsyncResult.Error(errorCode));
        }

        /// <summary>
        /// Forwards an existing result unchanged, so an outcome received from one operation can be
        /// handed on to another callback.
        /// </summary>
        [DebuggerStepThrough]
        public static void Error(this AsyncCallback callback, AsyncResult other)
        {
            callback.Invoke(other);
        }

		[DebuggerStepThrough]
		public static void Ok<TResult>( this AsyncCallback<TResult> callback, TResult data )
		{
			callback.Invoke( AsyncResult<TResult>.Ok( data ) ); 
		}

	    /// <summary>
	    /// Reads the task's status without waiting for it. A completed task reports its Result. A
	    /// canceled task reports ServiceError.RequestCanceled. In any other state, the task's
	    /// Exception property, which is an AggregateException, is passed on as the error.
	    /// </summary>
	    public static void FromTask<TResult>(this AsyncCallback<TResult> callback, Task<TResult> data)
	    {
	        if (data.Status == TaskStatus.RanToCompletion)
	        {
	            callback.Invoke(AsyncResult<TResult>.Ok(data.Result));
	            return;
	        }

            if (data.IsCanceled)
            {
                callback.Invoke(AsyncResult<TResult>.Error(ServiceError.RequestCanceled));
                return;
            }

	        callback.Invoke(AsyncResult<TResult>.Error((Exception)data.Exception));
	    }

		/// <summary>
		/// Uses the same three-way dispatch on TError as the untyped overload. The exception and
		/// AsyncResult branches resolve to the Error&lt;TResult&gt; overloads below, and any other
		/// TError must be an enum.
		/// </summary>
		[DebuggerStepThrough]
		public static void Error<TResult, TError>( this AsyncCallback<TResult> callback, TError errorCode )
		{
			if ( typeof( Exception ).IsAssignableFrom( typeof( TError ) ) ) 
				callback.Error( errorCode as Exception ); 
			else if ( typeof( AsyncResult ).IsAssignableFrom( typeof( TError ) ) ) 
				callback.Error( errorCode as AsyncResult ); 
			else
				callback.Invoke( AsyncResult<TResult>.Error( errorCode ) );
		}

		/// <summary>
		/// Builds a failure that carries both an enum code and the exception that caused it; the
		/// factory throws if TError is not an enum.
		/// </summary>
		[DebuggerStepThrough]
		public static void Error<TResult, TError>( this AsyncCallback<TResult> callback, TError errorCode, Exception exception )
		{
			callback.Invoke( AsyncResult<TResult>.Error( errorCode, exception ) );
		}

		[DebuggerStepThrough]
		public static void Error<TResult>( this AsyncCallback<TResult> callback, Exception exception )
		{
			callback.Invoke( AsyncResult<TResult>.Error( exception ) );
		}

		/// <summary>
		/// Re-types a failure for a callback of a different data type. CastError throws
		/// InvalidOperationException if other succeeded, so only failures may be passed here.
		/// </summary>
		[DebuggerStepThrough]
		public static void Error<TResult>( this AsyncCallback<TResult> callback, AsyncResult other )
		{
			callback.Invoke( other.CastError<TResult>()  );
		}

		/// <summary>
		/// Does the same for a typed result; the other result's data type does not matter, because
		/// only the exception, code and type are copied.
		/// </summary>
		[DebuggerStepThrough]
		public static void Error<TResult, TOther>( this AsyncCallback<TResult> callback, AsyncResult<TOther> other )
		{
			callback.Invoke( other.CastError<TResult>() );
		} 
        
        #endregion

        #region AsyncCallback while And Do Next

        [DebuggerStepThrough]
        public static void Ok<TResult, TState>( this AsyncCallback<TResult, TState> callback, TResult data, TState state )
		{
			callback.Invoke( AsyncResult<TResult, TState>.Ok( data, state ) ); 
		}

		/// <summary>
		/// Keeps the state value on every branch. When given an AsyncResult, it copies that
		/// result's exception, code and type into a new stateful result whose data is the default.
		/// </summary>
		[DebuggerStepThrough]
		public static void Error<TResult, TState, TError>( this AsyncCallback<TResult, TState> callback, TError errorCode, TState state )
		{
			if ( typeof( Exception ).IsAssignableFrom( typeof( TError ) ) ) 
				callback.Invoke( AsyncResult<TResult, TState>.Error( errorCode as Exception, state ) );
			else if ( typeof( AsyncResult ).IsAssignableFrom( typeof( TError ) ) ) 
			{
				var other = errorCode as AsyncResult;
				callback.Invoke( new AsyncResult<TResult, TState>( default( TResult ), state, other.Exception, other.ErrorCode, other.ErrorType ) ); 
			}
			else
				callback.Invoke( AsyncResult<TResult, TState>.Error( errorCode, state ) );
		}

		/// <summary>
		/// TState is not used here and cannot be inferred, so callers must name both type
		/// arguments.
		/// </summary>
		[DebuggerStepThrough]
		public static void Error<TResult, TState>( this AsyncCallback<TResult> callback, Exception exception )
		{
			callback.Invoke( AsyncResult<TResult>.Error( exception ) );
		}

		/// <summary>
		/// CastError fills in default data and default state. Because AsyncResult&lt;TResult,
		/// TState&gt; derives from AsyncResult&lt;TResult&gt;, the result fits this callback. The
		/// call still throws if other succeeded.
		/// </summary>
		[DebuggerStepThrough]
		public static void Error<TResult, TState>( this AsyncCallback<TResult> callback, AsyncResult other )
		{
            callback.Invoke(other.CastError<TResult, TState>()); 
		}

        #endregion

        #region Parallels

        /// <summary>
        /// Delegates to the three-parameter overload, with the action's result type set to TResult.
        /// </summary>
        public static void OkAfterParallel<T, TResult>( this AsyncCallback<TResult> resultCallback, TResult result, IEnumerable<T> collection, Action<T, AsyncCallback<TResult>> action )
		{
			OkAfterParallel<T, TResult, TResult>( resultCallback, result, collection, action );
		}

		/// <summary>
		/// Reports the fixed result, never the actions' data. If every action succeeds, the result
		/// is Ok(result); otherwise it is a single recorded failure.
		/// </summary>
		public static void OkAfterParallel<T, TActionResult, TResult>( this AsyncCallback<TResult> resultCallback, TResult result, IEnumerable<T> collection, Action<T, AsyncCallback<TActionResult>> action )
		{
			// Copies the collection to an array so that its length is fixed and can serve as the
			// completion target for the counter.
			var items = collection.ToArray();
			if ( items.Length == 0 )
			{
				resultCallback.Ok( result );
				return;
			}

			// Every action is started in the loop below without waiting. Each action must call its
			// callback exactly once: if a callback is missing, the count never reaches the length
			// and resultCallback never runs.
			int count = 0;
			var failedResults = new List<AsyncResult<TActionResult>>();

			AsyncCallback<TActionResult>	re;
			for ( int i = 0; i < items.Length; i++ )
				action( items[i], re = actionResult =>
				{
					// The counter and the list are updated atomically, so the action's callbacks may
					// run concurrently on different threads.
					if ( !actionResult.Succeeded )
						lock ( failedResults )
							failedResults.Add( actionResult );
					// Only the callback whose increment returns items.Length reports, so exactly
					// one report happens. Example: with 3 items, the third callback to return,
					// whichever item it belongs to, triggers the report.
					if ( System.Threading.Interlocked.Increment( ref count ) == items.Length )
					{
						// Only the first recorded failure is forwarded; any other failures are
						// dropped. When callbacks run concurrently, the first recorded failure
						// need not belong to the earliest item.
						if ( failedResults.Count > 0 )
							resultCallback.Error<TResult, TActionResult>( failedResults[0] );
						else
							resultCallback.Ok( result ); 
					}
				} );
		}

		/// <summary>
		/// Works like the typed version, but signals Ok with no data. A typed failure is forwarded
		/// unchanged through Error(AsyncResult).
		/// </summary>
		public static void OkAfterParallel<T, TResult>( this AsyncCallback resultCallback, IEnumerable<T> collection, Action<T, AsyncCallback<TResult>> action )
		{
			var items = collection.ToArray();
			if ( items.Length == 0 )
			{
				resultCallback.Ok();
				return;
			}

			int count = 0;
			var failedResults = new List<AsyncResult<TResult>>();

            AsyncCallback<TResult> re; 
			for ( int i = 0; i < items.Length; i++ )
				action( items[i], re = actionResult =>
				{
					if ( !actionResult.Succeeded )
						lock ( failedResults )
							failedResults.Add( actionResult );
					if ( System.Threading.Interlocked.Increment( ref count ) == items.Length )
					{
						if ( failedResults.Count > 0 )
							resultCallback.Error(failedResults[0]);
						else
							resultCallback.Ok(); 
					}
				} );
		}

		#endregion 
	
        #region DO NEXT

        /// <summary>
        /// Runs the actions in sequence through DoNext with no continuation predicate, so the run
        /// stops only at a failure. On success it reports the given result; the data from the last
        /// step is discarded.
        /// </summary>
        public static void OkAfter<T, TActionResult, TResult>( this AsyncCallback<TResult> resultCallback, TResult result, IEnumerable<T> collection, Action<T, AsyncCallback<TActionResult>> action )
		{
			DoNext( collection.ToArray(), 0, default(TActionResult), null, action, actionResult =>
			{
				if ( actionResult.Succeeded )
					resultCallback.Ok( result );
				else
					resultCallback.Error<TResult, TActionResult>( actionResult );
			} );
		}

		/// <summary>
		/// Works like the overload above, but for untyped action callbacks. A failure is re-typed
		/// through CastError before it is reported.
		/// </summary>
		public static void OkAfter<T, TResult>( this AsyncCallback<TResult> resultCallback, TResult result, IEnumerable<T> collection, Action<T, AsyncCallback> action )
		{
			DoNext( collection.ToArray(), 0, null, action, actionResult =>
			{
				if ( actionResult.Succeeded )
					resultCallback.Ok( result );
				else
					resultCallback.Error<TResult>( actionResult );
			} );
		}

		/// <summary>
		/// Passes resultCallback straight to the action, so the action's outcome becomes the
		/// caller's outcome.
		/// </summary>
		public static void CallAfter( this AsyncCallback resultCallback, Action<AsyncCallback> action )
		{
			action.Invoke( resultCallback );
		}

		/// <summary>
		/// Runs a single untyped action. On success it reports the supplied result; on failure it
		/// re-types the action's error for the typed callback.
		/// </summary>
		public static void CallAfter<T>( this AsyncCallback<T> resultCallback, T result, Action<AsyncCallback> action )
		{
			action.Invoke( actionResult =>
			{
				if ( actionResult.Succeeded )
					resultCallback.Ok( result );
				else
					resultCallback.Error( actionResult );
			} );
		}

		public static void CallAfter<T>( this AsyncCallback<T> resultCallback, Action<AsyncCallback<T>> action )
		{
			action.Invoke( resultCallback );
		}

		/// <summary>
		/// Copies the sequence to an array so that the list-based overload can index into it.
		/// </summary>
		public static void CallAfter<T, TActionResult>( this AsyncCallback resultCallback, IEnumerable<T> collection, Action<T, AsyncCallback<TActionResult>> action )
		{
			resultCallback.CallAfter( collection.ToArray(), action );
		}

		/// <summary>
		/// A null predicate means the run continues after every success and stops only at a
		/// failure.
		/// </summary>
		public static void CallAfter<T, TActionResult>( this AsyncCallback resultCallback, IList<T> collection, Action<T, AsyncCallback<TActionResult>> action )
		{
				resultCallback.CallAfter( collection, null, action ); 
		}

		public static void CallAfter<T>( this AsyncCallback resultCallback, IList<T> collection, Action<T, AsyncCallback> action )
		{
				resultCallback.CallAfter( collection, null, action ); 
		}

		public static void CallAfter<T>( this AsyncCallback resultCallback, IList<T> collection, Func<AsyncResult, bool> mustContinue, Action<T, AsyncCallback> action )
		{
			DoNext( collection, 0, mustContinue, action, resultCallback );
		}

		/// <summary>
		/// The lambda adapts the typed step results to the untyped callback by passing them as
		/// their base class. On success, the final data is not kept.
		/// </summary>
		public static void CallAfter<T, TActionResult>( this AsyncCallback resultCallback, IList<T> collection, Func<AsyncResult, int, bool> mustContinue, Action<T, AsyncCallback<TActionResult>> action )
		{
			DoNext( collection, 0, default(TActionResult), mustContinue, action, result => resultCallback( result ) );
		}

		/// <summary>
		/// Passes no predicate, so every item runs unless a step fails.
		/// </summary>
		public static void CallAfter<T, TResult>( this AsyncCallback<TResult> resultCallback, TResult defaultResult, IEnumerable<T> collection, Action<T, AsyncCallback<TResult>> action )
		{
			resultCallback.CallAfter( defaultResult, collection, null, action );
		}

		public static void CallAfter<T, TResult>( this AsyncCallback<TResult> resultCallback, TResult defaultResult, IEnumerable<T> collection, Func<AsyncResult<TResult>, int, bool> mustContinue, Action<T, AsyncCallback<TResult>> action )
		{
			resultCallback.CallAfter( defaultResult, collection.ToArray(), mustContinue, action );
		}

		/// <summary>
		/// Each step's data becomes lastResult for the next step. For an empty collection,
		/// defaultResult is reported.
		/// </summary>
		public static void CallAfter<T, TResult>( this AsyncCallback<TResult> resultCallback, TResult defaultResult, IList<T> collection, Func<AsyncResult<TResult>, int, bool> mustContinue, Action<T, AsyncCallback<TResult>> action )
		{
			DoNext( collection, 0, defaultResult, mustContinue, action, resultCallback );
		}

		/// <summary>
		/// Recursive step over the list. When index equals Count, it reports Ok. Otherwise it runs
		/// the action on the item at index. On success, mustContinue decides whether to move to
		/// index + 1 or to stop and report the current result; a failure is reported at once.
		/// Example: with 3 items where the second fails, the callback gets that failure and the
		/// third item never runs. If actions call back synchronously, the stack grows by one level
		/// per item.
		/// </summary>
		public static void DoNext<T>( IList<T> collection, int index, Func<AsyncResult, bool> mustContinue, Action<T, AsyncCallback> action, AsyncCallback callback )
		{
			if ( index == collection.Count )
			{
				callback.Ok();
				return;
			}

		    AsyncCallback re = result =>
		    {
		        if (result.Succeeded)
		        {
		            if (mustContinue == null || mustContinue.Invoke(result))
		                DoNext(collection, index + 1, mustContinue, action, callback);
		            else
		                callback( result );
		        }
		        else
		            callback( result );
		    };
		    action( collection[index], re);
		}

		/// <summary>
		/// lastResult carries the previous step's data, and the final step's data is what Ok
		/// receives at the end. Example: items a and b yielding 1 and 2 end with Ok(2). When
		/// mustContinue returns false, the current step's result is reported with its data intact.
		/// </summary>
		public static void DoNext<T, TResult>( IList<T> collection, int index, TResult lastResult, Func<AsyncResult<TResult>, int, bool> mustContinue, Action<T, AsyncCallback<TResult>> action, AsyncCallback<TResult> callback )
		{
			if ( index == collection.Count )
			{
				callback.Ok( lastResult );
				return;
			}

		    AsyncCallback<TResult> re = result =>
		    {
		        if (result.Succeeded)
		        {
		            if (mustContinue == null || mustContinue.Invoke(result, index))
		                DoNext(collection, index + 1, result.Data, mustContinue, action, callback);
                    else
                        callback( result );
		        }
		        else
		        {
		            callback( result );
		        }
		    };

		    action(collection[index], re);
		}

	    #endregion
	}
}
