/*
 * Defines the data objects and reference wrappers for delivery routes, delivery tasks, task types
 * and invoice lines. DeliveryRouteRef reads a DeliveryRoute through its Object on every access and
 * turns its schedule, weight and volumes into display strings and colour brushes. DeliveryTask and
 * InvoiceLine are database-mapped records. Their CopyFrom copies field by field, and their lazily
 * built Ref objects forward properties back to the same instance. DeliveryTaskType supplies two
 * fixed task types with set Guids. DeliveryTaskRef compares its Type.Id against those Guids to
 * tell loading tasks from unloading tasks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using System.Windows;
namespace CALTADEX.Data
{
    /// <summary>
    /// Every member casts Object to DeliveryRoute when it is called. A reference whose Object is
    /// another type throws InvalidCastException on first use, not when it is built. TagEditor,
    /// TagMapper, CurrentColor and Sprite carry no DataMember, so DataContract serialization skips
    /// them.
    /// </summary>
    [DataContract]
    [Serializable()]
    public class DeliveryRouteRef : DocumentRef
    {
        public DeliveryRoute Obj { get { return (DeliveryRoute)Object; } }

        [Display(Name = "Транспорт:", Description = "Транспорт рейса.")]
        public VehicleRef Vehicle { get { return Obj.Vehicle; } }

        [Display(Name = "Заказы:", Description = "Заказы рейса.")]
        public List<RouteOrderLine> Orders { get { return Obj.Orders; } }

        public string DepartureStr
        {
            get
            {
                return Date.ToShortDateString() + " " + Date.ToString("HH:mm");
            } 
        }

        /// <summary>
        /// The return time is the last planned point's ArrivalTime plus StayTime, plus the
        /// DepartureTrack Duration when there is one. Example: arrival 16:40, stay 0:20, track 1:15
        /// gives 18:15. With no planned points it falls back to the route start Date. EndTimeStr
        /// repeats this calculation but shows only the time, so a change to one should be made to
        /// both.
        /// </summary>
        public string BackStr
        {
            get
            {
                var obj = (DeliveryRoute)Object;
                DateTime arrtime = obj.Date;
                if (obj.PlannedRoute.Count > 0)
                {
                    var point = obj.PlannedRoute[obj.PlannedRoute.Count - 1];
                    arrtime = point.ArrivalTime + point.StayTime;
                    if (point.DepartureTrack != null)
                        arrtime += point.DepartureTrack.Duration;
                }
                return arrtime.ToShortDateString() + " " + arrtime.ToString("HH:mm");
            }
        }

        [Display(Name = "Дата:", Description = "Дата начала рейса")]
        public string StartDateStr
        {
            get { return ((DeliveryRoute)Object).Date.ToShortDateString(); }
            // Convert.ToDateTime parses the value with the current culture and throws
            // FormatException on text it cannot read. Only the year, month and day are taken from
            // the input. The existing hour and minute are kept and seconds are reset to zero.
            // Unlike the StartTimeStr setter, it raises no change notification.
            set
            {
                DateTime d = Convert.ToDateTime(value);
                DateTime t = ((DeliveryRoute)Object).Date;
                ((DeliveryRoute)Object).Date = new DateTime(d.Year, d.Month, d.Day, t.Hour, t.Minute, 0);
            }
        }

        [Display(Name = "Начало:", Description = "Время начала рейса.")]
        public string StartTimeStr
        {
            get
            {
                var d = ((DeliveryRoute)Object).Date;
                return d.ToString("HH:mm");
            }
            set
            {
                // The input is split on ':'. Blank input gives 00:00, "9" gives 09:00 and "9:30"
                // gives 09:30. Parts after the second, as in "9:30:15", are ignored. A non-number,
                // or an out-of-range value such as "25:00" that the DateTime constructor rejects,
                // is caught. It is rethrown as a plain Exception with the ЧЧ:ММ message, and the
                // original exception is dropped.
                try
                {
                    int h = 0;
                    int m = 0;
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        var T = value.Split(':');
                        h = int.Parse(T[0]);
                        if (T.Length > 1)
                            m = int.Parse(T[1]);
                    }
                    var dt = ((DeliveryRoute)Object).Date;
                    dt = new DateTime(dt.Date.Year, dt.Date.Month, dt.Date.Day, h, m, 0);
                    ((DeliveryRoute)Object).Date = dt;
                    // The change is announced as "Date", not "StartTimeStr", so bindings on the
                    // time string refresh only if they also listen for Date.
                    NotifyPropertyChanged("Date");
                }
                catch
                {
                    throw new Exception("Введенное значение '" + value + "' не является временем в виде ЧЧ:ММ.");
                }
            }
        }

        [Display(Name = "Конец:", Description = "Время конца рейса.")]
        public string EndTimeStr
        {
            get
            {
                var obj = (DeliveryRoute)Object;
                var dt = obj.Date;
                if (obj.PlannedRoute.Count > 0)
                {
                    var point = obj.PlannedRoute[obj.PlannedRoute.Count - 1];
                    dt = point.ArrivalTime + point.StayTime;
                    if (point.DepartureTrack != null)
                        dt += point.DepartureTrack.Duration;
                }
                return dt.ToString("HH:mm");
            }
        }

        [Display(Name = "Вес:", Description = "Общая загрузка по весу.")]
        public double Weight
        {
            get { return ((DeliveryRoute)Object).Weight; }
            set { ((DeliveryRoute)Object).Weight = value; }
        }

        [Display(Name = "Вес:", Description = "Общая загрузка по весу.")]
        public string WeightStr
        {
            get
            {
                return ((DeliveryRoute)Object).Weight.ToString();
            }
        }

        [Display(Name = "Вес, %:", Description = "Процент загрузки по весу.")]
        public string WeightPercent
        {
            get
            {
                DeliveryRoute route = (DeliveryRoute)Object;
                // Capacity is scaled by 1000 before dividing, and a zero capacity returns an empty
                // string instead of dividing by zero. Example: capacity 1.5 and weight 1200 give
                // 1200 / 1500 = 0.8, shown as "(80.0 %)" in the current culture's P1 format.
                if (route.Vehicle.LoadCapacity == 0) return "";
                else return string.Format("({0:P1})", route.Weight / (route.Vehicle.LoadCapacity * 1000));
            }
        }

        /// <summary>
        /// The field is static, so all instances share one brush even though NormalLoadBrush is an
        /// instance property. The brush is created only when the getter runs on the UI dispatcher
        /// thread. Before that, a call from another thread gets null back.
        /// </summary>
        static object _NormalLoadBrush; // a Brush; object so the type loads with no UI runtime
        Brush NormalLoadBrush
        {
            get
            {
                if (Deployment.Current.Dispatcher.CheckAccess())
                    if (_NormalLoadBrush == null)
                        _NormalLoadBrush = new SolidColorBrush(Colors.Black);
                return (Brush)_NormalLoadBrush;
            }
        }
        static object _OverloadBrush; // a Brush; object so the type loads with no UI runtime
        static Brush OverloadBrush
        {
            get
            {
                if (Deployment.Current.Dispatcher.CheckAccess())
                    if (_OverloadBrush == null)
                        _OverloadBrush = new SolidColorBrush(Colors.Red);
                return (Brush)_OverloadBrush;
            }
        }
        public Brush WeightPercentBrush
        {
            get
            {
                DeliveryRoute route = (DeliveryRoute)Object;
                // This uses the same ×1000 threshold as WeightPercent, and a weight exactly equal
                // to capacity still counts as normal. With zero capacity, any positive weight
                // shows the overload brush while WeightPercent shows an empty string.
                if (route.Weight <= route.Vehicle.LoadCapacity * 1000)
                {
                    return NormalLoadBrush;
                }
                else
                {
                    return OverloadBrush;
                }
            }
        }

        public double Volume1
        {
            get
            { return Obj.Volume1; }
            set
            { Obj.Volume1 = value; }
        }

        public string Volume1Str
        {
            get
            {
                return string.Format("{0:F1}", Obj.Volume1);
            }
        }

        public string Volume1Percent
        {
            get
            {
                // Volumes are compared against BodyVolume directly, with no scaling. Example:
                // Volume1 12 and BodyVolume 16 show "(75.0 %)". A zero body volume returns an
                // empty string.
                if (Obj.Vehicle.BodyVolume == 0) return "";
                else return string.Format("({0:P1})", Obj.Volume1 / Obj.Vehicle.BodyVolume);
            }
        }

        public double Volume2
        {
            get
            { return Obj.Volume2; }
            set
            { Obj.Volume2 = value; }
        }

        public string Volume2Str
        {
            get
            {
                return string.Format("{0:F1}", Obj.Volume2);
            }
        }

        public string Volume2Percent
        {
            get
            {
                // Volume2 is measured against the same BodyVolume as Volume1.
                if (Obj.Vehicle.BodyVolume == 0) return "";
                else return string.Format("({0:P1})", Obj.Volume2 / Obj.Vehicle.BodyVolume);
            }
        }

        /// <summary>
        /// Orders are matched by Id, not by reference, so a different DeliveryOrderExRef instance
        /// for the same order is still found. This is a linear scan over all lines.
        /// </summary>
        public bool ContainsOrder(DeliveryOrderExRef Order)
        {
            foreach (RouteOrderLine l in Obj.Orders)
                if (l.Order.Id == Order.Id) return true;
            return false;
        }

        public void RemoveOrder(DeliveryOrderExRef Order)
        {
            // The loop runs backwards so RemoveAt does not shift lines that are still to be
            // visited. Every line with a matching Id is removed, duplicates included.
            for (int i = Obj.Orders.Count - 1; i >= 0; i--)
            {
                if (Obj.Orders[i].Order.Id == Order.Id)
                {
                    Obj.Orders.RemoveAt(i);
                }
            }
        }

        public Brush Volume1PercentBrush
        {
            get
            {
                // A volume equal to BodyVolume counts as normal. With a zero body volume, any
                // positive volume gets the overload brush.
                if (Obj.Volume1 <= Obj.Vehicle.BodyVolume)
                {
                    return NormalLoadBrush;
                }
                else
                {
                    return OverloadBrush;
                }
            }
        }

        public Brush Volume2PercentBrush
        {
            get
            {
                if (Obj.Volume2 <= Obj.Vehicle.BodyVolume)
                {
                    return NormalLoadBrush;
                }
                else
                {
                    return OverloadBrush;
                }
            }
        }

        public object TagEditor
        {
            get;
            set;
        }

        public object TagMapper
        {
            get;
            set;
        }

        /// <summary>
        /// The colour is stored boxed. Until it is set, CurrentColor returns default(Color), which
        /// has all four channels at zero.
        /// </summary>
        object _CurrentColor; // a Color; object so the type loads with no UI runtime
        public System.Windows.Media.Color CurrentColor
        {
            get { return _CurrentColor == null ? default(System.Windows.Media.Color) : (System.Windows.Media.Color)_CurrentColor; }
            set { _CurrentColor = value; }
        }

        public System.Windows.Media.Brush CurrentBrush
        {
            get
            {
                // A new SolidColorBrush is built on each read, unlike the cached load brushes. Two
                // reads therefore never return the same instance.
                return new SolidColorBrush(this.CurrentColor);
            }
        }
        public object Sprite
        {
            get;
            set;
        }
    }

    [Serializable()]
    [DataContract]
    [DatabaseScript(0, "index RawAdrGeocoding", @"
        DROP INDEX IF EXISTS #TABLE_RAG_idx;

        CREATE INDEX #TABLE_RAG_idx
        ON #TABLE (!Customer, !ADROriginalRaw) WHERE !ADRLocSetManually = true AND !ADRLocationLat <> 0 AND !ADRLocationLon <> 0;
    ")]
    [DatabaseTable("DeliveryTasks")]
    public class DeliveryTask : GuidDataObj
    {

        [DataMember]
        [DatabaseField]
        public int Index = 0;

        [DataMember]
        [DatabaseField]
        public DateTime StartDate;

        [DataMember]
        [DatabaseField]
        public DateTime EndDate;

        [DataMember]
        [DatabaseField]
        public DateTime StartTime;

        [DataMember]
        [DatabaseField]
        public DateTime EndTime;

        [DataMember]
        [DatabaseField]
        public TimeSpan StayTime;

        private DeliveryTaskRef _Ref = null;

        public DeliveryTaskRef Ref
        {
            get
            {
                // The reference is built once on first access and its Data is pointed back at this
                // instance. Later reads return the same DeliveryTaskRef.
                if (_Ref == null)
                {
                    _Ref = (DeliveryTaskRef)this.GetRef();
                    _Ref.Data = this;
                }
                return _Ref;
            }
        }

        /// <summary>
        /// Source must be a DeliveryTask, or the cast throws. Reference fields are copied into the
        /// instances this object already holds instead of being replaced, so anything holding those
        /// instances sees the new values. Child tasks are rebuilt as new DeliveryTask objects, each
        /// copied recursively, so the copy shares no task objects with Source. _Ref is not copied.
        /// </summary>
        public override void CopyFrom(DataObj Source)
        {
            base.CopyFrom(Source);
            DeliveryTask Other = (DeliveryTask)Source;
            this.Order.CopyFrom(Other.Order);
            this.Index = Other.Index;
            this.Parent.CopyFrom(Other.Parent);
            this.Customer.CopyFrom(Other.Customer);
            this.DeliveryPoint.CopyFrom(Other.DeliveryPoint);
            this.ADR.CopyFrom(Other.ADR);
            this.Type.CopyFrom(Other.Type);
            this.StartDate = Other.StartDate;
            this.EndDate = Other.EndDate;
            this.StartTime = Other.StartTime;
            this.EndTime = Other.EndTime;
            this.StayTime = Other.StayTime;
            this.Tasks.Clear();
            foreach (var t in Other.Tasks)
            {
                var nt = new DeliveryTask();
                nt.CopyFrom(t);
                this.Tasks.Add(nt);
            }
        }

        [DataMember]
        [DatabaseField]
        public DeliveryOrderExRef Order = new DeliveryOrderExRef();

        [DataMember]
        [DatabaseField]
        public DeliveryTaskRef Parent = new DeliveryTaskRef();

        [DataMember]
        [DatabaseField]
        public CustomerRef Customer = new CustomerRef();

        [DataMember]
        [DatabaseField]
        public DeliveryPointRef DeliveryPoint = new DeliveryPointRef();

        [DataMember]
        [DatabaseField]
        public AddressInfo ADR = new AddressInfo();

        [DataMember]
        [DatabaseField]
        public DeliveryTaskTypeRef Type = new DeliveryTaskTypeRef();

        /// <summary>
        /// Child tasks carry DataMember but no DatabaseField, so they travel in data contracts but
        /// are not stored in a column of this table.
        /// </summary>
        [DataMember]
        public List<DeliveryTask> Tasks = new List<DeliveryTask>();
    }

    [DataContract]
    public class DeliveryTaskRef : GuidDataRef
    {
        public DeliveryTask Obj { get { return (DeliveryTask)this.Object; } }

        public DeliveryOrderExRef Order { get { return Obj.Order; } }

        public int Index
        {
            get
            {
                return Obj.Index;
            }
            set
            {
                Obj.Index = value;
            }
        }

        public DeliveryTaskRef Parent { get { return Obj.Parent; } }
        public CustomerRef Customer
        {
            get
            {
                return Obj.Customer;
            }
            set
            {
                Obj.Customer = value;
            }
        }

        public DeliveryPointRef DeliveryPoint
        {
            get
            {
                return Obj.DeliveryPoint;
            }
            set
            {
                Obj.DeliveryPoint = value;
            }
        }

        public AddressInfo ADR
        {
            get
            {
                return Obj.ADR;
            }
            set
            {
                Obj.ADR = value;
            }
        }

        public DeliveryTaskTypeRef Type
        {
            get
            {
                return Obj.Type;
            }
        }

        public DateTime StartDate
        {
            get
            {
                return Obj.StartDate;
            }
            set
            {
                Obj.StartDate = value;
            }
        }

        public DateTime EndDate
        {
            get
            {
                return Obj.EndDate;
            }
            set
            {
                Obj.EndDate = value;
            }
        }

        public string DateWindowStr
        {
            get
            {
                // The comparison uses the full DateTime, time of day included. Two equal calendar
                // days with different times therefore show a range with the same date twice, such
                // as "05.03 - 05.03" in a short-date format.
                if (StartDate == EndDate)
                {
                    return StartDate.ToShortDateString();
                }
                else
                {
                    return StartDate.ToShortDateString() + " - " + EndDate.ToShortDateString();
                }
            }
        }

        public DateTime StartTime
        {
            get
            {
                return Obj.StartTime;
            }
            set
            {
                Obj.StartTime = value;
            }
        }

        public DateTime EndTime
        {
            get
            {
                return Obj.EndTime;
            }
            set
            {
                Obj.EndTime = value;
            }
        }

        public string TimeWindowStr
        {
            get
            {
                // Only the time-of-day parts are used, giving for example "08:00-12:30". The dates
                // are ignored here; DateWindowStr shows them.
                return StartTime.ToString("HH:mm") + "-" + EndTime.ToString("HH:mm");
            }
        }

        public TimeSpan StayTime
        {
            get
            {
                return Obj.StayTime;
            }
            set
            {
                Obj.StayTime = value;
            }
        }

        /// <summary>
        /// This exposes StayTime as a DateTime on DateTime.MinValue for editors that take a
        /// DateTime. A negative StayTime makes the getter throw ArgumentOutOfRangeException. The
        /// setter keeps only TimeOfDay, so a stay of 1 day 2 hours reads back as 02:00 after a
        /// round trip.
        /// </summary>
        public DateTime dtStayTime
        {
            get
            {
                return DateTime.MinValue + Obj.StayTime;
            }
            set
            {
                Obj.StayTime = value.TimeOfDay;
            }
        }

        public bool IsUpload
        {
            // The task's kind is decided by comparing Type.Id with the fixed Guid, not by the
            // Types enum value. A task type with Type = Load but another Id is therefore not
            // reported as loading.
            get { return Type.Id == DeliveryTaskType.LoadingTaskId; }
        }

        public bool IsUnload
        {
            get { return Type.Id == DeliveryTaskType.UnloadingTaskId; }
        }
    }

    [DataContract]
    [DatabaseTable("DeliveryTaskTypes")]
    public class DeliveryTaskType : Entity
    {
        /// <summary>
        /// EnumMember makes data contracts carry these values by name.
        /// </summary>
        [DataContract]
        public enum Types
        {
            [EnumMember]
            Other = 0,
            [EnumMember]
            Load = 1,
            [EnumMember]
            Unload = 2
        }

        [DatabaseField]
        [DataMember]
        public Types Type;

        public override void CopyFrom(DataObj Source)
        {
            base.CopyFrom(Source);

            DeliveryTaskType n = (DeliveryTaskType)Source;
            this.Type = n.Type;
        }

        /// <summary>
        /// These Ids connect the two persistent task types to IsUpload and IsUnload. Changing them
        /// stops stored tasks that use the old Ids from matching.
        /// </summary>
        public static Guid LoadingTaskId = Guid.Parse("FDD3B10F-1BC9-4869-B616-96643CC64DE8");
        public static Guid UnloadingTaskId = Guid.Parse("B271507C-FC0B-4372-9B8B-AE4A286FD167");

        public static DeliveryTaskType GetLoadingTaskType()
        {
            DeliveryTaskType d = new DeliveryTaskType();
            d.Id = LoadingTaskId;
            d.Type = Types.Load;
            d.Name = "TaskTypeDeparture";
            return d;
        }

        public static DeliveryTaskType GetUnloadingTaskType()
        {
            DeliveryTaskType d = new DeliveryTaskType();
            d.Id = UnloadingTaskId;
            d.Type = Types.Unload;
            d.Name = "TaskTypeArrival";
            return d;
        }

        /// <summary>
        /// The result always holds exactly two new instances, the loading type and the unloading
        /// type. Each call builds fresh objects rather than returning shared ones.
        /// </summary>
        public override List<DataObj> GetPersistentObjects()
        {
            List<DataObj> l = new List<DataObj>();
            l.Add(DeliveryTaskType.GetLoadingTaskType());
            l.Add(DeliveryTaskType.GetUnloadingTaskType());
            return l;
        }
    }

    [DataContract]
    public class DeliveryTaskTypeRef : EntityRef
    {
    }

    [DataContract]
    [DatabaseTable("InvoiceLines")]
    public class InvoiceLine : GuidDataObj
    {
        private InvoiceLineRef _Ref = null;

        public InvoiceLineRef Ref
        {
            get
            {
                if (_Ref == null)
                {
                    _Ref = (InvoiceLineRef)this.GetRef();
                    _Ref.Data = this;
                }
                return _Ref;
            }
        }

        /// <summary>
        /// Source must be an InvoiceLine. Order is copied into the existing reference instance, and
        /// the scalar fields are assigned directly. _Ref is not copied.
        /// </summary>
        public override void CopyFrom(DataObj Source)
        {
            base.CopyFrom(Source);
            InvoiceLine Other = (InvoiceLine)Source;
            this.Order.CopyFrom(Other.Order);
            this.Index = Other.Index;
            this.GoodDesc = Other.GoodDesc;
            this.Weight = Other.Weight;
            this.Volume1 = Other.Volume1;
            this.Volume2 = Other.Volume2;
        }

        [DataMember]
        [DatabaseField]
        public DeliveryOrderExRef Order = new DeliveryOrderExRef();

        [DataMember]
        [DatabaseField]
        public int Index = 0;

        [DataMember]
        [DatabaseField(250)]
        public string GoodDesc;

        [DataMember]
        [DatabaseField]
        public double Weight;

        [DataMember]
        [DatabaseField]
        public double Volume1;

        [DataMember]
        [DatabaseField]
        public double Volume2;
    }

    [DataContract]
    public class InvoiceLineRef : GuidDataRef
    {
        public InvoiceLine Obj { get { return (InvoiceLine)this.Object; } }

        public DeliveryOrderExRef Order { get { return Obj.Order; } }

        public int Index
        {
            get
            {
                return Obj.Index;
            }
            set
            {
                Obj.Index = value;
            }
        }

        public string GoodDesc
        {
            get
            {
                return Obj.GoodDesc;
            }
            set
            {
                Obj.GoodDesc = value;
                NotifyPropertyChanged("GoodDesc");
            }
        }

        public double Weight
        {
            get
            {
                return Obj.Weight;
            }
            // Setting Weight also announces "WeightStr", because the padded string is derived from
            // Weight and bindings on it would otherwise show a stale value.
            set
            {
                Obj.Weight = value;
                NotifyPropertyChanged("Weight");
                NotifyPropertyChanged("WeightStr");
            }
        }

        public string WeightStr
        {
            get
            {
                // The value is formatted to two decimals in the current culture, then left-padded
                // with spaces to width 8 for right alignment. Example: 12.5 becomes "12.50" (5
                // characters) with 3 spaces in front. Eight or more characters are returned
                // unpadded. F2 output is at least 4 characters, so the 8-space pad string is
                // always long enough. The setter discards its value.
                string pads = "        ",
                       ns = Weight.ToString("F2");
                if (ns.Length >= 8)
                    return ns;
                return pads.Substring(0, 8 - ns.Length) + ns;
            }
            set
            {
            }
        }

        public double Volume1
        {
            get
            {
                return Obj.Volume1;
            }
            set
            {
                Obj.Volume1 = value;
                NotifyPropertyChanged("Volume1");
                NotifyPropertyChanged("Volume1Str");
            }
        }

        public string Volume1Str
        {
            get
            {
                // Four decimals are right-aligned to width 9. Example: 0.25 becomes "0.2500" (6
                // characters) with 3 spaces in front. F4 output is at least 6 characters, so at
                // most 3 of the 8 pad spaces are ever needed. The setter discards its value.
                string pads = "        ",
                       ns = Volume1.ToString("F4");
                if (ns.Length >= 9)
                    return ns;
                return pads.Substring(0, 9 - ns.Length) + ns;
            }
            set
            {
            }
        }

        public double Volume2
        {
            get
            {
                return Obj.Volume2;
            }
            set
            {
                Obj.Volume2 = value;
                NotifyPropertyChanged("Volume2");
                NotifyPropertyChanged("Volume2Str");
            }
        }

        public string Volume2Str
        {
            get
            {
                // Volume2 uses the same four-decimal, width-9 padding as Volume1Str, so the two
                // columns line up.
                string pads = "        ",
                       ns = Volume2.ToString("F4");
                if (ns.Length >= 9)
                    return ns;
                return pads.Substring(0, 9 - ns.Length) + ns;
            }
            set
            {
            }
        }
    }
}
