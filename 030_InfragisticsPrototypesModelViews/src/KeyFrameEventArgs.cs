/*
 * Carries a key frame, an index and a scene as read-only event data. The shorter constructor takes
 * the scene from the key frame itself, so that key frame must not be null.
 */
using System;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    public class KeyFrameEventArgs : EventArgs
    {
		private readonly KeyFrame _keyFrame;
		private readonly Scene _scene;
		private readonly int _index;

		public KeyFrameEventArgs(KeyFrame keyFrame, int index)
			: this(keyFrame, keyFrame.Scene, index)
		{			
		}

		public KeyFrameEventArgs(KeyFrame keyFrame, Scene scene, int index)
		{
			_keyFrame = keyFrame;
			_index = index;
			_scene = scene;
		}

		public Scene Scene
		{
			get { return _scene; }
		}

		public KeyFrame KeyFrame { get { return _keyFrame; } }
		public int Index { get { return _index; } }
    }
}
