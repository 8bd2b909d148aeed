/*
 * A designer notice that holds repeater/state items and removes itself once none remain. It
 * subscribes to the timeline view model's InvalidActionsRemoved event. Each time that event is
 * raised, it drops the items for the scene currently open in the scene editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Documents.Views.Services.Notices;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	public class RepeaterTemplatesProblemNoticeViewModel : DesignerNoticeViewModel
	{
		private readonly StatePhaseEditorViewModel _timelineViewModel;
		private readonly ViewDesignerServices _services;
		private readonly List<RepeaterStateItem> _repeaterStateItems;

		public RepeaterTemplatesProblemNoticeViewModel(StatePhaseEditorViewModel timelineViewModel, ViewDesignerServices services)
		{
			_timelineViewModel = timelineViewModel;
			_services = services;
			_repeaterStateItems = new List<RepeaterStateItem>();

			_timelineViewModel.InvalidActionsRemoved += OnActionsRemoved;
		}

		public List<RepeaterStateItem> RepeaterStateItems
		{
			get { return _repeaterStateItems; }
		}

		public void RemoveItemsFromState(string id)
		{
			RepeaterStateItems.RemoveAll(item => item.State.Id == id);
			// The empty check runs after every call. So a call on an already empty list
			// unsubscribes again and raises the notice-removed event again.
			if (!RepeaterStateItems.Any())
			{
				_timelineViewModel.InvalidActionsRemoved -= OnActionsRemoved;
				RaiseNoticeRemoved();
			}
		}

		private void OnActionsRemoved(object sender, EventArgs e)
		{
			// The sender and event args are ignored, and only the current scene's items are
			// removed.
			RemoveItemsFromState(_services.SceneEditorServices.CurrentScene.Id);
		}
	}
}
