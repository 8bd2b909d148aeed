using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Infragistics.Designers.Features;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.UX.Logging;
using Infragistics.Designers;
using Panel = System.Windows.Controls.Panel;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public partial class PropertyEditorAdorner : BaseUserControlAdorner
    {
        /// <summary>
        /// Space between selected elements bounds and the property editor
        /// </summary>
        private const int EditorMargin = 5;

        /// <summary>
        /// Margin to right edge of the screen. When the property editor will come into the area of this margin from the right edge 
        /// it should be moved up-left. If you change this value change <see cref="MoveLeftMargin"/> too.
        /// </summary>
        private const int MoveRightMargin = 30;
        /// <summary>
        /// Margin to left edge of the screen. When the property editor will come into the area of the margin from the left edge  
        /// it should be moved up-right. If you change this value change <see cref="MoveRightMargin"/> too.
        /// </summary>
        private const int MoveLeftMargin = 50;
        /// <summary>
        /// Margin to bottom of the screen. When the property editor will come into the area of the margin from the bottom  
        /// it should be moved up.
        /// </summary>
        private const int MoveBottomMargin = 20;

        /// <summary>
        /// Receives the exceptions caught and swallowed by UpdatePosition and UpdateVisibility.
        /// </summary>
        private static readonly ILog _Log = Log.GetLogger(typeof(PropertyEditorAdorner));

        /// <summary>
        /// Data context of ControlPropertyEditor. It is bound in OnAdornerCreated, unbound in
        /// OnAdornerDisposed, and fed the current elements by UpdateVisibility and
        /// UpdateViewModelBasedOnCurrentSelection.
        /// </summary>
        private readonly Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor.ControlPropertyEditorBoundViewModel _viewModel;
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Adorners whose on-screen rectangles GetSelectionBounds unites with the selection bounds,
        /// so the editor is placed beside them as well as beside the selected elements.
        /// </summary>
        private readonly List<IAdorner> _adornersToConsiderForPositioning;
        /// <summary>
        /// Animates a rectangle from the dragged position to the minimized position in
        /// ConfigAndPlayMinimizeStoryboard. It must sit in a panel to be rendered, so AdornerLoaded
        /// adds it to this adorner's parent panel.
        /// </summary>
        private readonly BoundsTransition _boundsTransition;

        /// <summary>
        /// Started by OnSurfaceMouseMove after a fade-out. It ticks every 200 ms until no modifier
        /// key is held, then fades the editor back in and stops.
        /// </summary>
        private readonly DispatcherTimer _fadeInAdornerTimer;

        /// <summary>
        /// Offset of the mouse inside the adorner at the start of a drag. EditorMoved subtracts it
        /// so the grabbed point stays under the cursor instead of the top-left corner jumping to
        /// it.
        /// </summary>
        private Point _mousePositionInAdorner;
        /// <summary>
        /// LayoutRoot size saved before the minimize storyboard and restored in
        /// MinimizeAdornerCompleted. Restoring it keeps the animated values from sticking; NaN, as
        /// left by MaximizeAdornerCompleted, restores auto sizing.
        /// </summary>
        private double _widthBeforeMinimize;
        private double _heightBeforeMinimize;

        /// <summary>
        /// true means that the adorner doesn't participate in rect caluclulation
        /// </summary>
        private bool _fixBounds;
        /// <summary>
        /// True while the minimize or maximize storyboard runs. UpdatePosition returns at once
        /// while it is set, so a move cannot fight the animation.
        /// </summary>
        private bool _animating;
        /// <summary>
        /// Set when the adorner handling services hide this property editor, which makes
        /// UpdateVisibility choose Collapsed. Cleared again by Configure and by the matching
        /// AdornerShown event.
        /// </summary>
        private bool _adornerExplicitlyHid;
        /// <summary>
        /// Set by a drag in EditorMoved. While it is true, UpdatePosition only clamps the current
        /// spot to the viewport. Dismiss and the minimize paths clear it, so the editor returns
        /// beside the selection.
        /// </summary>
        private bool _editorMovedByUser;
        /// <summary>
        /// Set by SelectionChanged and consumed by Configure, which collapses the editor once per
        /// selection change unless the user has dragged it.
        /// </summary>
        private bool _selectionHasChanged;
        private bool _isFirstConfig;
        /// <summary>
        /// Bit set of the requests queued but not yet run. The Queue methods merge into it, and
        /// FlushPendingUpdate reads it and resets it to None.
        /// </summary>
        private UpdateOptions _updatePending;

        /// <summary>
        /// Queued, meaning a full UpdateVisibility, takes precedence in FlushPendingUpdate over
        /// UpdatePositionQueued, because UpdateVisibility positions the editor too. The remaining
        /// bits carry the arguments for whichever call runs.
        /// </summary>
        [Flags]
        private enum UpdateOptions
        {
            None = 0,
            /// <summary>
            /// UpdateVisibility() call is Queued
            /// </summary>
            Queued = (1 << 0),
            /// <summary>
            /// UpdatePosition() calls is Queued
            /// </summary>
            UpdatePositionQueued = (1 << 1),
            WithAnimations = (1 << 2),
            AdjustPositionForViewport = (1 << 3),
            UseEditorActualSize = (1 << 4),
            ReloadProperties = (1 << 5),
            /// <summary>
            /// A visibility request parked by QueueUpdateVisibility; OnTransactionEnded turns it
            /// into a full queued update.
            /// </summary>
            OnTransactionEnd = (1 << 6)
        }

        /// <summary>
        /// Raised by Dismiss, with null event args, when the property editor view model reports
        /// that it was dismissed.
        /// </summary>
        public event EventHandler<EventArgs> Dismissed;

        /// <summary>
        /// Gets or sets the margin used by the property editor in order to correctly to the accommodate the horizontal scrollbar when needed.
        /// </summary>
        public double ScrollBarHorizontalMargin
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the margin used by the property editor in order to correctly accommodate the vertical scrollbar there is the need of it.
        /// </summary>
        public double ScrollBarVerticalMargin
        {
            get;
            set;
        }

        /// <summary>
        /// Wires the editor control to its view model and loads the storyboards. Subscriptions to
        /// the designer services wait for OnAdornerCreated, while the surface mouse move handler is
        /// attached here.
        /// </summary>
        public PropertyEditorAdorner(ViewDesignerServices services, List<IAdorner> adornersToConsiderForPositioning) : base(services, false)
        {
            this.InitializeComponent();
            this.SetZIndex(AdornerIndex.ContextualPropertyEditor);
            this.SizeChanged += this.OnSizeChanged;
            _services = services;

            _viewModel = new ControlPropertyEditorBoundViewModel(services) { CanBeMoved = true };
            _viewModel.Dismissed += this.ControlPropertyEditorDismissed;
            _adornersToConsiderForPositioning = adornersToConsiderForPositioning;
            // Makes the first Configure call collapse the editor until an UpdateVisibility shows
            // it.
            this._isFirstConfig = true;

            if (_boundsTransition == null)
            {
                _boundsTransition = new BoundsTransition();
            }

            this.ControlPropertyEditor.DataContext = _viewModel;
            this.ControlPropertyEditor.EditorMoved += this.EditorMoved;
            this.ControlPropertyEditor.EditorMovedBegin += this.EditorMovedBegin;
            this.ControlPropertyEditor.OpacityEditorOpened += this.OpacityEditorOpened;
            this.ControlPropertyEditor.OpacityEditorClosed += this.OpacityEditorClosed;

            // WPF makes a named resource only when it is first looked up (and then fills the fields of the names in it).
            // They are started with Begin(this): their TargetName (LayoutRoot) resolves only through a containing element.
            this.MinimizeAdorner = (Storyboard)this.Resources["MinimizeAdorner"];
            this.MaximizeAdorner = (Storyboard)this.Resources["MaximizeAdorner"];
            this.FadeOutAdorner = (Storyboard)this.Resources["FadeOutAdorner"];
            this.FadeInAdorner = (Storyboard)this.Resources["FadeInAdorner"];

            // The completion handlers restore LayoutRoot sizing, clear _animating and show the
            // editor content again.
            this.MinimizeAdorner.Completed += this.MinimizeAdornerCompleted;
            this.MaximizeAdorner.Completed += this.MaximizeAdornerCompleted;
            this.Loaded += this.AdornerLoaded;
            this.Unloaded += this.AdornerUnloaded;

            _services.Surface.MouseMove += this.OnSurfaceMouseMove;

            // Ticks every 200 ms while started; OnFadeInAdornerTimerTick decides when to fade back
            // in.
            _fadeInAdornerTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(200) };
            _fadeInAdornerTimer.Tick += this.OnFadeInAdornerTimerTick;
        }

        /// <summary>
        /// Left empty: placement comes from the queued UpdatePosition and UpdateVisibility calls
        /// rather than from this override.
        /// </summary>
        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
        }

        /// <summary>
        /// Resets the explicit hide, then collapses the editor on the first configuration, or after
        /// a selection change when the user has not dragged it. A collapsed editor makes
        /// UpdatePosition return early until UpdateVisibility sets Visible again.
        /// </summary>
        public override void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);
            this._adornerExplicitlyHid = false;

            if (this._isFirstConfig || !this._editorMovedByUser && this._selectionHasChanged)
            {
                this._selectionHasChanged = false;
                this.Visibility = Visibility.Collapsed;
                this._isFirstConfig = false;
            }
        }

        /// <summary>
        /// Places the editor beside the selection, or only clamps it if the user dragged it. It
        /// returns early while the editor is collapsed, an animation runs, a transaction is in
        /// progress, no model is adorned, nothing is selected, or _fixBounds is set. Exceptions are
        /// logged and swallowed.
        /// </summary>
        internal void UpdatePosition(bool adjustPositionForViewport = true, bool useActualSize = false)
        {
            try
            {
                if (this.Visibility == Visibility.Collapsed)
                {
                    return;
                }

                if (_animating)
                {
                    return;
                }

                // OnTransactionEnded queues a position update, so positions skipped here are
                // caught up once the transaction finishes.
                if (this.Services.UndoRedoServices.IsTransactionInProgress)
                {
                    return;
                }

                if (this.AdornedModel == null)
                {
                    return;
                }

                // A dragged editor keeps its spot; AdjustUserDefinedPosition only pulls it back
                // inside the viewport.
                if (_editorMovedByUser)
                {
                    this.AdjustUserDefinedPosition(adjustPositionForViewport);
                    return;
                }

                var selectionBounds = this.GetSelectionBounds();

                if (selectionBounds.IsEmpty)
                {
                    return;
                }

                if (_fixBounds)
                {
                    return;
                }

                bool wasAdjusted;
                // wasAdjusted only matters to the storyboard methods; here the adjusted bounds are
                // used as they are.
                var startBounds = this.CalculateAdornerBounds(useActualSize, out wasAdjusted);

                // When the editor cannot avoid covering the selection, it takes the Dimensions
                // z-order instead of the ContextualPropertyEditor one.
                this.SetZIndex(startBounds.OverlapsWith(selectionBounds) ? AdornerIndex.Dimensions : AdornerIndex.ContextualPropertyEditor);

                // CalculateAdornerBounds works in model-view coordinates, while the Canvas
                // position below is in adorner-layer coordinates.
                var finalBounds = this.Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(startBounds);
                var currentBounds = this.GetAdornerBounds();

                // Skipping equal bounds avoids a redundant move and a NotifyBoundsChanged call
                // with identical old and new bounds.
                if (finalBounds == currentBounds)
                {
                    return;
                }

                // Set the adorner position
                // the current 'containing element' for this is always an overlay layer
                Canvas.SetLeft(this, (int)finalBounds.Left);
                // The int casts truncate to whole pixels, so a left of 120.7 becomes 120.
                Canvas.SetTop(this, (int)finalBounds.Top);

                // notify
                this.NotifyBoundsChanged(currentBounds, finalBounds);
            }
            catch (Exception ex)
            {
                _Log.Error(ex, "Property editor update position failed.");
            }
        }

        /// <summary>
        /// Binds the view model first, then attaches to the service events that drive the update
        /// queue. Each subscription here is removed in OnAdornerDisposed.
        /// </summary>
        protected override void OnAdornerCreated()
        {
            base.OnAdornerCreated();
            _viewModel.Bind();

            // Clears a transaction-time freeze that may remain from before the adorner was
            // created.
            this._fixBounds = false;
            ((ISelectionServices)this.Services.SelectionServices).SelectionChanged += this.SelectionChanged;
            this.Services.SelectionServices.SubSelectionChanged += this.SubSelectionChanged;
            this.Services.SelectionServices.BoundsChanged += this.OnSelectionBoundsChanged;
            this.Services.UndoRedoServices.Started += this.OnTransactionStarted;
            this.Services.UndoRedoServices.Ended += this.OnTransactionEnded;
            this.Services.InteractiveOperationsServices.OperationBegan += this.OnOperationStarted;
            this.Services.InteractiveOperationsServices.OperationEnded += this.OnOperationEnded;
            this.Services.ViewportServices.ViewportChanged += this.SurfaceViewportChanged;
            this.Services.AdornerHandlingServices.AdornerHid += this.AdornerHandlingHandlingServicesAdornerHid;
            this.Services.AdornerHandlingServices.AdornerShown += this.AdornerHandlingHandlingServicesAdornerShown;
            ((DataObject)this.Services.EnvironmentServices.UserRoot.Profile).PropertyChanged += this.ProfilePropertyChanged;
            ((ViewDesignerServices)this.Services).PageViewportServices.ViewportChanged += this.OnViewportChanged;
        }

        protected override void OnAdornerLoaded()
        {
            base.OnAdornerLoaded();
            // The first update after loading adjusts for the viewport but uses no animation and
            // measures the editor rather than using its actual size.
            this.QueueUpdateVisibility(false, true, false, false, false);
        }

        /// <summary>
        /// Detaches the same handlers OnAdornerCreated attached, then unbinds the view model.
        /// Removing BoundsChanged when an operation has already removed it does nothing.
        /// </summary>
        protected override void OnAdornerDisposed()
        {
            ((ISelectionServices)this.Services.SelectionServices).SelectionChanged -= this.SelectionChanged;
            this.Services.SelectionServices.SubSelectionChanged -= this.SubSelectionChanged;
            this.Services.SelectionServices.BoundsChanged -= this.OnSelectionBoundsChanged;
            this.Services.UndoRedoServices.Started -= this.OnTransactionStarted;
            this.Services.UndoRedoServices.Ended -= this.OnTransactionEnded;
            this.Services.InteractiveOperationsServices.OperationBegan -= this.OnOperationStarted;
            this.Services.InteractiveOperationsServices.OperationEnded -= this.OnOperationEnded;
            this.Services.ViewportServices.ViewportChanged -= this.SurfaceViewportChanged;
            this.Services.AdornerHandlingServices.AdornerHid -= this.AdornerHandlingHandlingServicesAdornerHid;
            this.Services.AdornerHandlingServices.AdornerShown -= this.AdornerHandlingHandlingServicesAdornerShown;
            ((DataObject)this.Services.EnvironmentServices.UserRoot.Profile).PropertyChanged -= this.ProfilePropertyChanged;
            ((ViewDesignerServices)this.Services).PageViewportServices.ViewportChanged -= this.OnViewportChanged;

            _viewModel.Unbind();
            base.OnAdornerDisposed();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Marking the press handled keeps ancestor handlers from treating a click on the
            // editor as a click on the surface.
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// While Shift, Windows or Control is held, fades the editor out unless a TextBox inside
        /// this adorner has focus, so typing with modifiers does not hide the field being edited.
        /// </summary>
        private void OnSurfaceMouseMove(object sender, MouseEventArgs e)
        {
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) || Keyboard.Modifiers.HasFlag(ModifierKeys.Windows) ||
                Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                if (!(FocusManager.GetFocusedElement() is TextBox) || !this.GetVisualDescendants().Any(d => d == FocusManager.GetFocusedElement()))
                {
                    // The enabled timer means a fade-out is already in progress, so the storyboard
                    // starts only once per key hold.
                    if (!_fadeInAdornerTimer.IsEnabled)
                    {
                        FadeOutAdorner.Begin(this);
                        _fadeInAdornerTimer.Start();
                    }
                }
            }
        }

        private void OnFadeInAdornerTimerTick(object sender, EventArgs e)
        {
            // While any of the three modifiers is still held, the timer keeps ticking and the
            // editor stays faded.
            if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Windows) &&
                !Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                FadeInAdorner.Begin(this);
                _fadeInAdornerTimer.Stop();
            }
        }

        /// <summary>
        /// Switches to the minimized config button. A dragged editor snaps at once and hides behind
        /// a BoundsTransition. Otherwise the LayoutRoot size is animated from the current size to
        /// the button's measured size, unless measuring fails or the result needs a viewport push,
        /// which fall back to the instant switch.
        /// </summary>
        private void ConfigAndPlayMinimizeStoryboard()
        {
            if (_editorMovedByUser)
            {
                // The editor is made invisible while the transition rectangle slides from the
                // dragged spot to the minimized spot. The one-shot timer below restores opacity
                // when the transition's duration has elapsed.
                this.Opacity = 0;
                var left = Canvas.GetLeft(this);
                var top = Canvas.GetTop(this);
                this.MinimizeWithoutAnimation();
                var bounds = this.GetAdornerBounds();
                _boundsTransition.Animate(new Rect(left, top, this.ActualWidth, this.ActualHeight),
                    new Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height));

                var minimizeDelay = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(_boundsTransition.DurationInMilliseconds) };
                minimizeDelay.Tick += (param0, param1) =>
                    {
                        this.Opacity = 1;
                        // Stopping inside the handler makes this timer fire only once.
                        minimizeDelay.Stop();
                    };
                minimizeDelay.Start();
                return;
            }

            // Saved so MinimizeAdornerCompleted can restore the sizing that the storyboard
            // overrides.
            this._widthBeforeMinimize = this.LayoutRoot.Width;
            this._heightBeforeMinimize = this.LayoutRoot.Height;
            this.MinimizeWidthAnimation.From = this.ActualWidth;
            this.MinimizeHeightAnimation.From = this.ActualHeight;

            // The config button must be visible to be measured. It is collapsed again before the
            // animation, and MinimizeAdornerCompleted shows it afterwards.
            this.PropertyEditorConfig.Visibility = Visibility.Visible;
            try
            {
                this.PropertyEditorConfig.Measure(new Size(double.MaxValue, double.MaxValue));
            }
            catch
            {
                this.MinimizeWithoutAnimation();
                return;
            }

            bool wasAdjusted;
            // When the bounds would need a viewport push, the animation could run at a spot that
            // then jumps, so the instant switch is used instead.
            if (!this.GetSelectionBounds().IsEmpty)
            {
                this.CalculateAdornerBounds(false, out wasAdjusted);
                if (wasAdjusted)
                {
                    this.MinimizeWithoutAnimation();
                    return;
                }
            }

            this.MinimizeWidthAnimation.To = this.PropertyEditorConfig.DesiredSize.Width;
            this.MinimizeHeightAnimation.To = this.PropertyEditorConfig.DesiredSize.Height;
            this.PropertyEditorConfig.Visibility = Visibility.Collapsed;
            // Set before Begin so that UpdatePosition calls during the storyboard are ignored.
            this._animating = true;
            this.ControlPropertyEditor.Visibility = Visibility.Collapsed;
            this.MinimizeAdorner.Begin(this);
        }

        /// <summary>
        /// Expands from the config button to the full editor. All parts are made visible so the
        /// full size can be measured, and the editor is positioned at that size. LayoutRoot is then
        /// animated from the button's size to the full editor size while the content is hidden.
        /// </summary>
        private void ConfigAndPlayMaximizeStoryboard()
        {
            this.PropertyEditorConfig.Visibility = Visibility.Visible;
            this.OuterBorder.Visibility = Visibility.Visible;
            this.ControlPropertyEditor.Visibility = Visibility.Visible;

            try
            {
                this.OuterBorder.Measure(new Size(double.MaxValue, double.MaxValue));
                this.Measure(new Size(double.MaxValue, double.MaxValue));
            }
            catch
            {
                // If measuring throws, the editor switches to the expanded layout without
                // animating.
                this.MaximizeWithoutAnimation();
                return;
            }

            bool wasAdjusted;
            if (!this.GetSelectionBounds().IsEmpty)
            {
                this.CalculateAdornerBounds(false, out wasAdjusted);
                if (wasAdjusted)
                {
                    this.MaximizeWithoutAnimation();
                    return;
                }
            }

            // Runs before _animating is set, so the editor is placed at its full measured size
            // before the storyboard starts.
            this.UpdatePosition();
            this.MaximizeWidthAnimation.To = this.OuterBorder.DesiredSize.Width;
            this.MaximizeHeightAnimation.To = this.OuterBorder.DesiredSize.Height;
            this.MaximizeWidthAnimation.From = this.PropertyEditorConfig.ActualWidth;
            this.MaximizeHeightAnimation.From = this.PropertyEditorConfig.ActualHeight;
            this._animating = true;

            this.PropertyEditorConfig.Visibility = Visibility.Collapsed;
            this.ControlPropertyEditor.Visibility = Visibility.Collapsed;
            this.MaximizeAdorner.Begin(this);
        }

        /// <summary>
        /// Restores LayoutRoot sizing and leaves only the config button visible. The drag flag is
        /// cleared so the minimized button goes back beside the selection.
        /// </summary>
        private void MinimizeAdornerCompleted(object sender, EventArgs e)
        {
            this.LayoutRoot.Width = this._widthBeforeMinimize;
            this.LayoutRoot.Height = this._heightBeforeMinimize;
            this.OuterBorder.Visibility = Visibility.Collapsed;
            this.PropertyEditorConfig.Visibility = Visibility.Visible;
            this._editorMovedByUser = false;
            this.UpdatePosition();
            this._animating = false;
        }

        private void MaximizeAdornerCompleted(object sender, EventArgs e)
        {
            // NaN restores auto sizing, so the layout root follows the editor's content again
            // after the storyboard's fixed sizes.
            this.LayoutRoot.Height = double.NaN;
            this.LayoutRoot.Width = double.NaN;
            this._animating = false;
            this.ControlPropertyEditor.Visibility = Visibility.Visible;
        }

        private void AdornerLoaded(object sender, RoutedEventArgs e)
        {
            // Registered on the root visual so that Escape reaches AdornerKeyDownEvent wherever
            // focus is in the application.
            Application.Current.RootVisual.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler(this.AdornerKeyDownEvent), false);

            // Added only once, and only when the parent is a Panel that can host the transition
            // element.
            if (this._boundsTransition.Parent == null &&
                this.Parent is Panel)
            {
                ((Panel)this.Parent).Children.Add(_boundsTransition);
            }
        }

        private void AdornerUnloaded(object sender, RoutedEventArgs e)
        {
            // A new delegate built from the same method and target is equal to the registered one,
            // so this removes the handler added in AdornerLoaded.
            Application.Current.RootVisual.RemoveHandler(UIElement.KeyDownEvent, new KeyEventHandler(this.AdornerKeyDownEvent));

            if (_boundsTransition != null)
            {
                if (_boundsTransition.Parent is Panel)
                {
                    ((Panel)_boundsTransition.Parent).Children.Remove(_boundsTransition);
                }
            }
        }

        private void MaximizeWithoutAnimation()
        {
            this.PropertyEditorConfig.Visibility = Visibility.Collapsed;
            this.OuterBorder.Visibility = Visibility.Visible;
            this.ControlPropertyEditor.Visibility = Visibility.Visible;
            this.UpdatePosition();
        }

        private void MinimizeWithoutAnimation()
        {
            // Clearing the drag flag sends the minimized button back to its default place beside
            // the selection.
            this._editorMovedByUser = false;
            this.OuterBorder.Visibility = Visibility.Collapsed;
            this.PropertyEditorConfig.Visibility = Visibility.Visible;
            this.UpdatePosition();
        }

        /// <summary>
        /// Only events about this property editor change the hide flag. Other adorners being shown
        /// leave it as it is, and no update is queued unless the flag actually changes.
        /// </summary>
        private void AdornerHandlingHandlingServicesAdornerShown(object sender, AdornerToHideEventArgs e)
        {
            var adornerExplicitlyHid = this._adornerExplicitlyHid;

            if (e.IsPropertyEditorAdorner())
            {
                adornerExplicitlyHid = false;
            }

            if (adornerExplicitlyHid != this._adornerExplicitlyHid)
            {
                this._adornerExplicitlyHid = adornerExplicitlyHid;
                this.QueueUpdateVisibility(false, true, true);
            }
        }

        /// <summary>
        /// Mirror of the shown handler: hiding this editor sets the flag. UpdateVisibility then
        /// collapses the editor, and a later Configure or AdornerShown clears the flag again.
        /// </summary>
        private void AdornerHandlingHandlingServicesAdornerHid(object sender, AdornerToHideEventArgs e)
        {
            var adornerExplicitlyHid = this._adornerExplicitlyHid;

            if (e.IsPropertyEditorAdorner())
            {
                adornerExplicitlyHid = true;
            }

            if (adornerExplicitlyHid != this._adornerExplicitlyHid)
            {
                this._adornerExplicitlyHid = adornerExplicitlyHid;
                this.QueueUpdateVisibility(false, true, true);
            }
        }

        private void ProfilePropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property != Model.Profile.DisplayPropertyEditorOnRightClickOnlyProperty)
            {
                return;
            }

            // Only a change of the right-click-only setting queues an animated visibility update,
            // which minimizes or expands the editor.
            this.QueueUpdateVisibility(true, true);
        }

        private void PropertyEditorConfigClick(object sender, RoutedEventArgs e)
        {
            // Turns right-click-only mode off so the editor expands, saves the profile, and gives
            // keyboard focus back to the input service.
            this.Services.EnvironmentServices.UserRoot.Profile.DisplayPropertyEditorOnRightClickOnly = false;
            this.Services.EnvironmentServices.UpdateUserProfile(null, null, null, null);
            _services.InputServices.SetFocus();
        }

        private void AdornerKeyDownEvent(object sender, KeyEventArgs args)
        {
            // Escape is ignored while an interactive operation runs, so the operation can use the
            // key itself.
            if (args.Key != Key.Escape || _services.InteractiveOperationsServices.OperationInProgress)
            {
                return;
            }

            // When the editor is expanded, Escape closes it through the view model. When
            // minimized, Escape runs the config-button action, which turns right-click-only mode
            // off.
            if (!this.Services.EnvironmentServices.UserRoot.Profile.DisplayPropertyEditorOnRightClickOnly)
            {
                _viewModel.OnClose();
            }
            else
            {
                this.PropertyEditorConfigClick(this, null);
            }
        }

        private void ControlPropertyEditorDismissed(object sender, PropertyEditorClosedEventArgs e)
        {
            this.Dismiss();
        }

        private void EditorMovedBegin(object sender, EditorMoveEventArgs e)
        {
            _mousePositionInAdorner = e.MouseArgs.GetPosition(this);
        }

        /// <summary>
        /// Moves the editor with the mouse. The new top-left is the cursor position in the nearest
        /// Canvas minus the grab offset. The bounds are clamped in model-view coordinates and then
        /// converted back to adorner-layer coordinates.
        /// </summary>
        private void EditorMoved(object sender, EditorMoveEventArgs e)
        {
            _editorMovedByUser = true;
            var callingContainer = this.FindVisualAncestorByType<Canvas>();

            var currentMousePosition = e.MouseArgs.GetPosition(callingContainer);
            var adornerPosition = new Point(currentMousePosition.X - _mousePositionInAdorner.X, currentMousePosition.Y - _mousePositionInAdorner.Y);
            var boundsInModelView = this.Services.LayerServices.AdornerLayerToModelViewTransformation
                .TransformBounds(new Rect(adornerPosition.X, adornerPosition.Y, this.ActualWidth, this.ActualHeight));

            // Keeps at least MoveRightMargin (30) of the editor inside the right edge. For
            // example, with viewport Right 1000, a horizontal margin of 17 and a Left of 990: 1020
            // > 983, so X moves by -37 to 953.
            if (boundsInModelView.Left + MoveRightMargin > _services.ViewportServices.Viewport.Right - this.ScrollBarHorizontalMargin)
            {
                boundsInModelView.X += _services.ViewportServices.Viewport.Right - this.ScrollBarHorizontalMargin - (boundsInModelView.Left + MoveRightMargin);
            }

            // Keeps at least MoveLeftMargin (50) of the editor's right side inside the left edge
            // of the viewport.
            if (boundsInModelView.Right - MoveLeftMargin < _services.ViewportServices.Viewport.Left)
            {
                boundsInModelView.X += _services.ViewportServices.Viewport.Left - (boundsInModelView.Right - MoveLeftMargin);
            }

            if (boundsInModelView.Top < _services.ViewportServices.Viewport.Top)
            {
                boundsInModelView.Y += _services.ViewportServices.Viewport.Top - boundsInModelView.Top;
            }

            // Checked after the top rule, so in a viewport too short for both rules the bottom
            // limit wins.
            if (boundsInModelView.Top + MoveBottomMargin > _services.ViewportServices.Viewport.Bottom - this.ScrollBarVerticalMargin)
            {
                boundsInModelView.Y += _services.ViewportServices.Viewport.Bottom - this.ScrollBarVerticalMargin - (boundsInModelView.Top + MoveBottomMargin);
            }

            var moveToAdornerCoordinates = this.Services.LayerServices.ModelViewToAdornerLayerTransformation
                .TransformBounds(boundsInModelView);
            Canvas.SetLeft(this, (int)moveToAdornerCoordinates.X);
            Canvas.SetTop(this, (int)moveToAdornerCoordinates.Y);
        }

        private void Dismiss()
        {
            // Clearing the drag flag makes the next showing appear beside the selection again.
            _editorMovedByUser = false;

            if (this.Dismissed != null)
            {
                this.Dismissed(this, null);
            }
        }

        private void OpacityEditorOpened(object sender, EventArgs e)
        {
            // While the opacity editor is open, this adorner turns almost transparent and the
            // other editors are disabled. OpacityEditorClosed reverses both.
            this.Opacity = 0.2;
            this.ControlPropertyEditor.ExplicitPropertyEditor.DisableInactiveEditors();
        }

        private void OpacityEditorClosed(object sender, EventArgs e)
        {
            this.Opacity = 1;
            this.ControlPropertyEditor.ExplicitPropertyEditor.EnableAllEditors();
        }

        private void SelectionChanged(object sender, Infragistics.Designers.Services.SelectionChangedEventArgs e)
        {
            // Records the change for Configure, which uses it to collapse the editor, and
            // refreshes the shown properties.
            this._selectionHasChanged = true;
            this.UpdateViewModelBasedOnCurrentSelection();
        }

        private void SubSelectionChanged(object sender, EventArgs e)
        {
            this.UpdateViewModelBasedOnCurrentSelection();
        }

        /// <summary>
        /// Only refreshes the view model while the editor is visible, unless forced.
        /// UpdateVisibility forces it because it runs before the editor becomes Visible. Only
        /// ViewElement items of the selection are passed, and a sub-selection that is not a
        /// ViewElement is passed as null.
        /// </summary>
        private void UpdateViewModelBasedOnCurrentSelection(bool force = false, bool reloadProperties = false)
        {
            if (this.Visibility == Visibility.Visible || force)
            {
                _viewModel.UpdateDisplayOnElements(((ISelectionServices)this._services.SelectionServices).Selection.OfType<ViewElement>().ToList(),
                    _services.SelectionServices.SubSelection as ViewElement, reloadProperties);
            }
        }

        private void OnSelectionBoundsChanged(object sender, EventArgs e)
        {
            // This handler is detached during interactive operations, so a drag does not queue an
            // update on every bounds change.
            this.QueueUpdateVisibility(false, true);
        }

        /// <summary>
        /// Places the editor EditorMargin (5) to the right of the selection, top-aligned, at its
        /// actual or measured size. It then pushes it into the viewport and returns model-view
        /// bounds. wasAdjusted reports whether any push happened. The size is applied in
        /// adorner-layer coordinates because the editor's size is in screen units.
        /// </summary>
        private Rect CalculateAdornerBounds(bool uuseActualSize, out bool wasAdjusted)
        {
            var selectionBounds = this.GetSelectionBounds();
            wasAdjusted = false;

            Size adornerSize;
            if (uuseActualSize)
            {
                adornerSize = new Size(this.ActualWidth, this.ActualHeight);
            }
            else
            {
                this.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                adornerSize = this.DesiredSize;
            }

            var startBounds = this.Services.LayerServices.ModelViewToAdornerLayerTransformation
                .TransformBounds(selectionBounds.MoveTo(selectionBounds.Right + EditorMargin, selectionBounds.Top))
                .ResizeTo(adornerSize.Width, adornerSize.Height);

            var modelViewPropertyEditorBounds = this.Services.LayerServices.AdornerLayerToModelViewTransformation.TransformBounds(startBounds);
            var viewport = this.Services.ViewportServices.Viewport;

            // Vertical: a bottom past the viewport bottom, less the scrollbar margin, moves the
            // editor up. Otherwise a top above the viewport moves it down.
            if (viewport.Bottom - this.ScrollBarVerticalMargin < modelViewPropertyEditorBounds.Bottom)
            {
                modelViewPropertyEditorBounds = modelViewPropertyEditorBounds.Move(0, viewport.Bottom - this.ScrollBarVerticalMargin - modelViewPropertyEditorBounds.Bottom);
                wasAdjusted = true;
            }
            else if (viewport.Top > modelViewPropertyEditorBounds.Top)
            {
                modelViewPropertyEditorBounds = modelViewPropertyEditorBounds.Move(0, viewport.Top - modelViewPropertyEditorBounds.Top);
                wasAdjusted = true;
            }

            if (viewport.Left + this.ScrollBarHorizontalMargin > modelViewPropertyEditorBounds.Left)
            {
                modelViewPropertyEditorBounds = modelViewPropertyEditorBounds.Move((viewport.Left + this.ScrollBarHorizontalMargin) - modelViewPropertyEditorBounds.Left, 0);
                wasAdjusted = true;
            }
            else if (viewport.Right < modelViewPropertyEditorBounds.Right + this.ScrollBarHorizontalMargin + EditorMargin)
            {
                var targetLeft = selectionBounds.Left - modelViewPropertyEditorBounds.Width - EditorMargin;

                modelViewPropertyEditorBounds = viewport.Left < targetLeft
                    ? modelViewPropertyEditorBounds.MoveTo(targetLeft, modelViewPropertyEditorBounds.Top)
                    : modelViewPropertyEditorBounds.Move(viewport.Right - modelViewPropertyEditorBounds.Right, 0);

                wasAdjusted = true;
            }

            return modelViewPropertyEditorBounds;
        }

        /// <summary>
        /// Gets the bounds of the currently selected elements in ModelView coordinates
        /// </summary>
        /// <returns></returns>
        private Rect GetSelectionBounds()
        {
            // Model-view bounds of the selection. An empty result is returned as it is, without
            // the extra adorners.
            var selectionBounds = this.Services.SelectionServices.Bounds;

            if (selectionBounds.IsEmpty)
            {
                return selectionBounds;
            }

            foreach (var adorner in _adornersToConsiderForPositioning)
            {
                var frameworkElement = adorner as FrameworkElement;
                if (frameworkElement == null)
                {
                    continue;
                }

                // Each adorner's Canvas position and its actual size, scaled by Zoom/100 (at zoom
                // 200 a 50×20 adorner counts as 100×40), are converted to model view and united
                // with the running bounds.
                var startBounds = new Rect(Canvas.GetLeft(frameworkElement), Canvas.GetTop(frameworkElement),
                    frameworkElement.ActualWidth * this._services.ViewportServices.Zoom / 100,
                    frameworkElement.ActualHeight * this._services.ViewportServices.Zoom / 100);

                var adornerBounds = this._services.LayerServices.AdornerLayerToModelViewTransformation.TransformBounds(startBounds);

                var x = Math.Min(selectionBounds.X, adornerBounds.X);
                var y = Math.Min(selectionBounds.Y, adornerBounds.Y);
                var width = Math.Max(adornerBounds.Right, selectionBounds.Right) - x;
                var height = Math.Max(adornerBounds.Bottom, selectionBounds.Bottom) - y;
                selectionBounds = new Rect(x, y, width, height);
            }

            return selectionBounds;
        }

        /// <summary>
        /// Clamps a dragged editor to the viewport using the same margins as EditorMoved. The
        /// position is rewritten, with whole-pixel truncation, even when it already fits.
        /// </summary>
        private void AdjustUserDefinedPosition(bool adjustPositionForViewPort = true)
        {
            if (adjustPositionForViewPort)
            {
                var currentBounds = new Rect(Canvas.GetLeft(this), Canvas.GetTop(this), this.ActualWidth, this.ActualHeight);
                var boundsInModelView = this._services.LayerServices.AdornerLayerToModelViewTransformation.TransformBounds(currentBounds);

                if (!_services.ViewportServices.Viewport.Contains(boundsInModelView))
                {
                    boundsInModelView = this.AdjustAdornerBoundsToFitToViewPort(boundsInModelView);
                }

                var moveToAdornerCoordinates = this.Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(boundsInModelView);
                Canvas.SetLeft(this, (int)moveToAdornerCoordinates.X);
                Canvas.SetTop(this, (int)moveToAdornerCoordinates.Y);
            }
        }

        /// <summary>
        /// Applies the drag margins to a rectangle. The right-edge rule is checked after the
        /// left-edge rule and wins when both apply, and the bottom rule wins over the top rule.
        /// </summary>
        private Rect AdjustAdornerBoundsToFitToViewPort(Rect adornerBounds)
        {
            var newX = adornerBounds.Left;
            var newY = adornerBounds.Top;

            if (adornerBounds.Right - MoveLeftMargin < _services.ViewportServices.Viewport.Left)
            {
                newX = adornerBounds.Left + _services.ViewportServices.Viewport.Left - (adornerBounds.Right - MoveLeftMargin);
            }

            if (adornerBounds.Left + MoveRightMargin > _services.ViewportServices.Viewport.Right - this.ScrollBarHorizontalMargin)
            {
                newX = adornerBounds.Left - (adornerBounds.Left + MoveRightMargin + this.ScrollBarHorizontalMargin - _services.ViewportServices.Viewport.Right);
            }

            if (adornerBounds.Top < _services.ViewportServices.Viewport.Top)
            {
                newY = adornerBounds.Top + (_services.ViewportServices.Viewport.Top - adornerBounds.Top);
            }

            if (adornerBounds.Top + MoveBottomMargin > _services.ViewportServices.Viewport.Bottom - this.ScrollBarVerticalMargin)
            {
                newY = adornerBounds.Top - (adornerBounds.Top + MoveBottomMargin + this.ScrollBarVerticalMargin - _services.ViewportServices.Viewport.Bottom);
            }

            return new Rect(newX, newY, adornerBounds.Width, adornerBounds.Height);
        }

        private void SurfaceViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            // Surface scrolling or zooming queues a position update with viewport adjustment.
            this.QueueUpdatePosition(true);
        }

        private void OnTransactionStarted(object sender, EventArgs e)
        {
            // Freezes automatic placement until the transaction ends.
            this._fixBounds = true;
        }

        /// <summary>
        /// Unfreezes placement. A visibility request parked during idle viewport changes now runs
        /// as a full update that adjusts for the viewport and uses the actual size; otherwise only
        /// a position update without viewport adjustment is queued.
        /// </summary>
        private void OnTransactionEnded(object sender, EventArgs e)
        {
            this._fixBounds = false;
            if (_updatePending.HasFlag(UpdateOptions.OnTransactionEnd))
            {
                _updatePending |= UpdateOptions.AdjustPositionForViewport;
                _updatePending |= UpdateOptions.UseEditorActualSize;
                _updatePending |= UpdateOptions.Queued;
                this.FlushPendingUpdate();
                return;
            }

            this.QueueUpdatePosition(false);
        }

        private void OnOperationStarted(object sender, EventArgs e)
        {
            // UpdateVisibility collapses the editor because an operation is in progress.
            this.QueueUpdateVisibility();

            //revert subscription to selection changed
            // for the duration of an operation
            this.Services.SelectionServices.BoundsChanged -= this.OnSelectionBoundsChanged;
        }

        private void OnOperationEnded(object sender, EventArgs e)
        {
            // Shows the editor again after the operation and reloads its properties, since they
            // may have changed.
            this.QueueUpdateVisibility(false, true, false, true);

            // subscribe to selection changed  
            this.Services.SelectionServices.BoundsChanged += this.OnSelectionBoundsChanged;
        }

        private void OnViewportChanged(object sender, EventArgs e)
        {
            // Page viewport changes only count when idle. The request is parked with
            // OnTransactionEnd, so it waits for the next undo/redo transaction to end, unless an
            // earlier flush absorbs it.
            if (!this.Services.InteractiveOperationsServices.OperationInProgress &&
                !this.Services.UndoRedoServices.IsTransactionInProgress)
            {
                this.QueueUpdateVisibility(false, true, false, true, true);
            }
        }

        /// <summary>
        /// Handles the <see cref="FrameworkElement.SizeChanged"/> events.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">Event data associated with this event.</param>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A size change repositions the editor at its measured size without viewport
            // adjustment.
            this.QueueUpdatePosition(false);
        }

        /// <summary>
        /// Updates the visibility.
        /// </summary>
        /// <param name="withAnimations">if set to <c>true</c> [with animations].</param>
        /// <param name="adjustPositionForViewport">if set to <c>true</c> [adjust position for viewport].</param>
        private void UpdateVisibility(bool withAnimations = false, bool adjustPositionForViewport = true, bool useEditorActualSize = true, bool reloadProperties = false)
        {
            // Picks Collapsed when this editor was explicitly hidden or an operation runs,
            // otherwise Visible. UpdatePosition returns early while the editor is collapsed, so
            // the minimize or maximize call below positions it again after Visibility is set.
            try
            {
                Visibility visibility = this._adornerExplicitlyHid || this.Services.InteractiveOperationsServices.OperationInProgress
                                            ? Visibility.Collapsed
                                            : Visibility.Visible;

                if (visibility == Visibility.Visible)
                {
                    // When the adorned model is the layer manager's active content, the editor
                    // shows that content's properties instead of the selection's.
                    if (this.AdornedModel == this._services.LayerManager.ActiveContent)
                    {
                        _viewModel.UpdateDisplayOnElements(new[] { this._services.LayerManager.ActiveContent }, null);
                    }
                    else
                    {
                        this.UpdateViewModelBasedOnCurrentSelection(true, reloadProperties);
                    }

                    this.UpdatePosition(adjustPositionForViewport, useEditorActualSize);
                }

                this.Visibility = visibility;

                var isMinimized = this.Services.EnvironmentServices.UserRoot.Profile.DisplayPropertyEditorOnRightClickOnly;

                if (withAnimations)
                {
                    if (isMinimized)
                    {
                        this.ConfigAndPlayMinimizeStoryboard();
                    }
                    else
                    {
                        this.ConfigAndPlayMaximizeStoryboard();
                    }
                }
                else
                {
                    if (isMinimized)
                    {
                        this.MinimizeWithoutAnimation();
                    }
                    else
                    {
                        this.MaximizeWithoutAnimation();
                    }
                }
            }
            catch (Exception ex)
            {
                _Log.Error(ex, "Property editor update visibility failed.");
            }
        }

        /// <summary>
        /// Merges the options into the pending set. It flushes only when neither a position nor a
        /// full update is already queued; a queued visibility update positions the editor anyway.
        /// </summary>
        private void QueueUpdatePosition(bool adjustPositionForViewport = true, bool useEditorActualSize = false)
        {
            if (adjustPositionForViewport)
            {
                _updatePending |= UpdateOptions.AdjustPositionForViewport;
            }

            if (useEditorActualSize)
            {
                _updatePending |= UpdateOptions.UseEditorActualSize;
            }

            if (!_updatePending.HasFlag(UpdateOptions.UpdatePositionQueued) &&
                !_updatePending.HasFlag(UpdateOptions.Queued))
            {
                _updatePending |= UpdateOptions.UpdatePositionQueued;
                FlushPendingUpdate();
            }
        }

        /// <summary>
        /// Merges the options into the pending set and flushes unless a full update is already
        /// queued. With onTransactionEnded, the request is parked under OnTransactionEnd and the
        /// flags set above wait for OnTransactionEnded.
        /// </summary>
        private void QueueUpdateVisibility(
           bool withAnimations = false, bool adjustPositionForViewport = true, bool useEditorActualSize = false,
           bool reloadProperties = false, bool onTransactionEnded = false)
        {
            if (withAnimations)
            {
                _updatePending |= UpdateOptions.WithAnimations;
            }

            if (adjustPositionForViewport)
            {
                _updatePending |= UpdateOptions.AdjustPositionForViewport;
            }

            if (useEditorActualSize)
            {
                _updatePending |= UpdateOptions.UseEditorActualSize;
            }

            if (reloadProperties)
            {
                _updatePending |= UpdateOptions.ReloadProperties;
            }

            if (!_updatePending.HasFlag(UpdateOptions.Queued))
            {
                if (onTransactionEnded)
                {
                    _updatePending |= UpdateOptions.OnTransactionEnd;
                    return;
                }

                _updatePending |= UpdateOptions.Queued;
                FlushPendingUpdate();
            }
        }

        /// <summary>
        /// The lambda takes a snapshot of the pending bits and resets them before running. Requests
        /// made during the update therefore queue afresh, and any parked OnTransactionEnd bit is
        /// absorbed by this flush. A full visibility update takes precedence over a position-only
        /// update.
        /// </summary>
        private void FlushPendingUpdate()
        {
            UIElementExtensions.RunOnUi(() =>
            {
                var pendingUpdate = _updatePending;
                _updatePending = UpdateOptions.None;
                if (pendingUpdate.HasFlag(UpdateOptions.Queued))
                {
                    this.UpdateVisibility(
                      pendingUpdate.HasFlag(UpdateOptions.WithAnimations),
                      pendingUpdate.HasFlag(UpdateOptions.AdjustPositionForViewport),
                      pendingUpdate.HasFlag(UpdateOptions.UseEditorActualSize),
                      pendingUpdate.HasFlag(UpdateOptions.ReloadProperties));
                }
                else if (pendingUpdate.HasFlag(UpdateOptions.UpdatePositionQueued))
                {
                    this.UpdatePosition(
                        pendingUpdate.HasFlag(UpdateOptions.AdjustPositionForViewport),
                        pendingUpdate.HasFlag(UpdateOptions.UseEditorActualSize));
                }
            }, true);
        }
    }
}
