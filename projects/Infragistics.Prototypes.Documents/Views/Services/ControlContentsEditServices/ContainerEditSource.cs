/*
 * Lists the sources passed to the root container calls Initialize, Resume, Activate, Suspend and
 * Dispose.
 */
namespace Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices
{
    public enum ContainerEditSource
    {
        UndoRedo,
        UserInteractive,
        ElementsAndLayers,
        Other,
        None
    }
}
