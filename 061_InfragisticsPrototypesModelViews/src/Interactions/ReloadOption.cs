namespace Infragistics.Prototypes.Model.Views.Interactions
{
	/// <summary>
	/// None is zero, so default(ReloadOption) is None.
	/// </summary>
	public enum ReloadOption
	{
		None = 0,
		KeyFrame = 1,
		All = 2,
		// Names 022 SceneEditorServices uses: a forced reload, and the default that reloads only when
		// the edited key frame or transition (its trigger) differs.
		AlwaysReload = All,
		ReloadOnlyIfTriggerDifferent = None
	}
}
