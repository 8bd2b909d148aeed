using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Extensions;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Views;

using DataObject = Infragistics.Models.Data.DataObject;
using SelectionChangedEventArgs = Infragistics.Designers.Services.SelectionChangedEventArgs;
using Viewbox = Infragistics.Prototypes.Model.Views.Viewbox;

namespace Infragistics.Prototypes.IOS.Design.Adorners
{
    /// <summary>
    /// Class to create an adorner that works as DatePicker editor in the design canvas
    /// </summary>
    public class PickerAdornerBase : BaseControlAdorner, IPickerAdornerBase
    {
        /// <summary>
        /// Docked iPhone heights are 216 in portrait and 162 in landscape. UpdateHeightAndDevice
        /// applies them to the layout root; iPad uses IPadHeight instead.
        /// </summary>
        private const int LandscapeHeight = 162;
        private const int PortraitHeight = 216;

        private readonly ViewDesignerServices _services;
        private Viewbox _viewBox;
        private PropertyEditorAdornerProvider _propertyEditorAdornerProvider;

        private Grid _layoutRoot;

        private ContentControl _contentControl;
        /// <summary>
        /// Remembers Show/Hide. UpdateAdornerEnable collapses the adorner on every pass and
        /// restores visibility from this flag, so an explicit Hide survives later updates.
        /// </summary>
        private bool _isVisible = true;

        #region Properties

        /// <summary>
        /// False on iPhone, where the editor is docked across the bottom of the viewbox rather than
        /// placed beside its picker.
        /// </summary>
        public bool HittableOnHoldAndMove
        {
            get
            {
                return !IsForIphone();
            }
        }

        public bool HittableOnRightClick
        {
            get
            {
                return true;
            }
        }

        public bool HittableOnButtonDown
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The content control of the adorner.
        /// </summary>
        public ContentControl ContentControl
        {
            get
            {
                return this._contentControl;
            }
        }

        public bool EditEnabled
        {
            get;
            private set;
        }

        /// <summary>
        /// Compares raw Canvas Z-index values, 2 for top and 0 for bottom. These must stay in step
        /// with the AdornerIndex layers set in the Z-Index region.
        /// </summary>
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

        /// <summary>
        /// Allows derived classes to change the adorner width on iPad
        /// </summary>
        protected virtual int IPadWidth
        {
            get
            {
                return 332;
            }
        }

        /// <summary>
        /// Allows derived classes to change the adorner height on iPad
        /// </summary>
        protected virtual int IPadHeight
        {
            get
            {
                return 247;
            }
        }

        private PropertyEditorAdornerProvider PropertyEditorAdornerProvider
        {
            get
            {
                // Resolved from the container on first use. The constructor already uses it, so
                // ContainerServices must be available when the adorner is built.
                return this._propertyEditorAdornerProvider ?? (this._propertyEditorAdornerProvider = _services.ContainerServices.GetExportedValue<PropertyEditorAdornerProvider>());
            }
        }
        #endregion // Properties

        #region Constructor

        /// <summary>
        /// Creates the adorner that opens the DatePicker editor
        /// </summary>
        /// <param name="services">View designer services</param>
        public PickerAdornerBase(ViewDesignerServices services)
            : base(services, false)
        {
            this._services = services;

            this.SendToBackDisabled();
            // Registers with the property editor's positioning. SelectionChanged later adds or
            // removes this registration as the picker is selected or deselected, and
            // OnAdornerDisposed removes it.
            this.PropertyEditorAdornerProvider.AddAdornerToConsiderForPositioning(this);
            this.SetZIndex(AdornerIndex.Overlay);
        }

        #endregion // Constructor

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Starts out selected; SelectionChanged and UpdateAdornerPositionAndSize switch the
            // state afterwards.
            VisualStateManager.GoToState(this, "Selected", false);

            // The template must supply a Grid named LayoutRoot. Its Height is written by
            // UpdateHeightAndDevice and read when docking on iPhone.
            this._layoutRoot = this.GetTemplateChild("LayoutRoot") as Grid;

            this._contentControl = this.GetTemplateChild("ContentControl") as ContentControl;
        }

        /// <summary>
        /// Determines whether the adorner is for Iphone
        /// </summary>
        /// <returns>True if is for iphone, otherwise false</returns>
        public bool IsForIphone()
        {
            return DeviceInfo.IsIphone(this._services.View.Device.Id);
        }

