/*
 * Types a scene instance that holds only its graph, leaving its scene unset.
 */
namespace Infragistics.Prototypes.Model.Views.Interactions
{
	public class CloseTarget : SceneInstance
	{
		public CloseTarget(SceneGraph graph) : base(graph)
		{
		}
	}
}
