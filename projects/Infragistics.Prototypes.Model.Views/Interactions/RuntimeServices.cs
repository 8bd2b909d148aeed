/*
 * Applies scenes at run time and rolls them back, keeping a registry of live scene instances so
 * that reapplying or reverting finds the same instance. PerformNext picks the registry slot:
 * either a named state group, which holds one instance at a time, or a key of bind scope, parent
 * and scene. ApplyScene then gets or creates the instance on the trigger's root view, executes the
 * scene's operations into it and records it in that slot. A SceneProgressMonitor waits for
 * unfinished operations before NotifySceneApplied raises SceneApplied; with none pending,
 * notification happens at once. Rollback runs through the nested SceneInstance tree, children
 * first, and ends in RollbackDone, which drops the instance from the registry and from its parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Animations;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	internal class RuntimeServices
	{
		/// <summary>
		/// Current instance for each state group name. Applying a scene of that group replaces or
		/// rolls back the group's previous instance.
		/// </summary>
		private readonly Dictionary<string, ISceneInstance> _stateGroups;
		private readonly Dictionary<ActiveSceneKey, SceneInstance> _activeScenes;
		private readonly RuntimeStateServices _state;
		/// <summary>
		/// Scenes whose ApplyScene call is still running. PerformNext returns null for them, so an
		/// operation that reapplies its own scene does not apply it again.
		/// </summary>
		private readonly HashSet<Scene> _scenesBeingApplied;

		/// <summary>
		/// First instance applied since construction or the last Reset. Reset rolls it back and
		/// clears both registries.
		/// </summary>
		private ISceneInstance _rootScene;

		public RuntimeServices(RuntimeStateServices state)
		{
			DataContract.NotNull(state, "state");

			_state = state;
			_stateGroups = new Dictionary<string, ISceneInstance>();
			_activeScenes = new Dictionary<ActiveSceneKey, SceneInstance>();
			_scenesBeingApplied = new HashSet<Scene>();
		}

		public IBindScopeRoot BindScopeRoot { get { return this._state.BindScopeRoot; } }

		public event EventHandler<SceneInstanceAppliedEventArgs> SceneApplied;

		public void Reset()
		{
			if (_rootScene != null)
			{
				// Rolls back without transitions before the registries are dropped, so the root's
				// children are rolled back as well.
				_rootScene.Rollback(false, 0, RollbackOption.Scene, null);
				_activeScenes.Clear();
				_stateGroups.Clear();

				_rootScene = null;
			}
		}

		public ISceneInstance PerformNext(Scene scene, ISceneInstance parentScene, ViewElement trigger, IBindScope commandSourceBindScope, bool useTransitions, bool applyOnLoad)
		{
			DataContract.NotNull(scene, "scene");

			// Reentrant request for a scene that is mid-apply: nothing is applied and the caller
			// gets null.
			if (_scenesBeingApplied.Contains(scene))
			{
				return null;
			}

			var stateGroup = scene.StateGroup;
			if (!String.IsNullOrEmpty(stateGroup))
			{
				ISceneInstance instance;
				_stateGroups.TryGetValue(scene.StateGroup, out instance);
				if (instance != null)
				{
					// The group's instance is this scene's parent or one of its ancestors, so it
					// stays applied; only the group slot is freed for the new child.
					if (instance == parentScene || this._state.IsAncestorScene(instance, parentScene))
					{
						_stateGroups.Remove(stateGroup);
					}
					else
					{
						// The same scene is applied again in its group. The slot already exists,
						// hence assignment instead of Add.
						if (instance.Id == scene.Id)
						{
							return ApplyScene(scene, parentScene, commandSourceBindScope, trigger, useTransitions, applyOnLoad, s => _stateGroups[stateGroup] = s);
						}
						else
						{
							// A different, unrelated scene of the group is live. It is rolled back
							// at once, with no transition, before the new one is applied.
							instance.Rollback(false, 0, RollbackOption.Scene, null);
						}
					}
				}

				return ApplyScene(scene, parentScene, commandSourceBindScope, trigger, useTransitions, applyOnLoad, s => _stateGroups.Add(stateGroup, s));
			}
			else
			{
				// Without a state group, the slot is keyed by bind scope, parent instance and
				// scene reference. The same scene under another parent or scope therefore gets its
				// own slot.
				var key = new ActiveSceneKey(commandSourceBindScope, parentScene, scene);
				return ApplyScene(scene, parentScene, commandSourceBindScope, trigger, useTransitions, applyOnLoad, s => _activeScenes[key] = s);
			}
		}

		/// <summary>
		/// Rolls back an instance or, for a state group scene, whichever instance currently holds
		/// the group. If the group is empty, nothing happens and true is still returned. With
		/// notifySceneApplied, a successful rollback reports the scene now showing: the parent for
		/// a whole-scene rollback, or the instance itself when only children are rolled back.
		/// </summary>
		public bool PerformRevert(ISceneInstance sceneInstance, int duration, bool useTransitions, bool notifySceneApplied, RollbackOption revertOption, Callback onEnded)
		{
			DataContract.NotNull(sceneInstance, "sceneInstance");

			var scene = this._state.GetScene(sceneInstance.Id, false);
			if (scene != null && !String.IsNullOrEmpty(scene.StateGroup))
			{
				_stateGroups.TryGetValue(scene.StateGroup, out sceneInstance);
			}

			if (sceneInstance != null)
			{
				var callback = onEnded;
				if (notifySceneApplied)
				{
					var targetScene = revertOption == RollbackOption.Scene ? sceneInstance.Parent : sceneInstance;

					if (targetScene != null)
					{
						callback = result =>
						{
							if (result.Succeeded)
							{
								NotifySceneApplied(targetScene, true);
							}
							if (onEnded != null)
							{
								onEnded(result);
							}
						};
					}
				}

				sceneInstance.Rollback(useTransitions, this._state.GetRevertSpeed(sceneInstance, duration), revertOption, callback);
			}

			return true;
		}

		/// <summary>
		/// Called by SceneInstance when its own rollback finishes. It removes the instance from
		/// whichever registry holds it, rebuilding the key PerformNext used, and detaches it from
		/// its parent.
		/// </summary>
		private void RollbackDone(SceneInstance scene)
		{
			if (!String.IsNullOrEmpty(scene.Scene.StateGroup))
			{
				_stateGroups.Remove(scene.Scene.StateGroup);
			}
			else
			{
				_activeScenes.Remove(new ActiveSceneKey(scene.BindScope, scene.Parent, scene.Scene));
			}

			if (scene.Parent != null)
			{
				scene.Parent.RemoveChildScene(scene);
			}
		}

		/// <summary>
		/// Steps in order: force the parent's running operations to finish, get or create the
		/// instance, reset a reused child, link it under the parent, execute the scene's
		/// operations, pad the timeline to the scene's duration, record the instance through
		/// afterApply, and notify if nothing is left running. The finally block releases the
		/// reentrancy guard even if an operation throws.
		/// </summary>
		private SceneInstance ApplyScene(Scene scene, ISceneInstance parent, IBindScope bindScope, ViewElement trigger, bool useTransitions, bool runOnLoadActions, Action<SceneInstance> afterApply)
		{
			if (!_scenesBeingApplied.Add(scene))
				throw new InvalidOperationException("Scene cycle detected");

			try
			{
				if (parent != null)
				{
					parent.CompleteApply();
				}

				// Applied instances are stored on the trigger's owner view, or on the trigger
				// itself when it has none.
				var commandSourceRoot = trigger.OwnerView ?? trigger;
				bool isAlreadyApplied;
				var sceneInstance = GetAppliedInstance(commandSourceRoot, trigger, bindScope, scene, parent, out isAlreadyApplied);

				// A reused instance outside any state group that still has operations, or is
				// mid-rollback, is first rolled back instantly so its operations run again from
				// the start.
				if (isAlreadyApplied && string.IsNullOrEmpty(sceneInstance.Scene.StateGroup) && sceneInstance.Parent != null)
				{
					if (sceneInstance.IsRollbacking || sceneInstance.AppliedOperations.Any())
					{
						sceneInstance.Rollback(false, 1, RollbackOption.Scene, null);
					}
				}

				// Only an instance created under this parent is linked to it; a reused instance
				// keeps its original parent.
				if (parent != null && sceneInstance.Parent == parent)
				{
					parent.AddChildScene(sceneInstance);
				}

				if (_rootScene == null)
				{
					_rootScene = sceneInstance;
				}

				var operationContext = OperationContext.CreateOperationContext(bindScope, sceneInstance, trigger, useTransitions);
				var operations = _state.GetOperations(scene);

				this.ApplyImpliedEvents(sceneInstance, operations, trigger, operationContext);

				// Read after the reset above, so a rollback still running at that point is
				// cancelled once the new operations are in place.
				var isRollbacking = sceneInstance.IsRollbacking;

				SceneProgressMonitor monitor = null;
				int endTime = 0;

				foreach (var operation in operations)
				{
					ApplyOperation(sceneInstance, operation, operationContext, isAlreadyApplied, runOnLoadActions, ref monitor, ref endTime);
				}

				// Only with both transitions and on-load actions. Example: a scene duration of 800
				// with operations ending at 500 adds a non-rollbackable Invoke on the root
				// content, starting at 500 and lasting 300. endTime then reaches 800, and if the
				// Invoke is still running the monitor waits for it.
				if (useTransitions && runOnLoadActions)
				{
					var duration = _state.GetDuration(scene);
					if (endTime < _state.GetDuration(scene))
					{
						// Ensure a transition will occur
						var invoke = new Views.Operations.Invoke
						{ 
							Target = this._state.BindScopeRoot.Content.Id,
							StartTimeMilliseconds = endTime,
							Duration = duration - endTime,
							Rollbackable = false
						};
						ApplyOperation(sceneInstance, invoke, operationContext, isAlreadyApplied, true, ref monitor, ref endTime);
					}
				}

				if (isRollbacking)
				{
					sceneInstance.CancelRollback();
				}

				if (afterApply != null)
				{
					afterApply(sceneInstance);
				}

				// With a monitor, notification waits until its last pending operation ends.
				if (runOnLoadActions && monitor == null)
				{
					NotifySceneApplied(sceneInstance, true);
				}

				return sceneInstance;
			}
			finally
			{
				_scenesBeingApplied.Remove(scene);
			}
		}

		/// <summary>
		/// Executes one operation and records the result. A null result is ignored entirely and
		/// leaves endTime unchanged. On a reused instance, the result is recorded only if none is
		/// stored yet for that operation. endTime keeps the latest finish: operations at 0 for 300
		/// and at 200 for 400 give 600.
		/// </summary>
		private void ApplyOperation(SceneInstance sceneInstance, Operation operation, OperationContext operationContext, bool isReused, bool runOnLoadActions, ref SceneProgressMonitor monitor, ref int endTime)
		{
			var appliedOperation = operation.PerformExecute(operationContext);
			if (appliedOperation != null)
			{
				if (!isReused || sceneInstance.AppliedActions.GetAppliedOperation(operation, false) == null)
				{
					sceneInstance.AddAppliedOperation(appliedOperation);
				}

				// Running operations go to a monitor, created on first need, which delays the
				// scene-applied notification until they end.
				if (runOnLoadActions && !appliedOperation.IsEnded)
				{
					if (monitor == null)
						monitor = new SceneProgressMonitor(this, sceneInstance);

					monitor.AddPendingOperation(appliedOperation);
				}
				
				endTime = Math.Max(endTime, appliedOperation.StartAt + appliedOperation.Duration);
			}
		}

		private void ApplyImpliedEvents(SceneInstance nextScene, IEnumerable<Operation> operations, ViewElement commandSource, OperationContext operationContext)
		{
			// When a mouse over is not current, mouse out needs to be triggered because
			// mouse out is the reverse command to mouse over. To check if a mouse over was reverted
			// we check for a remove operation that is targeting its own source (controller).
			//
			// Examples - when show or hide are still active a mouse out has to be performed.
			// when remove or toggle (without show/hide) are active there is no point to perform a mouse out.
			if (Infragistics.Prototypes.Model.Views.Data.Commands.Commands.IsRevert(commandSource, Control.MouseOutEvent, null))
			{
				// Only a remove operation whose target resolves to the command source itself
				// counts as reverting the mouse over.
				var hasRemoveOp = operations.Any(op => op.OperationType == OperationType.Remove && operationContext.Resolve(op.Target, false) == commandSource);
				if (hasRemoveOp)
				{
					var mouseOutCommand = Infragistics.Prototypes.Model.Views.Data.Commands.Commands.GetCommand(commandSource, Control.MouseOutEvent, null, true);
					var ownerScene = ControlMap.GetOwnerScene(null, mouseOutCommand, true);

					// The mouse out runs only when its owning scene is neither the new scene's
					// parent nor an ancestor of that parent.
					if (ownerScene != nextScene.Parent && !_state.IsAncestorScene(ownerScene, nextScene.Parent))
					{
						mouseOutCommand.Invoke(Control.MouseOutEvent, commandSource, EventArgs.Empty);
					}

				}
			}
		}

		/// <summary>
		/// Does nothing without a bind scope root. Otherwise it raises SceneApplied, from which
		/// HistoryServices records the instance, then, if asked, runs DoSceneAppliedAction on the
		/// root content with the scene id.
		/// </summary>
		private void NotifySceneApplied(ISceneInstance sceneInstance, bool raiseSceneAppliedEvent)
		{
			if (this.BindScopeRoot == null)
				return;

			var root = this.BindScopeRoot.Content;

			var handler = this.SceneApplied;
			if (handler != null)
			{
				handler(this, new SceneInstanceAppliedEventArgs(sceneInstance));
			}

			if (raiseSceneAppliedEvent)
			{
				Content.DoSceneAppliedAction.Invoke(root, sceneInstance.Id);
			}
		}

		/// <summary>
		/// Returns the newest instance on the root view that matches the bind scope and scene,
		/// ignoring the parent. When none matches, it creates one with the given parent, appends it
		/// and reports isAlreadyApplied as false. The list is created and stored on first use.
		/// </summary>
		private SceneInstance GetAppliedInstance(ViewElement commandSourceRoot, ViewElement commandSource, IBindScope bindScope, Scene scene, ISceneInstance parent, out bool isAlreadyApplied)
		{
			DataContract.NotNull(commandSourceRoot, "scene");
			DataContract.NotNull(commandSource, "scene");
			DataContract.NotNull(bindScope, "scene");
			DataContract.NotNull(scene, "scene");

			SceneInstance sceneInstance = null;

			var appliedScenes = this.GetAppliedScenes(commandSourceRoot, false);
			if (appliedScenes != null)
			{
				for (int i = appliedScenes.Count - 1; i >= 0; i--)
				{
					if (appliedScenes[i].Equals(bindScope, scene))
					{
						sceneInstance = appliedScenes[i];
						break;
					}
				}
			}
			else
			{
				appliedScenes = new List<SceneInstance>();
				SceneInternals.SetAppliedScenes(commandSourceRoot, appliedScenes);
			}

			if (sceneInstance == null)
			{
				sceneInstance = new SceneInstance(this, parent, commandSource, bindScope, scene);
				appliedScenes.Add(sceneInstance);
				isAlreadyApplied = false;
			}
			else
			{
				isAlreadyApplied = true;
			}

			return sceneInstance;
		}

		/// <summary>
		/// Returns null when the view has no list yet, unless asked to raise an argument exception
		/// instead.
		/// </summary>
		private List<SceneInstance> GetAppliedScenes(ViewElement root, bool throwExceptionIfNotFound)
		{
			DataContract.NotNull(root, "root");

			var appliedScenes = SceneInternals.GetAppliedScenes(root) as List<SceneInstance>;
			if (appliedScenes == null)
			{
				if (throwExceptionIfNotFound)
				{
					DataContract.RaiseArgumentException("root", "No applied scenes for trigger");
				}
			}

			return appliedScenes;
		}

		/// <summary>
		/// Registry key compared by reference on all three parts. The hash sums the parts' hashes,
		/// with a null parent counting as 0, so bind scope and scene must not be null.
		/// </summary>
		private struct ActiveSceneKey
		{
			private readonly IBindScope _bindScope;
			private readonly ISceneInstance _parentScene;
			private readonly IScene _scene;

			public ActiveSceneKey(IBindScope bindScope, ISceneInstance parentScene, IScene scene)
			{
				_bindScope = bindScope;
				_parentScene = parentScene;
				_scene = scene;
			}

			public static bool operator ==(ActiveSceneKey key1, ActiveSceneKey key2)
			{
				return key1._scene == key2._scene && key1._parentScene == key2._parentScene && key1._bindScope == key2._bindScope;
			}

			public static bool operator !=(ActiveSceneKey key1, ActiveSceneKey key2)
			{
				return !(key1 == key2);
			}

			public override bool Equals(object obj)
			{
				return obj is ActiveSceneKey && this == (ActiveSceneKey)obj;
			}

			public override int GetHashCode()
			{
				return _bindScope.GetHashCode() + _scene.GetHashCode() + (_parentScene == null ? 0 : _parentScene.GetHashCode());
			}
		}

		/// <summary>
		/// Watches the unfinished operations of one applied instance and notifies the manager once
		/// the last one ends. If any of them is canceled, it unsubscribes from all and forgets
		/// them, so no notification follows.
		/// </summary>
		private class SceneProgressMonitor
		{
			private readonly RuntimeServices _manager;
			private readonly SceneInstance _scene;
			private readonly HashSet<IAppliedOperation> _appliedOperations;

			public SceneProgressMonitor(RuntimeServices manager, SceneInstance scene)
			{
				_manager = manager;
				_scene = scene;
				_appliedOperations = new HashSet<IAppliedOperation>();
			}

			public void AddPendingOperation(IAppliedOperation operation)
			{
				DataContract.Requires(!operation.IsEnded, "!operation.IsEnded");

				_appliedOperations.Add(operation);

				operation.Ended += OnOperationEnded;
			}

			private void OnOperationEnded(object sender, EventArgs e)
			{
				var operation = (IAppliedOperation)sender;
				if (operation.IsCanceled)
				{
					foreach (var item in _appliedOperations)
					{
						item.Ended -= OnOperationEnded;
					}

					_appliedOperations.Clear();
				}
				else
				{
					_appliedOperations.Remove(operation);
					if (_appliedOperations.Count == 0)
					{
						// A completion forced by CompleteApply raises SceneApplied but skips
						// DoSceneAppliedAction.
						_manager.NotifySceneApplied(_scene, !_scene.ForcedComplete);
					}
				}
			}
		}

		/// <summary>
		/// One live application of a scene: its operations, mappings, child instances and rollback
		/// state. Rollback handles children first, newest child first, then its own operations, and
		/// finishes in RollbackDone.
		/// </summary>
		private class SceneInstance : ISceneInstance
		{
			private readonly RuntimeServices _manager;
			private readonly IBindScope _bindScope;
			private readonly ISceneInstance _parent;
			private readonly Scene _scene;
			private readonly ViewElement _trigger;
			/// <summary>
			/// onEnded callbacks from Rollback calls made while a rollback was already running;
			/// they run after that rollback finishes.
			/// </summary>
			private readonly List<Callback> _pendingOnEnded;
			private readonly List<ISceneInstance> _childScenes;

			private Dictionary<DataObject, DataObject> _mappings;
			/// <summary>
			/// Animations returned by the running rollback of this instance's own operations; null
			/// when none is running.
			/// </summary>
			private IList<IAnimationInstance> _pendingRollbackAnimations;

			public SceneInstance(RuntimeServices manager, ISceneInstance parent, ViewElement trigger, IBindScope bindScope, Scene scene)
			{
				_manager = manager;
				_parent = parent;
				_bindScope = bindScope;
				_scene = scene;
				_trigger = trigger;
				_pendingOnEnded = new List<Callback>();
				_childScenes = new List<ISceneInstance>();
				this.AppliedActions = new AppliedOperations();
			}

			public string Id { get { return _scene.Id; } }
			public ViewElement Owner { get { return _scene.ParentElement; } }
			public ViewElement Trigger { get { return _trigger; } }
			public Scene Scene { get { return _scene; } }
			public ISceneInstance Parent { get { return _parent; } }
			public IEnumerable<IAppliedOperation> AppliedOperations { get { return AppliedActions.Operations; } }
			public IEnumerable<ISceneInstance> Children { get { return _childScenes ?? (IEnumerable<ISceneInstance>)new ISceneInstance[] { }; } }
			public IBindScope BindScope { get { return _bindScope; } }
			public bool IsRollbacking { get; private set; }
			public AppliedOperations AppliedActions { get; private set; }

			internal bool ForcedComplete { get; private set; }

			/// <summary>
			/// Forces every applied operation to finish, unless a rollback is running.
			/// ForcedComplete stays set during the loop so the progress monitor can tell a forced
			/// completion apart from a natural one.
			/// </summary>
			public void CompleteApply()
			{
				if (IsRollbacking)
				{
					return;
				}

				ForcedComplete = true;
				try
				{
					foreach (var item in AppliedOperations)
					{
						item.Complete();
					}
				}
				finally 
				{
					ForcedComplete = false;
				}
			}

			public void CancelRollback()
			{
				if (_pendingRollbackAnimations != null)
				{
					foreach (var item in _pendingRollbackAnimations)
					{
						item.Cancel();
					}
					_pendingRollbackAnimations = null;
				}

				IsRollbacking = false;
			}

			public bool Equals(IBindScope bindScope, Scene scene)
			{
				return _bindScope == bindScope && _scene == scene;
			}

			/// <summary>
			/// The map is created lazily, so lookup returns null before any mapping is set and for
			/// an unknown source.
			/// </summary>
			public DataObject GetSceneMapping(DataObject source)
			{
				DataObject value;
				if (_mappings != null && _mappings.TryGetValue(source, out value))
				{
					return value;
				}
				return null;
			}

			public void SetSceneMapping(DataObject source, DataObject obj)
			{
				if (_mappings == null)
				{
					_mappings = new Dictionary<DataObject, DataObject>();
				}

				_mappings[source] = obj;
			}

			public void AddAppliedOperation(IAppliedOperation appliedOperation)
			{
				AppliedActions.Add(appliedOperation);
			}

			public void AddChildScene(ISceneInstance scene)
			{
				if (!_childScenes.Contains(scene))
				{
					_childScenes.Add(scene);
				}
			}

			public bool RemoveChildScene(ISceneInstance scene)
			{
				return _childScenes.Remove(scene);
			}

			/// <summary>
			/// Three paths. If already rolling back, onEnded is queued; without a transition the
			/// children are rolled back instantly and the running animations forced to complete,
			/// while with a transition the call just waits. Otherwise a Scene rollback marks the
			/// instance as rolling back, rolls back the children, then its own operations. Any
			/// other option rolls back only children (only the exclusive ones for
			/// ExclusiveChildren) and calls onEnded after them without touching IsRollbacking.
			/// </summary>
			public void Rollback(bool applyTransition, double speedUp, RollbackOption rollbackOption, Callback onEnded)
			{
				var isExclusive = rollbackOption == RollbackOption.Scene;
				// Works on a copy, so RollbackDone removing children from _childScenes does not
				// disturb the iteration, and the reverse below does not reorder the stored list.
				var childScenes = (rollbackOption == RollbackOption.ExclusiveChildren ? this._childScenes.Where(IsExclusiveScene) : this._childScenes).ToList();

				if (IsRollbacking)
				{
					if (onEnded != null)
					{
						_pendingOnEnded.Add(onEnded);
					}

					if (!applyTransition)
					{
						RollbackChildrenPrivate(
							childScenes,
							false,
							1,
							result => CompleteRollback());
						return;
					}
				}
				else
				{
					if (isExclusive)
					{
						IsRollbacking = true;

						RollbackChildrenPrivate(
							childScenes,
							applyTransition,
							speedUp,
							result => RollbackCurrent(applyTransition, speedUp, onEnded));
					}
					else
					{
						RollbackChildrenPrivate(childScenes, applyTransition, speedUp, onEnded);
					}
				}
			}

			private static bool IsExclusiveScene(ISceneInstance scene)
			{
				var sceneInstance = scene as SceneInstance;
				return sceneInstance != null && sceneInstance.Scene.IsExclusive;
			}

			/// <summary>
			/// Children are rolled back newest first, each as a full Scene rollback with the same
			/// transition and speed; CallAfter chains them with onEnded.
			/// </summary>
			private void RollbackChildrenPrivate(List<ISceneInstance> childScenes, bool applyTransition, double speedUp, Callback onEnded)
			{
				childScenes.Reverse();
				onEnded.CallAfter(childScenes, (scene, callback) => scene.Rollback(applyTransition, speedUp, RollbackOption.Scene, callback));
			}

			/// <summary>
			/// Finishes every pending animation that has neither completed nor been canceled.
			/// </summary>
			private void CompleteRollback()
			{
				if (_pendingRollbackAnimations != null)
				{
					foreach (var animation in _pendingRollbackAnimations)
					{
						if (!animation.IsCompleted && !animation.IsCanceled)
						{
							animation.Complete();
						}
					}
				}
			}
			/// <summary>
			/// Stores the animations so CancelRollback and CompleteRollback can reach them; the
			/// completion action finishes the rollback.
			/// </summary>
			private void RollbackCurrent(bool applyTransition, double speedUp, Callback onEnded)
			{
				this._pendingRollbackAnimations = this.AppliedActions.Rollback(this._scene.OwnerView, applyTransition, speedUp, () =>
				{
					RollbackDone(onEnded);
				});
			}
			/// <summary>
			/// Clears the rollback state first, then copies and empties the queued callbacks, so
			/// any rollback they start queues into a fresh list. The manager unregisters and
			/// detaches this instance before any callback runs: the direct onEnded first, then the
			/// queued ones in order.
			/// </summary>
			private void RollbackDone(Callback onEnded)
			{
				_pendingRollbackAnimations = null;
				IsRollbacking = false;

				var pending = _pendingOnEnded.ToArray();
				_pendingOnEnded.Clear();

				_manager.RollbackDone(this);

				if (onEnded != null)
				{
					onEnded.Ok();
				}

				foreach (var item in pending)
				{
					item.Ok();
				}
			}

			public override string ToString()
			{
				return _scene.ToString();
			}
		}
	}
}
