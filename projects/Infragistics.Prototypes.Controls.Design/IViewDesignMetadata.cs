/*
 * View metadata flag on updating project default viewport settings.
 */
namespace Infragistics.Prototypes.Controls.Design
{
	public interface IViewDesignMetadata
	{
		bool UpdatesProjectDefaultViewportSettings { get;}
	}
}
