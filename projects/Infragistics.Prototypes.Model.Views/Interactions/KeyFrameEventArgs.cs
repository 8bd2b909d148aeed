using System;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	/// <summary>
	/// Provides data for an event involving a key frame.
	/// </summary>
	public class KeyFrameEventArgs : EventArgs
	{
		private readonly KeyFrame _keyFrame;
		/// <summary>
		/// The scene is stored separately rather than read from KeyFrame.Scene on demand, so it
		/// stays as given at construction. The two-argument constructor reads keyFrame.Scene, which
		/// throws on a null keyFrame.
		/// </summary>
		private readonly Scene _scene;
		/// <summary>
		/// The index is not checked against the number of key frames in the scene.
		/// </summary>
		private readonly int _index;

		/// <summary>
		/// Creates a new instance of the <see cref="KeyFrameEventArgs"/> class.
		/// </summary>
		/// <param name="keyFrame">The key frame that is involved in the event.</param>
		/// <param name="index">The index of the key frame in the collection of key frameso in the scene.</param>
		public KeyFrameEventArgs(KeyFrame keyFrame, int index)
			: this(keyFrame, keyFrame.Scene, index)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="KeyFrameEventArgs"/> class.
		/// </summary>
		/// <param name="keyFrame">The key frame that is involved in the event.</param>
		/// <param name="scene">The scene containing the key frame.</param>
		/// <param name="index">The index of the key frame in the collection of key frameso in the scene.</param>
		public KeyFrameEventArgs(KeyFrame keyFrame, Scene scene, int index)
		{
			_keyFrame = keyFrame;
			_index = index;
			_scene = scene;
		}

		/// <summary>
		/// Gets the scene containing the current key frame.
		/// </summary>
		public Scene Scene { get { return _scene; } }

		/// <summary>
		/// Gets the key frame involved in the event.
		/// </summary>
		public KeyFrame KeyFrame { get { return _keyFrame; } }

		/// <summary>
		/// Gets the index of the key frame within the collection of key frames in the scene.
		/// </summary>
		public int Index { get { return _index; } }
	}
}
