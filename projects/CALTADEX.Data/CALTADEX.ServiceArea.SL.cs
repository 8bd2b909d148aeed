/*
 * Defines a polygon area of allowed or banned kind, stored in ServiceAreas, plus a reference
 * wrapper that exposes its fields and point test to the tree UI. The script installs an
 * after-update trigger: when a row is saved with Active false, Active is also set to false on that
 * area's rows in ServiceAreasToVehicles. The reference derives its tree style and button
 * visibility from IsEmpty and IsNew.
 */
using System.Runtime.Serialization;
using System.Windows;

namespace CALTADEX.Data;

[DataContract]
[DatabaseTable("ServiceAreas")]
[DatabaseScript(0, "On delete", """
	CREATE OR REPLACE FUNCTION #TABLE_del_f() RETURNS TRIGGER AS
	$BODY$
	BEGIN

	UPDATE !ServiceAreasToVehicles
	SET !Active = false
	WHERE !Area = NEW.!Id AND NEW.!Active = false;

	RETURN NEW;

	END
	$BODY$
	LANGUAGE 'plpgsql';

	DROP TRIGGER IF EXISTS #TABLE_del ON #TABLE;

	CREATE TRIGGER #TABLE_del AFTER UPDATE
	ON #TABLE FOR EACH ROW EXECUTE PROCEDURE #TABLE_del_f();
""")]
public class ServiceArea : HierarchicalEntity
{
	/// <summary>
	/// Including, Excluding, Country and Region are aliases holding the same values as the two
	/// EnumMember entries, so each stored value has several names.
	/// </summary>
	[DataContract]
	public enum Types
	{
		[EnumMember]
		AllowedArea,
		[EnumMember]
		BannedArea,
		// Names the storage screens use (the wire names stay those above).
		Including = AllowedArea,
		Excluding = BannedArea,
		Country = AllowedArea,
		Region = BannedArea,
	}

	[DatabaseField]
	[DataMember]
	public Types Type;

	[DataMember]
	[DatabaseField(FieldProperties = DatabaseField.Properties.Blob)]
	public Polygon Area = new();

	public override void CopyFrom(DataObj Source)
	{
		base.CopyFrom(Source);
		ServiceArea Other = (ServiceArea)Source;
		Type = Other.Type;
		// The existing Area object is kept and filled through its own CopyFrom instead of the
		// field being reassigned.
		Area.CopyFrom(Other.Area);
	}
}

[DataContract]
public class ServiceAreaRef : HierarchicalEntityRef
{
	public ServiceArea Obj => (ServiceArea)Object;

	public ServiceArea.Types Type
	{
		get => Obj.Type;
		set => Obj.Type = value;
	}
	public Polygon Area
	{
		get => Obj.Area;
		set => Obj.Area = value;
	}

	public bool ContainsPoint(GeoPoint Pt)
	{
		return Area.ContainsPoint(Pt);
	}

	public Style NameTreeStyle
	{
		get
		{
			// An empty reference gets the top-level header style, and the as-cast yields null if
			// the resource is not a Style.
			return Application.Current.Resources[IsEmpty ? "TreeTopLevelHeaderTextBlockStyle" : "TreeHeaderTextBlockStyle"] as Style;
		}
	}

	public Visibility DeleteVisibility
	{
		get
		{
			 return IsEmpty ? Visibility.Collapsed : Visibility.Visible;
		}
	}

	public Visibility AssignVehiclesVisibility
	{
		get
		{
			// Vehicle assignment is hidden for an empty reference and for an area that is not yet
			// saved.
			return IsEmpty || IsNew ? Visibility.Collapsed : Visibility.Visible;
		}
	}

	public Visibility AddChildVisibility
	{
		get
		{
			return IsNew ? Visibility.Collapsed : Visibility.Visible;
		}
	}

	public object TagEditor;
}
