/*
 * Lets the user drag either endpoint of a line-shaped polyline on the design surface, through a
 * handle adorner, and records each drag as one undoable transaction. Pointer events arrive through
 * the subscribed handlers. A press-hold on a resize handle, or the first mouse move while a
 * just-created line is still in creation mode, snapshots the line with InitializeOperation and
 * opens the transaction with BeginOperation. Later moves go through ExecuteAction to
 * MovePolylinePoint, which converts the pointer into polyline-local coordinates, moves the point
 * and calls UpdateBounds to recompute and clamp the bounds. Release, button up, Escape or a
 * selection change ends the operation.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    /// <summary>
    /// Also implements IInteractiveOperation, so the registered operation service can read which
    /// action is in progress through Operation.
    /// </summary>
    public class LineEditAdornerTask : BaseTask, IInteractiveOperation
    {
        private readonly LineEditionAdornerProvider _adornerProvider;
        private readonly ViewDesignerServices _services;
        private LineEditionAdorner _adorner;
        private Polyline _polyline;
        /// <summary>
        /// Snapshot taken when an operation starts; new bounds are always computed against it and
        /// _initialBounds rather than against the previous move.
        /// </summary>
        private Polyline _initialPolyline;
        private bool _operationOpen;
        private InteractiveOperation _currentAction;
        private IDataTransaction _currentTransaction;
        private Bounds _currentBounds;
        private Bounds _initialBounds;
        /// <summary>
        /// Offsets from polyline-local point coordinates to the bounds origin, filled by
        /// Polyline.GetLimits; added when converting pointer positions into local coordinates and
        /// subtracted when converting back.
        /// </summary>
        private int _left;
        private int _top;
        /// <summary>
        /// Set when Initialize receives a zero-length line, so plain mouse movement drags its end
        /// point until the next left click.
        /// </summary>
        private bool _creationMode;
        public LineEditAdornerTask(ViewDesignerServices services, LineEditionAdornerProvider adornerProvider)
        {
            _adornerProvider = adornerProvider;
            _services = services;
            // Registers with the interactive operation service and subscribes to every input this
            // task reacts to; a selection change always ends the task.
            _services.InteractiveOperationsServices.Register(this);
            this.SubscribeAndActivate(EscapeKeyInput, OnEscapePressed, false);
            this.SubscribeAndActivate(DeleteKeyInput, OnElementDeleted, false);
            this.SubscribeAndActivate(LeftButtonDownInput, OnLeftButtonDown, false);
            this.SubscribeAndActivate(LeftButtonUpInput, OnLeftButtonUp, false);
            this.SubscribeAndActivate(PressHoldMoveInput, OnPressHoldAndMove, false);
            this.SubscribeAndActivate(HoldMoveInput, OnHoldMove, false);
            this.SubscribeAndActivate(ReleaseInput, OnRelease, false);
            this.SubscribeAndActivate(MoveInput, OnMouseMove, false);
            _services.SelectionServices.SelectionChanged += OnSelectionChanged;
            _services.UndoRedoServices.Started += OnUndoRedoStarted;
        }
        public InteractiveOperation Operation
        {
            get { return CurrentAction; }
        }
        protected Polyline Polyline
        {
            // Resolved lazily from the active adorner's model the first time it is needed after
            // being reset to null.
            get
            {
                if (_polyline == null && Adorner != null)
                {
                    _polyline = (Polyline)Adorner.AdornedModel;
                }
                return _polyline;
            }
            set { _polyline = value; }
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
            get { return _currentBounds; }
        }
        protected LineEditionAdorner Adorner
        {
            // The first active adorner is cached once found; while there is none, null is not
            // cached, so each access asks the provider again.
            get
            {
                return _adorner ?? (_adorner = _adornerProvider.ActiveAdorners.Count > 0
                    ? (LineEditionAdorner)_adornerProvider.ActiveAdorners[0]
                    : null);
            }
        }
        /// <summary>
        /// Index of the polyline point being dragged; EndOperation sets it to -1 when no point is
        /// being dragged.
        /// </summary>
        protected int CurrentOperationPointPosition { get; set; }
        protected InteractiveOperation CurrentAction
        {
            get { return _currentAction; }
            set { _currentAction = value; }
        }
        protected bool OperationOpen
        {
            get { return _operationOpen; }
            set
            {
                _operationOpen = value;
            }
        }
        /// <summary>
        /// Resets the task state, then adopts the given model or falls back to the adorner's model.
        /// A line whose start equals its first segment's end has zero length and has just been
        /// placed, so it enters creation mode. Polyline.Segments[0] requires at least one segment.
        /// </summary>
        public void Initialize(Polyline model = null)
        {
            InitializeTask();
            if (model != null)
            {
                Polyline = model;
            }
            if (Polyline.IsEditedAsLine() && Polyline.Distance(Polyline.StartPoint, Polyline.Segments[0].EndPoint) == 0)
            {
                _creationMode = true;
                InitializeOperation();
            }
            InitializeOperation();
        }
        protected virtual void InitializeTask()
        {
            Polyline = null;
            _currentAction = InteractiveOperation.None;
            _currentBounds = null;
            _left = 0;
            _top = 0;
            _initialPolyline = null;
            _operationOpen = false;
        }
        /// <summary>
        /// Commits any open transaction and drops the cached polyline so it is resolved again
        /// later.
        /// </summary>
        protected virtual void ExitTask(ExecutedToolEventArgs e = null)
        {
           EndOperation();
            _polyline = null;
        }
        
        protected virtual void OnMouseMove(object sender, ExecutedToolEventArgs e)
        {
            // Active only in creation mode; the first move opens a ResizeLine operation on the end
            // point, so the end follows the pointer without a button being held.
            if (Adorner == null || Polyline == null || !_creationMode) return;
            var gestureData = (GestureData)e.Parameter;
            var mouseGestureC = (MouseGesture)gestureData.InputGesture;
            if (!OperationOpen)
            {
                CurrentOperationPointPosition = Polyline.GetEndPosition();
                _currentAction = InteractiveOperation.ResizeLine;
                InitializeOperation();
                BeginOperation();
            }

            ExecuteAction(mouseGestureC);
        }

        protected Point GetCorrectMousePosition(Point newPosition)
        {
            // Shifts a position by the difference between the model's own bounds and the bounds
            // the visual tree reports. For example, a model Left of 100 and a tree Left of 90 add
            // 10 to X. GetCorrectMousePositionInverse subtracts the same difference.
            if (Polyline == null) return newPosition;
            System.Windows.Rect boundsInputS = _services.TreeServices.GetModelBounds(Polyline);
            Bounds boundsInputM = Polyline.GetBounds();
            newPosition.X += (boundsInputM.Left - boundsInputS.Left);
            newPosition.Y += (boundsInputM.Top - boundsInputS.Top);
            return newPosition;
        }
        
        protected Point GetCorrectMousePositionInverse(Point newPosition)
        {
            if (Polyline == null) return newPosition;
            System.Windows.Rect boundsInputS = _services.TreeServices.GetModelBounds(Polyline);
            Bounds boundsInputM = Polyline.GetBounds();
            newPosition.X -= boundsInputM.Left;
            newPosition.X += boundsInputS.Left;
            newPosition.Y -= boundsInputM.Top;
            newPosition.Y += boundsInputS.Top;
            return newPosition;
        }
        protected virtual void OnLeftButtonDown(object sender, ExecutedToolEventArgs e)
        {
            var gestureData = (GestureData)e.Parameter;
            if (Polyline == null) return;
            // Any click ends creation mode. A click on another element exits the task, while a
            // click on the adorned line is marked handled so other tools ignore it.
            if (_creationMode)
            {
                _creationMode = false;
            }
            if (gestureData.ModelItem != Adorner.AdornedModel)
            {
                ExitTask(null);
                return;
            }
            gestureData.Handled = true;
        }
        protected virtual void OnPressHoldAndMove(object sender, ExecutedToolEventArgs e)
        {
            var gestureData = (GestureData)e.Parameter;
            var pressHoldMoveGesture = (PressHoldMoveGesture)gestureData.InputGesture;
            
            // Only a drag that starts on one of this adorner's handles edits the line; a drag over
            // the line body without a handle returns before any operation opens.
            var adorner = gestureData.GetHitAdorner<IMultiActionAdorner<InteractiveOperation>>();
            if (adorner == null && gestureData.ModelItem != Adorner.AdornedModel)
            {
                return;
            }
            if (_currentAction == InteractiveOperation.None && adorner != null)
            {
                AdornerHitInfo<InteractiveOperation> adornerHitInfo = adorner.HitTest(pressHoldMoveGesture.OriginalPositionRootVisual);
                // Only ResizeLine handles are acted on. The hit's Position string names the point
                // index and is parsed with the invariant culture.
                if (adornerHitInfo.Action != InteractiveOperation.ResizeLine) return;
                Adorner.ShowLength();
                _currentAction = adornerHitInfo.Action;
                if (!string.IsNullOrEmpty(adornerHitInfo.Position))
                {
                    CurrentOperationPointPosition = int.Parse(adornerHitInfo.Position, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            // Re-reads the polyline from the adorner each time so the edit always applies to the
            // adorned model.
            _polyline = Adorner.AdornedModel as Polyline;
            if (_polyline == null) return;
            if (adorner != null)
            {
                // Takes a fresh snapshot on every press-hold move, but opens the transaction only
                // once per drag.
                InitializeOperation();
                if (!OperationOpen)
                {
                    BeginOperation();
                }
                ExecuteAction(pressHoldMoveGesture);
                gestureData.Handled = true;
            }
        }
        protected void InitializeOperation()
        {
            // Captures the starting shape and bounds and recomputes the _left/_top limits; the
            // width and height from GetLimits are discarded.
            _initialPolyline = Polyline.Clone<Polyline>();
            _initialBounds = Polyline.GetBounds();
           
            _currentBounds = Polyline.GetBounds();
            _left = 0;
            _top = 0;
            int width = 0;
            int height = 0;
            Polyline.GetLimits(Polyline, ref _left, ref _top, ref width, ref height);
        }
        protected void BeginOperation()
        {
            OperationOpen = true;
            // All point moves until EndOperation share this transaction, so a whole drag undoes as
            // one step.
            _currentTransaction = _services.UndoRedoServices.BeginTransaction("PolylineMove");
            // Normalizing happens inside the transaction so that its point changes are undone
            // together with the drag.
            NormalizePolyline();
            if (OperationBegan != null)
            {
                OperationBegan(this, new EventArgs());
            }
        }
        protected void EndOperation()
        {
            // OperationEnded is raised only when a transaction was actually open; the reset below
            // always runs, which makes repeated calls harmless.
            if (_currentTransaction != null)
            {
                _currentTransaction.CommitChanges();
                _currentTransaction.Dispose();
                if (OperationEnded != null)
                {
                    OperationEnded(this, new EventArgs());
                }
            }
            _currentTransaction = null;
            OperationOpen = false;
            _initialPolyline = null;
            _initialBounds = null;
            _currentAction = InteractiveOperation.None;
            CurrentOperationPointPosition = -1;
        }
        protected void ExecuteAction(MouseGesture gesture)
        {
            switch (_currentAction)
            {
                case InteractiveOperation.ResizeLine:
                    MovePolylinePoint(gesture);
                    break;
            }
        }
        /// <summary>
        /// Derives bounds from the snapshot and the edited line, keeps the opposite endpoint fixed
        /// on the canvas, applies the clamped bounds, refreshes the limit offsets for the next
        /// conversion and redraws the adorner.
        /// </summary>
        protected void UpdateBounds()
        {
           
            Bounds newBounds = Polyline.CalculateNewBounds(_initialBounds, _initialPolyline, _polyline, 1, 1);
            newBounds = CorrectOtherPointPosition(newBounds);
            SetResizedBounds(_initialBounds, newBounds.Left, newBounds.Top, newBounds.Width, newBounds.Height);
            int width = 0;
            int height = 0;
            Polyline.GetLimits(_polyline, ref _left, ref _top, ref width, ref height);
            Adorner.Update();
        }
        protected void SetResizedBounds(Bounds oldBounds, int x, int y, int width, int height)
        {
            // Width and height are clamped to at least the larger of the minimum size and the
            // stroke thickness, and at most the maximum. For example, MinWidth 0, Thickness 2 and
            // a width of 1 give 2.
            double minSize = Math.Max((double)oldBounds.MinWidth, _polyline.Thickness);
            if (width < minSize) { width = (int)minSize; }
            else if (width > (double)oldBounds.MaxWidth) { width = oldBounds.MaxWidth; }
            minSize = Math.Max((double)oldBounds.MinHeight, _polyline.Thickness);
            if (height < minSize) { height = (int)minSize; }
            else if (height > (double)oldBounds.MaxHeight) { height = oldBounds.MaxHeight; }
            var newBounds = oldBounds.ResizeTo(width, height).MoveTo(x, y);
            
            Polyline.SetBounds(newBounds);

            _currentBounds = newBounds;

        }
        private static void GetNewXAndY(int otherX, int otherY, ref int newX, ref int newY)
        {
            // Reads the global keyboard state rather than the gesture's modifiers. The newX !=
            // otherX check prevents a division by zero. The slope uses integer division: dx 10, dy
            // 3 gives 0, so Y is copied and the line snaps horizontal; dx 10, dy 19 gives 1, so X
            // is copied and it snaps vertical.
            if ((System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Shift) != 0 && newX != otherX)
            {
                int lopeSlope = (newY - otherY) / (newX - otherX);
                if (-1 <= lopeSlope && lopeSlope < 1)
                {
                    newY = otherY;
                }
                else
                {
                    newX = otherX;
                }
            }
        }
        /// <summary>
        /// Moving one endpoint can shift the bounds origin, which would drag the other endpoint
        /// with it. This picks the endpoint that is not being dragged and compares its absolute
        /// position before (initial bounds plus old relative offset) and after (new bounds plus new
        /// relative offset). If it drifted, for example from X 150 to 160, its local coordinate is
        /// moved back by the difference (-10) and the bounds are recomputed.
        /// </summary>
        private Bounds CorrectOtherPointPosition(Bounds newBounds)
        {
            ILine oldPolyline = _initialPolyline;
            ILine newPolyline = Polyline;
            bool valid = CurrentOperationPointPosition == newPolyline.GetStartPosition();
            int positionToChange = valid ? newPolyline.GetEndPosition() : newPolyline.GetStartPosition();
            Point otherPoint = valid ? newPolyline.GetEnd() : newPolyline.GetStart();

            var oldPoint = new Point(_initialBounds.Left + oldPolyline.GetRelativePositionX(positionToChange),
                                     _initialBounds.Top + oldPolyline.GetRelativePositionY(positionToChange));
            var newPoint = new Point(newBounds.Left + newPolyline.GetRelativePositionX(positionToChange),
                                     newBounds.Top + newPolyline.GetRelativePositionY(positionToChange));

            if (Polyline.Distance(oldPoint, newPoint) != 0)
            {
                newPolyline.MovePointTo(positionToChange, otherPoint.X + oldPoint.X - newPoint.X, otherPoint.Y + oldPoint.Y - newPoint.Y);
                newBounds = Polyline.CalculateNewBounds(_initialBounds, _initialPolyline, _polyline, 1, 1);
            }
            return newBounds;
        }
        private Point GetInputPositionFromModel(Point point)
        {
            // Reverses the else branch of MovePolylinePoint. A local point gets the bounds origin
            // added and the limit offsets removed, is transformed into adorner-layer coordinates
            // and then has the model/tree offset taken away.
            System.Windows.Media.Matrix m = _services.LayerServices.ModelViewToAdornerLayerTransformation;

            Bounds modelC = Polyline.GetBounds();
            System.Windows.Point requested = point.ToNative();
            requested.X -= _left;
            requested.X += modelC.Left;
            requested.Y -= _top;
            requested.Y += modelC.Top;
            requested = m.Transform(requested);
            return GetCorrectMousePositionInverse(requested.ToModel());
        }
        private void OnUndoRedoStarted(object sender, UndoableTransactionEventArgs e)
        {
        }
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ExitTask(null);
        }
        private void OnHoldMove(object sender, ExecutedToolEventArgs e)
        {
            var gestureData = (GestureData)e.Parameter;
            var pressHoldMoveGesture = (MouseGesture)gestureData.InputGesture;
            if (Polyline == null) return;
            if (OperationOpen)
            {
                // Hold-moves continue a drag only after an operation has been opened by a
                // press-hold or by creation mode.
                ExecuteAction(pressHoldMoveGesture);
                gestureData.Handled = true;
            }
        }
        private void OnLeftButtonUp(object sender, ExecutedToolEventArgs e)
        {
            EndOperation();
        }
        private void OnRelease(object sender, ExecutedToolEventArgs e)
        {
            if (OperationOpen)
            {
                var gestureData = (GestureData)e.Parameter;
                EndOperation();
                gestureData.Handled = true;
            }
            // The length readout shown when a resize handle is grabbed is always hidden on
            // release, even if no operation was open.
            Adorner.HildeLength();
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
                System.Windows.Media.Matrix m = _services.LayerServices.InputToModelViewCanvasTransformation;
            int newPositionX;
            int newPositionY;
            Point mousePosition;
            var polyline = (ILine)Polyline;
                // With Shift held on an endpoint, the snapping is done in input coordinates
                // against the opposite endpoint, and the snapped offset is scaled back by zoom.
                // Zoom is a percentage: at 200 a 40-pixel offset becomes 20 model units.
                if (gesture != null && ((gesture.Modifiers & System.Windows.Input.ModifierKeys.Shift) != 0) && 
                    (CurrentOperationPointPosition == 0 || CurrentOperationPointPosition == polyline.GetEndPosition()))
                {
                    Point posModel = (CurrentOperationPointPosition == 0) ? polyline.GetEnd() : polyline.GetStart();
                    var posInput = GetInputPositionFromModel(posModel);
                    mousePosition = BezierUtils.GetShiftPoint(posInput, gesture.MousePosition.ToModel());
                    double zoom = _services.ViewportServices.Zoom / 100.0;
                    newPositionX = (int)(posModel.X + ((mousePosition.X - posInput.X) / zoom));
                    newPositionY = (int)(posModel.Y + ((mousePosition.Y - posInput.Y) / zoom));
                
            }
                else
                {
                    // Otherwise the pointer goes through the input-to-canvas transform and the
                    // tree offset correction. Subtracting the current bounds' Left/Top and adding
                    // the limit offsets turns it into polyline-local coordinates.
                    mousePosition = GetCorrectMousePosition( m.Transform(gesture.MousePosition).ToModel());
                    newPositionX = (int)(mousePosition.X - _currentBounds.Left + _left);
                    newPositionY = (int)(mousePosition.Y - _currentBounds.Top + _top);
                    Point otherPointP = CurrentOperationPointPosition == 0 ? polyline.GetStart() : polyline.GetEnd();
                    GetNewXAndY((int)otherPointP.X, (int)otherPointP.Y, ref newPositionX, ref newPositionY);
                }
            
            polyline.MovePointTo(CurrentOperationPointPosition, newPositionX, newPositionY);
            // Updates the rotation angle from the moved point before the bounds are recalculated.
            polyline.SetRotationAngle(); 
            UpdateBounds();
        }
        /// <summary>
        /// Makes the horizontal and vertical gaps between the endpoints match the current bounds
        /// exactly before a drag starts. The endpoint with the larger coordinate is moved to the
        /// smaller one plus the bounds size; for example, X values 5 and 45 with a width of 50 move
        /// the second point to 55. Endpoints that share a coordinate are left alone on that axis.
        /// </summary>
        private void NormalizePolyline()
        {
            ILine newPoly = Polyline;
            bool changed = false;
            if (Math.Abs(newPoly.GetEnd().X - newPoly.GetStart().X) != _currentBounds.Width)
            {
                if (newPoly.GetEnd().X != newPoly.GetStart().X)
                {
                    int idx = newPoly.GetEnd().X > newPoly.GetStart().X
                                  ? newPoly.GetEndPosition()
                                  : newPoly.GetStartPosition();
                    double xOther = Math.Min(newPoly.GetEnd().X, newPoly.GetStart().X);
                    xOther += _currentBounds.Width;
                    newPoly.MovePointTo(idx, xOther,
                                             newPoly.GetEnd().X > newPoly.GetStart().X
                                                 ? newPoly.GetEnd().Y
                                                 : newPoly.GetStart().Y);
                    changed = true;
                }
            }
            if (Math.Abs(newPoly.GetEnd().Y - newPoly.GetStart().Y) != _currentBounds.Height)
            {
                if (newPoly.GetEnd().Y != newPoly.GetStart().Y)
                {
                    int idx = newPoly.GetEnd().Y > newPoly.GetStart().Y
                                  ? newPoly.GetEndPosition()
                                  : newPoly.GetStartPosition();

                    double xOther = Math.Min(newPoly.GetEnd().Y, newPoly.GetStart().Y);
                    xOther += _currentBounds.Height;
                    newPoly.MovePointTo(idx,
                                             newPoly.GetEnd().Y > newPoly.GetStart().Y
                                                 ? newPoly.GetEnd().X
                                                 : newPoly.GetStart().X, xOther);
                    changed = true;
                }
            }
            if (changed)
            {
                // Retakes the snapshot so bounds are later computed against the normalized shape
                // rather than the pre-normalized one.
                _initialPolyline = Polyline.Clone<Polyline>();
            }
        }

        /// <summary>
        /// Raised after BeginOperation opens its transaction; OperationEnded follows the commit in
        /// EndOperation.
        /// </summary>
        public event EventHandler OperationBegan;
        public event EventHandler OperationEnded;
    }
}
