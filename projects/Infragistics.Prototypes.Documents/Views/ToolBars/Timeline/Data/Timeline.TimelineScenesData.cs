/*
 * Keeps the timeline's control rows and their operations in step with the current scene. Move and
 * Resize operations on controls inside a resized group are folded into one GroupResize aggregate
 * per group and keyframe. Operations come in through AddOperation. GetTimelineOperation filters
 * each one and resolves its control, and the operation then joins a TimelineControlData row that
 * is created on demand. _actionControls maps each operation back to its row so it can be deleted
 * later. Changes to the keyframe's ResizedGroups are buffered and applied only when an undo/redo
 * transaction ends. OnBind must run before operations arrive, because it registers the keyframe
 * and initializes the timeline rules.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Transactions;
	using Infragistics.Prototypes;
	using Infragistics.Prototypes.Documents.Views.Services;
	using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;
	using Infragistics.Prototypes.Extensions;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Design;
	using Infragistics.Prototypes.Model.Views.Interactions;
	using Infragistics.Prototypes.Model.Views.Operations;
	using Operation = Infragistics.Prototypes.Model.Views.Operations.Operation;

	/// <summary>
	/// View model behind the timeline toolbar. It creates the row objects and unbinds their name
	/// view models when rows are removed or all state is cleared.
	/// </summary>
	public class TimelineScenesData : ViewModelBase
	{
		private readonly ViewDesignerServices _services;
		private readonly Timeline _timeline;

		/// <summary>
		/// Maps every displayed operation, GroupResize aggregates included, to the row that shows
		/// it, so DeleteOperationFromTimeline can find the row without scanning all rows.
		/// </summary>
		private readonly Dictionary<Operation, TimelineControlData> _actionControls;
		/// <summary>
		/// One row per control, keyed by control reference string; GetOrCreateTimelineControlData
		/// reuses an existing row for a repeated reference.
		/// </summary>
		private readonly Dictionary<string, TimelineControlData> _timelineControlData;
		/// <summary>
		/// Aggregates per keyframe, then per group reference string, so a lookup needs both the
		/// keyframe and the reference.
		/// </summary>
		private readonly Dictionary<KeyFrame, Dictionary<string, GroupResize>> _groupResizeOperationsPerKeyframe;

		/// <summary>
		/// Group ids added to or removed from the keyframe's ResizedGroups since the last flush; an
		/// add and a remove of the same id before a flush cancel each other out.
		/// </summary>
		private readonly HashSet<string> _addedGroups;
		private readonly HashSet<string> _removedGroups;

		/// <summary>
		/// Keyframe whose ResizedGroups handler is attached, kept so the handler can be detached
		/// when the edited keyframe changes or on unbind.
		/// </summary>
		private KeyFrame _registeredKeyFrame;

		public TimelineScenesData(ViewDesignerServices services, Timeline timeline)
		{
			_services = services;
			_timeline = timeline;
			_timelineControlData = new Dictionary<string, TimelineControlData>();
			_actionControls = new Dictionary<Operation, TimelineControlData>();
			_groupResizeOperationsPerKeyframe = new Dictionary<KeyFrame, Dictionary<string, GroupResize>>();
			_addedGroups = new HashSet<string>();
			_removedGroups = new HashSet<string>();
		}

		public bool HasOperations
		{
			// Counts rows, not operations.
			get { return _timelineControlData.Count > 0; }
		}

		public void ClearCurrentSceneOperations()
		{
			// Internal maps are cleared and aggregates and name view models are unbound before the
			// timeline gets a fresh Controls collection.
			ClearOperations();
			_services.TimelineOperationServices.InitRulesAndTimeline();
			_timeline.Controls = new System.Collections.ObjectModel.ObservableCollection<object>();
		}

		public void UpdateCurrentSceneOperations(IEnumerable<Operation> operations)
		{
			// Rebuilds from scratch; the end time is recalculated once, after every operation has
			// been added.
			ClearCurrentSceneOperations();
			foreach (var op in operations)
			{
				AddOperation(op);
			}

			_timeline.UpdateEndTime();
		}

		public bool DeleteOperation(Operation operation)
		{
			// DeleteOperationFromTimeline sits on the left of the ||, so it runs even when the
			// aggregate removal already returned true.
			var result = DeleteOperationFromGroupAggregate(operation);
			result = DeleteOperationFromTimeline(operation) || result;
			return result;
		}

		/// <summary>
		/// With checkGroupResize false, group-eligible operations stay on their own control row;
		/// RemoveGroupResizeAndRestoreOperations relies on this to put children back without
		/// merging them again.
		/// </summary>
		public void AddOperation(Operation operation, bool checkGroupResize = true)
		{
			TimelineOperation timelineOperation = GetTimelineOperation(operation);

			if (timelineOperation != null)
			{
				TimelineControlData controlData;
				if (!checkGroupResize || !timelineOperation.IsGroupOperation)
				{
					// Non-group path: the operation is added once to its control's row and mapped
					// to that row.
					controlData = GetOrCreateTimelineControlData(timelineOperation.Target, timelineOperation.Control, timelineOperation.SceneControl);
					if (!controlData.Actions.Contains(operation))
					{
						controlData.Actions.Add(operation);
					}
					_actionControls[operation] = controlData;
				}
				else
				{
					// Group path: the operation is merged into the aggregate of the resized
					// ancestor group and taken off its own row. The aggregate is mapped before the
					// recursive call places it through the same path.
					var groupControl = ((Model.Views.Control)timelineOperation.Control).ParentControl;
					var resizedGroup = GetResizedGroup(groupControl, operation.KeyFrame);
					var groupResize = GetOrCreateGroupResize(operation.KeyFrame, resizedGroup, out controlData);
					MergeOperationInGroupResize(operation, groupResize);
					_actionControls[groupResize] = controlData;
					AddOperation(groupResize);
				}
			}
		}

		public void EditSelectControlName()
		{
			// Only the first selected control enters name editing.
			var control = _timeline.SelectedControls.FirstOrDefault();
			if (control != null)
			{
				control.ControlNameViewModel.Editing = true;
			}
		}

		public void ClearSelection()
		{
			_timeline.ClearSelection(true);
		}

		public void SelectOperations(IEnumerable<Operation> operations)
		{
			// Existing selection is not cleared; matching actions are added to it.
			var opSet = new HashSet<Operation>(operations);

			foreach (var timelineAction in _timeline.Actions)
			{
				var op = timelineAction.DataContext as Operation;
				if (op != null)
				{
					if (opSet.Contains(op))
					{
						_timeline.SelectAction(timelineAction);
					}
				}
			}
		}

		/// <summary>
		/// Only actions backed by an Operation are changed; other actions keep their enabled state.
		/// </summary>
		public void SetEnable(Func<Operation, bool> setEnabled)
		{
			foreach (var timelineAction in _timeline.Actions)
			{
				var op = timelineAction.DataContext as Operation;
				if (op != null)
				{
					timelineAction.IsEnabled = setEnabled(op);
				}
			}
		}

		protected override void OnBind()
		{
			base.OnBind();
			_timeline.SelectedActionsRemoved += TimelineSelectedActionsRemoved;
			_services.SceneEditorServices.EditedStateChanged += OnEditedStateChanged;
			// CurrentKeyFrame is dereferenced right away, so it must be non-null at bind time.
			_registeredKeyFrame = _services.SceneEditorServices.CurrentKeyFrame;
			_registeredKeyFrame.ResizedGroups.CollectionChanged += OnResizedGroupsCollectionChanged;
			_services.TimelineOperationServices.InitRulesAndTimeline();
			// Buffered ResizedGroups changes are applied when each transaction ends.
			_services.UndoRedoServices.Ended += this.OnTransactionEnded;
		}

		protected override void OnUnbind()
		{
			// Detached first so no flush runs while state is being torn down.
			_services.UndoRedoServices.Ended -= this.OnTransactionEnded;
			ClearOperations();
			_timeline.SelectedActionsRemoved -= TimelineSelectedActionsRemoved;
			_timeline.SelectedControls.Clear();
			_services.SceneEditorServices.EditedStateChanged -= OnEditedStateChanged;
			_services.SceneEditorServices.EditedStateChanged -= OnEditedStateChanged;
			if (_registeredKeyFrame != null)
			{
				_registeredKeyFrame.ResizedGroups.CollectionChanged -= OnResizedGroupsCollectionChanged;
				_registeredKeyFrame = null;
			}

			base.OnUnbind();
		}

		/// <summary>
		/// True only when the operation has a keyframe, a group resized in that keyframe is found
		/// from the target's parent upward, and the operation is a Move or Resize. For example, a
		/// Move on a button whose parent group's id is in ResizedGroups returns true, while a
		/// property change on that button returns false.
		/// </summary>
		private bool IncludeInGroupResize(Operation operation, Model.Views.Control operationTarget)
		{
			KeyFrame keyframe = operation.KeyFrame;
			if (keyframe != null)
			{
				var groupControl = operationTarget.ParentControl;
				var resizedGroup = GetResizedGroup(groupControl, keyframe);
				if (resizedGroup == null)
				{
					return false;
				}
				if (operation.OperationType == OperationType.Move ||
				    operation.OperationType == OperationType.Resize)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Passing true makes a child added after the first take the aggregate's start and
		/// duration; the child then leaves its own row.
		/// </summary>
		private void MergeOperationInGroupResize(Operation operation, GroupResize groupResize)
		{
			groupResize.AddOperation(operation, true);
			DeleteOperationFromTimeline(operation);
		}

		/// <summary>
		/// Returns the first Group in AncestorsAndSelf order whose Id is listed in the keyframe's
		/// ResizedGroups, or null. Callers pass ParentControl, so the control itself is never
		/// matched.
		/// </summary>
		private Group GetResizedGroup(Model.Views.Control control, KeyFrame keyframe)
		{
			if (control == null)
			{
				return null;
			}
			return control
				.AncestorsAndSelf<Group>()
				.FirstOrDefault(group => keyframe.ResizedGroups.Contains(group.Id));
		}

		/// <summary>
		/// Moves the subscription to the new keyframe; buffered added and removed ids are kept.
		/// </summary>
		private void OnEditedStateChanged(object sender, SceneEditorEventArgs e)
		{
			if (_registeredKeyFrame != null)
			{
				_registeredKeyFrame.ResizedGroups.CollectionChanged -= OnResizedGroupsCollectionChanged;
			}
			_registeredKeyFrame = e.NewKeyFrame;
			_registeredKeyFrame.ResizedGroups.CollectionChanged += OnResizedGroupsCollectionChanged;
		}

		/// <summary>
		/// Removes an operation from its enclosing aggregate. When the operation has no keyframe,
		/// the registered keyframe is used instead.
		/// </summary>
		private bool DeleteOperationFromGroupAggregate(Operation operation)
		{
			var control = _services.SceneEditorServices.Get(operation.Target, false) as Model.Views.Control;
			if (control == null)
			{
				return false;
			}

			var keyframe = operation.KeyFrame ?? _registeredKeyFrame;
			var resizedGroup = GetResizedGroup(control.ParentControl, keyframe);
			if (resizedGroup == null)
			{
				return false;
			}

			// Aggregates are keyed by the group's reference string, not by its Id.
			var resizedGroupReference = _services.SceneEditorServices.GetReference(resizedGroup);

			Dictionary<string, GroupResize> groupResizePerGroup;
			GroupResize groupResize;
			if (_groupResizeOperationsPerKeyframe.TryGetValue(keyframe, out groupResizePerGroup) &&
			    groupResizePerGroup.TryGetValue(resizedGroupReference, out groupResize))
			{
				// When the aggregate becomes empty, it is first removed from any aggregate
				// enclosing it through the recursive call, then dropped from the map and the
				// timeline. Only that case returns true.
				groupResize.RemoveOperation(operation);
				if (groupResize.ChildrenOperations.Count() == 0)
				{
					DeleteOperationFromGroupAggregate(groupResize);
					return RemoveGroupResizeOperation(keyframe, resizedGroupReference) != null;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the removed aggregate, or null if none was registered. Unbind detaches it from
		/// its first child before it is dropped.
		/// </summary>
		private GroupResize RemoveGroupResizeOperation(KeyFrame keyFrame, string groupReference)
		{
			GroupResize groupResize = null;
			Dictionary<string, GroupResize> resizedGroups;
			if (_groupResizeOperationsPerKeyframe.TryGetValue(keyFrame, out resizedGroups))
			{
				if (resizedGroups.TryGetValue(groupReference, out groupResize))
				{
					groupResize.Unbind();
					resizedGroups.Remove(groupReference);
					DeleteOperationFromTimeline(groupResize);
				}
			}

			return groupResize;
		}

		private GroupResize GetOrCreateGroupResize(KeyFrame keyFrame, Group group, out TimelineControlData controlData)
		{
			// The group's row is created first because the GroupResize constructor appends itself
			// to that row's Actions.
			var groupReference = _services.SceneEditorServices.GetReference(group);
			controlData = GetOrCreateTimelineControlData(groupReference, group, null);

			if (!_groupResizeOperationsPerKeyframe.ContainsKey(keyFrame))
			{
				_groupResizeOperationsPerKeyframe[keyFrame] = new Dictionary<string, GroupResize>();
			}

			GroupResize groupResize;
			if (!_groupResizeOperationsPerKeyframe[keyFrame].TryGetValue(groupReference, out groupResize))
			{
				groupResize = new GroupResize(keyFrame, controlData);
				_groupResizeOperationsPerKeyframe[keyFrame][groupReference] = groupResize;
			}
			return groupResize;
		}

		private void OnTransactionEnded(object sender, UndoableTransactionEndedEventArgs e)
		{
			FlushResizedGroupsChanges();
		}

		/// <summary>
		/// Uses CurrentKeyFrame rather than _registeredKeyFrame, and processes all additions before
		/// any removals.
		/// </summary>
		private void FlushResizedGroupsChanges()
		{
			KeyFrame keyframe = _services.SceneEditorServices.CurrentKeyFrame;
			foreach (var addedGroupId in _addedGroups)
			{
				var id = addedGroupId;
				var group = _services.SceneEditorServices.Get(id, false) as Group;
				if (group != null)
				{
					TimelineControlData controlData;
					var groupResize = GetOrCreateGroupResize(keyframe, group, out controlData);

					// Maps the aggregate to its group row, whether or not it was already mapped.
					if (_actionControls.ContainsKey(groupResize))
					{
						_actionControls[groupResize] = controlData;
					}
					else
					{
						_actionControls.Add(groupResize, controlData);
					}

					// If an enclosing group is already resized, the new aggregate is nested inside
					// that group's aggregate.
					var resizedGroup = GetResizedGroup(group.ParentControl, keyframe);
					if (resizedGroup != null)
					{
						var parentResizedGroupRef = _services.SceneEditorServices.GetReference(resizedGroup);
						var parentGroupResize = _groupResizeOperationsPerKeyframe[keyframe][parentResizedGroupRef];
						MergeOperationInGroupResize(groupResize, parentGroupResize);
					}
					else
					{
						// Otherwise the new aggregate pulls in, from each direct child's row, the
						// first Move and the first Resize belonging to the aggregate's keyframe.
						var descendants = GetGroupDescendantsForAggregate(group);
						foreach (var descendant in descendants)
						{
							var descendantReference = _services.SceneEditorServices.GetReference(descendant);
							if (_timelineControlData.ContainsKey(descendantReference))
							{
								controlData = _timelineControlData[descendantReference];

								var operationMove =
									controlData.Actions.OfType<Operation>()
										.FirstOrDefault(op => op.OperationType == OperationType.Move && op.KeyFrame == groupResize.KeyFrame);
								if (operationMove != null)
								{
									MergeOperationInGroupResize(operationMove, groupResize);
								}

								var operationResize =
									controlData.Actions.OfType<Operation>()
										.FirstOrDefault(op => op.OperationType == OperationType.Resize && op.KeyFrame == groupResize.KeyFrame);
								if (operationResize != null)
								{
									MergeOperationInGroupResize(operationResize, groupResize);
								}
							}
						}
					}
				}
			}
			_addedGroups.Clear();

			foreach (var removedGroupId in _removedGroups)
			{
				RemoveGroupResizeAndRestoreOperations(keyframe, removedGroupId);
			}
			_removedGroups.Clear();
		}

		/// <summary>
		/// Returns direct children only; deeper descendants are not gathered.
		/// </summary>
		private IEnumerable<ViewElement> GetGroupDescendantsForAggregate(Group group)
		{
			var result = new List<ViewElement>();
			foreach (var child in group.Children)
			{
				result.Add(child);
			}
			return result;
		}

		/// <summary>
		/// Pairs up opposite changes. For example, if "g1" is removed and then re-added before a
		/// flush, the removal goes into _removedGroups and the re-add takes it out again, so
		/// nothing is flushed for "g1".
		/// </summary>
		private void OnResizedGroupsCollectionChanged(object sender, DataCollectionChangedEventArgs e)
		{
			foreach (string item in (object[])e.NewItems)
			{
				if (!_removedGroups.Remove(item))
				{
					_addedGroups.Add(item);
				}
			}

			foreach (string item in (object[])e.OldItems)
			{
				if (!_addedGroups.Remove(item))
				{
					_removedGroups.Add(item);
				}
			}
		}

		/// <summary>
		/// Children go back to their own rows with checkGroupResize false, so they are not folded
		/// into the same group again.
		/// </summary>
		private void RemoveGroupResizeAndRestoreOperations(KeyFrame keyFrame, string groupId)
		{
			GroupResize goupResize = RemoveGroupResizeOperation(keyFrame, groupId);
			if (goupResize != null)
			{
				foreach (var childOperation in goupResize.ChildrenOperations)
				{
					AddOperation(childOperation, false);
				}
			}
		}

		/// <summary>
		/// Returns null for operations without a keyframe, customizations, operations over an
		/// event, and property changes that the property's design metadata keeps off the timeline.
		/// Otherwise it resolves the target control, and ShouldAddOperationToTimeline makes the
		/// final call.
		/// </summary>
		private TimelineOperation GetTimelineOperation(Operation operation)
		{
			if (operation.KeyFrame == null)
			{
				return null;
			}

			if (SharedControl.IsCustomization(operation))
			{
				return null;
			}

			if (_services.SceneEditorServices.IsOperationOverEvent(operation))
			{
				return null;
			}

			var pp = operation as IPropertyChangeOperation;
			if (pp != null)
			{
				if (pp.Property != null)
				{
					if (!pp.Property.GetMetadata<PropertyDesignMetadata, bool>(
						metadata => metadata.SetOperationDisplaysInTimeline, true))
					{
						return null;
					}
				}
			}

			TimelineOperation result = null;
			// For Add, the row key combines the scope of the Add target with the added control's
			// Id, and the added control serves as both view and scene control.
			if (operation.OperationType == OperationType.Add)
			{
				var add = (Add)operation;
				var addedControl = add.Item as Model.Views.Control;
				if (addedControl != null)
				{
					var scope = ObjectReference.GetScope(add.Target);
					result = new TimelineOperation(ObjectReference.Combine(scope, addedControl.Id), addedControl, addedControl, false);
				}
			}
			else if (operation.OperationType == OperationType.Remove)
			{
				// For Remove, the row uses the view object for display and the scene element for
				// the name view model.
				var remove = (Remove)operation;
				var removedControl = _services.SceneEditorServices.ToViewObject(remove.Target, false) as Model.Views.Control;
				var removedSceneControl = _services.SceneEditorServices.Get(remove.Target, false) as ViewElement;
				if (removedControl != null)
				{
					result = new TimelineOperation(remove.Target, removedControl, removedSceneControl, false);
				}
			}
			else
			{
				ViewElement viewElement = _services.SceneEditorServices.ToViewObject(operation.Target, false),
							sceneElement = _services.SceneEditorServices.Get(operation.Target, false);

				var targetControl = viewElement as Model.Views.Control;
				if (targetControl != null)
				{
					// Only Control targets can join a group aggregate; Content targets never do.
					result = new TimelineOperation(operation.Target, targetControl, sceneElement, IncludeInGroupResize(operation, targetControl));
				}
				else
				{
					var targetContent = viewElement as Content;
					if (targetContent != null)
					{
						result = new TimelineOperation(operation.Target, targetContent, sceneElement, false);
					}
				}
			}

			if (result != null && _services.TimelineOperationServices.ShouldAddOperationToTimeline(operation, result.Control))
			{
				return result;
			}

			return null;
		}

		/// <summary>
		/// Aggregates are unbound so they stop following their first child, and every row's name
		/// view model is unbound and its fields nulled before the maps are emptied.
		/// </summary>
		private void ClearOperations()
		{
			_actionControls.Clear();
			foreach (var kvp in _groupResizeOperationsPerKeyframe.Values)
			{
				foreach (var item in kvp.Values)
				{
					item.Unbind();
				}
			}
			_groupResizeOperationsPerKeyframe.Clear();
			foreach (var item in _timelineControlData.Values)
			{
				if (item.ControlNameViewModel != null)
				{
					item.ControlNameViewModel.Unbind();
					item.ControlNameViewModel = null;
				}
				item.Control = null;
				item.SelectedSceneControls = null;
				item.Actions = null;
			}
			_timelineControlData.Clear();
		}

		/// <summary>
		/// Returns true only if the operation was found in its row's Actions and removed. A row
		/// left with no actions is removed from the timeline, and the mapping is dropped in every
		/// case once found.
		/// </summary>
		private bool DeleteOperationFromTimeline(Operation operation)
		{
			TimelineControlData existingControl;
			if (!_actionControls.TryGetValue(operation, out existingControl))
			{
				return false;
			}

			var result = false;
			if (existingControl != null)
			{
				if (existingControl.Actions.Contains(operation))
				{
					result = existingControl.Actions.Remove(operation);
				}

				if (existingControl.Actions.Count == 0)
				{
					if (_timelineControlData.ContainsKey(existingControl.ControlReference))
					{
						var timelineElement = _timelineControlData[existingControl.ControlReference];
						RemoveControl(existingControl.ControlReference, timelineElement);
					}
				}
			}

			_actionControls.Remove(operation);
			return result;
		}

		private TimelineControlData CreateAndAddTimelineControlData(string controlReference, ViewElement viewControl, ViewElement sceneControl)
		{
			// Names of Viewbox and Content rows cannot be edited.
			var isReadonly = viewControl is Model.Views.Viewbox || viewControl is Content;

			// The name view model is taken from the scene control when one exists, else from the
			// view control.
			ControlNameViewModel controlNameViewModel = _services.ControlInitializingServices.GetControlNameViewModel(sceneControl ?? viewControl);
			controlNameViewModel.Services = _services;
			controlNameViewModel.IsReadonly = isReadonly;

			var result = new TimelineControlData
			{
				ControlReference = controlReference,
				Control = viewControl,
				Actions = new System.Collections.ObjectModel.ObservableCollection<object>(),
				ControlNameViewModel = controlNameViewModel
			};
			AddControl(result);

			return result;
		}

		private void AddControl(TimelineControlData timelineControlData)
		{
			_timeline.Controls.Add(timelineControlData);

			timelineControlData.ControlNameViewModel.Bind();

			var sceneElement = _services.SceneEditorServices.Get(timelineControlData.ControlReference, false);
			if (sceneElement != null && _services.SelectionServices.IsSelected(sceneElement))
			{
				// A control already selected in the scene is also selected in the timeline, on the
				// UI thread.
				UIElementExtensions.RunOnUi(() => _timeline.AddControlToSelection(timelineControlData.ControlReference), true);
			}
		}

		private void RemoveControl(string controlReference, TimelineControlData existingControl)
		{
			_timelineControlData.Remove(controlReference);
			_timeline.Controls.Remove(existingControl);
			existingControl.ControlNameViewModel.Unbind();
		}

		private TimelineControlData GetOrCreateTimelineControlData(string controlReference, ViewElement viewControl, ViewElement sceneControl)
		{
			TimelineControlData existingControl;
			if (!_timelineControlData.TryGetValue(controlReference, out existingControl))
			{
				existingControl = CreateAndAddTimelineControlData(controlReference, viewControl, sceneControl);
				_timelineControlData.Add(controlReference, existingControl);
			}
			return existingControl;
		}

		/// <summary>
		/// A removed GroupResize expands into its children, and its Target (the group reference) is
		/// queued for removal from ResizedGroups. The lookup uses the registered keyframe.
		/// </summary>
		private void TimelineSelectedActionsRemoved(object sender, SelectedActionsRemovedEventArgs e)
		{
			List<Operation> removedOperations = new List<Operation>();
			List<string> groupResizesToRemove = new List<string>();
			foreach (Operation operation in e.RemovedActions.OfType<Operation>())
			{
				if (operation is GroupResize)
				{
					var groupResize = _groupResizeOperationsPerKeyframe[_registeredKeyFrame][operation.Target];
					removedOperations.AddRange(groupResize.ChildrenOperations);
					groupResizesToRemove.Add(operation.Target);
				}
				else
				{
					removedOperations.Add(operation);
				}
			}

			// The callback removes the queued groups from the current keyframe, then reports each
			// removed operation with its control; an Add's control comes from its Item, other
			// controls from the target's view object, and operations with no control are skipped.
			_services.SceneEditorServices.RemoveSceneOperations(removedOperations, () =>
			{
				_services.SceneEditorServices.CurrentKeyFrame.ResizedGroups.RemoveRange(groupResizesToRemove);
				foreach (var operation in removedOperations)
				{
					ViewElement control;
					var add = operation as Add;
					if (add != null)
					{
						control = add.Item as ViewElement;
					}
					else
					{
						control = _services.SceneEditorServices.ToViewObject(operation.Target, false);
					}

					if (control == null)
					{
						continue;
					}

					_services.TimelineOperationServices.OperationExplicitlyRemovedFromTimeline(operation, control);
				}
			});
		}

		/// <summary>
		/// Immutable result of GetTimelineOperation: the row key, the displayed control, the scene
		/// control used for the name, and whether the operation can join a group aggregate.
		/// </summary>
		private class TimelineOperation
		{
			private readonly string _target;
			private readonly ViewElement _control;
			private readonly ViewElement _sceneControl;
			private readonly bool _isGroupOperation;

			public TimelineOperation(string target, ViewElement control, ViewElement sceneControl, bool isGroupOperation)
			{
				_target = target;
				_control = control;
				_sceneControl = sceneControl;
				_isGroupOperation = isGroupOperation;
			}

			public string Target
			{
				get { return _target; }
			}

			public ViewElement Control
			{
				get { return _control; }
			}

			public ViewElement SceneControl
			{
				get { return _sceneControl; }
			}

			public bool IsGroupOperation
			{
				get { return _isGroupOperation; }
			}
		}

		/// <summary>
		/// Aggregate operation shown on a group row. The first child acts as anchor, and its timing
		/// changes are mirrored onto the group. Changes to the group's start or duration are pushed
		/// to every child. _isUpdatingChildren suppresses both handlers while the group rewrites
		/// timings itself.
		/// </summary>
		private class GroupResize : Resize
		{
			private readonly KeyFrame _keyFrame;
			private readonly HashSet<Operation> _childrenOperations;
			private bool _isUpdatingChildren;
			private Operation _firstOperation;

			public GroupResize(KeyFrame keyFrame, TimelineControlData controlData)
			{
				_keyFrame = keyFrame;
				Target = controlData.ControlReference;
				_childrenOperations = new HashSet<Operation>();
				PropertyChanged += GroupResizeOperationPropertyChanged;
				controlData.Actions.Add(this);
			}

			public override KeyFrame KeyFrame
			{
				get { return _keyFrame; }
			}

			public IEnumerable<Operation> ChildrenOperations
			{
				get { return _childrenOperations; }
			}

			/// <summary>
			/// When the anchor is removed, the next child in set enumeration order becomes the
			/// anchor; removing the last child resets the group to start 0 and duration 0.
			/// </summary>
			public void RemoveOperation(Operation operation)
			{
				if (_childrenOperations.Remove(operation))
				{
					if (operation == _firstOperation)
					{
						_isUpdatingChildren = true;
						try
						{
							_firstOperation.PropertyChanged -= OnChildOperationPropertyChanged;

							if (_childrenOperations.Count == 0)
							{
								this.StartTimeMilliseconds = 0;
								this.Duration = 0;
							}
							else
							{
								_firstOperation = _childrenOperations.First();
								_firstOperation.PropertyChanged += OnChildOperationPropertyChanged;
							}
						}
						finally
						{
							_isUpdatingChildren = false;
						}
					}
				}
			}

			/// <summary>
			/// Example: the group spans 100–300 and a new child spans 50–250, so min is 50 and max
			/// is 300. With setGroupStartAndDuration false, every child becomes start 50, duration
			/// 250, and the group copies the anchor. With true, the new child instead takes start
			/// 100 and duration 200.
			/// </summary>
			public void AddOperation(Operation operation, bool setGroupStartAndDuration)
			{
				DataContract.Requires(operation.OperationType == OperationType.Move ||
				                      operation.OperationType == OperationType.Resize,
				                      "operation.OperationType == OperationType.Move || operation.OperationType == OperationType.Resize");

				if (_childrenOperations.Contains(operation))
				{
					return;
				}

				if (_childrenOperations.Add(operation))
				{
					_isUpdatingChildren = true;
					try
					{
						if (_childrenOperations.Count == 1)
						{
							_firstOperation = operation;
							_firstOperation.PropertyChanged += OnChildOperationPropertyChanged;

							this.StartTimeMilliseconds = _firstOperation.StartTimeMilliseconds;
							this.Duration = _firstOperation.Duration;
						}
						else
						{
							int min = Math.Min(operation.StartTimeMilliseconds, this.StartTimeMilliseconds);
							int max = Math.Max(operation.EndTimeMilliseconds, this.EndTimeMilliseconds);

							// A child whose span already lies within the group is also snapped to
							// the group's timing.
							if (setGroupStartAndDuration || (min == this.StartTimeMilliseconds && max == this.EndTimeMilliseconds))
							{
								operation.StartTimeMilliseconds = this.StartTimeMilliseconds;
								operation.Duration = this.Duration;
							}
							else
							{
								int duration = max - min;
								foreach (var op in _childrenOperations)
								{
									op.StartTimeMilliseconds = min;
									op.Duration = duration;
								}
								this.StartTimeMilliseconds = _firstOperation.StartTimeMilliseconds;
								this.Duration = _firstOperation.Duration;
							}
						}
					}
					finally
					{
						_isUpdatingChildren = false;
					}
				}
			}

			/// <summary>
			/// Detaches from the anchor; the group's own PropertyChanged handler stays attached.
			/// </summary>
			public void Unbind()
			{
				if (_firstOperation != null)
				{
					_firstOperation.PropertyChanged -= OnChildOperationPropertyChanged;
				}
			}

			/// <summary>
			/// Outside internal updates, anchor changes are copied to the group, and
			/// GroupResizeOperationPropertyChanged then pushes them to the other children.
			/// </summary>
			private void OnChildOperationPropertyChanged(object sender, DataPropertyChangedEventArgs e)
			{
				DataContract.Assert(_firstOperation == sender);

				if (_isUpdatingChildren)
				{
					return;
				}

				if (e.Property == Operation.StartTimeMillisecondsProperty)
				{
					this.StartTimeMilliseconds = _firstOperation.StartTimeMilliseconds;
				}
				else if (e.Property == Operation.DurationProperty)
				{
					this.Duration = _firstOperation.Duration;
				}
			}

			/// <summary>
			/// Start time and duration are propagated separately; other property changes are
			/// ignored.
			/// </summary>
			private void GroupResizeOperationPropertyChanged(object sender, DataPropertyChangedEventArgs e)
			{
				if (_isUpdatingChildren)
				{
					return;
				}

				if (e.Property == Operation.StartTimeMillisecondsProperty)
				{
					foreach (var op in _childrenOperations)
					{
						op.StartTimeMilliseconds = this.StartTimeMilliseconds;
					}
				}
				else if (e.Property == Operation.DurationProperty)
				{
					foreach (var op in _childrenOperations)
					{
						op.Duration = this.Duration;
					}
				}
			}
		}
	}
}
