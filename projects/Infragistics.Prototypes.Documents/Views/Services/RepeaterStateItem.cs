/*
 * Pairs a repeater element with a scene (state) and its operations, and offers a command that
 * leads the user to that problem. Opening first checks that the state still exists and that at
 * least one operation still has a parent element. If either check fails, it shows a popup and
 * removes the state's notices. Otherwise it edits the state's keyframes one by one until the
 * repeater is found in the model and highlights it. It then invokes the supplied timeline action,
 * which also runs when no keyframe held the repeater.
 */
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using System;
using System.Linq;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	public class RepeaterStateItem
	{
		private readonly ViewDesignerServices _services;
		private readonly Action _openTimelineAction;

		public RepeaterStateItem(ViewDesignerServices services, Action openTimelineAction)
		{
			_services = services;
			_openTimelineAction = openTimelineAction;
			OpenCommand = new DelegateCommand(OnOpenCommandExecuted);
		}

		public ViewElement Repeater { get; set; }

		public string RepeaterName
		{
			get { return Repeater.Name; }
		}

		public Scene State { get; set; }

		public string StateName
		{
			get { return State.Title; }
		}

		public string DisplayName
		{
			get
			{
				// Reads State.Title, so State must be set before this is read.
				return "Repeater in " + StateName;
			}
		}

		public List<Operation> Operations { get; set; }

		public DelegateCommand OpenCommand { get; private set; }

		private void OnOpenCommandExecuted()
		{
			// Check if state exists
			if (_services.SceneEditorServices.GetScene(State.Id, false) == null)
			{
				_services.NotificationServices.InformPopup(SR.StateDeleted);
				_services.ViewDesignerShellServices.RemoveNoticesFromState(State.Id);
				return;
			}

			// Check if they had fixed it (are there no more operations bound to an element)
			if (Operations.All(op => op.ParentElement == null))
			{
				_services.NotificationServices.InformPopup(SR.StateHasNoMoreWrongOperations);
				_services.ViewDesignerShellServices.RemoveNoticesFromState(State.Id);
				return;
			}
			
			// Check which frame this control is in state and edit that frame
			for (int i = 0; i < State.KeyFrames.Count; i++)
			{
				// Each keyframe is put into edit before the model is searched, so the loop stops
				// with the first keyframe holding the repeater left in edit.
				_services.SceneEditorServices.EditScene(State, State.KeyFrames[i]);
					
				// Matching on both data type and Id keeps an element of another type that happens
				// to share the Id from being highlighted.
				var repeater = DataVisitor.GetObjects(_services.ModelRoot).FirstOrDefault(o=> o.GetDataType() == Repeater.GetDataType() &&
					                                                         ((ViewElement) o).Id == Repeater.Id);
				if (repeater != null)
				{
					_services.HighlightServices.HighlightInvalidControl(repeater);
					break;
				}
			}

			// Open timelineEditor window
			_openTimelineAction();
		}
	}
}