        /// <summary>
        /// Collapses first, so every early return leaves the adorner hidden: no root view, no
        /// model, empty bounds or a hidden ancestor. Past those checks it becomes visible again
        /// (unless hidden by Hide), and the remaining checks only choose between enabled and
        /// disabled.
        /// </summary>
        public void UpdateAdornerEnable()
        {
            this.Visibility = Visibility.Collapsed;
            var editedView = this._services.GetRootContainer() as ViewElement;
            if (editedView == null)
            {
                return;
            }

            if (this.AdornedModel == null)
            {
                return;
            }

            // Check if the adorned model has bounds
            var modelBounds = this._services.Tree.GetBounds(this.AdornedModel);
            if (modelBounds.IsEmpty)
            {
                return;
            }

            var picker = this.AdornedModel as ViewElement;

            // Check if the adorned model is hidden
            if (_services.TreeServices.IsAnyAncestorOrSelfHidden(picker))
            {
                return;
            }

            this.Visibility = this._isVisible ? Visibility.Visible : Visibility.Collapsed;

            // Only enable if dealing with an IPad design or a single selection in an Iphone design

            if (this._services.SelectionServices.Selection.Count() > 1 && this.IsForIphone())
            {
                this.DisableAdorner();
                return;
            }
            
            // On iPhone, when a different picker is the only selection, this adorner yields the
            // shared docked spot to that picker's editor.
            if (this._services.SelectionServices.Selection.Count() == 1 && this.IsForIphone() && 
                this._services.SelectionServices.Selection.Single() is IDisplaysPicker && 
                this._services.SelectionServices.Selection.Single() != this.AdornedModel)
            {
                this.DisableAdorner();
                return;
            }

            //Check if the selected model is locked
            if (this._services.TreeServices.IsAnyAncestorOrSelfLocked(picker))
            {
                this.DisableAdorner();
                return;
            }

            //Check if the adorned editor is not a descendant of the view
            if (!editedView.IsAncestorOf(picker))
            {
                DisableAdorner();
                return;
            }

            //Check if the adorned model is in any container ( ex : disabled tab )
            var container = this._services.ContainerEditServices.GetContainer(picker);
            if (container != null && container != editedView)
            {
                DisableAdorner();
                return;
            }

            EnableAdorner();
        }

        /// <summary>
        /// Shows the adorner if it is hidden
        /// </summary>
        public void Show()
        {
            this._isVisible = true;
            this.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides the adorner
        /// </summary>
        public void Hide()
        {
            this._isVisible = false;
            this.Visibility = Visibility.Collapsed;
        }

        #region Enable/Disable
        /// <summary>
        /// Makes the adorner hittable and clickable
        /// </summary>
        public virtual void EnableAdorner()
        {
            // Promotes only from the disabled bottom layer to the enabled one. An adorner already
            // brought to front keeps its layer.
            if (IsOnBottom)
            {
                this.SendToBackEnabled();
            }
            this.EditEnabled = true;

            VisualStateManager.GoToState(this, "EnableEdit", true);
        }

        /// <summary>
        /// Makes the adorner unhittable and invisible 
        /// </summary>
        public virtual void DisableAdorner()
        {
            // Disabling always drops the adorner to the bottom layer, whatever layer it was on.
            this.SendToBackDisabled();
            this.EditEnabled = false;

            VisualStateManager.GoToState(this, "DisableEdit", true);
        }
        #endregion // Enable/Disable

        #region Z-Index

        /// <summary>
        /// Sets Zindex to bottom that is Adorner.ZIndex = 0
        /// </summary>
        public void SendToBackDisabled()
        {
            this.SetZIndex(AdornerIndex.SampleLayerAdornerDisabled);
        }

        /// <summary>
        /// Sets Zindex to bottom that is Adorner.ZIndex = 1
        /// </summary>
        public void SendToBackEnabled()
        {
            this.SetZIndex(AdornerIndex.SampleLayerAdorner);
        }

        /// <summary>
        /// Sets Zindex to top that is Adorner.ZIndex = 2
        /// </summary>
        public void BringToFront()
        {
            this.SetZIndex(AdornerIndex.SampleLayerAdornerOnTop);
        }
        #endregion // Z-Index

        #region Overriden Methods

        /// <summary>
        ///  Overriden method from <see cref="Infragistics.Prototypes.Documents.Adorners.BaseControlAdorner"/> Class.
        /// </summary>
        /// <param name="model"> Model Object</param>
        /// <param name="visual">Adorned Visual</param>
        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            this.UpdateAdornerPositionAndSize();
            this.UpdateAdornerEnable();
        }

