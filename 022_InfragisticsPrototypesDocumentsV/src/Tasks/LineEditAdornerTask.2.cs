/*
 * Edits a two-point line model on a design canvas by dragging one of its end points while the
 * other end stays fixed on the canvas. Mouse, keyboard and selection input reach the handlers; a
 * drag opens an undo transaction in BeginOperation, each move goes through ExecuteAction to
 * MovePolylinePoint, and EndOperation commits the transaction on release or exit.
 * InitializeOperation must run before BeginOperation, because it snapshots the polyline, its
 * bounds and the point offsets _left and _top that the coordinate conversions and bound
 * calculations read later. A line whose two points coincide starts in creation mode, where plain
 * mouse movement stretches its end point until the next left click.
 */
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using System;
using Infragistics.Prototypes.Documents.Views.Adorners;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Models.Data.Clone;
using Point = System.Windows.Point;
using ShapePoint = Infragistics.Prototypes.Model.Views.Controls.Shapes.Point;

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    /// <summary>
    /// Base class that handle Adorners and services for a line like object. Where the model uses two points to represent a line and the thickness of the it.
    /// </summary>
    public class LineEditAdornerTask : BaseTask, IInteractiveOperation
    {      
        /// <summary>
        /// Supplies the active adorners; the Adorner property caches the first one.
        /// </summary>
        private readonly LineEditionAdornerProvider _adornerProvider;
        private readonly ViewDesignerServices _services;
        private LineEditionAdorner _adorner;
        /// <summary>
        /// Edited model, filled lazily from the adorner's adorned model by the Polyline property
        /// and cleared by ExitTask and InitializeTask.
        /// </summary>
        private Polyline _polyline;
        /// <summary>
        /// Snapshot taken by InitializeOperation and refreshed by NormalizePolyline; bound
        /// calculations compare the live model against it. EndOperation sets it to null.
        /// </summary>
        private Polyline _initialPolyline;

        // Operation
        private bool _operationOpen;
        /// <summary>
        /// Edit performed by the current drag; ExecuteAction acts only on ResizeLine, and None
        /// means no drag has picked an action yet.
        /// </summary>
        private InteractiveOperation _currentAction;
        /// <summary>
        /// Opened in BeginOperation, committed and disposed in EndOperation; null whenever no
        /// operation is open.
        /// </summary>
        private IDataTransaction _currentTransaction;
        /// <summary>
        /// Bounds last applied by SetResizedBounds; MovePolylinePoint subtracts its Left and Top to
        /// turn canvas coordinates into point coordinates.
        /// </summary>
        private Bounds _currentBounds;

        // Used to store the initali bounds ad put it as reference when try to change some value. Rotation, size, points
        private Bounds _initialBounds;
        /// <summary>
        /// Left and top limits from GetLimits; adding them maps a position relative to the bounds
        /// back into the space the points are stored in.
        /// </summary>
        private int _left;
        private int _top;

        /// <summary>
        /// True while a new line with coincident points follows the mouse with no button pressed;
        /// cleared by the next left button down.
        /// </summary>
        private bool _creationMode;

        public event EventHandler OperationBegan;

        public event EventHandler OperationEnded;

        public LineEditAdornerTask(ViewDesignerServices services, LineEditionAdornerProvider adornerProvider)
        {
            _adornerProvider = adornerProvider;
            _services = services;

            // Registers with the interactive operations service, then subscribes to each input it
            // handles; any selection change exits the task and commits an open operation.
            _services.InteractiveOperationsServices.Register(this);

            // Subscribe to required inputs
            SubscribeAndActivate(EscapeKeyInput, OnEscapePressed);
            SubscribeAndActivate(DeleteKeyInput, OnElementDeleted);
            SubscribeAndActivate(LeftButtonDownInput, OnLeftButtonDown);
            SubscribeAndActivate(LeftButtonUpInput, OnLeftButtonUp);
            SubscribeAndActivate(PressHoldMoveInput, OnPressHoldAndMove);
            SubscribeAndActivate(HoldMoveInput, OnHoldMove);
            SubscribeAndActivate(ReleaseInput, OnRelease);
            SubscribeAndActivate(MoveInput, OnMouseMove);
            _services.SelectionServices.SelectionChanged += OnSelectionChanged;

            _services.UndoRedoServices.Started += OnUndoRedoStarted;
        }

        /// <summary>
        /// Gets or sets the Polyline model being edited.
        /// </summary>
        /// <value> The shape. </value>
        protected Polyline Polyline
        {
            get
            {
                // Lazy fallback: when no model was set, the adorned model of the active adorner is
                // used.
                if (_polyline == null && Adorner != null )
                {
                    _polyline = (Polyline)Adorner.AdornedModel;
                }
                return _polyline;
            }

            set
            {
                _polyline = value;
            }
        }

        protected ViewDesignerServices Services
        {
            get
            {
                return _services;
            } 
        }

        protected Bounds CurrentBounds
        {
            get
            { 
                return _currentBounds; 
            }

        }

        protected LineEditionAdorner Adorner
        {
            get
            {
                // A found adorner is cached; while the provider has none, null is returned and the
                // lookup runs again on the next access.
                return _adorner ?? (_adorner = _adornerProvider.ActiveAdorners.Count > 0 ? (LineEditionAdorner)_adornerProvider.ActiveAdorners[0] : null);
            }
        }

        /// <summary>
        /// Gets or sets an identifier for the current operation resize point.
        /// </summary>
        /// <value> The identifier of the current operation resize point. </value>
        protected int CurrentOperationPointPosition
        {
            get;
            set;
        }

        protected InteractiveOperation CurrentAction
        {
            get
            {
                return _currentAction;
            }

            set
            {
                _currentAction = value;
            }
        }

        protected bool OperationOpen
        {
            get
            {
                return _operationOpen;
            }

            set
            {
                _operationOpen = value;
            }
        }

        public void Initialize(Polyline model = null)
        {
            // InitializeTask clears the model, so with a null argument the Polyline getter falls
            // back to the adorner's model.
            InitializeTask();
            if (model is Polyline)
            {
                Polyline = model;
            }

            // A distance of 0 between the start point and the first segment's end means the line
            // has no length yet, so OnMouseMove may drag its end point.
            if (Polyline.IsEditedAsLine() && Polyline.Distance(Polyline.StartPoint, Polyline.Segments[0].EndPoint) == 0)
            {
                _creationMode = true;
                InitializeOperation();
            }

            // Called in both paths, so in creation mode the snapshot is taken twice.
            InitializeOperation();
        }

        /// <summary>
        /// Initializes this task.
        /// </summary>
        protected virtual void InitializeTask()
        {
            // Clearing the field lets the getter reload the model from the adorner.
            Polyline = null;
            _currentAction = InteractiveOperation.None;
            _currentBounds = null;
            _left = 0;
            _top = 0;
            _initialPolyline = null;
            _operationOpen = false;
        }

        protected virtual void ExitTask(ExecutedToolEventArgs e = null)
        {
            // Commits any open operation before the model is dropped, so pending point moves reach
            // the undo history.
            EndOperation();
            _polyline = null;
        }

        protected virtual void OnMouseMove(object sender, ExecutedToolEventArgs e)
        {
            // Plain mouse movement only matters in creation mode.
            if (Adorner == null || Polyline == null || !_creationMode)
            {
                return;
            }

            var eventArgs = (GestureData)e.Parameter;
            var mouseGesture = (MouseGesture)eventArgs.InputGesture;
            // The first move picks the end point, snapshots the model and opens the transaction;
            // later moves only drag.
            if (!OperationOpen)
            {
                CurrentOperationPointPosition = ((ILine)Polyline).GetEndPosition();
                _currentAction = InteractiveOperation.ResizeLine;

                InitializeOperation();
                BeginOperation();
            }

            ExecuteAction(mouseGesture);
        }

        /// <summary>
        /// THis function get the mouse position corrected by the Adorner Layer offset.
        /// </summary>
        /// <param name="newPosition"> The starting position, already converted to the zoomed canvas view point of reference. </param>
        /// <returns> </returns>
        protected Point GetCorrectMousePosition(Point newPosition)
        {
            if (Polyline == null)
            {
                return newPosition;
            }

            // The offset is the model's own bounds minus the bounds reported by the tree service.
            // Example: model Left 100 and tree Left 90 add 10 to X.
            var polylineBounds = _services.TreeServices.GetModelBounds(Polyline);
            var modelBounds = Polyline.GetBounds();

            newPosition.X += modelBounds.Left - polylineBounds.Left;
            newPosition.Y += modelBounds.Top - polylineBounds.Top;

            return newPosition;
        }

        protected Point GetCorrectMousePositionInverse(Point newPosition)
        {
            if (Polyline == null)
            {
                return newPosition;
            }

            var polylineBounds = _services.TreeServices.GetModelBounds(Polyline);
            var modelBounds = Polyline.GetBounds();

            // Subtracts the offset added by GetCorrectMousePosition: with model Left 100 and tree
            // Left 90, X 110 becomes 100.
            newPosition.X = newPosition.X - modelBounds.Left + polylineBounds.Left;
            newPosition.Y = newPosition.Y - modelBounds.Top + polylineBounds.Top;

            return newPosition;
        }

        protected virtual void OnLeftButtonDown(object sender, ExecutedToolEventArgs e)
        {
            var eventArgs = (GestureData)e.Parameter;
            if (Polyline == null)
            {
                return;
            }

            // Any left click ends creation mode, fixing the end point where it was.
            if (_creationMode)
            {
                _creationMode = false;
            }

            // A click outside the edited model ends the task; a click on it is marked handled.
            if (eventArgs.ModelItem != Adorner.AdornedModel)
            {
                ExitTask();
            }
            else
            {
                eventArgs.Handled = true;
            }
        }

        protected virtual void OnPressHoldAndMove(object sender, ExecutedToolEventArgs e)
        {
            var eventArgs = (GestureData)e.Parameter;
            var gesture = (PressHoldMoveGesture)eventArgs.InputGesture;
            // Non-null only when the gesture hits an adorner that reports actions by hit testing.
            var interactiveAdorner = eventArgs.Adorner as IMultiActionAdorner<InteractiveOperation>;

            // Ignored when no line adorner is active, or when the gesture neither hits an adorner
            // nor targets the edited model.
            if (Adorner == null || (interactiveAdorner == null && eventArgs.ModelItem != Adorner.AdornedModel))
            {
                return;
            }

            // The action is chosen once per drag; hits other than ResizeLine leave the drag
            // unhandled.
            if (_currentAction == InteractiveOperation.None && interactiveAdorner != null)
            {
                var hitInfo = interactiveAdorner.HitTest(gesture.OriginalPositionRootVisual);
                if (hitInfo.Action != InteractiveOperation.ResizeLine)
                {
                    return;
                }

                // Get the current type and show the length of the current selected size.
                Adorner.ShowLength();

                _currentAction = hitInfo.Action;
                if (!string.IsNullOrEmpty(hitInfo.Position))
                {
                    // An empty or null Position keeps the previous point index.
                    CurrentOperationPointPosition = int.Parse(hitInfo.Position, CultureInfo.InvariantCulture);
                }
            }

            // Refreshed from the adorner so the drag edits the model that is adorned now.
            _polyline = Adorner.AdornedModel as Polyline;

            if (_polyline == null)
            {
                return;
            }

            // Only adorner hits move a point. Each step re-snapshots the model, so bounds are
            // computed from the state just before that step; the transaction opens only once.
            if (interactiveAdorner != null)
            {
                InitializeOperation();
                if (!OperationOpen)
                {
                    BeginOperation();
                }

                ExecuteAction(gesture);
                eventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Initializes the service to start an operation.
        /// </summary>
        protected void InitializeOperation()
        {
            // Baseline for CalculateNewBounds and for the fixed-point check in
            // CorrectOtherPointPosition.
            _initialPolyline = Polyline.Clone();
            _initialBounds = Polyline.GetBounds();
            _currentBounds = Polyline.GetBounds();

            // The limits are reset to zero before GetLimits receives them by reference; right and
            // bottom are discarded.
            int right = 0;
            int bottom = 0;
            _left = 0;
            _top = 0;

            Polyline.GetLimits(Polyline, ref _left, ref _top, ref right, ref bottom);
        }

        protected void BeginOperation()
        {
            OperationOpen = true;
            // The transaction opens before NormalizePolyline, so the normalizing point moves
            // happen inside the operation.
            _currentTransaction = _services.UndoRedoServices.BeginTransaction("PolylineMove");

            NormalizePolyline();
            if (OperationBegan != null)
            {
                OperationBegan(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Finish service operation.
        /// </summary>
        protected void EndOperation()
        {
            // The commit and OperationEnded happen only when a transaction exists; the reset below
            // runs either way, so a repeated call only resets state.
            if (_currentTransaction != null)
            {
                _currentTransaction.CommitChanges();
                _currentTransaction.Dispose();

                if (OperationEnded != null)
                {
                    OperationEnded(this, EventArgs.Empty);
                }
            }

            _currentTransaction = null;
            OperationOpen = false;
            _initialPolyline = null;
            _initialBounds = null;
            _currentAction = InteractiveOperation.None;
            // -1 matches no point index.
            CurrentOperationPointPosition = -1;
        }

        /// <summary>
        /// Execute the action dependent on the InteractiveOperation Type.
        /// </summary>
        /// <param name="gesture"></param>
        protected void ExecuteAction(MouseGesture gesture)
        {
            // Actions other than ResizeLine do nothing.
            switch (_currentAction)
            {
                case InteractiveOperation.ResizeLine:
                    MovePolylinePoint(gesture);
                    break;
            }
        }

        /// <summary>
        /// Updates the bounds pf the edited model to fit on the new points.
        /// / Also updates the adorner
        /// </summary>
        protected void UpdateBounds()
        {
            // New bounds follow from the snapshot and the moved points; CorrectOtherPointPosition
            // then keeps the undragged point in place.
            var newBounds = Polyline.CalculateNewBounds(_initialBounds, _initialPolyline, _polyline);

            // Rotation is traducted to new points, therefore to bounds. As they are also dependant on it.
            newBounds = CorrectOtherPointPosition(newBounds);

            // Width and height are truncated to whole units before clamping.
            SetResizedBounds(_initialBounds, newBounds.Left, newBounds.Top, (int)newBounds.Width, (int)newBounds.Height);

            int right = 0;
            int bottom = 0;

            // _left and _top are refreshed for the next coordinate conversion, then the adorner
            // redraws.
            Polyline.GetLimits(_polyline, ref _left, ref _top, ref right, ref bottom);

            Adorner.Update();
        }

        protected void SetResizedBounds(Bounds oldBounds, int x, int y, int width, int height)
        {
            // Adjust size to fit constraints
            double minWidth = Math.Max(oldBounds.MinWidth, _polyline.Thickness);
            if (width < minWidth)
            {
                width = (int)minWidth;
            }
            else if (width > oldBounds.MaxWidth)
            {
                width = oldBounds.MaxWidth;
            }

            double minHeight = Math.Max(oldBounds.MinHeight, _polyline.Thickness);
            if (height < minHeight)
            {
                height = (int)minHeight;
            }
            else if (height > oldBounds.MaxHeight)
            {
                height = oldBounds.MaxHeight;
            }

            // Apply it
            var newBounds = oldBounds.ResizeTo(width, height).MoveTo(x, y);
            Polyline.SetBounds(newBounds);
            _currentBounds = newBounds;
        }

        private static void GetNewXAndY(int otherX, int otherY, ref int newX, ref int newY)
        {
            // Special behaviours
            // Keep movement as straight lines if shiftIsPressed
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0 && newX != otherX)
            {
                // Integer division truncates toward zero. From other (0,0): new (10,7) gives 0,
                // horizontal, newY 0; (10,-15) gives -1, horizontal; (10,10) gives 1, vertical,
                // newX 0; (10,25) gives 2, vertical. Equal X values skip snapping.
                int offset = (newY - otherY) / (newX - otherX);

                if (-1 <= offset && offset < 1)
                {
                    newY = otherY;
                    return;
                }

                newX = otherX;
            }
        }

        private Bounds CorrectOtherPointPosition(Bounds newBounds)
        {
            var oldModel = (ILine)_initialPolyline;
            var newModel = (ILine)Polyline;

            // The point not being dragged is the one kept fixed.
            var isStart = CurrentOperationPointPosition == newModel.GetStartPosition();
            var otherPosition = isStart ? newModel.GetEndPosition() : newModel.GetStartPosition();
            var otherPoint = isStart ? newModel.GetEnd() : newModel.GetStart();

            // Canvas position of that point before the drag: initial Left and Top plus its offset
            // within the old model.
            var oldOtherPositionInModel = new ShapePoint(_initialBounds.Left + oldModel.GetRelativePositionX(otherPosition), _initialBounds.Top + oldModel.GetRelativePositionY(otherPosition));

            var newOtherPositionInModel = new ShapePoint(newBounds.Left + newModel.GetRelativePositionX(otherPosition), newBounds.Top + newModel.GetRelativePositionY(otherPosition));

            // Example: before, Left 50 plus offset 0 is 50; after, Left 40 plus offset 0 is 40, so
            // the point is moved +10 within the model and the bounds are recalculated.
            if (Polyline.Distance(oldOtherPositionInModel, newOtherPositionInModel) != 0)
            {
                // Correct the position of the other point so it stays where it was
                newModel.MovePointTo(otherPosition, otherPoint.X + oldOtherPositionInModel.X - newOtherPositionInModel.X,   otherPoint.Y + oldOtherPositionInModel.Y - newOtherPositionInModel.Y);

                return Polyline.CalculateNewBounds(_initialBounds, _initialPolyline, _polyline);
            }
            return newBounds;
        }

        /// <summary>
        /// Turn the Model point to input space using actual model position and size.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private Point GetInputPositionFromModel(ShapePoint point)
        {
            // A model point minus _left is relative to the bounds; adding the model's Left and Top
            // places it on the canvas, then it is transformed to the adorner layer and the tree
            // offset is undone.
            var transform = _services.LayerServices.ModelViewToAdornerLayerTransformation;
            var modelBounds = Polyline.GetBounds();
            var inputPosition = point.ToWindowsPoint();
            inputPosition.X = inputPosition.X - _left + modelBounds.Left;
            inputPosition.Y = inputPosition.Y - _top + modelBounds.Top;
            inputPosition = transform.Transform(inputPosition);
            return GetCorrectMousePositionInverse(inputPosition);
        }

        private void OnUndoRedoStarted(object sender, UndoableTransactionEventArgs e)
        {
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any selection change ends the task, committing an open operation.
            ExitTask();
        }

        private void OnHoldMove(object sender, ExecutedToolEventArgs e)
        {
            var eventArgs = (GestureData)e.Parameter;
            var gesture = (MouseGesture)eventArgs.InputGesture;
            if (Polyline == null)
            {
                return;
            }

            // Continues an open drag only; a hold-move with no open operation is ignored.
            if (OperationOpen)
            {
                ExecuteAction(gesture);
                eventArgs.Handled = true;
            }
        }

        private void OnLeftButtonUp(object sender, ExecutedToolEventArgs e)
        {
            // Button up always ends the operation, even when no transaction exists.
            EndOperation();
        }

        private void OnRelease(object sender, ExecutedToolEventArgs e)
        {
            // Commits the drag and hides the length shown by OnPressHoldAndMove.
            if (OperationOpen)
            {
                var eventArgs = (GestureData)e.Parameter;
                EndOperation();
                eventArgs.Handled = true;
            }
            if (Adorner != null)
            {
                Adorner.HildeLength();
            }
        }

        private void OnElementDeleted(object sender, ExecutedToolEventArgs e)
        {
        }

        private void OnEscapePressed(object sender, ExecutedToolEventArgs e)
        {
            ExitTask(e);
        }

        private void MovePolylinePoint(MouseGesture gesture)
        {
            // Maps input coordinates to the zoomed model canvas.
            var inputToModelCanvas = _services.LayerServices.InputToModelViewCanvasTransformation;
            
            int newX, newY;
            Point mousePositionInModelView;
            ILine model = Polyline;
            ShapePoint position;
            Point inputPosition;
            double scale;

            // Shift snaps the moved end point relative to the other end point
            if (gesture != null && (gesture.Modifiers & ModifierKeys.Shift) != 0 && (CurrentOperationPointPosition == 0 || CurrentOperationPointPosition == model.GetEndPosition()))
            {
                // A dragged index other than 0 uses the start as reference, index 0 the end.
                position = CurrentOperationPointPosition != 0 ? model.GetStart() : model.GetEnd();
                inputPosition = GetInputPositionFromModel(position);

                mousePositionInModelView = BezierUtils.GetShiftPoint(new ShapePoint(inputPosition), new ShapePoint(gesture.MousePosition)).ToWindowsPoint();
                // Zoom is a percentage: at 200 the scale is 2, so 20 pixels of movement move the
                // point 10 units.
                scale = _services.ViewportServices.Zoom / 100; // Pixels are bigger or smaller depending on zoom
                newX = (int)(position.X + (mousePositionInModelView.X - inputPosition.X) / scale);
                newY = (int)(position.Y + (mousePositionInModelView.Y - inputPosition.Y) / scale);
            }
            else
            {          
                mousePositionInModelView = gesture.MousePosition;

                var input = inputToModelCanvas.Transform(mousePositionInModelView);
                input = GetCorrectMousePosition(input);
                // Canvas to point space. Example: input X 150, bounds Left 100, _left 5 give newX
                // 55.
                newX = (int)(input.X - _currentBounds.Left + _left);
                newY = (int)(input.Y - _currentBounds.Top + _top);

                // Special behaviours otherwise
                var modelPosition = CurrentOperationPointPosition == 0 ? model.GetStart() : model.GetEnd();
                GetNewXAndY((int)modelPosition.X, (int)modelPosition.Y, ref newX, ref newY);
            }

            // The rotation angle is recomputed from the moved points before the bounds are
            // refitted.
            model.MovePointTo(CurrentOperationPointPosition, newX, newY);
            ((ILine)Polyline).SetRotationAngle();
            UpdateBounds();
        }

        /// <summary>
        /// This function intenst to move the points of the polyline so it match x and y requirements, to be defined in the normal way.
        /// So for all values on x, startPoint.X &lt; endPoint.X, if it is not satisfied the points position in the array is changed and points
        /// are moved accordingly. The same logic is applied for y values.
        /// This way the adorner would not flip when resizing.
        /// </summary>
        private void NormalizePolyline()
        {
            // Example: bounds width 100, start X 0 and end X 80 move the end to X 100; when both X
            // values are equal nothing changes on that axis.
            ILine model = Polyline;
            bool isModified = false;

            // Only the point with the larger coordinate moves, to the smaller coordinate plus the
            // bounds size.
            if (Math.Abs(model.GetEnd().X - model.GetStart().X) != _currentBounds.Width && model.GetEnd().X != model.GetStart().X)
            {
                var pos = model.GetEnd().X > model.GetStart().X ? model.GetEndPosition() : model.GetStartPosition();
                var x = (model.GetEnd().X > model.GetStart().X ? model.GetStart().X : model.GetEnd().X) + _currentBounds.Width;

                model.MovePointTo(pos, x, model.GetEnd().X > model.GetStart().X ? model.GetEnd().Y : model.GetStart().Y);
                isModified = true;
            }

            if (Math.Abs(model.GetEnd().Y - model.GetStart().Y) != _currentBounds.Height && model.GetEnd().Y != model.GetStart().Y)
            {
                var pos = model.GetEnd().Y > model.GetStart().Y ? model.GetEndPosition() : model.GetStartPosition();
                var y = (model.GetEnd().Y > model.GetStart().Y ? model.GetStart().Y : model.GetEnd().Y) + _currentBounds.Height;

                model.MovePointTo(pos, model.GetEnd().Y > model.GetStart().Y ? model.GetEnd().X : model.GetStart().X, y);
                isModified = true;
            }

            if (isModified)
            {
                // Re-snapshots so later bound calculations start from the normalized points.
                _initialPolyline = Polyline.Clone();
            }
        }
    }
}
