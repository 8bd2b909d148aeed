/*
 * Draws a device chrome frame, or a plain border when the default device is in use, around the
 * current view's viewbox, and keeps it scaled and placed over the model root in adorner-layer
 * coordinates. OnApplyTemplate binds the template parts, and OnAdornerCreated subscribes to
 * viewbox, device, viewport, template-edit and grouping events. The viewbox, device and viewport
 * handlers all lead to UpdateVisual or UpdatePositionAndSize. UpdateVisual can run before the
 * template supplies the chrome; it then sets a pending flag that UpdatePositionAndSize consumes
 * later. _lastRootBounds is refreshed on every position update and on edit end, and edit start
 * compares against it to compute _templateOffset. The nested Task turns a press-hold-move drag
 * into a change of the viewbox offset, clamped to the view content.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Chromes;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Designers.Input;
using Infragistics.Designers;
using Viewbox = Infragistics.Prototypes.Model.Views.Viewbox;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public class ChromeAdorner : BaseControlAdorner
    {
        /// <summary>
        /// True when the current platform device differs from the default device; UpdateVisual sets
        /// it, and UpdatePositionAndSize reads it to choose between zoom scaling and unit scaling.
        /// </summary>
        public static readonly DependencyProperty HasChromeProperty = DependencyProperty.Register("HasChrome", typeof(bool), typeof(ChromeAdorner), new PropertyMetadata(false));

        private readonly ViewDesignerServices _services;
        private readonly ViewportProperties _canvasProperties;
        /// <summary>
        /// Render transform on the template root; it follows the surface zoom when a chrome is
        /// shown and stays at 1 otherwise.
        /// </summary>
        private readonly ScaleTransform _scale;

        /// <summary>
        /// Shift added to the root bounds while a template edit is in progress; it is zero outside
        /// an edit.
        /// </summary>
        private Point _templateOffset;
        private Chrome _chrome;
        private Viewbox _viewbox;
        private Canvas _root;
        /// <summary>
        /// Set when UpdateVisual runs before the template has provided _chrome, so the update is
        /// replayed once the chrome exists.
        /// </summary>
        private bool _pendingVisualUpdate;
        private FrameworkElement _noChrome;
        /// <summary>
        /// Stroke thickness of the NoChromeRectangle part, truncated to int; it shifts the
        /// properties panel left to line up with the plain border.
        /// </summary>
        private int _noChromeBorderThinckess;
        /// <summary>
        /// Model root bounds from the last position update or edit end; the baseline for
        /// _templateOffset.
        /// </summary>
        private Rect _lastRootBounds;

        public ChromeAdorner(ViewDesignerServices services, ViewportPropertiesViewModel viewportProperties)

            : base(services, false)
        {
            _services = services;
            // The properties panel is created once here and moved into each new template root in
            // OnApplyTemplate.
            _canvasProperties = new ViewportProperties
            {
                DataContext = viewportProperties,
            };

            _scale = new ScaleTransform();

            // Registers the drag task that moves the viewbox.
            Tasks.Add(new Task(_services));
        }

        public bool HasChrome
        {
            get { return (bool)GetValue(HasChromeProperty); }
            set { SetValue(HasChromeProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            var newRoot = (Canvas)GetTemplateChild("LayoutRoot");
            // The panel is re-parented only when the root really changes; clearing the old root's
            // children detaches the shared _canvasProperties before it is added to the new root,
            // since an element can have only one parent.
            if (newRoot != _root)
            {
                if (_root != null)
                {
                    _root.RenderTransform = null;
                    _root.Children.Clear();
                }

                _root = newRoot;
                _root.Children.Add(_canvasProperties);
                // Scales about the top-left corner, so zooming leaves the adorner's
                // Canvas.Left/Top anchor in place.
                _root.RenderTransformOrigin = new Point();
                _root.RenderTransform = _scale;
            }

            // These parts are fetched on every template application; once _chrome is non-null, a
            // deferred UpdateVisual can complete.
            _chrome = (Chrome)GetTemplateChild("Chrome");
            _noChrome = (FrameworkElement)GetTemplateChild("NoChrome");
            _noChromeBorderThinckess = (int)((Rectangle)GetTemplateChild("NoChromeRectangle")).StrokeThickness;
        }

        /// <summary>
        /// Left empty; position and size are recomputed from the events subscribed in
        /// OnAdornerCreated.
        /// </summary>
        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
        }

        protected override void OnAdornerCreated()
        {
            // The viewbox is cached at creation, and OnAdornerDisposed unsubscribes from this same
            // instance.
            _viewbox = _services.SceneEditorServices.CurrentView.Content.Viewbox;
            _viewbox.PropertyChanged += ViewboxPropertyChanged;
            _services.View.Device.PropertyChanged += DevicePropertyChanged;
            _services.ViewportServices.ViewportChanged += ViewportServicesViewportChanged;
            _services.TemplateEditorServices.EditStarted += TemplateEditorServicesOnEditStarted;
            _services.TemplateEditorServices.EditEnded += TemplateEditorServicesOnEditEnded;
            _services.GroupingServices.CurrentEditingGroupChanged += GroupingServicesOnCurrentEditingGroupChanged;

            // Initial render; before the template is applied this only marks the update as
            // pending.
            UpdateVisual();
        }


        protected override void OnAdornerDisposed()
        {
            // _viewbox is still null if the adorner is disposed without having been created.
            if (_viewbox != null)
            {
                _viewbox.PropertyChanged -= ViewboxPropertyChanged;
            }
            _services.View.Device.PropertyChanged -= DevicePropertyChanged;
            _services.ViewportServices.ViewportChanged -= ViewportServicesViewportChanged;
            _services.TemplateEditorServices.EditStarted -= TemplateEditorServicesOnEditStarted;
            _services.TemplateEditorServices.EditEnded -= TemplateEditorServicesOnEditEnded;
            _services.GroupingServices.CurrentEditingGroupChanged -= GroupingServicesOnCurrentEditingGroupChanged;
        }

        private void GroupingServicesOnCurrentEditingGroupChanged(object sender, EventArgs eventArgs)
        {
            // Hit testing is turned off while a group is being edited.
            IsHitTestVisible = !_services.GroupingServices.IsEditingGroup;
        }

        private void TemplateEditorServicesOnEditEnded(object sender, EventArgs e)
        {
            // On edit end the template offset is dropped and the current root bounds become the
            // baseline for the next edit start.
            _templateOffset = new Point();

            _lastRootBounds = _services.TreeServices.GetModelBounds(_services.ModelRoot);
        }

        private void TemplateEditorServicesOnEditStarted(object sender, EventArgs e)
        {
            // The root bounds may move when an edit starts; the difference keeps the chrome in
            // place. Example: last bounds at (100,50) and new bounds at (80,50) give an offset of
            // (20,0), which UpdatePositionAndSize adds back.
            var newBounds = _services.TreeServices.GetModelBounds(_services.ModelRoot);
            _templateOffset = new Point(_lastRootBounds.X - newBounds.Left,
                _lastRootBounds.Y - newBounds.Top);
        }

        private void ViewboxPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            UpdatePositionAndSize();
        }

        private void DevicePropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            UpdateVisual();
        }

        private void UpdateVisual()
        {
            if (_chrome != null)
            {
                // The flag is cleared before UpdatePositionAndSize is called, so that method does
                // not call back into UpdateVisual again.
                _pendingVisualUpdate = false;
                _chrome.DisplayDevice(_services.PlatformServices.CurrentDevice, _services.PlatformServices.CurrentOrientation);
                HasChrome = _services.PlatformServices.CurrentDevice != _services.PlatformServices.DefaultDevice;
                UpdatePositionAndSize();
            }
            else
            {
                _pendingVisualUpdate = true;
            }
        }

        private void ViewportServicesViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            UpdatePositionAndSize();
        }

        private void UpdatePositionAndSize()
        {
            // Recorded on every call, so TemplateEditorServicesOnEditStarted always compares
            // against the latest bounds.
            _lastRootBounds = _services.TreeServices.GetModelBounds(_services.ModelRoot);
            if (_lastRootBounds.IsEmpty)
            {
                // hack: this point we might not be attached to the parent (as a consequence of the designer not being the designer for the selected view)
                return;
            }

            // Replays a visual update requested before the template existed; UpdateVisual calls
            // this method once more and then returns here.
            if (_pendingVisualUpdate)
            {
                UpdateVisual();
            }

            // The template is still not applied, so there is nothing to size.
            if (_chrome == null)
            {
                return;
            }

            // The chrome canvas and the plain border both take the viewbox's actual size.
            var viewboxActualSize = _viewbox.ActualSize;
            _chrome.CanvasWidth = viewboxActualSize.Width;
            _chrome.CanvasHeight = viewboxActualSize.Height;
            _noChrome.Width = viewboxActualSize.Width;
            _noChrome.Height = viewboxActualSize.Height;

            // At zero design-time opacity the chrome is hidden and stops taking hits.
            _chrome.Opacity = Design.GetDesignTimeOpacity(_viewbox);
            var visible = _chrome.Opacity > 0d;
            _chrome.IsHitTestVisible = (visible);
            if (visible)
            {
                // Visible chrome: the panel sits above the frame by its own height plus the
                // device's top offset. Example: height 30 and offset 20 give top -50.
                Canvas.SetTop(_canvasProperties, -(_canvasProperties.Height + _services.View.CurrentDevice.ChromePropertiesOffsetTop));
                Canvas.SetLeft(_canvasProperties, -_services.View.CurrentDevice.ChromePropertiesOffsetLeft);
            }
            else
            {
                // Hidden chrome: the panel sits one pixel above the plain border and is shifted
                // left by its stroke thickness.
                Canvas.SetTop(_canvasProperties, -_canvasProperties.Height - 1);
                Canvas.SetLeft(_canvasProperties, -_noChromeBorderThinckess);
            }

            Rect transformedBounds;
            // With a chrome, the scale is the zoom percentage (150 gives 1.5) and the bounds move
            // by the viewbox offset plus the template offset; without one, the scale is 1 and only
            // the template offset applies.
            if (HasChrome)
            {
                _scale.ScaleX = _scale.ScaleY = _services.Surface.Zoom / 100d;

                transformedBounds = _services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(
                    _lastRootBounds.Move(_viewbox.Offset.X + _templateOffset.X, _viewbox.Offset.Y + _templateOffset.Y));
            }
            else
            {
                _scale.ScaleX = _scale.ScaleY = 1;

                transformedBounds = _services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(
                    _lastRootBounds.Move(_templateOffset.X, _templateOffset.Y));
            }

            // Places the adorner at the transformed top-left corner of the bounds on its parent
            // canvas.
            Canvas.SetLeft(this, transformedBounds.X);
            Canvas.SetTop(this, transformedBounds.Y);
        }

        /// <summary>
        /// Drag tool that moves the viewbox when the press does not land on a selected model.
        /// </summary>
        public class Task : BaseTask
        {
            private readonly ViewDesignerServices _services;
            private readonly InteractiveOperationHelper _helper;
            /// <summary>
            /// True from an accepted press until release; it gates both the hold-move and the
            /// release handlers.
            /// </summary>
            private bool _moving;

            public Task(ViewDesignerServices services)
            {
                _services = services;

                SubscribeAndActivate(PressHoldMoveInput, OnPressHoldAndMove, false);
                SubscribeAndActivate(HoldMoveInput, OnHoldMove, false);
                SubscribeAndActivate(ReleaseInput, OnRelease, false);

                _helper = new Helper(services);
            }

            protected virtual void OnPressHoldAndMove(object sender, ExecutedToolEventArgs e)
            {
                // Dragging is disabled while the viewbox fits its content.
                if (_services.SceneEditorServices.CurrentView.Content.Viewbox.FitsToContent)
                {
                    return;
                }

                var data = (GestureData)e.Parameter;
                var gesture = (PressHoldMoveGesture)data.InputGesture;

                // A press on a selected model is left to other tasks.
                var node = _services.GetHitModel(gesture.MouseHostPosition);
                if (node != null && _services.SelectionServices.IsSelected(node))
                {
                    return;
                }

                // Proceeds only when the main tool gives this task the focus; the gesture is then
                // marked handled.
                if (_services.MainTool.SetFocusedTask(this))
                {
                    data.Handled = true;
                    _moving = true;

                    var position = gesture.MousePosition;
                    var viewboxPosition = _services.SceneEditorServices.CurrentView.Content.Viewbox.Offset;
                    // The operation has the viewbox as its only participant, and the viewbox's
                    // offset and actual size as the starting rect; Move runs at once with the
                    // press position.
                    _helper.BeginOperation("Move", new HashSet<DataObject> { _services.SceneEditorServices.CurrentView.Content.Viewbox }, false, 
                        new Rect(
                        viewboxPosition.X,
                        viewboxPosition.Y,
                        _services.SceneEditorServices.CurrentView.Content.Viewbox.ActualSize.Width,
                        _services.SceneEditorServices.CurrentView.Content.Viewbox.ActualSize.Height),
                        position, InteractiveOperation.Move);
                    _helper.Move(position);
                }
            }

            private void OnHoldMove(object sender, ExecutedToolEventArgs e)
            {
                if (!_moving)
                {
                    return;
                }

                var data = (GestureData)e.Parameter;
                var gesture = (MouseGesture)data.InputGesture;
                data.Handled = true;

                var position = gesture.MousePosition;

                _helper.Move(position);
            }

            private void OnRelease(object sender, ExecutedToolEventArgs e)
            {
                if (!_moving)
                {
                    return;
                }

                // Ends the operation, then clears the flag and returns the focus.
                _helper.EndOperation();

                _moving = false;
                _services.MainTool.CleanFocusedTask();
            }

            private class Helper : InteractiveOperationHelper
            {
                public Helper(DesignerServices services)
                    : base(services)
                {
                }

                public override void Move(Point currentMousePosition)
                {
                    // The mouse position is converted from adorner-layer to model-view coordinates
                    // before moving.
                    MouseMoveOperationHelper.Move(currentMousePosition, Services.LayerServices.AdornerLayerToModelViewTransformation);
                }

                protected override InteractiveOperationElement CreateElement(DataObject model, DesignerServices services, InteractiveOperationHelper interactiveOperationHelper, ICollection<DataObject> participantElements, InteractiveOperationCompositeElement composite)
                {
                    // Each participant is cast to Viewbox, so only viewboxes may take part in this
                    // operation.
                    return new ChromeElement((Viewbox)model, services, interactiveOperationHelper, participantElements);
                }
            }

            private class ChromeElement : ViewportIndependentInteractiveOperationElement
            {
                private readonly Viewbox _viewbox;

                public ChromeElement(Viewbox model, DesignerServices services, InteractiveOperationHelper helper, ICollection<DataObject> participantElements)
                    : base(model, services, helper, participantElements, false, GetBounds)
                {
                    _viewbox = model;
                }

                public sealed override void Move()
                {
                    var services = (ViewDesignerServices)Services;

                    int deltaX, deltaY;
                    // The deltas are applied first through InternalMove, and the resulting
                    // NewBounds are then clamped.
                    CalculateDeltas(out deltaX, out deltaY);
                    InternalMove(false, deltaX, deltaY);

                    int x = NewBounds.Left;
                    int y = NewBounds.Top;

                    var viewboxSize = _viewbox.ActualSize;
                    var content = services.SceneEditorServices.CurrentView.Content;


                    // Clamps the offset to the content. Example: content width 800, viewbox width
                    // 300 and x 600 give 900 > 800, so x becomes 500; a viewbox wider than the
                    // content gets x 0.
                    if (x < 0)
                    {
                        x = 0;
                    }
                    else if (x + viewboxSize.Width > content.Width)
                    {
                        x = Math.Max(0, content.Width - viewboxSize.Width);
                    }

                    if (y < 0)
                    {
                        y = 0;
                    }
                    else if (y + viewboxSize.Height > content.Height)
                    {
                        y = Math.Max(0, content.Height - viewboxSize.Height);
                    }

                    var newPosition = new Position(x, y);
                    // The clamped offset is applied through the services helper, which receives a
                    // setter lambda.
                    services.SetValueOrUpdateViewObjectIfFirstSceneAndKeyframe<Viewbox>(_viewbox, viewbox => viewbox.Offset = newPosition);
                }

                /// <summary>
                /// Bounds callback for the base element; it uses the declared Size rather than
                /// ActualSize and expects Size to have a value.
                /// </summary>
                private static Bounds GetBounds(DataObject element)
                {
                    var viewbox = (Viewbox)element;
                    var position = viewbox.Offset;
                    return Bounds.Create(position.X, viewbox.Offset.Y, viewbox.Size.Value.Width, viewbox.Size.Value.Height);
                }
            }
        }
    }
}
