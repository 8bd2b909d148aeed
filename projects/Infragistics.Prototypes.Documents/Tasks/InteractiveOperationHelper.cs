using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.UX.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Prototypes.Documents.Tasks
{
	/// <summary>
	/// Base class that can help you break down an interactive operation into logical components.
	/// The interactive operation helpers are meant to hold state and to remove that
	/// logic from being embedded into adorner element arrangement logic.
	/// </summary>
	public class InteractiveOperationHelper : IInteractiveOperation
	{
		#region static
		private static readonly ILog _Log = LogFactory.GetLogger(typeof(InteractiveOperationHelper));
		/// <summary>
		/// Only Move and the eight resize operations are mapped; the selection adorner's parts carry
		/// Drag and DragResize*, and the polyline edit task's whole-shape move MoveBySides, which
		/// BeginOperation takes as them (_DragActions). It throws
		/// KeyNotFoundException for any other operation, including AppendNode and PrependNode,
		/// which IsMove still accepts.
		/// </summary>
		private static readonly Dictionary<InteractiveOperation, Action<IInteractiveOperationElement>> _Actions
			= new Dictionary<InteractiveOperation, Action<IInteractiveOperationElement>> 
			{
				{ InteractiveOperation.Move, e => e.Move() },
				{ InteractiveOperation.ResizeTopLeft, e => e.ResizeTopLeft() },
				{ InteractiveOperation.ResizeTop, e => e.ResizeTop() },
				{ InteractiveOperation.ResizeTopRight, e => e.ResizeTopRight() },
				{ InteractiveOperation.ResizeRight, e => e.ResizeRight() },
				{ InteractiveOperation.ResizeBottomRight, e => e.ResizeBottomRight() },
				{ InteractiveOperation.ResizeBottom, e => e.ResizeBottom() },
				{ InteractiveOperation.ResizeBottomLeft, e => e.ResizeBottomLeft() },
				{ InteractiveOperation.ResizeLeft, e => e.ResizeLeft() },
			};
		private static readonly Dictionary<InteractiveOperation, InteractiveOperation> _DragActions
			= new Dictionary<InteractiveOperation, InteractiveOperation>
			{
				{ InteractiveOperation.Drag, InteractiveOperation.Move },
				{ InteractiveOperation.MoveBySides, InteractiveOperation.Move },
				{ InteractiveOperation.DragResizeTopLeft, InteractiveOperation.ResizeTopLeft },
				{ InteractiveOperation.DragResizeTop, InteractiveOperation.ResizeTop },
				{ InteractiveOperation.DragResizeTopRight, InteractiveOperation.ResizeTopRight },
				{ InteractiveOperation.DragResizeRight, InteractiveOperation.ResizeRight },
				{ InteractiveOperation.DragResizeBottomRight, InteractiveOperation.ResizeBottomRight },
				{ InteractiveOperation.DragResizeBottom, InteractiveOperation.ResizeBottom },
				{ InteractiveOperation.DragResizeBottomLeft, InteractiveOperation.ResizeBottomLeft },
				{ InteractiveOperation.DragResizeLeft, InteractiveOperation.ResizeLeft },
			};
		#endregion

		#region members
		/// <summary>
		/// A set, so a model listed twice in the selection is tracked once.
		/// </summary>
		private readonly HashSet<DataObject> _operationElements;
		private readonly DesignerServices _services;
		private readonly TransactionalMouseMoveOperationHelper _operationHelper;
		private Action<IInteractiveOperationElement> _currentAction;
		private Rect _initialBoundingBox;
		private IInteractiveOperationElement _currentElement;
		#endregion members

		#region ctor
		/// <summary>
		/// Initiailzes a new instance of the <see cref="T:InteractiveOperationHelper"/> class.
		/// </summary>
		/// <param name="services">The services.</param>
		public InteractiveOperationHelper(DesignerServices services)
		{
			this._operationHelper = new TransactionalMouseMoveOperationHelper(services);
			this._services = services;
			this._operationElements = new HashSet<DataObject>();
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets or sets the enable snapping.
		/// </summary>
		public bool EnableSnapping
		{
			get;
			set;
		}

		/// <summary>
		/// Gets whether the operation is in progress.
		/// </summary>
		public bool InProgress
		{
			get { return this._operationHelper.InProgress; }
		}

		/// <summary>
		/// Gets if the operation has elements
		/// </summary>
		public bool HasElements
		{
			get { return this._operationElements.Count > 0; }
		}

		/// <summary>
		/// Gets the current operation element.
		/// </summary>		
		public IInteractiveOperationElement CurrentOperationElement
		{
			get { return this._currentElement; }
		}

		/// <summary>
		/// Gets the elements that participate in the operation.
		/// </summary>
		public HashSet<DataObject> OperationElements
		{
			get { return this._operationElements; }
		}

		/// <summary>
		/// Current Operation Code.
		/// </summary>
		public InteractiveOperation Operation
		{
			get { return this._operationHelper.Operation; }
			private set { this._operationHelper.Operation = value; }
		}

		/// <summary>
		/// Current transaltion ammount of operation in X axis.
		/// </summary>
		public int Dx
		{
			// Ceiling rounds toward positive infinity before the cast, so a delta of 2.1 gives 3
			// and -2.9 gives -2.
			get { return (int)Math.Ceiling(this._operationHelper.CurrentDelta.X); }
		}

		/// <summary>
		/// Current transaltion ammount of operation in Y axis.
		/// </summary>
		public int Dy
		{
			get { return (int)Math.Ceiling(this._operationHelper.CurrentDelta.Y); }
		}

		/// <summary>
		/// Bounding box on target layer of the operation.
		/// </summary>
		public Rect InitialBoundingBox
		{
			get { return this._initialBoundingBox; }
		}

		/// <summary>
		/// Base object that can help you manage Mouse Motion Operations.
		/// </summary>
		public MouseMoveOperationHelper MouseMoveOperationHelper
		{
			get { return this._operationHelper; }
		}

		/// <summary>
		/// The current mouse position of the operation.
		/// </summary>
		public Point CurrentMousePosition
		{
			get { return this._operationHelper.CurrentPoint; }
		}

		/// <summary>
		/// Gets the services.
		/// </summary>
		/// <value>The services.</value>
		protected DesignerServices Services
		{
			get
			{
				return this._services;
			}
		}
		#endregion

		#region methods
		/// <summary>
		/// Indicates if the DataObject belongs to the OperationElements.
		/// </summary>
		/// <param name="element">Model object whose position is to be
		/// determined.</param>
		public bool HasElement(DataObject element)
		{
			return _operationElements.Contains(element);
		}

		/// <summary>
		/// Begins the MouseMove operation.
		/// </summary>
		/// <param name="selectedElements">Set of elements that participate in the operation.</param>
		/// <param name="enableSnapping">Indicates whether snapping is enabled.</param>
		/// <param name="initialBoundingBox">Transformation rectangle.</param>
		/// <param name="mouseStartPosition">Mouse position where drag started.</param>
		/// <param name="actionType">Type of operation to perform.</param>
		public void BeginOperation(string operationName, HashSet<DataObject> selectedElements, bool enableSnapping, Rect initialBoundingBox, Point mouseStartPosition, InteractiveOperation actionType)
		{
			// The lookup comes before any state is touched, so an unmapped operation throws while
			// the previous elements, bounding box and operation are still intact.
			InteractiveOperation operation;
			if (_DragActions.TryGetValue(actionType, out operation))
				actionType = operation;
			_currentAction = _Actions[actionType];
			_operationElements.Clear();
			_initialBoundingBox = initialBoundingBox;
			EnableSnapping = enableSnapping;
			Operation = actionType;

			// With more than one element the composite becomes the current element, so the
			// per-move action and snapping work on the whole group rather than on any single
			// member.
			if (selectedElements.Count > 1)
			{
				InteractiveOperationCompositeElement iocomposElem = new InteractiveOperationCompositeElement(this, selectedElements);
				foreach (DataObject model in selectedElements)
				{
					// Each member gets its own element built against the shared composite.
					CreateElement(model, _services, this, selectedElements, iocomposElem);
					_operationElements.Add(model);
				}
				_currentElement = iocomposElem;
			}
			else
			{
				// Requires at least one element: First() throws InvalidOperationException on an
				// empty set.
				DataObject singleModel = selectedElements.First();
				_operationElements.Add(singleModel);
				var ioElem = CreateElement(singleModel, _services, this, selectedElements, null);
				_currentElement = ioElem;
			}

			// OperationBegan is raised once CurrentOperationElement and OperationElements are
			// populated, but before snapping starts and before the mouse operation is begun.
			RaiseOperationBegan();

			this.Services.InteractiveOperationSnapServices.BeginSnap(this._currentElement);

			if (operationName != null)
			{
				// Action is the callback run on mouse moves; it applies the mapped action to the
				// current element.
				_operationHelper.BeginOperation(operationName, mouseStartPosition, Action, _currentElement);
			}
			else
			{
				_operationHelper.BeginOperation(mouseStartPosition, Action, _currentElement);
			}
		}

		/// <summary>
		/// Ends the MouseMove Operation.
		/// </summary>
		public void EndOperation()
		{
			// Order matters: snapping ends and the adorner is shown while Operation still holds
			// this operation's value. OperationEnded handlers still see OperationElements, which
			// are cleared only after the mouse operation ends.
			_Log.Debug("Operation '{0}' ended on: {1}", this.Operation, this._operationElements.ToStringList(','));

			this.Services.InteractiveOperationSnapServices.EndSnap();
			// The name must match the one hidden in Move, since both are chosen by the same
			// IsResize test.
			_services.AdornerHandlingServices.ShowAdorner(IsResize() ? "SelectionAdorner" : "SelectionAdornerControlPoints");

			RaiseOperationEnded();

			try
			{
				_operationHelper.EndOperation(false);
			}
			finally
			{
				// Cleared even if ending the mouse operation throws, so a later HasElements never
				// reports elements from a finished operation.
				_operationElements.Clear();
			}
		}

		/// <summary>
		/// Moves the object.
		/// </summary>
		/// <param name="currentMousePosition">The current mouse position.</param>
		public virtual void Move(Point currentMousePosition)
		{
			// Adorners are hidden on the first actual move rather than at begin, so a click
			// without dragging leaves them visible. The hide is repeated on every move.
			if (CurrentOperationShouldHideAdorners())
			{
				_services.AdornerHandlingServices.HideAdorner(IsResize() ? "SelectionAdorner" : "SelectionAdornerControlPoints");
			}

			_operationHelper.Move(currentMousePosition);
		}

		/// <summary>
		/// Determines if the operation is a resize operation. Returns true if Operation is a resize
		/// operation and false otherwise.
		/// </summary>
		public bool IsResize()
		{
			return Operation == InteractiveOperation.ResizeBottom ||
					Operation == InteractiveOperation.ResizeBottomLeft ||
					Operation == InteractiveOperation.ResizeBottomRight ||
					Operation == InteractiveOperation.ResizeLeft ||
					Operation == InteractiveOperation.ResizeRight ||
					Operation == InteractiveOperation.ResizeTop ||
					Operation == InteractiveOperation.ResizeTopLeft ||
					Operation == InteractiveOperation.ResizeTopRight;
		}

		/// <summary>
		/// Determines if the operation is a move operation. Returns true
		/// if Operation is a move, append node or prepend node operation and false otherwise.
		/// </summary>
		public bool IsMove()
		{
			return Operation == InteractiveOperation.AppendNode ||
					Operation == InteractiveOperation.PrependNode ||
					Operation == InteractiveOperation.Move;
		}

		/// <summary>
		/// Determines if the passed in model's parent participates
		/// in the current operation.
		/// </summary>
		protected internal virtual bool ParentParticipatesInOperation(DataObject model, ISet<DataObject> participantElements)
		{
			// The base class reports no parent participation; subclasses override this to change
			// snapping behaviour.
			return false;
		}

		/// <summary>
		/// Determines if the passed in model's parent shoulf fit to contents or should
		/// keep its size constant when the passed in model is sued to snap to its parent.
		/// </summary>
		protected internal virtual bool ParentFitToContents(DataObject model)
		{
			return false;
		}

		/// <summary>
		/// Method used to create the interaction element that
		/// represents the passed in model.
		/// </summary>
		protected virtual InteractiveOperationElement CreateElement(DataObject model, DesignerServices services, InteractiveOperationHelper interactiveOperationHelper, ICollection<DataObject> participantElements, InteractiveOperationCompositeElement composite)
		{
			// Multi-element operations never keep proportions. A single element keeps them only
			// when its metadata exists and asks for it; missing metadata means free resizing.
			if (participantElements.Count > 1)
			{
				return new InteractiveOperationElementWhenMultiple(model, services, interactiveOperationHelper, participantElements, composite);
			}

			IDesignMetadata imt = services.ControlDesignServices.GetMetadata(model);

			return new InteractiveOperationElement(model, services, interactiveOperationHelper, participantElements,
				imt != null && imt.ResizeKeepsProportions);
		}

		private bool CurrentOperationShouldHideAdorners()
		{
			return IsMove() || IsResize();
		}

		private void Action()
		{
			this._currentAction(this._currentElement);
		}

		private void RaiseOperationBegan()
		{
			// The handler is copied to a local so an unsubscription between the null check and the
			// call cannot cause a null invocation.
			EventHandler handler = this.OperationBegan;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		private void RaiseOperationEnded()
		{
			EventHandler handler = this.OperationEnded;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
		#endregion methods

		#region events
		/// <summary>
		/// Occurs when the operation ended.
		/// </summary>
		public event EventHandler OperationEnded;
		/// <summary>
		/// Occurs when the operation began.
		/// </summary>
		public event EventHandler OperationBegan;
		#endregion

	}
}
