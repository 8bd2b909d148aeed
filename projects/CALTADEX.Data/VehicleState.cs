/*
 * Planning availability states for a vehicle, exposed as data-contract enum members.
 */
using System.Runtime.Serialization;

namespace CALTADEX.Data
{
    [DataContract]
    public enum VehicleState
    {
        [EnumMember]
        AvailableForPlanning,

        [EnumMember]
        NotAvailableForPlanning
    }
}
