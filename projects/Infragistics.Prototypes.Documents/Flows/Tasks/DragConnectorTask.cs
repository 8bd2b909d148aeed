/*
 * Lets the user drag one end of an existing connector onto another step. A press-hold-move on a
 * ConnectorPointAdorner deletes the connector and shows a PartialConnector preview, anchored at
 * the end that stays fixed (_model). Hold-move positions go through
 * TransactionalMouseMoveOperationHelper, whose callback OnDragEndPoint snaps the loose end to a
 * step under the pointer or leaves it at the pointer. On release, the fixed step is connected to
 * the step under the pointer, or to a same-sized new step centred there when none is hit. Escape
 * ends the drag with rejectChanges, and EndTask tears down the preview and inputs in either case.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Infragistics.Designers;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Flows.Adorners;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Model.Flows;

namespace Infragistics.Prototypes.Documents.Flows.Tasks
{
    public class DragConnectorTask : CommandBaseTask
    {
        #region Members

        private readonly DesignerServices _services;
        private readonly TransactionalMouseMoveOperationHelper _operationHelper;

        /// <summary>
        /// True when the grabbed end is the connector's source. In that case _model is its target,
        /// and the new link runs from the hit step to _model.
        /// </summary>
        private bool _isDragginSource;
        /// <summary>
        /// Preview line added as a model root for the length of the drag and removed in EndTask.
        /// </summary>
        private PartialConnector _dragLine;
        /// <summary>
        /// The step at the end that is not being dragged.
        /// </summary>
        private Step _model;

        public static readonly ToolCommand SetStartPointCommand = new ToolCommand("SetStartPoint");
        public static readonly ToolCommand DragEndPointCommand = new ToolCommand("DragEndPoint");
        public static readonly ToolCommand SetEndPointCommand = new ToolCommand("SetEndPoint");
        public static readonly ToolCommand EscapeCommand = new ToolCommand("Escape");

        /// <summary>
        /// Static bindings shared by every instance. Each gesture maps to one of the commands
        /// above.
        /// </summary>
        private static readonly InputBinding _SetStartPointInput = new InputBinding(SetStartPointCommand, new MouseGesture(GestureAction.PressHoldMove));
        private static readonly InputBinding _DragEndPointInput = new InputBinding(DragEndPointCommand, new MouseGesture(GestureAction.HoldMove));
        private static readonly InputBinding _SetEndPointInput = new InputBinding(SetEndPointCommand, new MouseGesture(GestureAction.Release));
        private static readonly InputBinding _EscapeInput = new InputBinding(EscapeCommand, new KeyboardGesture(GestureAction.KeyDown, Key.Escape));

        #endregion // Members

        #region Constructor

        public DragConnectorTask(DesignerServices services)
        {
            _services = services;
            _operationHelper = new TransactionalMouseMoveOperationHelper(services, 15);

            Subscribe(SetStartPointCommand, SetStartPoint);
            Subscribe(DragEndPointCommand, DragEndPoint);
            Subscribe(SetEndPointCommand, SetEndPoint);
            Subscribe(EscapeCommand, OnEscape);

            // Only the drag's start is listened for at rest. Its moves, release and Escape are
            // activated once a drag starts and deactivated in EndTask.
            Activate(_SetStartPointInput);
        }

        #endregion // Constructor

        #region Command Handlers

        public void SetStartPoint(object sender, ExecutedToolEventArgs args)
        {
            GestureData args_GestureData = (GestureData)args.Parameter;
            MouseGesture mouseGesture = (MouseGesture)args_GestureData.InputGesture;

            ConnectorPointAdorner connectorPointAdorner = args_GestureData.GetHitAdorner<ConnectorPointAdorner>();

            Point start = _services.LayerServices.InputToModelViewCanvasTransformation.Transform(mouseGesture.MousePosition);

            // Starts the move operation at the press point with OnDragEndPoint as its callback.
            // The task then takes focus so the gestures that follow reach it.
            _operationHelper.BeginOperation(SR.TransactionConnect, start, OnDragEndPoint, null);

            _services.ToolServices.ActiveTool.SetFocusedTask(this);

            _isDragginSource = connectorPointAdorner.IsSource;

            Connector adornedConnector = connectorPointAdorner.AdornedModel as Connector;

            // The preview is pinned to the fixed step, and its free end starts at the press point.
            // Bidirectional is copied so the release can rebuild the same kind of link.
            if (_isDragginSource)
            {
                _model = adornedConnector.Target;
                _dragLine = new PartialConnector()
                {
                    Target = _model,
                    StartX = start.X,
                    StartY = start.Y,
                    Visible = true,
                    Bidirectional = adornedConnector.Bidirectional
                };
                _services.ModelServices.AddAsModelRoot(_dragLine);
            }
            else
            {

                _model = adornedConnector.Source;
                _dragLine = new PartialConnector()
                             {
                                 Source = _model,
                                 EndX = start.X,
                                 EndY = start.Y,
                                 Visible = true,
                                 Bidirectional = adornedConnector.Bidirectional
                             };
                _services.ModelServices.AddAsModelRoot(_dragLine);
            }

            // The original connector is deleted only after its ends and flag have been read into
            // _model and the preview.
            adornedConnector.Delete();

            // Move, release and Escape become active only while a drag is in progress.
            Activate(_DragEndPointInput);
            Activate(_SetEndPointInput);
            Activate(_EscapeInput);
        }

        private void OnDragEndPoint()
        {
            Step step = null;

            // Hit-testing is done only while the helper reports the pointer on the viewport.
            // Otherwise the preview just follows the point.
            if (_operationHelper.IsOnViewport)
            {
                // The model-view point is mapped to root-visual coordinates for the hit test.
                Point mousePos = _services.LayerServices.ModelViewToElementTransformation(Application.Current.RootVisual).Transform(_operationHelper.CurrentPoint);
                step = _services.ModelViewServices.GetModelItemsTreeAt(mousePos).OfType<Step>().FirstOrDefault();

            }

            if (step != null)
            {
                // Hovering the fixed step hides the preview instead of drawing a link from the
                // step to itself.
                if (ReferenceEquals(step, _model))
                {
                    _dragLine.Visible = false;
                    return;
                }

                if (_isDragginSource)
                {
                    _dragLine.Source = step;
                    _dragLine.Visible = true;
                }
                else
                {
                    _dragLine.Target = step;
                    _dragLine.Visible = true;
                }
            }
            else
            {
                if (_isDragginSource)
                {
                    _dragLine.Source = null;
                    // Coordinates are cast to int, so 120.7 becomes 120.
                    _dragLine.StartX = (int)_operationHelper.CurrentPoint.X;
                    _dragLine.StartY = (int)_operationHelper.CurrentPoint.Y;
                    _dragLine.Visible = true;
                }
                else
                {
                    _dragLine.Target = null;
                    _dragLine.EndX = (int)_operationHelper.CurrentPoint.X;
                    _dragLine.EndY = (int)_operationHelper.CurrentPoint.Y;
                    _dragLine.Visible = true;
                }
            }
        }

        private void DragEndPoint(object sender, ExecutedToolEventArgs args)
        {
            GestureData args_GestureData = (GestureData)args.Parameter;
            MouseGesture mouseGesture = (MouseGesture)args_GestureData.InputGesture;

            Point currentPosition = _services.LayerServices.InputToModelViewCanvasTransformation.Transform(mouseGesture.MousePosition);

            _operationHelper.Move(currentPosition);
        }

        private void OnEscape(object sender, ExecutedToolEventArgs args)
        {
            GestureData args_GestureData = (GestureData)args.Parameter;
            EndTask(args_GestureData, null, true);
        }

        private void SetEndPoint(object sender, ExecutedToolEventArgs args)
        {
            GestureData args_GestureData = (GestureData)args.Parameter;
            MouseGesture mouseGesture = (MouseGesture)args_GestureData.InputGesture;

            // This hit test uses the pointer's host position, not a transformed canvas point.
            Step step = _services.ModelViewServices
                .GetModelItemsTreeAt(mouseGesture.MouseHostPosition)
                .OfType<Step>().FirstOrDefault();

            Connector connector = null;

            if (step != null && step != _model)
            {
                // A bidirectional link is rebuilt as two connections. connector stays null, so
                // nothing gets selected afterwards.
                if (_dragLine.Bidirectional)
                {
                    step.ConnectTo(_model);
                    _model.ConnectTo(step);
                }
                else
                {
                    if (_isDragginSource)
                    {
                        step.ConnectTo(_model);
                        connector = step.GetConnectorTo(_model);
                    }
                    else
                    {
                        _model.ConnectTo(step);
                        connector = _model.GetConnectorTo(step);
                    }
                }
            }
            else if (step == null)
            {
                _services.ExecuteInsideTransaction("InsertStep", () =>
                    {
                        Point point = _services.LayerServices.InputToModelViewCanvasTransformation.Transform(mouseGesture.MousePosition);

                        // The new step copies _model's size and is centred on the pointer.
                        // Example: pointer (300, 200) with a 100×60 step gives X=250, Y=170.
                        Step newStep = new Step(true)
                        {
                            X = (int)point.X - _model.Width / 2,
                            Y = (int)point.Y - _model.Height / 2,
                            Width = _model.Width,
                            Height = _model.Height
                        };
                        _model.Flow.Items.Add(newStep);

                        // Dragging the source end makes the new step the source, which keeps the
                        // original direction.
                        if (_isDragginSource)
                        {
                            newStep.ConnectTo(_model);
                            connector = newStep.GetConnectorTo(_model);
                        }
                        else
                        {
                            _model.ConnectTo(newStep);
                            connector = _model.GetConnectorTo(newStep);
                        }

                    });
            }

            EndTask(args_GestureData, connector);
        }

        #endregion // Command Handlers

        /// <summary>
        /// Used by both release and Escape. It removes the preview, clears the fields, deactivates
        /// the drag inputs and drops focus, so the task is back to waiting for a press.
        /// </summary>
        private void EndTask(GestureData data, Connector connector, bool rejectChanges = false)
        {
            _services.ModelServices.RemoveModelRoot(_dragLine);
            _dragLine = null;
            _model = null;

            Deactivate(_DragEndPointInput);
            Deactivate(_SetEndPointInput);
            Deactivate(_EscapeInput);

            data.ActiveTool.CleanFocusedTask();

            // The new connector is selected only when the bounds of its two steps don't overlap.
            // Rect.Intersect leaves an empty rect when they are apart.
            if (!rejectChanges && connector != null)
            {
                System.Windows.Rect intersection = connector.Source.GetBoundsRect();
                intersection.Intersect(connector.Target.GetBoundsRect());

                if (intersection.IsEmpty)
                    _services.SelectionServices.SelectOnly(connector);
            }

            // Ends the helper's operation last and passes rejectChanges on to it.
            _operationHelper.EndOperation(rejectChanges);
        }

    }
}
