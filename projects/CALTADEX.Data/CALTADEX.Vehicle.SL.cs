/*
 * Describes a vehicle: registration, mark, capacity, body volume, start and running times, driver,
 * track colour, state and tags. It is stored in Vehicles, and the script adds a State index
 * limited to active rows. Tags are a sub-list of TagLink rows in VehiclesToTags, each pairing a
 * vehicle reference with a tag reference.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CALTADEX.Data;

[DataContract]
[DatabaseTable("Vehicles")]
[DatabaseScript(0, "index State", """
	DROP INDEX IF EXISTS #TABLE_State_idx;

	CREATE INDEX #TABLE_State_idx
	ON #TABLE (!State) WHERE !Active = true;
""")]
public class Vehicle : HierarchicalEntity
{
	[DatabaseTable("VehiclesToTags")]
	[DataContract]
	[Serializable]
	public class TagLink : GuidDataObj
	{
		[DatabaseField]
		[DataMember]
		public VehicleRef Vehicle = new();

		[DataMember]
		[DatabaseField]
		public TagRef Tag = new();
	}

	[DataMember]
	[NoORM]
	[DatabaseField]
	public VehicleState State;

	[DataMember]
	[DatabaseField(50)]
	public string RegistrationId;

	[DataMember]
	[DatabaseField]
	public VehicleMarkRef Mark = new();

	[DataMember]
	[DatabaseField]
	public double LoadCapacity;

	[DataMember]
	[DatabaseField]
	public double BodyVolume;

	[DataMember]
	[DatabaseField]
	public TimeSpan StartTime;

	[DataMember]
	[DatabaseField]
	public TimeSpan RunningTime;

	/// <summary>
	/// The SubLink argument matches the name of TagLink's Vehicle field.
	/// </summary>
	[DataMember]
	[SubLink("Vehicle")]
	public List<TagLink> Tags = new();

	[DataMember]
	[DatabaseField]
	public DriverRef Driver = new();

	[DataMember]
	[DatabaseField(50)]
	public string TrackColor;

	public override void CopyFrom(DataObj Source)
	{
		// This copies the scalar fields and refills Mark and Driver in place, while State and Tags
		// are left untouched.
		base.CopyFrom(Source);
		Vehicle Other = (Vehicle)Source;
		RegistrationId = Other.RegistrationId;
		Mark.CopyFrom(Other.Mark);
		LoadCapacity = Other.LoadCapacity;
		BodyVolume = Other.BodyVolume;
		StartTime = Other.StartTime;
		RunningTime = Other.RunningTime;
		Driver.CopyFrom(Other.Driver);
		TrackColor = Other.TrackColor;
	}
}
