/*
 * Vehicle type entity mapped to the "VehicleTypes" table, adding no members of its own.
 */
using System.Runtime.Serialization;

namespace CALTADEX.Data
{
    [DataContract]
    [DatabaseTable("VehicleTypes")]
    public class VehicleType : HierarchicalEntity
    {
    }

}
