/*
 * Applies snapping to one interactive move or resize at a time: BeginSnap hooks the element's
 * BeforeBoundsUpdate event, each update is constrained by the snap service and indicators are
 * shown, and EndSnap unhooks the element and commits the last snap result. Calls must pair as
 * BeginSnap then EndSnap; a BeginSnap without a matching end is logged and the earlier operation
 * is ended first.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Models.Injection;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Documents.Services {
	#region AppliedSnapResult
	/// <summary>
	/// Result of one constraint pass: the bounds to apply, the operations EndSnap later commits,
	/// and the indicator visuals handed to the adorner provider.
	/// </summary>
	public class AppliedSnapResult {
		#region VisualIndicators
		public UIElement VisualIndicators { get; set; }
		#endregion

		#region AppliedOperations
		public SnapOperationRepository AppliedOperations { get; set; }
		#endregion

		#region ConstrainedBounds
		public Bounds ConstrainedBounds { get; set; }
		#endregion

	}
	#endregion

	#region InteractiveOperationSnapServices
	public class InteractiveOperationSnapServices {

		private readonly ISnapServices _snapServices;
		private readonly SnapAdornerProvider _provider;
		private readonly DesignerServices _services;
		private IInteractiveSnapElement _currentElement;
		/// <summary>
		/// Latest result for the current element; null when nothing snapped or snapping was
		/// suppressed, in which case EndSnap commits nothing.
		/// </summary>
		private AppliedSnapResult _snapResult;
		private static readonly ILog _Log = LogFactory.GetLogger(typeof(InteractiveOperationSnapServices));


		#region InteractiveOperationSnapServices...
		public InteractiveOperationSnapServices(DesignerServices services, ISnapServices snapServices, SnapAdornerProvider provider) {
			_services = services;
			_snapServices = snapServices;
			_provider = provider;
		}
		#endregion


		#region Methods

		#region BeginSnap
		public void BeginSnap(IInteractiveSnapElement element) {
			if (_currentElement != null) {
				_Log.Error("Snap not properly ended, condition not satisfied: _currentElement == null");
				EndSnap();
			}

			_currentElement = element;
			_currentElement.BeforeBoundsUpdate += BeforeBoundsUpdate;

			if (SnapBegan != null)
				SnapBegan(this, new EventArgsFor<InteractiveOperation>(this._currentElement.Operation));
		}
		#endregion

		#region EndSnap
		public void EndSnap() {
			if (_currentElement != null) {

				// Captured before the element is cleared so that SnapEnded can still report which
				// operation ended.
				InteractiveOperation operation = _currentElement.Operation;

				_currentElement.BeforeBoundsUpdate -= BeforeBoundsUpdate;
				_currentElement = null;
				if (_snapResult != null) {
					this._snapServices.CommitOperations(_snapResult.AppliedOperations, _snapResult.ConstrainedBounds);
					_snapResult = null;
				}
				if (SnapEnded != null)
					SnapEnded(this, new EventArgsFor<InteractiveOperation>(operation));
			}
		}
		#endregion

		#region BeforeBoundsUpdate
		private void BeforeBoundsUpdate(object sender, EventArgs e) {
			// Holding Ctrl or the Windows key suppresses snapping for this update and discards any
			// earlier result, so the raw bounds stand.
			if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Windows)) > 0) {
				_snapResult = null;
				this._provider.ClearSnaps();
				return;
			}
			var element = (IInteractiveSnapElement)sender;

			// With snapping disabled, the earlier result and indicators are left as they are.
			if (!element.EnableSnapping)
				return;

			var newBounds = element.NewBounds;

			var model = element.AffectedModels != null && element.AffectedModels.Count == 1 ? element.AffectedModels.First<DataObject>() : null;

			// Autosize is stripped before constraining and re-added afterwards, but only when
			// exactly one model is affected; with several models, model stays null.
			if (model != null)
				newBounds = _snapServices.RemoveAutosizeFromBounds(model, element.NewBounds);

			this._snapResult = _snapServices.ConstrainBoundsUpdate(element.AffectedModels, newBounds, element.Operation, element.CurrentMousePosition);

			if (this._snapResult != null) {
				element.NewBounds = _snapServices.AddAutosizeToBounds(model, _snapResult.ConstrainedBounds, element.NewBounds);
				// show visual indicators
				this._provider.ShowSnaps(_snapResult.VisualIndicators, AdjustToParent(element, _snapResult.ConstrainedBounds));
			} else
				this._provider.ClearSnaps();
		}
		#endregion

		/// <summary>
		/// Moves the indicator bounds by the parent's top-left, truncated to int (a parent at 12.7,
		/// 30.2 gives 12, 30). A null model list uses the root node. With several models no parent
		/// is found and the bounds are returned unchanged.
		/// </summary>
		private Bounds AdjustToParent(IInteractiveSnapElement element, Bounds newBounds) {
			DataObjectTreeNode parentNode = null;
			if (element.AffectedModels == null) {
				parentNode = this._services.Tree.Find(this._services.ModelRoot);
			} else {
				var model = element.AffectedModels.Count == 1 ? element.AffectedModels.First<DataObject>() : null;
				if (model != null) {
					var node = this._services.Tree.Find(model);
					if (node != null)
						parentNode = node.Parent;
					else
						parentNode = this._services.Tree.Find(this._services.ModelRoot);
				}
			}
			if (parentNode != null)
				return newBounds.Move((int)parentNode.Bounds.Left, (int)parentNode.Bounds.Top);

			return newBounds;
		}
		#endregion

		#region SnapBegan
		public event EventHandler<EventArgsFor<InteractiveOperation>> SnapBegan;
		#endregion

		#region SnapEnded
		public event EventHandler<EventArgsFor<InteractiveOperation>> SnapEnded;
		#endregion

	}
	#endregion
}
