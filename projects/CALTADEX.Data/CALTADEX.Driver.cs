/*
 * A driver record holding personal data and a licence number, plus a reference type that reads and
 * writes those fields on the wrapped driver. Before saving, the inherited Name is rebuilt from the
 * personal data.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace CALTADEX.Data;

[DatabaseTable("Drivers")]
[DataContract]
public class Driver : HierarchicalEntity
{
	[DataMember]
	[DatabaseField]
	public PersonalData PD = new();

	[DataMember]
	[DatabaseField(250)]
	public string DrivingLicense;

	public override void PackBeforeSave()
	{
		// Any Name set directly is overwritten here, and a blank last name gives an empty Name.
		Name = PD.GetShortName();
	}

	public override void CopyFrom(DataObj Source)
	{
		base.CopyFrom(Source);
		// The cast throws if Source is not a Driver, so the base copy has already run by then.
		Driver Other = (Driver)Source;
		PD.CopyFrom(Other.PD);
		DrivingLicense = Other.DrivingLicense;
	}
}

[DataContract]
public class DriverRef : HierarchicalEntityRef
{
	public PersonalData PD
	{
		get
		{
			return ((Driver)Object).PD;
		}
	}

	[Display(Name = "Водительское удостоверение:", Description = "Номер водительского удостоверения")]
	public string DrivingLicense
	{
		get { return ((Driver)Object).DrivingLicense; }
		set { ((Driver)Object).DrivingLicense = value; }
	}
}
