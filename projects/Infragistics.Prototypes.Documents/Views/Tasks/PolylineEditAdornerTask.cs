/*
 * Runs the interactive edit mode for one polyline shape. It subscribes to keyboard and mouse
 * gestures and turns them into edits of the polyline model's start point and segments: moving
 * vertices, extending either end, dragging or creating cubic Bezier handles, inserting points on
 * double-click, closing the shape, deleting points and nudging with arrow keys. Pointer positions
 * go from input space to model-view space, are shifted by the gap between the tree's model bounds
 * and the element's own bounds, then scaled into the polyline's point space with the _left/_top
 * limits and _relationX/_relationY ratios from InitializeOperation. A drag snapshots state in
 * InitializeOperation, opens an undo transaction in BeginOperation, applies moves through
 * ExecuteAction and commits in EndOperation; UpdateBounds rewrites the element bounds after each
 * edit. Initialize disables the selection, rotate and single-selection policies and hides the
 * property editor adorner, and ExitTask restores them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Designers.Input;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Designers.Features;
using System.Globalization;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Designers;
using IAdorner = Infragistics.Designers.Features.IAdorner;
using Point = Infragistics.Prototypes.Model.Views.Controls.Shapes.Point;

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    /// <summary>
    /// Specifies the boundaries for a polyline element.
    /// </summary>
    public class PolylineEditAdornerTask : BaseTask
    {
        #region fields

        /// <summary>
        /// Supplies the edit adorner. The Adorner property reads its ActiveAdorner on first access
        /// and caches it in _adorner.
        /// </summary>
        private readonly PolylineEditionAdornerProvider _adornerProvider;
        private readonly ViewDesignerServices _services;

        /// <summary>
        /// Cached result of _adornerProvider.ActiveAdorner. Once non-null it is never re-read, so
        /// the task stays bound to the first active adorner it saw.
        /// </summary>
        private PolylineEditionAdorner _adorner;
        /// <summary>
        /// Polyline being edited. When null, the Polyline property falls back to the adorner's
        /// adorned model. ExitTask clears it so the next access reads the adorned model again.
        /// </summary>
        private Polyline _polyline;
        /// <summary>
        /// Clone taken by InitializeOperation at the start of an operation. Drag handlers measure
        /// offsets from it and read each segment's original Bezier handles from it rather than from
        /// the live model. EndOperation sets it back to null, so it is only valid while an
        /// operation runs.
        /// </summary>
        private Polyline _initialPolyline;
        /// <summary>
        /// Ratio of the element's bounds width to the horizontal span of the polyline's point
        /// coordinates, with _relationY as the vertical counterpart. Converting a model-view
        /// position to point space divides by it. Example: bounds Left 100, width 200, points
        /// spanning x 10..110 give a ratio of 2, and a pointer at model-view x 160 maps to (160 -
        /// 100 + 10 * 2) / 2 = 40.
        /// </summary>
        private double _relationX;
        private double _relationY;
        /// <summary>
        /// True between BeginOperation and EndOperation, while an undo transaction is open.
        /// Hold-move input goes to ExecuteAction when it is set and to the whole-shape move helper
        /// when it is not.
        /// </summary>
        private bool _operationOpen;
        /// <summary>
        /// Which part of the polyline the current drag edits. None means no target has been picked
        /// yet, which is what makes OnPressHoldAndMove hit-test only on the first movement of a
        /// drag.
        /// </summary>
        private InteractiveOperation _currentAction = InteractiveOperation.None;
        /// <summary>
        /// Undo transaction opened by BeginOperation and committed and disposed by EndOperation. It
        /// is null whenever no operation is open.
        /// </summary>
        private IDataTransaction _currentTransaction;
        /// <summary>
        /// Bounds most recently written to the element by SetResizedBounds. Pointer-to-point-space
        /// conversions use its Left and Top as the origin.
        /// </summary>
        private Bounds _currentBounds;
        /// <summary>
        /// Element bounds captured by InitializeOperation. UpdateBounds resizes from them and
        /// passes them as the min/max limits to SetResizedBounds.
        /// </summary>
        private Bounds _initialBounds;
        /// <summary>
        /// Helper from the view services that drives a whole-shape move when a drag starts on the
        /// polyline body rather than on a handle.
        /// </summary>
        private readonly InteractiveOperationHelper _interactiveOperationHelper;
        /// <summary>
        /// Latched by CanDrawBezier once the hold-move tolerance has elapsed.
        /// ResetBezierToleranceTimer clears it together with the timestamp below.
        /// </summary>
        private bool _isBezierAllowed;
        /// <summary>
        /// Time of the first hold-move after a segment was added, or null before any such move.
        /// </summary>
        private DateTime? _timeFirstBezierMovement;
        /// <summary>
        /// Left and top limits reported by Polyline.GetLimits for the current points. They act as
        /// the origin of point space when positions are mapped to and from model-view space.
        /// </summary>
        private int _left;
        private int _top;
        /// <summary>
        /// Set when a left press added a segment. The following left-button-up uses it to run one
        /// deferred hit test that selects the new vertex.
        /// </summary>
        private bool _justAddedSegment;
        /// <summary>
        /// The four policy fields are filled lazily by their matching properties from the container
        /// services.
        /// </summary>
        private PolylineEditionAdornerPolicy _polylineEditionAdornerPolicy;
        private ExplicitSelectionPolicy _explicitSelectionPolicy;
        private PolylineSingleSelectionPolicy _polylineSingleSelectionPolicy;
        private RotateAdornerPolicy _rotateAdornerPolicy;

        #endregion fields

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PolylineEditAdornerTask"/> class.
        /// </summary>
        /// <param name="services">The view services.</param>
        /// <param name="adornerProvider">The adorner provider.</param>
        public PolylineEditAdornerTask(ViewDesignerServices services, PolylineEditionAdornerProvider adornerProvider)
        {
            // Only the services and provider are stored here. The adorner, the polyline and the
            // policies are resolved lazily on first use.
            _adornerProvider = adornerProvider;
            _services = services;
            _interactiveOperationHelper = services.InteractiveOperationHelper;

            // Each input binds to one handler. Delete and Back share OnElementDeleted, plain
            // arrows nudge by 1 unit and Shift arrows by 10.
            SubscribeAndActivate(BaseTask.ControlKeyDownInput, OnControlPressed);
            SubscribeAndActivate(BaseTask.ControlKeyUpInput, OnControlKeyUp);
            SubscribeAndActivate(BaseTask.EscapeKeyInput, OnEscapePressed);
            SubscribeAndActivate(BaseTask.EnterKeyDownInput, this.OnEnterPressed);
            SubscribeAndActivate(BaseTask.DeleteKeyInput, this.OnElementDeleted);
            SubscribeAndActivate(BaseTask.BackKeyInput, this.OnElementDeleted);
            SubscribeAndActivate(BaseTask.LeftButtonDownInput, OnLeftButtonDown);
            SubscribeAndActivate(BaseTask.LeftButtonUpInput, OnLeftButtonUp);
            SubscribeAndActivate(BaseTask.DoubleClickInput, OnDoubleClick);
            SubscribeAndActivate(BaseTask.PressHoldMoveInput, OnPressHoldAndMove);
            SubscribeAndActivate(BaseTask.HoldMoveInput, OnHoldMove);
            SubscribeAndActivate(BaseTask.ReleaseInput, OnRelease);
            SubscribeAndActivate(BaseTask.MoveInput, OnMouseMove);
            SubscribeAndActivate(BaseTask.UpInput, this.OnUp);
            SubscribeAndActivate(BaseTask.ShiftUpKeyInput, this.OnUpLarge);
            SubscribeAndActivate(BaseTask.LeftInput, this.OnLeft);
            SubscribeAndActivate(BaseTask.ShiftLeftKeyInput, this.OnLeftLarge);
            SubscribeAndActivate(BaseTask.RightInput, this.OnRight);
            SubscribeAndActivate(BaseTask.ShiftRightKeyInput, this.OnRightLarge);
            SubscribeAndActivate(BaseTask.DownInput, this.OnDown);
            SubscribeAndActivate(BaseTask.ShiftDownKeyInput, this.OnDownLarge);

            // Any selection change runs ExitTask, so selecting something else ends editing and
            // restores the policies and the property editor adorner.
            _services.SelectionServices.SelectionChanged += OnSelectionChanged;
        }

        #endregion constructor

        #region public properties

        /// <summary>
        /// Gets the policy for the adorner for editing polylines.
        /// </summary>
        /// <value>The polyline editing adorner policy.</value>
        public PolylineEditionAdornerPolicy PolylineEditionAdornerPolicy
        {
            get
            {
                // Resolved from the container on first access and cached in the backing field; the
                // other three policy properties below work the same way.
                return _polylineEditionAdornerPolicy ?? (_polylineEditionAdornerPolicy = _services.ContainerServices.GetExportedValue<PolylineEditionAdornerPolicy>());
            }
        }

        /// <summary>
        /// Gets the explicit selection policy.
        /// </summary>
        /// <value>The explicit selection policy.</value>
        public ExplicitSelectionPolicy ExplicitSelectionPolicy
        {
            get
            {
                return _explicitSelectionPolicy ?? (_explicitSelectionPolicy = _services.ContainerServices.GetExportedValue<ExplicitSelectionPolicy>());
            }
        }

        /// <summary>
        /// Gets the polyline selection policy.
        /// </summary>
        /// <value>The polyline selection policy.</value>
        public PolylineSingleSelectionPolicy PolylineSingleSelectionPolicy
        {
            get
            {
                return _polylineSingleSelectionPolicy ?? (_polylineSingleSelectionPolicy = _services.ContainerServices.GetExportedValue<PolylineSingleSelectionPolicy>());
            }
        }

        /// <summary>
        /// Gets the rotates adorner policy.
        /// </summary>
        /// <value>The rotates adorner policy.</value>
        public RotateAdornerPolicy RotateAdornerPolicy
        {
            get
            {
                return _rotateAdornerPolicy ?? (_rotateAdornerPolicy = _services.ContainerServices.GetExportedValue<RotateAdornerPolicy>());
            }
        }

        #endregion public properties

        #region protected properties

        /// <summary>
        /// Gets or sets the polyline.
        /// </summary>
        /// <value>The polyline.</value>
        protected Polyline Polyline
        {
            get
            {
                // Falls back to the adorned model while no polyline is set. The cast throws if the
                // adorned model is not a Polyline.
                if (_polyline == null && Adorner != null)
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

        /// <summary>
        /// Gets the services.
        /// </summary>
        /// <value>The services.</value>
        protected ViewDesignerServices Services
        {
            get { return _services; }
        }

        /// <summary>
        /// Gets the current bounds.
        /// </summary>
        /// <value>The current bounds.</value>
        protected Bounds CurrentBounds
        {
            get { return _currentBounds; }
        }

        /// <summary>
        /// Gets the adorner.
        /// </summary>
        /// <value>The adorner.</value>
        protected PolylineEditionAdorner Adorner
        {
            // A null ActiveAdorner is not cached, so the provider is asked again on the next
            // access until it returns an adorner.
            get { return _adorner ?? (_adorner = _adornerProvider.ActiveAdorner); }
        }

        /// <summary>
        /// Gets or sets the current operation point position.
        /// </summary>
        /// <value>The current operation point position.</value>
        protected int CurrentOperationPointPosition { get; set; }

        /// <summary>
        /// Gets or sets the current action.
        /// </summary>
        /// <value>The action to perform.</value>
        protected InteractiveOperation CurrentAction
        {
            get { return _currentAction; }
            set { _currentAction = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a move operation is performed.
        /// </summary>
        /// <value><c>true</c> if an operation is going on; otherwise, <c>false</c>.</value>
        protected bool OperationOpen
        {
            get { return _operationOpen; }
            set { _operationOpen = value; }
        }

        #endregion protected properties

        #region public methods

        /// <summary>
        /// Initializes the task.
        /// </summary>
        /// <param name="model">The model.</param>
        public void Initialize(Polyline model = null)
        {
            // Resets per-task state first, so values from a previous edit session cannot leak into
            // this one.
            InitializeTask();

            // These policies are disabled for the whole session so clicks on the shape go to this
            // task instead of reselecting or rotating. ExitTask enables them again.
            ExplicitSelectionPolicy.Disable();
            RotateAdornerPolicy.Disable();
            PolylineSingleSelectionPolicy.Disable();

            // With no model passed, Polyline resolves to the adorner's adorned model instead.
            if (model != null)
            {
                Polyline = model;
            }

            // Takes the initial snapshot and scale ratios. It dereferences Polyline, so either the
            // model argument or the adorner must supply a polyline at this point.
            InitializeOperation();

            // The property editor adorner stays hidden while points are being edited, and ExitTask
            // shows it again.
            _services.AdornerHandlingServices.HideAdorner("PropertyEditorAdorner");
        }

        #endregion public methods

        #region protected methods

        /// <summary>
        /// Initializes the task.
        /// </summary>
        protected virtual void InitializeTask()
        {
            // Setting Polyline to null makes the next read fall back to the adorner's adorned
            // model.
            Polyline = null;
            _currentAction = InteractiveOperation.None;
            _currentBounds = null;
            _left = 0;
            _top = 0;
            _initialPolyline = null;
            _operationOpen = false;
            // A ratio of 1 is the identity scale, used until InitializeOperation measures the real
            // one.
            _relationX = 1;
            _relationY = 1;
        }

        /// <summary>
        /// Exits from the task.
        /// </summary>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        protected virtual void ExitTask(ExecutedToolEventArgs e = null)
        {
            // Clears the point selection while the adorner is still attached, before the policies
            // take over again.
            if (Adorner != null)
            {
                Adorner.ClearSelectedPoints();
            }

            // Commits any transaction still open, so an edit in progress is kept rather than
            // discarded when the task exits.
            EndOperation();
            PolylineEditionAdornerPolicy.DeactivateCurrentItem();
            ExplicitSelectionPolicy.Enable();
            PolylineSingleSelectionPolicy.Enable();
            RotateAdornerPolicy.Enable();
            // Clears the cached polyline so a later session resolves it from the adorner again.
            _polyline = null;

            // Marks the triggering gesture as handled when exiting from input, so no other task
            // reacts to the same key or click.
            if (e != null)
            {
                ((GestureData)e.Parameter).Handled = true;
            }

            _services.AdornerHandlingServices.ShowAdorner("PropertyEditorAdorner");
        }

        /// <summary>
        /// Resets the bezier tolerance timer.
        /// </summary>
        protected void ResetBezierToleranceTimer()
        {
            // Called on release so the next added segment starts a fresh tolerance window.
            _isBezierAllowed = false;
            _timeFirstBezierMovement = null;
        }

        /// <summary>
        /// Determines whether this instance can draw bezier.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can draw bezier; otherwise, <c>false</c>.
        /// </returns>
        protected bool CanDrawBezier()
        {
            // The first call records a timestamp and returns false. Later calls return false until
            // 120 ms have passed, then latch _isBezierAllowed and return true until
            // ResetBezierToleranceTimer. Example: hold-moves at 0, 50 and 130 ms return false,
            // false, true, and every later call returns true.
            if (!_isBezierAllowed)
            {
                if (_timeFirstBezierMovement == null)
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
        /// Executes after the mouse move.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        protected virtual void OnMouseMove(object sender, ExecutedToolEventArgs e)
        {
            // Only previews the next segment. Nothing changes in the model here.
            if (Adorner == null || Polyline == null)
            {
                return;
            }

            // The preview follows the pointer only while the adorner's creation line is on.
            if (!Adorner.IsCreationLineEnabled())
            {
                return;
            }

            var args = (GestureData)e.Parameter;
            var gesture = (MouseGesture)args.InputGesture;
            // Maps the pointer from input space into model-view canvas space.
            Matrix mat = _services.LayerServices.InputToModelViewCanvasTransformation;

            var newPositionInModelView = mat.Transform(gesture.MousePosition);
            newPositionInModelView = GetCorrectMousePosition(newPositionInModelView);

            // A selected position of 0 means the start point is being extended; any other position
            // means the end is.
            var selectedPointIsStart = Adorner.GetSelectedPosition() == 0;

            // With Shift held, GetShiftPosition returns a point-space position constrained
            // relative to the anchor vertex. The next two lines map it back to model-view space
            // with x * ratio + bounds.Left - _left * ratio. Example: point x 40, ratio 2, _left
            // 10, Left 100 gives 80 + 100 - 20 = 160.
            if ((gesture.Modifiers & ModifierKeys.Shift) != 0)
            {
                newPositionInModelView = GetShiftPosition(newPositionInModelView, selectedPointIsStart);

                newPositionInModelView.X = newPositionInModelView.X * _relationX + _currentBounds.Left - _left * _relationX;
                newPositionInModelView.Y = newPositionInModelView.Y * _relationY + _currentBounds.Top - _top * _relationY;
            }

            if (Adorner.IsCreationLineEnabled())
            {
                // Moves the preview end of the creation line to the computed position.
                Adorner.MoveCreationPoint(newPositionInModelView);
            }
        }

        /// <summary>
        /// Gets the correct mouse position.
        /// </summary>
        /// <param name="newPosition">The new position.</param>
        /// <returns>The new position.</returns>
        protected System.Windows.Point GetCorrectMousePosition(System.Windows.Point newPosition)
        {
            // Without a polyline there is no offset to apply, so the position is returned
            // unchanged.
            if (Polyline == null)
            {
                return newPosition;
            }

            // Adds the gap between the element's own bounds and the bounds the tree services
            // report for it. Example: element Left 100 and tree Left 90 add 10 to X.
            // GetCorrectMousePositionInverse subtracts the same gap.
            var rectBound = _services.TreeServices.GetModelBounds(Polyline);
            var bounds = BoundsHelper.GetBounds(Polyline);
            newPosition.X += bounds.Left - rectBound.Left;
            newPosition.Y += bounds.Top - rectBound.Top;

            return newPosition;
        }

        /// <summary>
        /// Executes after the Left button is down
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        protected virtual void OnLeftButtonDown(object sender, ExecutedToolEventArgs e)
        {
            // Hit-tests the adorner at the click position before deciding what the press means.
            var args = (GestureData)e.Parameter;
            var gesture = (MouseGesture)args.InputGesture;
            var pick = Adorner.HitTest(gesture.MouseHostPosition);

            if (Polyline == null)
            {
                return;
            }

            // Closes the shape when it has segments, the adorner allows closing and Control is not
            // held. Inside one "InsertPoint" transaction a segment back to a copy of the start
            // point is appended and Close is called.
            if (Polyline.Segments.Count > 0 && Adorner.AllowClose() && ((gesture.Modifiers & ModifierKeys.Control) == 0))
            {
                _services.ExecuteInsideTransaction("InsertPoint", () =>
                {
                    // If the start vertex was the selected end, the last segment's index is
                    // selected instead once the shape is closed.
                    var oldPosition = Adorner.GetSelectedPosition();
                    Polyline.Segments.Add(new Segment(Polyline.StartPoint.Clone()));
                    Polyline.Close();

                    if (oldPosition == 0)
                    {
                        Adorner.SelectControlPoint(Polyline.Segments.Count - 1, false);
                    }
                });

                // A closed shape needs neither the close indicator nor the creation preview.
                Adorner.HideCloseAdorner();
                Adorner.HideCreationPoint();
            }
            else if (pick.Action == InteractiveOperation.MovePoint)
            {
                int position;
                // A press on a vertex handle hides the creation preview so it does not appear
                // while the vertex is dragged.
                if (int.TryParse(pick.Position, out position))
                {
                    Adorner.HideCreationPoint();
                }
            }
            else if (pick.Action == InteractiveOperation.MovePolylineBezierStart || pick.Action == InteractiveOperation.MovePolylineBezierEnd)
            {
                // A press on a Bezier handle disables the creation point for the whole handle
                // drag. OnLeftButtonUp and OnRelease enable it again.
                Adorner.DisableCreationPoint();
            }
            else if (Adorner.IsCreationLineEnabled())
            {
                // A press while the creation line is on adds a segment. The flag tells the
                // following button-up to select the new vertex after the adorner refreshes.
                _justAddedSegment = true;
                AddSegment(e);
            }
            else if (args.ModelItem != Adorner.AdornedModel)
            {
                // A press outside the adorned model ends the task, but only if none of the models
                // under the pointer is the adorned polyline.
                var models = new List<DataObject>(Services.ModelViewServices.GetModelsAt<DataObject>(gesture.MouseHostPosition));
                if (!models.Contains(Adorner.AdornedModel))
                {
                    ExitTask(e);
                }
            }

            // The press is marked handled on every path that gets here, including after ExitTask.
            args.Handled = true;
        }

        /// <summary>
        /// Executes after the mouse move when a press and hold on the polyline was performed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        protected virtual void OnPressHoldAndMove(object sender, ExecutedToolEventArgs e)
        {
            var args = (GestureData)e.Parameter;
            var gesture = (PressHoldMoveGesture)args.InputGesture;
            var adorner = Adorner;

            // Ignores drags that hit neither an adorner nor the adorned polyline.
            if (adorner == null || (args.GetHitAdorner() == null && args.ModelItem != adorner.AdornedModel))
            {
                return;
            }

            IAdorner hitAdorner = args.GetHitAdorner();

            // Only the first movement of a drag picks the action. Later movements keep the action
            // stored in _currentAction.
            if (_currentAction == InteractiveOperation.None && adorner != null)
            {
                var hit = adorner.HitTest(gesture.OriginalPositionRootVisual);

                // A press on some adorner part other than a vertex or Bezier handle leaves the
                // action unset and ignores the drag.
                if (hit.Action != InteractiveOperation.MovePolylineBezierEnd && hit.Action != InteractiveOperation.MovePolylineBezierStart && hit.Action != InteractiveOperation.MovePoint)
                {
                    if (hitAdorner != null)
                    {
                        return;
                    }
                }

                // The action may be None here, in which case ExecuteAction changes nothing.
                _currentAction = hit.Action;

                if (!string.IsNullOrEmpty(hit.Position))
                {
                    // The hit position is the vertex or segment index as text. It is parsed with
                    // the invariant culture and throws if it is not an integer.
                    CurrentOperationPointPosition = int.Parse(hit.Position, CultureInfo.InvariantCulture);
                }
            }

            // Rereads the polyline from the adorner. A non-polyline model ends the handling here.
            _polyline = Adorner.AdornedModel as Polyline;

            if (_polyline == null)
            {
                return;
            }

            // A drag that hit an adorner takes a fresh snapshot, opens the undo transaction unless
            // one is already open, then applies the first movement.
            if (hitAdorner != null)
            {
                InitializeOperation();

                if (!OperationOpen)
                {
                    BeginOperation();
                }

                ExecuteAction(gesture);
            }
            else
            {
                // A drag on the polyline body moves the whole shape through the shared helper,
                // unless a point operation is already open.
                if (OperationOpen)
                {
                    return;
                }

                var bounds = BoundsHelper.GetBounds(_polyline);
                Rect rect = new Rect(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
                var mat = _services.LayerServices.InputToModelViewCanvasTransformation;
                var point = mat.Transform(gesture.OriginalPosition);
                // Starts a "PolylineMove" operation on this polyline alone, using its current
                // bounds and the pointer in model-view space, then applies the first move.
                _interactiveOperationHelper.BeginOperation("PolylineMove", new HashSet<DataObject>() { _polyline }, true, rect, point, InteractiveOperation.MoveBySides);
                _interactiveOperationHelper.Move(point);
            }

            args.Handled = true;
        }

        /// <summary>
        /// Initializes the operation.
        /// </summary>
        protected void InitializeOperation()
        {
            // Snapshot used by the drag handlers as the reference for offsets and original Bezier
            // handles.
            _initialPolyline = Polyline.Clone();
            _initialBounds = BoundsHelper.GetBounds(Polyline);
            _currentBounds = BoundsHelper.GetBounds(Polyline);

            var right = 0;
            var bottom = 0;
            _left = 0;
            _top = 0;

            // GetLimits fills the left, top, right and bottom limits of the point coordinates.
            // Only _left and _top are kept in fields.
            Polyline.GetLimits(Polyline, ref _left, ref _top, ref right, ref bottom);

            // Ratios are bounds size over point span. Max(…, 1) keeps the divisor from reaching
            // zero, and a vertical or horizontal line uses 1 for its collapsed axis. Example:
            // width 200 over points spanning 10..110 gives 2, while a span of 0 divides by 1.
            _relationX = IsVerticalLine(Polyline) ? 1 : (Math.Max(_currentBounds.Width, 1) / (double)Math.Max(Math.Abs(right - _left), 1));
            _relationY = IsHorizontalLine(Polyline) ? 1 : (Math.Max(_currentBounds.Height, 1) / (double)Math.Max(Math.Abs(bottom - _top), 1));
        }

        /// <summary>
        /// Begins the operation.
        /// </summary>
        protected void BeginOperation()
        {
            // Begins the undo transaction that collects all model changes made until EndOperation
            // commits.
            OperationOpen = true;
            _currentTransaction = _services.UndoRedoServices.BeginTransaction("PolylineMove");
        }

        /// <summary>
        /// Ends the operation.
        /// </summary>
        protected void EndOperation()
        {
            // After a Bezier handle drag, adorner updates are turned back on and the anchor vertex
            // is selected. Segment i runs from vertex i to vertex i + 1, so an end-handle drag
            // selects i + 1 and a start-handle drag selects i.
            if (_currentAction == InteractiveOperation.MovePolylineBezierEnd || _currentAction == InteractiveOperation.MovePolylineBezierStart)
            {
                Adorner.EnableBezierAdornersUpdate();
                Adorner.ClearSelectedPoints();
                Adorner.SelectControlPoint(_currentAction == InteractiveOperation.MovePolylineBezierEnd ? CurrentOperationPointPosition + 1 : CurrentOperationPointPosition, false);
            }

            // Resets the operation state. Position -1 means no segment or vertex is being operated
            // on.
            OperationOpen = false;
            _initialPolyline = null;
            _initialBounds = null;
            _currentAction = InteractiveOperation.None;
            CurrentOperationPointPosition = -1;

            // Commits, disposes and forgets the transaction so one drag becomes a single undo
            // step. This is skipped when no transaction was opened.
            if (_currentTransaction != null)
            {
                _currentTransaction.CommitChanges();
                _currentTransaction.Dispose();
                _currentTransaction = null;
            }
        }

        /// <summary>
        /// Executes the processing according to the current action.
        /// </summary>
        /// <param name="gesture">The gesture.</param>
        protected void ExecuteAction(MouseGesture gesture)
        {
            // Each call maps the current pointer into model-view space. The action handlers then
            // convert it to point space with the current ratios.
            Matrix mat = _services.LayerServices.InputToModelViewCanvasTransformation;
            var newPositionInModelView = mat.Transform(gesture.MousePosition);

            newPositionInModelView = GetCorrectMousePosition(newPositionInModelView);
            // The creation preview stays hidden while any drag action runs.
            Adorner.HideCreationPoint();

            // Dispatches on the action chosen at drag start. Any other action, None included,
            // leaves the polyline unchanged.
            switch (_currentAction)
            {
                case InteractiveOperation.MovePoint:
                    {
                        MovePolylinePoint(newPositionInModelView, gesture);
                        break;
                    }

                case InteractiveOperation.MovePolylineBezierStart:
                    {
                        MovePolylineBezierStart(newPositionInModelView, gesture);
                        break;
                    }

                case InteractiveOperation.MovePolylineBezierEnd:
                    {
                        MovePolylineBezierEnd(newPositionInModelView, gesture);
                        break;
                    }

                case InteractiveOperation.CreatePolylineBezierStart:
                    {
                        CreatePolylineBezierStart(newPositionInModelView);
                        break;
                    }

                case InteractiveOperation.CreatePolylineBezierEnd:
                    {
                        CreatePolylineBezierEnd(newPositionInModelView);
                        break;
                    }
            }
        }

        /// <summary>
        /// Updates the bounds.
        /// </summary>
        protected void UpdateBounds()
        {
            // Derives the new bounds from the snapshot bounds and the change between the snapshot
            // and the live polyline, scaled by the ratios.
            var newBounds = Polyline.CalculateNewBounds(_initialBounds, _initialPolyline, _polyline, _relationX, _relationY);

            // A vertical or horizontal polyline gets width or height 1 on its collapsed axis.
            if (IsVerticalLine(_polyline))
            {
                newBounds = Bounds.Create(newBounds.Left, newBounds.Top, 1, newBounds.Height);
            }

            if (IsHorizontalLine(_polyline))
            {
                newBounds = Bounds.Create(newBounds.Left, newBounds.Top, newBounds.Width, 1);
            }

            // Writes the bounds through SetResizedBounds, which clamps the size against the limits
            // stored in the snapshot bounds.
            SetResizedBounds(_initialBounds, newBounds.Left, newBounds.Top, newBounds.Width, newBounds.Height);

            int right = 0;
            int bottom = 0;

            // Refreshes _left and _top from the edited points so later conversions use the new
            // origin. The ratios are not recomputed here.
            Polyline.GetLimits(_polyline, ref _left, ref _top, ref right, ref bottom);
            Adorner.Update();
        }

        /// <summary>
        /// Sets the resized bounds.
        /// </summary>
        /// <param name="oldBounds">The old bounds.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        protected void SetResizedBounds(Bounds oldBounds, int x, int y, int width, int height)
        {
            // Width is clamped from below by the larger of the minimum width and the stroke
            // thickness, truncated to int, and from above by the maximum width. Example: thickness
            // 3.5, minimum 1 and requested width 2 give 3.
            double minThickness = Math.Max(oldBounds.MinWidth, _polyline.Thickness);

            if (width < minThickness)
            {
                width = (int)minThickness;
            }
            else if (width > oldBounds.MaxWidth)
            {
                width = oldBounds.MaxWidth;
            }

            // Height follows the same clamp against the minimum height, the thickness and the
            // maximum height.
            double minHeight = Math.Max(oldBounds.MinHeight, _polyline.Thickness);

            if (height < minHeight)
            {
                height = (int)minHeight;
            }
            else if (height > oldBounds.MaxHeight)
            {
                height = oldBounds.MaxHeight;
            }

            // Resizes from the old bounds first and then moves to x, y, so the old bounds' other
            // settings carry over to the result.
            var newBounds = oldBounds.ResizeTo(width, height).MoveTo(x, y);

            BoundsHelper.SetBounds(Polyline, newBounds);
            _currentBounds = newBounds;
        }

        /// <summary>
        /// Adds the segment.
        /// </summary>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        protected virtual void AddSegment(ExecutedToolEventArgs e)
        {
            // Converts the click into model-view space, then into point space below.
            var args = (GestureData)e.Parameter;
            var gesture = (MouseGesture)args.InputGesture;
            Matrix mat = _services.LayerServices.InputToModelViewCanvasTransformation;
            var newPositionInModelView = mat.Transform(gesture.MousePosition);
            newPositionInModelView = GetCorrectMousePosition(newPositionInModelView);

            // Snapshot and transaction opened here stay open through the following hold-move, so
            // adding the segment and any Bezier drag form one undo step committed on button up or
            // release.
            InitializeOperation();
            BeginOperation();

            var selectedPointIsStart = Adorner.GetSelectedPosition() == 0;

            // Converts to point space with (model-view - bounds origin + limit * ratio) / ratio,
            // truncated to whole units.
            var newPositionPoint = new System.Windows.Point
            {
                X = (int)((newPositionInModelView.X - _currentBounds.Left + _left * _relationX) / _relationX),
                Y = (int)((newPositionInModelView.Y - _currentBounds.Top + _top * _relationY) / _relationY)
            };

            // Shift replaces the point with one constrained relative to the end vertex being
            // extended.
            if ((gesture.Modifiers & ModifierKeys.Shift) != 0)
            {
                newPositionPoint = GetShiftPosition(newPositionInModelView, selectedPointIsStart);
            }

            if (!selectedPointIsStart)
            {
                // Extends at the end. A polyline whose only segment ends on the start point reuses
                // that segment instead of adding a second one.
                if (Polyline.Segments.Count == 1 && Polyline.StartPoint.X == Polyline.Segments[0].EndPoint.X && Polyline.StartPoint.Y == Polyline.Segments[0].EndPoint.Y)
                {
                    Polyline.Segments[0].EndPoint.X = newPositionPoint.X;
                    Polyline.Segments[0].EndPoint.Y = newPositionPoint.Y;
                }
                else
                {
                    Polyline.Segments.Add(new Segment(new Point(newPositionPoint.X, newPositionPoint.Y)));
                }

                UpdateBounds();
                // Selects the new last vertex, whose index equals the segment count. Setting the
                // action to CreatePolylineBezierEnd on segment Count - 1 makes a drag right after
                // the click pull out that segment's incoming handle.
                Adorner.SelectControlPoint(Polyline.Segments.Count, false);
                _currentAction = InteractiveOperation.CreatePolylineBezierEnd;
                CurrentOperationPointPosition = Polyline.Segments.Count - 1;
            }
            else
            {
                // Extends at the start. A segment ending at the old start point is inserted first,
                // then the start point moves to the click, so every existing vertex keeps its
                // position.
                Polyline.Segments.Insert(0, new Segment(new Point(Polyline.StartPoint.X, Polyline.StartPoint.Y)));
                Polyline.StartPoint.X = newPositionPoint.X;
                Polyline.StartPoint.Y = newPositionPoint.Y;

                UpdateBounds();
                Adorner.SelectControlPoint(0, false);
                // A drag after this click pulls out the first segment's start handle.
                _currentAction = InteractiveOperation.CreatePolylineBezierStart;
                CurrentOperationPointPosition = 0;
            }

            // The preview is hidden until the button is released.
            Adorner.HideCreationPoint();

            args.Handled = true;
        }

        /// <summary>
        /// Determines whether [is control pressed] [the specified gesture].
        /// </summary>
        /// <param name="gesture">The gesture.</param>
        /// <returns>True if the control is pressed.</returns>
        private static bool IsControlPressed(InputGesture gesture)
        {
            // Treats Control or the second command modifier flag tested here as the same key.
            return (gesture.Modifiers & ModifierKeys.Control) != 0 || (gesture.Modifiers & ModifierKeys.Apple) != 0;
        }

        /// <summary>
        /// Determines whether the Shift key is pressed
        /// </summary>
        /// <param name="gesture">The gesture.</param>
        /// <returns>True if Shift key is pressed</returns>
        private static bool IsShiftPressed(InputGesture gesture)
        {
            return (gesture.Modifiers & ModifierKeys.Shift) != 0;
        }

        /// <summary>
        /// Determines whether specified polyline is a vertical line.
        /// </summary>
        /// <param name="polyline">The polyline.</param>
        /// <returns>True if is a vertical line.</returns>
        private static bool IsVerticalLine(Polyline polyline)
        {
            // True when every segment ends at the start point's X and none is a Bezier. A polyline
            // with no segments counts as both vertical and horizontal.
            var x = polyline.StartPoint.X;
            return polyline.Segments.All(s => s.EndPoint.X == x) && !polyline.Segments.OfType<CubicBezierSegment>().Any();
        }

        /// <summary>
        /// Determines whether specified polyline is a horizontal line.
        /// </summary>
        /// <param name="polyline">The polyline.</param>
        /// <returns>True if is a horizontal line.</returns>
        private static bool IsHorizontalLine(Polyline polyline)
        {
            // Horizontal counterpart of IsVerticalLine, comparing Y values.
            var y = polyline.StartPoint.Y;
            return polyline.Segments.All(s => s.EndPoint.Y == y) && !polyline.Segments.OfType<CubicBezierSegment>().Any();
        }

        /// <summary>
        /// Called when [selection changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Services.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // No event data is needed. Any selection change ends the task.
            ExitTask();
        }

        /// <summary>
        /// Called when control key is up.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        private void OnControlKeyUp(object sender, ExecutedToolEventArgs e)
        {
            // The adorner tracks Control itself so its hit testing and visuals can react to it.
            Adorner.IsControlPressed = false;
        }

        /// <summary>
        /// Called when control key is pressed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        private void OnControlPressed(object sender, ExecutedToolEventArgs e)
        {
            Adorner.IsControlPressed = true;
        }

        /// <summary>
        /// Executes when mouse pressed while move.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        private void OnHoldMove(object sender, ExecutedToolEventArgs e)
        {
            // Runs on each movement while the button stays down after the first one.
            var args = (GestureData)e.Parameter;
            var gesture = (MouseGesture)args.InputGesture;

            if (Polyline == null)
            {
                return;
            }

            // While a just-added segment's handle is being created, CanDrawBezier holds back
            // movements for the first 120 ms, so a small slip after a click does not curve the new
            // segment.
            if (_currentAction == InteractiveOperation.CreatePolylineBezierEnd)
            {
                if (!CanDrawBezier())
                {
                    return;
                }
            }

            // An open operation receives every movement through ExecuteAction. Otherwise the
            // whole-shape move started in OnPressHoldAndMove continues.
            if (OperationOpen)
            {
                ExecuteAction(gesture);
            }
            else
            {
                Matrix mat = _services.LayerServices.InputToModelViewCanvasTransformation;
                var point = mat.Transform(gesture.MousePosition);
                _interactiveOperationHelper.Move(point);
            }

            args.Handled = true;
        }

        /// <summary>
        /// Called when left mouse button is up.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        private void OnLeftButtonUp(object sender, ExecutedToolEventArgs e)
        {
            // Commits whatever the press started, such as an added segment or a handle drag,
            // before the selection is updated.
            EndOperation();

            var args = (GestureData)e.Parameter;
            var gesture = (MouseGesture)args.InputGesture;
            var hitAdorner = args.GetHitAdorner();

            // Releasing away from this adorner without Shift clears the point selection.
            if (hitAdorner != Adorner && (gesture.Modifiers & ModifierKeys.Shift) == 0)
            {
                Adorner.ClearSelectedPoints();
            }

            // Turns the creation preview back on after a press or drag disabled it.
            Adorner.EnableCreationPoint();
            var pick = Adorner.HitTest(gesture.MouseHostPosition);

            int position;
            // Releasing over a vertex selects it. Control adds it to the selection instead of
            // replacing the selection.
            if (pick.Action == InteractiveOperation.MovePoint && int.TryParse(pick.Position, out position))
            {
                Adorner.SelectControlPoint(position, (gesture.Modifiers & ModifierKeys.Control) != 0);
            }

            // Right after a segment is added, the new vertex's handle may not exist yet, so the
            // hit test is repeated later on the UI thread to select it.
            if (_justAddedSegment && pick.Action == InteractiveOperation.None)
            {
                UIElementExtensions.RunOnUi(() =>
                {
                    var p = Adorner.HitTest(gesture.MouseHostPosition);
                    int pos;

                    if (p.Action == InteractiveOperation.MovePoint && int.TryParse(p.Position, out pos))
                    {
                        Adorner.SelectControlPoint(pos, (gesture.Modifiers & ModifierKeys.Control) != 0);
                    }
                }, true);
            }

            _justAddedSegment = false;

            Adorner.HideCloseAdorner();
        }

        /// <summary>
        /// Called when mouse is up.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        private void OnRelease(object sender, ExecutedToolEventArgs e)
        {
            var args = (GestureData)e.Parameter;
            var gesture = (MouseGesture)args.InputGesture;

            // Releasing with more than one segment closes the shape when the adorner allows it and
            // Control is not held. Unlike the close on press, no segment is appended before Close.
            if (Adorner != null && Polyline != null && Polyline.Segments.Count > 1 && Adorner.AllowClose()
                && ((gesture.Modifiers & ModifierKeys.Control) == 0))
            {
                _services.ExecuteInsideTransaction("InsertPoint", () =>
                {
                    Polyline.Close();
                });

                Adorner.Update();
                Adorner.SelectControlPoint(0, false);
            }

            // Ends whichever operation the drag used: this task's point operation or the helper's
            // whole-shape move.
            if (OperationOpen)
            {
                EndOperation();
            }
            else
            {
                _interactiveOperationHelper.EndOperation();
            }

            Adorner.EnableCreationPoint();
            // Resets the timer so the next added segment gets a fresh tolerance window.
            ResetBezierToleranceTimer();
        }

        /// <summary>
        /// Called when [element deleted].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        private void OnElementDeleted(object sender, ExecutedToolEventArgs e)
        {
            // With no vertex selected the key is left unhandled for other tasks.
            var args = (GestureData)e.Parameter;

            if (!Adorner.SelectedControlPoints.Any())
            {
                return;
            }

            // The key counts as handled only when DeletePoint changed something.
            args.Handled = DeletePoint();
        }

        /// <summary>
        /// Deletes the point.
        /// </summary>
        /// <returns>If it is necessary or not handle the event</returns>
        private bool DeletePoint()
        {
            // Nothing is deleted unless a vertex is selected and the polyline has more than one
            // segment.
            if (!(Adorner.SelectedControlPoints.Any() && Polyline.Segments.Count > 1))
            {
                return false;
            }

            // Selecting every vertex deletes the whole element. An open polyline has
            // Segments.Count + 1 vertices and a closed one Segments.Count. Example: an open
            // polyline with 3 segments needs all 4 vertices selected.
            if ((Adorner.SelectedControlPoints.Count == Polyline.Segments.Count + 1 && !Polyline.IsClosed) ||
                (Adorner.SelectedControlPoints.Count == Polyline.Segments.Count && Polyline.IsClosed))
            {
                _services.ExecuteInsideTransaction("Delete", () =>
                {
                    _services.DeleteSelectedElements();
                });
            }
            else
            {
                // The lowest selected index is read before removal, because the loop below empties
                // the selection.
                var min = Adorner.SelectedControlPoints.Min();

                Services.ExecuteInsideTransaction("Delete Point", () =>
                {
                    // Removes from the highest index down, so each removal leaves the indexes
                    // still waiting unchanged.
                    var points = Adorner.SelectedControlPoints.OrderByDescending(u => u).ToList();

                    foreach (var pos in points)
                    {
                        Polyline.RemovePoint(pos);
                        Adorner.SelectedControlPoints.Remove(pos);
                    }
                });

                Adorner.Update();
                // Selects the vertex before the lowest removed one, or vertex 0. Example: removing
                // vertices 2 and 3 selects vertex 1.
                Adorner.SelectControlPoint(min > 0 ? min - 1 : 0, false);
            }

            return true;
        }

        /// <summary>
        /// Called when escape key is pressed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        private void OnEscapePressed(object sender, ExecutedToolEventArgs e)
        {
            // Escape ends editing and marks the key handled.
            ExitTask(e);
        }

        /// <summary>
        /// Called when enter key is pressed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        private void OnEnterPressed(object sender, ExecutedToolEventArgs e)
        {
            // Enter ends editing the same way as Escape.
            ExitTask(e);
        }

        /// <summary>
        /// Gets the new position according to necessary distance of the rest of the bezier points
        /// </summary>
        /// <param name="newPosition">The new position.</param>
        /// <returns>The position in actual point</returns>
        private System.Windows.Point GetShiftPosition(System.Windows.Point newPosition, bool firstPointSelected)
        {
            // The anchor is the start point when the start is being extended and the last vertex
            // otherwise. The pointer is mapped to point space and passed with the anchor to
            // BezierUtils.GetShiftPoint, and its result is returned in point space.
            var actualPoint = firstPointSelected ? Polyline.StartPoint : Polyline.Segments[Polyline.Segments.Count - 1].EndPoint;
            newPosition.X = (newPosition.X - CurrentBounds.Left + _left * _relationX) / _relationX;
            newPosition.Y = (newPosition.Y - CurrentBounds.Top + _top * _relationY) / _relationY;
            return BezierUtils.GetShiftPoint(actualPoint, newPosition.ToModel()).ToNative();
        }

        /// <summary>
        /// Moves the polyline bezier start.
        /// </summary>
        /// <param name="newPosition">The new position in the polyline.</param>
        /// <param name="gesture">The mouse gesture.</param>
        private void MovePolylineBezierStart(System.Windows.Point newPosition, InputGesture gesture)
        {
            // Maps the pointer to point space, truncated to whole units, to become the segment's
            // first control point.
            newPosition.X = (int)((newPosition.X - _currentBounds.Left + _left * _relationX) / _relationX);
            newPosition.Y = (int)((newPosition.Y - _currentBounds.Top + _top * _relationY) / _relationY);

            // Without Control, Bezier adorner updates turn back on and the segment's start vertex
            // is selected.
            if (!IsControlPressed(gesture))
            {
                Adorner.EnableBezierAdornersUpdate();
                Adorner.SelectControlPoint(CurrentOperationPointPosition, false);
            }

            // Shift alone straightens the segment, keeping only its end point.
            if (IsShiftPressed(gesture) && !IsControlPressed(gesture))
            {
                var bezier = _polyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;

                if (bezier != null)
                {
                    _polyline.Segments[CurrentOperationPointPosition] = new Segment(bezier.EndPoint.Clone());
                }
            }
            else
            {
                // If the segment was a Bezier at drag start, only its first handle moves. When
                // Shift has straightened it during the drag, it is rebuilt with the snapshot's
                // second handle.
                var bezier = _initialPolyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;
                if (bezier != null)
                {
                    var polylineBezier = _polyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;
                    if (polylineBezier != null)
                    {
                        polylineBezier.ControlPoint1 = new Point { X = newPosition.X, Y = newPosition.Y };
                    }
                    else
                    {
                        _polyline.Segments[CurrentOperationPointPosition] = new CubicBezierSegment
                        {
                            ControlPoint1 = new Point { X = newPosition.X, Y = newPosition.Y },
                            ControlPoint2 = bezier.ControlPoint2.Clone(),
                            EndPoint = _polyline.Segments[CurrentOperationPointPosition].EndPoint.Clone()
                        };
                    }
                }
                else
                {
                    // A segment that was straight at drag start becomes a Bezier. Its first handle
                    // follows the pointer and its second is derived from the neighbouring
                    // vertices.
                    var polyBezier = _polyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;
                    var prevPointCB = CurrentOperationPointPosition > 0 ? _polyline.Segments[CurrentOperationPointPosition - 1].EndPoint : _polyline.StartPoint;
                    var endPointCB = _polyline.Segments[CurrentOperationPointPosition].EndPoint;
                    var cp1CB = new Point { X = newPosition.X, Y = newPosition.Y };

                    if (polyBezier != null)
                    {
                        polyBezier.ControlPoint1 = cp1CB;
                    }
                    else
                    {
                        // The second handle sits one fifth of the way back from the end toward the
                        // previous vertex, plus 4 on each axis. Example: previous (0,0) and end
                        // (100,50) give (100 - 20 + 4, 50 - 10 + 4) = (84, 44).
                        var cp2XCB = endPointCB.X - (endPointCB.X - prevPointCB.X) / 5 + 4;
                        var cp2YCB = endPointCB.Y - (endPointCB.Y - prevPointCB.Y) / 5 + 4;
                        var cp2CB = new Point { X = cp2XCB, Y = cp2YCB };
                        var pointCB = _polyline.Segments[CurrentOperationPointPosition].EndPoint.Clone(); _polyline.Segments[CurrentOperationPointPosition] = new CubicBezierSegment { EndPoint = pointCB, ControlPoint1 = cp1CB, ControlPoint2 = cp2CB };
                    }
                }

                // Control alone sets the other handle from the dragged one through
                // MathHelper.FindOppositePoint.
                if (IsControlPressed(gesture) && !IsShiftPressed(gesture))
                {
                    SyncControlPoints(true);
                }

                // Control with Shift recomputes both handles with
                // MathHelper.AproximateCircleWithBeziers.
                if (IsControlPressed(gesture) && IsShiftPressed(gesture))
                {
                    AproximateCircleWithBeziers(true);
                }
            }

            // Refreshes the handle visuals, then the element bounds, since moved handles can
            // change the shape's extent.
            Adorner.UpdateSelectedControlPoints();
            UpdateBounds();
        }

        /// <summary>
        /// Creates the polyline bezier start.
        /// </summary>
        /// <param name="newPosition">The new position in the polyline.</param>
        private void CreatePolylineBezierStart(System.Windows.Point newPosition)
        {
            // Maps the pointer to point space, then mirrors it through the start point with 2 *
            // start - p. Dragging away from the start therefore places the handle on the opposite
            // side. Example: start (50,50) and pointer (60,40) give (40,60).
            newPosition.X = (int)((newPosition.X - _currentBounds.Left + _left * _relationX) / _relationX);
            newPosition.Y = (int)((newPosition.Y - _currentBounds.Top + _top * _relationY) / _relationY);
            newPosition.X = (_polyline.StartPoint.X - newPosition.X) + _polyline.StartPoint.X;
            newPosition.Y = (_polyline.StartPoint.Y - newPosition.Y) + _polyline.StartPoint.Y;

            // Stops when no segment exists at the current position.
            if (_polyline.Segments.Count <= CurrentOperationPointPosition)
            {
                return;
            }

            var currentAction = _polyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;
            if (currentAction != null)
            {
                currentAction.ControlPoint1 = new Point { X = newPosition.X, Y = newPosition.Y };
            }
            else
            {
                var segment = _polyline.Segments[CurrentOperationPointPosition];
                // If the next segment is a Bezier, the new second handle mirrors that segment's
                // first handle through this segment's end, giving a smooth join at that vertex.
                // Otherwise the second handle sits on the end point.
                var next = _polyline.Segments.Count <= CurrentOperationPointPosition + 1
                    ? null
                    : _polyline.Segments[CurrentOperationPointPosition + 1] as CubicBezierSegment;
                var f1 = next == null ? segment.EndPoint.Clone() : new Point
                {
                    X = segment.EndPoint.X - next.ControlPoint1.X + segment.EndPoint.X,
                    Y = segment.EndPoint.Y - next.ControlPoint1.Y + segment.EndPoint.Y
                };
                _polyline.Segments[CurrentOperationPointPosition] = new CubicBezierSegment
                {
                    ControlPoint1 = new Point { X = newPosition.X, Y = newPosition.Y },
                    ControlPoint2 = f1,
                    EndPoint = segment.EndPoint.Clone()
                };
            }

            Adorner.UpdateSelectedControlPoints();
            UpdateBounds();
        }

        /// <summary>
        /// Moves the polyline bezier end.
        /// </summary>
        /// <param name="newPosition">The new position.</param>
        /// <param name="gesture">The mouse gesture.</param>
        private void MovePolylineBezierEnd(System.Windows.Point newPosition, InputGesture gesture)
        {
            // Maps the pointer to point space, truncated, to become the segment's second control
            // point.
            newPosition.X = (int)((newPosition.X - _currentBounds.Left + (_left * _relationX)) / _relationX);
            newPosition.Y = (int)((newPosition.Y - _currentBounds.Top + (_top * _relationY)) / _relationY);

            // Without Control, Bezier adorner updates turn back on and the segment's end vertex,
            // index position + 1, is selected.
            if (!IsControlPressed(gesture))
            {
                Adorner.EnableBezierAdornersUpdate();
                Adorner.SelectControlPoint(CurrentOperationPointPosition + 1, false);
            }

            // Shift alone straightens the segment, as in MovePolylineBezierStart.
            if (IsShiftPressed(gesture) && !IsControlPressed(gesture))
            {
                var bezier = _polyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;

                if (bezier != null)
                {
                    _polyline.Segments[CurrentOperationPointPosition] = new Segment(bezier.EndPoint.Clone());
                }
            }
            else
            {
                // A segment that was a Bezier at drag start keeps its original first handle and
                // only the second moves.
                var bezier = _initialPolyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;
                if (bezier != null)
                {
                    var polylineBezier = _polyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;
                    if (polylineBezier != null)
                    {
                        polylineBezier.ControlPoint2 = new Point { X = newPosition.X, Y = newPosition.Y };
                    }
                    else
                    {
                        _polyline.Segments[CurrentOperationPointPosition] = new CubicBezierSegment
                        {
                            ControlPoint1 = bezier.ControlPoint1.Clone(),
                            ControlPoint2 = new Point { X = newPosition.X, Y = newPosition.Y },
                            EndPoint = _polyline.Segments[CurrentOperationPointPosition].EndPoint.Clone()
                        };
                    }
                }
                else
                {
                    // A straight segment becomes a Bezier. The pointer sets the second handle, and
                    // the first is derived from the neighbouring vertices.
                    var polyBezier = _polyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;
                    var prevPoint = CurrentOperationPointPosition > 0 ? _polyline.Segments[CurrentOperationPointPosition - 1].EndPoint : _polyline.StartPoint;
                    var endPoint = _polyline.Segments[CurrentOperationPointPosition].EndPoint;
                    var cp2Point = new Point { X = newPosition.X, Y = newPosition.Y };

                    if (polyBezier != null)
                    {
                        polyBezier.ControlPoint2 = cp2Point;
                    }
                    else
                    {
                        // The first handle sits one fifth of the way from the previous vertex
                        // toward the end. Example: previous (0,0) and end (100,50) give (20,10).
                        var cp1X = prevPoint.X + (endPoint.X - prevPoint.X) / 5;
                        var cp1Y = prevPoint.Y + (endPoint.Y - prevPoint.Y) / 5;
                        var cp1 = new Point { X = cp1X, Y = cp1Y };
                        var point = _polyline.Segments[CurrentOperationPointPosition].EndPoint.Clone();
                        _polyline.Segments[CurrentOperationPointPosition] = new CubicBezierSegment { EndPoint = point, ControlPoint1 = cp1, ControlPoint2 = cp2Point };
                    }
                }

                // Control alone sets the first handle from the dragged second one.
                if (IsControlPressed(gesture) && !IsShiftPressed(gesture))
                {
                    SyncControlPoints(false);
                }

                // Control with Shift recomputes both handles from the dragged one with the circle
                // helper.
                if (IsControlPressed(gesture) && IsShiftPressed(gesture))
                {
                    AproximateCircleWithBeziers(false);
                }
            }

            Adorner.UpdateSelectedControlPoints();
            UpdateBounds();
        }

        /// <summary>
        /// Creates the polyline bezier end.
        /// </summary>
        /// <param name="newPosition">The new position.</param>
        private void CreatePolylineBezierEnd(System.Windows.Point newPosition)
        {
            // Maps the pointer to point space and mirrors it through the segment's end point, so
            // dragging forward from a new vertex pulls the incoming handle backward.
            newPosition.X = (int)((newPosition.X - _currentBounds.Left + _left * _relationX) / _relationX);
            newPosition.Y = (int)((newPosition.Y - _currentBounds.Top + _top * _relationY) / _relationY);
            newPosition.X = (_polyline.Segments[CurrentOperationPointPosition].EndPoint.X - newPosition.X) + _polyline.Segments[CurrentOperationPointPosition].EndPoint.X;
            newPosition.Y = (_polyline.Segments[CurrentOperationPointPosition].EndPoint.Y - newPosition.Y) + _polyline.Segments[CurrentOperationPointPosition].EndPoint.Y;

            // If the segment is already a Bezier, only its second handle changes.
            var currentAction = _polyline.Segments[CurrentOperationPointPosition] as CubicBezierSegment;
            if (currentAction != null)
            {
                currentAction.ControlPoint2 = new Point { X = newPosition.X, Y = newPosition.Y };
            }
            else
            {
                var segment = _polyline.Segments[CurrentOperationPointPosition];
                // If the previous segment is a Bezier, the new first handle mirrors that segment's
                // second handle through the shared vertex. Otherwise the first handle sits on this
                // segment's start vertex.
                var prev = CurrentOperationPointPosition > 0
                    ? _polyline.Segments[CurrentOperationPointPosition - 1] as CubicBezierSegment
                    : null;
                var f1 = prev == null
                    ? CurrentOperationPointPosition > 0 ? _polyline.Segments[CurrentOperationPointPosition - 1].EndPoint.Clone() : Polyline.StartPoint.Clone()
                    : new Point
                    {
                        X = prev.EndPoint.X - prev.ControlPoint2.X + prev.EndPoint.X,
                        Y = prev.EndPoint.Y - prev.ControlPoint2.Y + prev.EndPoint.Y
                    };
                _polyline.Segments[CurrentOperationPointPosition] = new CubicBezierSegment
                {
                    ControlPoint1 = f1,
                    ControlPoint2 = new Point { X = newPosition.X, Y = newPosition.Y },
                    EndPoint = segment.EndPoint.Clone()
                };
            }

            Adorner.UpdateSelectedControlPoints();
            UpdateBounds();
        }

        /// <summary>
        /// Syncronizes the control points.
        /// </summary>
        /// <param name="isStart">if set to <c>true</c> [is start].</param>
        private void SyncControlPoints(bool isStart)
        {
            // The cast assumes the segment is already a Bezier, which both callers make sure of
            // first.
            var bezier = (CubicBezierSegment)_polyline.Segments[CurrentOperationPointPosition];
            var lastPoint = CurrentOperationPointPosition > 0 ? _polyline.Segments[CurrentOperationPointPosition - 1].EndPoint : _polyline.StartPoint;

            if (isStart)
            {
                // Passes the segment's start and end with the dragged handle to
                // MathHelper.FindOppositePoint and stores the result in the other handle.
                var newControlPoint = MathHelper.FindOppositePoint(lastPoint.ToNative(), bezier.EndPoint.ToNative(), bezier.ControlPoint1.ToNative());
                bezier.ControlPoint2 = new Point(newControlPoint.X, newControlPoint.Y);
            }
            else
            {
                var newControlPoint = MathHelper.FindOppositePoint(lastPoint.ToNative(), bezier.EndPoint.ToNative(), bezier.ControlPoint2.ToNative());
                bezier.ControlPoint1 = new Point(newControlPoint.X, newControlPoint.Y);
            }

            // Selects both handles of this segment so both show as edited.
            Adorner.SelectControlPointsOfBezier(CurrentOperationPointPosition);
        }

        /// <summary>
        /// Approximates the control points of circle with beziers.
        /// </summary>
        /// <param name="isStart">if set to <c>true</c> [is start].</param>
        private void AproximateCircleWithBeziers(bool isStart)
        {
            // Like SyncControlPoints, this needs a Bezier at the current position.
            var bezier = (CubicBezierSegment)_polyline.Segments[CurrentOperationPointPosition];
            var lastPoint = CurrentOperationPointPosition > 0 ? _polyline.Segments[CurrentOperationPointPosition - 1].EndPoint : _polyline.StartPoint;

            System.Windows.Point controlPoint1;
            System.Windows.Point controlPoint2;
            // The dragged handle is chosen by isStart, and both returned handles replace the
            // segment's control points.
            MathHelper.AproximateCircleWithBeziers(lastPoint.ToNative(), bezier.EndPoint.ToNative(), isStart ? bezier.ControlPoint1.ToNative() : bezier.ControlPoint2.ToNative(), out controlPoint1, out controlPoint2);

            bezier.ControlPoint1 = new Point(controlPoint1.X, controlPoint1.Y);
            bezier.ControlPoint2 = new Point(controlPoint2.X, controlPoint2.Y);

            Adorner.SelectControlPointsOfBezier(CurrentOperationPointPosition);
        }

        /// <summary>
        /// Gets the input position from the model.
        /// </summary>
        /// <param name="point">The model(Polyline) point.</param>
        /// <returns>The position in the input</returns>
        private System.Windows.Point GetInputPositionFromModel(Point point)
        {
            // Reverses the point-space mapping with (p - limit) * ratio + bounds origin. It then
            // applies the model-view to adorner-layer transform and removes the bounds offset that
            // GetCorrectMousePosition added.
            var matrix = _services.LayerServices.ModelViewToAdornerLayerTransformation;
            var bounds = BoundsHelper.GetBounds(Polyline);
            var position = point.ToNative();
            position.X = ((position.X - _left) * _relationX) + bounds.Left;
            position.Y = ((position.Y - _top) * _relationY) + bounds.Top;
            position = matrix.Transform(position);
            return GetCorrectMousePositionInverse(position);
        }

        /// <summary>
        /// Gets the correct mouse position inverse.
        /// </summary>
        /// <param name="newPosition">The new position.</param>
        /// <returns>The new position with the sifth.</returns>
        private System.Windows.Point GetCorrectMousePositionInverse(System.Windows.Point newPosition)
        {
            // Without a polyline, no offset is removed.
            if (Polyline == null)
            {
                return newPosition;
            }

            // Subtracts the gap that GetCorrectMousePosition adds.
            var rectBound = _services.TreeServices.GetModelBounds(Polyline);
            var bounds = BoundsHelper.GetBounds(Polyline);
            newPosition.X = newPosition.X - bounds.Left + rectBound.Left;
            newPosition.Y = newPosition.Y - bounds.Top + rectBound.Top;

            return newPosition;
        }

        /// <summary>
        /// Moves the polyline point.
        /// </summary>
        /// <param name="newPosition">The new position.</param>
        /// <param name="gesture">The gesture.</param>
        private void MovePolylinePoint(System.Windows.Point newPosition, MouseGesture gesture)
        {
            // Maps the pointer to point space, truncated to whole units.
            int toX = (int)((newPosition.X - _currentBounds.Left + (_left * _relationX)) / _relationX);
            int toY = (int)((newPosition.Y - _currentBounds.Top + (_top * _relationY)) / _relationY);

            if ((gesture.Modifiers & ModifierKeys.Shift) != 0)
            {
                // The Shift constraint applies only to vertex 0 or the last vertex (index
                // Segments.Count) of an open polyline.
                if (CurrentOperationPointPosition == 0 || CurrentOperationPointPosition == _polyline.Segments.Count)
                {
                    if (_polyline.IsClosed == false)
                    {
                        // Constrains against the neighbouring vertex in the snapshot: vertex 1 for
                        // the start, or vertex Count - 1 for the end, which is the start point
                        // when there is only one segment.
                        var initialPosition = CurrentOperationPointPosition == 0 ? _initialPolyline.Segments[0].EndPoint : CurrentOperationPointPosition > 1 ? _initialPolyline.Segments[_initialPolyline.Segments.Count - 2].EndPoint : _initialPolyline.StartPoint;
                        var initialPositionInput = GetInputPositionFromModel(initialPosition);

                        // The constraint is computed in input space, between the neighbour mapped
                        // to input space and the raw pointer.
                        newPosition = BezierUtils.GetShiftPoint(initialPositionInput.ToModel(), gesture.MousePosition.ToModel()).ToNative();

                        // Zoom is a percentage, so 100 gives a factor of 1.
                        var zoomFactor = _services.ViewportServices.Zoom / 100;

                        // Converts the constrained input-space offset back to point units.
                        // Example: zoom 200, ratio 1 and a 40-unit input offset move the vertex 20
                        // units from the neighbour.
                        toX = (int)(initialPosition.X + ((newPosition.X - initialPositionInput.X) / zoomFactor / _relationX));
                        toY = (int)(initialPosition.Y + ((newPosition.Y - initialPositionInput.Y) / zoomFactor / _relationY));
                    }
                }
            }

            // The offset is measured from the dragged vertex's snapshot position. Vertex 0 is the
            // start point and vertex k is the end of segment k - 1.
            var initial = CurrentOperationPointPosition == 0 ? _initialPolyline.StartPoint : _initialPolyline.Segments[CurrentOperationPointPosition - 1].EndPoint;
            var dx = toX - initial.X;
            var dy = toY - initial.Y;

            // The dragged vertex joins the selection if it is not already part of it.
            if (!Adorner.SelectedControlPoints.Contains(CurrentOperationPointPosition))
            {
                Adorner.SelectControlPoint(CurrentOperationPointPosition, false);
            }

            // Every selected vertex moves by the same offset from its snapshot position, so a
            // multi-selection moves rigidly with no drift between movements.
            var newPositions = GetNewPositions(Adorner.SelectedControlPoints, dx, dy);

            _polyline.MovePointsTo(Adorner.SelectedControlPoints, newPositions);
            Adorner.UpdateSelectedControlPoints();
            UpdateBounds();
        }

        /// <summary>
        /// Gets the new positions.
        /// </summary>
        /// <param name="selectedControlPoints">The selected control points.</param>
        /// <param name="dx">The dx.</param>
        /// <param name="dy">The dy.</param>
        /// <returns>The new location.</returns>
        private List<Point> GetNewPositions(IEnumerable<int> selectedControlPoints, double dx, double dy)
        {
            // Maps each selected vertex index to its snapshot position, 0 being the start point
            // and k the end of segment k - 1, and adds the offset.
            return selectedControlPoints.Select(selectedControlPoint => selectedControlPoint == 0 ? this._initialPolyline.StartPoint : _initialPolyline.Segments[selectedControlPoint - 1].EndPoint).Select(point => new Point(point.X + dx, point.Y + dy)).ToList();
        }

        /// <summary>
        /// Executes when the polyline is double clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ExecutedToolEventArgs"/> instance containing the event data.</param>
        private void OnDoubleClick(object sender, ExecutedToolEventArgs e)
        {
            // A double-click on empty space ends the task.
            var args = (GestureData)e.Parameter;
            var gesture = (MouseGesture)args.InputGesture;

            if (args.ModelItem == null)
            {
                ExitTask(e);
                return;
            }

            var linAdorned = Adorner.AdornedModel as Polyline;

            var models = new List<DataObject>(Services.ModelViewServices.GetModelsAt<DataObject>(gesture.MouseHostPosition));

            // Only shapes of type Line or Bezier accept inserted points. Any other type ends the
            // task.
            if (linAdorned != null && ((linAdorned.Type == ShapeType.Line) || (linAdorned.Type == ShapeType.Bezier)))
            {
                if (models.Contains(Adorner.AdornedModel))
                {
                    var hit = Adorner.HitTest(gesture.MouseHostPosition);

                    // A double-click on an existing handle does nothing.
                    if (hit.Action != InteractiveOperation.None)
                    {
                        return;
                    }

                    // Inserts a point at the click, refreshes the adorner and selects the returned
                    // vertex index.
                    var hitPos = InsertPoint(gesture.GetPosition(Adorner).ToModel());
                    Adorner.Update();
                    Adorner.SelectControlPoint(hitPos, false);
                    args.Handled = true;
                    return;
                }
            }

            // A double-click on a model other than the adorned one ends editing.
            ExitTask(e);
        }

        private int InsertPoint(Point point)
        {
            // Returns the index of the inserted vertex, or -1 without changing anything when no
            // segment lies within 10 units. It reads Segments[0], so the polyline needs at least
            // one segment.
            var left = 0;
            var top = 0;
            var right = 0;
            var bottom = 0;

            // Uses its own limits and ratios instead of the fields, because no operation snapshot
            // is active here.
            Polyline.GetLimits(Polyline, ref left, ref top, ref right, ref bottom);
            var bounds = BoundsHelper.GetBounds(Polyline);

            // Undoes the zoom, which is a percentage. Example: at zoom 50 the coordinates are
            // doubled.
            point.X = point.X * (100 / _services.ViewportServices.Zoom);
            point.Y = point.Y * (100 / _services.ViewportServices.Zoom);

            // Ratios of bounds size to point span. Unlike InitializeOperation, only the span is
            // guarded against zero.
            var relationX = bounds.Width / (double)Math.Max(Math.Abs(right - left), 1);
            var relationY = bounds.Height / (double)Math.Max(Math.Abs(bottom - top), 1);

            // Index of the closest segment so far. foundA and foundB hold its start and end
            // vertices.
            int minDistancePosition = 0;

            Point foundA = Polyline.StartPoint;
            Point foundB = Polyline.Segments[0].EndPoint;

            Point closestPoint;

            // Measures distances in bounds-relative space: Interpolate maps points with (p -
            // limit) * ratio, which matches the unzoomed click.
            double minDistanceFound = GetDistance(point, Interpolate(Polyline.StartPoint, relationX, relationY, top, left), Interpolate(Polyline.Segments[0], relationX, relationY, top, left), out closestPoint, out double tPositionFounded);

            // Segment i + 1 runs from the end of segment i. A strictly smaller distance is
            // required, so the first of equally close segments wins.
            for (int i = 0; i < Polyline.Segments.Count - 1; i++)
            {
                var distanceFound = GetDistance(point, Interpolate(Polyline.Segments[i].EndPoint, relationX, relationY, top, left), Interpolate(Polyline.Segments[i + 1], relationX, relationY, top, left), out closestPoint, out double tPosition);
                if (distanceFound < minDistanceFound)
                {
                    minDistanceFound = distanceFound;
                    minDistancePosition = i + 1;
                    foundA = Polyline.Segments[i].EndPoint;
                    foundB = Polyline.Segments[i + 1].EndPoint;
                    tPositionFounded = tPosition;
                }
            }

            // A click more than 10 units from every segment inserts nothing.
            if (minDistanceFound > 10)
            {
                return -1;
            }

            CubicBezierSegment closestSegment = null;

            // Guards the index before checking whether the closest segment is a Bezier.
            if (minDistancePosition != Polyline.Segments.Count)
            {
                closestSegment = Polyline.Segments[minDistancePosition] as CubicBezierSegment;
            }

            if (closestSegment != null)
            {
                // Splits the Bezier at the closest curve parameter. The first part replaces the
                // existing segment, and the second is inserted after it as a new segment in one
                // "Insert Bezier" transaction.
                _services.ExecuteInsideTransaction("Insert Bezier", () =>
                   {
                       CubicBezierSegment bezierFound;
                       CubicBezierSegment inserted;
                       Point point1, point2;

                       BezierUtils.DivideBezier(closestSegment, foundA, tPositionFounded, out point1, out bezierFound, out point2, out inserted);

                       closestSegment.ControlPoint1 = bezierFound.ControlPoint1.Clone();
                       closestSegment.ControlPoint2 = bezierFound.ControlPoint2.Clone();
                       closestSegment.EndPoint.X = bezierFound.EndPoint.X;
                       closestSegment.EndPoint.Y = bezierFound.EndPoint.Y;
                       Polyline.Segments.Insert(minDistancePosition + 1, inserted);
                   });
            }
            else
            {
                // For a straight segment, converts the click back to point space by dividing by
                // the ratio and adding the limits.
                point.X = point.X / relationX;
                point.Y = point.Y / relationY;
                point.X = point.X + left;
                point.Y = point.Y + top;

                // Projects the click onto the line through the segment's two vertices, so the new
                // vertex lies on the existing edge.
                Point pointToInsert = CalculateProjection(point, foundA, foundB);

                _services.ExecuteInsideTransaction("Insert Point", () =>
                    {
                        // Inserting at the segment's index puts the new vertex between foundA and
                        // foundB.
                        Polyline.Segments.Insert(minDistancePosition, new Segment(new Point { X = pointToInsert.X, Y = pointToInsert.Y }));
                    });
            }

            // The new vertex is the end of the segment at minDistancePosition, so its index is
            // minDistancePosition + 1.
            return minDistancePosition + 1;
        }

        /// <summary>
        /// Called when down arrow is pressed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        private void OnDown(object sender, ExecutedToolEventArgs e)
        {
            // With a vertex selected, the arrow nudges that vertex by one unit in point space.
            // Otherwise the selected elements move down through the services in a "MoveDown"
            // transaction.
            if (Adorner.GetSelectedPosition() >= 0)
            {
                MovePoint(0, 1);
            }
            else
            {
                _services.ExecuteInsideTransaction("MoveDown", () =>
                {
                    _services.MoveDown(_services.SelectionServices.Selection, true);
                });
            }
        }

        /// <summary>
        /// Called when down arrow with shift key is pressed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        private void OnDownLarge(object sender, ExecutedToolEventArgs e)
        {
            if (Adorner.GetSelectedPosition() >= 0)
            {
                // Shift step is 10 units for a vertex. The false flag passed to MoveDown selects
                // the large element step.
                MovePoint(0, 10);
            }
            else
            {
                _services.ExecuteInsideTransaction("MoveDown", () =>
                {
                    _services.MoveDown(_services.SelectionServices.Selection, false);
                });
            }
        }

        /// <summary>
        /// Called when right arrow is pressed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        private void OnRight(object sender, ExecutedToolEventArgs e)
        {
            if (Adorner.GetSelectedPosition() >= 0)
            {
                // One unit to the right for a selected vertex, otherwise the selected elements
                // move right.
                MovePoint(1, 0);
            }
            else
            {
                _services.ExecuteInsideTransaction("MoveRight", () =>
                {
                    _services.MoveRight(_services.SelectionServices.Selection, true);
                });
            }
        }

        /// <summary>
        /// Called when right arrow with shift key is pressed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        private void OnRightLarge(object sender, ExecutedToolEventArgs e)
        {
            if (Adorner.GetSelectedPosition() >= 0)
            {
                // Ten units to the right for a selected vertex, otherwise the large step for the
                // selection.
                MovePoint(10, 0);
            }
            else
            {
                _services.ExecuteInsideTransaction("MoveRight", () =>
                {
                    _services.MoveRight(_services.SelectionServices.Selection, false);
                });
            }
        }

        /// <summary>
        /// Called when left key is pressed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        private void OnLeft(object sender, ExecutedToolEventArgs e)
        {
            if (Adorner.GetSelectedPosition() >= 0)
            {
                // One unit to the left for a selected vertex, otherwise the selected elements move
                // left.
                MovePoint(-1, 0);
            }
            else
            {
                _services.ExecuteInsideTransaction("MoveLeft", () =>
                {
                    _services.MoveLeft(_services.SelectionServices.Selection, true);
                });
            }
        }

        /// <summary>
        /// Called when left key with shift key is pressed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        private void OnLeftLarge(object sender, ExecutedToolEventArgs e)
        {
            if (Adorner.GetSelectedPosition() >= 0)
            {
                // Ten units to the left for a selected vertex, otherwise the large step for the
                // selection.
                MovePoint(-10, 0);
            }
            else
            {
                _services.ExecuteInsideTransaction("MoveLeft", () =>
                {
                    _services.MoveLeft(_services.SelectionServices.Selection, false);
                });
            }
        }

        /// <summary>
        /// Called when up arrow is pressed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        private void OnUp(object sender, ExecutedToolEventArgs e)
        {
            if (Adorner.GetSelectedPosition() >= 0)
            {
                // One unit up for a selected vertex, otherwise the selected elements move up.
                MovePoint(0, -1);
            }
            else
            {
                _services.ExecuteInsideTransaction("MoveUp", () =>
                {
                    _services.MoveUp(_services.SelectionServices.Selection, true);
                });
            }
        }

        /// <summary>
        /// Called when up arrow with shift key is pressed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Designers.Tools.ExecutedToolEventArgs"/> instance containing the event data.</param>
        private void OnUpLarge(object sender, ExecutedToolEventArgs e)
        {
            if (Adorner.GetSelectedPosition() >= 0)
            {
                // Ten units up for a selected vertex. Otherwise the selection moves up with the
                // large step, called directly without wrapping it in a transaction.
                MovePoint(0, -10);
            }
            else
            {
                _services.MoveUp(_services.SelectionServices.Selection, false);
            }
        }

        /// <summary>
        /// Moves the point.
        /// </summary>
        /// <param name="dx">DX value.</param>
        /// <param name="dy">DY value.</param>
        private void MovePoint(double dx, double dy)
        {
            // The whole nudge is one transaction: a fresh snapshot, the vertex move in point
            // space, a bounds update, then EndOperation to reset the operation state. No
            // transaction is opened by BeginOperation here.
            _services.ExecuteInsideTransaction("MoveLeft", () =>
            {
                InitializeOperation();
                var index = Adorner.GetSelectedPosition();
                Polyline.MovePointBy(index, dx, dy);
                UpdateBounds();
                EndOperation();
            });
        }

        /// <summary>
        /// Gets the distance. This method assumes that the bezier's control points are ordered to go from the start to the end
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="segmentStart">The segment start position.</param>
        /// <param name="segment">The segment.</param>
        /// <param name="closestPoint">The closest point (on the linear or bezier segment) found.</param>
        /// <param name="tPosition">The position of the closest point (on a bezier segment).</param>
        /// <returns>The distance until the selected segment.</returns>
        private static double GetDistance(Point point, Point segmentStart, Segment segment, out Point closestPoint, out double tPosition)
        {
            // A Bezier segment is measured by BezierUtils.DistancePointToBezier, which also
            // returns the closest curve parameter.
            var bezier = segment as CubicBezierSegment;

            if (bezier != null)
            {
                return BezierUtils.DistancePointToBezier(segmentStart, bezier, point, out closestPoint, out tPosition);
            }

            // A straight segment reports no closest point and a parameter of -1, and falls back to
            // point-to-segment distance.
            closestPoint = null;
            tPosition = -1;
            return GetDistance(point, segmentStart, segment.EndPoint);
        }

        /// <summary>
        /// Gets the distance.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="pointA">The start point.</param>
        /// <param name="pointB">The end point.</param>
        /// <returns>The distance until the selected linear segment.</returns>
        private static double GetDistance(Point point, Point pointA, Point pointB)
        {
            // a, b is the vector from A to the point and c, d the vector from A to B. Their dot
            // products decide which part of the segment is closest.
            var a = point.X - pointA.X;
            var b = point.Y - pointA.Y;
            var c = pointB.X - pointA.X;
            var d = pointB.Y - pointA.Y;
            // A segment of zero length is measured as the distance to A.
            if (Polyline.Distance(pointA, pointB) == 0)
            {
                return Polyline.Distance(point, pointA);
            }

            // A negative dot product means the point lies behind A, so the distance to A is
            // returned.
            if (a * c + b * d < 0)
            {
                return Math.Sqrt(Math.Pow(point.X - pointA.X, 2) + Math.Pow(point.Y - pointA.Y, 2));
            }

            // Repeats the test from B toward A. A point lying past B is measured to B.
            a = point.X - pointB.X;
            b = point.Y - pointB.Y;
            c = -c;
            d = -d;

            if (a * c + b * d < 0)
            {
                return Math.Sqrt(Math.Pow(point.X - pointB.X, 2) + Math.Pow(point.Y - pointB.Y, 2));
            }

            // Otherwise this is the perpendicular distance to the line through A and B. Example: A
            // (0,0), B (10,0) and point (5,3) give |0 + 30 + 0| / 10 = 3.
            return Math.Abs((point.X * (pointA.Y - pointB.Y) + point.Y * (pointB.X - pointA.X) + (pointA.X * pointB.Y - pointB.X * pointA.Y)) / Math.Sqrt(Math.Pow(pointB.X - pointA.X, 2) + Math.Pow(pointB.Y - pointA.Y, 2)));
        }

        /// <summary>
        /// Calculates the projection.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="point1">The first point.</param>
        /// <param name="point2">The second point.</param>
        /// <returns>The projection of the point to the line.</returns>
        private static Point CalculateProjection(Point point, Point point1, Point point2)
        {
            // A vertical edge keeps the point's Y and takes the edge's X.
            if (point1.X == point2.X)
            {
                return new Point
                {
                    X = point1.X,
                    Y = point.Y
                };
            }

            // A horizontal edge keeps the point's X and takes the edge's Y.
            if (point1.Y == point2.Y)
            {
                return new Point
                {
                    X = point.X,
                    Y = point1.Y,
                };
            }

            // General case: u = (p · r) / |r|², and the result is point1 + r * u. u is not limited
            // to 0..1, so the result can lie on the line's extension. Example: point1 (0,0),
            // point2 (10,10) and point (10,0) give u = 100 / 200 = 0.5, so (5,5).
            var p = new Point(point.X - point1.X, point.Y - point1.Y);
            var r = new Point(point2.X - point1.X, point2.Y - point1.Y);
            var rd = Math.Pow(r.X, 2) + Math.Pow(r.Y, 2);
            var pointdotr = p.X * r.X + p.Y * r.Y;
            var u = pointdotr / rd;
            var q = new Point
            {
                X = point1.X + r.X * u,
                Y = point1.Y + r.Y * u
            };

            return q;
        }

        /// <summary>
        /// Interpolates the specified point with the given parameters.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="relationX">The x relation.</param>
        /// <param name="relationY">The y relation.</param>
        /// <param name="top">The top position.</param>
        /// <param name="left">The left position.</param>
        /// <returns>The point interpolated.</returns>
        private Point Interpolate(Point point, double relationX, double relationY, int top, int left)
        {
            // Maps a point-space point to an offset from the bounds origin with (p - limit) *
            // ratio, the space InsertPoint measures clicks in.
            return new Point((point.X - left) * relationX, (point.Y - top) * relationY);
        }

        /// <summary>
        /// Interpolates the specified segment with the given parameters.
        /// </summary>
        /// <param name="segment">The segment to interpolate.</param>
        /// <param name="relationX">The x relation.</param>
        /// <param name="relationY">The y relation.</param>
        /// <param name="top">The top position.</param>
        /// <param name="left">The left position.</param>
        /// <returns>The segment interpolated.</returns>
        private Segment Interpolate(Segment segment, double relationX, double relationY, int top, int left)
        {
            // A Bezier maps both control points and its end point, so distances to the curve use
            // the same space. A straight segment maps only its end point.
            var bezier = segment as CubicBezierSegment;

            if (bezier != null)
            {
                return new CubicBezierSegment
                {
                    ControlPoint1 = Interpolate(bezier.ControlPoint1, relationX, relationY, top, left),
                    ControlPoint2 = Interpolate(bezier.ControlPoint2, relationX, relationY, top, left),
                    EndPoint = Interpolate(bezier.EndPoint, relationX, relationY, top, left)
                };
            }

            return new Segment(Interpolate(segment.EndPoint, relationX, relationY, top, left));
        }
        #endregion protected methods
    }
}
