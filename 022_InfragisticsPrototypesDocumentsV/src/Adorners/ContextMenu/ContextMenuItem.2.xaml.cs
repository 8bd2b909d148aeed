/*
 * Context menu entry that opens a submenu popup while the pointer is inside its hotspot and closes
 * it on leave, placing the popup to the right of the item or, if there is no room, to the left,
 * within the application bounds. The hotspot behavior is attached on Loaded and detached on
 * Unloaded. ShowSubmenu is deferred through the dispatcher, so the _loaded and _insideHotspot
 * flags are rechecked when it runs. Element and DesignerServices reach the action list through
 * bindings, and the z-order handlers act on the element's model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions.Behaviors;

namespace Infragistics.Prototypes.Documents.Views.Adorners.ContextMenu
{
    public partial class ContextMenuItem
    {
        public static readonly DependencyProperty ElementProperty = DependencyProperty.Register("Element", typeof(DataObjectTreeNode), typeof(ContextMenuItem), null);
        public static readonly DependencyProperty DesignerServicesProperty = DependencyProperty.Register("DesignerServices", typeof(ViewDesignerServices), typeof(ContextMenuItem), null);
        
        /// <summary>
        /// Subtracted from the submenu's vertical offset in both placements.
        /// </summary>
        private const int Tolerance = 13;
        private readonly HotspotBehavior _behavior;
        private bool _insideHotspot;
        private bool _loaded;

        public ContextMenuItem()
        {
            InitializeComponent();

            // Submenu is taken out of LayoutRoot right after the XAML loads; it is shown only
            // through IsOpen.
            LayoutRoot.Children.Remove(Submenu);
            // Bindings with this control as source forward the Element and DesignerServices
            // dependency properties to the action list.
            ActionList.SetBinding(ToolBars.ControlActionList.ElementProperty, new Binding("Element") { Source = this });
            ActionList.SetBinding(ToolBars.ControlActionList.DesignerServicesProperty, new Binding("DesignerServices") { Source = this });

            _behavior = new HotspotBehavior();

            Unloaded += OnUnloaded;
            Loaded += OnLoaded;
        }

        public ViewDesignerServices DesignerServices
        {
            get { return (ViewDesignerServices)GetValue(DesignerServicesProperty); }
            set { SetValue(DesignerServicesProperty, value); }
        }

        public DataObjectTreeNode Element
        {
            get { return (DataObjectTreeNode)GetValue(ElementProperty); }
            set { SetValue(ElementProperty, value); }
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            _loaded = true;
            // Subscribing on every load pairs with unsubscribing on every unload, so a reloaded
            // item does not collect duplicate handlers.
            _behavior.Attach(LayoutRoot);
            _behavior.HotspotEnter += BehaviorOnHotspotEnter;
            _behavior.HotspotLeave += BehaviorOnHotspotLeave;
		}

        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            _loaded = false;
            _behavior.HotspotEnter -= BehaviorOnHotspotEnter;
            _behavior.HotspotLeave -= BehaviorOnHotspotLeave;
            // The submenu is closed before the behavior is detached.
            Submenu.IsOpen = false;
            _behavior.Detach();
        }

        private void ShowSubmenu()
        {
            // The pointer may have left, or the item may have unloaded, between BeginInvoke and
            // this call.
            if (!_insideHotspot || !_loaded)
            {
                return;
            }
            Submenu.IsOpen = true;
            // Compute the size of the submenu, given unlimited available space
            Content.Measure(new Size(
                                    double.PositiveInfinity, 
                                    double.PositiveInfinity));
            var contentSize = Content.DesiredSize;

            // The popup takes the content's desired size measured against unlimited space.
            Submenu.Width = contentSize.Width;
            Submenu.Height = contentSize.Height;

            var applicationSize = Application.Current.RootVisual.RenderSize;
            // Top-left corner of the item in root-visual coordinates, compared against the
            // application size.
            var topleft = LayoutRoot.TransformToVisual(Application.Current.RootVisual).Transform(new Point(0, 0));

            Arrow.Visibility = Visibility.Visible;
            // Placed to the right when it fits, otherwise to the left with the arrow hidden.
            // Example: x 700, item width 200, content width 300 and app width 1100 give 1200 ≥
            // 1100, so the offset is 700 − 300 = 400.
            if (topleft.X + LayoutRoot.ActualWidth + contentSize.Width < applicationSize.Width)
            {
                Submenu.HorizontalOffset = topleft.X + LayoutRoot.ActualWidth;
            }
            else
            {
                Arrow.Visibility = Visibility.Collapsed;
                Submenu.HorizontalOffset = topleft.X - contentSize.Width;
            }

            // Aligned with the item's top when it fits; otherwise its bottom is pinned to the
            // application height, and the arrow is hidden.
            if (topleft.Y + contentSize.Height < applicationSize.Height)
            {
                Submenu.VerticalOffset = topleft.Y - Tolerance;                
            }
            else
            {
                Arrow.Visibility = Visibility.Collapsed;
                Submenu.VerticalOffset = applicationSize.Height - contentSize.Height - Tolerance;                
            }            
        }

        private void BehaviorOnHotspotEnter(object sender, EventArgs e)
        {
            _insideHotspot = true;
            // Size is reset to zero here; ShowSubmenu sets the measured size afterwards.
            Submenu.Width = 0;
            Submenu.Height = 0;
            // The show is deferred to the dispatcher instead of running inside the enter event.
            Deployment.Current.Dispatcher.BeginInvoke(ShowSubmenu);
        }

        private void BehaviorOnHotspotLeave(object sender, EventArgs e)
        {
            _insideHotspot = false;
            Submenu.IsOpen = false;
        }

        public event EventHandler ActionExecuted
        {
            // Subscribers attach directly to the action list's ActionExcecuted event.
            add { this.ActionList.ActionExcecuted += value; }
            remove { this.ActionList.ActionExcecuted -= value; }
        }


        private void BringToFront(object sender, System.Windows.RoutedEventArgs e)
        {
            // Each z-order handler passes Element.Model as a one-item array, so Element must be
            // set before these run.
            ZOrderActions.BringToFront(this.DesignerServices, new[] { this.Element.Model });
        }

        private void BringForward(object sender, System.Windows.RoutedEventArgs e)
        {
            ZOrderActions.BringForward(this.DesignerServices, new[] { this.Element.Model });
        }

        private void SendBackward(object sender, System.Windows.RoutedEventArgs e)
        {
            ZOrderActions.SendBackward(this.DesignerServices, new[] { this.Element.Model });
        }

        private void SendToBack(object sender, System.Windows.RoutedEventArgs e)
        {
            ZOrderActions.SendToBack(this.DesignerServices, new[] { this.Element.Model });
        }
    }
}
