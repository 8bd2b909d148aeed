using System;
namespace Infragistics.Designers.Services
{
	/// <summary>
	/// The service, that process the user gesture.
	/// </summary>
	public interface IGestureDispatchServices
	{
		/// <summary>
		/// Triggered before the gesture is processed.
		/// </summary>
        event EventHandler<GestureDispatchEventArgs> BeforeGestureProcessed;

		/// <summary>
		/// Triggered after the gesture is processed.
		/// </summary>
        event EventHandler<GestureDispatchEventArgs> AfterGestureProcessed;
	}
}
