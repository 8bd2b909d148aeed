/*
 * Shows a handle over the current view's content canvas, and dragging it changes the canvas size.
 * The provider keeps a single adorner, configures it again on each activation and makes it the
 * only entry in its list. The adorner places itself by mapping the content's model bounds into
 * adorner-layer coordinates. It is fully opaque and shows width and height labels while active,
 * and at 0.6 opacity otherwise. Its nested Task handles press-hold-move, hold-move and release
 * gestures: the press takes focus and starts an interactive operation on the content, each move
 * feeds the mouse position to a helper, and the release ends the operation and clears focus.
 * ContentElement.ResizeBottomRight clamps the new size and hands it to the viewport services.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using System.Collections.Generic;
using System.Globalization;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    [UsesItemPolicy(typeof(CanvasResizeAdornerPolicy))]
    public class CanvasResizeAdornerProvider : AdornerProvider
    {
        private readonly ViewDesignerServices _services;
        private CanvasResizeAdorner _adorner;

        public CanvasResizeAdornerProvider(ViewDesignerServices services)
        {
            _services = services;
        }

        /// <summary>
        /// The adorner is created on first activation and reused afterwards. Clearing before adding
        /// keeps exactly one entry, even when Activate is called several times without a
        /// Deactivate.
        /// </summary>
        public override void Activate(DataObject model, FrameworkElement visual)
        {
            if (_adorner == null)
            {
                _adorner = new CanvasResizeAdorner(_services);
            }

            _adorner.Configure(model, visual);
            Adorners.Clear();
            Adorners.Add(_adorner);
        }

        public override void Deactivate()
        {
            // Emptying the list removes the adorner, while the instance stays in _adorner for the
            // next activation.
            Adorners.Clear();
            base.Deactivate();
        }
    }

    public class CanvasResizeAdorner : BaseControlAdorner
    {
        /// <summary>
        /// Also the smallest canvas width and height allowed in ResizeBottomRight when the device
        /// minimum from the viewbox does not apply.
        /// </summary>
        public const int AdornerSize = 15;

        /// <summary>
        /// Defaults to false. The change callback re-runs UpdateVisual, so opacity and labels
        /// follow the flag.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(CanvasResizeAdorner), new PropertyMetadata(false, IsActiveChanged));

        private readonly ViewDesignerServices _services;
        private FrameworkElement _root;
        private TextBlock _widthLabel;
        private TextBlock _heightLabel;

        public CanvasResizeAdorner(ViewDesignerServices services)
            : base(services, false)
        {
            _services = services;

            // Attaches the gesture-handling task to this adorner, so drags that start on it reach
            // the task.
            this.Tasks.Add(new Task(services, this));

            this.MouseMove += this.OnMouseMove;
            this.MouseLeave += this.OnMouseLeave;

            this.SetZIndex(AdornerIndex.FeedbackAdorner);
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // UpdateVisual uses these parts without null checks, so it must not run before the
            // template is applied.
            _root = (FrameworkElement)this.GetTemplateChild("Root");
            _widthLabel = (TextBlock)this.GetTemplateChild("WidthLabel");
            _heightLabel = (TextBlock)this.GetTemplateChild("HeightLabel");
        }

        /// <summary>
        /// The arguments are ignored, and the layout is recomputed from the scene's current view
        /// content.
        /// </summary>
        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            this.UpdateVisual();
        }

        private static void IsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CanvasResizeAdorner)d).UpdateVisual();
        }

        private void OnMouseLeave(object sender, MouseEventArgs mouseEventArgs)
        {
            this.IsActive = false;
            // The property callback runs only when the value changes. This explicit call also
            // refreshes the layout when IsActive was already false.
            this.UpdateVisual();
        }

        private void OnMouseMove(object sender, MouseEventArgs mouseEventArgs)
        {
            // Setting an unchanged value does not raise the callback, so further mouse moves do
            // not repeat the layout work.
            this.IsActive = true;
        }

        private void UpdateVisual()
        {
            this.Opacity = this.IsActive ? 1 : 0.6;

            var content = _services.SceneEditorServices.CurrentView.Content;
            var viewToAdornerTransformation = _services.LayerServices.ModelViewToAdornerLayerTransformation;
            // The content's model bounds are mapped into adorner-layer space, so the handle lines
            // up with the canvas at any zoom or offset.
            var area = viewToAdornerTransformation.TransformBounds(_services.TreeServices.GetModelBounds(content));

            Canvas.SetLeft(this, area.Left);
            Canvas.SetTop(this, area.Top);

            // The root is sized to the mapped bounds, which makes the adorner cover the whole
            // canvas area on screen.
            _root.Width = area.Width;
            _root.Height = area.Height;

            if (this.IsActive)
            {
                // The labels show the content size in model units, not the mapped screen size. The
                // invariant culture keeps number formatting the same in every locale.
                _widthLabel.Text = content.Width.ToString(CultureInfo.InvariantCulture);
                _heightLabel.Text = content.Height.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                _widthLabel.Text = string.Empty;
                _heightLabel.Text = string.Empty;
            }
        }

        public class Task : BaseTask
        {
            private readonly ViewDesignerServices _services;
            private readonly Helper _helper;
            private readonly CanvasResizeAdorner _adorner;
            /// <summary>
            /// Set only when the main tool grants focus on press, so hold-moves without a started
            /// operation are ignored.
            /// </summary>
            private bool _moving;

            public Task(ViewDesignerServices services, CanvasResizeAdorner adorner)
            {
                _adorner = adorner;
                _services = services;

                this.SubscribeAndActivate(PressHoldMoveInput, this.OnPressHoldAndMove, false);
                this.SubscribeAndActivate(HoldMoveInput, this.OnHoldMove, false);
                this.SubscribeAndActivate(ReleaseInput, this.OnRelease, false);

                _helper = new Helper(services);
            }

            private void OnPressHoldAndMove(object sender, ExecutedToolEventArgs e)
            {
                // Set focus
                var mainTool = _services.MainTool;
                // If focus is refused, the gesture is left unhandled and _moving stays false.
                if (mainTool.SetFocusedTask(this))
                {
                    var data = (GestureData)e.Parameter;
                    var pressHoldMove = (PressHoldMoveGesture)data.InputGesture;
                    data.Handled = true;
                    _moving = true;
                    var mousePosition = pressHoldMove.MousePosition;

                    // The content is the only participant. Its starting bounds run from the origin
                    // to its current width and height, and the press position is the drag's start
                    // point.
                    _helper.BeginOperation(
                        "Move",
                        new HashSet<DataObject> { _services.SceneEditorServices.CurrentView.Content },
                        false,
                        new Rect(0, 0, _services.SceneEditorServices.CurrentView.Content.Width, _services.SceneEditorServices.CurrentView.Content.Height),
                        mousePosition,
                        InteractiveOperation.Free);
                    // An immediate move at the start position sets up the operation's state before
                    // the first hold-move arrives.
                    _helper.Move(mousePosition);
                }
            }

            private void OnHoldMove(object sender, ExecutedToolEventArgs e)
            {
                if (!_moving)
                {
                    return;
                }

                var data = (GestureData)e.Parameter;
                var mouseEventArgs = (MouseGesture)data.InputGesture;
                data.Handled = true;

                var currentMousePosition = mouseEventArgs.MousePosition;
                _helper.Move(currentMousePosition);
            }

            private void OnRelease(object sender, ExecutedToolEventArgs e)
            {
                // Ends the operation and resets _moving. Setting IsActive to false fades the
                // adorner and clears the labels through the property callback.
                _helper.EndOperation();
                _moving = false;

                _adorner.IsActive = false;

                // Clean focus
                var mainTool = _services.MainTool;
                mainTool.CleanFocusedTask();
            }

            private class Helper : InteractiveOperationHelper
            {
                public Helper(DesignerServices services) : base(services)
                {
                }

                public override void Move(Point currentMousePosition)
                {
                    // Mouse positions come in adorner-layer coordinates and are converted to
                    // model-view coordinates, so deltas are in canvas units.
                    this.MouseMoveOperationHelper.Move(currentMousePosition, this.Services.LayerServices.AdornerLayerToModelViewTransformation);
                }

                protected override InteractiveOperationElement CreateElement(
                    DataObject model,
                    DesignerServices services,
                    InteractiveOperationHelper interactiveOperationHelper,
                    ICollection<DataObject> participantElements,
                    InteractiveOperationCompositeElement composite)
                {
                    // The cast requires every participant to be a Content. BeginOperation passes
                    // only the current view's content.
                    return new ContentElement((Content)model, services, interactiveOperationHelper, participantElements);
                }
            }

            private class ContentElement : ViewportIndependentInteractiveOperationElement
            {
                /// <summary>
                /// The size when the drag starts. Each resize adds the deltas to this size, not to
                /// the size left by the previous move.
                /// </summary>
                private readonly int _width;
                private readonly int _height;

                public ContentElement(
                    Infragistics.Prototypes.Model.Views.Content model,
                    DesignerServices services,
                    InteractiveOperationHelper helper,
                    ICollection<DataObject> participantElements) : base(model, services, helper, participantElements, false, GetBounds)
                {
                    _width = model.Width;
                    _height = model.Height;
                }

                public override void ResizeBottomRight()
                {
                    var viewServices = (ViewDesignerServices)this.Services;
                    int dx;
                    int dy;
                    this.CalculateDeltas(out dx, out dy);

                    if (this.Proportional)
                    {
                        this.CalculateProportionalDeltasForBottomRightResize(dx, dy, out dx, out dy);
                    }

                    var width = _width + dx;
                    var height = _height + dy;

                    // On a non-default device with chrome support, the canvas may not shrink below
                    // the viewbox size plus its offset.
                    var minSize = viewServices.SceneEditorServices.CurrentView.Content.Viewbox;

                    if (!viewServices.View.Device.IsDefault && Activation.Features.SupportsChromes())
                    {
                        // Example: a viewbox 320 wide with X offset 20 turns a requested width of
                        // 300 into 340.
                        if (width < minSize.ActualSize.Width + minSize.Offset.X)
                        {
                            width = minSize.ActualSize.Width + minSize.Offset.X;
                        }

                        if (height < minSize.ActualSize.Height + minSize.Offset.Y)
                        {
                            height = minSize.ActualSize.Height + minSize.Offset.Y;
                        }
                    }
                    else
                    {
                        // Example: a requested height of 10, or exactly 15, becomes 15.
                        if (width <= AdornerSize)
                        {
                            width = AdornerSize;
                        }

                        if (height <= AdornerSize)
                        {
                            height = AdornerSize;
                        }
                    }

                    viewServices.PageViewportServices.ChangeCanvasSize(width, height, false);
                }

                /// <summary>
                /// Bounds start at the origin and take the content's size, so the base element
                /// works in canvas-local coordinates.
                /// </summary>
                private static Bounds GetBounds(DataObject element)
                {
                    var content = (Content)element;
                    return Bounds.Create(0, 0, content.Width, content.Height);
                }
            }
        }
    }
}
