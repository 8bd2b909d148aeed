/*
 * Code-behind for one context menu entry: it builds an action list view model from its Element and
 * DesignerServices and shows it in a submenu popup while the pointer is inside the entry's
 * hotspot. Hotspot enter defers ShowSubmenu through the dispatcher, which measures the content and
 * places the popup beside the entry, flipping it left or pinning it to the bottom when it would
 * overflow the root visual. Action completions are re-raised as a routed event for the enclosing
 * menu, and the z-order click handlers pass the element's model to ZOrderActions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Controls.Design;

namespace Infragistics.Prototypes.Documents.Views.Adorners.ContextMenu
{
    public partial class ContextMenuItem : UserControl
    {
        /// <summary>
        /// Subtracted from the submenu's vertical offset in both placement branches.
        /// </summary>
        private const int Tolerance = 13;
        /// <summary>
        /// Attached to LayoutRoot only between Loaded and Unloaded, raising the hotspot enter and
        /// leave events that open and close the submenu.
        /// </summary>
        private readonly Extensions.Behaviors.HotspotBehavior _behavior;
        private ControlActionListViewModel _controlActionListViewModel;
        private bool _insideHotspot;
        private bool _loaded;

        public ContextMenuItem()
        {
            this.InitializeComponent();

            // Taken out of the layout so the popup is placed only by its offsets, which
            // ShowSubmenu computes in root-visual coordinates: read against the window showing the
            // root visual (same origin), not the root visual, to which the submenu's mouse moves
            // would bubble and leave the hotspot.
            LayoutRoot.Children.Remove(Submenu);
            Submenu.PlacementTarget = Window.GetWindow(Application.Current.RootVisual);
            Submenu.Placement = PlacementMode.Relative;
            _behavior = new Extensions.Behaviors.HotspotBehavior();

            Unloaded += this.OnUnloaded;
            Loaded += this.OnLoaded;
        }

        /// <summary>
        /// Changing either Element or DesignerServices rebuilds the action list.
        /// </summary>
        public static readonly DependencyProperty ElementProperty = DependencyProperty.Register("Element", typeof(DataObjectTreeNode), typeof(ContextMenuItem), new PropertyMetadata(OnElementChanged));

        public DataObjectTreeNode Element
        {
            get { return (DataObjectTreeNode)GetValue(ElementProperty); }
            set { SetValue(ElementProperty, value); }
        }

        private static void OnElementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ContextMenuItem)d).UpdateActionList();
        }

        public static readonly DependencyProperty DesignerServicesProperty = DependencyProperty.Register("DesignerServices", typeof(Services.ViewDesignerServices), typeof(ContextMenuItem), new PropertyMetadata(OnDesignerServicesChanged));

        public Services.ViewDesignerServices DesignerServices
        {
            get { return (Services.ViewDesignerServices)GetValue(DesignerServicesProperty); }
            set { SetValue(DesignerServicesProperty, value); }
        }

        private static void OnDesignerServicesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ContextMenuItem)d).UpdateActionList();
        }

        /// <summary>
        /// Unbinds any previous view model, creates and binds a new one only when both properties
        /// are set, and hands the result, possibly null, to the submenu and arrow path.
        /// </summary>
        private void UpdateActionList()
        {
            if (_controlActionListViewModel != null)
            {
                _controlActionListViewModel.Unbind();
            }

            if (DesignerServices != null && Element != null)
            {
                _controlActionListViewModel = new ControlActionListViewModel(DesignerServices, Element);
                _controlActionListViewModel.ActionExcecuted += this.OnActionExecuted;
                _controlActionListViewModel.Bind();
            }
            else
            {
                _controlActionListViewModel = null;
            }

            Submenu.DataContext = _controlActionListViewModel;
            ArrowPanelPath.DataContext = _controlActionListViewModel;
        }

        /// <summary>
        /// Raised, bubbling up to the menu, when one of the element's actions has run. Routed, as an
        /// event of this assembly's control set inside a data template is not wired from XAML.
        /// </summary>
        public static readonly RoutedEvent ActionExecutedEvent = EventManager.RegisterRoutedEvent("ActionExecuted", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ContextMenuItem));

        /// <summary>
        /// Re-raises the view model's event as the routed ActionExecuted from this item, which
        /// ContextMenuContent handles by dismissing the menu.
        /// </summary>
        private void OnActionExecuted(object sender, EventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(ActionExecutedEvent, this));
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            _loaded = true;
            _behavior.Attach(this.LayoutRoot);
            _behavior.HotspotEnter += this.BehaviorOnHotspotEnter;
            _behavior.HotspotLeave += this.BehaviorOnHotspotLeave;
        }

        /// <summary>
        /// The submenu is outside the layout tree, so it is closed explicitly here.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            _loaded = false;
            _behavior.HotspotEnter -= this.BehaviorOnHotspotEnter;
            _behavior.HotspotLeave -= this.BehaviorOnHotspotLeave;
            Submenu.IsOpen = false;
            _behavior.Detach();

            if (_controlActionListViewModel != null)
            {
                _controlActionListViewModel.Unbind();
            }
        }

        /// <summary>
        /// The checks are repeated because this runs later through the dispatcher, and by then the
        /// pointer may have left or the item been unloaded.
        /// </summary>
        private void ShowSubmenu()
        {
            if (!_insideHotspot)
            {
                return;
            }

            if (!_loaded)
            {
                return;
            }

            if (!_controlActionListViewModel.HasActions && !_controlActionListViewModel.LayeringEnabled)
            {
                return;
            }

            Submenu.IsOpen = true;

            // The popup is opened first, and its width and height are then set to the content
            // measured with no size limit.
            ItemContent.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            Size submenuMeasuredSize = ItemContent.DesiredSize;
            Submenu.Width = submenuMeasuredSize.Width;
            Submenu.Height = submenuMeasuredSize.Height;

            Size rootSize = Application.Current.RootVisual.RenderSize;
            // Turns the item's top-left corner into root-visual coordinates by way of screen
            // coordinates.
            Point transformPoint = Application.Current.RootVisual.PointFromScreen(LayoutRoot.PointToScreen(new Point(0, 0)));

            Arrow.Visibility = Visibility.Visible;
            // Example: root width 1000, item at 700 and 200 wide, submenu 150 wide gives 1050, so
            // the submenu goes left at 550 and the arrow is hidden.
            if (transformPoint.X + LayoutRoot.ActualWidth + submenuMeasuredSize.Width < rootSize.Width)
            {
                Submenu.HorizontalOffset = transformPoint.X + LayoutRoot.ActualWidth;
            }
            else
            {
                Arrow.Visibility = Visibility.Collapsed;
                Submenu.HorizontalOffset = transformPoint.X - submenuMeasuredSize.Width;
            }

            // Example: root height 600, submenu 300 high, item at 400 gives 700, so the submenu is
            // pinned at 600 minus 300 minus 13, which is 287.
            if (transformPoint.Y + submenuMeasuredSize.Height < rootSize.Height)
            {
                Submenu.VerticalOffset = transformPoint.Y - Tolerance;
            }
            else
            {
                Arrow.Visibility = Visibility.Collapsed;
                Submenu.VerticalOffset = rootSize.Height - submenuMeasuredSize.Height - Tolerance;
            }
        }

        private void BehaviorOnHotspotEnter(object sender, EventArgs e)
        {
            _insideHotspot = true;
            Submenu.Width = 0;
            Submenu.Height = 0;
            // Opening is deferred; a hotspot leave before it runs clears _insideHotspot and
            // ShowSubmenu then does nothing.
            Deployment.Current.Dispatcher.BeginInvoke(this.ShowSubmenu);
        }

        private void BehaviorOnHotspotLeave(object sender, EventArgs e)
        {
            _insideHotspot = false;
            Submenu.IsOpen = false;
        }

        /// <summary>
        /// Layering handlers: each passes the designer services and the item's model to the
        /// matching ZOrderActions method.
        /// </summary>
        private void BringToFront(object sender, RoutedEventArgs e)
        {
            ZOrderActions.BringToFront(DesignerServices, Element.Model);
        }

        private void BringForward(object sender, RoutedEventArgs e)
        {
            ZOrderActions.BringForward(DesignerServices, Element.Model);
        }

        private void SendBackward(object sender, RoutedEventArgs e)
        {
            ZOrderActions.SendBackward(DesignerServices, Element.Model);
        }

        private void SendToBack(object sender, RoutedEventArgs e)
        {
            ZOrderActions.SendToBack(DesignerServices, Element.Model);
        }
    }
}
