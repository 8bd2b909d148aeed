/*
 * Places an iOS picker over the design canvas, choosing whether it is shown and editable, sizing
 * it for phone or tablet, and scaling it with the zoom. UpdateAdornerEnable first hides the
 * adorner and shows it only when there is a root, the element has bounds and no ancestor of it is
 * hidden. It then enables or disables editing based on the selection, locks and grouping.
 * UpdateAdornerPositionAndSize docks the picker to the bottom of the visible viewbox on iPhone,
 * and on other devices floats it below or above the element. OnAdornerCreated subscribes to the
 * viewport, selection, device, operation, viewbox, model and visual events that drive these two
 * methods, and OnAdornerDisposed removes those subscriptions.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Views;
using Viewbox = Infragistics.Prototypes.Model.Views.Viewbox;

namespace Infragistics.Prototypes.IOS.Design.Adorners.IOS7
{
    public partial class PickerAdornerBase : BaseUserControlAdorner, IHittableAdorner, IPickerAdornerBase
    {
        /// <summary>
        /// Holds the visibility chosen by the last Show or Hide. When an interactive operation
        /// ends, this value is restored instead of forcing the adorner visible.
        /// </summary>
        private bool _isVisible = true;
        /// <summary>
        /// Tablet picker width and height in unzoomed units, which AdjustZoom scales afterwards.
        /// </summary>
        private const int IPadWidth = 332;
        private const int IPadHeight = 231;
        /// <summary>
        /// Phone picker heights, chosen by orientation in UpdateHeightAndDevice.
        /// </summary>
        private const int LandscapeHeight = 162;
        private const int PortraitHeight = 216;

        private readonly ViewDesignerServices _services;
        private Viewbox _viewBox;
        private PropertyEditorAdornerProvider _propertyEditorAdornerProvider;

        public PickerAdornerBase(ViewDesignerServices services)
            : base(services, false)
        {
            InitializeComponent();
            // Starts in the Selected state, and SelectionChanged and UpdateAdornerPositionAndSize
            // switch it once the real selection is known.
            VisualStateManager.GoToState(this, "Selected", false);

            _services = services;
            SendToBackDisabled();

            // Registered for positioning from the start. SelectionChanged later adds or removes it
            // depending on whether the adorned model is selected.
            PropertyEditorAdornerProvider.AddAdornerToConsiderForPositioning(this);
            // When no model is adorned yet, this leaves the adorner collapsed.
            UpdateAdornerEnable();
        }

        public bool HittableOnHoldAndMove
        {
            // Returns false on iPhone, where the picker is docked over the bottom of the screen.
            get
            {
                return !IsForIphone();
            }
        }

        public bool HittableOnRightClick
        {
            get { return true; }
        }

        public bool HittableOnButtonDown
        {
            get
            {
                return true;
            }
        }

        public bool EditEnabled { get; private set; }

        public bool IsOnTop
        {
            get
            {
                return Canvas.GetZIndex(this) == 2;
            }
        }

        public bool IsOnBottom
        {
            get
            {
                return Canvas.GetZIndex(this) == 0;
            }
        }

        private PropertyEditorAdornerProvider PropertyEditorAdornerProvider
        {
            get
            {
                // Resolved from the container on first use and cached after that.
                if (_propertyEditorAdornerProvider == null)
                {
                    _propertyEditorAdornerProvider = _services.ContainerServices.GetExportedValue<PropertyEditorAdornerProvider>();
                }
                return _propertyEditorAdornerProvider;
            }
        }

        public bool IsForIphone()
        {
            return DeviceInfo.IsIphone(_services.View.Device.Id);
        }

        /// <summary>
        /// Decides visibility first and editability second. Any return before Show leaves the
        /// adorner collapsed, and every path after Show leaves it visible and either enabled or
        /// disabled.
        /// </summary>
        public void UpdateAdornerEnable()
        {
            // Collapsed by default, so the adorner is shown only for an element with a root,
            // non-empty bounds and no hidden ancestor.
            Hide();

            var rootContainer = _services.GetRootContainer() as ViewElement;
            if (rootContainer == null)
            {
                return;
            }

            if (AdornedModel == null)
            {
                return;
            }

            var adornedBounds = _services.Tree.GetBounds(AdornedModel);
            if (adornedBounds.IsEmpty)
            {
                return;
            }

            var adornedViewElement = AdornedModel as ViewElement;
            if (_services.TreeServices.IsAnyAncestorOrSelfHidden(adornedViewElement))
            {
                return;
            }

            Show();

            // Phone pickers all dock at the same spot, so when more than one item is selected none
            // of them takes input.
            if (_services.SelectionServices.Selection.Count() > 1 && IsForIphone())
            {
                DisableAdorner();
            }
            else if (_services.SelectionServices.Selection.Count() == 1 &&
                IsForIphone() &&
                _services.SelectionServices.Selection.Single() is Model.IDisplaysPicker &&
                _services.SelectionServices.Selection.Single() != AdornedModel)
            {
                // On iPhone, when the single selected item is another picker-displaying element,
                // that element's docked picker holds the spot, so this one stays disabled.
                DisableAdorner();
            }
            else if (_services.TreeServices.IsAnyAncestorOrSelfLocked(adornedViewElement))
            {
                // A locked element or locked ancestor keeps the picker visible but not editable.
                DisableAdorner();
            }
            else if (!rootContainer.IsAncestorOf(adornedViewElement))
            {
                // An element outside the current root container gets no editable picker.
                DisableAdorner();
            }
            else
            {
                // An element inside a group other than the root is disabled, while one with no
                // group, or grouped by the root itself, is enabled.
                var parentGroup = _services.GroupingServices.GroupAncestorForElement(adornedViewElement);
                if (parentGroup != null && parentGroup != rootContainer)
                {
                    DisableAdorner();
                }
                else
                {
                    EnableAdorner();
                }
            }
        }

        public void Show()
        {
            _isVisible = true;
            Visibility = Visibility.Visible;
        }

        public void Hide()
        {
            _isVisible = false;
            Visibility = Visibility.Collapsed;
        }

        public virtual void EnableAdorner()
        {
            // Raises the adorner only from the bottom layer, so an adorner already brought to the
            // front stays there.
            if (IsOnBottom)
            {
                SendToBackEnabled();
            }

            EditEnabled = true;

            VisualStateManager.GoToState(this, "EnableEdit", true);
        }

        public virtual void DisableAdorner()
        {
            // Drops the adorner to the default layer before marking it not editable.
            SendToBackDisabled();
            EditEnabled = false;
            VisualStateManager.GoToState(this, "DisableEdit", true);
        }

        public void SendToBackDisabled()
        {
            SetZIndex(AdornerIndex.Default);
        }

        public void SendToBackEnabled()
        {
            SetZIndex(AdornerIndex.First);
        }

        public void BringToFront()
        {
            SetZIndex(AdornerIndex.Second);
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            // Repositions and resizes first, then runs the visibility and editability checks
            // again.
            UpdateAdornerPositionAndSize();

            UpdateAdornerEnable();
        }

        protected override void OnAdornerCreated()
        {
            base.OnAdornerCreated();
            _services.ViewportServices.ViewportChanged += ViewportChanged;
            _services.SelectionServices.SelectionChanged += SelectionChanged;
            _services.View.Device.PropertyChanged += DevicePropertyChanged;
            _services.InteractiveOperationsServices.OperationBegan += InteractiveOperationsServicesOperationBegan;
            _services.InteractiveOperationsServices.OperationEnded += InteractiveOperationsServicesOperationEnded;
            // Captured here so that disposal unsubscribes this same viewbox, even if the current
            // view changes later.
            _viewBox = _services.SceneEditorServices.CurrentView.Content.Viewbox;
            _viewBox.PropertyChanged += ViewboxPropertyChanged;


            AdornedModel.PropertyChanged += AdornedModelPropertyChanged;
            // Loading or unloading the adorned visual runs the enable checks again.
            AdornedVisual.Unloaded += VisualUnloaded;
            AdornedVisual.Loaded += VisualLoaded;
        }

        protected override void OnAdornerDisposed()
        {
            base.OnAdornerDisposed();
            // Undoes the positioning registration made in the constructor or in SelectionChanged.
            PropertyEditorAdornerProvider.RemoveAdornerToConsiderForPositioning(this);
            _services.ViewportServices.ViewportChanged -= ViewportChanged;
            _services.SelectionServices.SelectionChanged -= SelectionChanged;
            _services.View.Device.PropertyChanged -= DevicePropertyChanged;
            _services.InteractiveOperationsServices.OperationBegan -= InteractiveOperationsServicesOperationBegan;
            _services.InteractiveOperationsServices.OperationEnded -= InteractiveOperationsServicesOperationEnded;
            // _viewBox stays null when OnAdornerCreated never ran for this instance.
            if (_viewBox != null)
            {
                _viewBox.PropertyChanged -= ViewboxPropertyChanged;
            }


            AdornedModel.PropertyChanged -= AdornedModelPropertyChanged;
            AdornedVisual.Unloaded -= VisualUnloaded;
            AdornedVisual.Loaded -= VisualLoaded;
        }

        private void VisualLoaded(object sender, RoutedEventArgs e)
        {
            UpdateAdornerEnable();
        }

        private void VisualUnloaded(object sender, RoutedEventArgs e)
        {
            UpdateAdornerEnable();
        }

        private void AdornedModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Only the locked extension affects editability here, so other model changes are
            // ignored.
            if (e.Property != ControlExtensions.LockedExtensionProperty)
            {
                return;
            }

            UpdateAdornerEnable();
        }

        private void ViewboxPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            UpdateAdornerPositionAndSize();
        }

        private void UpdateAdornerPositionAndSize()
        {
            // There is nothing to place until both a model and a visual are set.
            if (AdornedModel == null || AdornedVisual == null)
            {
                return;
            }

            // Runs first because the phone branch reads the LayoutRoot.Height that this sets.
            UpdateHeightAndDevice();

            Point position;

            if (IsForIphone())
            {
                // Phones dock the picker at the full viewbox width along the viewbox's bottom
                // edge.
                Width = _services.View.Content.Viewbox.ActualSize.Width;
                var viewboxOffset = _viewBox.Offset;
                // Bottom-aligned in model space: for a viewbox 568 high at offset Y 100 and a
                // picker 216 high, the top is 100 + 568 - 216 = 452. The rectangle is then mapped
                // into adorner-layer coordinates.
                var topLeft = new Point(viewboxOffset.X, (_viewBox.Offset.Y + _services.View.Content.Viewbox.ActualSize.Height)  - LayoutRoot.Height);
                var rect = MatrixExtensions.TransformBounds(Services.LayerServices.ModelViewToAdornerLayerTransformation, new Rect(topLeft.X, topLeft.Y, ActualWidth, LayoutRoot.Height));
                position = new Point(rect.Left, rect.Top);
                VisualStateManager.GoToState(this, "Docked", false);
            }
            else
            {
                // Tablets float the picker next to the element, which needs the visual in the
                // visual tree to measure its offset.
                if (!AdornedVisual.IsInVisualTree(true))
                {
                    return;
                }

                Width = IPadWidth;
                var adornedHeight = AdornedVisual.ActualHeight;
                var ancestorCanvas = this.FindVisualAncestorByType<Canvas>();
                var offset = AdornedVisual.TransformToVisual(ancestorCanvas).Transform(new Point(0, 0));
                var zoom = _services.ViewportServices.Zoom;
                // Zoom is a percentage, so at 150 a 40-high element takes 40 * 150 / 100 = 60 on
                // the canvas.
                var heightToModel = adornedHeight * zoom / 100;
                var height = ActualHeight * zoom / 100;
                var overflow = offset.Y + heightToModel + height;
                // The picker goes below the element when it fits inside the canvas height,
                // otherwise above it. For example, with offset Y 300, element 60 and picker 346.5
                // the sum is 706.5, and on a 600-high canvas the top becomes 300 - 346.5 = -46.5.
                if (overflow < ancestorCanvas.ActualHeight)
                {
                    position = new Point(offset.X, offset.Y + heightToModel);
                    VisualStateManager.GoToState(this, "FloatingAtBottom", false);
                }
                else
                {
                    position = new Point(offset.X, offset.Y - height);
                    VisualStateManager.GoToState(this, "FloatingAtTop", false);
                }
            }

            // The selection state is reapplied after every reposition.
            VisualStateManager.GoToState(this, _services.SelectionServices.IsSelected(AdornedModel) ? "Selected" : "Unselected", false);

            Canvas.SetLeft(this, position.X);
            Canvas.SetTop(this, position.Y);

            // The scale is a render transform, so Left and Top stay in unscaled canvas units and
            // the picker grows from its top-left corner.
            AdjustZoom(_services.ViewportServices.Zoom);
        }

        private void InteractiveOperationsServicesOperationBegan(object sender, EventArgs e)
        {
            // Only the phone picker is collapsed during interactive operations, since it covers
            // the bottom of the screen.
            if (IsForIphone())
            {
                Visibility = Visibility.Collapsed;
            }
        }

        private void InteractiveOperationsServicesOperationEnded(object sender, EventArgs e)
        {
            // Restores the visibility chosen by the last Show or Hide instead of forcing the
            // adorner visible.
            Visibility = _isVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        private void DevicePropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Only orientation and device changes alter the picker height.
            if (e.Property == DeviceInfo.OrientationProperty || e.Property == DeviceInfo.IdProperty)
            {
                UpdateHeightAndDevice();
            }
        }

        private void UpdateHeightAndDevice()
        {
            VisualStateManager.GoToState(this, IsForIphone() ? "iPhone" : "iPad", false);

            if (IsForIphone())
            {
                // A phone gets 216 in portrait and 162 in landscape, and a tablet always gets 231.
                LayoutRoot.Height = _services.View.Device.Orientation == DeviceOrientation.Portrait ? PortraitHeight : LandscapeHeight;
            }
            else
            {
                LayoutRoot.Height = IPadHeight;
            }
        }

        private void SelectionChanged(object sender, Designers.Services.SelectionChangedEventArgs e)
        {
            if (_services.SelectionServices.Selection.Contains(AdornedModel))
            {
                // While the adorned model is selected, the property editor provider takes this
                // adorner into account for positioning.
                PropertyEditorAdornerProvider.AddAdornerToConsiderForPositioning(this);
                VisualStateManager.GoToState(this, "Selected", true);
            }
            else
            {
                PropertyEditorAdornerProvider.RemoveAdornerToConsiderForPositioning(this);
                VisualStateManager.GoToState(this, "Unselected", true);
            }
        }

        private void ViewportChanged(object sender, Designers.ViewportChangedEventArgs e)
        {
            // Pure scrolling leaves the zoom unchanged, so the scale is reapplied only when the
            // zoom actually changes.
            if (e.NewZoom != e.OldZoom)
            {
                AdjustZoom(e.NewZoom);
            }
        }

        private void AdjustZoom(double zoom)
        {
            // A zoom of 150 gives a scale of 1.5 on both axes.
            RenderTransform = new ScaleTransform { ScaleX = zoom / 100, ScaleY = zoom / 100 };
        }
    }
}
