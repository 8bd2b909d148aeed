namespace Infragistics.Prototypes.Controls.Design
{
	/// <summary>
	/// Represents design information about a <see cref="Model.Views.View"/> object.
	/// </summary>
	public interface IViewDesignMetadata
	{
		/// <summary>
		/// When this is true, the view's settings also update the project's default viewport
		/// settings.
		/// </summary>
		bool UpdatesProjectDefaultViewportSettings { get; } 
	}
}
