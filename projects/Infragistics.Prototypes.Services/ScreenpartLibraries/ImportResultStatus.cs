namespace Infragistics.Prototypes.Services.ScreenpartLibraries
{
    /// <summary>
    /// Outcome of a screenpart library import: success, or the step that failed.
    /// </summary>
    public enum ImportResultStatus
    {
        Succeed,
        UnpackingError,
        NoProjectFileFound,
        NoScreenpartsFound,
        LoadProjectError,
        LibraryIsNewerVersionThanApp,
        PrepareLibraryError,
        LibraryContentIsNewerVersionThanApp,
        PreparedLibraryLoadError,
        ProjectMergeError,
        ProjectIsReadonly,
        // Names that the libraries panel gives the outcomes above.
        Success = Succeed,
        DbVersionIncompatible = LibraryIsNewerVersionThanApp,
        ProtocolIncompatible = LibraryContentIsNewerVersionThanApp,
        PackEmpty = NoScreenpartsFound,
        PackMalformed = UnpackingError,
        PackNotFound = NoProjectFileFound,
        ApplicationError = LoadProjectError,
        InvalidDore = PrepareLibraryError,
        DestinationProjectConflict = ProjectMergeError
    }
}
