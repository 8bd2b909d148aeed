/*
 * Event data carrying the single scene transition being reported, as raised by the screen-part
 * navigation tracker.
 */
using System;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	public class SceneTransitionEventArgs : EventArgs
	{
		private readonly SceneTransition _transition;

		public SceneTransitionEventArgs(SceneTransition transition)
		{
			_transition = transition;
		}

		public SceneTransition Transition
		{
			get { return _transition; }
		}
	}
}
