namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// A target used when returning from a scene.
    /// </summary>
    public class BackTargetViewModel : TargetViewModel
    {
        /// <summary>
        /// Creates a new instance of BackTargetViewModel.
        /// </summary>
        public BackTargetViewModel()
        {
        }
    }
}
