/*
 * Maps single text cells of an import row onto fields. Each ColumnImporter subclass overrides Set
 * to convert the string with the inherited ParseDate, ParseTime or ParseDouble helpers or with
 * Guid.Parse. It writes the value into the row's delivery order, its arrival or departure task,
 * the departure customer or the vehicle. It then records the changed field names with
 * MarkFieldAsImported on the object that owns them. Each Set assumes the row's nested objects
 * already exist. Several importers write shared flags or copy whole objects, so the order in which
 * columns are applied can change the result.
 */
using System;
using System.Windows;
using System.Runtime.Serialization;

namespace CALTADEX.Data
{
	[DataContract]
	public class ArrivalDateToImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			// The marked name is a plain string, so renaming the field does not update it.
			Row.DeliveryOrder.ArrivalTask.EndDate = ParseDate(Str);
			Row.DeliveryOrder.ArrivalTask.MarkFieldAsImported("EndDate");
		}
	}

	[DataContract]
	public class ArrivalDeliveryPointRefImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			// Guid.Parse throws on an empty or malformed cell, which stops this Set before
			// anything is marked. Only the Id changes, and the task, not the point, is marked with
			// DeliveryPoint.
			Row.DeliveryOrder.ArrivalTask.DeliveryPoint.Id = Guid.Parse(Str);
			Row.DeliveryOrder.ArrivalTask.MarkFieldAsImported("DeliveryPoint");
		}
	}

	[DataContract]
	public class ArrivalLatImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			// LocSetManually follows whichever coordinate was written last: a latitude of 55.7
			// sets it true, but a longitude column of 0 applied afterwards sets it false again.
			Row.DeliveryOrder.ArrivalTask.ADR.Location.Lat = ParseDouble(Str);
			Row.DeliveryOrder.ArrivalTask.ADR.LocSetManually = Row.DeliveryOrder.ArrivalTask.ADR.Location.Lat != 0;
			// Besides the coordinate itself, the address and location null markers and the manual
			// flag are marked, since this Set touches all of them.
			Row.DeliveryOrder.ArrivalTask.MarkFieldAsImported("ADRIsNull");
			Row.DeliveryOrder.ArrivalTask.MarkFieldAsImported("ADRLocationIsNull");
			Row.DeliveryOrder.ArrivalTask.MarkFieldAsImported("ADRLocationLat");
			Row.DeliveryOrder.ArrivalTask.MarkFieldAsImported("ADRLocSetManually");
		}
	}

	[DataContract]
	public class ArrivalLonImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			// Mirrors the latitude importer; the Lon value alone decides LocSetManually when this
			// runs last.
			Row.DeliveryOrder.ArrivalTask.ADR.Location.Lon = ParseDouble(Str);
			Row.DeliveryOrder.ArrivalTask.ADR.LocSetManually = Row.DeliveryOrder.ArrivalTask.ADR.Location.Lon != 0;
			Row.DeliveryOrder.ArrivalTask.MarkFieldAsImported("ADRIsNull");
			Row.DeliveryOrder.ArrivalTask.MarkFieldAsImported("ADRLocationIsNull");
			Row.DeliveryOrder.ArrivalTask.MarkFieldAsImported("ADRLocationLon");
			Row.DeliveryOrder.ArrivalTask.MarkFieldAsImported("ADRLocSetManually");
		}
	}

	[DataContract]
	public class ArrivalPointImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			// Unlike the reference importer, the name is marked on the delivery point itself
			// rather than on the task.
			Row.DeliveryOrder.ArrivalTask.DeliveryPoint.Name = Str;
			Row.DeliveryOrder.ArrivalTask.DeliveryPoint.MarkFieldAsImported("Name");
		}
	}

	[DataContract]
	public class ArrivalStayTimeImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			var val = ParseTime(Str);
			// Only the time of day is kept. A parsed 1:30 on any date gives a stay of 1 hour 30
			// minutes, so stays of a day or more cannot come from this column.
			Row.DeliveryOrder.ArrivalTask.StayTime = val - val.Date;
			Row.DeliveryOrder.ArrivalTask.MarkFieldAsImported("StayTime");
		}
	}

	[DataContract]
	public class ArrivalTimeFromImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			// StartTime receives the whole parsed DateTime, date part included, unlike the stay
			// time above.
			Row.DeliveryOrder.ArrivalTask.StartTime = ParseTime(Str);
			Row.DeliveryOrder.ArrivalTask.MarkFieldAsImported("StartTime");
		}
	}

	[DataContract]
	public class ArrivalTimeToImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			Row.DeliveryOrder.ArrivalTask.EndTime = ParseTime(Str);
			Row.DeliveryOrder.ArrivalTask.MarkFieldAsImported("EndTime");
		}
	}

	[DataContract]
	public class DepartureAddressImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			// Both the working and the original raw text get the cell, and the address null marker
			// is recorded along with both text fields.
			Row.DeliveryOrder.DepartureTask.ADR.Raw = Str;
			Row.DeliveryOrder.DepartureTask.ADR.OriginalRaw = Str;
			Row.DeliveryOrder.DepartureTask.MarkFieldAsImported("ADRIsNull");
			Row.DeliveryOrder.DepartureTask.MarkFieldAsImported("ADRRaw");
			Row.DeliveryOrder.DepartureTask.MarkFieldAsImported("ADROriginalRaw");
		}
	}

	[DataContract]
	public class DepartureCustomerImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			// Writes to the row's separate departure customer, not to the task's customer; only
			// DepartureCustomerRefImporter copies it into the task.
			Row.DepartureCustomer.Name = Str;
			Row.DepartureCustomer.MarkFieldAsImported("Name");
		}
	}

	[DataContract]
	public class DepartureCustomerRefImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			Row.DepartureCustomer.Id = Guid.Parse(Str);
			// Copies the whole departure customer, so a name imported by DepartureCustomerImporter
			// reaches the task only if that column ran before this one.
			Row.DeliveryOrder.DepartureTask.Customer.CopyFrom(Row.DepartureCustomer);
			Row.DeliveryOrder.DepartureTask.MarkFieldAsImported("Customer");
		}
	}

	[DataContract]
	public class DepartureDateFromImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			Row.DeliveryOrder.DepartureTask.StartDate = ParseDate(Str);
			Row.DeliveryOrder.DepartureTask.MarkFieldAsImported("StartDate");
		}
	}

	[DataContract]
	public class DepartureDateToImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			Row.DeliveryOrder.DepartureTask.EndDate = ParseDate(Str);
			Row.DeliveryOrder.DepartureTask.MarkFieldAsImported("EndDate");
		}
	}

	[DataContract]
	public class DepartureDeliveryPointRefImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			Row.DeliveryOrder.DepartureTask.DeliveryPoint.Id = Guid.Parse(Str);
			Row.DeliveryOrder.DepartureTask.MarkFieldAsImported("DeliveryPoint");
		}
	}

	[DataContract]
	public class DepartureLatImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			Row.DeliveryOrder.DepartureTask.ADR.Location.Lat = ParseDouble(Str);
			// Same rule as on arrival: a zero latitude clears LocSetManually even if a longitude
			// set it.
			Row.DeliveryOrder.DepartureTask.ADR.LocSetManually = Row.DeliveryOrder.DepartureTask.ADR.Location.Lat != 0;
			Row.DeliveryOrder.DepartureTask.MarkFieldAsImported("ADRIsNull");
			Row.DeliveryOrder.DepartureTask.MarkFieldAsImported("ADRLocationIsNull");
			Row.DeliveryOrder.DepartureTask.MarkFieldAsImported("ADRLocationLat");
			Row.DeliveryOrder.DepartureTask.MarkFieldAsImported("ADRLocSetManually");
		}
	}

	[DataContract]
	public class DepartureLonImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			Row.DeliveryOrder.DepartureTask.ADR.Location.Lon = ParseDouble(Str);
			Row.DeliveryOrder.DepartureTask.ADR.LocSetManually = Row.DeliveryOrder.DepartureTask.ADR.Location.Lon != 0;
			Row.DeliveryOrder.DepartureTask.MarkFieldAsImported("ADRIsNull");
			Row.DeliveryOrder.DepartureTask.MarkFieldAsImported("ADRLocationIsNull");
			Row.DeliveryOrder.DepartureTask.MarkFieldAsImported("ADRLocationLon");
			Row.DeliveryOrder.DepartureTask.MarkFieldAsImported("ADRLocSetManually");
		}
	}

	[DataContract]
	public class DeparturePointImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			Row.DeliveryOrder.DepartureTask.DeliveryPoint.Name = Str;
			Row.DeliveryOrder.DepartureTask.DeliveryPoint.MarkFieldAsImported("Name");
		}
	}

	[DataContract]
	public class DepartureTimeFromImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			Row.DeliveryOrder.DepartureTask.StartTime = ParseTime(Str);
			Row.DeliveryOrder.DepartureTask.MarkFieldAsImported("StartTime");
		}
	}

	[DataContract]
	public class DepartureTimeToImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			Row.DeliveryOrder.DepartureTask.EndTime = ParseTime(Str);
			Row.DeliveryOrder.DepartureTask.MarkFieldAsImported("EndTime");
		}
	}

	[DataContract]
	public class OrderDateImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			// Sets the order's own Date, separate from the task date fields.
			Row.DeliveryOrder.Date = ParseDate(Str);
			Row.DeliveryOrder.MarkFieldAsImported("Date");
		}
	}

	[DataContract]
	public class OrderExternalIdImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			// ExternalId is stored as the raw string, without trimming or parsing.
			Row.DeliveryOrder.ExternalId = Str;
			Row.DeliveryOrder.MarkFieldAsImported("ExternalId");
		}
	}

	[DataContract]
	public class OrderVolume1Importer : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			Row.DeliveryOrder.Volume1 = ParseDouble(Str);
			Row.DeliveryOrder.MarkFieldAsImported("Volume1");
		}
	}

	[DataContract]
	public class OrderVolume2Importer : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			Row.DeliveryOrder.Volume2 = ParseDouble(Str);
			Row.DeliveryOrder.MarkFieldAsImported("Volume2");
		}
	}

	[DataContract]
	public class OrderWeightImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			Row.DeliveryOrder.Weight = ParseDouble(Str);
			Row.DeliveryOrder.MarkFieldAsImported("Weight");
		}
	}

	[DataContract]
	public class VehicleImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			Row.Vehicle.Name = Str;
			Row.Vehicle.MarkFieldAsImported("Name");
		}
	}

	[DataContract]
	public class VehicleLoadCapacityImporter : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			// The cell is divided by 1000 before storing, so "2500" gives 2.5.
			var val = ParseDouble(Str) / 1000;
			Row.Vehicle.LoadCapacity = val;
			Row.Vehicle.MarkFieldAsImported("LoadCapacity");
		}
	}

	[DataContract]
	public class VehicleVolume1Importer : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
			// Stored as BodyVolume and marked under that name.
			Row.Vehicle.BodyVolume = ParseDouble(Str);
			Row.Vehicle.MarkFieldAsImported("BodyVolume");
		}
	}

	[DataContract]
	public class VehicleVolume2Importer : ColumnImporter
	{
		public override void Set(ImportDataRow Row, string Str)
		{
		}
	}
}
