/*
 * Exception type that carries only a message, thrown for malformed type namespaces.
 */
namespace Infragistics.Models.Data.Serialization {
	using System;

	public class DataException : Exception {
		// constructors
		public DataException(String message) : base(message) { }
	}
}
