using System.Collections.Generic;
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Tools;
using System.Windows;
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using System.Windows.Input;
using Infragistics.Prototypes.Extensions;
using System.Linq;
using System.Windows.Media;

namespace Infragistics.Prototypes.Documents.Tasks
{
	/// <summary>
	/// Task that attaches to the <see cref="MouseSelectionTool" /> to select elements that intersect
	/// a designated rectangle when the left mouse button is dragged.
	/// </summary>
	public class MouseSelectionTask : BaseTask, IInteractiveOperation
	{
		#region members
		private readonly MouseSelectionAdornerProvider _adornerProvider;
		private readonly HashSet<DataObject> _originalSelectedObjects;
		private readonly DesignerServices _services;
		private HashSet<DataObject> _newlySelectedObjects;
		private HashSet<DataObject> _newlyUnselectedObjects;
		private MouseSelectionTool _mouseSelectionTool;
		private Matrix _transformation;
		private bool _isActive;
		#endregion members

		#region ctor
		/// <summary>
		/// Creates a new instance of the task.
		/// </summary>
		/// <param name="services">The services.</param>
		/// <param name="adornerProvider">The adornerProvider being used that
		/// contains the adorner that actually hosts the visual representation
		/// of the selection rectangle.</param>
		public MouseSelectionTask(DesignerServices services,
			MouseSelectionAdornerProvider adornerProvider)
		{
			this._services = services;
			this._services.InteractiveOperationsServices.Register(this);
			this._adornerProvider = adornerProvider;
			this._originalSelectedObjects = new HashSet<DataObject>();

			this.SubscribeAndActivate(HoldMoveInput, this.OnHoldAndMove);
			this.SubscribeAndActivate(ReleaseInput, this.OnHoldRelease);
			this.SubscribeAndActivate(LeftButtonUpInput, this.OnHoldRelease);
		}
		#endregion ctor

		/// <summary>
		/// Gets the operation.
		/// </summary>
		public InteractiveOperation Operation
		{
			get { return InteractiveOperation.MultipleSelection; }
		}

		/// <summary>
		/// Gets a boolean value that indicates if the selection will only wrap
		/// elements within it to select them.
		/// </summary>
		/// <value>
		/// <c>true</c> if to wrap to select; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If this returns <c>true</c>, the wrap to select
		/// functionality is enabled on this instance, otherwise it is not.
		/// </remarks>
		public bool WrapToSelect
		{
			// Read live on every call, so pressing Shift mid-drag switches at once to selecting
			// anything the rectangle touches.
			get { return (Keyboard.Modifiers & ModifierKeys.Shift) == 0; }
		}

		/// <summary>
		/// Gets a boolean value that indicates if the selection will only increase
		/// to include more elements when they are contained within the selection
		/// rectangle.
		/// </summary>
		/// <value>
		/// <c>true</c> if [increase selection only]; otherwise, <c>false</c>.
		/// </value>
		public bool IncreaseSelectionOnly
		{
			// Always true, so elements selected before the drag are never unselected by it.
			get { return true; }
		}

		#region Private Members

		/// <summary>
		/// Null arguments count as empty. The result is a plain concatenation and may repeat
		/// elements.
		/// </summary>
		private static IEnumerable<T> Union<T>(IEnumerable<T> set1, IEnumerable<T> set2)
		{
			if (null == set1)
			{
				return set2 ?? DataPool.Empty<T>();
			}
			if (null == set2)
			{
				return set1;
			}

			return SafeUnion(set1, set2);
		}

		/// <summary>
		/// A null source yields null, which Union treats as empty.
		/// </summary>
		private static IEnumerable<T> Except<T>(HashSet<T> source, HashSet<T> except)
		{
			if (null == source)
			{
				return null;
			}
			if (null == except)
			{
				return source;
			}

			return SafeExcept(source, except);
		}

		/// <summary>
		/// Iterators run lazily, reading the sets passed in only when the caller enumerates them.
		/// </summary>
		private static IEnumerable<T> SafeUnion<T>(IEnumerable<T> set1, IEnumerable<T> set2)
		{
			foreach (T t in set1)
			{
				yield return t;
			}

			foreach (T t in set2)
			{
				yield return t;
			}
		}

		private static IEnumerable<T> SafeExcept<T>(HashSet<T> source, HashSet<T> except)
		{
			foreach (T element in source)
			{
				if (!except.Contains(element))
				{
					yield return element;
				}
			}
		}