        protected override void OnAdornerCreated()
        {
            base.OnAdornerCreated();

            // Every handler subscribed here is removed in OnAdornerDisposed; keep the two lists
            // paired.
            this._services.ViewportServices.ViewportChanged += ViewportChanged;
            this._services.SelectionServices.SelectionChanged += SelectionChanged;
            this._services.View.Device.PropertyChanged += DevicePropertyChanged;
            this._services.InteractiveOperationsServices.OperationBegan += InteractiveOperationsServicesOperationBegan;
            this._services.InteractiveOperationsServices.OperationEnded += InteractiveOperationsServicesOperationEnded;
            
            // Viewbox changes reposition the adorner; its Offset is the origin for the docked
            // iPhone layout.
            this._viewBox = _services.SceneEditorServices.CurrentView.Content.Viewbox;

            this._viewBox.PropertyChanged += this.ViewboxPropertyChanged;
            this.AdornedModel.PropertyChanged += AdornedModelPropertyChanged;
            this.AdornedVisual.Unloaded += VisualUnloaded;
            this.AdornedVisual.Loaded += VisualLoaded;
            this.UpdateAdornerEnable();
        }

        protected override void OnAdornerDisposed()
        {
            base.OnAdornerDisposed();
            // Undoes the registration made in the constructor.
            this.PropertyEditorAdornerProvider.RemoveAdornerToConsiderForPositioning(this);

            this._services.ViewportServices.ViewportChanged -= ViewportChanged;
            this._services.SelectionServices.SelectionChanged -= SelectionChanged;
            this._services.View.Device.PropertyChanged -= DevicePropertyChanged;
            this._services.InteractiveOperationsServices.OperationBegan -= InteractiveOperationsServicesOperationBegan;
            this._services.InteractiveOperationsServices.OperationEnded -= InteractiveOperationsServicesOperationEnded;
            if (this._viewBox != null)
            {
                this._viewBox.PropertyChanged -= this.ViewboxPropertyChanged;
            }
            this.AdornedModel.PropertyChanged -= AdornedModelPropertyChanged;
            this.AdornedVisual.Unloaded -= VisualUnloaded;
            this.AdornedVisual.Loaded -= VisualLoaded;
        }

        private void VisualLoaded(object sender, RoutedEventArgs e)
        {
            this.UpdateAdornerEnable();
        }

        private void VisualUnloaded(object sender, RoutedEventArgs e)
        {
            this.UpdateAdornerEnable();
        }

        // Depending on the lock status of the adorned control, the adorner is enabled or disabled and sent to the back
        private void AdornedModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Only lock changes are handled here. Date, format and current-date changes go through
            // DatePickerAdorner.
            if (e.Property != ControlExtensions.LockedExtensionProperty)
            {
                return;
            }

