/*
 * Draws the designer adorner for a view hosted in a Viewbox and lets the user drag it to pan the
 * Viewbox's horizontal and vertical offsets. UpdateRelativeProperties places the adorner over the
 * view's transformed bounds and sizes a framed rectangle that shows the whole content area, with
 * border thicknesses leaving the view's window inside it. The nested Task turns press-hold-move,
 * hold-move and release gestures into a move operation through Helper, whose ViewboxElement clamps
 * each step so the offsets keep the view inside the content. Task calls RaiseBeginOperation and
 * RaiseEndOperation around the drag, and these calls and the drag icon's mouse enter and leave set
 * the two flags that UpdateDraggingMode reads to show or hide that rectangle and its text popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Designers.Tools;
using Infragistics.Designers.Features;
using Infragistics.Designers.Input;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Tasks;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Controls;
using Viewbox = Infragistics.Prototypes.Model.Views.Viewbox;

namespace Infragistics.Prototypes.Documents.Views.Adorners.ContainerResize
{
    public partial class ViewboxAdorner : BaseUserControlAdorner, IInteractiveOperation
    {
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// True while the pointer is over DragIcon; together with _dragging it decides whether the
        /// content-area rectangle and its popup are shown.
        /// </summary>
        private bool _mouseOverDragIcon;
        /// <summary>
        /// Set by RaiseBeginOperation and cleared by RaiseEndOperation, which ignores calls while
        /// it is false, so a release with no started drag changes nothing here.
        /// </summary>
        private bool _dragging;

        public ViewboxAdorner(ViewDesignerServices services)
            : base(services, false)
        {
            _services = services;
            // Registers this adorner, as an IInteractiveOperation, with the designer's interactive
            // operations services.
            _services.InteractiveOperationsServices.Register(this);
            InitializeComponent();

            // The task keeps a reference to this adorner so it can raise the begin and end
            // notifications around a drag.
            Tasks.Add(new Task(services, this));

            DragIcon.MouseEnter += DragIconMouseEnter;
            DragIcon.MouseLeave += DragIconMouseLeave;
        }

        public InteractiveOperation Operation
        {
            get { return InteractiveOperation.Divider; }
        }

        /// <summary>
        /// Recomputes the adorner's position and the content-area frame from the adorned model,
        /// skipping all work when the bounds are empty, unchanged, or cannot be computed.
        /// </summary>
        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            Rect modelViewBounds;
            Rect adornerVisibleBounds;
            try
            {
                modelViewBounds = _services.Tree.GetBounds(AdornedModel);
                if (modelViewBounds.IsEmpty)
                {
                    return;
                }

                adornerVisibleBounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(modelViewBounds);

                var visibleAreaBounds = new Rect(Canvas.GetLeft(this), Canvas.GetTop(this), Width, Height);

                // The adorner already sits at the transformed bounds, so nothing below needs
                // recomputing.
                if (adornerVisibleBounds == visibleAreaBounds)
                {
                    return;
                }
            }
            catch (ArgumentException)
            {
                return;
            }

            // The casts truncate to whole units, so a left edge of 10.7 is placed at 10.
            Canvas.SetLeft(this, (int)adornerVisibleBounds.Left);
            Canvas.SetTop(this, (int)adornerVisibleBounds.Top);

            var viewboxElement = (ViewElement)AdornedModel;
            // Collapsed when the parent Viewbox has neither a content width nor a content height
            // set, or when the view has no visible width or height.
            Visibility = double.IsNaN(Viewbox.GetContentWidth(viewboxElement.ParentElement)) && double.IsNaN(Viewbox.GetContentHeight(viewboxElement.ParentElement)) ||
                         adornerVisibleBounds.Width == 0 || adornerVisibleBounds.Height == 0
                             ? Visibility.Collapsed
                             : Visibility.Visible;
            // Adds the stroke thickness once per side: a view 100 wide with a stroke of 2 gives a
            // rectangle 104 wide.
            ViewboxBoundsRectangle.Width = adornerVisibleBounds.Width + ViewboxBoundsRectangle.StrokeThickness * 2;
            ViewboxBoundsRectangle.Height = adornerVisibleBounds.Height + ViewboxBoundsRectangle.StrokeThickness * 2;

            Rect viewModelBounds = _services.TreeServices.GetModelBounds(AdornedModel);
            Rect viewContentBounds = _services.ContentEditServices.GetContentBounds(viewboxElement);

            // Moving the view's model origin back by the Viewbox offsets gives the content's
            // origin; width and height are those of the whole content.
            Rect viewBoundsInDocumentModel = new Rect(
                viewModelBounds.Left - Viewbox.GetHorizontalOffset(viewboxElement.ParentElement),
                viewModelBounds.Top - Viewbox.GetVerticalOffset(viewboxElement.ParentElement),
                viewContentBounds.Width,
                viewContentBounds.Height);

            Rect visibleBounds = _services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(viewBoundsInDocumentModel);

            // Converts the offsets to adorner-layer units with the zoom as a percentage: an offset
            // of 50 at zoom 200 gives a shift of 100.
            Point shiftedBounds = new Point(
                (Viewbox.GetHorizontalOffset(viewboxElement.ParentElement) * _services.ViewportServices.Zoom) / 100d,
                (Viewbox.GetVerticalOffset(viewboxElement.ParentElement) * _services.ViewportServices.Zoom) / 100d);

            // Left and top borders fill the content before the view, right and bottom fill what
            // lies past it, never below zero: content 800 wide, shift 100 and view 300 wide give a
            // right border of 400.
            ViewboxVisibleAreaRectangle.BorderThickness = new Thickness(
                shiftedBounds.X,
                shiftedBounds.Y,
                Math.Max(visibleBounds.Width - shiftedBounds.X - adornerVisibleBounds.Width, 0),
                Math.Max(visibleBounds.Height - shiftedBounds.Y - adornerVisibleBounds.Height, 0));

            // The negative margin moves the rectangle's origin from the view's corner back to the
            // content's corner, so the area inside the borders lines up with the view.
            ViewboxVisibleAreaRectangle.Margin = new Thickness(-shiftedBounds.X, -shiftedBounds.Y, 0, 0);

            ViewboxVisibleAreaRectangle.Width = visibleBounds.Width;
            ViewboxVisibleAreaRectangle.Height = visibleBounds.Height;
        }

        /// <summary>
        /// Notifies OperationBegan listeners first, then shows the content-area indicator for the
        /// drag.
        /// </summary>
        internal void RaiseBeginOperation()
        {
            if (OperationBegan != null)
            {
                OperationBegan(this, null);
            }

            _dragging = true;
            UpdateDraggingMode();
        }

        internal void RaiseEndOperation(Point mousePosition)
        {
            if (!_dragging)
            {
                return;
            }

            if (OperationEnded != null)
            {
                OperationEnded(this, null);
            }

            _dragging = false;
            _mouseOverDragIcon = false;

            // Hit-tests the release point in host coordinates; if the pointer is still over
            // DragIcon the indicator stays shown, and the icon's next MouseLeave hides it.
            var elements = VisualTreeHelper.FindElementsInHostCoordinates(mousePosition, Application.Current.RootVisual);
            if (!elements.Contains(DragIcon))
            {
                UpdateDraggingMode();
            }
        }

        private void DragIconMouseEnter(object sender, MouseEventArgs e)
        {
            _mouseOverDragIcon = true;
            UpdateDraggingMode();
        }

        private void DragIconMouseLeave(object sender, MouseEventArgs e)
        {
            _mouseOverDragIcon = false;
            UpdateDraggingMode();
        }

        /// <summary>
        /// The content-area rectangle and the popup text are shown exactly while the pointer is
        /// over the drag icon or a drag is running.
        /// </summary>
        private void UpdateDraggingMode()
        {
            var isVisible = _mouseOverDragIcon || _dragging;
            ViewboxVisibleAreaRectangle.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
            VisibleAreaText.IsOpen = isVisible;
        }

        public event EventHandler OperationBegan;

        public event EventHandler OperationEnded;

        #region Nested type: Task

        /// <summary>
        /// Gesture handler that drives the Viewbox pan and keeps the selection adorner and the zoom
        /// task out of the way while it runs.
        /// </summary>
        public class Task : BaseTask
        {
            private readonly ViewDesignerServices _services;
            private readonly Helper _helper;
            private readonly ViewboxAdorner _adorner;
            private readonly ViewsZoomTask _zoomTask;
            private bool _moving;

            public Task(ViewDesignerServices services, ViewboxAdorner adorner)
            {
                _services = services;
                _adorner = adorner;
                _helper = new Helper(services);
                // The zoom task is looked up once here so it can be disabled for the length of a
                // drag.
                _zoomTask = services.Surface.Container.GetExportedValue<ViewsZoomTask>();

                SubscribeAndActivate(PressHoldMoveInput, OnPressHoldAndMove, false);
                SubscribeAndActivate(HoldMoveInput, OnHoldMove, false);
                SubscribeAndActivate(ReleaseInput, OnRelease, false);
            }

            private void OnPressHoldAndMove(object sender, ExecutedToolEventArgs e)
            {
                // When another task holds focus, SetFocusedTask fails and the press is left to
                // that task.
                if (!_services.MainTool.SetFocusedTask(this))
                {
                    return;
                }

                var gestureData = (GestureData)e.Parameter;
                var gesture = (PressHoldMoveGesture)gestureData.InputGesture;
                gestureData.Handled = true;

                Point mousePosition = gesture.MousePosition;
                Rect elementBounds = _services.ContentEditServices.GetContentBounds((ViewElement)_adorner.AdornedModel);
                // Starts a single-participant move whose bounds are the content's size at the
                // origin.
                _helper.BeginOperation("Move", new HashSet<DataObject> { _adorner.AdornedModel }, false, new Rect(0, 0, elementBounds.Width, elementBounds.Height),
                    mousePosition, InteractiveOperation.Move);

                _moving = true;
                _helper.Move(mousePosition);

                // Both are restored in OnRelease.
                _services.AdornerHandlingServices.HideAdorner("SelectionAdorner");
                _zoomTask.Enabled = false;

                _adorner.RaiseBeginOperation();
            }

            private void OnHoldMove(object sender, ExecutedToolEventArgs e)
            {
                // Moves arrive only after a press started the operation; others are ignored.
                if (!_moving)
                {
                    return;
                }

                var gestureData = (GestureData)e.Parameter;
                var gesture = (MouseGesture)gestureData.InputGesture;
                gestureData.Handled = true;

                Point mousePosition = gesture.MousePosition;

                _helper.Move(mousePosition);
            }

            private void OnRelease(object sender, ExecutedToolEventArgs e)
            {
                // Runs on every release, and RaiseEndOperation returns early when no drag was
                // started.
                _helper.EndOperation();
                _moving = false;
                _services.MainTool.CleanFocusedTask();

                // MouseHostPosition is in host coordinates, which the hit test in
                // RaiseEndOperation expects.
                _adorner.RaiseEndOperation(((MouseGesture)((GestureData)e.Parameter).InputGesture).MouseHostPosition);

                _services.AdornerHandlingServices.ShowAdorner("SelectionAdorner");
                _zoomTask.Enabled = true;
            }

            #region Nested type: Helper

            private class Helper : InteractiveOperationHelper
            {
                public Helper(DesignerServices services)
                    : base(services)
                {
                }

                public override void Move(Point currentMousePosition)
                {
                    // Mouse points arrive in adorner-layer coordinates and are converted to
                    // model-view coordinates before the move is computed.
                    base.MouseMoveOperationHelper.Move(currentMousePosition, Services.LayerServices.AdornerLayerToModelViewTransformation);
                }

                protected override InteractiveOperationElement CreateElement(DataObject model, DesignerServices services, InteractiveOperationHelper interactiveOperationHelper,
                    ICollection<DataObject> participantElements, InteractiveOperationCompositeElement composite)
                {
                    // Each participant is wrapped in a ViewboxElement, whose Move applies the pan.
                    return new ViewboxElement(model, services, interactiveOperationHelper, participantElements);
                }
            }

            #endregion

            #region Nested type: ViewboxElement

            /// <summary>
            /// Applies mouse deltas to the parent Viewbox's offsets, clamped so the view stays
            /// within the content area.
            /// </summary>
            private class ViewboxElement : ViewportIndependentInteractiveOperationElement
            {
                private readonly ViewDesignerServices _services;
                private readonly Rect _contentBounds;

                public ViewboxElement(DataObject model, DesignerServices services, InteractiveOperationHelper helper, ICollection<DataObject> participantElements)
                    : base(model, services, helper, participantElements, false)
                {
                    _services = ((ViewDesignerServices)services);
                    Bounds parentBounds = BoundsHelper.GetBounds(Container.ParentElement);
                    Rect contentBounds = _services.ContentEditServices.GetContentBounds(Container);
                    // The content rectangle is captured once when the element is created; Move
                    // reads only its width and height.
                    _contentBounds = new Rect(parentBounds.Left + contentBounds.Left, parentBounds.Top + contentBounds.Top, contentBounds.Width, contentBounds.Height);
                }

                private ViewElement Container
                {
                    get { return Model as ViewElement; }
                }

                /// <summary>
                /// Example: content width 800, view width 300, old offset 450 and deltaX 100 give
                /// viewRight 750; 850 exceeds 800, so deltaX becomes 50 and the new offset 500.
                /// </summary>
                public override void Move()
                {
                    int deltaX, deltaY;
                    CalculateDeltas(out deltaX, out deltaY);

                    double _oldHorizontalOffset = Viewbox.GetHorizontalOffset(Container.ParentElement);
                    double _oldVerticalOffset = Viewbox.GetVerticalOffset(Container.ParentElement);

                    double viewRight = _oldHorizontalOffset + _services.Tree.GetBounds(Container).Width;
                    double viewBottom = _oldVerticalOffset + _services.Tree.GetBounds(Container).Height;

                    if (deltaX + viewRight > _contentBounds.Width)
                    {
                        Rect rect = _contentBounds;
                        deltaX = (int)(rect.Width - viewRight);
                    }

                    if (deltaY + viewBottom > _contentBounds.Height)
                    {
                        deltaY = (int)(_contentBounds.Height - viewBottom);
                    }

                    // These lower clamps run after the upper ones, so they win when the view is
                    // larger than the content: content 200, view 300 and offset 0 first give
                    // deltaX -100, then 0.
                    if (_oldHorizontalOffset + deltaX < 0)
                    {
                        deltaX = (int)-_oldHorizontalOffset;
                    }

                    if (_oldVerticalOffset + deltaY < 0)
                    {
                        deltaY = (int)-_oldVerticalOffset;
                    }

                    Viewbox.SetHorizontalOffset(Container.ParentElement, _oldHorizontalOffset + deltaX);
                    Viewbox.SetVerticalOffset(Container.ParentElement, _oldVerticalOffset + deltaY);

                    // Shifts the viewport center by the negated deltas, the same amounts that were
                    // added to the offsets.
                    _services.ViewportServices.ViewportCenter = new Point(
                        _services.ViewportServices.ViewportCenter.X - deltaX,
                        _services.ViewportServices.ViewportCenter.Y - deltaY);

                    // Marks the view so the offset change is picked up in the next update.
                    _services.NotifyChangesServices.MarkForUpdate(Container);
                }
            }

            #endregion
        }

        #endregion
    }
}
