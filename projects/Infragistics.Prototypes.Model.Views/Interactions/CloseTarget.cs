/*
 * Scene instance adding nothing beyond the graph-taking SceneInstance constructor.
 */
namespace Infragistics.Prototypes.Model.Views.Interactions
{
	public class CloseTarget : SceneInstance
	{
		public CloseTarget(SceneGraph graph)
			: base(graph)
		{
		}
	}
}
