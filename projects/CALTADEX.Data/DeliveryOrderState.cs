using System.Runtime.Serialization;

namespace CALTADEX.Data
{
    /// <summary>
    /// Whether a delivery order can be planned or has been cancelled.
    /// </summary>
    [DataContract]
    public enum DeliveryOrderState
    {
        [EnumMember]
        ReadyForPlanning,

        [EnumMember]
        Cancelled,

        // Names the storage screens use for the states above (the wire names stay those above).
        Created = ReadyForPlanning,
        NotDelivered = ReadyForPlanning,
        Enabled = ReadyForPlanning,
        Disabled = Cancelled
    }
}