            this.UpdateAdornerEnable();
        }

        #endregion // Overriden Methods

        #region Event Handlers

        private void ViewboxPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            this.UpdateAdornerPositionAndSize();
        }

        /// <summary>
        /// On iPhone, the editor spans the viewbox width and sits on its bottom edge. For example,
        /// offset (0,0), viewbox height 568 and portrait root height 216 give a model-space top of
        /// 352, which is then mapped into adorner-layer coordinates. On iPad, it floats below or
        /// above the adorned visual.
        /// </summary>
        private void UpdateAdornerPositionAndSize()
        {
            if (this.AdornedModel == null || this.AdornedVisual == null)
            {
                return;
            }

            UpdateHeightAndDevice();

            Point adornerPosition;

            if (this.IsForIphone())
            {
                this.Width = this._services.View.Content.Viewbox.ActualSize.Width;

                var offset = this._viewBox.Offset;
                var adornerOffset = new Point(offset.X, offset.Y + this._services.View.Content.Viewbox.ActualSize.Height - this._layoutRoot.Height);

                // We are going to transform the offset as if it is a rectangle using the matrix.
                var transformedRect = this.Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(new Rect(adornerOffset.X, adornerOffset.Y, this.ActualWidth, this._layoutRoot.Height));
                adornerPosition = new Point(transformedRect.Left, transformedRect.Top);

                VisualStateManager.GoToState(this, "Docked", false);
            }
            else
            {
                // TransformToVisual needs the visual in the tree. Until it is, the iPad adorner
                // keeps its previous position.
                if(!this.AdornedVisual.IsInVisualTree(true))
                {
                     return;
                }
                this.Width = this.IPadWidth;

                // The height used currently is the height of the editor and not the adorned DatePicker available width and height
                // When zooming this transformation is taken into account
                var adornedVisualHeight = this.AdornedVisual.ActualHeight;

                // Translate the point (0,0) relative to the adorner to the canvas
                var adornedVisualPosition = this.AdornedVisual.TransformToVisual(this.FindVisualAncestorByType<Canvas>()).Transform(new Point(0, 0));

                // Zoom is a percentage. ActualHeight ignores the RenderTransform scale, so both
                // heights are scaled by hand. For example, visual top 200, height 40, adorner 247
                // at zoom 150 gives 60 + 370.5, so the bottom is 630.5. On an 800-high canvas it
                // floats below at 260; otherwise it floats above at 200 - 370.5.
                var zoom = this._services.ViewportServices.Zoom;
                var zoomedVisualHeight = adornedVisualHeight * zoom / 100;
                var zoomedAdornerHeight = this.ActualHeight * zoom / 100;
                var bottomPoint = adornedVisualPosition.Y + zoomedVisualHeight + zoomedAdornerHeight;

                // Add the actual height of the visual to the top
                if (bottomPoint < this.FindVisualAncestorByType<Canvas>().ActualHeight)
                {
                    adornerPosition = new Point(adornedVisualPosition.X, adornedVisualPosition.Y + zoomedVisualHeight);
                    VisualStateManager.GoToState(this, "FloatingAtBottom", false);
                }
                else
                {
                    // Subtract the actual height of the adorner
                    adornerPosition = new Point(adornedVisualPosition.X, adornedVisualPosition.Y - zoomedAdornerHeight);
                    VisualStateManager.GoToState(this, "FloatingAtTop", false);
                }
            }

            // Reapplies the selection state after the docked or floating state change.
            VisualStateManager.GoToState(this, this._services.SelectionServices.IsSelected(this.AdornedModel) ? "Selected" : "Unselected", false);

            Canvas.SetLeft(this, adornerPosition.X);
            Canvas.SetTop(this, adornerPosition.Y);
            // The scale grows from the top-left corner just set, since RenderTransformOrigin is
            // left at (0,0).
            this.AdjustZoom(this._services.ViewportServices.Zoom);
        }

        private void InteractiveOperationsServicesOperationBegan(object sender, EventArgs e)
        {
            // Only iPhone editors are hidden while an interactive operation runs. OperationEnded
            // restores them through UpdateAdornerEnable.
            if (this.IsForIphone())
            {
                this.Visibility = Visibility.Collapsed;
            }
        }

        private void InteractiveOperationsServicesOperationEnded(object sender, EventArgs e)
        {
            this.UpdateAdornerEnable();
        }

        private void DevicePropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Only orientation and device id affect height. The position is recomputed on the next
            // UpdateRelativeProperties or viewbox change.
            if (e.Property == DeviceInfo.OrientationProperty || e.Property == DeviceInfo.IdProperty)
            {
                this.UpdateHeightAndDevice();
            }
        }

        /// <summary>
        /// Updates the height and device state of the picker adorners
        /// </summary>
        private void UpdateHeightAndDevice()
        {
            VisualStateManager.GoToState(this, this.IsForIphone() ? "iPhone" : "iPad", false);

            if (this.IsForIphone())
            {
                // iPhone height follows orientation; iPad uses the overridable fixed height.
                this._layoutRoot.Height = (this._services.View.Device.Orientation == DeviceOrientation.Portrait) 
                    ? PortraitHeight : LandscapeHeight;
            }
            else
            {
                this._layoutRoot.Height = IPadHeight;
            }
        }

        /// <summary>
        /// Highlights the adorned editor when the adorner has been selected in the Sample Layer
        /// </summary>     
        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this._services.SelectionServices.Selection.Contains(this.AdornedModel))
            {
                // Only selected pickers take part in property-editor positioning.
                this.PropertyEditorAdornerProvider.AddAdornerToConsiderForPositioning(this);
                VisualStateManager.GoToState(this, "Selected", true);
            }
            else
            {
                this.PropertyEditorAdornerProvider.RemoveAdornerToConsiderForPositioning(this);
                VisualStateManager.GoToState(this, "Unselected", true);
            }
        }

        private void ViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            // Pans leave the scale alone; only a real zoom change rescales.
            if (e.NewZoom != e.OldZoom)
            {
                this.AdjustZoom(e.NewZoom);
            }
        }

        /// <summary>
        /// Stretch the adorner if it's SampleLayer is zoomed
        /// </summary>
        /// <param name="zoom">Zoom Factor</param>
        private void AdjustZoom(double zoom)
        {
            // Zoom 150 gives a scale of 1.5 on both axes.
            this.RenderTransform = new ScaleTransform { ScaleX = zoom / 100, ScaleY = zoom / 100 };
        }

        #endregion // Event Handlers
    }
}
