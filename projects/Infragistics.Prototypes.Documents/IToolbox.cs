using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Documents
{
	/// <summary>
	/// Defines an interface for abstracting the drag-and-drop element from the implementation of the toolbox itself.
	/// </summary>
	public interface IToolbox
	{
		/// <summary>
		/// Gets the <see cref="DesignerServices"/> that the control was initialized with.
		/// </summary>
		DesignerServices Services { get; }
	}
}
