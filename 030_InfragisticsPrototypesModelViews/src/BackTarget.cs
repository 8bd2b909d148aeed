/*
 * Distinguishes a scene instance built from a graph alone, with no scene.
 */
namespace Infragistics.Prototypes.Model.Views.Interactions
{
	public class BackTarget : SceneInstance
	{
		public BackTarget(SceneGraph graph) : base(graph)
		{
		}
	}
}
