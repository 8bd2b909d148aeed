using System;

namespace Infragistics.Reports.Engine
{
	/// <summary>
	/// INTERNAL USE ONLY.<br/>
	/// Special exception type that specifies the report processing engine has faced an unexpected cricital error.
	/// </summary>
	public class InternalProcessorException : InternalEngineException
	{
		/// <summary>
		/// INTERNAL USE ONLY.<br/>
		/// Constructor
		/// </summary>
		public InternalProcessorException()
		{
		}

		/// <summary>
		/// INTERNAL USE ONLY.<br/>
		/// Constructor
		/// </summary>
		public InternalProcessorException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// INTERNAL USE ONLY.<br/>
		/// Constructor
		/// </summary>
		public InternalProcessorException(string message, Exception exception)
			: base(message, exception)
		{
		}
	}
}
