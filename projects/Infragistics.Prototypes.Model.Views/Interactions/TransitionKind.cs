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
		// StatesMiniExplorer's kind for a transition that dismisses the view (it shows the Close popup, while its
		// Close shows the Back one); no command of the model makes it yet.
		Dismiss,
		// Names StatesPreview/StatesMiniExplorer use for the same kinds.
		NavigateTo = Navigate,
		OpenUrl = Url,
		Switch = SwitchTo
	}
}
