using System;
using Infragistics.Reports.Engine;


namespace Infragistics.Controls.Reports
{
	/// <summary>
	/// Represents the exception that is thrown on report server errors, communication, data processing errors.
	/// </summary>
	public sealed class ReportServerException : EngineException
	{
		#region Constructors

		#region ReportServerException

		/// <summary>
		/// Creates an intance of <see cref="ReportServerException"/>.
		/// </summary>
		public ReportServerException()
		{
		}
		#endregion    // ReportServerException


		#region ReportServerException

		/// <summary>
		/// Creates an intance of <see cref="ReportServerException"/>.
		/// </summary>
		/// <param name="message">The message text to display.</param>
		public ReportServerException(String message)
			: base(message)
		{
		}
		#endregion    // ReportServerException


		#region ReportServerException

		/// <summary>
		/// Creates an intance of <see cref="ReportServerException"/>.
		/// </summary>
		/// <param name="message">The message text to display.</param>
		/// <param name="exception">The inner exception that is being wrapped by the <see cref="ReportServerException"/></param>
		public ReportServerException(String message, Exception exception)
			: base(message, exception)
		{
		}
		#endregion    // ReportServerException

		#endregion    // Constructors
	}
}
