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
        Success,
        DbVersionIncompatible,
        ProtocolIncompatible,
        PackEmpty,
        PackMalformed,
        PackNotFound,
        ApplicationError,
        ProjectIsReadonly,
        InvalidDore,
        DestinationProjectConflict
    }
}
