using System.Threading.Tasks;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	/// <summary>
	/// Loads child graphs - i.e. for screen parts 
	/// based on the current device and keyframe
	/// </summary>
	internal interface ISceneGraphLoader
	{
		/// <summary>
		/// Asynchronous: the child graph is produced for a single screen part instance.
		/// </summary>
		Task<SceneGraph> GetChildGraph(ScreenPartInstance screenPartInstance);
	}
}
