/*
 * Data classes for delivery planning: sort settings, update scripts, a validation base class,
 * customers, delivery orders, delivery points and routes, most marked for data-contract
 * serialization and mapped to database tables through attributes. Delivery orders and routes keep
 * a form for editing and transport and a separate form for storage; PackBeforeSave turns the first
 * into the second before a save, and UnpackAfterLoad turns it back after a load. Orders hold their
 * tasks as a tree of primary tasks with sub-tasks and store them as one flat list. Routes store
 * their planned points inside a single blob-held wrapper object.
 */
namespace CALTADEX.Data
{
    using System;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Windows.Controls;

    #region sorting

    /// <summary>
    /// Holds the fields a list is sorted by, and lets a caller read, set or remove one field's
    /// direction by name through the indexer.
    /// </summary>
    [DataContract]
    public class Sorting
    {
        [DataMember]
        public List<SortingField> Fields = new List<SortingField>();

        public void Clear()
        {
            Fields.Clear();
        }

        /// <summary>
        /// Reading gives the direction of the first entry with this name, or null if there is none.
        /// Writing a value updates that entry or appends a new one at the end; writing null removes
        /// the entry. For example, setting ["Weight"] = Descending on an empty list adds one entry,
        /// and setting ["Weight"] = null afterwards removes it again.
        /// </summary>
        public SortingField.SortingDirection? this[string FieldName]
        {
            get
            {
                foreach (SortingField F in Fields)
                    if (F.FieldName == FieldName)
                        return F.Direction;
                return null;
            }
            set
            {
                foreach (SortingField F in Fields)
                    if (F.FieldName == FieldName)
                    {
                        // The loop returns right after Remove, so the enumeration never goes on
                        // over the changed list, which would throw.
                        if (!value.HasValue)
                            Fields.Remove(F);
                        else
                            F.Direction = value.Value;
                        return;
                    }
                // Writing null for a name that is not in the list is a no-op, so nothing is
                // appended.
                if (!value.HasValue)
                    return;
                Fields.Add(new SortingField { FieldName = FieldName, Direction = value.Value });
            }
        }
    }

    [DataContract]
    public class SortingField
    {
        [DataMember]
        public string FieldName;
        [DataMember]
        public SortingDirection Direction;

        /// <summary>
        /// The alias members share the numeric values of Ascending and Descending, so a value
        /// parsed from an alias is equal to the main member and serializes under its name.
        /// </summary>
        [DataContract]
        public enum SortingDirection 
        {
            [EnumMember]
            None,
            [EnumMember]
            Ascending,
            [EnumMember]
            Descending,
            // Names the storage screens use (the wire names stay those above).
            ASC = Ascending,
            Asc = Ascending,
            Ascensing = Ascending,
            DESC = Descending
        }
    }

    #endregion

    #region matrtxes

    /// <summary>
    /// One row of the UpdateScripts table, keyed by the string Id, with the script body in Text.
    /// </summary>
    [DataContract]
    [DatabaseTable("UpdateScripts")]
    public class UpdateScript : DataObj
    {
        [PrimaryKey]
        [DataMember]
        [DatabaseField]
        public string Id;
        [DatabaseField]
        [DataMember]
        public string Text;
    }

    #endregion

    #region Validation

