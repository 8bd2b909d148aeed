namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// Why sharing to a local folder failed.
    /// </summary>
    public enum LocalShareError
    {
        Unknown
    }
}
