namespace Infragistics.Prototypes.Model.Views.Interactions
{
	/// <summary>
	/// A key frame of a scene as it runs in a scene instance.
	/// </summary>
	public interface IKeyFrameInstance
	{
		ISceneInstance SceneInstance { get; }

		string Id { get; }

		T GetSceneMapping<T>(T source) where T : Infragistics.Models.Data.DataObject;

		void SetSceneToInstance<T>(T source, T target) where T : Infragistics.Models.Data.DataObject;
	}
}