    /// <summary>
    /// Base class for objects that raise property-change notices and report validation errors
    /// through INotifyDataErrorInfo. A rule is a delegate that returns null when the property is
    /// valid, and any non-null object as its error. Errors are kept per property and per rule.
    /// PrepareValidation has to run before AddValidationRule, because it creates the dictionaries
    /// that AddValidationRule writes into.
    /// </summary>
    [DataContract]
    public class ValidableObject: INotifyPropertyChanged, INotifyDataErrorInfo
    {
        #region NotifyChanges

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
        #region Validation

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Returns null before PrepareValidation has run or while validation is disabled. It
        /// returns an empty list for a property with no rules or no recorded errors. Otherwise it
        /// returns the current errors in the order their rules were added. The method reads stored
        /// results and does not re-run the rules.
        /// </summary>
        public System.Collections.IEnumerable GetErrors(string Property)
        {
            if (Errors == null)
                return null;
            if (!ValidationEnabled)
                return null;
            List<object> Res = new List<object>();
            Dictionary<Func<object>, object> E = null;
            if (!Errors.TryGetValue(Property, out E))
                return Res;
            List<Func<object>> Goals = null;
            if (!Validators.TryGetValue(Property, out Goals))
                return Res;
            foreach (Func<object> Goal in Goals)
            {
                object V = null;
                if (E.TryGetValue(Goal, out V))
                    Res.Add(V);
            }
            return Res;
        }

