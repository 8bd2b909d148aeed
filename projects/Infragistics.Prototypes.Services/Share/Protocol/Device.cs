namespace Infragistics.Prototypes.Services.Share.Protocol
{
    /// <summary>
    /// The device a shared prototype is designed for.
    /// </summary>
    public enum Device
    {
        Desktop,
        Phone,
        Tablet,
        Browser
    }
}
