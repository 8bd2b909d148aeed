/*
 * Pans the viewport while Space is held down. A Space key-down calls StartPan, which activates the
 * mouse pan bindings and focuses this task. The first pan gesture starts a mouse-move operation
 * from the current viewport center, and each later gesture moves it. ExecutePan is the callback
 * that repositions the viewport. Space key-up, mouse release or left-button-up all lead to EndPan.
 * _started blocks a second StartPan during one session, and _moving records whether the operation
 * has begun.
 */
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Prototypes.Documents.Tasks
{
	/// <summary>
	/// Task that is used to pan the viewport using the keyboard.
	/// </summary>
	public class KeyPanningTask : CommandBaseTask
	{
		#region static
		/// <summary>
		/// Instance of the pan command.
		/// </summary>
		public static readonly ToolCommand PanCommand = new ToolCommand("Pan");

		private static readonly InputBinding _SelectPanInput = new InputBinding(BaseTask.SpaceKeyDownCommand, new KeyboardGesture(GestureAction.KeyDown, Key.Space));
		private static readonly InputBinding _PanPressHoldInput = new InputBinding(PanCommand, new MouseGesture(GestureAction.LeftButtonDown));
		private static readonly InputBinding _PanHoldMoveInput = new InputBinding(PanCommand, new MouseGesture(GestureAction.Move));
		/// <summary>
		/// With the button held, the input layer sends the drag's gestures instead (PressHoldMove, HoldMove, then
		/// Release, no LeftButtonUp): they pan too, and the release ends the pan.
		/// </summary>
		private static readonly InputBinding _PanPressHoldMoveInput = new InputBinding(PanCommand, new MouseGesture(GestureAction.PressHoldMove));
		private static readonly InputBinding _PanDragInput = new InputBinding(PanCommand, new MouseGesture(GestureAction.HoldMove));
		private static readonly InputBinding _PanDragReleaseInput = new InputBinding(BaseTask.SpaceKeyUpCommand, new MouseGesture(GestureAction.Release));
		private static readonly InputBinding _UnselectPanInput = new InputBinding(BaseTask.SpaceKeyUpCommand, new KeyboardGesture(GestureAction.KeyUp, Key.Space));
		private static readonly InputBinding _PanReleaseInput = new InputBinding(BaseTask.SpaceKeyUpCommand, new MouseGesture(GestureAction.LeftButtonUp));
		#endregion

		#region members
		private readonly DesignerServices _services;
		private readonly TransactionalMouseMoveOperationHelper _operationHelper;
		private Point _initialCenter;
		private bool _moving;
		private bool _started;
		#endregion

		#region ctor
		/// <summary>
		/// Creates a new instance of the task.
		/// </summary>
		/// <param name="services"></param>
		public KeyPanningTask(DesignerServices services)
		{
			_services = services;
			_operationHelper = new TransactionalMouseMoveOperationHelper(services, false);
			services.InteractiveOperationsServices.Register(_operationHelper);

			// Only the Space key-down binding is active at first; StartPan activates the others.
			Activate(_SelectPanInput);
			Subscribe(BaseTask.SpaceKeyDownCommand, StartPan);
			Subscribe(PanCommand, Pan);
			Subscribe(BaseTask.SpaceKeyUpCommand, EndPan, true);
		}
		#endregion

		#region properties
		protected DesignerServices Services
		{
			get
			{
				return this._services;
			}
		}

		protected TransactionalMouseMoveOperationHelper OperationHelper
		{
			get
			{
				return this._operationHelper;
			}
		}
		#endregion

		#region methods
		/// <summary>
		/// Deactivates every binding StartPan activated except _SelectPanInput, so the next Space
		/// press can start another pan. It can run when no pan is active, because the operation is
		/// only ended if _moving is set.
		/// </summary>
		public void EndPan()
		{
			Deactivate(_PanPressHoldInput);
			Deactivate(_PanHoldMoveInput);
			Deactivate(_PanReleaseInput);
			Deactivate(_PanPressHoldMoveInput);
			Deactivate(_PanDragInput);
			Deactivate(_PanDragReleaseInput);
			Deactivate(_UnselectPanInput);
			if (_services.ToolServices.ActiveTool.FocusedTask == this)
			{
				_services.ToolServices.ActiveTool.CleanFocusedTask();
			}

			try
			{
				if (_moving)
				{
					OperationHelper.EndOperation(false);
				}
			}
			finally
			{
				// Resetting the flags in finally means a failing EndOperation cannot leave
				// _started set, which would make StartPan ignore every later Space press.
				_moving = false;
				_started = false;
				// RemoveHandler matches this new delegate to the one added in StartPan, because
				// delegates on the same method and target compare equal.
				Application.Current.RootVisual.RemoveHandler(UIElement.KeyUpEvent, new KeyEventHandler(ApplicationKeyUp));
			}
		}

		private void StartPan(object sender, ExecutedToolEventArgs args)
		{
			// A pan is not started while another registered interactive operation is in progress.
			if (_services.InteractiveOperationsServices.OperationInProgress)
			{
				return;
			}
			// A Space key-down that arrives while a pan is already started is ignored.
			if (_started)
			{
				return;
			}
			_started = true;
			_moving = false;

			Activate(_PanPressHoldInput);
			Activate(_PanHoldMoveInput);
			Activate(_PanReleaseInput);
			Activate(_PanPressHoldMoveInput);
			Activate(_PanDragInput);
			Activate(_PanDragReleaseInput);
			Activate(_UnselectPanInput);

			_services.ToolServices.ActiveTool.SetFocusedTask(this);
			// The root visual handler is registered with handledEventsToo set to true, so a Space
			// key-up also ends the pan even when the event is already marked handled.
			Application.Current.RootVisual.AddHandler(UIElement.KeyUpEvent, new KeyEventHandler(ApplicationKeyUp), true);
		}

		private void Pan(object sender, ExecutedToolEventArgs args)
		{
			var gid = (GestureData)args.Parameter;
			var mouseGesture = (MouseGesture)gid.InputGesture;
			var p = mouseGesture.MousePosition;

			if (_moving)
			{
				OperationHelper.Move(p);
			}
			else
			{
				// The first pan gesture records the starting center before the operation begins.
				// This gives ExecutePan a fixed origin, so deltas do not accumulate across moves.
				_moving = true;
				_initialCenter = _services.ViewportServices.ViewportCenter;

				_operationHelper.BeginOperation(p, ExecutePan, null);
			}
		}

		private void EndPan(object sender, ExecutedToolEventArgs args)
		{
			EndPan();
		}

		private void ApplicationKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Space)
			{
				EndPan();
			}
		}

		private void ExecutePan()
		{
			// The center moves against the mouse delta, scaled by 100 / Zoom. For example, with
			// Zoom 200, r is 0.5, so a delta X of 40 sets the center X to the initial X minus 20.
			var r = 100 / _services.ViewportServices.Zoom;
			var p = _services.ViewportServices.ViewportCenter;

			p.X = (_initialCenter.X - _operationHelper.CurrentDelta.X * r);
			p.Y = (_initialCenter.Y - _operationHelper.CurrentDelta.Y * r);

			_services.ViewportServices.ViewportCenter = p;
		}
		#endregion methods
	}
}
