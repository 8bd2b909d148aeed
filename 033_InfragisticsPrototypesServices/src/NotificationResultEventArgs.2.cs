using System;

namespace Infragistics.Prototypes.Services
{
	/// <summary>
	/// This is a pseudo-enumeration class enumerating the closed dialog results.
	/// See <see cref="Yes"/>, <see cref="No"/>, <see cref="Ok"/>, <see cref="Cancel"/> properties for result detection.
	/// </summary>
	public class NotificationResultEventArgs : EventArgs
	{
		/// <summary>
		/// The private constructor means the four static instances below are the only values that
		/// can ever exist, which is what lets the Is properties compare references.
		/// </summary>
		private NotificationResultEventArgs()
		{
		}

		/// <summary>
		/// Each field is a distinct object with no state; identity alone tells the results apart.
		/// </summary>
		private static readonly NotificationResultEventArgs _Ok = new NotificationResultEventArgs();
		private static readonly NotificationResultEventArgs _Yes = new NotificationResultEventArgs();
		private static readonly NotificationResultEventArgs _No = new NotificationResultEventArgs();
		/// <summary>
		/// There is no Retry or Report instance, so those outcomes cannot be expressed through this
		/// type.
		/// </summary>
		private static readonly NotificationResultEventArgs _Cancel = new NotificationResultEventArgs();

		/// <summary>
		/// Gets the result returned from the dialog corresponding to the Ok button being pressed.
		/// </summary>
		public static NotificationResultEventArgs Ok { get { return _Ok; } }
		
		/// <summary>
		/// Gets the result returned from the dialog corresponding to the Yes button being pressed.
		/// </summary>
		public static NotificationResultEventArgs Yes { get { return _Yes; } }

		/// <summary>
		/// Gets the result returned from the dialog corresponding to the No button being pressed.
		/// </summary>
		public static NotificationResultEventArgs No { get { return _No; } }

		/// <summary>
		/// Gets the result returned from the dialog corresponding to the Cancel button being pressed.
		/// </summary>
		public static NotificationResultEventArgs Cancel { get { return _Cancel; } }

		/// <summary>
		/// Determines whether the call-to-action operation can proceed corresponding to the Ok button being pressed.
		/// </summary>
		public bool IsOk { get { return ReferenceEquals(this, _Ok); } }

		/// <summary>
		/// Determines if the call-to-action operation is cancelled corresponding to the Cancel button being pressed.
		/// </summary>
		public bool IsCancel { get { return ReferenceEquals(this, _Cancel); } }

		/// <summary>
		/// Determines whether the call-to-action operation can proceed corresponding to the Yes button being pressed.
		/// </summary>
		public bool IsYes { get { return ReferenceEquals(this, _Yes); } }

		/// <summary>
		/// Determines if the call-to-action operation is cancelled corresponding to the No button being pressed.
		/// </summary>
		public bool IsNo { get { return ReferenceEquals(this, _No); } }
	}
}
