using System;

namespace Infragistics.Reports.Engine.Data
{
	/// <summary>
	/// This exception is occured when there is an internal error and a processing plan can not be allocated.
	/// </summary>
	public class PlannerException : InternalEngineException
	{
		#region Ctor.

		public PlannerException() { }
		public PlannerException(string message) : base(message) { }
		public PlannerException(string message, Exception exception) : base(message, exception) { }

		#endregion // Ctor.
	}
}
