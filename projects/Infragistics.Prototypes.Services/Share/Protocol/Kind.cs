namespace Infragistics.Prototypes.Services.Share.Protocol
{
    /// <summary>
    /// What a share holds, as the share API names it.
    /// </summary>
    public enum Kind
    {
        Prototype,
        ScreenpartLibrary
    }
}
