namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// A target used for closing and returning from a standalone scene.
    /// </summary>
    public class CloseTargetViewModel : TargetViewModel
    {
        /// <summary>
        /// Creates a new instance of CloseTargetViewModel.
        /// </summary>
        public CloseTargetViewModel()
        {
        }
    }
}
