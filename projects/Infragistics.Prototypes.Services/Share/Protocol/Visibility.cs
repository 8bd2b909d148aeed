namespace Infragistics.Prototypes.Services.Share.Protocol
{
    /// <summary>
    /// Who may see a share.
    /// </summary>
    public enum Visibility
    {
        Public,
        Private
    }
}
