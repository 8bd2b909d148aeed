/*
 * Event data that pairs a Scene with an Operation on it; both are set once by the constructor and
 * exposed through read-only properties.
 */
using System;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions {

	public class SceneOperationEventArgs : EventArgs {
		private readonly Scene _scene;
		private readonly Operation _operation;

		public Scene Scene {
			get {
				return _scene;
			}
		}

		public Operation Operation {
			get {
				return _operation;
			}
		}

		public SceneOperationEventArgs(Scene scene, Operation operation) {
			_scene = scene;
			_operation = operation;
		}
	}
}
