/*
 * Event data that carries one SceneInstance, given at construction and read-only afterwards.
 */
using System;

namespace Infragistics.Prototypes.Model.Views.Interactions {

	public class SceneGraphEventArgs : EventArgs {
		private readonly SceneInstance _scene;

		public SceneInstance Scene {
			get {
				return _scene;
			}
		}

		public SceneGraphEventArgs(SceneInstance scene) {
			_scene = scene;
		}
	}
}
