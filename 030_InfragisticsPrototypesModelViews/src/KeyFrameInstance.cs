/*
 * Pairs a scene instance with a key frame. Both references are set once in the constructor and can
 * only be read afterwards.
 */
namespace Infragistics.Prototypes.Model.Views.Interactions
{
	public class KeyFrameInstance
	{
		private readonly SceneInstance _scene;
		private readonly KeyFrame _keyFrame;

		public KeyFrameInstance(SceneInstance scene, KeyFrame keyFrame)
		{
			_scene = scene;
			_keyFrame = keyFrame;
		}

		public SceneInstance Scene
		{
			get { return _scene; }
		}

		public KeyFrame KeyFrame
		{
			get { return _keyFrame; }
		}
	}
}
