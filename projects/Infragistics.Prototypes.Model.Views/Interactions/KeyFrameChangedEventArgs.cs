using System;

using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	/// <summary>
	/// Provides data for an event involving key frames.
	/// </summary>
	public class KeyFrameChangedEventArgs : EventArgs
	{
		private readonly KeyFrame _keyFrame;
		private readonly Operation _operation;
		private readonly bool _added;

		/// <summary>
		/// Creates a new instance of the <see cref="KeyFrameChangedEventArgs"/> class.
		/// </summary>
		/// <param name="keyFrame">The key frame that is involved in the event.</param>
		/// <param name="operation">The operation to add/remove from the key frame.</param>
		/// <param name="added">Whether the operation was added or removed.</param>
		public KeyFrameChangedEventArgs(KeyFrame keyFrame, Operation operation, bool added)
		{
			// Values are stored as given, with no null checks. The same type serves both added and
			// removed events, and IsAdded tells them apart.
			_keyFrame = keyFrame;
			_operation = operation;
			_added = added;
		}

		/// <summary>
		/// Gets the key frame that is involved in the event.
		/// </summary>
		public KeyFrame KeyFrame { get { return _keyFrame; } }

		/// <summary>
		/// Gets the <see cref="Operation"/> that was added or removed from the key frame.
		/// </summary>
		public Operation Operation { get { return _operation; } }

		/// <summary>
		/// Gets whether the operation was added (true) or removed (false).
		/// </summary>
		public bool IsAdded { get { return _added; } }
	}
}
