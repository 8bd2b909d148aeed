/*
 * Holds the outcome of an asynchronous operation. A result is either a success, a failure with an
 * exception, or a failure with an enum error code tagged with its enum type; a failure may carry
 * both an exception and a code. AsyncResult<TResult> adds typed data, and AsyncResult<TResult,
 * TState> adds a state value. Callers cannot set these fields directly: the internal factories
 * build them and check at runtime that error codes are enums. CastError moves a failure to another
 * result type, keeping the exception, code and type.
 */
using System;
using System.Diagnostics;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services
{
	public class AsyncResult
	{
		/// <summary>
		/// Success carries no data, so every untyped Ok() returns this one shared instance.
		/// </summary>
		private static readonly AsyncResult _Ok = new AsyncResult( null );

       
        private readonly Exception _exception;
		private readonly Enum _errorCode;
		private readonly Type _errorType;

		[DebuggerStepThrough]
		protected AsyncResult( Exception exception, Enum errorCode, Type errorType )
		{
			_exception = exception;
            _errorCode = errorCode;
			_errorType = errorType;
		}

		[DebuggerStepThrough]
		private AsyncResult( Exception exception ) : this( exception, null, null )
		{
		}

		[DebuggerStepThrough]
		private AsyncResult( Enum errorCode, Type errorType ) : this( null, errorCode, errorType )
		{
		}

		public Exception Exception
		{
            [DebuggerStepThrough]
			get { return _exception; }
		}

		public Enum ErrorCode
		{
            [DebuggerStepThrough]
			get { return _errorCode; }
		}

		public Type ErrorType
		{
            [DebuggerStepThrough]
			get { return _errorType; }
		}

		/// <summary>
		/// The error code itself is not checked, which is why each factory that stores a code also
		/// stores its type.
		/// </summary>
		public bool Succeeded
		{
			get { return _exception == null && _errorType == null; }
		}

		/// <summary>
		/// For a code-only failure, this returns the enum member name looked up from the stored
		/// type and code. When an exception is present, its message is used even if a code is also
		/// set.
		/// </summary>
		public override string ToString()
		{
            if (Succeeded)
                return "Success";

		    if (_exception == null)
		        return Enum.GetName(_errorType, _errorCode);
		    else
                return _exception.Message;
            
		}

		/// <summary>
		/// Requires an exact type match before comparing codes. On a success, the error type is
		/// null, so the type check fails before the null code would be touched.
		/// </summary>
		[DebuggerStepThrough]
		public bool Is<T>( T errorCode )
		{
			return typeof( T ) == _errorType && _errorCode.Equals( errorCode );
		}

		/// <summary>
		/// A code-only failure has no exception of its own, so one is built as a UserException from
		/// the stored type and code.
		/// </summary>
		public Exception GetException()
		{
			if ( Succeeded ) return null;
			return Exception ?? new UserException( string.Empty, ErrorType, ErrorCode );
		}

		[DebuggerStepThrough]
		internal static AsyncResult Ok()
		{
			return _Ok;
		}

		[DebuggerStepThrough]
		internal static AsyncResult Error( Exception exception )
		{
			return new AsyncResult( exception );
		}

		/// <summary>
		/// The enum check happens at runtime because TError is unconstrained; the code is then
		/// boxed as an Enum through the as-cast.
		/// </summary>
		[DebuggerStepThrough]
		internal static AsyncResult Error<TError>( TError errorCode )
		{
			if ( !typeof( TError ).IsEnum )
				throw new InvalidOperationException( EX.TypeMustBeAnEnum );

			return new AsyncResult( errorCode as Enum, typeof( TError ) );
		}

		/// <summary>
		/// Only failures can be cast; calling this on a success throws InvalidOperationException.
		/// </summary>
		[DebuggerStepThrough]
		internal AsyncResult<TResult> CastError<TResult>()
		{
			if ( Succeeded )
				throw new InvalidOperationException();

			return new AsyncResult<TResult>( _exception, _errorCode, _errorType );
		}

		[DebuggerStepThrough]
		internal AsyncResult<TResult, TState> CastError<TResult, TState>()
		{
			if ( Succeeded )
				throw new InvalidOperationException();

			return new AsyncResult<TResult, TState>( default(TResult), default(TState), _exception, _errorCode, _errorType );
		}
	}

	public class AsyncResult<TResult> : AsyncResult
	{
		private readonly TResult _data;
		[DebuggerStepThrough]
		internal AsyncResult( Exception exception, Enum errorCode, Type errorType )
			: this( default(TResult), exception, errorCode, errorType )
		{
		}

        /// <summary>
        /// Creates a new instance of AsyncResult<TResult>
        /// WARNING:    Make sure to pass an actual <c>exception</c> and not an inherited one, e.g. passing an<c>AggregateException</c>
        ///             could result in a wrong parsing of the exception, because:
        ///             1) the <paramref name="errorCode"/> depends on the <paramref name="exception"/> type and
        ///             2) the exception result depends on the <paramref name="exception"/> type, in order to retrieve consistent result from service
        /// </summary>
        /// <param name="data">Operation result</param>
        /// <param name="exception">Actual operation exception</param>
        /// <param name="errorCode">Parsed exception type error enumeration</param>
        /// <param name="errorType">Parsed exception type</param>
        [DebuggerStepThrough]
		protected AsyncResult( TResult data, Exception exception, Enum errorCode, Type errorType ) : base( exception, errorCode, errorType )
		{
		    _data = data;
		}

		[DebuggerStepThrough]
		private AsyncResult( Enum errorCode, Type errorType ) : this( default(TResult), null, errorCode, errorType )
		{
		}

		[DebuggerStepThrough]
		private AsyncResult( Exception exception ) : this( default(TResult), exception, null, null )
		{
		}

		[DebuggerStepThrough]
		private AsyncResult( TResult data ) : this( data, null, null, null )
		{
		}

		/// <summary>
		/// Reading Data on a failure throws InvalidOperationException, with the stored exception as
		/// its inner exception when there is one, so callers should check Succeeded first.
		/// </summary>
		public TResult Data
		{
			get
			{
			    if (!Succeeded)
			    {
			        if (Exception != null)
			            throw new InvalidOperationException(SR.AsyncOperationFailed, Exception);
			        else
			            throw new InvalidOperationException(SR.AsyncOperationFailed);
			    }
			    return _data;
			}
		}

		[DebuggerStepThrough]
		internal static AsyncResult<TResult> Ok( TResult data )
		{
			return new AsyncResult<TResult>( data );
		}

		[DebuggerStepThrough]
		internal static AsyncResult<TResult> Error<TError>( TError errorCode )
		{
			if ( !typeof( TError ).IsEnum )
				throw new InvalidOperationException( EX.TypeMustBeAnEnum );

			return new AsyncResult<TResult>( errorCode as Enum, typeof( TError ) );
		}

        /// <summary>
        /// Create a new operation result object with specific result decription
        /// </summary>
        /// <typeparam name="TError">A class inheriting from <seealso cref="Enum"/> class representing all the operation possible outcomes</typeparam>
        /// <param name="errorCode">Operation specific result</param>
        /// <param name="exception">Actual exception cause, depending on <paramref name="errorCode"/> value</param>
        /// <returns>The operation result information object</returns>
        /// <see cref="AsyncResult<TResult>(Exception,Enum,Type)"/>
		[DebuggerStepThrough]
		internal static AsyncResult<TResult> Error<TError>( TError errorCode, Exception exception )
		{
            if (!typeof( TError ).IsEnum)
				throw new InvalidOperationException( EX.TypeMustBeAnEnum );

			return new AsyncResult<TResult>( exception, errorCode as Enum, typeof( TError ) );
		}

		[DebuggerStepThrough]
		internal static AsyncResult<TResult> Error( Exception exception )
		{
			return new AsyncResult<TResult>( exception );
		}
	}

	/// <summary>
	/// The state value is kept on both success and failure; the Error factories below take it as a
	/// parameter.
	/// </summary>
	public class AsyncResult<TResult, TState> : AsyncResult<TResult>
	{
		private readonly TState _state;
		[DebuggerStepThrough]
		internal AsyncResult( TResult data, TState state, Exception exception, Enum errorCode, Type errorType ) : base( data, exception, errorCode, errorType )
		{
			this._state = state;
		}

		public TState State { get { return _state; } }

		[DebuggerStepThrough]
		internal static AsyncResult<TResult, TState> Ok( TResult data, TState state )
		{
            return new AsyncResult<TResult, TState>(data, state, null, null, null);
		}

		[DebuggerStepThrough]
		internal static AsyncResult<TResult, TState> Error<TError>( TError errorCode, TState state )
		{
			if ( !typeof( TError ).IsEnum )
				throw new InvalidOperationException( EX.TypeMustBeAnEnum );

		    return new AsyncResult<TResult, TState>( default(TResult), state, null, errorCode as Enum, typeof( TError ) );
		}

		[DebuggerStepThrough]
		internal static AsyncResult<TResult, TState> Error( Exception exception, TState state )
		{
			return new AsyncResult<TResult, TState>( default(TResult), state, exception, null, null );
		}
	}
}
