/*
 * Works as an overlay for a set of selected orders, offering cancel, add to route and new route.
 * New route reveals a grid of vehicle candidates, and each candidate pairs a vehicle with the
 * selected orders to colour its weight and volume as normal or overloaded. The candidate list is
 * rebuilt whenever the Vehicles or SelectedOrders dependency property changes. Three bound
 * visibility properties all derive from one backing field. The control grows when the mouse enters
 * and shrinks back when it leaves, using height animations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CALTADEX.GUI;
using CALTADEX.Data;

namespace CALTADEX.Storage
{
    public partial class SelectedOrdersOverlay : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        #region INotifyPropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when a handler is attached.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));    
        }
        #endregion

        /// <summary>
        /// Single source for VehiclesVisibility, VehiclesInvisibility and VehicleSelected.
        /// </summary>
        private Visibility _VehiclesVisibility;

        public SelectedOrdersOverlay()
        {
            InitializeComponent();
            // Bindings in the markup target this control's own properties.
            DataContext = this;
            Loaded += (Sender, Args) =>
                {
                    // The vehicle grid is hidden on every load, through the setter so that
                    // bindings are notified.
                    VehiclesVisibility = System.Windows.Visibility.Collapsed; 
                };
        }

        public Visibility VehiclesVisibility
        {
            get { return _VehiclesVisibility; }
            // All three properties are announced because the other two are computed from this
            // field.
            set 
            { 
                _VehiclesVisibility = value;
                NotifyPropertyChanged("VehiclesVisibility");
                NotifyPropertyChanged("VehiclesInvisibility");
                NotifyPropertyChanged("VehicleSelected");
            }
        }

        public Visibility VehiclesInvisibility
        {
            // Inverse of the field: Visible gives Collapsed, and any other value, Hidden included,
            // gives Visible.
            get { return _VehiclesVisibility == System.Windows.Visibility.Visible ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible; }
            set { }
        }

        public Visibility VehicleSelected
        {
            get 
            {
                // Visible only when the grid is shown and a row is selected.
                if (_VehiclesVisibility == System.Windows.Visibility.Collapsed) return System.Windows.Visibility.Collapsed;
                return VehiclesDataGrid.SelectedItem == null ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible; 
            }
            set { }
        }

        #region Size animation

        /// <summary>
        /// Resting height. Mouse enter aims for twice this value, 400.
        /// </summary>
        private double BasicHeight = 200;
        /// <summary>
        /// Prevents a repeated enter from restarting the grow animation and an unmatched leave from
        /// shrinking.
        /// </summary>
        private bool IsHeightChanged = false;

        private void LayoutRoot_MouseEnter(object sender, MouseEventArgs e)
        {
            if (IsHeightChanged) return; 

            double NewHeight = BasicHeight * 2;

            // Free space is BaseHeightElement minus HeightElement1 minus 24. For example, 500 -
            // 176 - 24 = 300 clamps the target of 400 to 300. When the result is 0 or less, such
            // as both elements at 0 giving -24, the target stays at 400. Both elements are
            // dereferenced, so they must be set first.
            double BaseHeight = BaseHeightElement.ActualHeight - HeightElement1.ActualHeight - 24;
            if (BaseHeight > 0)
            {
                if (NewHeight > BaseHeight)
                {
                    NewHeight = BaseHeight;
                }
            }

            Storyboard Story = new Storyboard();
            DoubleAnimation Animation = new DoubleAnimation();
            // Starting from the current height lets growing continue smoothly from wherever a
            // shrink stopped. The animation drives this control's Height.
            Animation.From = this.LayoutRoot.ActualHeight;
            Animation.To = NewHeight;
            Animation.By = 10;
            Animation.Duration = TimeSpan.FromSeconds(0.25);
            Storyboard.SetTarget(Animation, this);
            Storyboard.SetTargetProperty(Animation, new PropertyPath("Height"));
            Story.Children.Add(Animation);
            Story.Begin();
            IsHeightChanged = true;
        }

        private void LayoutRoot_MouseLeave(object sender, MouseEventArgs e)
        {
            // Shrinks only after a grow has run.
            if (!IsHeightChanged) return;


            Storyboard Story = new Storyboard();
            DoubleAnimation Animation = new DoubleAnimation();
            Animation.From = this.LayoutRoot.ActualHeight;
            Animation.To = BasicHeight;
            Animation.By = -10;
            Animation.Duration = TimeSpan.FromSeconds(0.25);
            Storyboard.SetTarget(Animation, this);
            Storyboard.SetTargetProperty(Animation, new PropertyPath("Height"));
            Story.Children.Add(Animation);
            Story.Begin();
            IsHeightChanged = false;
        }
        #endregion

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Hides the grid before calling the selection's cancel callback. SelectedOrders must
            // be set, because it is dereferenced.
            VehiclesVisibility = System.Windows.Visibility.Collapsed; 
            if (SelectedOrders.OnCancelSelection != null) SelectedOrders.OnCancelSelection();
        }

        private void AddToRouteButton_Click(object sender, RoutedEventArgs e)
        {
            // Only forwards to the selection's callback, if there is one.
            if (SelectedOrders.OnAddToRouteClick != null) SelectedOrders.OnAddToRouteClick();
        }

        private void NewRouteButton_Click(object sender, RoutedEventArgs e)
        {
            // Only reveals the vehicle grid. The route is created later, by CreateRouteButton.
            VehiclesVisibility = System.Windows.Visibility.Visible; 
        }

        private List<object> _VehicleCandidates;
        /// <summary>
        /// Holds VehicleCandidate items for the grid and is replaced wholesale by UpdateVehicles.
        /// </summary>
        public List<object> VehicleCandidates
        {
            get { return _VehicleCandidates; }
            set { _VehicleCandidates = value; }
        }

        /// <summary>
        /// Row model for the grid. Its brushes are looked up in the application resources on every
        /// read.
        /// </summary>
        public class VehicleCandidate
        {
            private VehicleRef _Vehicle;
            public VehicleRef Vehicle 
            {
                get { return _Vehicle; }
                set { _Vehicle = value; }
            }
            public Brush WeightBrush
            {
                get 
                {
                    // Capacity is multiplied by 1000 before comparison, so capacity 1.5 with an
                    // orders weight of 1600 gives 1600 > 1500 and the overload brush. Equal values
                    // count as not overloaded.
                    if (Orders.OrdersWeight > Vehicle.LoadCapacity * 1000) return Application.Current.Resources["OverloadBrush"] as Brush;
                    return Application.Current.Resources["WeightBrush"] as Brush;
                }
                set { }
            }

            public Brush VolumeBrush
            {
                get
                {
                    // Volume is compared without scaling and uses OrdersVolume1.
                    if (Orders.OrdersVolume1 > Vehicle.BodyVolume) return Application.Current.Resources["OverloadBrush"] as Brush;
                    return Application.Current.Resources["VolumeBrush"] as Brush;
                }
                set { }
            }

            /// <summary>
            /// Every candidate refers to the same selected orders set.
            /// </summary>
            public DeliveryOrdersSet Orders;
        }

        public List<VehicleRef> Vehicles
        {
            get { return (List<VehicleRef>)GetValue(VehiclesProperty); }
            set { SetValue(VehiclesProperty, value); }
        }

        /// <summary>
        /// Both this callback and the SelectedOrders callback rebuild the candidates, so whichever
        /// property is set last completes the list.
        /// </summary>
        public static readonly DependencyProperty VehiclesProperty = DependencyProperty.Register("Vehicles", typeof(List<VehicleRef>), typeof(SelectedOrdersOverlay),
            new PropertyMetadata(null, (Obj, Args) =>
            {
                SelectedOrdersOverlay ControlOut = (SelectedOrdersOverlay)Obj;
                ControlOut.UpdateVehicles();
            }));

        public static readonly DependencyProperty SelectedOrdersProperty = DependencyProperty.Register("SelectedOrders", typeof(DeliveryOrdersSet), typeof(SelectedOrdersOverlay),
            new PropertyMetadata(null, (Obj, Args) =>
            {
                SelectedOrdersOverlay ControlOut = (SelectedOrdersOverlay)Obj;
                ControlOut.UpdateVehicles();
            })); 

        private void UpdateVehicles()
        {
            // While either property is null nothing changes, and any earlier candidate list stays
            // in place.
            if (SelectedOrders == null) return;
            if (this.Vehicles == null) return;

            var Orders = SelectedOrders;
            // One candidate per vehicle, in the same order. Assigning a new list and then raising
            // the notification makes the grid rebind.
            VehicleCandidates = new List<object>(Vehicles.Count);
            foreach (var Vehicle in Vehicles)
            {
                VehicleCandidates.Add(new VehicleCandidate() { Vehicle = Vehicle, Orders = Orders });
            }
            NotifyPropertyChanged("VehicleCandidates");
        }

        public DeliveryOrdersSet SelectedOrders
        {
            get { return (DeliveryOrdersSet)GetValue(SelectedOrdersProperty); }
            set { SetValue(SelectedOrdersProperty, value);  }
        }

        /// <summary>
        /// Used only by the mouse-enter height limit.
        /// </summary>
        public FrameworkElement BaseHeightElement
        {
            get { return (FrameworkElement)GetValue(BaseHeightElementProperty); }
            set { SetValue(BaseHeightElementProperty, value); }
        }

        public static readonly DependencyProperty BaseHeightElementProperty = DependencyProperty.Register("BaseHeightElement", typeof(FrameworkElement), typeof(SelectedOrdersOverlay),
            new PropertyMetadata(null));

        public FrameworkElement HeightElement1
        {
            get { return (FrameworkElement)GetValue(HeightElement1Property); }
            set { SetValue(HeightElement1Property, value); }
        }

        public static readonly DependencyProperty HeightElement1Property = DependencyProperty.Register("HeightElement1", typeof(FrameworkElement), typeof(SelectedOrdersOverlay),
            new PropertyMetadata(null));

        private void CreateRouteButton_Click(object sender, RoutedEventArgs e)
        {
            // A grid row must be selected, since SelectedItem is cast to VehicleCandidate and
            // dereferenced.
            VehiclesVisibility = System.Windows.Visibility.Collapsed; 
            if (SelectedOrders.OnNewRouteClick != null)
            {
                SelectedOrders.OnNewRouteClick(((VehicleCandidate)VehiclesDataGrid.SelectedItem).Vehicle);
            }
        }

        private void VehiclesDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The Create button's state depends on the selection, so VehicleSelected is announced
            // again.
            NotifyPropertyChanged("VehicleSelected");
        }
    }
}
