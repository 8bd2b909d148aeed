namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// What a share holds.
    /// </summary>
    public enum ShareKind
    {
        Prototype,
        ScreenpartLibrary,
        Documents,
        Screenpart,
        Library,
        AppShare
    }
}
