using System.Runtime.Remoting.Messaging;

namespace System.Runtime.Remoting
{
	/// <summary>
	/// Internal class for remoting.
	///</summary>
	internal sealed class RemotingServices
	{
		/// <summary>
		/// Executes the message. (NOT IMPLEMENTED)
		///</summary>
		/// <param name="target"></param>
		/// <param name="reqMsg"></param>
		/// <returns></returns>
		public static IMethodReturnMessage ExecuteMessage(object target, IMethodCallMessage reqMsg)
		{
			// Every call fails, so shared code must not reach remoting when built for Silverlight;
			// there is no fallback return value.
			throw new System.Exception("Silverlight incompatible");
		}
	}
}
