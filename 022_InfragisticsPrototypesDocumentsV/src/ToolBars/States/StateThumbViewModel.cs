namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Uses StateBoundViewModel unchanged, as a type distinct from SwitchToStateViewModel.
    /// </summary>
    public class StateThumbViewModel : StateBoundViewModel
    {

    }
}
