/*
 * SceneManager routes scene commands such as next, switch-to, apply, go-to, revert and back from a
 * trigger element to the scene manager of that element's bind scope. Next, Apply, GoTo and Revert
 * try each manager from the trigger's scope outward until one knows the scene id; SwitchTo, Back,
 * ReapplyGoto and the getters use only one manager. Each instance wraps one RuntimeStateServices
 * (a view or a shared control flavour) and builds RuntimeServices and HistoryServices over it, so
 * all three share that state. The private Perform methods resolve ids through the state and hand
 * scene instances to the runtime, while the instance tracks the current go-to scene and the scenes
 * currently being switched to.
 */
namespace Infragistics.Prototypes.Model.Views.Interactions
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Infragistics.Models.Data;
	using Infragistics.Prototypes.Model.Views.Data;
	using Infragistics.Prototypes.Model.Views.Data.Commands;
	using Infragistics.Prototypes.Model.Views.Operations;
	
	public class SceneManager
	{
		public const int DefaultRevertDuration = -1;

		// owner view
		private readonly RuntimeServices _runtime;

		// owner view state
		private readonly RuntimeStateServices _state;
		/// <summary>
		/// Used only by PerformBack.
		/// </summary>
		private readonly HistoryServices _history;

		// To prevent a circular reference.
		private readonly HashSet<Scene> _switchedToScenes;

		/// <summary>
		/// Runtime is built from the state and history from both, so the three services see the
		/// same scene state.
		/// </summary>
		private SceneManager(RuntimeStateServices state)
		{
			DataContract.NotNull(state, "state");

			_state = state;
			_runtime = new RuntimeServices(_state);
			_history = new HistoryServices(_runtime, _state);
			_switchedToScenes = new HashSet<Scene>();
		}

		/// <summary>
		/// Returns the owner.
		/// </summary>
		public IBindScopeRoot Owner
		{
			get
			{
				return _state.BindScopeRoot;
			}
		}

		/// <summary>
		/// Returns the current goto scene.
		/// </summary>
		public Scene CurrentGotoScene
		{
			get
			{
				// Null until PerformGoTo succeeds, and again after PerformReset.
				if (_gotoScene == null)
					return null;

				// Returns the scene definition looked up in the state by the go-to instance's Id,
				// not the instance itself.
				return _state.GetScene(_gotoScene.Id);
			}
		}

		private ISceneInstance CurrentGotoSceneInstance
		{
			get
			{
				return _gotoScene;
			}
		}
		
		#region Create
		/// <summary>
		/// Creates a scene manager over the view.
		/// </summary>
		public static SceneManager Create(View ownerView)
		{
			DataContract.NotNull(ownerView, "ownerView");

			// A view-backed state; the shared-control overload below supplies a default scene and
			// template scenes instead.
			return new SceneManager(new ViewSceneServices(ownerView));
		}

		/// <summary>
		/// Creates a scene manager over the control.
		/// </summary>
		public static SceneManager Create(SharedControl control, Scene defaultScene, IEnumerable<Scene> templateScenes)
		{
			DataContract.NotNull(control, "control");
			DataContract.NotNull(defaultScene, "defaultScene");
			DataContract.NotNull(templateScenes, "templateScenes");

			return new SceneManager(new SharedControlSceneServices(control, defaultScene, templateScenes));
		}
		#endregion // Create

		#region Serial independent
		public static ISceneInstance Next(string sceneId, ViewElement trigger, Command command)
		{
			DataContract.NotNullOrEmpty(sceneId, "sceneId");
			DataContract.NotNull(trigger, "trigger");

			// The scene that owns the trigger or command becomes the parent, and the overload
			// below runs with transitions and apply-on-load enabled.
			var parent = ControlMap.GetOwnerScene(trigger, command, false);

			return SceneManager.Next(sceneId, trigger, parent, true, true);
		}

		public static ISceneInstance Next(string sceneId, ViewElement trigger, ISceneInstance parent, bool useTransitions, bool applyOnLoad)
		{
			DataContract.NotNullOrEmpty(sceneId, "sceneId");
			DataContract.NotNull(trigger, "trigger");

			ISceneInstance scene = null;

			IBindScope bindScope = DataBindingResolver.GetBindScope(trigger, true);
			var next = bindScope;
			// Each manager from the trigger's scope outward gets a try and the first non-null
			// instance wins; null if none knows the id. The original scope, not the one of the
			// manager that succeeds, is passed on as the command source scope.
			do
			{
				var sceneManager = next.SceneManager;
				if ((scene = sceneManager.PerformNext(sceneId, parent, trigger, bindScope, useTransitions, applyOnLoad)) != null)
					break;

				next = next.Parent;

			} while (next != null);

			return scene;
		}

		public static bool Back(ViewElement trigger, CommandBack command)
		{
			DataContract.NotNull(trigger, "trigger");

			var bindScope = DataBindingResolver.GetBindScope(trigger, true);
			// Only the trigger's own scope is consulted; there is no walk to parent scopes.
			return bindScope.SceneManager.PerformBack(trigger, true);
		}

		public static void Close(ViewElement trigger, CommandClose command)
		{
			throw new NotSupportedException();
		}
		#endregion // Serial independent

		#region Create/Replace scenes
		public static ISceneInstance SwitchTo(string sceneId, ViewElement trigger, Command command)
		{
			return SceneManager.SwitchTo(sceneId, trigger, command, true, true);
		}
		
		public static ISceneInstance SwitchTo(string sceneId, ViewElement trigger, Command command, bool useTransitions, bool applyOnLoad)
		{
			DataContract.NotNullOrEmpty(sceneId, "sceneId");
			DataContract.NotNull(trigger, "trigger");

			// Find whether the command is part of some scene.
			var par = ControlMap.GetOwnerScene(trigger, command, false);

			return SceneManager.SwitchTo(sceneId, trigger, par, useTransitions, applyOnLoad);
		}

		public static ISceneInstance SwitchTo(string sceneId, ViewElement trigger, ISceneInstance parentScene, bool useTransitions, bool applyOnLoad)
		{
			DataContract.NotNullOrEmpty(sceneId, "sceneId");
			DataContract.NotNull(trigger, "trigger");

			// A single manager handles the switch; the second argument depends on whether a parent
			// scene was supplied.
			var bindScope = DataBindingResolver.GetBindScope(trigger, parentScene == null);
			return bindScope.SceneManager.PerformSwitchTo(sceneId, trigger, parentScene, bindScope, useTransitions, applyOnLoad);
		}

		public static ISceneInstance SwitchTo(string sceneId, ViewElement trigger, Scene parentScene, bool useTransitions, bool applyOnLoad)
		{
			var bindScope = DataBindingResolver.GetBindScope(trigger, parentScene == null);
			// Turns the parent definition into its running instance through that manager's
			// runtime, then delegates; the delegated overload resolves the bind scope again with
			// the same flag.
			var parentInstance = bindScope.SceneManager._runtime.GetSceneInstance(parentScene);
			return SceneManager.SwitchTo(sceneId, trigger, parentInstance, useTransitions, applyOnLoad);
		}

		#endregion // Create/Replace scenes

		#region Apply/Remove scenes
		public static ISceneInstance Apply(string sceneId, ViewElement trigger, Command command)
		{
			return Apply(sceneId, trigger, command, true, true);
		}

		public static ISceneInstance Apply(string sceneId, ViewElement trigger, Command command, bool useTransitions, bool applyOnLoad)
		{
			DataContract.NotNullOrEmpty(sceneId, "sceneId");
			DataContract.NotNull(trigger, "trigger");

			ISceneInstance scene = null;

			IBindScope bindScope = DataBindingResolver.GetBindScope(trigger, true);
			var next = bindScope;
			do
			{
				var sceneManager = next.SceneManager;
				// Same outward walk as Next, but the command is passed along so PerformApply can
				// find the owner scene itself.
				if ((scene = sceneManager.PerformApply(sceneId, trigger, command, bindScope, useTransitions, applyOnLoad)) != null)
					break;

				next = next.Parent;

			} while (next != null);

			return scene;
		}


		#endregion // Apply/Remove scenes

		#region GoTo
		public static ISceneInstance GoTo(string sceneId, ViewElement trigger, bool useTransitions, bool applyOnLoad)
		{
			DataContract.NotNullOrEmpty(sceneId, "sceneId");
			DataContract.NotNull(trigger, "trigger");

			ISceneInstance scene = null;

			IBindScope bindScope = DataBindingResolver.GetBindScope(trigger, true);
			var next = bindScope;
			do
			{
				var sceneManager = next.SceneManager;
				// Each manager that knows the id resets itself before building the path, so only
				// the first one that succeeds changes its state.
				if ((scene = sceneManager.PerformGoTo(sceneId, useTransitions, applyOnLoad)) != null)
					break;

				next = next.Parent;

			} while (next != null);

			return scene;
		}

		public static void ReapplyGoto(ViewElement trigger)
		{
			DataContract.NotNull(trigger, "trigger");

			IBindScope bindScope = DataBindingResolver.GetBindScope(trigger, true);
			var sceneManager = bindScope.SceneManager;
			// Only the trigger's own manager is reapplied.
			sceneManager.PerformReapplyGoto();
		}
		#endregion // GoTo

		#region Get
		public static IEnumerable<IAppliedOperation> GetGoToSceneAppliedOperations(ViewElement trigger)
		{
			DataContract.NotNull(trigger, "trigger");

			IBindScope bindScope = DataBindingResolver.GetBindScope(trigger, true);
			var sceneManager = bindScope.SceneManager;
			// Without a go-to scene an empty sequence from DataPool is returned instead of null.
			if (sceneManager.CurrentGotoScene == null)
				return DataPool.Empty<IAppliedOperation>();

			return sceneManager.CurrentGotoSceneInstance.AppliedOperations;
		}

		public static Scene GetCurrentGoToScene(ViewElement element)
		{
			DataContract.NotNull(element, "element");

			IBindScope bindScope = DataBindingResolver.GetBindScope(element, true);
			var sceneManager = bindScope.SceneManager;
			return sceneManager.CurrentGotoScene;
		}
		#endregion // Get

		public void Reset()
		{
			this.PerformReset();
		}

		public static void Revert(string sceneId, ViewElement trigger, Command command, int duration, Callback onEnded = null)
		{
			DataContract.NotNullOrEmpty(sceneId, "sceneId");
			DataContract.NotNull(trigger, "trigger");

			IBindScope bindScope = DataBindingResolver.GetBindScope(trigger, true);
			var next = bindScope;
			do
			{
				var sceneManager = next.SceneManager;
				// Always runs with transitions and without apply-on-load; stops at the first
				// manager that reports a revert, and the outcome is not returned.
				if (sceneManager.PerformRevert(sceneId, trigger, command, duration, true, false, onEnded))
					break;

				next = next.Parent;

			} while (next != null);
		}

		private ISceneInstance PerformNext(string sceneId, ISceneInstance parent, ViewElement trigger, IBindScope commandSourceBindScope, bool useTransitions, bool applyOnLoad)
		{
			var scene = _state.GetScene(sceneId);
			if (scene == null)
				return null;

			return _runtime.PerformNext(scene, parent, trigger, commandSourceBindScope, useTransitions, applyOnLoad);
		}

		/// <summary>
		/// Set only by PerformGoTo and cleared by PerformReset.
		/// </summary>
		private ISceneInstance _gotoScene;
		private ISceneInstance PerformGoTo(string sceneId, bool useTransitions, bool applyOnLoad)
		{
			var scene = _state.GetScene(sceneId);
			if (scene == null)
				return null;

			// The runtime is cleared first, so a go-to always rebuilds its path from scratch and
			// drops any earlier go-to.
			this.PerformReset();

			// The root's content and scope are used as trigger and command source instead of the
			// caller's element.
			var trigger = _state.BindScopeRoot.Content;
			var bindScope = _state.BindScopeRoot.BindScope;
			ISceneInstance parent = null;

			var path = _state.GetGoToPath(scene, true);
			for (int i = 0; i < path.Count; i++)
			{
				var sc = path[i];
				var last = (sc == scene);
				// Each scene on the path is created as a child of the previous instance; only the
				// target itself gets transitions and apply-on-load. For a path A, B, C with target
				// C, A and B are built silently. A null step stops the loop and leaves _gotoScene
				// null.
				parent = _runtime.PerformNext(sc, parent, trigger, bindScope, last ? useTransitions : false, last ? applyOnLoad : false);
				if (parent == null)
					break;
			}

			_gotoScene = parent;
			return parent;
		}

		private ISceneInstance PerformApply(string sceneId, ViewElement trigger, Command command, IBindScope commandSourceBindScope, bool useTransitions, bool applyOnLoad)
		{
			var scene = _state.GetScene(sceneId);
			if (scene == null)
				return null;

			// Applies with no starting scene, under the scene that owns the trigger or command.
			var parent = ControlMap.GetOwnerScene(trigger, command, false);
			return PerformApply(null, scene, parent, trigger, commandSourceBindScope, useTransitions, applyOnLoad);
		}

		private ISceneInstance PerformApply(Scene fromScene, Scene toScene, ISceneInstance parent, ViewElement trigger, IBindScope commandSourceBindScope, bool useTransitions, bool applyOnLoad)
		{
			// The element handed to the runtime is the trigger's owner view when it has one; a
			// null trigger is allowed and passes null on.
			var viewElement = trigger == null ? null : (trigger.OwnerView ?? trigger);
			var path = _state.GetBasedOnPathTo(fromScene, toScene, true, false);
			for (int i = 0; i < path.Count; i++)
			{
				var sc = path[i];
				var last = (i == path.Count - 1);
				// Same chaining as PerformGoTo, but the last step is chosen by index; a null step
				// ends the walk and returns null.
				parent = _runtime.PerformNext(sc, parent, viewElement, commandSourceBindScope, last ? useTransitions : false, last ? applyOnLoad : false);
				if (parent == null)
					break;
			}

			return parent;
		}

		private ISceneInstance PerformSwitchTo(string sceneId, ViewElement trigger, ISceneInstance parentScene, IBindScope commandSourceBindScope, bool useTransitions, bool applyOnLoad)
		{
			var scene = _state.GetScene(sceneId);
			if (scene == null)
				return null;

			// Add fails when this scene is already being switched to further up the call stack, so
			// a re-entrant switch returns null instead of recursing; finally removes it again. An
			// unknown id returns before anything is added.
			if (!_switchedToScenes.Add(scene))
				return null;
			try
			{
				// Handle the scene construction without *any* parent
				if (parentScene == null)
				{
					return PerformApply(null, scene, null, trigger, commandSourceBindScope, useTransitions, applyOnLoad );
				}

				if (scene.Id == parentScene.Id)
				{
					// Switching to the scene that is already the parent keeps that instance and
					// immediately reverts only its children, without transitions.
					this._runtime.PerformRevert(parentScene, 0, false, true, RollbackOption.ExclusiveChildren, (result) => { });
					return parentScene;
				}

				ISceneInstance parentNotSharedScene;
				bool switchingToTopParentScene;
				// Besides the common ancestor, this yields the part of the parent's branch not
				// shared with the target and whether the target is the top parent.
				var commonAncestor = _state.GetCommonAncestor(scene, parentScene, out parentNotSharedScene, out switchingToTopParentScene);
				
				DataContract.Assert(commonAncestor != null, "Scenes do not belong in the same scenes tree");

				// Handle the scene construction where parent is the top parent
				if (switchingToTopParentScene)
				{
					if (parentNotSharedScene != null)
					{
						if (!parentNotSharedScene.Children.Any())
						{
							// A branch with no children is reverted with the DefaultRevertDuration
							// value and the caller's flags; otherwise it is reverted at duration
							// zero without transitions. Either way the ancestor is returned.
							this._runtime.PerformRevert(parentNotSharedScene, -1, useTransitions, applyOnLoad, RollbackOption.Scene);
						}
						else
						{
							this._runtime.PerformRevert(parentNotSharedScene, 0, false, true, RollbackOption.Scene);
						}

						return commonAncestor;
					}
					else
					{
						var sceneState = _state.GetScene(parentScene.Id, true);

						// Nothing to unwind, so the path is applied from the parent's scene state
						// down to the target.
						return PerformApply(sceneState, scene, parentScene, trigger, commandSourceBindScope, useTransitions, applyOnLoad);
					}
				}

				var commonAncestorState = _state.GetScene(commonAncestor.Id, true);
				// The trigger and bind scope for the final apply come from this lookup, made while
				// the parent's branch is still applied, rather than from the caller.
				var toApply = _state.GetAppliedParent(commonAncestorState, parentScene, true);
				if (parentNotSharedScene != null)
				{
					// Rollback with no transitions.
					parentNotSharedScene.Rollback(false, 1, RollbackOption.Scene, null);
				}

				// The path is built from the common ancestor down to the target, under the
				// ancestor's instance.
				return PerformApply(commonAncestorState, scene, commonAncestor, toApply.Trigger, toApply.BindScope, useTransitions, applyOnLoad);
			}
			finally
			{
				_switchedToScenes.Remove(scene);
			}
		}

		private bool PerformBack(ViewElement trigger, bool useTransitions)
		{
			return _history.PerformBack(trigger, useTransitions);
		}

		private void PerformReapplyGoto()
		{
			if (_gotoScene != null)
			{
				// Kept before the reset, which clears _gotoScene; the go-to is then rebuilt by id
				// without transitions or apply-on-load.
				var currentGoTo = _gotoScene;

				this.PerformReset();
				this.PerformGoTo(currentGoTo.Id, false, false);
			}
		}

		private void PerformReset()
		{
			// Clears the runtime's scene instances and forgets the go-to scene.
			_runtime.Reset();

			_gotoScene = null;
		}

		private bool PerformRevert(string sceneId, ViewElement trigger, Command command, int duration, bool useTransitions, bool applyOnLoad,
			Callback onEnded)
		{
			var scene = _state.GetScene(sceneId);
			if (scene == null)
				return false;

			var parent = ControlMap.GetOwnerScene(trigger, command, false);
			// The default scene with a root owner is reverted through the root's first child; with
			// no children, parent becomes null and false is returned.
			if (sceneId == _state.DefaultScene.Id && parent != null && parent.Parent == null)
			{
				// When the default scene is reverted to, we should instead use 
				// the first child scene as this default scene cannot be reverted.
				parent = parent.Children.FirstOrDefault();
			}
			else
			{
				// Climbs from the owner scene to the ancestor with the requested id; for a chain
				// A, B, C with the trigger in C, reverting B stops at B. If no ancestor matches,
				// false is returned.
				while (parent != null && parent.Id != scene.Id)
				{
					parent = parent.Parent;
				}
			}

			if (parent != null)
			{
				return _runtime.PerformRevert(parent, duration, useTransitions, applyOnLoad, RollbackOption.Scene, onEnded);
			}

			return false;
		}
	}
}
