namespace Infragistics.Prototypes.Model.Views
{
	/// <summary>
	/// Strategy for allowing a zoomable element to scroll content.
	/// </summary>
	public enum Scroll
	{
		/// <summary>No autoscrolling when content is larger than the container.</summary>
		None,

		/// <summary>Horizontal and vertical autoscrolling.</summary>
		Both,

		/// <summary>Only horizontal autoscrolling.</summary>
		Horizontal,

		/// <summary>Only vertical autoscrolling.</summary>
		Vertical
	}
}
