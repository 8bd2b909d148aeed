/*
 * Loads the data a delivery-planning screen works with (service areas, delivery routes, vehicles
 * with their area assignments, and orders for a date scope) and keeps UI-bindable "Current" lists
 * built from private "Basic" collections. SetPeriod runs the four loads strictly one after
 * another, each started from the previous one's completion callback, and stops at the first
 * exception. Each load sends a server request, pre-caches related members through StorageCache,
 * then on the UI dispatcher replaces its Basic collection and rebuilds the matching Current list
 * with a PropertyChanged notification. The route editing methods change the Basic collections and
 * the orders' Route links, then rebuild the Current lists the same way. ServerQueue must be
 * assigned before any load or deletion, since every request reads its ExceptionsPanel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;

using CALTADEX.Data;

namespace CALTADEX.Storage
{
    public class DeliveryPlanner : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing delegate for PropertyChanged; NotifyPropertyChanged invokes it directly.
        /// </summary>
        private PropertyChangedEventHandler rx;
        /// <summary>
        /// Both accessors use a compare-and-swap loop. They read rx, build the combined or reduced
        /// delegate, and publish it only if rx still holds the value that was read. If another
        /// thread changed it in between, CompareExchange returns the newer value, so a != b and the
        /// loop retries with it, and no concurrent subscription is lost.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler a = rx;
                PropertyChangedEventHandler b;
                do
                {
                    b = a;
                    PropertyChangedEventHandler c = (PropertyChangedEventHandler)Delegate.Combine(b, value);
                    a = System.Threading.Interlocked.CompareExchange(ref rx, c, b);
                }
                while (a != b);
            }
            remove
            {
                PropertyChangedEventHandler a = rx;
                PropertyChangedEventHandler b;
                do
                {
                    b = a;
                    PropertyChangedEventHandler c = (PropertyChangedEventHandler)Delegate.Remove(b, value);
                    a = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref rx, c, b);
                }
                while (a != b);
            }
        }
        /// <summary>
        /// Raises PropertyChanged with the given property name. With no subscribers it does
        /// nothing.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (rx != null)
            {
                rx(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Supplies ExceptionsPanel to every request and is handed to each route editor and to
        /// StorageCache.Delete, so it must be set before SetPeriod or any route operation.
        /// </summary>
        public StorageQueue ServerQueue;

        /// <summary>
        /// Date filters for the planning period. ChoosePlanningDate treats DateTime.MinValue as an
        /// unset bound.
        /// </summary>
        public class Scope
        {
            public DateTime CreationDateFrom;
            public DateTime CreationDateTo;
            public DateTime DepartureDateFrom;
            public DateTime DepartureDateTo;
            public DateTime ArrivalDateFrom;
            public DateTime ArrivalDateTo;
            public DateTime PlanningDate;
            /// <summary>
            /// Later checks overwrite earlier ones, so the priority is creation, then departure,
            /// then arrival. Example: ArrivalDateFrom on the 5th and CreationDateFrom on the 1st
            /// gives PlanningDate the 1st. If all three are MinValue, PlanningDate keeps its
            /// previous value.
            /// </summary>
            public void ChoosePlanningDate()
            {
                if (ArrivalDateFrom != DateTime.MinValue)
                    PlanningDate = ArrivalDateFrom;
                if (DepartureDateFrom != DateTime.MinValue)
                    PlanningDate = DepartureDateFrom;
                if (CreationDateFrom != DateTime.MinValue)
                    PlanningDate = CreationDateFrom;
            }
        }
        /// <summary>
        /// Set by SetPeriod and nulled by Clear. CacheDeliveryOrders and CreateDeliveryRoute
        /// dereference it, so they need a scope in place.
        /// </summary>
        public Scope CurrentScope;

        /// <summary>
        /// The palette is filled here because UpdateCurrentDeliveryRoutes indexes it with a modulo
        /// of its count. CurrentVehicles and CurrentDeliveryRoutes stay null until the first load
        /// or Clear.
        /// </summary>
        public DeliveryPlanner()
        {
            CurrentDeliveryOrders = new List<DeliveryOrderExRef>();
            UpdateHeader();
            MakePalette();
        }

        /// <summary>
        /// OnComplete is called once: with the first failing step's exception, or with null after
        /// all four loads succeed. OnProgress is shared by all steps, and each step passes its own
        /// localized label.
        /// </summary>
        public void SetPeriod(Scope Scope, Action<Exception> OnComplete, Action<string, int, int> OnProgress)
        {
            CurrentScope = Scope;
            // Routes have to be loaded before orders, because CacheDeliveryOrders links each order
            // to a route found in BasicDeliveryRoutes.
            CacheServiceAreas((Exception ServiceAreasException) =>
            {
                if (ServiceAreasException != null)
                {
                    OnComplete(ServiceAreasException);
                    return;
                }
                CacheDeliveryRoutes((Exception DeliveryRoutesException) =>
                {
                    if (DeliveryRoutesException != null)
                    {
                        OnComplete(DeliveryRoutesException);
                        return;
                    }
                    CacheVehicles((Exception VehiclesException) =>
                    {
                        if (VehiclesException != null)
                        {
                            OnComplete(VehiclesException);
                            return;
                        }
                        CacheDeliveryOrders((Exception OrdersException) =>
                        {
                            if (OrdersException != null)
                            {
                                OnComplete(OrdersException);
                                return;
                            }
                            UpdateHeader();
                            OnComplete(null);
                        }, OnProgress);
                    }, OnProgress);
                }, OnProgress);
            }, OnProgress);
        }

        private string ry;
        public string Header
        {
            get
            {
                return ry;
            }
            set
            {
                ry = value;
            }
        }
        /// <summary>
        /// Resets the header to a fixed label without dates and notifies bindings; SetPeriod calls
        /// it after a successful load.
        /// </summary>
        private void UpdateHeader()
        {
            Header = "Планирование доставки на:";
            NotifyPropertyChanged("Header");
        }

        /// <summary>
        /// Empties every cached collection and rebuilds the three Current lists as empty, raising
        /// their notifications. CurrentScope becomes null, so SetPeriod must run again before
        /// orders can be loaded or routes created.
        /// </summary>
        public void Clear()
        {
            CurrentScope = null;
            ServiceAreas.Clear();
            BasicDeliveryRoutes.Clear();
            BasicVehicles.Clear();
            VehiclesToAreas.Clear();
            VehiclesToBannedAreas.Clear();
            BasicDeliveryOrders.Clear();
            UpdateCurrentDeliveryRoutes();
            UpdateCurrentVehicles();
            UpdateCurrentDeliveryOrders();
        }

        private List<ServiceAreaRef> ServiceAreas = new List<ServiceAreaRef>();

        /// <summary>
        /// Rebuilds each area's data and recomputes its bounding box in place; the list itself is
        /// unchanged.
        /// </summary>
        public void PrepareServiceAreas()
        {
            foreach (var SA in ServiceAreas)
            {
                SA.CreateData();
                SA.Area.CalcBoundingBox();
            }
        }

        /// <summary>
        /// Linear scan over all loaded areas. A point inside overlapping areas returns each of
        /// them, and a point outside all of them returns an empty list.
        /// </summary>
        public List<ServiceAreaRef> GetServiceAreas(GeoPoint Pos)
        {
            var Result = new List<ServiceAreaRef>();
            foreach (var SA in ServiceAreas)
                if (SA.ContainsPoint(Pos))
                    Result.Add(SA);
            return Result;
        }

        /// <summary>
        /// Failure is signalled by a null Response. No relation members are pre-cached for areas.
        /// </summary>
        public void CacheServiceAreas(Action<Exception> OnComplete, Action<string, int, int> OnProgress)
        {
            var Request = new GetEntitiesRequest()
            {
                APIKey = StorageCache.Current.APIKey,
                Kind = new ServiceAreaRef(),
                Limit = 0,
                ExceptionsPanel = ServerQueue.ExceptionsPanel,
            };
            Request.Send((GetEntitiesResponse Response, Exception Exception) =>
            {
                if (Response == null)
                {
                    // Every completion path in these loaders is marshalled to the UI dispatcher,
                    // so callers always receive OnComplete on the UI thread.
                    System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        OnComplete(Exception);
                    });
                    return;
                }
                var RelationMembers = new List<string>();
                var Refs = new List<DataRef>();
                foreach (var ED in Response.Records)
                {
                    Refs.Add((DataRef)ED.Entity);
                }
                StorageCache.Current.PreCache(Refs, RelationMembers, ServerQueue.ExceptionsPanel,
                    (Exception PreCacheException) =>
                    {
                        System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            if (PreCacheException != null)
                            {
                                OnComplete(PreCacheException);
                                return;
                            }
                            // The list is cleared only after a successful pre-cache, so a failed
                            // reload keeps the previous areas.
                            ServiceAreas.Clear();
                            foreach (var R in Refs)
                            {
                                var SAR = (ServiceAreaRef)R;
                                SAR.Area.CalcBoundingBox();
                                ServiceAreas.Add(SAR);
                            }
                            OnComplete(null);
                        });
                    },
                    (int Progress, int Total) =>
                    {
                        OnProgress(CALTADEX.GUI.Localization.Localize("ServiceAreas"), Progress, Total);
                    });
            });
        }

        private List<DeliveryOrderExRef> _CurrentDeliveryOrders;
        public List<DeliveryOrderExRef> CurrentDeliveryOrders
        {
            get
            {
                return _CurrentDeliveryOrders;
            }
            set
            {
                _CurrentDeliveryOrders = value;
            }
        }

        /// <summary>
        /// Each order maps to itself. Callers can therefore use an order equal to a loaded one to
        /// reach the loaded instance. The indexer throws KeyNotFoundException for an order that is
        /// not loaded.
        /// </summary>
        private Dictionary<DeliveryOrderExRef, DeliveryOrderExRef> BasicDeliveryOrders = new Dictionary<DeliveryOrderExRef, DeliveryOrderExRef>();

        /// <summary>
        /// Builds a fresh list instance each time, so bindings see a new reference. Item order
        /// follows the dictionary's enumeration.
        /// </summary>
        private void UpdateCurrentDeliveryOrders()
        {
            CurrentDeliveryOrders = new List<DeliveryOrderExRef>(BasicDeliveryOrders.Count);
            CurrentDeliveryOrders.AddRange(BasicDeliveryOrders.Values);
            NotifyPropertyChanged("CurrentDeliveryOrders");
        }

        /// <summary>
        /// Requires CurrentScope to be set, because all six date bounds come from it.
        /// </summary>
        public void CacheDeliveryOrders(Action<Exception> OnComplete, Action<string, int, int> OnProgress)
        {
            var Request = new GetPlanningOrders()
            {
                APIKey = StorageCache.Current.APIKey,
                ExceptionsPanel = ServerQueue.ExceptionsPanel,
                CreationDateFrom = CurrentScope.CreationDateFrom,
                CreationDateTo = CurrentScope.CreationDateTo,
                DepartureDateFrom = CurrentScope.DepartureDateFrom,
                DepartureDateTo = CurrentScope.DepartureDateTo,
                ArrivalDateFrom = CurrentScope.ArrivalDateFrom,
                ArrivalDateTo = CurrentScope.ArrivalDateTo
            };
            Request.Send((GetPlanningOrdersResponse Response, Exception Exception) =>
            {
                if (Response == null)
                {
                    System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        OnComplete(Exception);
                    });
                    return;
                }
                var RelationMembers = new List<string>();
                // These related members are pre-cached so that the orders' tasks, customers and
                // delivery points are available without further requests.
                RelationMembers.Add("PrimaryTasks.Type");
                RelationMembers.Add("PrimaryTasks.Customer");
                RelationMembers.Add("PrimaryTasks.DeliveryPoint");
                StorageCache.Current.PreCache(Response.Orders, RelationMembers, ServerQueue.ExceptionsPanel,
                    (Exception PreCacheException) =>
                    {
                        System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            if (PreCacheException != null)
                            {
                                OnComplete(PreCacheException);
                                return;
                            }
                            BasicDeliveryOrders.Clear();
                            foreach (var O in Response.Orders)
                            {
                                // Every route is scanned for each order. If several routes contain
                                // the same order, the last one in BasicDeliveryRoutes wins.
                                var R = O;
                                foreach (var DR in BasicDeliveryRoutes)
                                    if (DR.ContainsOrder(O))
                                    {
                                        // привязка плана доставки к заявке
                                        O.Route = DR;
                                    }
                                // Dictionary.Add throws ArgumentException if the response holds an
                                // order equal to one already added.
                                BasicDeliveryOrders.Add(R, R);
                            }
                            UpdateCurrentDeliveryOrders();
                            OnComplete(null);
                        });
                    },
                    (int Progress, int Total) =>
                    {
                        OnProgress(CALTADEX.GUI.Localization.Localize("Orders"), Progress, Total);
                    });
            });
        }

        private List<VehicleRef> rz;
        public List<VehicleRef> CurrentVehicles
        {
            get
            {
                return rz;
            }
            set
            {
                rz = value;
            }
        }

        private List<VehicleRef> BasicVehicles = new List<VehicleRef>();

        /// <summary>
        /// Sorts by PublicName with the default culture-aware string comparer, where a null name
        /// sorts first.
        /// </summary>
        private void UpdateCurrentVehicles()
        {
            CurrentVehicles = new List<VehicleRef>(BasicVehicles.Count);
            CurrentVehicles.AddRange(BasicVehicles);
            CurrentVehicles.Sort(delegate(VehicleRef a, VehicleRef b)
                {
                    return Comparer<string>.Default.Compare(a.PublicName, b.PublicName);
                });
            NotifyPropertyChanged("CurrentVehicles");
        }

        /// <summary>
        /// Unlike the other loaders, this one tests Exception rather than a null Response. After
        /// the vehicles are stored it loads the vehicle-to-area maps, so both maps are filled
        /// before CurrentVehicles is rebuilt and OnComplete fires.
        /// </summary>
        public void CacheVehicles(Action<Exception> OnComplete, Action<string, int, int> OnProgress)
        {
            var Request = new GetAvailableVehicles()
            {
                APIKey = StorageCache.Current.APIKey,
                ExceptionsPanel = ServerQueue.ExceptionsPanel,
            };
            Request.Send((GetAvailableVehiclesResponse Response, Exception Exception) =>
            {
                if (Exception != null)
                {
                    System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        OnComplete(Exception);
                    });
                    return;
                }
                var RelationMembers = new List<string>();
                RelationMembers.Add("Mark");
                RelationMembers.Add("Driver");
                RelationMembers.Add("VehicleTypes");
                var Refs = new List<DataRef>();
                foreach (var ED in Response.Vehicles)
                {
                    Refs.Add(ED);
                }
                StorageCache.Current.PreCache(Refs, RelationMembers, ServerQueue.ExceptionsPanel,
                    (Exception PreCacheException) =>
                    {
                        System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            if (PreCacheException != null)
                            {
                                OnComplete(PreCacheException);
                                return;
                            }
                            // BasicVehicles is replaced with a new list rather than cleared in
                            // place.
                            BasicVehicles = new List<VehicleRef>(Refs.Count);
                            foreach (var R in Refs)
                            {
                                var V = (VehicleRef)R;
                                BasicVehicles.Add(V);
                            }
                            LoadServiceAreasToVehicles((Exception SAVException) =>
                            {
                                System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
                                {
                                    if (SAVException != null)
                                    {
                                        OnComplete(SAVException);
                                        return;
                                    }
                                    UpdateCurrentVehicles();
                                    OnComplete(null);
                                });
                            });
                        });
                    },
                    (int Progress, int Total) =>
                    {
                        OnProgress(CALTADEX.GUI.Localization.Localize("Vehicles"), Progress, Total);
                    });
            });
        }

        /// <summary>
        /// Vehicle to the areas it may serve (Including type); the next field maps to the areas it
        /// is banned from (Excluding type).
        /// </summary>
        public Dictionary<VehicleRef, List<ServiceAreaRef>> VehiclesToAreas = new Dictionary<VehicleRef, List<ServiceAreaRef>>();
        public Dictionary<VehicleRef, List<ServiceAreaRef>> VehiclesToBannedAreas = new Dictionary<VehicleRef, List<ServiceAreaRef>>();

        /// <summary>
        /// Get-or-create of a vehicle's list, then appends the area. A record repeated for the same
        /// vehicle and area adds that area twice.
        /// </summary>
        private void AddVAS(Dictionary<VehicleRef, List<ServiceAreaRef>> VAS, ServiceAreaToVehicle Rec)
        {
            List<ServiceAreaRef> SAToV = null;
            if (!VAS.TryGetValue(Rec.Vehicle, out SAToV))
            {
                SAToV = new List<ServiceAreaRef>();
                VAS.Add(Rec.Vehicle, SAToV);
            }
            SAToV.Add(Rec.Area);
        }

        /// <summary>
        /// Both maps are cleared before the request is sent, so they stay empty if it fails.
        /// Records whose area type is neither Including nor Excluding are ignored.
        /// </summary>
        public void LoadServiceAreasToVehicles(Action<Exception> OnComplete)
        {
            VehiclesToAreas.Clear();
            VehiclesToBannedAreas.Clear();
            var Request = new GetServiceAreaVehicles()
            {
                APIKey = StorageCache.Current.APIKey,
                OnlyAssigned = true,
                ExceptionsPanel = ServerQueue.ExceptionsPanel,
            };
            Request.Send((GetServiceAreaVehiclesResponse RecResp, Exception RecEx) =>
            {
                System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    if (RecEx != null)
                    {
                        OnComplete(RecEx);
                        return;
                    }
                    foreach (var Rec in RecResp.Records)
                    {
                        if (Rec.Area.Type == ServiceArea.Types.Including)
                            AddVAS(VehiclesToAreas, Rec);
                        else if (Rec.Area.Type == ServiceArea.Types.Excluding)
                            AddVAS(VehiclesToBannedAreas, Rec);
                    }
                    OnComplete(null);
                });
            });
        }

        /// <summary>
        /// Sorted copy of BasicDeliveryRoutes that carries each route's assigned colour and sprite.
        /// </summary>
        private List<DeliveryRouteRef> _CurrentDeliveryRoutes;
        public List<DeliveryRouteRef> CurrentDeliveryRoutes
        {
            get
            {
                return _CurrentDeliveryRoutes;
            }
            set
            {
                _CurrentDeliveryRoutes = value;
            }
        }

        private List<DeliveryRouteRef> BasicDeliveryRoutes = new List<DeliveryRouteRef>();
        /// <summary>
        /// Set to the route made by the latest CreateDeliveryRoute call.
        /// </summary>
        public DeliveryRouteRef LastAddedDeliveryRoute;

        /// <summary>
        /// Each route's colour comes only from its Id hash and the palette. The 32-bit hash is
        /// folded to 16 bits by XOR-ing its halves, then reduced modulo the palette size. Example:
        /// hash 0x12345678 gives 0x5678 ^ 0x1234 = 0x444C = 17484, and 17484 % 29 = 26, which
        /// selects index 26 of the sorted palette.
        /// </summary>
        private void UpdateCurrentDeliveryRoutes()
        {
            CurrentDeliveryRoutes = new List<DeliveryRouteRef>(BasicDeliveryRoutes.Count);
            CurrentDeliveryRoutes.AddRange(BasicDeliveryRoutes);
            CurrentDeliveryRoutes.Sort(delegate(DeliveryRouteRef a, DeliveryRouteRef b)
            {
                return Comparer<string>.Default.Compare(a.PublicName, b.PublicName);
            });
            foreach (var DR in CurrentDeliveryRoutes)
            {
                var hash = (uint)0;
                hash = (uint)DR.Id.GetHashCode();
                // After the fold the value lies in 0..65535, so the int cast never goes negative
                // and the modulo stays in range.
                hash = (hash & 0x0000ffff) ^ (hash >> 16);
                DR.CurrentColor = RoutePalette[(int)hash % RoutePalette.Count];
                // A new sprite is created on every rebuild, so it matches the current colour.
                DR.Sprite = new CALTADEX.GUI.Sprite(DR.CurrentColor);
            }
            NotifyPropertyChanged("CurrentDeliveryRoutes");
        }

        /// <summary>
        /// Deep relation paths pre-cache each route's vehicle and driver and its orders with their
        /// tasks, customers and delivery points.
        /// </summary>
        public void CacheDeliveryRoutes(Action<Exception> OnComplete, Action<string, int, int> OnProgress)
        {
            var Request = new GetDocumentsRequest()
            {
                APIKey = StorageCache.Current.APIKey,
                Kind = new DeliveryRouteRef(),
                PeriodFrom = DateTime.MinValue,
                PeriodTo = DateTime.MinValue,
                ExceptionsPanel = ServerQueue.ExceptionsPanel,
            };
            Request.Send((GetDocumentsResponse Response, Exception Exception) =>
            {
                if (Response == null)
                {
                    System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        OnComplete(Exception);
                    });
                    return;
                }
                var RelationMembers = new List<string>();
                RelationMembers.Add("Vehicle");
                RelationMembers.Add("Vehicle.Driver");
                RelationMembers.Add("Orders.Order");
                RelationMembers.Add("Orders.Order.PrimaryTasks.Type");
                RelationMembers.Add("Orders.Order.PrimaryTasks.Customer");
                RelationMembers.Add("Orders.Order.PrimaryTasks.DeliveryPoint");
                StorageCache.Current.PreCache(Response.Refs, RelationMembers, ServerQueue.ExceptionsPanel,
                    (Exception PreCacheException) =>
                    {
                        System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            if (PreCacheException != null)
                            {
                                OnComplete(PreCacheException);
                                return;
                            }
                            // Each loaded route gets an auto-saving editor and a mapper attached
                            // through TagEditor and TagMapper. AddOrdersToDeliveryRoute and
                            // RemovePointsFromDeliveryRoute cast TagEditor back to
                            // DeliveryRouteEditor.
                            BasicDeliveryRoutes = new List<DeliveryRouteRef>(Response.Refs.Count);
                            foreach (var R in Response.Refs)
                            {
                                var DR = (DeliveryRouteRef)R;
                                DR.CreateData();
                                var DRE = new DeliveryRouteEditor(DR);
                                DRE.ServerQueue = ServerQueue;
                                DRE.AutoSave = true;
                                DR.TagEditor = DRE;
                                var DRM = new DeliveryRouteMapper() { Editor = DRE };
                                DR.TagMapper = DRM;
                                BasicDeliveryRoutes.Add(DR);
                            }
                            UpdateCurrentDeliveryRoutes();
                            OnComplete(null);
                        });
                    },
                    (int Progress, int Total) =>
                    {
                        OnProgress(CALTADEX.GUI.Localization.Localize("DeliveryRoutes"), Progress, Total);
                    });
            });
        }

        /// <summary>
        /// Checks whether any loaded route contains the order; it does not read the order's Route
        /// property.
        /// </summary>
        public bool IsDeliveryOrderAlreadyPlanned(DeliveryOrderExRef Order)
        {
            foreach (var R in BasicDeliveryRoutes)
            {
                if (R.ContainsOrder(Order))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the route the same way CacheDeliveryRoutes does, then dates it with
        /// CurrentScope.PlanningDate and copies the vehicle into it. Each order must be in
        /// BasicDeliveryOrders, or the indexer throws KeyNotFoundException, and CurrentScope must
        /// not be null.
        /// </summary>
        public void CreateDeliveryRoute(VehicleRef Vehicle, List<DeliveryOrderExRef> Orders)
        {
            var NewDeliveryRoute = new DeliveryRouteRef();
            NewDeliveryRoute.Id = Guid.NewGuid();
            NewDeliveryRoute.CreateData();
            var DRE = new DeliveryRouteEditor(NewDeliveryRoute);
            DRE.ServerQueue = ServerQueue;
            DRE.AutoSave = true;
            NewDeliveryRoute.TagEditor = DRE;
            var DRM = new DeliveryRouteMapper() { Editor = DRE };
            NewDeliveryRoute.TagMapper = DRM;
            BasicDeliveryRoutes.Add(NewDeliveryRoute);
            NewDeliveryRoute.Date = CurrentScope.PlanningDate;
            // The vehicle's data is copied into the route's own Vehicle reference instead of
            // replacing that reference.
            NewDeliveryRoute.Vehicle.CopyFrom((DataRef)Vehicle);
            DRE.AddOrders(Orders);
            foreach (var O in Orders)
            {
                BasicDeliveryOrders[O].Route = NewDeliveryRoute;
            }
            // Both Current lists are rebuilt afterwards, so the new route gets its colour and the
            // linked orders show their route.
            LastAddedDeliveryRoute = NewDeliveryRoute;
            UpdateCurrentDeliveryRoutes();
            UpdateCurrentDeliveryOrders();
        }

        /// <summary>
        /// The server delete runs with an empty callback. The route is removed locally and its
        /// orders are unlinked right away, without waiting for the server's result.
        /// </summary>
        public void DeleteDeliveryRoute(DeliveryRouteRef DR)
        {
            StorageCache.Current.Delete(DR, ServerQueue, () => { });
            BasicDeliveryRoutes.Remove(DR);
            foreach (var L in DR.Orders)
            {
                // An order that is outside the loaded period's order set is skipped.
                if (BasicDeliveryOrders.ContainsKey(L.Order))
                    BasicDeliveryOrders[L.Order].Route = null;
            }
            UpdateCurrentDeliveryOrders();
            UpdateCurrentDeliveryRoutes();
        }

        /// <summary>
        /// Orders are linked and the order list is refreshed before the editor adds them. Each
        /// order must be in BasicDeliveryOrders, or the indexer throws.
        /// </summary>
        public void AddOrdersToDeliveryRoute(DeliveryRouteRef DR, List<DeliveryOrderExRef> Orders)
        {
            foreach (var O in Orders)
            {
                BasicDeliveryOrders[O].Route = DR;
            }
            UpdateCurrentDeliveryOrders();
            var DRE = (DeliveryRouteEditor)DR.TagEditor;
            DRE.AddOrders(Orders);
        }

        /// <summary>
        /// Point 0 is skipped and never removed. Orders from the removed points are gathered
        /// without duplicates, unlinked from any route, and then the editor updates the route.
        /// </summary>
        public void RemovePointsFromDeliveryRoute(DeliveryRouteRef DR, List<PlannedRoutePoint> Points)
        {
            var DRE = (DeliveryRouteEditor)DR.TagEditor;
            List<DeliveryOrderExRef> Uncleared = new List<DeliveryOrderExRef>();
            foreach (var P in Points)
            {
                if (P.Index == 0) // склад отправления
                    continue;
                DRE.RemovePoint(P);
                foreach (var O in P.GetOrders())
                {
                    var OO = O;
                    if (!Uncleared.Contains(OO))
                        Uncleared.Add(OO);
                }
            }
            foreach (var O in Uncleared)
            {
                var OO = O;
                // As in DeleteDeliveryRoute, and unlike the methods that add orders, an order that
                // is not in the loaded set is skipped here instead of throwing.
                if (BasicDeliveryOrders.ContainsKey(OO))
                {
                    BasicDeliveryOrders[OO].Route = null;
                }
            }
            DRE.Update();
            UpdateCurrentDeliveryOrders();
        }

        /// <summary>
        /// Shared cursor for the asynchronous DeleteAllRoutes chain. It is reset at the start of
        /// each run and advanced by DeleteNextRoute.
        /// </summary>
        private int DeleteRouteIndex = 0;

        /// <summary>
        /// Deletes the routes in CurrentDeliveryRoutes one by one under a progress page. Each
        /// server delete starts only after the previous one's callback has run.
        /// </summary>
        public void DeleteAllRoutes(System.Windows.Controls.Page Panel, Action OnComplete)
        {
            CALTADEX.GUI.ProgressPage.BeginLoading(Panel, CALTADEX.GUI.Localization.Localize("DeleteAllRoutesHeader"));
            DeleteRouteIndex = 0;
            // With no routes, the progress page closes and OnComplete runs immediately.
            if (DeleteRouteIndex == CurrentDeliveryRoutes.Count)
            {
                CALTADEX.GUI.ProgressPage.EndLoading(Panel);
                OnComplete();
            }
            else
                DeleteNextRoute(Panel, OnComplete);
        }

        private void DeleteNextRoute(System.Windows.Controls.Page Panel, Action OnComplete)
        {
            // Reads the route at the cursor and advances the cursor before the asynchronous delete
            // starts.
            var DR = CurrentDeliveryRoutes[DeleteRouteIndex++];
            CALTADEX.GUI.ProgressPage.SetProgress(Panel,
                CALTADEX.GUI.Localization.Localize("DeliveryRoute"),
                CALTADEX.GUI.Localization.Localize("From"),
                DeleteRouteIndex + 1, CurrentDeliveryRoutes.Count);
            // On an error, loading ends and the exception is shown, and OnComplete runs only after
            // that dialog finishes. The remaining routes are not attempted. The next delete starts
            // from a dispatcher callback, so the call stack does not grow with the number of
            // routes.
            StorageCache.Current.Delete(DR, (Exception Ex) =>
                {
                    Panel.Dispatcher.BeginInvoke(() =>
                    {
                        if (Ex != null)
                        {
                            CALTADEX.GUI.ProgressPage.EndLoading(Panel);
                            CALTADEX.GUI.Desktop.ShowException(Panel, Ex, () =>
                            {
                                OnComplete();
                                return;
                            });
                            return;
                        }
                        if (DeleteRouteIndex == CurrentDeliveryRoutes.Count)
                        {
                            CALTADEX.GUI.ProgressPage.EndLoading(Panel);
                            OnComplete();
                            return;
                        }
                        DeleteNextRoute(Panel, OnComplete);
                    });
                });
        }

        /// <summary>
        /// Colours for routes, filled and sorted by MakePalette; UpdateCurrentDeliveryRoutes picks
        /// from it by index.
        /// </summary>
        public List<Color> RoutePalette = new List<Color>();

        /// <summary>
        /// Prefixes "FF" alpha to a six-digit RGB string, so every palette colour is opaque.
        /// </summary>
        private void AddColor(string sColor)
        {
            RoutePalette.Add(CALTADEX.GUI.ColorHelper.FromHexString("#FF" + sColor));
        }

        /// <summary>
        /// Mixes the shifted channels into a value below 4096, folds the bits above 8 into the low
        /// byte, then XORs with 231, giving a result in 0..255. Example: red FF0000 gives 0xFF0,
        /// then 0xF0 ^ 0x0F = 0xFF, then 0xFF ^ 231 = 24.
        /// </summary>
        private UInt32 ColorHash(Color c)
        {
            UInt32 Result = ((UInt32)(c.R) << 4) ^ ((UInt32)(c.G) << 2) ^ (UInt32)(c.B);
            Result = (Result & 255) ^ (Result >> 8);
            Result ^= 231;
            return Result;
        }

        /// <summary>
        /// Adds 29 colours and sorts them by ColorHash, so route colour indices refer to the sorted
        /// order, not to the order listed here.
        /// </summary>
        private void MakePalette()
        {
            AddColor("FFA500");
            AddColor("FF6347");
            AddColor("D2691E");
            AddColor("CD853F");
            AddColor("A52A2A");
            AddColor("8B0000");
            AddColor("CD5C5C");
            AddColor("FF0000");
            AddColor("FF1493");
            AddColor("FF00FF");
            AddColor("C71585");
            AddColor("BA55D3");
            AddColor("9400D3");
            AddColor("800080");
            AddColor("4B0082");
            AddColor("7B68EE");
            AddColor("4169E1");
            AddColor("0000CD");
            AddColor("1E90FF");
            AddColor("4682B4");
            AddColor("00CED1");
            AddColor("00FF00");
            AddColor("3CB371");
            AddColor("008080");
            AddColor("808000");
            AddColor("556B2F");
            AddColor("6B8E23");
            AddColor("008000");
            AddColor("006400");
            RoutePalette.Sort(delegate(Color a, Color b)
            {
                return Comparer<UInt32>.Default.Compare(ColorHash(a), ColorHash(b));
            });
        }
    }
}
