using System;
using System.Linq;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services
{
	/// <summary>
	///		Callback delegate used when dealing with async operations
	/// </summary>
	/// <param name="result">Result of the completed operation</param>
	public delegate void AsyncCallback( AsyncResult result );

	/// <summary>
	///		Callback delegate used when dealing with async operations
	/// </summary>
	/// <param name="result">Result of the completed operation</param>
	public delegate void AsyncCallback<TResult>( AsyncResult<TResult> result );

	/// <summary>
	///		Callback delegate used when dealing with async operations
	/// </summary>
	/// <typeparam name="TState">Additional data to provide along with result</typeparam>
	/// <param name="result">Result of the completed operation</param>
	public delegate void AsyncCallback<TResult, TState>( AsyncResult<TResult, TState> result );

	/// <summary>
	/// Exception form of a failed result, keeping the typed error code for callers that test with
	/// Is.
	/// </summary>
	public class AsyncCallbackException : Exception
	{
		/// <summary>
		/// The base message is empty, so Message is overridden to give something readable.
		/// </summary>
		public AsyncCallbackException( Enum errorCode, Type type, Exception exception ) : base(string.Empty, exception)
		{
			_errorCode = errorCode;
			_type = type;
			_exception = exception;
		}

		private readonly Enum _errorCode;
		public Enum ErrorCode { get { return _errorCode; } }

		private readonly Type _type;
		public Type Type { get { return _type; } }

		private readonly Exception _exception;

		public override string Message
		{
			get
			{
                // When a typed code is present, the message shows the code and its enum type in
                // place of the inner message.
                if (_type != null)
				    return _errorCode + " " + _type;

                if (_exception != null)
                    return _exception.Message;
			    return base.Message;
			}
		}

		public bool Is<T>( params T[] errorCode )
		{
			// Matches only when T is exactly the recorded enum type and the code equals one of the
			// given values.
			return typeof( T ) == _type && errorCode.Any( t => _errorCode.Equals( t ) );
		}
	}
}
