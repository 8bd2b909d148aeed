/*
 * Shows a handle over a container's content that lets the user drag its bottom-right corner to set
 * the content size of the enclosing viewbox. The nested Task turns press-hold-move, hold-move and
 * release gestures into an interactive operation run by Helper. Helper's ContentElement clamps the
 * dragged size to the minimum and applies it through SetSizeAction. UpdateVisual positions the
 * handle over the content, dims it when inactive, and shows the size labels and tooltip while
 * active. The adorner hides itself during other interactive operations, using _resizeInProgress to
 * stay visible during its own.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Designers;
using Infragistics.Designers.Input;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views;
using Viewbox = Infragistics.Prototypes.Model.Views.Viewbox;

namespace Infragistics.Prototypes.Documents.Views.Adorners.ContainerResize
{
    public class ContainerContentResizeAdorner : BaseControlAdorner
    {
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
            "IsActive", typeof(bool), typeof(ContainerContentResizeAdorner), new PropertyMetadata(false, IsActiveChanged));

        public static readonly DependencyProperty IsMovingViewboxProperty = DependencyProperty.Register(
            "IsMovingViewbox", typeof(bool), typeof(ContainerContentResizeAdorner), null);

        public const int AdornerSize = 15;
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// These template parts are set in OnApplyTemplate. UpdateVisual reads them without null
        /// checks, so it needs the template applied first.
        /// </summary>
        private FrameworkElement _root;
        private TextBlock _widthLabel;
        private TextBlock _heightLabel;
        private FakeTooltip _resizeToShowScrollbarsFakeTooltip;
        private FrameworkElement _arrow;
        /// <summary>
        /// True from the start of a drag until release. It keeps the adorner visible when
        /// interactive operations begin and stops UpdateVisual from forcing it visible meanwhile.
        /// </summary>
        private bool _resizeInProgress;

        #region Dependency Properties

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        public bool IsMovingViewbox
        {
            get { return (bool)GetValue(IsMovingViewboxProperty); }
            set { SetValue(IsMovingViewboxProperty, value); }
        }

        #endregion

        #region Task

        /// <summary>
        /// Drag handling for the handle: press-hold-move starts the resize, hold-move updates it
        /// and release ends it.
        /// </summary>
        public class Task : BaseTask
        {
            private readonly ViewDesignerServices _services;
            private readonly Helper _helper;
            private readonly ContainerContentResizeAdorner _adorner;
            /// <summary>
            /// Set only after this task wins focus, so hold-move events are ignored unless the drag
            /// started here.
            /// </summary>
            private bool _moving;

            public Task(ViewDesignerServices services, ContainerContentResizeAdorner adorner)
            {
                _adorner = adorner;
                _services = services;
                SubscribeAndActivate(PressHoldMoveInput, OnPressHoldAndMove);
                SubscribeAndActivate(HoldMoveInput, OnHoldMove);
                SubscribeAndActivate(ReleaseInput, OnRelease);
                _helper = new Helper(services, adorner);
            }

            private void OnPressHoldAndMove(object sender, Designers.Tools.ExecutedToolEventArgs e)
            {
                // SetFocusedTask decides whether this task may take the gesture; if it declines,
                // nothing starts.
                if (_services.MainTool.SetFocusedTask(this))
                {
                    var data = (GestureData)e.Parameter;
                    var pressHoldAndMoveData = (PressHoldMoveGesture)data.InputGesture;
                    data.Handled = true;
                    _moving = true;
                    var mousePosition = pressHoldAndMoveData.MousePosition;
                    // Set before the operation begins, so if starting it raises OperationBegan,
                    // the handler already sees the flag and leaves the adorner visible.
                    _adorner._resizeInProgress = true;
                    // The starting rectangle is the content's current size at the origin, and the
                    // operation is a bottom-right resize of just the adorned model. The first Move
                    // applies the press position at once.
                    _helper.BeginOperation("Move", new HashSet<DataObject> { _adorner.AdornedModel }, false,
                           new Rect(0, 0, _adorner.ContentWidth, _adorner.ContentHeight), mousePosition, InteractiveOperation.ResizeBottomRight);
                    _helper.Move(mousePosition);
                }
            }

            private void OnHoldMove(object sender, Designers.Tools.ExecutedToolEventArgs e)
            {
                if (!_moving)
                {
                    return;
                }

                var data = (GestureData)e.Parameter;
                var pressAndMoveData = (MouseGesture)data.InputGesture;
                data.Handled = true;
                var mousePosition = pressAndMoveData.MousePosition;
                _helper.Move(mousePosition);
            }

            private void OnRelease(object sender, Designers.Tools.ExecutedToolEventArgs e)
            {
                // Runs whether or not a drag started here: it ends the operation, clears both
                // flags, drops the active look and releases focus.
                _helper.EndOperation();
                _adorner._resizeInProgress = false;
                _moving = false;
                _adorner.IsActive = false;
                _services.MainTool.CleanFocusedTask();
            }

            /// <summary>
            /// Runs the resize. Each element it creates is a ContentElement, and mouse positions
            /// are converted from adorner-layer to model-view coordinates before moving.
            /// </summary>
            private class Helper : InteractiveOperationHelper
            {
                private readonly ContainerContentResizeAdorner _adorner;

                public Helper(DesignerServices services, ContainerContentResizeAdorner adorner)
                    : base(services)
                {
                    _adorner = adorner;
                }

                public override void Move(Point currentMousePosition)
                {
                    MouseMoveOperationHelper.Move(currentMousePosition, Services.LayerServices.AdornerLayerToModelViewTransformation);
                }

                protected override InteractiveOperationElement CreateElement(DataObject model, DesignerServices services, InteractiveOperationHelper interactiveOperationHelper,
                                                                             ICollection<DataObject> participantElements, InteractiveOperationCompositeElement composite)
                {
                    return new ContentElement(model, _adorner, services, interactiveOperationHelper, participantElements);
                }
            }

            /// <summary>
            /// Applies a bottom-right drag to the content size. _width and _height hold the size
            /// when the element is created, and deltas are added to those, not to the running size.
            /// </summary>
            private class ContentElement : ViewportIndependentInteractiveOperationElement
            {
                private readonly int _width;
                private readonly int _height;
                private readonly ContainerContentResizeAdorner _adorner;

                public ContentElement(DataObject model, ContainerContentResizeAdorner adorner, DesignerServices services, InteractiveOperationHelper helper,
                                     ICollection<DataObject> participantElements)
                    : base(model, services, helper, participantElements, false)
                {
                    _adorner = adorner;
                    _width = _adorner.ContentWidth;
                    _height = _adorner.ContentHeight;
                }

                public override void ResizeBottomRight()
                {
                    int horizontalDelta;
                    int verticalDelta;

                    CalculateDeltas(out horizontalDelta, out verticalDelta);

                    // When Proportional is set, the raw deltas are replaced by the proportional
                    // ones computed from them.
                    if (Proportional)
                    {
                        CalculateProportionalDeltasForBottomRightResize(horizontalDelta, verticalDelta, out horizontalDelta, out verticalDelta);
                    }

                    // Clamped to AdornerMinSize: with model bounds 200 by 100 and viewbox offsets
                    // 10 and 5, the minimum is 210 by 105, so dragging to 150 wide gives 210.
                    var newWidth = _width + horizontalDelta;
                    var newHeight = _height + verticalDelta;
                    var minSize = _adorner.AdornerMinSize;
                    if (newWidth < minSize.Width)
                    {
                        newWidth = (int)minSize.Width;
                    }
                    if (newHeight < minSize.Height)
                    {
                        newHeight = (int)minSize.Height;
                    }
                    _adorner.SetSizeAction(newWidth, newHeight);
                }
            }
        }

        #endregion

        /// <summary>
        /// Adds its own drag task, tracks hover to toggle IsActive and sits at handle z-order.
        /// </summary>
        public ContainerContentResizeAdorner(ViewDesignerServices services)
            : base(services, false)
        {
            _services = services;
            Tasks.Add(new Task(services, this));
            MouseMove += OnMouseMove;
            MouseLeave += OnMouseLeave;
            SetZIndex(AdornerIndex.Handles);
        }

        /// <summary>
        /// When true, UpdateVisual opens the tooltip while active and closes it otherwise;
        /// returning false leaves the tooltip's IsOpen untouched.
        /// </summary>
        public virtual bool DisplayTooltip
        {
            get
            {
                return true;
            }
        }

        internal FrameworkElement Arrow
        {
            get { return _arrow; }
        }

        /// <summary>
        /// Writes the size to the viewbox's content width and height and redraws. A value equal to
        /// the element's model width or height is stored as NaN instead: with model bounds 200 by
        /// 100, a call with 250 and 100 stores 250 and NaN.
        /// </summary>
        protected virtual Action<int, int> SetSizeAction
        {
            get { return (width, height) =>
            {
                var viewElement = (ViewElement) AdornedModel;
                var viewbox = viewElement.ParentElement;
                var modelBounds = _services.TreeServices.GetModelBounds(viewElement);
                var newWidth = modelBounds.Width == width ? double.NaN : width;
                var newHeight = modelBounds.Height == height ? double.NaN : height;

                Viewbox.SetContentWidth(viewbox, newWidth);
                Viewbox.SetContentHeight(viewbox, newHeight);
                UpdateVisual();
            }; }
        }

        /// <summary>
        /// Measured from the canvas visual and truncated to whole pixels by the cast.
        /// </summary>
        protected virtual int ContentWidth
        {
            get { return (int)ContainerCanvasVisual.ActualWidth; }
        }

        protected virtual int ContentHeight
        {
            get { return (int)ContainerCanvasVisual.ActualHeight; }
        }

        /// <summary>
        /// Viewbox offsets of the element's parent, subtracted from the model position in
        /// UpdateVisual.
        /// </summary>
        protected virtual Point ContentOffset
        {
            get
            {
                var viewElement = (ViewElement)AdornedModel;
                var viewbox = viewElement.ParentElement;
                return new Point(Viewbox.GetHorizontalOffset(viewbox), Viewbox.GetVerticalOffset(viewbox));
            }
        }

        /// <summary>
        /// Model position of the adorned element combined with the current content size.
        /// </summary>
        protected virtual Rect VisualBounds
        {
            get
            {
                var bounds = _services.TreeServices.GetModelBounds(AdornedModel);
                return new Rect(bounds.Left, bounds.Top, ContentWidth, ContentHeight);
            }
        }

        /// <summary>
        /// The content cannot become smaller than the element's model size plus the viewbox
        /// offsets.
        /// </summary>
        protected virtual Size AdornerMinSize
        {
            get
            {
                var viewElement = (ViewElement) AdornedModel;
                var bounds = _services.TreeServices.GetModelBounds(viewElement);

                return new Size(bounds.Width + Viewbox.GetHorizontalOffset(viewElement.ParentElement), bounds.Height + Viewbox.GetVerticalOffset(viewElement.ParentElement));
            }
        }

        /// <summary>
        /// A ScrollableContainer is measured by its background panel; any other visual is measured
        /// by itself.
        /// </summary>
        private FrameworkElement ContainerCanvasVisual
        {
            get
            {
                var container = AdornedVisual as ScrollableContainer;
                if (container != null)
                {
                    return container.BackgroundPanel;
                }
                return AdornedVisual;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _root = (FrameworkElement)GetTemplateChild("Root");
            _widthLabel = (TextBlock)GetTemplateChild("WidthLabel");
            _heightLabel = (TextBlock)GetTemplateChild("HeightLabel");
            _resizeToShowScrollbarsFakeTooltip = (FakeTooltip)GetTemplateChild("ResizeToShowScrollbarsFakeTooltip");
            _arrow = (FrameworkElement)GetTemplateChild("Arrow");
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            UpdateVisual();
        }

        /// <summary>
        /// Starts hidden if an operation is already running, then follows later operations until
        /// disposal unsubscribes.
        /// </summary>
        protected override void OnAdornerCreated()
        {
            Visibility = _services.InteractiveOperationsServices.OperationInProgress ? Visibility.Collapsed : Visibility.Visible;
            _services.InteractiveOperationsServices.OperationBegan += InteractiveOperationBegan;
            _services.InteractiveOperationsServices.OperationEnded += InteractiveOperationsEnded;
        }

        protected override void OnAdornerDisposed()
        {
            _services.InteractiveOperationsServices.OperationBegan -= InteractiveOperationBegan;
            _services.InteractiveOperationsServices.OperationEnded -= InteractiveOperationsEnded;
        }

        private void InteractiveOperationBegan(object sender, System.EventArgs e)
        {
            // Other operations hide the handle. Its own resize does not, because _resizeInProgress
            // is already set.
            if (!_resizeInProgress)
            {
                Visibility = Visibility.Collapsed;
            }
        }

        private void InteractiveOperationsEnded(object sender, System.EventArgs e)
        {
            // Only a collapsed adorner is shown and redrawn. UpdateVisual may collapse it again if
            // the bounds are empty or infinite.
            if (Visibility == Visibility.Collapsed)
            {
                Visibility = Visibility.Visible;
                UpdateVisual();
            }
        }

        private static void IsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ContainerContentResizeAdorner)d).UpdateVisual();
        }

        /// <summary>
        /// IsActive's change callback redraws only on a real change, so this explicit call also
        /// redraws when it was already false.
        /// </summary>
        private void OnMouseLeave(object sender, MouseEventArgs mouseEventArgs)
        {
            IsActive = false;
            UpdateVisual();
        }

        /// <summary>
        /// Becoming active redraws through the IsActive callback; later moves set the same value
        /// and cause no redraw.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs mouseEventArgs)
        {
            IsActive = true;
        }

        private void UpdateVisual()
        {
            _root.Opacity = IsActive ? 1.0 : .6;
            var visualBounds = VisualBounds;

            // Zero size or an infinite position leaves nothing to cover, so the adorner hides and
            // skips layout.
            if (visualBounds.Height == 0 || visualBounds.Width == 0 || Double.IsInfinity(visualBounds.Left) || Double.IsInfinity(visualBounds.Top))
            {
                Visibility = Visibility.Collapsed;
                return;
            }

            // During a resize, the current visibility is kept rather than forced visible.
            if (!_resizeInProgress)
            {
                Visibility = Visibility.Visible;
            }
            
            // Shifted back by the viewbox offsets: model left 100 with offset 10 puts the handle
            // at 90, before the transformation into adorner-layer coordinates.
            var newBounds = new Rect(visualBounds.Left - ContentOffset.X, visualBounds.Top - ContentOffset.Y, visualBounds.Width, visualBounds.Height);
            var bounds = _services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(newBounds);
            
            System.Windows.Controls.Canvas.SetLeft(this, bounds.Left);
            System.Windows.Controls.Canvas.SetTop(this, bounds.Top);
            
            _root.Width = bounds.Width;
            _root.Height = bounds.Height;

            // While active, the labels show the content size in invariant digits and the tooltip
            // opens. When inactive, both labels are cleared and the tooltip closes.
            if (IsActive)
            {
                _widthLabel.Text = ContentWidth.ToString(CultureInfo.InvariantCulture);
                _heightLabel.Text = ContentHeight.ToString(CultureInfo.InvariantCulture);

                if (DisplayTooltip)
                {
                    _resizeToShowScrollbarsFakeTooltip.IsOpen = true;
                }
            }
            else
            {
                _widthLabel.Text = string.Empty;
                _heightLabel.Text = string.Empty;

                if (DisplayTooltip)
                {
                    _resizeToShowScrollbarsFakeTooltip.IsOpen = false;
                }
            }
        }
    }
}
