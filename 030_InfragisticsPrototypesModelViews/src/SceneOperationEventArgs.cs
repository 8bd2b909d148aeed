/*
 * Event data that pairs a Scene with the Operation that concerns it. Both values are set once in
 * the constructor and exposed read-only to event handlers.
 */
using System;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	public class SceneOperationEventArgs : EventArgs
	{
		private readonly Scene _scene;
		private readonly Operation _operation;

		public SceneOperationEventArgs(Scene scene, Operation operation)
		{
			_scene = scene;
			_operation = operation;
		}

		public Scene Scene { get { return _scene; } }
		public Operations.Operation Operation { get { return _operation; } }
	}
}
