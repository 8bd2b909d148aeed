/*
 * Exception recording which share operation failed, a value-type error code T passed on to
 * UserException<T>, and an optional server request id. Static factories each fix the operation so
 * callers only supply message, error and request id, with or without an inner exception.
 */
using System;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.Share
{
	/// <summary>
	/// T must be a struct; the error value is handed to the UserException&lt;T&gt; base.
	/// </summary>
	public class ShareOperationException<T> : UserException<T> where T : struct
	{
		readonly ShareOperation _operation;
		/// <summary>
		/// Null when the factory caller gives no request id.
		/// </summary>
		readonly string _requestId;

		public ShareOperationException(string message, ShareOperation operation, T error, string requestId)
			: base(message, error)
		{
			_operation = operation;
			_requestId = requestId;
		}

		/// <summary>
		/// Same as the first constructor but keeps the causing exception.
		/// </summary>
		public ShareOperationException(string message, Exception innerException, ShareOperation operation, T error, string requestId)
			: base(message, innerException, error)
		{
			_operation = operation;
			_requestId = requestId;
		}

		public ShareOperation Operation { get { return _operation; } }
		public string RequestId { get { return _requestId; } }

		public static ShareOperationException<T> Claim(string message, T error, string requestId = null)
		{
			return new ShareOperationException<T>(message, ShareOperation.Claim, error, requestId);
		}

		public static ShareOperationException<T> Claim(string message, Exception innerException, T error, string requestId = null)
		{
			return new ShareOperationException<T>(message, innerException, ShareOperation.Claim, error, requestId);
		}

		public static ShareOperationException<T> Delete(string message, T error, string requestId = null)
		{
			return new ShareOperationException<T>(message, ShareOperation.Delete, error, requestId);
		}

		public static ShareOperationException<T> Delete(string message, Exception innerException, T error, string requestId = null)
		{
			return new ShareOperationException<T>(message, innerException, ShareOperation.Delete, error, requestId);
		}

		public static ShareOperationException<T> Query(string message, T error, string requestId = null)
		{
			return new ShareOperationException<T>(message, ShareOperation.Query, error, requestId);
		}

		public static ShareOperationException<T> Query(string message, Exception innerException, T error, string requestId = null)
		{
			return new ShareOperationException<T>(message, innerException, ShareOperation.Query, error, requestId);
		}

		public static ShareOperationException<T> Share(string message, T error, string requestId = null)
		{
			return new ShareOperationException<T>(message, ShareOperation.Share, error, requestId);
		}

		public static ShareOperationException<T> Share(string message, Exception innerException, T error, string requestId = null)
		{
			return new ShareOperationException<T>(message, innerException, ShareOperation.Share, error, requestId);
		}

		/// <summary>
		/// Always stores a null request id and requires an inner exception.
		/// </summary>
		public static ShareOperationException<T> LocalShare(string message, Exception innerException, T error)
		{
			return new ShareOperationException<T>(message, innerException, ShareOperation.LocalShare, error, null);
		}

		/// <summary>
		/// Offers only the overload with an inner exception.
		/// </summary>
		public static ShareOperationException<T> SignIn(string message, Exception innerException, T error, string requestId = null)
		{
			return new ShareOperationException<T>(message, innerException, ShareOperation.SignIn, error, requestId);
		}
	}
}
