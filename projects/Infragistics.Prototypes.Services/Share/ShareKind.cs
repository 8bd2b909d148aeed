namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// What a share holds.
    /// </summary>
    public enum ShareKind
    {
        Prototype,
        ScreenpartLibrary,
        // Names that other callers give the two kinds above.
        Documents = Prototype,
        Screenpart = ScreenpartLibrary,
        Library = ScreenpartLibrary,
        AppShare = Prototype
    }
}
