/*
 * Routes the designer's mouse and Enter-key gestures, along with selection changes, to the
 * control-design services that put the selected control into edit mode, move the edit caret and
 * run clicks. The constructor subscribes every handler, and the selection service then drives it.
 * A single mouse press records whether the model under the pointer was already selected. The click
 * and double-click handlers later pass that flag on. Edit mode is kept only while exactly one
 * model is selected.
 */
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using Infragistics.Models.Data;
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using Infragistics.Designers.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Designers.Features;
using Infragistics.Prototypes.Controls;
using System.Linq;
using Infragistics.Designers.Core;
using Infragistics.Prototypes.Documents.Adorners;

namespace Infragistics.Prototypes.Documents.Tasks
{
	public class ControlDesignTask : BaseTask
	{
		private readonly DesignerServices _services;

		/// <summary>
		/// Set on each left press that hits a model, then passed to PerformClick and
		/// PerformDoubleClick. It lets them tell a first click that only selects from a click on a
		/// model that was already selected.
		/// </summary>
		private bool _modelAlreadySelectedOnMouseDown;

		public ControlDesignTask(DesignerServices services)
		{
			_services = services;
			_services.SelectionServices.SelectionChanged += SelectionChanged;
			SubscribeAndActivate(LeftButtonUpInput, OnLeftButtonUp, false);
			// A release is handled exactly like a left button up, so both end a press the same
			// way.
			SubscribeAndActivate(ReleaseInput, OnLeftButtonUp, false);
			SubscribeAndActivate(LeftButtonDownInput, OnLeftButtonDown, false);
			SubscribeAndActivate(LeftClickInput, OnLeftButtonClick, false);
			SubscribeAndActivate(DoubleClickInput, OnLeftButtonDoubleClick, false);
			SubscribeAndActivate(EnterKeyDownInput, OnEnterDown, false);
			SubscribeAndActivate(EnterKeyUpInput, OnEnterUp, false);
		}

		private void OnEnterDown(object sender, ExecutedToolEventArgs e)
		{
			// Enter is handled only with exactly one selected model. Handled takes the service's
			// result, so an Enter the service does not use stays unhandled.
			if (_services.SelectionServices.Selection.Count == 1)
			{
				var gestureData = (GestureData) e.Parameter;
				gestureData.Handled = _services.ControlDesignServices.PerformEnterDown();
			}
		}
		private void OnEnterUp(object sender, ExecutedToolEventArgs e)
		{
			if (_services.SelectionServices.Selection.Count == 1)
			{
				var gestureData = (GestureData) e.Parameter;
				gestureData.Handled = _services.ControlDesignServices.PerformEnterUp();
			}
		}

		private void OnLeftButtonClick(object sender, ExecutedToolEventArgs e)
		{
			var gestureData = (GestureData) e.Parameter;
			var input = (MouseGesture) gestureData.InputGesture;

			// A click on an interactive multi-action adorner is not passed on to the
			// control-design services.
			if (gestureData.Adorner as IMultiActionAdorner<InteractiveOperation> != null)
				return;

			// Only a selectable model under the pointer counts as a hit. A click on empty space
			// does nothing here.
			DataObject target = _services.ModelViewServices.GetTopmostModelAt(input.MouseHostPosition, _services.IsSelectable);
			if (target != null)
				_services.ControlDesignServices.PerformClick(input.MouseHostPosition, _modelAlreadySelectedOnMouseDown);
		}

		private void OnLeftButtonDown(object sender, ExecutedToolEventArgs e)
		{
			var gestureData = (GestureData) e.Parameter;
			var input = (MouseGesture) gestureData.InputGesture;

			// A press on the adorner of the current sub-selection, or of its content, is left
			// alone, and the flag keeps its earlier value.
			if (IsInteractingWithSubSelectionAdorner(gestureData.Adorner))
				return;

			DataObject target;
			// On an interactive adorner the hit model is the one it adorns, not the topmost model
			// found by hit-testing.
			var interactive = gestureData.Adorner as IMultiActionAdorner<InteractiveOperation>;
			if (interactive != null)
				target = gestureData.Adorner.AdornedModel;
			else
				target = _services.ModelViewServices.GetTopmostModelAt(input.MouseHostPosition, _services.IsSelectable);

			if (target != null)
			{
				_modelAlreadySelectedOnMouseDown = _services.SelectionServices.IsSelected(target);
				if (_modelAlreadySelectedOnMouseDown)
				{
					// The caret moves only for a model that was already selected and only when the
					// press is not on the adorner's own target model.
					if (interactive == null || interactive.TargetModel != target)
						_services.ControlDesignServices.MoveTo(input.MouseHostPosition);
				}
			}
		}

		/// <summary>
		/// True when the adorner is interactive and its target is either the sub-selection itself
		/// or, if the sub-selection is an IContentItem, that item's content.
		/// </summary>
		private bool IsInteractingWithSubSelectionAdorner(IAdorner adorner)
		{
			var interactive = adorner as IMultiActionAdorner<InteractiveOperation>;
			if (interactive != null)
			{
				var contentItem = _services.SelectionServices.SubSelection as IContentItem;
				if (_services.SelectionServices.SubSelection == interactive.TargetModel || (contentItem != null && contentItem.Content == interactive.TargetModel))
					return true;
			}
			return false;
		}

		private void OnLeftButtonUp(object sender, ExecutedToolEventArgs e)
		{
			var gestureData = (GestureData) e.Parameter;
			var input = (MouseGesture) gestureData.InputGesture;

			if (_services.SelectionServices.Selection.Count == 1)
			{
				DataObject target = _services.ModelViewServices.GetTopmostModelAt(input.MouseHostPosition, _services.IsSelectable);
				DataObject dataObject = _services.SelectionServices.Selection.First();
				// Edit mode starts on release only when the pointer is still over the one selected
				// model, nothing is sub-selected and no cell manager exists yet.
				if ((target == dataObject) && _services.SelectionServices.SubSelection == null && _services.ControlDesignServices.CellManager == null)
					_services.ControlDesignServices.TryBeginEdit(dataObject, false);

				// With a cell manager present, the manager decides whether this release moves the
				// caret to the pointer.
				if (_services.ControlDesignServices.CellManager != null && _services.ControlDesignServices.CellManager.ShouldEditOnLeftMouseDown(target, dataObject, _services.SelectionServices.SubSelection))
					_services.ControlDesignServices.MoveTo(input.MouseHostPosition);
			}
		}

		private void OnLeftButtonDoubleClick(object sender, ExecutedToolEventArgs e)
		{
			var gestureData = (GestureData) e.Parameter;
			var input = (MouseGesture) gestureData.InputGesture;
			
			if (gestureData.Adorner as IMultiActionAdorner<InteractiveOperation> != null)
				return;

			DataObject target = _services.ModelViewServices.GetTopmostModelAt(input.MouseHostPosition, _services.IsSelectable);
			if (target != null)
			{
				// Edit mode is forced before the double click is passed on, so PerformDoubleClick
				// runs against an active edit.
				_services.ControlDesignServices.ForceEdit();
				gestureData.Handled = _services.ControlDesignServices.PerformDoubleClick(input.MouseHostPosition, _modelAlreadySelectedOnMouseDown);
			}
		}

		private void SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Zero or several selected models end editing. Exactly one selected model starts a
			// non-forced edit on it.
			if (_services.SelectionServices.Selection.Count != 1)
				_services.ControlDesignServices.EndEdit();
			else
				_services.ControlDesignServices.TryBeginEdit(_services.SelectionServices.Selection.First(), false);
		}
	}
}
