/*
 * Lets the user drag a connector's middle point as one transactional operation. A press-hold-move
 * on a connector point adorner runs SetStartPoint, which begins the operation, saves the selection
 * and the connector's starting middle coordinates, and activates the hold-move and release inputs.
 * Each hold-move passes the mouse position to the operation helper, whose callback OnDragEndPoint
 * applies the current delta. Release restores the saved selection, deactivates those inputs and
 * ends the operation. Calls must follow this start, move, end order, because the move callback
 * reads _model, which is set at start.
 */
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Model.Flows;
using System.Windows;
using System.Linq;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Flows.Adorners;

namespace Infragistics.Prototypes.Documents.Flows.Tasks {
    /// <summary>
    /// Drags the middle point of a connector
    /// </summary>
    public class DragConnectorMiddleTask : CommandBaseTask {
        #region Tools

        /// <summary>
        /// Dragging a connector point adorner starts an undoable drag of the connector's middle
        /// point, holding moves it, and releasing ends it.
        /// </summary>
        public static readonly ToolCommand SetStartPointCommand = new ToolCommand("SetStartPoint");
        /// <summary>
        /// Active only between the start of a drag and its release.
        /// </summary>
        public static readonly ToolCommand DragEndPointCommand = new ToolCommand("DragEndPoint");
        public static readonly ToolCommand SetEndPointCommand = new ToolCommand("SetEndPoint");

        /// <summary>
        /// The only input active at rest; it starts a drag.
        /// </summary>
        private static readonly InputBinding _SetStartPointInput = new InputBinding(SetStartPointCommand, new MouseGesture(GestureAction.PressHoldMove));
        private static readonly InputBinding _DragEndPointInput = new InputBinding(DragEndPointCommand, new MouseGesture(GestureAction.HoldMove));
        private static readonly InputBinding _SetEndPointInput = new InputBinding(SetEndPointCommand, new MouseGesture(GestureAction.Release));

        #endregion // Tools

        #region Members

        private readonly DesignerServices _services;
        /// <summary>
        /// Wraps the drag in an operation and reports CurrentDelta, which OnDragEndPoint adds to
        /// the saved start coordinates.
        /// </summary>
        private readonly TransactionalMouseMoveOperationHelper _operationHelper;
        /// <summary>
        /// Middle coordinates at drag start. Each move adds the whole delta to these rather than to
        /// the current values, so deltas never pile up.
        /// </summary>
        private int _initialX;
        private int _initialY;
        private Connector _model;
        /// <summary>
        /// Selection at drag start, restored on release.
        /// </summary>
        private Infragistics.Models.Data.DataObject[] _previousSelection;

        #endregion // Members

        #region Constructor

        public DragConnectorMiddleTask(DesignerServices services) {
            _services = services;
            _operationHelper = new TransactionalMouseMoveOperationHelper(services, 15);

            Subscribe(SetStartPointCommand, SetStartPoint);
            Subscribe(DragEndPointCommand, DragEndPoint);
            Subscribe(SetEndPointCommand, SetEndPoint);

            // At rest only the drag's start is active. Hold and release are activated by
            // SetStartPoint and removed again by SetEndPoint.
            Activate(_SetStartPointInput);
        }

        #endregion // Constructor

        #region Methods

        public void SetStartPoint(object sender, ExecutedToolEventArgs args) {
            var gestureData = (GestureData)args.Parameter;
            var mouseGesture = (MouseGesture)gestureData.InputGesture;
            // The press position is converted to model-view canvas coordinates, the same space as
            // the later move positions.
            var atPoint = _services.LayerServices.InputToModelViewCanvasTransformation.Transform(mouseGesture.MousePosition);

            // The connector whose middle point moves is the model of the hit point adorner.
            var model = gestureData.GetHitAdorner<ConnectorPointAdorner>().AdornedModel as Connector;

            StartOperation(model, atPoint);

            Activate(_DragEndPointInput);
            Activate(_SetEndPointInput);
        }

        private void StartOperation(Connector connector, Point atPoint) {
            _operationHelper.BeginOperation(SR.TransactionConnect, atPoint, OnDragEndPoint);
            // Input stays focused on this task until SetEndPoint calls CleanFocusedTask.
            _services.ToolServices.ActiveTool.SetFocusedTask(this);

            _previousSelection = _services.SelectionServices.Selection.ToArray();

            _model = connector;
            _initialX = _model.MiddleX;
            _initialY = _model.MiddleY;
        }

        /// <summary>
        /// For example, a start of (100, 40) and a delta of (12.6, -5.2) give (112, 35), because
        /// the cast truncates toward zero.
        /// </summary>
        private void OnDragEndPoint() {
            _model.MiddleX = _initialX + (int)_operationHelper.CurrentDelta.X;
            _model.MiddleY = _initialY + (int)_operationHelper.CurrentDelta.Y;
        }

        private void DragEndPoint(object sender, ExecutedToolEventArgs args) {
            var gestureData = (GestureData)args.Parameter;
            var mouseGesture = (MouseGesture)gestureData.InputGesture;
            var curPoint = _services.LayerServices.InputToModelViewCanvasTransformation.Transform(mouseGesture.MousePosition);

            // The helper takes the new position and calls back OnDragEndPoint with its updated
            // delta.
            _operationHelper.Move(curPoint);
        }

        private void SetEndPoint(object sender, ExecutedToolEventArgs args) {
            var gestureData = (GestureData)args.Parameter;
            // Clearing _model ends the drag; a new one needs SetStartPoint again.
            _model = null;

            Deactivate(_DragEndPointInput);
            Deactivate(_SetEndPointInput);
            gestureData.ActiveTool.CleanFocusedTask();

            // Restores the selection captured at start, undoing any selection change made during
            // the drag.
            _services.SelectionServices.SelectOnly(_previousSelection);
            _previousSelection = null;

            _operationHelper.EndOperation(false);
        }

        #endregion // Methods
    }
}
