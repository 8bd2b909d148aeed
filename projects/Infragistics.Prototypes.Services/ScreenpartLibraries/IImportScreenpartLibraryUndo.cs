namespace Infragistics.Prototypes.Services.ScreenpartLibraries
{
    /// <summary>
    /// Takes back a finished screenpart library import.
    /// </summary>
    public interface IImportScreenpartLibraryUndo
    {
        bool TryUndoImport();
    }
}
