/*
 * Immutable outcome of an asynchronous operation. It is either a success, or a failure described
 * by an exception or by an enum error code together with its enum type. Instances are built
 * through the internal factory methods that CallbackExtensions calls. The generic subclasses add a
 * data value and a state value. CastError moves a failure between these shapes by copying the
 * three error fields and leaving data and state at their defaults.
 */
using System;

namespace Infragistics.Prototypes.Model
{
	public class CallbackResult
	{
		/// <summary>
		/// One shared success instance, which Ok() returns on every call; sharing works because
		/// results never change.
		/// </summary>
		private readonly static CallbackResult _Ok = new CallbackResult(null);

		private readonly Exception _exception;

		private readonly Enum _errorCode;

		private readonly Type _errorType;

		#region Constructor

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		protected CallbackResult(Exception exception, Enum errorCode, Type errorType)
		{
			_exception = exception;
			_errorCode = errorCode;
			_errorType = errorType;
		}

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		private CallbackResult(Exception exception)
			: this(exception, null, null)
		{
		}

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		private CallbackResult(Enum errorCode, Type errorType)
			: this(null, errorCode, errorType)
		{
		}

		#endregion Constructor

		#region Properties

		public Exception Exception { get { return _exception; } }

		public Enum ErrorCode { get { return _errorCode; } }

		public Type ErrorType { get { return _errorType; } }

		/// <summary>
		/// Success means neither an exception nor an error type is set; the error code itself is
		/// not checked.
		/// </summary>
		public bool Succeeded { get { return _exception == null && _errorType == null; } }

		public override string ToString()
		{
			if (this.Succeeded)
				return "Success";

			// Enum errors are shown by their member name, looked up through the stored enum type;
			// exceptions are shown by their message.
			if (_exception == null)
				return Enum.GetName(_errorType, _errorCode);
			else
				return _exception.Message;
		}

		#endregion
		#region static

		/// <summary>
		/// Returns <c>true</c> if <see cref="ErrorType"/> is of type <typeparamref name="T"/> 
		/// and its <see cref="ErrorCode"/> equals <paramref name="errorCode"/>.
		/// </summary>
		[System.Diagnostics.DebuggerStepThroughAttribute()]
		public bool Is<T>(T errorCode)
		{
			// The type test comes first, so a successful result, whose error type is null, returns
			// false without calling Equals on the null error code.
			return typeof(T) == _errorType && (_errorCode).Equals(errorCode);
		}

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		internal static CallbackResult Ok()
		{
			return _Ok;
		}

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		internal static CallbackResult Error(Exception exception)
		{
			return new CallbackResult(exception);
		}

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		internal static CallbackResult Error<TError>(TError errorCode)
		{
			// The enum check happens at run time because TError is unconstrained. The code is
			// stored boxed as Enum, together with its type.
			if (!typeof(TError).IsEnum)
				throw new InvalidOperationException(EX.TypeMustBeAnEnum);

			return new CallbackResult(errorCode as Enum, typeof(TError));
		}

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		internal CallbackResult<TResult> CastError<TResult>()
		{
			// A success has no error to move, so casting one throws.
			if (this.Succeeded)
				throw new InvalidOperationException();

			return new CallbackResult<TResult>(_exception, _errorCode, _errorType);
		}

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		internal CallbackResult<TResult, TState> CastError<TResult, TState>()
		{
			if (this.Succeeded)
				throw new InvalidOperationException();

			return new CallbackResult<TResult, TState>(default(TResult), default(TState), _exception, _errorCode, _errorType);
		}

		#endregion
	}

	public class CallbackResult<TResult> : CallbackResult
	{
		/// <summary>
		/// Readable only through Data, which refuses access when the result failed.
		/// </summary>
		private readonly TResult _data;

		#region Constructor

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		internal CallbackResult(Exception exception, Enum errorCode, Type errorType)
			: this(default(TResult), exception, errorCode, errorType)
		{
		}

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		protected CallbackResult(TResult data, Exception exception, Enum errorCode, Type errorType)
			: base(exception, errorCode, errorType)
		{
			_data = data;
		}

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		private CallbackResult(Enum errorCode, Type errorType)
			: this(default(TResult), null, errorCode, errorType)
		{
		}

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		private CallbackResult(Exception exception)
			: this(default(TResult), exception, null, null)
		{
		}

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		private CallbackResult(TResult data)
			: this(data, null, null, null)
		{
		}

		#endregion Constructor

		public TResult Data
		{
			get
			{
				// Reading Data of a failed result throws InvalidOperationException, with the
				// original exception as the inner exception when there is one.
				if (!base.Succeeded)
				{
					if (base.Exception != null)
						throw new InvalidOperationException(EX.CallbackFailed, base.Exception);
					else
						throw new InvalidOperationException(EX.CallbackFailed);
				}
				return _data;
			}
		}

		#region static

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		internal static CallbackResult<TResult> Ok(TResult data)
		{
			return new CallbackResult<TResult>(data);
		}

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		internal static CallbackResult<TResult> Error<TError>(TError errorCode)
		{
			if (!typeof(TError).IsEnum)
				throw new InvalidOperationException(EX.TypeMustBeAnEnum);

			return new CallbackResult<TResult>(errorCode as Enum, typeof(TError));
		}

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		internal static CallbackResult<TResult> Error(Exception exception)
		{
			return new CallbackResult<TResult>(exception);
		}

		#endregion
	}

	public class CallbackResult<TResult, TState> : CallbackResult<TResult>
	{
		private readonly TState _state;

		#region Constructor

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		internal CallbackResult(TResult data, TState state, Exception exception, Enum errorCode, Type errorType)
			: base(data, exception, errorCode, errorType)
		{
			_state = state;
		}

		#endregion Constructor

		public TState State { get { return _state; } }

		#region static

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		internal static CallbackResult<TResult, TState> Ok(TResult data, TState state)
		{
			return new CallbackResult<TResult, TState>(data, state, null, null, null);
		}

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		internal static CallbackResult<TResult, TState> Error<TError>(TError errorCode, TState state)
		{
			if (!typeof(TError).IsEnum)
				throw new InvalidOperationException(EX.TypeMustBeAnEnum);

			// The state is kept even on failure, while the data stays at its default.
			return new CallbackResult<TResult, TState>(default(TResult), state, null, errorCode as Enum, typeof(TError));
		}

		[System.Diagnostics.DebuggerStepThroughAttribute()]
		internal static CallbackResult<TResult, TState> Error(Exception exception, TState state)
		{
			return new CallbackResult<TResult, TState>(default(TResult), state, exception, null, null);
		}

		#endregion
	}
}
