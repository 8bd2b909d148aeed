using System;
using System.Globalization;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	/// <summary>
	/// Indicates that the underlying view document could not be processed because
	/// it contained an error.
	/// </summary>
	public class InvalidViewDocumentException : Exception
	{
		/// <summary>
		/// Creates a new instance of the <see cref="InvalidViewDocumentException"/> class.
		/// </summary>
		/// <param name="innerException">The exception that was encountered while processing the document.</param>
		public InvalidViewDocumentException(Exception innerException)
			: base(string.Format(CultureInfo.InvariantCulture, "Invalid view document: '{0}'", innerException.Message), innerException)
		{

		}
	}
}