		private void OnHoldAndMove(object sender, ExecutedToolEventArgs e)
		{
			var gid = (GestureData)e.Parameter;
			var mouseGesture = (MouseGesture)gid.InputGesture;

			// The first move starts the operation: it captures the transform and the tool, and
			// anchors the adorner at the point where the tool was activated.
			if (false == _isActive)
			{
				_transformation = this._services.LayerServices.InputToAdornerLayerTransformation;
				_mouseSelectionTool = (MouseSelectionTool)this._services.ToolServices.ActiveTool;
				this._isActive = true;
				this._adornerProvider.MouseSelectionAdorner.Activate(this._transformation.Transform(
					this._mouseSelectionTool.MousePositionWhenActivated));

				if (_mouseSelectionTool.KeepCurrentSelection == false)
				{
					this._services.SelectionServices.UnselectAll();
				}
				else
				{
					// Kept so the rectangle adds only elements that were not already selected.
					foreach (DataObject d in this._services.SelectionServices.Selection)
					{
						this._originalSelectedObjects.Add(d);
					}
				}

				this.RaiseOperationBegan();
			}

			var localMousePosition = _transformation.Transform(mouseGesture.MousePosition);
			_adornerProvider.MouseSelectionAdorner.UpdatePosition(localMousePosition);
			UpdateSelection(_adornerProvider.MouseSelectionAdorner.GetTranslatedDimensions(_mouseSelectionTool.GesturePosition));
		}

		/// <summary>
		/// Reached from both release bindings and may run twice; the second pass skips the final
		/// update but still resets the state.
		/// </summary>
		private void OnHoldRelease(object sender, ExecutedToolEventArgs e)
		{
			if (_isActive)
			{
				UpdateSelection(_adornerProvider.MouseSelectionAdorner.GetTranslatedDimensions(_mouseSelectionTool.GesturePosition));
				this._isActive = false;

				this.RaiseOperationEnded();
			}
			this._services.ToolServices.ActivateTool(this._services.MainTool);
			this._originalSelectedObjects.Clear();
			this._newlySelectedObjects = null;
			this._newlyUnselectedObjects = null;
		}

		private void UpdateSelection(Rect rect)
		{
			HashSet<DataObject> selection = null;
			HashSet<DataObject> unselection = null;

			List<Rect> elementsThatBlockSelectionBehind = new List<Rect>();
			var rootVisualTransform = _services.LayerServices.ModelViewToElementTransformation(Application.Current.RootVisual);
			foreach (DataObject element in _services.ModelViewServices.GetModelsIn(rect, _services.IsSelectableBySelectionBox))
			{
				if (element == _services.ModelTargetRoot)
				{
					// The target root stops the whole scan, so elements enumerated after it are
					// ignored.
					break;
				}

				bool blockSelectionBehind = _services.ControlDesignServices.GetMetadata(element).BlocksSelectionBehind;

				var elementBounds = Rect.Empty;

				// don't waste precious time calculating bounds if
				// this element will never block anything behind it
				// and there are no blocking elements found yet
				if (WrapToSelect || blockSelectionBehind || elementsThatBlockSelectionBehind.Count > 0)
				{
					elementBounds = rootVisualTransform.TransformBounds(_services.Tree.GetBounds(element));
				}

				if (false == this.WrapToSelect ||
					RectExtensions.Contains(rect, elementBounds))
				{
					if (false == this.IsCoveredByBlockingBehindElement(elementBounds, elementsThatBlockSelectionBehind))
					{
						if (false == this._originalSelectedObjects.Contains(element))
						{
							if (null == selection)
							{
								selection = new HashSet<DataObject>();
							}

							selection.Add(element);
						}
						else
						{
							if (this.IncreaseSelectionOnly == false)
							{
								if (null == unselection)
								{
									unselection = new HashSet<DataObject>();
								}

								unselection.Add(element);
							}
						}
					}
				}

				// A blocker's bounds are recorded even if it was not selected itself. It hides
				// only elements enumerated after it that lie fully inside those bounds.
				if (blockSelectionBehind)
				{
					elementsThatBlockSelectionBehind.Add(elementBounds);
				}
			}

			// Only the difference from the previous update is applied. If the previous update
			// selected {A, B} and this one finds {B, C}, A is unselected and C is selected.
			this._services.SelectionServices.Unselect(
				Union(Except(this._newlySelectedObjects, selection), Except(unselection, this._newlyUnselectedObjects)));

			this._services.SelectionServices.Select(
				Union(Except(selection, this._newlySelectedObjects), Except(this._newlyUnselectedObjects, unselection)));

			// Kept for the next update's difference; reset to null on release.
			this._newlySelectedObjects = selection;
			this._newlyUnselectedObjects = unselection;
		}

		private bool IsCoveredByBlockingBehindElement(Rect element, List<Rect> elementsThatBlockSelectionBehind)
		{
			for (int i = 0; i < elementsThatBlockSelectionBehind.Count; i++)
			{
				Rect blocking = elementsThatBlockSelectionBehind[i];

				if (RectExtensions.Contains(blocking, element))
				{
					return true;
				}
			}

			return false;
		}

		private void RaiseOperationBegan()
		{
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

		#endregion
		/// <summary>
		/// Occurs when the operation began.
		/// </summary>
		public event EventHandler OperationBegan;
		/// <summary>
		/// Occurs when the operation ended.
		/// </summary>
		public event EventHandler OperationEnded;
	}
}
