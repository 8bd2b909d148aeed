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
        Cancelled
    }
}
