namespace Infragistics.Models.Data.Adapters {
	using System;

	/// <summary>
	/// An unexpected internal exception.
	/// </summary>
	public class InternalException : Exception {
		/// <summary>
		/// Only this assembly can raise it; callers can still catch it.
		/// </summary>
		internal InternalException(string message) : base(message) { }
	}
}
