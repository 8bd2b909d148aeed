namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// The share operation that raised a ShareOperationException.
    /// </summary>
    public enum ShareOperation
    {
        Unknown,
        SignIn,
        Query,
        Search,
        Share,
        Claim,
        Delete,
        Local,
        LocalShare
    }
}
