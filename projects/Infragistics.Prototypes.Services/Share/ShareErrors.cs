namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// Codes a share operation reports through its onError callback besides the values of its own
    /// error enums (ShareGeneralError, ShareError, ClaimError, LocalShareError); negative, so they
    /// never equal one of those.
    /// </summary>
    public enum ShareErrors
    {
        Canceled = -1,
        InvalidUser = -2
    }
}
