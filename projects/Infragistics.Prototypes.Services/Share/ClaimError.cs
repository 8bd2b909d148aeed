namespace Infragistics.Prototypes.Services.Share
{
    /// <summary>
    /// Why claiming a share was refused.
    /// </summary>
    public enum ClaimError
    {
        Unknown,
        AlreadyClaimedByDifferentUser
    }
}
