using System;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	/// <summary>
	/// Event argumnents for a <see cref="SceneTransition"/> event
	/// </summary>
	public class SceneTransitionEventArgs : EventArgs
	{
		#region Constructors
		/// <summary>
		/// Creates the transition event argument
		/// </summary>
		/// <param name="transition">The transition for the event</param>
		public SceneTransitionEventArgs(SceneTransition transition)
		{

			// A null transition is stored as given.
			this._transition = transition;
		} 
		#endregion  // Constructors

		
		#region Public Properties

		/// <summary>
		/// Gets the transition for the event
		/// </summary>
		public SceneTransition Transition
		{
			get { return this._transition; }
		}
		#endregion  // Public Properties

		#region Member Variables

		private readonly SceneTransition _transition;

		#endregion  // Member Variables
	} 
}
