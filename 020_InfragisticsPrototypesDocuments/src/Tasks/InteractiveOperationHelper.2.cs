using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Documents.Tasks
{


    /// <summary>
    /// Provides operations for <see cref="InteractiveOperation"/> helping to unify the code for operations like move and resize with a centralized control.
    /// </summary>
    public class InteractiveOperationHelper : IInteractiveOperation
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(InteractiveOperationHelper));

        /// <summary>
        /// Dictionary of available operations as actions, which simplifies the access to the operation enum for executing an operation.
        /// </summary>
        private static readonly Dictionary<InteractiveOperation, Action<IInteractiveOperationElement>> _Actions
                = new Dictionary<InteractiveOperation, Action<IInteractiveOperationElement>>
                  {
                          { InteractiveOperation.Move, e => e.Move()},
                          { InteractiveOperation.ResizeTopLeft, e => e.ResizeTopLeft()},
                          { InteractiveOperation.ResizeTop, e => e.ResizeTop()},
                          { InteractiveOperation.ResizeTopRight, e => e.ResizeTopRight()},
                          { InteractiveOperation.ResizeRight, e => e.ResizeRight()},
                          { InteractiveOperation.ResizeBottomRight, e => e.ResizeBottomRight()},
                          { InteractiveOperation.ResizeBottom, e => e.ResizeBottom()},
                          { InteractiveOperation.ResizeBottomLeft, e => e.ResizeBottomLeft()},
                          { InteractiveOperation.ResizeLeft, e => e.ResizeLeft()}
                  };

        private readonly HashSet<DataObject> _operationElements;
        private readonly DesignerServices _services;

        private readonly TransactionalMouseMoveOperationHelper _operationHelper;
        private Action<IInteractiveOperationElement> _currentAction;
        private Rect _initialBoundingBox;


        private IInteractiveOperationElement _currentElement;

        /// <summary>
        /// Creates a new <see cref="InteractiveOperationHelper"/> instance associated with the specified <see cref="DesignerServices"/>.
        /// </summary>
        public InteractiveOperationHelper(DesignerServices services)
        {
            _operationHelper = new TransactionalMouseMoveOperationHelper(services);
            _services = services;
            _operationElements = new HashSet<DataObject>();
        }

        /// <summary>
        /// Gets or sets a value that defines if the <see cref="InteractiveOperation"/> should or not take part on the <see cref="Documents.Services.SnappingServices"/> operations.
        /// </summary>
        public bool EnableSnapping { get; set; }
        /// <summary>
        /// Gets a value indicating if an <see cref="InteractiveOperation"/> is in progress.
        /// </summary>
        public bool InProgress { get { return _operationHelper.InProgress; } }

        /// <summary>
        /// Gets a value indicating if the <see cref="InteractiveOperation"/> has elements associated with it.
        /// </summary>
        /// <remarks>
        /// When a <see cref="InteractiveOperation"/> is created an it takes part in a <see cref="MouseMoveOperationHelper.BeginOperation"/> call, its <see cref="OperationElements"/> should not be empty.
        /// </remarks>
        public bool HasElements { get { return _operationElements.Count > 0; } }

        public IInteractiveOperationElement CurrentOperationElement { get { return _currentElement; } }

        public HashSet<DataObject> OperationElements { get { return _operationElements; } }

        /// <summary>
        /// Gets the type of the current <see cref="InteractiveOperation"/> or <see cref="InteractiveOperation.None"/> if there's no operation currently in progress.
        /// </summary>
        public InteractiveOperation OperationType { get; private set; }

        /// <summary>
        /// Gets difference in the X coordinate since beginning the <see cref="InteractiveOperation"/>, expressed in terms of the input layer of the application.
        /// </summary>
        public int Dx { get { return (int) Math.Ceiling(_operationHelper.CurrentDelta.X); } }
        /// <summary>
        /// Gets difference in the Y coordinate since beginning the <see cref="InteractiveOperation"/>, expressed in terms of the input layer of the application.
        /// </summary>
        public int Dy { get { return (int) Math.Ceiling(_operationHelper.CurrentDelta.Y); } }

        public Rect InitialBoundingBox { get { return _initialBoundingBox; } }
        public MouseMoveOperationHelper MouseMoveOperationHelper { get { return _operationHelper; } }
        public Point CurrentMousePosition { get { return _operationHelper.CurrentPoint; } }

        protected DesignerServices Services { get { return _services; } }


        /// <summary>
        /// Determines if an element is participant on the current <see cref="InteractiveOperation"/>.
        /// </summary>
        public bool HasElement(DataObject element)
        {
            return _operationElements.Contains(element);
        }

        /// <summary>
        /// Occurs when the owning <see cref="InteractiveOperation"/> ends.
        /// </summary>
        public event EventHandler OperationEnded;

        /// <summary>
        /// Occurs when the owning <see cref="InteractiveOperation"/> begins.
        /// </summary>
        public event EventHandler OperationBegan;

        public void BeginOperation(string operationName, HashSet<DataObject> selectedElements, bool enableSnapping, Rect initialBoundingBox, Point mouseStartPosition, InteractiveOperation actionType)
        {
            // Throws KeyNotFoundException for any operation type not in the table, including None,
            // so only move and the eight resize handles can start an operation.
            _currentAction = _Actions[actionType];
            // Cleared before the new set is built so elements from an earlier operation never take
            // part in this one.
            _operationElements.Clear();
            _initialBoundingBox = initialBoundingBox;
            EnableSnapping = enableSnapping;
            OperationType = actionType;

            // Two or more elements are driven through one composite, and each per-element wrapper
            // receives that composite as its owner.
            if (selectedElements.Count > 1)
            {
                var composite = new InteractiveOperationCompositeElement(this, selectedElements);
                foreach (DataObject element in selectedElements)
                {
                    CreateElement(element, _services, this, selectedElements, composite);
                    _operationElements.Add(element);
                }

                _currentElement = composite;
            }
            else
            {
                // First() throws on an empty set, so callers must pass at least one selected
                // element.
                DataObject element = selectedElements.First();
                _operationElements.Add(element);
                InteractiveOperationElement e = CreateElement(element, _services, this, selectedElements, null);
                _currentElement = e;
            }

            // Raised before snapping and mouse tracking start, so handlers see the new element set
            // and operation type but no movement yet.
            if (OperationBegan != null) OperationBegan(this, EventArgs.Empty);

            // Snapping is prepared for the current element before the first mouse move can call
            // Action.
            _services.InteractiveOperationSnapServices.BeginSnap(_currentElement);

            // A null name starts the operation through the overload that takes no name.
            if (operationName != null)
                _operationHelper.BeginOperation(operationName, mouseStartPosition, Action);
            else
                _operationHelper.BeginOperation(mouseStartPosition, Action);
        }

        public void EndOperation()
        {
            // Logged before the elements are cleared at the end of this method, so the message
            // still lists the participants.
            _Log.Debug("Operation '{0}' ended on: {1}", OperationType, _operationElements.ToStringList(','));

            _services.InteractiveOperationSnapServices.EndSnap();

            // The adorner hidden during the drag in Move is shown again here; a resize and a move
            // pick different adorners from the same name pair.
            _services.AdornerHandlingServices.ShowAdorner(IsResize() ? "SelectionAdorner" : "SelectionAdornerControlPoints");

            if (OperationEnded != null)
                OperationEnded(this, EventArgs.Empty);

            try
            {
                // The element set is cleared even if ending the mouse operation throws, so a
                // failed end never leaks participants into the next operation.
                _operationHelper.EndOperation(false); // it won't throw exceptions here
            }
            finally
            {
                _operationElements.Clear();
            }
        }

        /// <summary>
        /// Instructs this instance that movement has occurred.
        /// </summary>
        /// <param name="currentMousePosition"></param>
        public virtual void Move(Point currentMousePosition)
        {
            // Move and every resize hide the selection adorner on each mouse move while the drag
            // is in progress.
            if (CurrentOperationShouldHideAdorners())
            {
                _services.AdornerHandlingServices.HideAdorner(IsResize() ? "SelectionAdorner" : "SelectionAdornerControlPoints");
            }

            // Forwarding the position lets the mouse helper update its delta and call Action,
            // which runs the mapped element operation.
            _operationHelper.Move(currentMousePosition);
        }

        public bool IsResize()
        {
            return OperationType == InteractiveOperation.ResizeBottom || OperationType == InteractiveOperation.ResizeBottomLeft || OperationType == InteractiveOperation.ResizeBottomRight
                   || OperationType == InteractiveOperation.ResizeLeft || OperationType == InteractiveOperation.ResizeRight
                   || OperationType == InteractiveOperation.ResizeTop || OperationType == InteractiveOperation.ResizeTopLeft || OperationType == InteractiveOperation.ResizeTopRight;
        }

        /// <summary>
        /// Default returns false; override to report that a parent of the model is also being moved
        /// or resized.
        /// </summary>
        protected internal virtual bool ParentParticipatesInOperation(DataObject model, ISet<DataObject> participantElements)
        {
            return false;
        }

        /// <summary>
        /// Determines if an element parent should fit its contents when resized by <see cref="InteractiveOperation"/>.
        /// </summary>
        /// <param name="model">The model of the element to check if its parent must <b>fit to contents</b>.</param>
        /// <returns>True if the parent of a given element has to autoadjust its height and its width based on its content.</returns>
        protected internal virtual bool ParentFitToContents(DataObject model)
        {
            return false;
        }

        protected virtual InteractiveOperationElement CreateElement(DataObject model, DesignerServices services, InteractiveOperationHelper interactiveOperationHelper, ICollection<DataObject> participantElements, InteractiveOperationCompositeElement composite)
        {
            // With several participants every element uses the multiple-selection wrapper, and
            // proportional resize is not applied.
            if (participantElements.Count > 1)
                return new InteractiveOperationElementWhenMultiple(model, services, interactiveOperationHelper, participantElements, composite);

            // A missing metadata entry means the element resizes without keeping proportions.
            var d = services.ControlDesignServices.GetMetadata(model);
            return new InteractiveOperationElement(model, services, interactiveOperationHelper, participantElements, d != null && d.ResizeKeepsProportions, null);
        }

        private bool CurrentOperationShouldHideAdorners()
        {
            return OperationType == InteractiveOperation.Move || IsResize();
        }

        private void Action()
        {
            // Called back by the mouse helper on each move; _currentElement is the composite for
            // multiple elements, otherwise the single wrapper.
            _currentAction(_currentElement);
        }
    }


    /// <summary>
    /// Holding the space bar enables left-button dragging to pan the canvas; releasing space or the
    /// mouse button ends the pan.
    /// </summary>
    public class KeyPanningTask : CommandBaseTask
    {
        public static readonly Infragistics.Designers.Tools.ToolCommand PanCommand = new Infragistics.Designers.Tools.ToolCommand("Pan");
        public static readonly Infragistics.Designers.Tools.ToolCommand SelectPanCommand = new Infragistics.Designers.Tools.ToolCommand("SelectPan");
        public static readonly Infragistics.Designers.Tools.ToolCommand UnselectPanCommand = new Infragistics.Designers.Tools.ToolCommand("UnselectPan");

        private static readonly Infragistics.Designers.Tools.InputBinding _SelectPanInput
            = new Infragistics.Designers.Tools.InputBinding(SelectPanCommand,
               new Infragistics.Designers.Input.KeyboardGesture(Infragistics.Designers.Input.GestureAction.KeyDown, System.Windows.Input.Key.Space));

        private static readonly Infragistics.Designers.Tools.InputBinding _PanPressHoldInput
            = new Infragistics.Designers.Tools.InputBinding(PanCommand,
               new Infragistics.Designers.Input.MouseGesture(Infragistics.Designers.Input.GestureAction.MouseLeftButtonDown));

        private static readonly Infragistics.Designers.Tools.InputBinding _PanHoldMoveInput
            = new Infragistics.Designers.Tools.InputBinding(PanCommand,
               new Infragistics.Designers.Input.MouseGesture(Infragistics.Designers.Input.GestureAction.MouseLeftButtonAndMove));

        private static readonly Infragistics.Designers.Tools.InputBinding _UnselectPanInput
            = new Infragistics.Designers.Tools.InputBinding(UnselectPanCommand,
               new Infragistics.Designers.Input.KeyboardGesture(Infragistics.Designers.Input.GestureAction.KeyUp, System.Windows.Input.Key.Space));

        private static readonly Infragistics.Designers.Tools.InputBinding _PanReleaseInput
            = new Infragistics.Designers.Tools.InputBinding(UnselectPanCommand,
               new Infragistics.Designers.Input.MouseGesture(Infragistics.Designers.Input.GestureAction.MouseLeftButtonUp));

        private readonly DesignerServices _services;

        private readonly TransactionalMouseMoveOperationHelper _operationHelper;

        private Point _initialCenter;
        private bool _moving;
        private bool _started;

        public KeyPanningTask(DesignerServices services)
        {
            _services = services;
            _operationHelper = new TransactionalMouseMoveOperationHelper(services, false);

            // Registered so other operations can see a pan in progress through
            // OperationInProgress.
            services.InteractiveOperationsServices.Register(_operationHelper);

            // Only the space key-down binding is active at first; the mouse and key-up bindings
            // are switched on in StartPan.
            Activate(_SelectPanInput);

            Subscribe(SelectPanCommand, StartPan, false);
            Subscribe(PanCommand, Pan, false);
            Subscribe(UnselectPanCommand, EndPan, false);
        }

        protected DesignerServices Services
        {
            get { return _services; }
        }

        protected TransactionalMouseMoveOperationHelper OperationHelper
        {
            get { return _operationHelper; }
        }

        virtual protected void OnPanEnd()
        {
        }

        virtual protected void OnPanBegin()
        {
        }

        private void StartPan(object sender, Infragistics.Designers.Tools.ExecutedToolEventArgs args)
        {
            OnPanBegin();

            // No pan starts while another registered interactive operation is running.
            if (_services.InteractiveOperationsServices.OperationInProgress)
            {
                return;
            }

            // Key auto-repeat raises key-down again while space is held; this guard keeps the
            // bindings from being activated twice.
            if (_started)
            {
                return;
            }

            _started = true;
            _moving = false;

            Activate(_PanPressHoldInput);
            Activate(_PanHoldMoveInput);
            Activate(_PanReleaseInput);
            Activate(_UnselectPanInput);

            Services.ToolServices.ActiveTool.SetFocusedTask(this);
        }

        private void Pan(object sender, Infragistics.Designers.Tools.ExecutedToolEventArgs args)
        {
            var gesture = (Infragistics.Designers.Input.GestureData)args.Parameter;
            System.Windows.Point gesturePosition = ((Infragistics.Designers.Input.MouseGesture)gesture.InputGesture).MousePosition;

            if (_moving)
            {
                OperationHelper.Move(gesturePosition);
            }
            else
            {
                // The first mouse gesture starts the operation and records the viewport centre;
                // later gestures only move.
                _moving = true;
                _initialCenter = Services.ViewportServices.ViewportCenter;
                OperationHelper.BeginOperation(gesturePosition, ExecutePan);
            }
        }

        private void EndPan(object sender, Infragistics.Designers.Tools.ExecutedToolEventArgs args)
        {
            OnPanEnd();

            Deactivate(_PanPressHoldInput);
            Deactivate(_PanHoldMoveInput);
            Deactivate(_PanReleaseInput);
            Deactivate(_UnselectPanInput);

            Services.ToolServices.ActiveTool.CleanFocusedTask();

            try
            {
                // The mouse operation is ended only if a drag actually began; the flags are reset
                // even if ending it throws.
                if (_moving)
                {
                    OperationHelper.EndOperation(false);
                }
            }
            finally
            {
                _moving = false;
                _started = false;
            }
        }

        private void ExecutePan()
        {
            // Converts screen pixels to model units: at zoom 200 one pixel is 0.5 units, so a
            // 40-pixel drag shifts the centre by 20.
            double workingUnit = 100/ Services.ViewportServices.Zoom;
            Point currentViewportCenter = Services.ViewportServices.ViewportCenter;
            // Subtracted so the content follows the pointer: dragging right moves the viewport
            // centre left.
            currentViewportCenter.X = _initialCenter.X - OperationHelper.CurrentDelta.X * workingUnit;
            currentViewportCenter.Y = _initialCenter.Y - OperationHelper.CurrentDelta.Y * workingUnit;
            Services.ViewportServices.ViewportCenter = currentViewportCenter;
        }
    }
}
