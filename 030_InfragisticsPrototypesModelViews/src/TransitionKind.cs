using System.Linq;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	/// <summary>
	/// Specifies the kind of transition.
	/// </summary>
	public enum TransitionKind
	{
		/// <summary>
		/// Transition to the next scene in the chapter.
		/// </summary>
		Next = 0,
		
		/// <summary>
		/// Switch to a different view.
		/// </summary>
		SwitchTo = 1,

		/// <summary>
		/// Apply changes form an operation into the scene without updating the state.
		/// </summary>
		Apply = 2,

		/// <summary>
		/// Transition to a scene for the current view.
		/// </summary>
		GoTo = 3,
		
		/// <summary>
		/// Revert to a previous scene.
		/// </summary>
		Revert = 4,

		/// <summary>
		/// Navigage to a different scene or object.
		/// </summary>
		Navigate = 5,

		/// <summary>
		/// Navigate to a different URL.
		/// </summary>
		Url = 6,

		/// <summary>
		/// Transition to the previously selected scene.
		/// </summary>
		Back = 7,

		/// <summary>
		/// Closes the current view and returns to the parent view.
		/// </summary>
		Close = 8,

		/// <summary>
		/// Closes all views and disconnects from the data source.
		/// </summary>
		Disconnected = 9
	}
}
