namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// State of a promotion: the result of registering it, and what the user did with it.
    /// </summary>
    public enum PromotionStatus
    {
        Invalid,
        Valid,
        ValidButNearExpiration,
        ValidButPostponed,
        NotSeen,
        Accepted,
        Postponed,
        Expired
    }
}
