/*
 * Links a service area to a vehicle with an Assigned flag. The script adds a unique index so that,
 * among active rows, each vehicle-and-area pair occurs at most once.
 */
using System.Runtime.Serialization;

namespace CALTADEX.Data;

[DataContract]
[DatabaseTable("ServiceAreasToVehicles")]
[DatabaseScript(0, "index Vehicle,Area", """
	DROP INDEX IF EXISTS #TABLE_Veh_Area_idx;

	CREATE UNIQUE INDEX #TABLE_Veh_Area_idx
	ON #TABLE (!Vehicle, !Area) WHERE !Active = true;
""")]
public class ServiceAreaToVehicle : GuidDataObj
{
	[DataMember]
	[DatabaseField]
	public ServiceAreaRef Area = new();

	[DatabaseField]
	[DataMember]
	public VehicleRef Vehicle = new();

	[DatabaseField]
	[DataMember]
	public bool Assigned = false;

	public override void CopyFrom(DataObj Source)
	{
		base.CopyFrom(Source);
		ServiceAreaToVehicle Other = (ServiceAreaToVehicle)Source;
		// Both references are refilled in place rather than replaced with the source's objects.
		Area.CopyFrom(Other.Area);
		Vehicle.CopyFrom(Other.Vehicle);
		Assigned = Other.Assigned;
	}
}

[DataContract]
public class ServiceAreaToVehicleRef : GuidDataRef
{
}
