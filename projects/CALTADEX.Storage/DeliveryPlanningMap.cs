/*
 * A user control hosting a MapControl that shows unrouted delivery orders as groupable, selectable
 * markers and routed orders as light sprites. It keeps the current selection both as a list and as
 * a DeliveryOrdersSet for binding. Setting DeliveryOrders rebuilds both map layers and empties the
 * selection. Each map selection rebuilds the set and wires its cancel, add-to-route and new-route
 * handlers, which call DeliveryPlanner and the editor held in TagEditor. SelectedDeliveryRoutes
 * attaches newly listed routes' mappers to this map and detaches dropped ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Menus;
using Infragistics.Documents.Excel;
using Infragistics.Controls.Editors;
using CALTADEX.Data;
using CALTADEX.Maps;
using CALTADEX.Communication;
using CALTADEX.GUI;
using System.ComponentModel;

namespace CALTADEX.Storage
{
    public class DeliveryPlanningMap : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The selection properties are plain auto-properties. Each replacement of them is followed
        /// by a call here so bindings see the new value.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        MapControl Map = new MapControl();

        public DeliveryPlanningMap()
        {
            this.Content = Map;

            // Each time the map asks for a group detail view, it gets a new
            // DeliveryRoutePointOverlay.
            Map.ObjectsGroupDetalizationFactory += () =>
            {
                return new DeliveryRoutePointOverlay();
            };
            // Mirrors each reported marker's Selected flag into SelectedDeliveryOrders. Duplicates
            // are skipped and items that are not order markers are ignored.
            Map.OnObjectsSelection += (List<object> Objects) =>
            {
                foreach (object Item in Objects)
                {
                    DeliveryOrderGroupingMarker Marker = Item as DeliveryOrderGroupingMarker;
                    if (Marker == null) continue;
                    if (Marker.Selected == true)
                    {
                        if (!SelectedDeliveryOrders.Contains(Marker.Order))
                            SelectedDeliveryOrders.Add(Marker.Order);
                    }
                    else
                    {
                        // Removing an order that is not in the list leaves the list unchanged.
                        SelectedDeliveryOrders.Remove(Marker.Order);
                    }
                }
                // A new list instance replaces the old one, so holders of the property see a
                // different object rather than an in-place edit.
                List<DeliveryOrderExRef> ListBuffer = new List<DeliveryOrderExRef>(SelectedDeliveryOrders.Count);
                ListBuffer.AddRange(SelectedDeliveryOrders);
                SelectedDeliveryOrders = ListBuffer;
                // A new set is built on every selection event and filled before Update runs. The
                // handlers below read SelectedDeliveryOrdersSet when they fire, so they act on
                // whichever set is current at that moment.
                SelectedDeliveryOrdersSet = new DeliveryOrdersSet();
                SelectedDeliveryOrdersSet.Orders.AddRange(SelectedDeliveryOrders);
                SelectedDeliveryOrdersSet.Update();
                SelectedDeliveryOrdersSet.OnCancelSelection += () =>
                {
                    foreach (DeliveryOrderExRef Ref in SelectedDeliveryOrdersSet.Orders)
                    {
                        // Clearing each marker's flag and then calling UpdateGrouping redraws the
                        // markers as unselected before the list and set are emptied.
                        Ref.GetMapMarker().Selected = false;
                    }
                    Map.UpdateGrouping();
                    SelectedDeliveryOrders = new List<DeliveryOrderExRef>();
                    SelectedDeliveryOrdersSet = new DeliveryOrdersSet();
                    NotifyPropertyChanged("SelectedDeliveryOrders");
                    NotifyPropertyChanged("SelectedDeliveryOrdersSet");
                };
                SelectedDeliveryOrdersSet.OnAddToRouteClick += () =>
                {
                    // Without a DeliveryRouteEditor in TagEditor, the click does nothing and the
                    // selection is kept.
                    if (Editor == null) return;
                    // The orders are handed to DeliveryPlanner for the editor's route, then the
                    // selection is reset to an empty list and set and announced.
                    DeliveryPlanner.AddOrdersToDeliveryRoute(Editor.DR.Ref, SelectedDeliveryOrdersSet.Orders);
                    SelectedDeliveryOrders = new List<DeliveryOrderExRef>();
                    SelectedDeliveryOrdersSet = new DeliveryOrdersSet();
                    NotifyPropertyChanged("SelectedDeliveryOrders");
                    NotifyPropertyChanged("SelectedDeliveryOrdersSet");
                };
                SelectedDeliveryOrdersSet.OnNewRouteClick += (VehicleRef Vehicle) =>
                {
                    // Creates a route for the chosen vehicle from the current set's orders, then
                    // resets and announces the selection the same way.
                    DeliveryPlanner.CreateDeliveryRoute(Vehicle, SelectedDeliveryOrdersSet.Orders);
                    SelectedDeliveryOrders = new List<DeliveryOrderExRef>();
                    SelectedDeliveryOrdersSet = new DeliveryOrdersSet();
                    NotifyPropertyChanged("SelectedDeliveryOrders");
                    NotifyPropertyChanged("SelectedDeliveryOrdersSet");
                };
                NotifyPropertyChanged("SelectedDeliveryOrders");
                NotifyPropertyChanged("SelectedDeliveryOrdersSet");
            }
            ;

            // These are assigned after the handlers are wired, so bindings see a non-null empty
            // selection before any map event.
            SelectedDeliveryOrders = new List<DeliveryOrderExRef>();
            SelectedDeliveryOrdersSet = new DeliveryOrdersSet();
        }

        /// <summary>
        /// One presenter instance is shared by every marker this control creates.
        /// </summary>
        DeliveryOrderPresenter DeliveryOrderPresenter = new DeliveryOrderPresenter();
        public List<DeliveryOrderExRef> SelectedDeliveryOrders { get; set; }
        public void ShowOrder(DeliveryOrderExRef Order)
        {
            // Orders with an empty location are skipped, leaving the zoom unchanged.
            if (Order.Location.IsEmpty) return;
            Map.SetOptimalZoomByFrame(new GeoFrame(Order.Location));
        }
        public void SetOptimalZoom()
        {
            Map.SetOptimalZoom();
        }
        public DeliveryOrdersSet SelectedDeliveryOrdersSet { get; set; }

        /// <summary>
        /// Keys that name the two layers this control owns in the map, so the same key removes
        /// exactly that layer later.
        /// </summary>
        object DeliveryOrdersMapKey = new object();
        object LightObjectsMapKey = new object();
        private void UpdateOrdersOnMap()
        {
            if (Map == null) return;
            // A null list removes both layers and leaves the current selection as it is.
            if (DeliveryOrders == null)
            {
                Map.DeleteGroupingObjects(DeliveryOrdersMapKey);
                Map.DeleteLightObjects(LightObjectsMapKey);
            }
            else
            {
                List<IGroupingMapObject> IMOListBuffer = new List<IGroupingMapObject>(DeliveryOrders.Count);
                List<MapControl.LightObject> LightObjectsBuffer = new List<MapControl.LightObject>(DeliveryOrders.Count);

                foreach (DeliveryOrderExRef Ref in DeliveryOrders)
                {
                    // Orders already on a route are drawn as the route's sprite at the order
                    // location and get no marker, so they take no part in grouping or selection.
                    if (Ref.Route != null)
                    {
                        LightObjectsBuffer.Add(new MapControl.LightObject() { Location = Ref.Location, Sprite = (Sprite)Ref.Route.Sprite });
                        continue;
                    }
                    // The marker stored on the order is reused, so its cached measurement survives
                    // refreshes. A missing marker is created once with the shared presenter and
                    // stored back.
                    DeliveryOrderGroupingMarker Marker = Ref.GetMapMarker();
                    if (Marker == null)
                    {
                        Marker = new DeliveryOrderGroupingMarker()
                        {
                            Order = Ref,
                            Presenter = DeliveryOrderPresenter
                        };
                        Ref.SetMapMarker(Marker);
                    }
                    // Every marker starts unselected, matching the empty selection set below.
                    Marker.Selected = false;
                    IMOListBuffer.Add(Marker);
                }
                // For example, 10 orders of which 3 are routed give 3 light objects and 7 grouping
                // markers.
                Map.ShowLightObjects(LightObjectsMapKey, LightObjectsBuffer);
                Map.AddGroupingObjects(DeliveryOrdersMapKey, IMOListBuffer);

                List<DeliveryOrderExRef> ListBuffer = new List<DeliveryOrderExRef>();
                // SelectedDeliveryOrdersSet is reset here as well, so it holds no orders from
                // before the refresh.
                SelectedDeliveryOrders = ListBuffer;
                SelectedDeliveryOrdersSet = new DeliveryOrdersSet();
                NotifyPropertyChanged("SelectedDeliveryOrders");
                NotifyPropertyChanged("SelectedDeliveryOrdersSet");
            }

        }
        /// <summary>
        /// WPF calls the change callback only when the new value differs from the old one.
        /// Assigning the same list instance again, even after editing it, does not refresh the map.
        /// </summary>
        public static readonly DependencyProperty DeliveryOrdersProperty =
            DependencyProperty.Register("DeliveryOrders", typeof(List<DeliveryOrderExRef>), typeof(DeliveryPlanningMap),
                new PropertyMetadata(null,
                    (Obj, Args) =>
                    {
                        DeliveryPlanningMap That = (DeliveryPlanningMap)Obj;
                        That.UpdateOrdersOnMap();
                    }));
        public List<DeliveryOrderExRef> DeliveryOrders
        {
            get { return (List<DeliveryOrderExRef>)GetValue(DeliveryOrdersProperty); }
            set { SetValue(DeliveryOrdersProperty, value); }
        }
        public static readonly DependencyProperty SelectedDeliveryRoutesProperty =
            DependencyProperty.Register("SelectedDeliveryRoutes", typeof(List<DeliveryRouteRef>), typeof(DeliveryPlanningMap),
                new PropertyMetadata(null,
                    (Obj, Args) =>
                    {
                        DeliveryPlanningMap That = (DeliveryPlanningMap)Obj;
                        List<DeliveryRouteRef> _OldValue = Args.OldValue as List<DeliveryRouteRef>;
                        List<DeliveryRouteRef> _NewValue = Args.NewValue as List<DeliveryRouteRef>;
                        // Routes in the old list but not in the new one get their mapper's Map
                        // cleared, and routes only in the new list get this control's map. For
                        // example, old {A,B} and new {B,C} detach A, attach C and leave B alone.
                        // Each TagMapper must be a DeliveryRouteMapper or the cast throws.
                        if (_OldValue != null)
                            foreach (DeliveryRouteRef DR in _OldValue)
                            {
                                if (_NewValue != null && _NewValue.Contains(DR))
                                    continue;
                                ((DeliveryRouteMapper)DR.TagMapper).Map = null;
                            }
                        if (_NewValue != null)
                            foreach (DeliveryRouteRef DR in _NewValue)
                            {
                                if (_OldValue != null && _OldValue.Contains(DR))
                                    continue;
                                ((DeliveryRouteMapper)DR.TagMapper).Map = That.Map;
                            }
                    }));
        public List<DeliveryRouteRef> SelectedDeliveryRoutes
        {
            get { return (List<DeliveryRouteRef>)GetValue(SelectedDeliveryRoutesProperty); }
            set { SetValue(SelectedDeliveryRoutesProperty, value); }
        }
        public static readonly DependencyProperty DeliveryPlannerProperty =
        DependencyProperty.Register("DeliveryPlanner", typeof(DeliveryPlanner), typeof(DeliveryPlanningMap),
            new PropertyMetadata(null,
                (Obj, Args) =>
                {
                    DeliveryPlanningMap That = (DeliveryPlanningMap)Obj;
                    That.UpdateDeliveryPlanner();
                }));
        public DeliveryPlanner DeliveryPlanner
        {
            get { return this.GetValue(DeliveryPlannerProperty) as DeliveryPlanner; }
            set { this.SetValue(DeliveryPlannerProperty, value); }
        }
        private void UpdateDeliveryPlanner()
        {
        }

        /// <summary>
        /// TagEditor accepts any object. Editor reads the same property with as, so a value that is
        /// not a DeliveryRouteEditor makes Editor null.
        /// </summary>
        public static readonly DependencyProperty TagEditorProperty =
            DependencyProperty.Register("TagEditor", typeof(object), typeof(DeliveryPlanningMap), new PropertyMetadata(null,
            (Obj, Args) =>
            {
                DeliveryPlanningMap That = (DeliveryPlanningMap)Obj;
                That.UpdateEditor();
            }));
        public object TagEditor
        {
            get { return GetValue(TagEditorProperty); }
            set { SetValue(TagEditorProperty, value); }
        }
        /// <summary>
        /// Editor and TagEditor are two views of one dependency property, so setting either changes
        /// both.
        /// </summary>
        public DeliveryRouteEditor Editor
        {
            get { return this.GetValue(TagEditorProperty) as DeliveryRouteEditor; }
            set { this.SetValue(TagEditorProperty, value); }
        }
        private void UpdateEditor()
        {
        }
    }
}