        /// <summary>
        /// Re-runs every property's rules through PropertyValid, so reading it can raise
        /// ErrorsChanged. It is false when PrepareValidation has not run.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                bool Res = false;
                if (Validators == null)
                    return Res;
                foreach (string Property in Validators.Keys)
                    if (!PropertyValid(Property))
                        Res = true;
                return Res;
            }
        }

        public bool ValidationEnabled
        {
            get
            {
                return _ValidationEnabled;
            }
            set
            {
                _ValidationEnabled = value;
                // Turning validation off drops all stored errors and raises ErrorsChanged for each
                // property that has rules, so bound views clear their error marks. Turning it back
                // on does not re-run any rules.
                if (!value && Errors != null)
                {
                    Errors.Clear();
                    foreach (string Property in Validators.Keys)
                        if (ErrorsChanged != null)
                            ErrorsChanged(this, new DataErrorsChangedEventArgs(Property));
                }
            }
        }
        private bool _ValidationEnabled = true;

        /// <summary>
        /// Property name mapped to its rules, in the order they were added; both this and Errors
        /// stay null until PrepareValidation runs.
        /// </summary>
        Dictionary<string, List<Func<object>>> Validators;
        /// <summary>
        /// Property name mapped to a dictionary from rule delegate to that rule's current non-null
        /// error; a rule that passes has no entry.
        /// </summary>
        Dictionary<string, Dictionary<Func<object>, object>> Errors;

        /// <summary>
        /// Runs the property's rules, then reports whether none of them left an error. It is true
        /// while validation is disabled and for a property that has never been validated.
        /// </summary>
        public bool PropertyValid(string Property)
        {
            if (!ValidationEnabled)
                return true;
            ValidateProperty(Property);
            Dictionary<Func<object>, object> E = null;
            if (Errors == null || !Errors.TryGetValue(Property, out E))
                return true;
            return E.Count == 0;
        }

        /// <summary>
        /// Creates empty rule and error stores and hooks the object's own PropertyChanged. After
        /// this, every NotifyPropertyChanged call re-validates the named property.
        /// </summary>
        public virtual void PrepareValidation()
        {
            Validators = new Dictionary<string, List<Func<object>>>();
            Errors = new Dictionary<string, Dictionary<Func<object>, object>>();
            this.PropertyChanged += new PropertyChangedEventHandler(ValidableObject_PropertyChanged);
        }

        /// <summary>
        /// A property may have several rules. Each one is stored under its delegate, so the same
        /// delegate added twice runs twice but keeps only one error entry.
        /// </summary>
        public void AddValidationRule(string Property, Func<object> Rule)
        {
            List<Func<object>> P = null;
            if (!Validators.TryGetValue(Property, out P))
            {
                P = new List<Func<object>>();
                Validators.Add(Property, P);
            }
            P.Add(Rule);
        }

        void ValidableObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValidateProperty(e.PropertyName);
        }

        /// <summary>
        /// Runs each rule of the property, replaces its stored error, and raises ErrorsChanged once
        /// at the end if any result differs by reference from the one stored before. Example: a
        /// rule that returned null both times leaves W false, so no event is raised.
        /// </summary>
        public void ValidateProperty(string Property)
        {
            if (Validators == null)
                return;
            if (!ValidationEnabled)
                return;
            List<Func<object>> R = null;
            if (!Validators.TryGetValue(Property, out R))
                return;
            Dictionary<Func<object>, object> E = null;
            if (!Errors.TryGetValue(Property, out E))
            {
                E = new Dictionary<Func<object>, object>();
                Errors.Add(Property, E);
            }
            bool W = false;
            foreach(Func<object> Goal in R)
            {
                object Res = Goal();
                object Old = null;
                // The old entry is removed before the new result is added, so Add never meets a
                // key that is already there.
                if (E.TryGetValue(Goal, out Old))
                    E.Remove(Goal);
                W |= Old != Res;
                if (Res != null)
                    E.Add(Goal, Res);
            }
            if (W)
                if (ErrorsChanged != null)
                    ErrorsChanged(this, new DataErrorsChangedEventArgs(Property));
        }

        #endregion
    }

    #endregion Validation

    /// <summary>
    /// Customer record in the Customers table; it adds no fields to its hierarchical base.
    /// </summary>
    [Serializable]
    [DataContract]
    [DatabaseTable("Customers")]
    public class Customer : HierarchicalEntity
    {
        public override void CopyFrom(DataObj Source)
        {
            base.CopyFrom(Source);
            Customer P = (Customer)Source;
        }
    }

    [Serializable]
    [DataContract]
    public class CustomerRef : HierarchicalEntityRef
    {
    }

    /// <summary>
    /// Base for delivery operations. Each member returns an empty value (empty strings, zero
    /// weights and volumes, DateTime.MinValue, a new GeoPoint), and subclasses override the ones
    /// they support.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DeliveryOperation
    {
        public virtual string Customer
        {
            get
            {
                return "";
            }
        }

        public virtual string Address
        {
            get
            {
                return "";
            }
        }

        public virtual GeoPoint Location
        {
            get
            {
                return new GeoPoint();
            }
        }

        public virtual double UpWeight
        {
            get
            {
                return 0;
            }
        }

        public virtual double DownWeight
        {
            get
            {
                return 0;
            }
        }

        public virtual double UpVolume
        {
            get
            {
                return 0;
            }
        }

        public virtual double DownVolume
        {
            get
            {
                return 0;
            }
        }

        public virtual DateTime StartTime
        {
            get
            {
                return DateTime.MinValue;
            }
        }

        public virtual DateTime EndTime
        {
            get
            {
                return DateTime.MinValue;
            }
        }

        public virtual TimeSpan StayTime
        {
            get
            {
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Builds a new object of the caller's runtime type through its parameterless constructor,
        /// so a subclass without one throws here.
        /// </summary>
        public virtual DeliveryOperation NewObj()
        {
            return (DeliveryOperation)Activator.CreateInstance(this.GetType());
        }

        public virtual void CopyFrom(DeliveryOperation Source)
        {
        }
    }

    /// <summary>
    /// Delivery order header. The DatabaseScript attribute recreates a partial index on State that
    /// covers only active rows.
    /// </summary>
    [Serializable]
    [DataContract]
    [DatabaseTable("DeliveryOrdersEx")]
    [DatabaseScript(0, "index State", @"
        DROP INDEX IF EXISTS #TABLE_State_idx;

        CREATE INDEX #TABLE_State_idx
        ON #TABLE (!State) WHERE !Active = true;
    ")]
    public class DeliveryOrderEx : Document
    {
        [DataMember]
        [DatabaseField(50)]
        [ImportKey(0)]
        public string ExternalId;
        [DataMember]
        [DatabaseField]
        public double Weight;
        [DataMember]
        [DatabaseField]
        public double Volume1;
        [DataMember]
        [DatabaseField]
        public double Volume2;
        /// <summary>
        /// Flat stored form of the task tree, filled by PackBeforeSave and emptied by
        /// UnpackAfterLoad; it carries no DataMember, so it is not part of the data contract.
        /// </summary>
        [SubLink("Order"), SubOrderBy("Index")]
        public List<DeliveryTask> Tasks = new List<DeliveryTask>();
        /// <summary>
        /// Stored in the table but marked NoORM and not a DataMember, so it is left out of the data
        /// contract.
        /// </summary>
        [DatabaseField]
        [NoORM]
        public DeliveryOrderState State = DeliveryOrderState.ReadyForPlanning;
        [DatabaseField]
        [DataMember]
        public DeliveryOrderGeoState GeoState = DeliveryOrderGeoState.FullyGeocoded;
        [DatabaseField]
        public string Customer;
        [DatabaseField]
        [DataMember]
        public CustomerRef Carrier = new CustomerRef();
        /// <summary>
        /// Working tree of primary tasks, each holding its sub-tasks in its own Tasks list; it is a
        /// DataMember but not a database field, so it reaches storage only through Tasks.
        /// </summary>
        [DataMember]
        public List<DeliveryTask> PrimaryTasks = new List<DeliveryTask>();
        /// <summary>
        /// PrimaryTask and SecondaryTask are stored references to the first and second primary
        /// task, set by PackBeforeSave.
        /// </summary>
        [DatabaseField]
        public DeliveryTaskRef PrimaryTask = new DeliveryTaskRef();
        [DatabaseField]
        public DeliveryTaskRef SecondaryTask = new DeliveryTaskRef();
        [SubOrderBy("Index"), SubLink("Order")]
        [DataMember]
        public List<InvoiceLine> InvoiceLines = new List<InvoiceLine>();

        /// <summary>
        /// Deep-copies the task tree and invoice lines into new objects and copies Carrier into the
        /// existing reference. Tasks, State, GeoState, Customer and the primary/secondary task
        /// references are not copied.
        /// </summary>
        public override void CopyFrom(DataObj Source)
        {
            base.CopyFrom(Source);
            DeliveryOrderEx O = (DeliveryOrderEx)Source;
            this.ExternalId = O.ExternalId;
            this.Carrier.CopyFrom(O.Carrier);
            this.Weight = O.Weight;
            this.Volume1 = O.Volume1;
            this.Volume2 = O.Volume2;
            this.PrimaryTasks.Clear();
            foreach (DeliveryTask T in O.PrimaryTasks)
            {
                DeliveryTask R = new DeliveryTask();
                R.CopyFrom(T);
                PrimaryTasks.Add(R);
            }
            // InvoiceLines may be null on either side, so the target list is recreated or cleared
            // and a null source list leaves it empty.
            if (InvoiceLines == null)
            {
                InvoiceLines = new List<InvoiceLine>();
            }
            else
            {
                InvoiceLines.Clear();
            }            
            if (O.InvoiceLines != null)
            {
                foreach (InvoiceLine IL in O.InvoiceLines)
                {
                    InvoiceLine Wil = new InvoiceLine();
                    Wil.CopyFrom(IL);
                    InvoiceLines.Add(Wil);
                }
            }
        }

        /// <summary>
        /// An order can be imported when the base allows it or when it has a non-blank ExternalId.
        /// </summary>
        public override bool CanImport
        {
            get
            {
                if (base.CanImport)
                    return true;
                return !String.IsNullOrWhiteSpace(this.ExternalId);
            }
        }

        /// <summary>
        /// Sets GeoState to the lowest GeoState among the addresses of the root tasks in Tasks
        /// (those with an empty Parent), comparing the enum by its numeric value. It stays
        /// FullyGeocoded when Tasks is empty. It reads Tasks, so it gives a current result only
        /// after PackBeforeSave has rebuilt that list.
        /// </summary>
        public void CalcGeoState()
        {
            GeoState = DeliveryOrderGeoState.FullyGeocoded;
            foreach (DeliveryTask T in Tasks)
            {
                if (!T.Parent.IsEmpty)
                {
                    continue;
                }
                DeliveryOrderGeoState S = T.ADR.GeoState;
                if (S < GeoState)
                    GeoState = S;
            }
        }

        /// <summary>
        /// Flattens PrimaryTasks into Tasks, numbering Index in depth-first order and pointing each
        /// sub-task's Parent at its primary task. Example: primaries A with sub-tasks a1 and a2,
        /// then B with none, give Tasks A(0), a1(1), a2(2), B(3), with PrimaryTask A and
        /// SecondaryTask B. PrimaryTasks is then cleared, so the order holds only the flat form
        /// until UnpackAfterLoad runs.
        /// </summary>
        public override void PackBeforeSave()
        {
            int I = 0;
            Tasks = new List<DeliveryTask>();
            PrimaryTask = new DeliveryTaskRef();
            SecondaryTask = new DeliveryTaskRef();
            foreach (DeliveryTask P in this.PrimaryTasks)
            {
                // A primary task's Parent is cleared, because an empty Parent is how
                // UnpackAfterLoad and CalcGeoState recognize a primary task.
                P.Parent.Clear();
                DataRef Pr = P.GetRef();
                P.Index = I++;
                Tasks.Add(P);
                foreach (DeliveryTask S in P.Tasks)
                {
                    S.Parent.CopyFrom(Pr);
                    S.Index = I++;
                    Tasks.Add(S);
                }
            }
            if (PrimaryTasks.Count > 0)
            {
                PrimaryTask.CopyFrom(PrimaryTasks[0]);
                if (PrimaryTasks.Count > 1)
                {
                    SecondaryTask.CopyFrom(PrimaryTasks[1]);
                }
            }
            PrimaryTasks.Clear();
            CalcGeoState();
        }

        /// <summary>
        /// Rebuilds the tree from Tasks. A task with an empty Parent starts a new primary, and each
        /// other task is attached to the most recent primary, so sub-tasks have to follow their
        /// primary in list order, as PackBeforeSave writes them. A sub-task that appears before any
        /// primary is not attached. Tasks is cleared afterwards.
        /// </summary>
        public override void UnpackAfterLoad()
        {
            PrimaryTasks.Clear();
            DeliveryTask P = null;
            foreach (DeliveryTask T in Tasks)
            {
                if (T.Parent.IsEmpty)
                {
                    P = T;
                    this.PrimaryTasks.Add(P);
                }
                else
                {
                    if (P != null)
                    {
                        P.Tasks.Add(T);
                    }
                }
            }
            Tasks.Clear();
        }
    }

    /// <summary>
    /// Reference to a delivery order that exposes the loaded order's values as properties. Each
    /// property goes through Obj, which casts the loaded Object.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DeliveryOrderExRef : DocumentRef
    {
        public object MapTag;
        public DeliveryRouteRef Route;

        public DeliveryOrderEx Obj
        {
            get
            {
                return (DeliveryOrderEx)Object;
            }
        }

        /// <summary>
        /// Shows ExternalId, or the order's AutoNumber when ExternalId is blank; the setter ignores
        /// what it is given.
        /// </summary>
        public string Number
        {
            get
            {
                if (String.IsNullOrWhiteSpace(Obj.ExternalId))
                    return Obj.AutoNumber.ToString();
                return Obj.ExternalId;
            }
            set
            {
            }
        }

        public string ExternalId
        {
            get
            {
                return Obj.ExternalId;
            }
            set
            {
                Obj.ExternalId = value;
            }
        }

        public double Weight
        {
            get
            {
                return Obj.Weight;
            }
            set
            {
                Obj.Weight = value;
            }
        }

        /// <summary>
        /// Formats Weight with two decimals, right-aligned and padded with spaces to at least 8
        /// characters. Example: 12.5 gives "12.50", five characters, so three spaces go in front.
        /// Longer values are returned whole. The setter throws if the text does not parse as a
        /// number.
        /// </summary>
        public string WeightStr
        {
            get
            {
                string W = "        ";
                string V = Weight.ToString("F2");
                if (V.Length >= 8)
                    return V;
                return W.Substring(0, 8 - V.Length) + V;
            }
            set
            {
                Weight = Double.Parse(value);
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
            }
        }

        /// <summary>
        /// Same padding as WeightStr, but with four decimals and a width of 9. Since F4 always
        /// yields at least six characters, the padding needs at most three of the eight spaces.
        /// Example: 0.5 gives "   0.5000".
        /// </summary>
        public string Volume1Str
        {
            get
            {
                string W = "        ";
                string V = Volume1.ToString("F4");
                if (V.Length >= 9)
                    return V;
                return W.Substring(0, 9 - V.Length) + V;
            }
            set
            {
                Volume1 = Double.Parse(value);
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
            }
        }

        public string Volume2Str
        {
            get
            {
                string W = "        ";
                string V = Volume2.ToString("F4");
                if (V.Length >= 9)
                    return V;
                return W.Substring(0, 9 - V.Length) + V;
            }
            set
            {
                Volume2 = Double.Parse(value);
            }
        }

        public CustomerRef Carrier
        {
            get
            {
                return Obj.Carrier;
            }
        }

        public List<DeliveryTask> PrimaryTasks
        {
            get
            {
                return Obj.PrimaryTasks;
            }
        }

        public List<InvoiceLine> InvoiceLines
        {
            get
            {
                return Obj.InvoiceLines;
            }
        }

        /// <summary>
        /// The first primary task whose type is the loading task type; when there is none, a new
        /// empty reference.
        /// </summary>
        public DeliveryTaskRef DepartureTask
        {
            get
            {
                Guid LoadingTypeId = DeliveryTaskType.GetLoadingTaskType().Id;
                foreach (DeliveryTask T in Obj.PrimaryTasks)
                {
                    if (T.Type.Id == LoadingTypeId)
                    {
                        return T.Ref;
                    }
                }
                return new DeliveryTaskRef();
            }
        }

        /// <summary>
        /// The first primary task whose type is the unloading task type; when there is none, a new
        /// empty reference. Location and Customer below are both read through this task.
        /// </summary>
        public DeliveryTaskRef ArrivalTask
        {
            get
            {
                Guid UnloadingTypeId = DeliveryTaskType.GetUnloadingTaskType().Id;
                foreach (DeliveryTask T in Obj.PrimaryTasks)
                {
                    if (T.Type.Id == UnloadingTypeId)
                    {
                        return T.Ref;
                    }
                }
                return new DeliveryTaskRef();
            }
        }

        public GeoPoint Location
        {
            get
            {
                return ArrivalTask.ADR.Location;
            }
        }

        public CustomerRef Customer
        {
            get
            {
                return ArrivalTask.Customer;
            }
        }
    }

    /// <summary>
    /// Delivery point in the DeliveryPoints table, with its customer and address.
    /// </summary>
    [Serializable]
    [DataContract]
    [DatabaseTable("DeliveryPoints")]
    public class DeliveryPoint : HierarchicalEntity
    {
        [DataMember]
        [DatabaseField]
        public CustomerRef Customer = new CustomerRef();
        [DataMember]
        [DatabaseField]
        public AddressInfo ADR = new AddressInfo();

        /// <summary>
        /// Copies into the existing Customer and ADR objects rather than replacing them.
        /// </summary>
        public override void CopyFrom(DataObj Source)
        {
            base.CopyFrom(Source);
            DeliveryPoint P = (DeliveryPoint)Source;
            this.Customer.CopyFrom(P.Customer);
            this.ADR.CopyFrom(P.ADR);
        }
    }

    [Serializable]
    [DataContract]
    public class DeliveryPointRef : EntityRef
    {
        /// <summary>
        /// Hides the base Obj with a version that returns the loaded object as a DeliveryPoint.
        /// </summary>
        new public DeliveryPoint Obj
        {
            get
            {
                return (DeliveryPoint)Object;
            }
        }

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
    }

    /// <summary>
    /// Delivery route for one vehicle. The delete script marks the route's order lines as inactive
    /// rather than removing them.
    /// </summary>
    [DataContract, DatabaseTable("DeliveryRoutes"), DeleteScript(@"
        UPDATE !RouteOrderLines SET !RouteActive = false
        WHERE
        !Route = :Id;
    ")]
    public class DeliveryRoute : Document
    {
        [DatabaseField]
        [DataMember]
        public VehicleRef Vehicle = new VehicleRef();
        [DataMember]
        [DatabaseField]
        public double Weight;
        [DataMember]
        [DatabaseField]
        public double Volume1;
        [DataMember]
        [DatabaseField]
        public double Volume2;
        [SubOrderBy("Index"), SubLink("Route")]
        [DataMember]
        public List<RouteOrderLine> Orders = new List<RouteOrderLine>();
        /// <summary>
        /// Working list of planned points; it is not a database field and is stored only through
        /// the Route blob.
        /// </summary>
        [DataMember]
        public List<PlannedRoutePoint> PlannedRoute = new List<PlannedRoutePoint>();
        [DatabaseField(FieldProperties = DatabaseField.Properties.Blob)]
        public PlannedRouteHolder Route;

        [DataContract]
        public class PlannedRouteHolder
        {
            [DataMember]
            public List<PlannedRoutePoint> PlannedRoute = new List<PlannedRoutePoint>();
        }

        /// <summary>
        /// Cache for Ref. It is filled on first read, and a value can be set from outside.
        /// </summary>
        DeliveryRouteRef _Ref;

        /// <summary>
        /// Built once from GetRef, with Data pointed back at this route, then reused on later
        /// reads.
        /// </summary>
        public DeliveryRouteRef Ref
        {
            get
            {
                if (_Ref == null)
                {
                    _Ref = (DeliveryRouteRef)GetRef();
                    _Ref.Data = this;
                }
                return _Ref;
            }
            set
            {
                _Ref = value;
            }
        }

        /// <summary>
        /// Wraps the current PlannedRoute list, the same list object, in a holder stored as a blob
        /// field.
        /// </summary>
        public override void PackBeforeSave()
        {
            base.PackBeforeSave();
            this.Route = new PlannedRouteHolder { PlannedRoute = PlannedRoute };
        }

        /// <summary>
        /// Restores the planned points from the loaded holder; Route has to be non-null here, or
        /// this throws.
        /// </summary>
        public override void UnpackAfterLoad()
        {
            base.UnpackAfterLoad();
            this.PlannedRoute = Route.PlannedRoute;
        }

        /// <summary>
        /// Deep-copies order lines and planned points into new lists sized to the source counts,
        /// and copies the vehicle into the existing reference. The Route holder is not copied.
        /// </summary>
        public override void CopyFrom(DataObj Source)
        {
            base.CopyFrom(Source);
            DeliveryRoute R = (DeliveryRoute)Source;
            this.Vehicle.CopyFrom(R.Vehicle);
            this.Weight = R.Weight;
            this.Volume1 = R.Volume1;
            this.Volume2 = R.Volume2;
            this.Orders = new List<RouteOrderLine>(R.Orders.Count);
            foreach (RouteOrderLine L in R.Orders)
            {
                RouteOrderLine L1 = new RouteOrderLine();
                L1.CopyFrom(L);
                this.Orders.Add(L1);
            }
            this.PlannedRoute = new List<PlannedRoutePoint>(R.PlannedRoute.Count);
            foreach (PlannedRoutePoint P in R.PlannedRoute)
            {
                PlannedRoutePoint P1 = new PlannedRoutePoint();
                P1.CopyFrom(P);
                this.PlannedRoute.Add(P1);
            }
        }
    }
}
