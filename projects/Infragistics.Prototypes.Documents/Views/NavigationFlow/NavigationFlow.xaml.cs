/*
 * Hosts a zoomable, pannable navigation flow. The bound IFlowLayout becomes the DataContext of
 * FlowListBox, whose template supplies the ZoomableElementHost and ZoomableElement parts that a
 * nested FlowElementSurface drives. At or below 100% zoom the surface scales the visual and
 * divides line thicknesses by the scale. Above 100% it asks the layout to Relayout at the larger
 * scale and keeps thicknesses at their base values. Selection is tracked both in a private set and
 * in the list box. A double click on a selectable item clears the selection and raises
 * ScreenDoubleClicked, which the constructor routes to the view model's command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
{
    using Infragistics.Prototypes.Documents.Controls;
    using Infragistics.Prototypes.Documents.Views.ToolBars.States;
    using Infragistics.Prototypes.Services;

    public partial class NavigationFlow : UserControl
    {
        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register("SelectionMode", typeof(FlowSelectionMode), typeof(NavigationFlow), new PropertyMetadata(FlowSelectionMode.Multiple));
        public static readonly DependencyProperty DesignerServicesProperty = DependencyProperty.Register("ShellServices", typeof(IShellServices), typeof(NavigationFlow), new PropertyMetadata(null));
        public static readonly DependencyProperty ShowZoomPanBoxProperty = DependencyProperty.Register("ShowZoomPanBox", typeof(bool), typeof(NavigationFlow), new PropertyMetadata(true, OnShowZoomPanBoxChanged));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(NavigationFlow), new PropertyMetadata(null, OnSelectedItemChanged));
        public static readonly DependencyProperty FlowLayoutProperty = DependencyProperty.Register("FlowLayout", typeof(IFlowLayout), typeof(NavigationFlow), new PropertyMetadata(null, OnFlowLayoutChanged));

        /// <summary>
        /// Mirrors FlowListBox.SelectedItems in Multiple mode. HashSet.Add returns false for a
        /// duplicate, so Select never adds the same item to the list box twice.
        /// </summary>
        private readonly HashSet<TargetViewModel> _selectedItems;
        private readonly FrameworkElement _elementHost;
        private readonly FrameworkElement _zoomableElement;
        private readonly FlowElementSurface _surface;

        /// <summary>
        /// Base pixel values read from the control's resources. UpdateLayoutParameters divides them
        /// by the visual scale so lines keep their on-screen width at lower zoom levels.
        /// </summary>
        private readonly int _selectedThickness, _targetThickness, _connectorThickness, _sharedConnectorPointerWidth;

        /// <summary>
        /// Last known viewport centre, restored after resizes. (0,0) is treated as "not yet known"
        /// and replaced by the layout's DefaultCenter.
        /// </summary>
        private Point _lastViewportCenter;

        public NavigationFlow()
        {
            this.InitializeComponent();

            this.SizeChanged += this.OnSizeChanged;
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
            this.MouseLeftButtonDown += this.OnMouseLeftButtonDown;

            // The template must be applied first, otherwise the named parts looked up next do not
            // exist yet.
            this.FlowListBox.ApplyTemplate();
            this._elementHost = this.FlowListBox.FindVisualChildByType<FrameworkElement>(e => e.Name == "ZoomableElementHost", false);
            this._elementHost.MouseLeftButtonDown += this.OnButtonDown;
            this._zoomableElement = this.FlowListBox.FindVisualChildByType<FrameworkElement>(e => e.Name == "ZoomableElement", false);

            // Starts with no bounded element. UpdateFlowLayout assigns the layout once FlowLayout
            // is set.
            this._surface = new FlowElementSurface(this, null, this._zoomableElement, this._elementHost)
            {
                ZoomHandlerEnabled = false
            };
            this._surface.ViewportChanged += OnViewportChanged;
            this._surface.BoundsChanged += OnBoundsChanged;
            // The overridden ZoomAt does nothing when the surface is already at 100.
            this._surface.ZoomAt(100, this._surface.ViewportCenter);
            this._lastViewportCenter = this._surface.ViewportCenter;

            this.ZoomControl.Surface = this._surface;

            // Key bindings stay off until OnLoaded turns them on, and only then if ShowZoomPanBox
            // is true.
            this._surface.EnableKeyBindings = false;

            // Each call throws if the resource is missing or is not an int.
            this._selectedThickness = GetResource<int>("SelectedThickness");
            this._targetThickness = GetResource<int>("TargetThickness");
            this._connectorThickness = GetResource<int>("ConnectorThickness");
            this._sharedConnectorPointerWidth = GetResource<int>("SharedConnectorPointerWidth");

            this._selectedItems = new HashSet<TargetViewModel>();

            // A double-clicked screen is opened by the flow's view model.
            this.ScreenDoubleClicked += (sender, e) => ((NavigationFlowViewModel)this.FlowLayout).ScreenDoubleClicked.Execute(e);
        }

        public FlowSelectionMode SelectionMode
        {
            get { return (FlowSelectionMode)this.GetValue(SelectionModeProperty); }
            set { this.SetValue(SelectionModeProperty, value); }
        }

        public bool ShowZoomPanBox
        {
            get { return (bool)this.GetValue(ShowZoomPanBoxProperty); }
            set { this.SetValue(ShowZoomPanBoxProperty, value); }
        }

        public object SelectedItem
        {
            get { return this.GetValue(SelectedItemProperty); }
            set { this.SetValue(SelectedItemProperty, value); }
        }

        public IList SelectedItems
        {
            get { return this.FlowListBox.SelectedItems; }
        }

        public IList Items
        {
            get { return this.FlowListBox.Items;  }
        }

        public IFlowLayout FlowLayout
        {
            get { return (IFlowLayout)this.GetValue(FlowLayoutProperty); }
            set { this.SetValue(FlowLayoutProperty, value); }
        }

        public NavigationFlowViewModel ViewModel
        {
            get { return this.FlowLayout as NavigationFlowViewModel; }
        }

        private int SharedConnectorPointerWidth
        {
            get { return this._sharedConnectorPointerWidth; }
        }

        private int ConnectorThickness
        {
            get { return this._connectorThickness; }
        }

        private int TargetThickness
        {
            get { return this._targetThickness; }
        }

        private int SelectedThickness
        {
            get { return this._selectedThickness; }
        }

        public bool IsSelected(TargetViewModel state)
        {
            // The set is checked in either mode. In Single mode the list box's single selection
            // also counts.
            return ((this.SelectionMode == FlowSelectionMode.Single && this.FlowListBox.SelectedItem == state) || this._selectedItems.Contains(state));
        }

        public void UpdateZoomBox()
        {
            this.UpdateZoomSurface();
            this.UpdateShowZoomPanBox();
        }

        public void Select(TargetViewModel state)
        {
            // Single mode only replaces the list box selection and leaves the set untouched.
            if (this.SelectionMode == FlowSelectionMode.Single)
            {
                this.FlowListBox.SelectedItem = state;
            }
            else
            {
                if (this._selectedItems.Add(state))
                {
                    this.FlowListBox.SelectedItems.Add(state);
                }
            }
        }

        public void Unselect(TargetViewModel state)
        {
            // In Single mode any call clears the selection, whatever state is passed.
            if (this.SelectionMode == FlowSelectionMode.Single)
            {
                this.FlowListBox.SelectedItem = null;
            }
            else
            {
                if (this._selectedItems.Remove(state))
                {
                    this.FlowListBox.SelectedItems.Remove(state);
                }
            }
        }

        public void UnselectAll()
        {
            this._selectedItems.Clear();
            this.FlowListBox.SelectedItems.Clear();
            this.FlowListBox.SelectedItem = null;
        }

        private T GetResource<T>(string name)
        {
            // A null or wrongly typed resource fails the "is T" test and throws.
            object obj = this.Resources[name];
            if (obj is T)
            {
                return (T)obj;
            }
            throw Infragistics.Models.Data.DataContract.RaiseArgumentException("name", "No such resource: {0}", name);
        }

        private static void OnSelectedItemChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            NavigationFlow control = (NavigationFlow)sender;
            control.UpdateSelectedItem();
        }

        private static void OnFlowLayoutChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            NavigationFlow control = (NavigationFlow)sender;
            control.UpdateFlowLayout();
        }

        private static void OnShowZoomPanBoxChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            NavigationFlow control = (NavigationFlow)sender;
            control.UpdateShowZoomPanBox();
        }

        private void OnBoundsChanged(object sender, EventArgs e)
        {
            // Every bounds change resets the zoom range to 25–150, then fits the contents with a
            // 10‑unit margin and allows zooming in. The surface's FitToContents first relays out
            // at 100%.
            this._surface.ZoomMinimum=25;
            this._surface.ZoomMaximum = 150;

            this._surface.FitToContents(10, true);
        }

        private void OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (this.ZoomControl != null)
            {
                // Moves keyboard focus to the zoom control on every left click.
                this.ZoomControl.Focus();
            }
        }

        private void OnLoaded(object sender, EventArgs e)
        {
            this._surface.EnableKeyBindings = this.ShowZoomPanBox;
        }

        private void OnUnloaded(object sender, EventArgs e)
        {
            this._surface.EnableKeyBindings = false;
        }

        private void OnButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            FrameworkElement source = e.OriginalSource as FrameworkElement;
            if (source == null)
            {
                return;
            }

            // A click that ends a pan is not treated as a screen click.
            if (this._surface.IsPanning)
                return;

            TargetViewModel viewModel = source.DataContext as TargetViewModel;
            // ClickCount % 2 == 0 treats the 2nd, 4th and later even clicks as double clicks. The
            // event always has the handler added in the constructor, so raising it does not hit a
            // null delegate.
            if (viewModel != null && viewModel.IsSelectable && ((e.ClickCount % 2) == 0))
            {
                this.UnselectAll();
                this.ScreenDoubleClicked(this, new ScreenSelectedEventArgs(viewModel));
            }
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.UpdateZoomSurface();
            this.UpdateShowZoomPanBox();
        }

        private void OnViewportChanged(object sender, EventArgs e)
        {
            // Keeps the centre for UpdateZoomSurface and pushes the surface zoom to the view
            // model.
            this._lastViewportCenter = this._surface.ViewportCenter;
            if (this.ViewModel != null)
                this.ViewModel.CurrentZoom = this._surface.Zoom;
        }

        private void UpdateFlowLayout()
        {
            // Returns early when the property changes before the constructor has created the
            // surface.
            if (this._surface == null)
                return;

            // Resets thicknesses to their base values. This reads ViewModel.ArrowWidth, so the
            // layout is expected to be a NavigationFlowViewModel.
            this.UpdateLayoutParameters(1);

            this.FlowListBox.DataContext = this.FlowLayout;
            this._surface.BoundedElement = this.FlowLayout;
            if (this.FlowLayout != null)
            {
                // A new layout starts at 100% and is centred on its DefaultCenter.
                this._surface.ZoomAt(100, this._surface.ViewportCenter);
                this._surface.ViewportCenter = this.FlowLayout.DefaultCenter;
            }

            this.UpdateZoomSurface();
            this.UpdateShowZoomPanBox();
        }

        private void UpdateSelectedItem()
        {
            this.FlowListBox.SelectedItem = this.SelectedItem;
        }

        private void UpdateShowZoomPanBox()
        {
            this.ZoomControl.Visibility = this.ShowZoomPanBox ? Visibility.Visible : Visibility.Collapsed;
            this._surface.EnableKeyBindings = this.ShowZoomPanBox;
        }

        private void UpdateZoomSurface()
        {
            if (this.FlowLayout != null)
            {
                // Skipped while the control has no size, for example before its first layout pass.
                if (this.ActualWidth > 0 && this.ActualHeight > 0)
                {
                    var oldZoomPosition = this._lastViewportCenter;
                    if (this._lastViewportCenter.X == 0 && this._lastViewportCenter.Y == 0)
                        oldZoomPosition = this.FlowLayout.DefaultCenter;

                    var oldZoom = this._surface.Zoom;
                    this._surface.ViewportCenter = oldZoomPosition;
                    // Clamps the current zoom into [ZoomMinimum, ZoomMaximum]: at 160 with a
                    // maximum of 150 this zooms to 150.
                    this._surface.ZoomAt(Math.Max(this._surface.ZoomMinimum, Math.Min(oldZoom, this._surface.ZoomMaximum)), this._surface.ViewportCenter);

                    // If the zoom did not change, ZoomAt did nothing, so the centre is set again
                    // to undo any shift.
                    if (oldZoom == this._surface.Zoom)
                        this._surface.ViewportCenter = oldZoomPosition;
                }
            }
        }

        private void UpdateLayoutParameters(double scale)
        {
            var flowLayout = this.FlowLayout;
            if (flowLayout != null)
            {
                // The pointer width is capped at 50 − ArrowWidth − 4. With a resource of 20 at
                // scale 0.5 and an ArrowWidth of 10, the scaled value 40 is cut to 36.
                flowLayout.SharedConnectorPointerWidth = Math.Min(50 - this.ViewModel.ArrowWidth - 4, (int)(this.SharedConnectorPointerWidth / scale));
                flowLayout.ConnectorThickness = (int)(this.ConnectorThickness / scale);
                flowLayout.SelectedThickness = (int)(this.SelectedThickness / scale);
                flowLayout.TargetThickness = (int)(this.TargetThickness / scale);
                // Each connector is updated so it picks up the new thickness values.
                foreach (var item in this.ViewModel.Items.OfType<Connector>())
                {
                    item.Update();
                }
            }
        }

        public event EventHandler<ScreenSelectedEventArgs> ScreenDoubleClicked;

        #region FlowElementSurface class
        /// <summary>
        /// Splits zooming into two regimes: visual scaling up to 100% and layout relayout above it.
        /// It keeps the point under the zoom position still in both.
        /// </summary>
        private class FlowElementSurface : ZoomPanElementSurface
        {
            private readonly NavigationFlow _navigationFlow;

            public FlowElementSurface(NavigationFlow navigationFlow, IContentElement boundedElement, FrameworkElement zoomableElement, FrameworkElement elementHost)
                : base(boundedElement, zoomableElement, elementHost)
            {
                this._navigationFlow = navigationFlow;
            }

            public override void FitToContents(int margin = 10, bool zoomInIfSmallerThanViewport = false)
            {
                Point position = new Point(0, 0);
                // Restores the unscaled layout first so the fit is computed on base positions.
                this.ApplyRelayout(100, ref position);
                base.FitToContents(margin, zoomInIfSmallerThanViewport);
            }

            /// <summary>
            /// Replaces the base behaviour completely and does nothing when the zoom is unchanged.
            /// </summary>
            public override void ZoomAt(int newZoom, Point position)
            {
                var oldZoom = this.Zoom;
                if (newZoom != oldZoom)
                {
                    this.UpdateLayout(oldZoom, newZoom, position);
                }
            }

            protected override ZoomPanSurfaceInteractions CreateInteractions()
            {
                return new Interactions(this, this.ZoomableElement, this.ElementHost);
            }

            /// <summary>
            /// Going from 150 to 50 first relays out at 100, then scales to 50. A
            /// ConnectorThickness of 2 becomes 2 / 0.5 = 4, which renders as 2 on screen. Going
            /// from 80 to 150 first scales back to 100, then relays out at 1.5 and resets
            /// thicknesses to their base values.
            /// </summary>
            private void UpdateLayout(int oldZoom, int newZoom, Point position)
            {
                if (newZoom <= 100)
                {
                    if (oldZoom > 100)
                        this.ApplyRelayout(100, ref position);

                    this.ApplyZoom(newZoom, ref position);

                    if (this._navigationFlow.FlowLayout != null)
                    {
                        var scale = newZoom / 100.0;
                        this._navigationFlow.UpdateLayoutParameters(scale);
                    }
                }
                else
                {
                    if (oldZoom <= 100)
                        this.ApplyZoom(100, ref position);
                    this.ApplyRelayout(newZoom, ref position);

                    if (this._navigationFlow.FlowLayout != null)
                    {
                        this._navigationFlow.UpdateLayoutParameters(1);
                    }
                }
            }

            /// <summary>
            /// Records the zoom position in host coordinates before scaling and maps it back
            /// afterwards. The viewport centre is then shifted by the difference so that point
            /// stays under the pointer. This is skipped when ElementHost is not in the visual tree,
            /// and transform errors are ignored.
            /// </summary>
            private void ApplyZoom(int newZoom, ref Point position)
            {
                bool hasPlatformTransform = this.ElementHost.IsInVisualTree(true);
                Point oldPoint = position;

                if (hasPlatformTransform)
                {
                    try { position = this.ZoomableElement.TransformToVisual(this.ElementHost).Transform(position); }
                    catch {}
                }

                this.Zoom = newZoom;
                this.ApplyScale(this.Scale);

                if (hasPlatformTransform)
                {
                    try
                    {
                        Point newPoint = this.ElementHost.TransformToVisual(this.ZoomableElement).Transform(position);
                        var delX = newPoint.X - oldPoint.X;
                        var delY = newPoint.Y - oldPoint.Y;
                        var viewportCenter = this.ViewportCenter;
                        this.ViewportCenter = new Point(viewportCenter.X - delX, viewportCenter.Y - delY);

                        position = newPoint;
                    }
                    catch {}
                }
            }

            private void ApplyRelayout(int newZoom, ref Point position)
            {
                var scale = newZoom / 100.0;
                var oldPoint = position;
                Point newPosition = oldPoint;

                if (this._navigationFlow.FlowLayout != null)
                {
                    // The layout moves the position to where the same content sits at the new
                    // scale.
                    this._navigationFlow.FlowLayout.Relayout(scale, ref newPosition);
                }
                // Zoom is recorded here even though no visual scale is applied, so the regime
                // checks in UpdateLayout see the relayout zoom.
                this.Zoom = newZoom;

                var delX = newPosition.X - oldPoint.X;
                var delY = newPosition.Y - oldPoint.Y;
                var viewportCenter = this.ViewportCenter;
                // The centre is moved by the same delta as the position so the view follows the
                // relaid-out content.
                this.ViewportCenter = new Point(viewportCenter.X + delX, viewportCenter.Y + delY);

                position = newPosition;
            }

            private class Interactions : ZoomPanSurfaceInteractions
            {
                public Interactions(ZoomPanElementSurface surface, FrameworkElement zoomableElement, FrameworkElement elementHost)
                    : base(surface, zoomableElement, elementHost)
                { }

                protected override void ExecutePan()
                {
                    var surface = (FlowElementSurface)this.Surface;
                    // Screen drag distances are divided by the applied scale: at scale 0.5 a
                    // 10‑pixel drag moves the centre 20 units.
                    var relativeScale = 1.0 / surface.AppliedScale;
                    var viewportCenter = surface.ViewportCenter;
                    var currentDelta = this.CurrentDelta;
                    var initialPanCenter = this.InitialPanCenter;
                    viewportCenter.X = (initialPanCenter.X - currentDelta.X * relativeScale);
                    viewportCenter.Y = (initialPanCenter.Y - currentDelta.Y * relativeScale);
                    surface.ViewportCenter = viewportCenter;
                }

                /// <summary>
                /// The zoom step is 10 below 100, 20 from 100 to 199, and 30 from 200 up.
                /// </summary>
                protected override int GetZoomIncrease()
                {
                    if (this.Surface.Zoom < 100)
                        return 10;
                    else if (this.Surface.Zoom < 200)
                        return 20;
                    return 30;
                }
            }
        } 
        #endregion
    }

    /// <summary>
    /// Carries the DataContext of the double-clicked item, a TargetViewModel, to
    /// ScreenDoubleClicked handlers.
    /// </summary>
    public class ScreenSelectedEventArgs : EventArgs
    {
        private readonly object _dataContext;
        public ScreenSelectedEventArgs(object dataContext)
        {
            this._dataContext = dataContext;
        }

        public object DataContext
        {
            get { return this._dataContext; }
        }
    }
}
