/*
 * Lets the user edit the points of one polyline shape. Mouse, keyboard and selection input wired
 * in the constructor becomes changes to the polyline model, made inside undo transactions.
 * Initialize disables the competing selection and rotate policies, snapshots the polyline through
 * InitializeOperation and hides the property editor adorner; ExitTask undoes all of that. Pointer
 * positions go through InputToModelViewCanvasTransformation and GetCorrectMousePosition, then into
 * the polyline's own point coordinates using _left, _top, _relationX and _relationY. A drag starts
 * in OnPressHoldAndMove, continues in OnHoldMove and ends in OnRelease or OnLeftButtonUp, whose
 * EndOperation commits the open transaction.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Threading;
using Infragistics.Designers;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Design;
using Point = System.Windows.Point;
using ModifierKeys = System.Windows.Input.ModifierKeys;

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
	/// <summary>
	/// Edit-mode task for a single polyline, built on BaseTask's input subscriptions. Per-drag
	/// state is kept in fields, not passed between handlers, so the handlers rely on the sequence
	/// press, hold-move, release, with EndOperation resetting that state at the end.
	/// </summary>
	public class PolylineEditAdornerTask : BaseTask
	{
		#region Fields

		/// <summary>
		/// Moves the whole polyline when a drag starts on the shape body rather than on an adorner
		/// handle; OnHoldMove feeds it positions and OnRelease ends its operation.
		/// </summary>
		private readonly InteractiveOperationHelper _interactiveOperationHelper;

		/// <summary>
		/// Source of the active edition adorner, read lazily by the Adorner property.
		/// </summary>
		private readonly PolylineEditionAdornerProvider _adornerProvider;
		private readonly ViewDesignerServices _services;

		/// <summary>
		/// Filled on the first read of Adorner that finds a non-null active adorner; no shown code
		/// clears it afterwards.
		/// </summary>
		private PolylineEditionAdorner _adorner;
		/// <summary>
		/// Polyline being edited. InitializeTask and ExitTask set it to null so that the next read
		/// of Polyline fetches it again from the adorner.
		/// </summary>
		private Polyline _polyline;

		/// <summary>
		/// Deep copy taken by InitializeOperation. Drag handlers compute new positions from this
		/// snapshot, so each move event is measured from the state at drag start and moves do not
		/// pile up. EndOperation drops it.
		/// </summary>
		private Polyline _initialPolyline;
        /// <summary>
        /// Ratio between the bounds width and the horizontal span of the point coordinates. For
        /// example, bounds 200 wide over points spanning X 10..110 give 2, so point X 30 sits (30 -
        /// 10) * 2 = 40 units right of the bounds' left edge.
        /// </summary>
        private double _relationX;
        /// <summary>
        /// Vertical counterpart of _relationX: bounds height divided by the vertical span of the
        /// point coordinates.
        /// </summary>
        private double _relationY;
        /// <summary>
        /// True from BeginOperation until EndOperation, that is, while _currentTransaction is open
        /// and mouse moves edit handles instead of moving the whole shape.
        /// </summary>
        private bool _operationOpen;
        /// <summary>
        /// Handle kind chosen when the drag started (point, bezier start or end handle, or bezier
        /// creation); None outside a drag. ExecuteAction switches on it.
        /// </summary>
        private InteractiveOperation _currentAction;
        /// <summary>
        /// Undo transaction that gathers every model change of one drag or segment addition;
        /// EndOperation commits and disposes it.
        /// </summary>
        private IDataTransaction _currentTransaction;
        /// <summary>
        /// Bounds last applied to the polyline. It is the origin used when canvas positions are
        /// turned into point coordinates, so UpdateBounds must keep it in step with the model.
        /// </summary>
        private Bounds _currentBounds;
        /// <summary>
        /// Bounds at drag start. They feed CalculateNewBounds and supply the min and max sizes that
        /// SetResizedBounds clamps against.
        /// </summary>
        private Bounds _initialBounds;
        /// <summary>
        /// Latched to true by CanDrawBezier once the 120 ms wait has passed;
        /// ResetBezierToleranceTimer clears it.
        /// </summary>
        private bool _isBezierAllowed;
        /// <summary>
        /// Time of the first move seen after a reset, used by CanDrawBezier to measure the 120 ms
        /// wait.
        /// </summary>
        private DateTime? _timeFirstBezierMovement;
        /// <summary>
        /// Left limit of the point coordinates as reported by Polyline.GetLimits. Subtracting it
        /// puts the leftmost point at zero before scaling by _relationX.
        /// </summary>
        private int _left;
        /// <summary>
        /// Top limit of the point coordinates from Polyline.GetLimits; used with _relationY the
        /// same way _left is used with _relationX.
        /// </summary>
        private int _top;
        /// <summary>
        /// Set when a mouse-down has just appended or prepended a segment. OnLeftButtonUp reads and
        /// clears it to decide whether to run a deferred hit test.
        /// </summary>
        private bool _justAddedSegment;

        #endregion // Fields

        #region Ctor
        /// <summary>
        /// Connects every input the task handles to its handler through SubscribeAndActivate.
        /// Delete and Back share one handler, and each arrow key has a plain and a Shift handler,
        /// which step a selected point by 1 or 10 units.
        /// </summary>
        public PolylineEditAdornerTask(ViewDesignerServices services, PolylineEditionAdornerProvider adornerProvider)
        {
	
	   _adornerProvider = adornerProvider;
	   _services = services;
            _interactiveOperationHelper = services.InteractiveOperationHelper;

	   SubscribeAndActivate(ControlKeyDownInput, OnControlPressed, false);

	   SubscribeAndActivate(ControlKeyUpInput, OnControlKeyUp, false);

	   SubscribeAndActivate(EscapeKeyInput, OnEscapePressed, false);

	   SubscribeAndActivate(EnterKeyDownInput, OnEnterPressed, false);

            SubscribeAndActivate(DeleteKeyInput, OnElementDeleted, false);
            SubscribeAndActivate(BackKeyInput, OnElementDeleted, false);

            SubscribeAndActivate(LeftButtonDownInput, OnLeftButtonDown, false);
            SubscribeAndActivate(LeftButtonUpInput, OnLeftButtonUp, false);
            SubscribeAndActivate(DoubleClickInput, OnDoubleClick, false);

            SubscribeAndActivate(PressHoldMoveInput, OnPressHoldAndMove, false);
            SubscribeAndActivate(HoldMoveInput, OnHoldMove, false);
            SubscribeAndActivate(ReleaseInput, OnRelease, false);

            SubscribeAndActivate(MoveInput, OnMouseMove, false);

            SubscribeAndActivate(UpInput, OnUp, false);
            SubscribeAndActivate(ShiftUpKeyInput, OnUpLarge, false);

            SubscribeAndActivate(LeftInput, OnLeft, false);
            SubscribeAndActivate(ShiftLeftKeyInput, OnLeftLarge, false);

            SubscribeAndActivate(RightInput, OnRight, false);
            SubscribeAndActivate(ShiftRightKeyInput, OnRightLarge, false);

            SubscribeAndActivate(DownInput, OnDown, false);
            SubscribeAndActivate(ShiftDownKeyInput, OnDownLarge, false);

            // Any selection change ends the editing session through OnSelectionChanged, which
            // commits any open transaction.
            _services.SelectionServices.SelectionChanged += OnSelectionChanged;
        }

        #endregion

        #region polyline edition adorner policy

        /// <summary>
        /// Cached policy instance, filled on the first read of the property below.
        /// </summary>
        private PolylineEditionAdornerPolicy _polylineEditionAdornerPolicy;

        /// <summary>
        /// Resolved from the container on first access and cached, so later reads return the same
        /// instance without another lookup.
        /// </summary>
        public PolylineEditionAdornerPolicy PolylineEditionAdornerPolicy
        {
            get
            {
                if (_polylineEditionAdornerPolicy == null)
                    _polylineEditionAdornerPolicy = _services.ContainerServices.GetExportedValue<PolylineEditionAdornerPolicy>();

                return _polylineEditionAdornerPolicy;
            }
        }

        #endregion

        #region ExplicitSelectionPolicy

        private ExplicitSelectionPolicy _explicitSelectionPolicy;

        /// <summary>
        /// Same lazy container lookup as above. Initialize disables this policy while editing and
        /// ExitTask enables it again.
        /// </summary>
        public ExplicitSelectionPolicy ExplicitSelectionPolicy
        {
            get
            {
                if (_explicitSelectionPolicy == null)
                    _explicitSelectionPolicy = _services.ContainerServices.GetExportedValue<ExplicitSelectionPolicy>();

                return _explicitSelectionPolicy;
            }
        }

        #endregion

        #region poly line single selection policy

        private PolylineSingleSelectionPolicy _polylineSingleSelectionPolicy;

        /// <summary>
        /// Lazily resolved like the other policies; it is disabled for the whole editing session.
        /// </summary>
        public PolylineSingleSelectionPolicy PolylineSingleSelectionPolicy
        {
            get
            {
                if (_polylineSingleSelectionPolicy == null)
                    _polylineSingleSelectionPolicy = _services.ContainerServices.GetExportedValue<PolylineSingleSelectionPolicy>();

                return _polylineSingleSelectionPolicy;
            }
        }

        #endregion

        #region rotate adorner policy

        private RotateAdornerPolicy _rotateAdornerPolicy;

        /// <summary>
        /// Lazily resolved; disabled during editing, so rotation handles do not compete with point
        /// handles.
        /// </summary>
        public RotateAdornerPolicy RotateAdornerPolicy
        {
            get
            {
                if (_rotateAdornerPolicy == null)
                    _rotateAdornerPolicy = _services.ContainerServices.GetExportedValue<RotateAdornerPolicy>();

                return _rotateAdornerPolicy;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Edited polyline. While the cached field is null and an adorner exists, reading it takes
        /// the adorner's model; the explicit cast throws if that model is not a Polyline.
        /// </summary>
        protected Polyline Polyline
        {
            get
            {
                if (_polyline == null && Adorner != null)
                {
				    //Get selected element
                    _polyline = (Polyline)Adorner.AdornedModel;
                }

                return _polyline;
            }
            set { _polyline = value; }
        }

        protected ViewDesignerServices Services
        {
            get { return _services; }
        }

        protected Bounds CurrentBounds
        {
            get { return _currentBounds; }
        }

        protected PolylineEditionAdorner Adorner
        {
            // Asks the provider only while no adorner is cached; once one is found it is reused.
            get { return _adorner ?? (_adorner = _adornerProvider.ActiveAdorner); }
        }

        /// <summary>
        /// Segment or point index the current handle operation works on, parsed from the hit-test
        /// Position string. EndOperation resets it to -1.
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
            set { _operationOpen = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts an editing session. The order matters: InitializeTask first sets Polyline to
        /// null, then the optional model is assigned, and InitializeOperation dereferences
        /// Polyline. So either the argument or the active adorner must supply a polyline.
        /// </summary>
        public void Initialize(Polyline model = null)
        {
            InitializeTask();

            ExplicitSelectionPolicy.Disable();
            RotateAdornerPolicy.Disable();
            PolylineSingleSelectionPolicy.Disable();

            if (model != null) Polyline = model;
            InitializeOperation();

            // Hidden for the whole session; ExitTask shows it again by the same name.
            _services.AdornerHandlingServices.HideAdorner("PropertyEditorAdorner");
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Resets per-session state. Relations of 1 mean an identity scale until
        /// InitializeOperation computes the real ratios.
        /// </summary>
        protected virtual void InitializeTask()
        {
            Polyline = null;
            _currentAction = InteractiveOperation.None;
            _currentBounds = null;
            _left = 0;
            _top = 0;
            _initialPolyline = null;
            _operationOpen = false;
            _relationX = 1;
            _relationY = 1;
        }

        /// <summary>
        /// Ends the session and mirrors Initialize: clears point selection, commits any open edit
        /// through EndOperation, deactivates the edition item and enables the policies again. When
        /// called from an input handler it also marks that gesture handled.
        /// </summary>
        protected virtual void ExitTask(ExecutedToolEventArgs e = null)
        {
            if (Adorner != null)
            {
                Adorner.ClearSelectedPoints();
            }
            
            EndOperation();

            // Deactivates the edition adorner's current item before the competing policies are
            // enabled again.
            PolylineEditionAdornerPolicy.DeactivateCurrentItem();
            ExplicitSelectionPolicy.Enable();
            PolylineSingleSelectionPolicy.Enable();
            RotateAdornerPolicy.Enable();

            // Writes the field directly so the next read of Polyline fetches the model from the
            // adorner again.
            _polyline = null;

            if (e != null)
            {
                // The event parameter must be GestureData here; the explicit cast throws
                // otherwise.
                var gesture = (GestureData)e.Parameter;
                gesture.Handled = true;
            }

            _services.AdornerHandlingServices.ShowAdorner("PropertyEditorAdorner");
        }

        //task to fix delayed bezier behavior
        protected void ResetBezierToleranceTimer()
        {
            // Clearing both fields makes the next CanDrawBezier call start a new 120 ms wait;
            // OnRelease calls this after every drag.
            _isBezierAllowed = false;
            _timeFirstBezierMovement = null;
        }

        /// <summary>
        /// Returns true once movement has lasted at least 120 ms since the first call after a
        /// reset. Calls at 0, 50 and 130 ms return false, false and true, and later calls keep
        /// returning true until the next reset. OnHoldMove uses it only for CreateBezierEnd, so
        /// pulls in the first 120 ms after adding a point do not bend the new segment.
        /// </summary>
        protected bool CanDrawBezier()
        {
            if (!_isBezierAllowed)
            {
                if (!_timeFirstBezierMovement.HasValue)
                {
                    _timeFirstBezierMovement = DateTime.Now;
                    return false;
                }

                if ((DateTime.Now - _timeFirstBezierMovement.Value).TotalMilliseconds < 120)
                {
                    return false;
                }

                _isBezierAllowed = true;
            }

            return true;
        }

        /// <summary>
        /// Moves the adorner's creation preview point to follow the pointer. Shift snaps the
        /// preview relative to the end being extended.
        /// </summary>
        protected virtual void OnMouseMove(object sender, ExecutedToolEventArgs e)
        {
            if (Adorner == null || Polyline == null)
                return;

            // Nothing to preview unless the adorner's creation line is on.
            if (!Adorner.IsCreationLineEnabled()) return;

            var gesture = (GestureData)e.Parameter;
            var g = (MouseGesture)gesture.InputGesture;

            var t = _services.LayerServices.InputToModelViewCanvasTransformation;
            var position = t.Transform(g.MousePosition);

            // Corrects the canvas position by the offset between the two bounds sources before any
            // point-space math.
            position = GetCorrectMousePosition(position);

            // A selected position of 0 means the polyline is extended from its start point; any
            // other value extends it from the last point.
            var isFirstPointSelected = Adorner.GetSelectedPosition() == 0;

            if ((g.Modifiers & ModifierKeys.Shift) != 0)
            {
                // GetShiftPosition returns point-space coordinates, so the next two lines map them
                // back to canvas space. With _relationX 2, bounds left 50, _left 10 and a snapped
                // X of 30, the preview X becomes 30 * 2 + 50 - 10 * 2 = 90.
                position = GetShiftPosition(position, isFirstPointSelected);
                position.X = position.X * _relationX + _currentBounds.Left - _left * _relationX;
                position.Y = position.Y * _relationY + _currentBounds.Top - _top * _relationY;
            }

            if (Adorner.IsCreationLineEnabled())
                Adorner.MoveCreationPoint(position);
        }

        /// <summary>
        /// Adds the difference between the bounds stored on the polyline and the bounds the tree
        /// service reports. With BoundsHelper left 100 and tree left 40, X gains 60.
        /// GetCorrectMousePositionInverse subtracts the same offset.
        /// </summary>
        protected Point GetCorrectMousePosition(Point newPosition)
        {
            if (Polyline == null)
                return newPosition;

            var modelBounds = _services.TreeServices.GetModelBounds(Polyline);
            var bounds = BoundsHelper.GetBounds(Polyline);

            newPosition.X += bounds.Left - modelBounds.Left;
            newPosition.Y += bounds.Top - modelBounds.Top;
            
            return newPosition;
        }

        /// <summary>
        /// Decides what a click does, in this priority order: close the path; hide the creation
        /// point when a point handle is hit; disable creation when a bezier handle is hit; add a
        /// segment when the creation line is on; leave the task when the click falls outside the
        /// edited model. The gesture is marked handled in every branch that gets past the null
        /// check.
        /// </summary>
        protected virtual void OnLeftButtonDown(object sender, ExecutedToolEventArgs e)
        {
            var gesture = (GestureData)e.Parameter;
            var g = (MouseGesture)gesture.InputGesture;
            AdornerHitInfo<InteractiveOperation> adornerHitTest = Adorner.HitTest(g.MouseHostPosition);

            if (Polyline == null)
                return;

            // Closing needs at least one segment, the adorner's permission and no Ctrl. Ctrl
            // therefore lets a click near the start point do something other than close.
            if (Polyline.Segments.Count > 0 && Adorner.AllowClose() && (g.Modifiers & ModifierKeys.Control) == 0)
            {
                // Appends a segment that returns to a copy of the start point and then closes the
                // polyline, all in one undoable step. If the start point was selected, the new
                // final segment's index is selected instead.
                _services.ExecuteInsideTransaction("InsertPoint", () =>
                    {
                        var state = Adorner.GetSelectedPosition();
                        Polyline.Segments.Add(new Segment(Polyline.StartPoint.Clone()));
                        Polyline.Close();
                        if (state == 0)
                        {
                            Adorner.SelectControlPoint(Polyline.Segments.Count - 1, false);
                        }
                    });
                Adorner.HideCloseAdorner();
                Adorner.HideCreationPoint();

            }
            else if (adornerHitTest.Action == InteractiveOperation.MoveAdornerPoint)
            {
                int num;
                // Only numeric hit positions are point handles; others leave the creation point
                // visible.
                if (Int32.TryParse(adornerHitTest.Position, out num))
                {
                    Adorner.HideCreationPoint();
                }
            }
            else if (adornerHitTest.Action == InteractiveOperation.MoveBezierEnd ||
                adornerHitTest.Action == InteractiveOperation.MoveBezierStart)
            {
                Adorner.DisableCreationPoint();
            }
            else if (Adorner.IsCreationLineEnabled())
            {
                // Flag for OnLeftButtonUp, which may need a deferred hit test to select the point
                // just added.
                _justAddedSegment = true;
                AddSegment(e);
            }
            else if (gesture.ModelItem != Adorner.AdornedModel)
            {
                // Ends the task only when none of the models under the pointer is the edited
                // polyline. A click that resolves to another item but still lies over the polyline
                // keeps editing active.
                var models = new List<DataObject>(Services.ModelViewServices.GetModelsAt(g.MouseHostPosition));
                if (!models.Contains(Adorner.AdornedModel))
                {
                    ExitTask(e);
                }
            }

            gesture.Handled = true;
        }

        /// <summary>
        /// Start, and repeated steps, of a drag. On the first call it chooses the handle kind from
        /// a hit test at the press position. Drags on a handle open a transaction and edit the
        /// handle; drags on the shape body move the whole polyline through the interactive
        /// operation helper.
        /// </summary>
        protected virtual void OnPressHoldAndMove(object sender, ExecutedToolEventArgs e)
        {
            var gesture = (GestureData)e.Parameter;
            var g = (PressHoldMoveGesture)gesture.InputGesture;

            var adorner = Adorner;
            // Returns when there is no adorner, or when the gesture neither hits an adorner nor
            // targets the edited model.
            if (adorner == null || (gesture.Adorner == null && gesture.ModelItem != adorner.AdornedModel))
                return;

            // The action is chosen only once per drag; later calls reuse _currentAction until
            // EndOperation resets it.
            if (_currentAction == InteractiveOperation.None && adorner != null)
            {
                var adornerHitTest = adorner.HitTest(g.OriginalPositionRootVisual);

                if (adornerHitTest.Action != InteractiveOperation.MoveBezierEnd &&
                    adornerHitTest.Action != InteractiveOperation.MoveBezierStart &&
                    adornerHitTest.Action != InteractiveOperation.MoveAdornerPoint)                
                {
                    // A press on some other adorner, not a point or bezier handle, is ignored. A
                    // press on the shape body keeps going with whatever action the hit test
                    // returned.
                    if (gesture.Adorner != null)
                        return;
                }

                _currentAction = adornerHitTest.Action;
                if (!String.IsNullOrEmpty(adornerHitTest.Position))
                {
                    // Parsed with the invariant culture; a non-numeric position would throw here,
                    // unlike the TryParse used by the click handlers.
                    CurrentOperationPointPosition = Int32.Parse(adornerHitTest.Position, System.Globalization.CultureInfo.InvariantCulture);
                }
            }


            _polyline = Adorner.AdornedModel as Polyline;

            if (_polyline == null)
                return;

            if (gesture.Adorner != null)
            {
                // Snapshots the polyline again before the handle edit; the transaction is opened
                // only if an earlier step, such as AddSegment, has not already opened one.
                InitializeOperation();
                if (!OperationOpen)
                    BeginOperation();

                ExecuteAction(g);
            }
            else
            {
                if (OperationOpen)
                {
                    // A handle operation is in progress, so the body-move path is skipped.
                    return;
                }
                //move by interactive helper
                var modelBounds = BoundsHelper.GetBounds(_polyline);

                var newBounds = new Rect(modelBounds.Left, modelBounds.Top, modelBounds.Width, modelBounds.Height);
                var t = _services.LayerServices.InputToModelViewCanvasTransformation;
                var point = t.Transform(g.OriginalPosition);

                // Starts a "PolylineMove" helper operation on just this polyline from its current
                // bounds and the pressed point. OnHoldMove continues it and OnRelease ends it.
                _interactiveOperationHelper.BeginOperation("PolylineMove", new HashSet<DataObject> { _polyline }, true, newBounds, point, InteractiveOperation.MoveModel);
                _interactiveOperationHelper.Move(point);
            }

            gesture.Handled = true;
        }

        /// <summary>
        /// Records the state every drag computation is measured from: a deep copy, the initial and
        /// current bounds, the point limits and the two scale ratios. With bounds 200 by 100 and
        /// limits X 10..110, Y 0..25, the ratios are 2 and 4. A straight vertical or horizontal
        /// line uses 1 on its zero-span axis, and Math.Max with 1 keeps either divisor from being
        /// zero.
        /// </summary>
        protected void InitializeOperation()
        {
            _initialPolyline = Polyline.Clone();

            _initialBounds = BoundsHelper.GetBounds(Polyline);
            _currentBounds = BoundsHelper.GetBounds(Polyline);

            int right = 0, down = 0;
            _left = 0;
            _top = 0;

            Polyline.GetLimits(Polyline, ref _left, ref _top, ref right, ref down);


            _relationX = IsVerticalLine(Polyline) ? 1 : Math.Max(_currentBounds.Width, 1) / (double)Math.Max(Math.Abs(right - _left), 1);
            _relationY = IsHorizontalLine(Polyline) ? 1 : Math.Max(_currentBounds.Height, 1) / (double)Math.Max(Math.Abs(down - _top), 1);

        }

        /// <summary>
        /// Opens the undo transaction that collects every model edit until EndOperation commits it.
        /// </summary>
        protected void BeginOperation()
        {
            OperationOpen = true;
            _currentTransaction = _services.UndoRedoServices.BeginTransaction("PolylineMove");
        }

        /// <summary>
        /// Ends any drag or segment addition and can be called when nothing is open. For a bezier
        /// handle drag it re-selects the anchor the handle belongs to. The end handle of segment 2
        /// selects point 3, that segment's end, and the start handle selects point 2, its start,
        /// since point i is Segments[i-1].EndPoint and point 0 is StartPoint.
        /// </summary>
        protected void EndOperation()
        {
            if (_currentAction == InteractiveOperation.MoveBezierEnd || _currentAction == InteractiveOperation.MoveBezierStart)
            {
                Adorner.EnableBezierAdornersUpdate();
                Adorner.ClearSelectedPoints();
                Adorner.SelectControlPoint(_currentAction == InteractiveOperation.MoveBezierEnd ? CurrentOperationPointPosition + 1 : CurrentOperationPointPosition, false);
            }

            OperationOpen = false;
            _initialPolyline = null;
            _initialBounds = null;
            _currentAction = InteractiveOperation.None;
            CurrentOperationPointPosition = -1;

            // Commits only when a transaction exists, so the helper-driven body move, which has
            // none, passes straight through.
            if (((_currentTransaction != null)))
            {
                _currentTransaction.CommitChanges();
                _currentTransaction.Dispose();
                _currentTransaction = null;
            }
        }

        /// <summary>
        /// Converts the current pointer position to corrected canvas space and sends it to the
        /// editor for the active handle kind. For any other action nothing changes besides hiding
        /// the creation point.
        /// </summary>
        protected void ExecuteAction(MouseGesture gesture)
        {
            var t = _services.LayerServices.InputToModelViewCanvasTransformation;
            var newPosition = t.Transform(gesture.MousePosition);

            newPosition = GetCorrectMousePosition(newPosition);

            Adorner.HideCreationPoint();

            switch (_currentAction)
            {
                case InteractiveOperation.MoveAdornerPoint:
                    MovePolylinePoint(newPosition, gesture);
                    break;
                case InteractiveOperation.MoveBezierStart:
                    MovePolylineBezierStart(newPosition, gesture);
                    break;
                case InteractiveOperation.MoveBezierEnd:
                    MovePolylineBezierEnd(newPosition, gesture);
                    break;
                case InteractiveOperation.CreateBezierStart:
                    CreatePolylineBezierStart(newPosition);
                    break;
                case InteractiveOperation.CreateBezierEnd:
                    CreatePolylineBezierEnd(newPosition);
                    break;
            }
        }

        /// <summary>
        /// Recomputes the polyline's bounds after its points have changed, forcing a 1-unit width
        /// or height for straight vertical or horizontal lines. It then refreshes _left and _top
        /// from the new points and redraws the adorner. The ratios keep the values computed in
        /// InitializeOperation.
        /// </summary>
        protected void UpdateBounds()
        {
            var newBounds = Polyline.CalculateNewBounds(_initialBounds, 
                _initialPolyline,
                _polyline,
                _relationX, 
                _relationY);

            if (IsVerticalLine(_polyline))
            {
                newBounds = Bounds.Create(newBounds.Left, newBounds.Top, 1, newBounds.Height);
            }

            if (IsHorizontalLine(_polyline))
            {
                newBounds = Bounds.Create(newBounds.Left, newBounds.Top, newBounds.Width, 1);
            }

            SetResizedBounds(_initialBounds, newBounds.Left, newBounds.Top, newBounds.Width, newBounds.Height);

            int right = 0, down = 0;
            // Only the left and top limits are kept; right and down are discarded here.
            Polyline.GetLimits(_polyline, ref _left, ref _top, ref right, ref down);
            Adorner.Update();
        }

        /// <summary>
        /// Clamps the new size and applies it. Width is kept between max(MinWidth, Thickness) and
        /// MaxWidth, and height the same way. With MinWidth 1 and thickness 3, a forced width of 1
        /// becomes 3, so even a vertical line's bounds are never narrower than its stroke.
        /// </summary>
        protected void SetResizedBounds(Bounds oldBounds, int x, int y, int width, int height)
        {
            var minSize = Math.Max(oldBounds.MinWidth, _polyline.Thickness);
            if (width < minSize)
            {
                width = (int)minSize;
            }
            else if(width > oldBounds.MaxWidth)
            {
                width = oldBounds.MaxWidth;
            }

            minSize = Math.Max(oldBounds.MinHeight, _polyline.Thickness);
            if (height < minSize)
            {
                height = (int)minSize;
            }
            else if (height > oldBounds.MaxHeight)
            {
                height = oldBounds.MaxHeight;
            }

            var newBounds = oldBounds.ResizeTo(width, height).MoveTo(x, y);

            BoundsHelper.SetBounds(Polyline, newBounds);
            _currentBounds = newBounds;
        }

        /// <summary>
        /// Adds a point where the user clicked, at whichever end is being extended, and leaves a
        /// transaction open. The drag that follows then shapes the new segment's bezier handle as
        /// part of the same undo step, and the release commits it.
        /// </summary>
        protected virtual void AddSegment(ExecutedToolEventArgs e)
        {
            var gesture = (GestureData)e.Parameter;
            var g = (MouseGesture)gesture.InputGesture;

            var t = _services.LayerServices.InputToModelViewCanvasTransformation;
            var position = t.Transform(g.MousePosition);

            position = GetCorrectMousePosition(position);

            // Snapshot and transaction are opened before the model changes, so the addition and
            // the following handle drag share one undo step.
            InitializeOperation();
            BeginOperation();

            var isFirstPointSelected = Adorner.GetSelectedPosition() == 0;

            // Canvas to point-space conversion, the inverse of the mapping in OnMouseMove. With
            // bounds left 50, _left 10, ratio 2 and a click at X 90: (90 - 50 + 20) / 2 = 30.
            var position2 = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point
            {
                X = (int)((position.X - _currentBounds.Left + _left * _relationX) / _relationX),
                Y = (int)((position.Y - _currentBounds.Top + _top * _relationY) / _relationY)
            };

            if ((g.Modifiers & ModifierKeys.Shift) != 0)
            {
                // GetShiftPosition already returns point-space coordinates, so no further
                // conversion is applied.
                position2 = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point(GetShiftPosition(position, isFirstPointSelected));
            }

            if (!isFirstPointSelected)
            {
                // A single zero-length segment whose end equals the start point is reused: its end
                // is moved to the click instead of a second segment being added.
                if (Polyline.Segments.Count == 1 &&
                    Polyline.StartPoint.X == Polyline.Segments[0].EndPoint.X &&
                    Polyline.StartPoint.Y == Polyline.Segments[0].EndPoint.Y)
                {
                    Polyline.Segments[0].EndPoint.X = position2.X;
                    Polyline.Segments[0].EndPoint.Y = position2.Y;
                }
                else
                {
                    Polyline.Segments.Add(new Segment(new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point(position2.X, position2.Y)));
                }
                UpdateBounds();
                // Selects point Segments.Count, the new last point, and sets the next drag to pull
                // the end handle of the last segment.
                Adorner.SelectControlPoint(Polyline.Segments.Count, false);
                _currentAction = InteractiveOperation.CreateBezierEnd;
                CurrentOperationPointPosition = Polyline.Segments.Count - 1;

            }
            else if (isFirstPointSelected)
            {
                // Prepending: a segment ending at the old start point is inserted first, and only
                // then does the start point move to the click. The new point becomes point 0 and
                // the next drag pulls the start handle of segment 0.
                Polyline.Segments.Insert(0, new Segment(new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point(Polyline.StartPoint.X, Polyline.StartPoint.Y)));
                Polyline.StartPoint.X = position2.X;
                Polyline.StartPoint.Y = position2.Y;

                UpdateBounds();
                Adorner.SelectControlPoint(0, false);
                _currentAction = InteractiveOperation.CreateBezierStart;
                CurrentOperationPointPosition = 0;
            }

            Adorner.HideCreationPoint();
            gesture.Handled = true;
        }

        #endregion // Protected Methods

        #region Private Methods

        /// <summary>
        /// The Apple modifier counts as Ctrl, so both platform shortcuts act the same.
        /// </summary>
        private static bool IsControlPressed(InputGesture gesture)
        {
            return (gesture.Modifiers & ModifierKeys.Control) != 0 || (gesture.Modifiers & ModifierKeys.Apple) != 0;
        }

        private static bool IsShiftPressed(InputGesture gesture)
        {
            return ((gesture.Modifiers & ModifierKeys.Shift) != 0);
        }

        /// <summary>
        /// True when every segment ends at the start point's X and none is cubic. With no segments
        /// All returns true, so an empty polyline counts as both vertical and horizontal.
        /// </summary>
        private static bool IsVerticalLine(Polyline polyline)
        {
            var x = polyline.StartPoint.X;
            return polyline.Segments.All(s => s.EndPoint.X == x) &&
                !polyline.Segments.OfType<CubicBezierSegment>().Any();
        }

        private static bool IsHorizontalLine(Polyline polyline)
        {
            var y = polyline.StartPoint.Y;
            return polyline.Segments.All(s => s.EndPoint.Y == y) &&
                !polyline.Segments.OfType<CubicBezierSegment>().Any();
        }

        /// <summary>
        /// Any change of selection ends the editing session.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ExitTask();
        }

        private void OnControlKeyUp(object sender, ExecutedToolEventArgs e)
        {
            // Keeps the adorner's Ctrl state in step with the key, for its own handle display.
            Adorner.IsControlPressed = false;
        }

        private void OnControlPressed(object sender, ExecutedToolEventArgs e)
        {
            Adorner.IsControlPressed = true;
        }

        /// <summary>
        /// Continues a drag. With an open operation the handle follows the pointer through
        /// ExecuteAction; otherwise the whole polyline follows through the interactive operation
        /// helper. Only the end-handle creation right after adding a point waits for the 120 ms
        /// tolerance.
        /// </summary>
        private void OnHoldMove(object sender, ExecutedToolEventArgs e)
        {
            var gesture = (GestureData)e.Parameter;
            var g = (MouseGesture)gesture.InputGesture;
            if (Polyline == null)
                return;

            if (_currentAction == InteractiveOperation.CreateBezierEnd && !CanDrawBezier())
                return;

            if (OperationOpen)
            {
                ExecuteAction(g);
            }
            else
            {
                var t = _services.LayerServices.InputToModelViewCanvasTransformation;
                var point = t.Transform(g.MousePosition);

                _interactiveOperationHelper.Move(point);
            }

            gesture.Handled = true;
        }

        /// <summary>
        /// Ends a click or drag. It commits the operation, clears point selection unless Shift is
        /// held or the gesture's adorner is this one, and enables the creation point again. If the
        /// release lands on a point handle, that point is selected, with the Ctrl state passed as
        /// the second argument.
        /// </summary>
        private void OnLeftButtonUp(object sender, ExecutedToolEventArgs e)
        {
            EndOperation();
            var gesture = (GestureData)e.Parameter;
            var g = (MouseGesture)gesture.InputGesture;
            if (gesture.Adorner != Adorner && (g.Modifiers & ModifierKeys.Shift) == 0)
            {
                Adorner.ClearSelectedPoints();
            }

            Adorner.EnableCreationPoint();            
            var adornerHitTest = Adorner.HitTest(g.MouseHostPosition);
            if (adornerHitTest.Action == InteractiveOperation.MoveAdornerPoint)
            {
                int num;
                if (Int32.TryParse(adornerHitTest.Position, out num))
                {
                    Adorner.SelectControlPoint(num, (g.Modifiers & ModifierKeys.Control) != 0);
                }                
            }

            if (_justAddedSegment)
            {
                _justAddedSegment = false;
                if (adornerHitTest.Action == InteractiveOperation.None)
                {
                    var dispatcher = System.Windows.Deployment.Current.Dispatcher;
                    // When a segment was just added and this hit test found nothing, a second hit
                    // test is queued on the dispatcher, so a point handle missed at this moment
                    // can still be selected once the queued work has run.
                    dispatcher.BeginInvoke(() =>
                        {
                            var hitTest = Adorner.HitTest(g.MouseHostPosition);
                            if (hitTest.Action == InteractiveOperation.MoveAdornerPoint)
                            {
                                int num;
                                if (Int32.TryParse(hitTest.Position, out num))
                                {
                                    Adorner.SelectControlPoint(num, (g.Modifiers & ModifierKeys.Control) != 0);
                                }                                
                            }
                        });
                }
            }

            Adorner.HideCloseAdorner();
        }

        private void OnRelease(object sender, ExecutedToolEventArgs e)
        {
            var gesture = (GestureData)e.Parameter;
            var g = (MouseGesture)gesture.InputGesture;
            // Closing on release needs more than one segment, the adorner's permission and no
            // Ctrl. It only calls Close, in its own transaction, and then selects point 0.
            if (Adorner != null && Polyline != null && Polyline.Segments.Count > 1 && Adorner.AllowClose() && (g.Modifiers & ModifierKeys.Control) == 0)
            {
                _services.ExecuteInsideTransaction("InsertPoint", () =>
                    {
                        Polyline.Close();
                    });
                Adorner.Update();
                Adorner.SelectControlPoint(0, false);
            }

            // A handle operation commits its transaction; otherwise the release ends the body-move
            // helper operation.
            if (OperationOpen)
            {
                EndOperation();
            }
            else
            {
                _interactiveOperationHelper.EndOperation();
            }

            Adorner.EnableCreationPoint();
            // Resets the bezier wait so the next added point again ignores the first 120 ms of
            // movement.
            ResetBezierToleranceTimer();
        }

        private void OnElementDeleted(object sender, ExecutedToolEventArgs e)
        {
            var gesture = (GestureData)e.Parameter;
            // With no selected points the key is left unhandled.
            if (Adorner.SelectedControlPoints.Count == 0)
            {
                return;
            }

            gesture.Handled = DeletePoint();
        }

        /// <summary>
        /// Removes the selected points and returns whether anything was done; polylines with one
        /// segment or fewer are left alone and return false. If every point is selected, the whole
        /// element is deleted instead. An open polyline has Segments.Count + 1 points and a closed
        /// one is counted with one fewer.
        /// </summary>
        private bool DeletePoint()
        {
            if (Adorner.SelectedControlPoints.Count > 0 && Polyline.Segments.Count > 1)
            {
                if (((Adorner.SelectedControlPoints.Count == Polyline.Segments.Count + 1) && !Polyline.IsClosed)
                    ||((Adorner.SelectedControlPoints.Count == Polyline.Segments.Count) && Polyline.IsClosed))
                {
                    _services.ExecuteInsideTransaction("Delete", () => _services.DeleteSelectedElements());

                }
                else
                {
                    var min = Adorner.SelectedControlPoints.Min();
                    _services.ExecuteInsideTransaction("Delete Point", 
                        () =>
                            {
                                // Indexes are removed from highest to lowest, so each removal can
                                // only shift positions above the ones still to be removed. For {1,
                                // 3}, point 3 goes first and then point 1.
                                var toDelete = Adorner.SelectedControlPoints.OrderByDescending(u => u).ToList();
                                foreach (var index in toDelete)
                                {
                                    Polyline.RemovePoint(index);
                                    Adorner.SelectedControlPoints.Remove(index);
                                }
                            });
                    
                    Adorner.Update();
                    // Selects the point before the lowest removed index, or point 0 when point 0
                    // itself was removed.
                    Adorner.SelectControlPoint(min > 0 ? min - 1 : 0, false);
                }

                return true;
            }

            return false;
        }

        private void OnEscapePressed(object sender, ExecutedToolEventArgs e)
        {
            // Escape ends the session and commits any open edit.
            ExitTask(e);
        }

        private void OnEnterPressed(object sender, ExecutedToolEventArgs e)
        {
            // Enter ends the session the same way as Escape.
            ExitTask(e);
        }

        /// <summary>
        /// Snaps a canvas position relative to the end being extended, which is the start point
        /// when point 0 is selected and otherwise the last segment's end. The position is first
        /// converted to point space, so the result is in point coordinates, not canvas coordinates.
        /// </summary>
        private Point GetShiftPosition(Point newPosition, bool firstPointSelected)
        {
            Infragistics.Prototypes.Model.Views.Controls.Shapes.Point start = firstPointSelected ? Polyline.StartPoint : Polyline.Segments[Polyline.Segments.Count - 1].EndPoint;

            newPosition.X = (newPosition.X - CurrentBounds.Left +
                                      _left * _relationX) / _relationX;
            newPosition.Y = (newPosition.Y - CurrentBounds.Top +
                                      _top * _relationY) / _relationY;

            return BezierUtils.GetShiftPoint(start, new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point(newPosition)).ToWindowsPoint();
        }

        /// <summary>
        /// Drags the first control handle of segment CurrentOperationPointPosition. Shift alone
        /// turns the segment back into a straight one that keeps its end. Otherwise ControlPoint1
        /// follows the pointer, and Ctrl mirrors the other handle or, with Shift as well, fits both
        /// handles to a circular arc. Point coordinates are truncated to whole numbers.
        /// </summary>
        private void MovePolylineBezierStart(Point newPosition, InputGesture gesture)
        {
            newPosition.X = (int)((newPosition.X - _currentBounds.Left +
                                      _left * _relationX) / _relationX);
            newPosition.Y = (int)((newPosition.Y - _currentBounds.Top +
                                      _top * _relationY) / _relationY);

            if (!IsControlPressed(gesture))
            {
                Adorner.EnableBezierAdornersUpdate();
                Adorner.SelectControlPoint(CurrentOperationPointPosition, false);
            }
                
            if (IsShiftPressed(gesture) && !IsControlPressed(gesture))
            {
                // Shift without Ctrl flattens the segment; a segment that is already straight is
                // left unchanged.
                var currSegment = _polyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;
                if (currSegment != null)
                {
                    _polyline.Segments[CurrentOperationPointPosition] = new Segment(currSegment.EndPoint.Clone());
                }
            }
            else
            {
                // The snapshot decides the shape. A segment that was cubic at drag start keeps its
                // original ControlPoint2, even if Shift flattened it earlier in the same drag.
                var segment = _initialPolyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;
                if (segment != null)
                {
                    var currSegment = _polyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;
                    if (currSegment != null)
                        currSegment.ControlPoint1 = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = newPosition.X, Y = newPosition.Y };
                    else _polyline.Segments[CurrentOperationPointPosition] = new CubicBezierSegment
                        {
                            ControlPoint1 = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = newPosition.X, Y = newPosition.Y },
                            ControlPoint2 = segment.ControlPoint2.Clone(),
                            EndPoint = _polyline.Segments[CurrentOperationPointPosition].EndPoint.Clone(),
                        };
                }
                else
                {
                    var currSegment = _polyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;
                    var previousPoint = CurrentOperationPointPosition > 0 ? _polyline.Segments[CurrentOperationPointPosition - 1].EndPoint : _polyline.StartPoint;
                    var endSegmentPoint = _polyline.Segments[CurrentOperationPointPosition].EndPoint;
                    var controlPoint1 = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = newPosition.X, Y = newPosition.Y };

                    if (currSegment != null)
                        currSegment.ControlPoint1 = controlPoint1;
                    else
                    {
                        // A segment that was straight at drag start gets a default ControlPoint2
                        // one fifth of the way back from the end toward the previous point,
                        // shifted by 4 on both axes. Previous (0,0) and end (100,50) give (84,44).
                        var nextControlPointX = endSegmentPoint.X - (endSegmentPoint.X - previousPoint.X) / 5 + 4;
                        var nextControlPointY = endSegmentPoint.Y - (endSegmentPoint.Y - previousPoint.Y) / 5 + 4;

                        var nextControlPoitn2 = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = nextControlPointX, Y = nextControlPointY };

                        var endPoint = _polyline.Segments[CurrentOperationPointPosition].EndPoint.Clone();

                        _polyline.Segments[CurrentOperationPointPosition] = new CubicBezierSegment()
                            {
                                EndPoint = endPoint,
                                ControlPoint1 = controlPoint1,
                                ControlPoint2 = nextControlPoitn2
                            };
                    }
                }

                if (IsControlPressed(gesture) && !IsShiftPressed(gesture))
                {
                    // Ctrl alone makes ControlPoint2 the opposite of the dragged handle as
                    // computed by MathHelper.FindOppositePoint.
                    SyncControlPoints(true);
                }

                if (IsControlPressed(gesture) && IsShiftPressed(gesture))
                {
                    AproximateCircleWithBeziers(true);
                }
            }

            // Refreshes the selected handles and bounds after every step so the adorner follows
            // the model.
            Adorner.UpdateSelectedControlPoints();
            UpdateBounds();
        }

        /// <summary>
        /// Shapes the start handle of the segment that AddSegment just prepended. The pointer is
        /// reflected through the start point, so dragging away from the new point pushes the handle
        /// the other way. Start (10,10) and pointer (14,13) give (6,7).
        /// </summary>
        private void CreatePolylineBezierStart(Point newPosition)
        {
            newPosition.X = (int)((newPosition.X - _currentBounds.Left +
                                      _left * _relationX) / _relationX);
            newPosition.Y = (int)((newPosition.Y - _currentBounds.Top +
                                      _top * _relationY) / _relationY);
            newPosition.X = _polyline.StartPoint.X - newPosition.X + _polyline.StartPoint.X;
            newPosition.Y = _polyline.StartPoint.Y - newPosition.Y + _polyline.StartPoint.Y;

            // Returns without change when the index no longer names a segment.
            if (_polyline.Segments.Count <= CurrentOperationPointPosition) return;

            var bezierSegment = _polyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;
            if (bezierSegment != null)
            {
                bezierSegment.ControlPoint1 = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = newPosition.X, Y = newPosition.Y };
            }
            else
            { 
                var currentSegment = _polyline.Segments[CurrentOperationPointPosition];
                var nextBezierSegment = _polyline.Segments.Count <= (CurrentOperationPointPosition + 1) ? null : _polyline.Segments[CurrentOperationPointPosition + 1] as CubicBezierSegment;
                
                // The second handle sits on the segment's end. If the next segment is cubic, it is
                // instead the reflection of that segment's first handle through the shared end
                // point. End (50,0) with next handle (60,5) gives (40,-5), which keeps the joint
                // smooth.
                Infragistics.Prototypes.Model.Views.Controls.Shapes.Point secondControlPoint = 
                    nextBezierSegment == null ? 
                        currentSegment.EndPoint.Clone() :
                        new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point 
                            { X = currentSegment.EndPoint.X - nextBezierSegment.ControlPoint1.X + currentSegment.EndPoint.X, Y = currentSegment.EndPoint.Y - nextBezierSegment.ControlPoint1.Y + currentSegment.EndPoint.Y };

                _polyline.Segments[CurrentOperationPointPosition] = new CubicBezierSegment
                {
                    ControlPoint1 = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = newPosition.X, Y = newPosition.Y },
                    ControlPoint2 = secondControlPoint,
                    EndPoint = currentSegment.EndPoint.Clone()
                };
            }

            Adorner.UpdateSelectedControlPoints();
            UpdateBounds();
        }

        /// <summary>
        /// Drags the second control handle of segment CurrentOperationPointPosition, mirroring
        /// MovePolylineBezierStart. Without Ctrl the segment's end point, index
        /// CurrentOperationPointPosition + 1, is selected. Shift alone flattens the segment; Ctrl
        /// mirrors and Ctrl with Shift fits an arc.
        /// </summary>
        private void MovePolylineBezierEnd(Point newPosition, InputGesture gesture)
        {
            newPosition.X = (int)((newPosition.X - _currentBounds.Left +
                                      _left * _relationX) / _relationX);
            newPosition.Y = (int)((newPosition.Y - _currentBounds.Top +
                                      _top * _relationY) / _relationY);

            if (!IsControlPressed(gesture))
            {
                Adorner.EnableBezierAdornersUpdate();
                Adorner.SelectControlPoint(CurrentOperationPointPosition + 1, false);
            }

            if (IsShiftPressed(gesture) && !IsControlPressed(gesture))
            {
                var currSegment = _polyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;
                if (currSegment != null)
                {
                    _polyline.Segments[CurrentOperationPointPosition] = new Segment(currSegment.EndPoint.Clone());
                }
            }
            else
            {
                // As in the start-handle case, the snapshot decides whether to reuse the original
                // ControlPoint1 or build a default one.
                var segment = _initialPolyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;
                if (segment != null)
                {
                    var currSegment = _polyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;
                    if (currSegment != null)
                    {
                        currSegment.ControlPoint2 = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = newPosition.X, Y = newPosition.Y };
                    }
                    else
                        _polyline.Segments[CurrentOperationPointPosition] = new CubicBezierSegment
                            {
                                ControlPoint1 = segment.ControlPoint1.Clone(),
                                ControlPoint2 = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point {X = newPosition.X, Y = newPosition.Y},
                                EndPoint = _polyline.Segments[CurrentOperationPointPosition].EndPoint.Clone(),
                            };
                }
                else
                {
                    var currSegment = _polyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;
                    var previousPoint = CurrentOperationPointPosition > 0 ? _polyline.Segments[CurrentOperationPointPosition - 1].EndPoint : _polyline.StartPoint;
                    var endPoint = _polyline.Segments[CurrentOperationPointPosition].EndPoint;
                    var controlPoint2 = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = newPosition.X, Y = newPosition.Y };

                    if (currSegment != null)
                        currSegment.ControlPoint2 = controlPoint2;
                    else
                    {
                        // Default ControlPoint1 one fifth of the way from the previous point
                        // toward the end, with no offset. Previous (0,0) and end (100,50) give
                        // (20,10).
                        var firstControlPointX = previousPoint.X + (endPoint.X - previousPoint.X) / 5;
                        var firstControlPointY = previousPoint.Y + (endPoint.Y - previousPoint.Y) / 5;

                        var controlPoint1 = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = firstControlPointX, Y = firstControlPointY };
                        var point = _polyline.Segments[CurrentOperationPointPosition].EndPoint.Clone();

                        _polyline.Segments[CurrentOperationPointPosition] = new CubicBezierSegment()
                        {
                            EndPoint = point,
                            ControlPoint1 = controlPoint1,
                            ControlPoint2 = controlPoint2
                        };
                    }
                }

                if (IsControlPressed(gesture) && !IsShiftPressed(gesture))
                {
                    SyncControlPoints(false);
                }

                if (IsControlPressed(gesture) && IsShiftPressed(gesture))
                {
                    AproximateCircleWithBeziers(false);
                }
            }

            Adorner.UpdateSelectedControlPoints();
            UpdateBounds();
        }

        /// <summary>
        /// Shapes the end handle of the segment AddSegment just appended. The pointer is reflected
        /// through that segment's end point, so pulling past the new point places ControlPoint2
        /// behind it. End (40,20) and pointer (45,22) give (35,18).
        /// </summary>
        private void CreatePolylineBezierEnd(Point newPosition)
        {
            newPosition.X = (int)((newPosition.X - _currentBounds.Left +
                                      _left * _relationX) / _relationX);
            newPosition.Y = (int)((newPosition.Y - _currentBounds.Top +
                                      _top * _relationY) / _relationY);
            newPosition.X = _polyline.Segments[CurrentOperationPointPosition].EndPoint.X - newPosition.X + _polyline.Segments[CurrentOperationPointPosition].EndPoint.X;
            newPosition.Y = _polyline.Segments[CurrentOperationPointPosition].EndPoint.Y - newPosition.Y + _polyline.Segments[CurrentOperationPointPosition].EndPoint.Y;

            var bezierSegment = _polyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;
            if (bezierSegment != null)
            {
                bezierSegment.ControlPoint2 = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = newPosition.X, Y = newPosition.Y };
            }
            else
            {
                
                var currentSegment = _polyline.Segments[CurrentOperationPointPosition];
                var previousBezierSegment = CurrentOperationPointPosition > 0 ? _polyline.Segments[CurrentOperationPointPosition - 1] as CubicBezierSegment : null;
                // The first handle sits on the segment's start point. If the previous segment is
                // cubic, it is instead the reflection of that segment's second handle through the
                // shared point, which keeps the joint smooth.
                var firstHandlerPoint =
                    previousBezierSegment == null ? 
                        (CurrentOperationPointPosition > 0 ? _polyline.Segments[CurrentOperationPointPosition - 1].EndPoint.Clone() : Polyline.StartPoint.Clone()) :
                        new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point
                            { X = previousBezierSegment.EndPoint.X - previousBezierSegment.ControlPoint2.X + previousBezierSegment.EndPoint.X, Y = previousBezierSegment.EndPoint.Y - previousBezierSegment.ControlPoint2.Y + previousBezierSegment.EndPoint.Y };

                _polyline.Segments[CurrentOperationPointPosition] = new CubicBezierSegment
                {
                    ControlPoint1 = firstHandlerPoint,
                    ControlPoint2 = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = newPosition.X, Y = newPosition.Y },
                    EndPoint = currentSegment.EndPoint.Clone()
                };
            }

            Adorner.UpdateSelectedControlPoints();
            UpdateBounds();
        }

        /// <summary>
        /// Recomputes the handle opposite the one being dragged with MathHelper.FindOppositePoint,
        /// from the segment's start, its end and the dragged handle. The cast requires the segment
        /// to be cubic, which the callers ensure before calling.
        /// </summary>
        private void SyncControlPoints(bool isStart)
        {
            var s = (CubicBezierSegment)_polyline.Segments[CurrentOperationPointPosition];
            var startPoint = CurrentOperationPointPosition > 0 ? _polyline.Segments[CurrentOperationPointPosition - 1].EndPoint : _polyline.StartPoint;

            if (isStart)
            {
                var p = MathHelper.FindOppositePoint(startPoint.ToWindowsPoint(), s.EndPoint.ToWindowsPoint(), s.ControlPoint1.ToWindowsPoint());
                s.ControlPoint2 = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point(p.X, p.Y);
            }
            else
            {
                var p = MathHelper.FindOppositePoint(startPoint.ToWindowsPoint(), s.EndPoint.ToWindowsPoint(), s.ControlPoint2.ToWindowsPoint());
                s.ControlPoint1 = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point(p.X, p.Y);
            }

            Adorner.SelectControlPointsOfBezier(CurrentOperationPointPosition);

        }

        /// <summary>
        /// Replaces both handles with the values MathHelper computes from the segment's endpoints
        /// and the dragged handle, then selects both handles of that segment.
        /// </summary>
        private void AproximateCircleWithBeziers(bool isStart)
        {
            var s = (CubicBezierSegment)_polyline.Segments[CurrentOperationPointPosition];
            var startPoint = CurrentOperationPointPosition > 0 ? _polyline.Segments[CurrentOperationPointPosition - 1].EndPoint : _polyline.StartPoint;

            System.Windows.Point newControlPoint1, newControlPoint2;

            MathHelper.AproximateCircleWithBeziers(startPoint.ToWindowsPoint(),
                s.EndPoint.ToWindowsPoint(),
                isStart ? s.ControlPoint1.ToWindowsPoint() : s.ControlPoint2.ToWindowsPoint(),
                out newControlPoint1,
                out newControlPoint2);

            s.ControlPoint1 = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point(newControlPoint1.X, newControlPoint1.Y);
            s.ControlPoint2 = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point(newControlPoint2.X, newControlPoint2.Y);

            Adorner.SelectControlPointsOfBezier(CurrentOperationPointPosition);
        }

        /// <summary>
        /// Inverse of the input-to-point mapping. Point X 30 with _left 10, ratio 2 and bounds left
        /// 50 gives canvas X 90, which is then taken to the adorner layer and has the bounds
        /// correction removed, so it can be compared with raw pointer positions.
        /// </summary>
        private Point GetInputPositionFromModel(Infragistics.Prototypes.Model.Views.Controls.Shapes.Point point)
        {
            var t = _services.LayerServices.ModelViewToAdornerLayerTransformation;
            var bounds = BoundsHelper.GetBounds(Polyline);
            var output = point.ToWindowsPoint();
            output.X = (output.X - _left) * _relationX + bounds.Left;
            output.Y = (output.Y - _top) * _relationY + bounds.Top;

            output = t.Transform(output);

            return GetCorrectMousePositionInverse(output);

        }

        /// <summary>
        /// Subtracts the offset that GetCorrectMousePosition adds, returning to uncorrected
        /// coordinates.
        /// </summary>
        private Point GetCorrectMousePositionInverse(Point newPosition)
        {
            if (Polyline == null)
                return newPosition;

            var modelBounds = _services.TreeServices.GetModelBounds(Polyline);
            var bounds = BoundsHelper.GetBounds(Polyline);

            newPosition.X = newPosition.X - bounds.Left + modelBounds.Left;
            newPosition.Y = newPosition.Y - bounds.Top + modelBounds.Top;

            return newPosition;
        }

        /// <summary>
        /// Moves the dragged point and every other selected point by the same delta, measured from
        /// the snapshot. The selection therefore moves rigidly and repeated move events do not
        /// accumulate.
        /// </summary>
        private void MovePolylinePoint(Point newPosition, MouseGesture gesture)
        {
            var x = (int)((newPosition.X - _currentBounds.Left +
                                      _left * _relationX) / _relationX);

            var y = (int)((newPosition.Y - _currentBounds.Top +
                                      _top * _relationY) / _relationY);

            if ((gesture.Modifiers & ModifierKeys.Shift) != 0)
            {
                // Shift snapping applies only to the first or last point of an open polyline. It
                // anchors on the neighbouring point from the snapshot: the first segment's end for
                // point 0, or the point before the last one.
                if (CurrentOperationPointPosition == 0 || CurrentOperationPointPosition == _polyline.Segments.Count)
                {
                    if (!_polyline.IsClosed)
                    {
                        var start = CurrentOperationPointPosition == 0 ? 
                            _initialPolyline.Segments[0].EndPoint :
                            (CurrentOperationPointPosition > 1 ? _initialPolyline.Segments[_initialPolyline.Segments.Count - 2].EndPoint : _initialPolyline.StartPoint);

                        var point1 = GetInputPositionFromModel(start);
                        // Snapping is done in input coordinates against the raw pointer position,
                        // then scaled back by the zoom and the ratio. At zoom 200 (factor 2) with
                        // ratio 2, a 40-pixel offset becomes 10 point units.
                        newPosition = BezierUtils.GetShiftPoint(new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point(point1), new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point(gesture.MousePosition)).ToWindowsPoint();
                        var zoom = _services.ViewportServices.Zoom / 100.0;
                        x = (int)(start.X + (newPosition.X -  point1.X) / zoom / _relationX);
                        y = (int)(start.Y + (newPosition.Y - point1.Y) / zoom / _relationY);
                    }
                }
            }

            // Snapshot position of the dragged point; the delta is taken from it, not from the
            // point's current position.
            var previousPoint = CurrentOperationPointPosition == 0 ? _initialPolyline.StartPoint : _initialPolyline.Segments[CurrentOperationPointPosition - 1].EndPoint;

            var deltaX = x - previousPoint.X;
            var deltaY = y - previousPoint.Y;
            
            if (!Adorner.SelectedControlPoints.Contains(CurrentOperationPointPosition))
            {
                // A drag on an unselected point first makes it the only selection, so only that
                // point moves.
                Adorner.SelectControlPoint(CurrentOperationPointPosition, false);
            }

            var newPositions = GetNewPositions(Adorner.SelectedControlPoints, deltaX, deltaY);

            _polyline.MovePointsTo(Adorner.SelectedControlPoints, newPositions);

            Adorner.UpdateSelectedControlPoints();
            UpdateBounds();
        }

        /// <summary>
        /// Maps each selected index to its snapshot position (index 0 is the start point, index i
        /// is Segments[i-1].EndPoint) and adds the delta, keeping the selection's order for
        /// MovePointsTo.
        /// </summary>
        private List<Infragistics.Prototypes.Model.Views.Controls.Shapes.Point> GetNewPositions(IEnumerable<int> selectedControlPoints, double dx, double dy)
        {
            return selectedControlPoints.Select(selectedControlPoint =>
                    selectedControlPoint == 0 ? 
                        _initialPolyline.StartPoint : 
                        _initialPolyline.Segments[selectedControlPoint - 1].EndPoint).Select(point => new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point(point.X + dx, point.Y + dy)).ToList();

        }

        /// <summary>
        /// Double-clicking the line of an open or curve polyline, away from any handle, inserts a
        /// point there and selects it. Any other double click, including one on empty space, ends
        /// the session.
        /// </summary>
        private void OnDoubleClick(object sender, ExecutedToolEventArgs e)
        {
            var gesture = (GestureData)e.Parameter;
            var g = (MouseGesture)gesture.InputGesture;
            if (gesture.ModelItem == null)
            {
                ExitTask(e);
                return;
            }

            var polyline = Adorner.AdornedModel as Polyline;
            var models = new List<DataObject>(Services.ModelViewServices.GetModelsAt(g.MouseHostPosition));
            
            if (polyline != null)
            {
                if ((polyline.Type == ShapeType.LineOpen || polyline.Type == ShapeType.Curve))
                {
                    if (models.Contains(Adorner.AdornedModel))
                    {
                        //only if click is on line!
                        var hitTest = Adorner.HitTest(g.MouseHostPosition);
                        // A double click on a handle is ignored, neither inserting a point nor
                        // exiting.
                        if (hitTest.Action != InteractiveOperation.None)
                            return;

                        var insertedPoint = InsertPoint(g.GetPosition(Adorner));
                        Adorner.Update();
                        Adorner.SelectControlPoint(insertedPoint, false);
                        gesture.Handled = true;
                        return;
                    }
                }
            }

            ExitTask(e);
        }

        /// <summary>
        /// Finds the segment nearest to a point in adorner coordinates and inserts a new point on
        /// it, returning the new point's index, or -1 when the nearest segment is more than 10
        /// units away. All distances are measured after removing the zoom and mapping the points
        /// into bounds-relative space.
        /// </summary>
        private int InsertPoint(Point point)
        {
            var left = 0;
            int right = 0, top, down = 0;
            top = 0;
            Polyline.GetLimits(Polyline, ref left, ref top, ref right, ref down);

            var bounds = BoundsHelper.GetBounds(Polyline);

            // Removes the zoom; at zoom 200, (80,40) becomes (40,20).
            point.X = point.X * (100.0/this.Services.ViewportServices.Zoom);
            point.Y = point.Y * (100.0 / this.Services.ViewportServices.Zoom);
            
            // Local scale ratios computed the same way as in InitializeOperation, except that the
            // bounds size is used without the minimum of 1.
            var localRelationX = (double)bounds.Width / (double)Math.Max(Math.Abs(right - left), 1);
            var localRelationY = (double)bounds.Height / (double)Math.Max(Math.Abs(down - top), 1);

            Infragistics.Prototypes.Model.Views.Controls.Shapes.Point foundA;
            Infragistics.Prototypes.Model.Views.Controls.Shapes.Point foundB;
            int minDistancePosition = 0;

            foundA = Polyline.StartPoint;
            foundB = Polyline.Segments[0].EndPoint;

            Infragistics.Prototypes.Model.Views.Controls.Shapes.Point poin;
            double tPositionFounded;
            double tPosition;

            // The first segment is measured from the start point; the loop then measures each
            // later segment from the end of the one before it.
            var minDistance = GetDistance(point, Interpolate(Polyline.StartPoint, localRelationX, localRelationY, top, left).ToWindowsPoint(), Interpolate(Polyline.Segments[0], localRelationX, localRelationY, top, left), out poin, out tPositionFounded);


            for (var i = 0; i < Polyline.Segments.Count - 1; i++)
            {
                var distance = GetDistance(point,
                    Interpolate(Polyline.Segments[i].EndPoint, localRelationX, localRelationY, top, left).ToWindowsPoint(), 
                    Interpolate(Polyline.Segments[i + 1], localRelationX, localRelationY, top, left), out poin, out tPosition);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    minDistancePosition = i + 1;
                    foundA = Polyline.Segments[i].EndPoint;
                    foundB = Polyline.Segments[i + 1].EndPoint;
                    tPositionFounded = tPosition;
                }
            }

            // Too far from every segment: nothing is inserted and -1 is returned.
            if (minDistance > 10)
            {
                return -1;
            }

            CubicBezierSegment closestSegment = null;

            if (minDistancePosition != Polyline.Segments.Count)
            {
                closestSegment = Polyline.Segments[minDistancePosition] as CubicBezierSegment;
            }

            if (closestSegment != null)
            {
                this.Services.ExecuteInsideTransaction("Insert Bezier", () =>
                {
                    Infragistics.Prototypes.Model.Views.Controls.Shapes.Point endPoint;
                    CubicBezierSegment firstSegment;
                    CubicBezierSegment secondSegment;

                    Infragistics.Prototypes.Model.Views.Controls.Shapes.Point pp;

                    // A cubic segment is split at the nearest curve parameter: the existing
                    // segment becomes the first half and the second half is inserted right after
                    // it. Its end, now the split point, stays at point index minDistancePosition +
                    // 1.
                    BezierUtils.DivideBezier(closestSegment, foundA, tPositionFounded, out pp, out firstSegment, out endPoint, out secondSegment);

                    closestSegment.ControlPoint1 = firstSegment.ControlPoint1.Clone();
                    closestSegment.ControlPoint2 = firstSegment.ControlPoint2.Clone();
                    closestSegment.EndPoint.X = firstSegment.EndPoint.X;
                    closestSegment.EndPoint.Y = firstSegment.EndPoint.Y;

                    Polyline.Segments.Insert(minDistancePosition + 1, secondSegment);
                });
            }
            else
            {
                // A straight segment: the point is mapped back into point coordinates and
                // projected onto the segment's line, then inserted as a new straight segment in
                // front of the found one.
                point.X = point.X/localRelationX;
                point.Y = point.Y / localRelationY;

                point.X = point.X + left;
                point.Y = point.Y + top;

                var pointToInsert = CalculateProjection(point, new Point(foundA.X, foundA.Y), new Point(foundB.X, foundB.Y));
                
                this.Services.ExecuteInsideTransaction("Insert Point", () =>
                {
                    Polyline.Segments.Insert(minDistancePosition, new Infragistics.Prototypes.Model.Views.Controls.Shapes.Segment(new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = pointToInsert.X, Y = pointToInsert.Y }));
                });
            }

            // The inserted segment's end is point minDistancePosition + 1, since point i is
            // Segments[i-1].EndPoint.
            return minDistancePosition + 1;
        }

        /// <summary>
        /// With a point selected (a non-negative selected position), Down nudges that point by 1
        /// unit; otherwise the selected elements move down inside a "MoveDown" transaction.
        /// </summary>
        private void OnDown(object sender, ExecutedToolEventArgs e)
        {
            if (Adorner.GetSelectedPosition() >= 0)
            {
                MovePoint(0, 1);
                return;
            }

            _services.ExecuteInsideTransaction("MoveDown",
                                               () => _services.MoveDown(_services.SelectionServices.Selection, true));
        }

        /// <summary>
        /// Shift variant: nudges a selected point by 10 units, otherwise moves the selection with
        /// false as the second argument.
        /// </summary>
        private void OnDownLarge(object sender, ExecutedToolEventArgs e)
        {
            if (Adorner.GetSelectedPosition() >= 0)
            {
                MovePoint(0, 10);
                return;
            }

            _services.ExecuteInsideTransaction("MoveDown",
                                               () => _services.MoveDown(_services.SelectionServices.Selection, false));
        }

        /// <summary>
        /// Right arrow: 1 unit for a selected point, otherwise moves the selection right.
        /// </summary>
        private void OnRight(object sender, ExecutedToolEventArgs e)
        {
            if (Adorner.GetSelectedPosition() >= 0)
            {
                MovePoint(1, 0);
                return;
            }

            _services.ExecuteInsideTransaction("MoveRight",
                                               () => _services.MoveRight(_services.SelectionServices.Selection, true));
        }

        /// <summary>
        /// Shift with right arrow: 10 units for a selected point.
        /// </summary>
        private void OnRightLarge(object sender, ExecutedToolEventArgs e)
        {
            if (Adorner.GetSelectedPosition() >= 0)
            {
                MovePoint(10, 0);
                return;
            }

            _services.ExecuteInsideTransaction("MoveRight",
                                               () => _services.MoveRight(_services.SelectionServices.Selection, false));
        }

        /// <summary>
        /// Left arrow: 1 unit left for a selected point, otherwise moves the selection left.
        /// </summary>
        private void OnLeft(object sender, ExecutedToolEventArgs e)
        {
            if (Adorner.GetSelectedPosition() >= 0)
            {
                MovePoint(-1, 0);
                return;
            }

            _services.ExecuteInsideTransaction("MoveLeft",
                                               () => _services.MoveLeft(_services.SelectionServices.Selection, true));
        }

        /// <summary>
        /// Shift with left arrow: 10 units left for a selected point.
        /// </summary>
        private void OnLeftLarge(object sender, ExecutedToolEventArgs e)
        {
            if (Adorner.GetSelectedPosition() >= 0)
            {
                MovePoint(-10, 0);
                return;
            }

            _services.ExecuteInsideTransaction("MoveLeft",
                                               () => _services.MoveLeft(_services.SelectionServices.Selection, false));
        }

        /// <summary>
        /// Up arrow: 1 unit up for a selected point, otherwise moves the selection up.
        /// </summary>
        private void OnUp(object sender, ExecutedToolEventArgs e)
        {
            if (Adorner.GetSelectedPosition() >= 0)
            {
                MovePoint(0, -1);
                return;
            }

            _services.ExecuteInsideTransaction("MoveUp",
                                               () => _services.MoveUp(_services.SelectionServices.Selection, true));
        }

        /// <summary>
        /// Shift with up arrow: 10 units up for a selected point; otherwise the selection is moved
        /// without an enclosing transaction.
        /// </summary>
        private void OnUpLarge(object sender, ExecutedToolEventArgs e)
        {
            if (Adorner.GetSelectedPosition() >= 0)
            {
                MovePoint(0, -10);
                return;
            }

            _services.MoveUp(_services.SelectionServices.Selection, false);
        }

        /// <summary>
        /// Runs a complete edit in one transaction: snapshot, move the selected point by the
        /// offset, refresh bounds and reset the operation state. EndOperation inside it also
        /// commits any transaction still held in _currentTransaction.
        /// </summary>
        private void MovePoint(double dx, double dy)
        {
            _services.ExecuteInsideTransaction("MoveLeft",
                                                 () =>
                                                 {
                                                     InitializeOperation();
                                                     var position = Adorner.GetSelectedPosition();
                                                     Polyline.MovePointBy(position, dx, dy);
                                                     UpdateBounds();
                                                     EndOperation();
                                                 });
        }

        /// <summary>
        /// Distance from a point to one segment. Cubic segments use BezierUtils and also return the
        /// nearest point and its curve parameter. Straight segments return a null nearest point and
        /// a parameter of -1.
        /// </summary>
        private static double GetDistance(Point point, Point segmentStart, Segment segment, out Infragistics.Prototypes.Model.Views.Controls.Shapes.Point closestPoint, out double tPosition)
        {
            var bezierSegment = segment as CubicBezierSegment;
            if (bezierSegment != null)
            {
                return BezierUtils.DistancePointToBezier(new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point(segmentStart),
                    bezierSegment,
                    new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point(point),
                    out closestPoint, out tPosition);
            }
            else
            {
                closestPoint = null;
                tPosition = -1;
                return GetDistance(point, segmentStart, segment.EndPoint.ToWindowsPoint());
            }
        }

        /// <summary>
        /// Distance from a point to the straight segment A-B. If the projection falls before A or
        /// beyond B, it is the distance to that endpoint; otherwise it is the perpendicular
        /// distance. With A (0,0) and B (10,0), P (5,3) gives 3 and P (-4,3) gives 5. A zero-length
        /// segment returns the distance to A.
        /// </summary>
        private static double GetDistance(Point point, Point pointA, Point pointB)
        {
            var px = point.X - pointA.X;
            var py = point.Y - pointA.Y;

            var dx = pointB.X - pointA.X;
            var dy = pointB.Y - pointA.Y;

            if (Polyline.Distance(pointA, pointB) == 0)
                return Polyline.Distance(point, pointA);

            var dotprod = px * dx + py * dy;

            if (dotprod < 0)
            {
                return Math.Sqrt(Math.Pow((point.X - pointA.X), 2) + Math.Pow(point.Y - pointA.Y, 2));
            }

            px = point.X - pointB.X;
            py = point.Y - pointB.Y;

            dx = -dx;
            dy = -dy;

            dotprod = px * dx + py * dy;

            if (dotprod < 0)
            {
                return Math.Sqrt(Math.Pow((point.X - pointB.X), 2) + Math.Pow(point.Y - pointB.Y, 2));
            }

            return Math.Abs(
                (point.X * (pointA.Y - pointB.Y) + point.Y * (pointB.X - pointA.X) + (pointA.X * pointB.Y - pointB.X * pointA.Y)) /
                Math.Sqrt(Math.Pow(pointB.X - pointA.X, 2) + Math.Pow(pointB.Y - pointA.Y, 2)));
        }

        /// <summary>
        /// Projects a point onto the infinite line through point1 and point2, with shortcuts for
        /// vertical and horizontal lines. The parameter t is not clamped, so the result can lie
        /// beyond either end. For A (0,0), B (10,10) and P (10,0): t = 10 / 200 = 0.5, giving
        /// (5,5).
        /// </summary>
        private static Point CalculateProjection(Point point, Point point1, Point point2)
        {
            if (point1.X == point2.X)
            {
                return new Point { X = point1.X, Y = point.Y };
            }
            else if (point1.Y == point2.Y)
            {
                return new Point { X = point.X, Y = point1.Y };
            }

            var vector1 = new Point(point.X - point1.X, point.Y - point1.Y);
            var edge1Vector = new Point(point2.X - point1.X, point2.Y - point1.Y);

            var edge1Length = Math.Pow(edge1Vector.X, 2) + Math.Pow(edge1Vector.Y, 2);

            var tDotproduct = vector1.X * edge1Vector.X + vector1.Y * edge1Vector.Y;

            var t = tDotproduct / edge1Length;

            return new Point { X = point1.X + edge1Vector.X * t, Y = point1.Y + edge1Vector.Y * t };
        }

        /// <summary>
        /// Maps a point into bounds-relative space by removing the limits and scaling. X 30 with
        /// left 10 and ratio 2 gives 40.
        /// </summary>
        private Infragistics.Prototypes.Model.Views.Controls.Shapes.Point Interpolate(Infragistics.Prototypes.Model.Views.Controls.Shapes.Point point, double relationX, double relationY, int top, int left)
        {
            return new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point(
                (point.X - left) * relationX,
                (point.Y - top) * relationY);
        }

        /// <summary>
        /// Applies the same mapping to a segment: all three points of a cubic segment, or only the
        /// end of a straight one.
        /// </summary>
        private Segment Interpolate(Segment segment, double relationX, double relationY, int top, int left)
        {
            var s = segment as CubicBezierSegment;
            if (s != null)
            {
                return new CubicBezierSegment
                {
                    ControlPoint1 = Interpolate(s.ControlPoint1, relationX, relationY, top, left),
                    ControlPoint2 = Interpolate(s.ControlPoint2, relationX, relationY, top, left),
                    EndPoint = Interpolate(s.EndPoint, relationX, relationY, top, left)
                };
            }
            return new Segment(Interpolate(segment.EndPoint, relationX, relationY, top, left));
        }
        #endregion // Private Methods
    }
}
