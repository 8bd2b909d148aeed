using System;

namespace Infragistics.Reports.Engine
{
	/// <summary>
	/// This exception occurs when the report can not find needed assembly 
	/// because it is not in the same folder.
	/// </summary>
	public class ReportAssemblyNotFoundException : InternalEngineException
	{
		#region Ctor.
		public ReportAssemblyNotFoundException() { }
		public ReportAssemblyNotFoundException(string message) : base(message) { }
		public ReportAssemblyNotFoundException(string message, Exception exception) : base(message, exception) { }	
		#endregion // Ctor.
	}								
}
