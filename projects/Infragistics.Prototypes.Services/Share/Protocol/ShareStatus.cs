namespace Infragistics.Prototypes.Services.Share.Protocol
{
    /// <summary>
    /// The status codes of the share server's replies (StatusReply.Status): 0 is success; a claim
    /// answers 1 when the share is already the caller's and 2 when another user holds it
    /// (as ClaimShareReply.Status).
    /// </summary>
    public static class ShareStatus
    {
        public const int OK = 0;

        public const int AlreadyExists = 1;

        public const int Forbidden = 2;
    }
}
