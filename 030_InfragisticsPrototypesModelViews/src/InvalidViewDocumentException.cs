/*
 * Wraps another exception, putting its message into a fixed invariant-culture text and keeping the
 * original as the inner exception.
 */
using System;
using System.Globalization;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	public class InvalidViewDocumentException : Exception
	{
		public InvalidViewDocumentException(Exception innerException) : base(string.Format(CultureInfo.InvariantCulture, "Invalid view document: '{0}'", innerException.Message), innerException)
		{
		}
	}
}
