namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// Why a request to the share server failed.
    /// </summary>
    public enum ShareGeneralError
    {
        Unknown,
        UnkownError,
        Undefined,
        Unauthorized,
        Forbidden,
        NotFound,
        Gone,
        RequestTooLarge,
        GetShareKeyFailed,
        CanNotDefineKey,
        NotSupportWebApi
    }
}
