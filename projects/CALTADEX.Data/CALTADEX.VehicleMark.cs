/*
 * Declares a vehicle mark entity stored in VehicleMarks and its reference type.
 */
using System.Runtime.Serialization;

namespace CALTADEX.Data;

[DataContract]
[DatabaseTable("VehicleMarks")]
public class VehicleMark : HierarchicalEntity
{
}

[DataContract]
public class VehicleMarkRef : HierarchicalEntityRef
{
}
