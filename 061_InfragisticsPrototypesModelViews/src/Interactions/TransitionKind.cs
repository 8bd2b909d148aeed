namespace Infragistics.Prototypes.Model.Views.Interactions
{
	/// <summary>
	/// Values are implicit starting at SwitchTo = 0, so reordering members changes their numbers.
	/// </summary>
	public enum TransitionKind
	{
		SwitchTo,
		Apply,
		GoTo,
		Revert,
		Navigate,
		ScreenPartNavigate,
		Url,
		Back,
		Close,
		Disconnected,
		Next,
		Forward,
		// Names 022 StatesPreview/StatesMiniExplorer use for the same kinds.
		NavigateTo = Navigate,
		OpenUrl = Url,
		Switch = SwitchTo
	}
}
