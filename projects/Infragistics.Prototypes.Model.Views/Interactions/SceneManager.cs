using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	/// <summary>
	/// Provides commands for transitioning between scenes and obtaining scene state information.
	/// </summary>
	public class SceneManager
	{
		#region Constants

		/// <summary>
		/// Gets the default duration to use for an animation, in milliseconds.
		/// </summary>
		public const int DefaultRevertDuration = -1;

		#endregion // Constants
		
		#region Member variables

		private readonly RuntimeServices _runtime;
		private readonly RuntimeStateServices _state;
		private readonly HistoryServices _history;
		/// <summary>
		/// Scenes whose SwitchTo is in progress on this manager, used to reject re-entrant SwitchTo
		/// for the same scene.
		/// </summary>
		private readonly HashSet<Scene> _switchedToScenes;
		/// <summary>
		/// Result of the most recent GoTo; null before any GoTo, after a reset, or when the last
		/// GoTo failed partway.
		/// </summary>
		private ISceneInstance _gotoScene;

		#endregion // Member variables

		#region Constructor

		private SceneManager(RuntimeStateServices state)
		{
			DataContract.NotNull(state, "state");

			_state = state;
			_runtime = new RuntimeServices(_state);
			_history = new HistoryServices(_runtime, _state);
			_switchedToScenes = new HashSet<Scene>();
		}

		#endregion // Constructor
		
		#region Properties

		/// <summary>
		/// Gets the scene being displayed by the current 'goto' operation (or the most recent 'goto' operation) or null if no 'goto' command has been issued.
		/// </summary>
		public Scene CurrentGotoScene
		{
			get
			{
				// Only the scene instance is kept, and the Scene is looked up again by id on each
				// read.
				if (_gotoScene == null)
					return null;
				return _state.GetScene(_gotoScene.Id, false);
			}
		}

		private ISceneInstance CurrentGotoSceneInstance
		{
			get
			{
				return _gotoScene;
			}
		}

		#endregion // Properties

		#region Commands

		/// <summary>
		/// Creates a scene manager for the specified view.
		/// </summary>
		/// <param name="ownerView">The view for which the scene manager is being created and that is its owner.</param>
		/// <returns>A new SceneManager instance.</returns>
		/// <remarks>This is used internally for the view itself and should not be invoked on a control.</remarks>
		public static SceneManager Create(View ownerView)
		{
			DataContract.NotNull(ownerView, "ownerView");

			return new SceneManager(RuntimeStateServices.Create(ownerView));
		}

		/// <summary>
		/// Creates a scene manager for a control.
		/// </summary>
		/// <param name="control">The control for which the scene manager is being created.</param>
		/// <param name="defaultScene">The control's default scene configuration.</param>
		/// <param name="templateScenes">The control's template scene configurations.</param>
		/// <returns>A new SceneManager instance.</returns>
		public static SceneManager Create(SharedControl control, Scene defaultScene, IEnumerable<Scene> templateScenes)
		{
			DataContract.NotNull(control, "control");
			DataContract.NotNull(defaultScene, "defaultScene");
			DataContract.NotNull(templateScenes, "templateScenes");

			return new SceneManager(RuntimeStateServices.Create(control, defaultScene, templateScenes));
		}

		/// <summary>
		/// Applies the specified scene in the context of an existing scene and optionally plays an animation.
		/// </summary>
		/// <param name="sceneId">the identifier of the scene to apply.</param>
		/// <param name="trigger">The element that triggered the command.</param>
		/// <param name="command">The command being executed.</param>
		/// <returns>The applied scene instance.</returns>
		/// <remarks>The context of application is defined by the owner scene of the trigger element and the command that was invoked.</remarks>
		public static ISceneInstance Next(string sceneId, ViewElement trigger, Command command)
		{
			DataContract.NotNullOrEmpty(sceneId, "sceneId");
			DataContract.NotNull(trigger, "trigger");

			ISceneInstance context = ControlMap.GetOwnerScene(trigger, command, false);
			return Next(sceneId, trigger, context, true, true);
		}

		/// <summary>
		/// Applies the specified scene in the context of an existing scene and optionally plays an animation.
		/// </summary>
		/// <param name="sceneId">The identifier of the scene to apply.</param>
		/// <param name="trigger">The element that triggered the command.</param>
		/// <param name="parent">The context to juxtapose the scene into or null if toScene should be the root scene.</param>
		/// <param name="useTransitions">Animate the transition.</param>
		/// <param name="applyOnLoad">Apply options meant for the scene load.</param>
		/// <returns>The applied scene instance.</returns>
		/// <remarks>The context of application is defined by the owner scene of the trigger element and the command that was invoked.</remarks>
		public static ISceneInstance Next(string sceneId, ViewElement trigger, ISceneInstance parent, bool useTransitions, bool applyOnLoad)
		{
			DataContract.NotNullOrEmpty(sceneId, "sceneId");
			DataContract.NotNull(trigger, "trigger");
			
			// OWNER-based model: (begin)
			ISceneInstance applied = null;
			var bindScope = trigger.GetBindScope(true);

			var scope = bindScope;
			// Each bind scope's manager is tried from the trigger's scope outward, and the first
			// non-null result wins. A manager returns null when it does not define the scene, so
			// the search moves to the parent scope. If no manager has the scene, the result is
			// null.
			do
			{
				var sceneManager = scope.SceneManager;
				if ((applied = sceneManager.PerformNext(sceneId, parent, trigger, bindScope, useTransitions, applyOnLoad)) != null)
					break;
				scope = scope.Parent;
			} while (scope != null);
			// OWNER-based model: (end)

			return applied;
		}

		/// <summary>
		/// Goes back to the previous state of the view.
		/// </summary>
		/// <param name="trigger">The element that triggered the command.</param>
		/// <param name="command">The command being executed.</param>
		/// <returns>True if the back operation was executed.</returns>
		/// <remarks>This operation depends on scene navigation history which is automatically being generated for you.</remarks>
		public static bool Back(ViewElement trigger, CommandBack command)
		{
			DataContract.NotNull(trigger, "trigger");

			// OWNER-based model
			return trigger.GetBindScope(true).SceneManager.PerformBack(trigger, true);
		}

		/// <summary>
		/// Closes the specified view.
		/// </summary>
		/// <param name="trigger">The element that triggered the command.</param>
		/// <param name="command">The command being executed.</param>
		public static void Close(ViewElement trigger, CommandClose command)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Switches to the specified scene by navigating the natural ownership tree and optionally plays an animation.
		/// </summary>
		/// <param name="sceneId">the identifier of the scene to apply.</param>
		/// <param name="trigger">The element that triggered the command.</param>
		/// <param name="command">The command being executed.</param>
		/// <returns>The applied scene instance.</returns>
		/// <remarks>The context of application is defined by first matching the target scene to be one of the ancestor scenes of where the command is applied and otherwise by navigating up the scene ownership tree until the first scene where the transition's source scene is defined.</remarks>
		public static ISceneInstance SwitchTo(string sceneId, ViewElement trigger, Command command)
		{
			return SwitchTo(sceneId, trigger, command, true, true);
		}

		/// <summary>
		/// Switches to the specified scene by navigating the natural ownership tree and optionally plays an animation.
		/// </summary>
		/// <param name="sceneId">The identifier of the scene to apply.</param>
		/// <param name="trigger">The element that triggered the command.</param>
		/// <param name="command">The command being executed.</param>
		/// <param name="useTransitions">Animate the transition.</param>
		/// <param name="applyOnLoad">Apply options meant for the scene load.</param>
		/// <returns>The applied scene instance.</returns>
		/// <remarks>The context of application is defined by first matching the target scene to be one of the ancestor scenes of where the command is applied and otherwise by navigating up the scene ownership tree until the first scene where the transition's source scene is defined.</remarks>
		public static ISceneInstance SwitchTo(string sceneId, ViewElement trigger, Command command, bool useTransitions, bool applyOnLoad)
		{
			DataContract.NotNullOrEmpty(sceneId, "sceneId");
			DataContract.NotNull(trigger, "trigger");
			
			ISceneInstance parentScene = ControlMap.GetOwnerScene(trigger, command, false);
			return SwitchTo(sceneId, trigger, parentScene, useTransitions, applyOnLoad);
		}

		/// <summary>
		/// Switches to the specified scene by navigating the natural ownership tree and optionally plays an animation.
		/// </summary>
		/// <param name="sceneId">the identifier of the scene to apply.</param>
		/// <param name="trigger">The element that triggered the command.</param>
		/// <param name="parentScene">The context are to juxtapose the scene into or null if fromScene should be the root scene.</param>
		/// <param name="useTransitions">Animate the transition.</param>
		/// <param name="applyOnLoad">Apply options meant for the scene load.</param>
		/// <returns>The applied scene instance.</returns>
		public static ISceneInstance SwitchTo(string sceneId, ViewElement trigger, ISceneInstance parentScene, bool useTransitions, bool applyOnLoad)
		{
			DataContract.NotNullOrEmpty(sceneId, "sceneId");
			DataContract.NotNull(trigger, "trigger");

			ISceneInstance applied = null;
			// With no parent scene the trigger's bind scope is required; otherwise it may be null
			// and the parent scene's bind scope is used instead.
			IBindScope commandSourceBindScope = trigger.GetBindScope(parentScene == null) ?? parentScene.BindScope;

			// OWNER-based model: (begin)
			var scope = commandSourceBindScope;
			do
			{
				var sceneManager = scope.SceneManager;
				if ((applied = sceneManager.PerformSwitchTo(sceneId, trigger, parentScene, commandSourceBindScope, useTransitions, applyOnLoad)) != null)
					break;
				scope = scope.Parent;
			} while (scope != null);
			// OWNER-based model (end)

			return applied;
		}

		/// <summary>
		/// Applies the specified scene in the context of its navigation tree configuration and optionally plays an animation.
		/// </summary>
		/// <param name="sceneId">The identifier of the scene to apply.</param>
		/// <param name="trigger">The element that triggered the command.</param>
		/// <param name="command">The command being executed.</param>
		/// <returns>The applied scene instance.</returns>
		public static ISceneInstance Apply(string sceneId, ViewElement trigger, Command command)
		{
			return Apply(sceneId, trigger, command, true, true);
		}

		/// <summary>
		/// Applies the specified scene in the context of its navigation tree configuration and optionally plays an animation.
		/// </summary>
		/// <param name="sceneId">The identifier of the scene to apply.</param>
		/// <param name="trigger">The element that triggered the command.</param>
		/// <param name="command">The command being executed.</param>
		/// <param name="useTransitions">Animate the transition.</param>
		/// <param name="applyOnLoad">Apply options meant for the scene load.</param>
		/// <returns>The applied scene instance.</returns>
		public static ISceneInstance Apply(string sceneId, ViewElement trigger, Command command, bool useTransitions, bool applyOnLoad)
		{
			DataContract.NotNullOrEmpty(sceneId, "sceneId");
			DataContract.NotNull(trigger, "trigger");

			ISceneInstance applied = null;
			IBindScope commandSourceBindScope = trigger.GetBindScope(true);

			// OWNER-based model: (begin)
			var scope = commandSourceBindScope;
			do
			{
				var sceneManager = scope.SceneManager;
				if ((applied = sceneManager.PerformApply(sceneId, trigger, command, commandSourceBindScope, useTransitions, applyOnLoad)) != null)
					break;
				scope = scope.Parent;
			} while (scope != null);
			// OWNER-based model (end)

			return applied;
		}

		/// <summary>
		/// Applies the specified scene in the context of its navigation tree configuration and optionally plays an animation.
		/// </summary>
		/// <param name="sceneId">The identifier of the scene to apply.</param>
		/// <param name="trigger">The element that triggered the command.</param>
		/// <param name="useTransitions">Animate the transition.</param>
		/// <param name="applyOnLoad">Apply options meant for the scene load.</param>
		/// <returns>The applied scene instance.</returns>
		public static ISceneInstance GoTo(string sceneId, ViewElement trigger, bool useTransitions, bool applyOnLoad)
		{
			DataContract.NotNullOrEmpty(sceneId, "sceneId");
			DataContract.NotNull(trigger, "trigger");

			ISceneInstance applied = null;
			IBindScope commandSourceBindScope = trigger.GetBindScope(true);

			// OWNER-based model: (begin)
			var scope = commandSourceBindScope;
			do
			{
				var sceneManager = scope.SceneManager;
				if ((applied = sceneManager.PerformGoTo(sceneId, useTransitions, applyOnLoad)) != null)
					break;
				scope = scope.Parent;
			} while (scope != null);
			// OWNER-based model: (end)

			return applied;
		}

		/// <summary>
		/// Performs a view invalidation for the element if the element is providing an owner scene that has a Goto operation.
		/// </summary>
		/// <param name="trigger">The element providing the owner scene with the goto operation.</param>
		/// <remarks>This was created for the sake of updating the view appropriately for the repeater column when the repeater changes the horizontal display range.</remarks>
		public static void ReapplyGoto(ViewElement trigger)
		{
			DataContract.NotNull(trigger, "trigger");

			var bindScope = trigger.GetBindScope(true);

			// OWNER-based model: (begin)
			// BindScope-navigation only valid for one level (GoTo is different).
			var sceneManager = bindScope.SceneManager;
			sceneManager.PerformReapplyGoto();
			// OWNER-based model: (end)
		}

		public static IEnumerable<IAppliedOperation> GetGoToSceneAppliedOperations(ViewElement trigger)
		{
			DataContract.NotNull(trigger, "trigger");

			// OWNER-based model: only valid for one level (it is different from Apply and SwitchTo).
			var bindScope = trigger.GetBindScope(true);
			var sceneManager = bindScope.SceneManager;

			// The public CurrentGotoScene is checked here because it returns null both when no
			// goto has run and when the goto scene's id no longer resolves in state.
			return sceneManager.CurrentGotoScene == null 
				? DataPool.Empty<IAppliedOperation>() 
				: sceneManager.CurrentGotoSceneInstance.AppliedOperations;
		}

		/// <summary>
		/// Gets the Scene object currently instantiated through a GoTo operation.
		/// </summary>
		/// <param name="element">The element on whose bind scope to perform this query</param>
		/// <returns>The current GoTo scene.</returns>
		/// <remarks>This was created for the sake of updating the lazy loading virtualization to use the GoTo parameters to position rows correctly.</remarks>
		public static Scene GetCurrentGoToScene(ViewElement element)
		{
			DataContract.NotNull(element, "element");

			var bindScope = element.GetBindScope(true);
			var sceneManager = bindScope.SceneManager;
			return sceneManager.CurrentGotoScene;
		}

		/// <summary>
		/// Reverts the control to its previous state, optionally animating.
		/// </summary>
		/// <param name="sceneId">The identifier of the scene to revert.</param>
		/// <param name="trigger">The element that triggered the command.</param>
		/// <param name="command">The command being executed.</param>
		/// <param name="duration">The duration of the animation to play.</param>
		/// <param name="onEnded">Delegate is called when completed animating.</param>
		public static void Revert(string sceneId, ViewElement trigger, Command command, int duration, Callback onEnded = null)
		{
			DataContract.NotNullOrEmpty(sceneId, "sceneId");
			DataContract.NotNull(trigger, "trigger");

			IBindScope commandSourceBindScope = trigger.GetBindScope(true);

			// OWNER-based model: (begin)
			var scope = commandSourceBindScope;
			do
			{
				var sceneManager = scope.SceneManager;
				if (sceneManager.PerformRevert(sceneId, trigger, command, duration, true, false, onEnded))
					break;
				scope = scope.Parent;
			} while (scope != null);
			// OWNER-based model (end)
		}

		#endregion // Commands

		#region Services

		private ISceneInstance PerformNext(string sceneId, ISceneInstance parent, ViewElement trigger, IBindScope commandSourceBindScope, bool useTransitions, bool applyOnLoad)
		{
			// SWITCH-based model: (begin)
			var scene = _state.GetScene(sceneId, false);
			if (scene == null)
				return null;
			// SWITCH-based model: (end)

			// OWNER-based model: (begin)
			return _runtime.PerformNext(scene, parent, trigger, commandSourceBindScope, useTransitions, applyOnLoad);
			// OWNER-based model: (end)
		}

		private ISceneInstance PerformGoTo(string sceneId, bool useTransitions, bool applyOnLoad)
		{
			// SWITCH-based model: (begin)
			var scene = _state.GetScene(sceneId, false);
			if (scene == null)
				return null;
			// SWITCH-based model: (end)

			PerformReset();

			// GoTo ignores the caller's trigger and always applies from this manager's bind scope
			// root.
			var trigger = _state.BindScopeRoot.Content;
			var commandSourceBindScope = _state.BindScopeRoot.BindScope;
			var sceneContext = ControlMap.GetOwnerScene(trigger.BindScopeRoot.Content, false);

			// SWITCH-based model: (begin)
			var scenes = _state.GetGoToPath(scene, true);
			for (var i = 0; i < scenes.Count; i++)
			{
				var currentScene = scenes[i];
				var isSwitchToScene = ReferenceEquals(currentScene, scene);

				// Only the final scene of the path (the requested one) animates and applies its
				// on-load options; intermediate scenes are applied silently. If any step yields
				// null, the loop stops and null is stored as the goto scene.
				sceneContext = _runtime.PerformNext(currentScene, sceneContext, trigger, commandSourceBindScope, useTransitions && isSwitchToScene, applyOnLoad && isSwitchToScene);
				if (sceneContext == null)
					break;
			}
			// SWITCH-based model: (end)

			_gotoScene = sceneContext;
			return sceneContext;
		}

		private ISceneInstance PerformApply(string sceneId, ViewElement trigger, Command command, IBindScope commandSourceBindScope, bool useTransitions, bool applyOnLoad)
		{
			// SWITCH-based model: (begin)
			var sceneState = _state;
			var scene = sceneState.GetScene(sceneId, false);

			if (scene == null)
				return null;
			// SWITCH-based model: (end)

			var context = ControlMap.GetOwnerScene(trigger, command, false);
			return PerformApply(null, scene, context, trigger, commandSourceBindScope, useTransitions, applyOnLoad);
		}

		private ISceneInstance PerformApply(Scene fromScene, Scene toScene, ISceneInstance parent, ViewElement trigger, IBindScope commandSourceBindScope, bool useTransitions, bool applyOnLoad)
		{
			// SWITCH-based model: (begin)
			var sceneState = _state;
			var scene = toScene;
			var context = parent;
			// The owner view is preferred as the trigger for each step; the element itself is used
			// only when it has no owner view.
			var triggerScope = trigger == null ? null : (trigger.OwnerView ?? trigger);
			
			var scenes = sceneState.GetBasedOnPathTo(fromScene, scene, true, false);
			for (var i = 0; i < scenes.Count; i++)
			{
				var currentScene = scenes[i];
				var isLast = i == scenes.Count - 1;
				// As in PerformGoTo, only the last scene of the based-on path animates and applies
				// on-load options. Each step's result becomes the parent of the next step.
				context = _runtime.PerformNext(currentScene, context, triggerScope, commandSourceBindScope, useTransitions && isLast, applyOnLoad && isLast);
				if (context == null)
					break;
			}

			return context;
			// SWITCH-based model: (end)
		}

		private ISceneInstance PerformSwitchTo(string sceneId, ViewElement trigger, ISceneInstance parentScene, IBindScope commandSourceBindScope, bool useTransitions, bool applyOnLoad)
		{
			// SWITCH-based model: (begin)
			var sceneState = _state;

			var scene = sceneState.GetScene(sceneId, false);
			if (scene == null)
				return null;

			// NOTE: We are forbidding reentrancy through 'SwitchTo' while another 'SwitchTo' is being executed.
			//       It is true that the Go command uses MouseAreaEvents which are generated on mouse over and 
			//       mouse on through off the scene. It is also true that the Go command supports changing the scene
			//       being applied even while another Go command is being executed, but that should not apply for
			//       SwitchTo, only for GoTo. This check is to protect against implicity/explicit recursion in 'SwitchTo'
			//       for the same scene. 
			if (!_switchedToScenes.Add(scene))
				return null;
			// The scene stays in _switchedToScenes for the whole body, so a nested SwitchTo to the
			// same scene returns null; the finally block removes it on every exit path, including
			// exceptions, so a failed switch does not block later switches to that scene.
			try
			{
				// Root scene?
				if (parentScene == null)
					return PerformApply(null, scene, null, trigger, commandSourceBindScope, useTransitions, applyOnLoad);

				if (scene.Id == parentScene.Id)
				{
					// Switching to the scene that is already the parent only clears its children,
					// instantly and without transitions, and keeps the parent instance itself
					// applied.
					_runtime.PerformRevert(parentScene, 0, false, true, RollbackOption.ExclusiveChildren, result => { });
					return parentScene;
				}

				// Has ancestor? (near path)
				// Has descendent? (far path)
				ISceneInstance commonAncestor;
				bool lookingForAncestorOrSelf;
				var ancestorOrSelf = sceneState.GetCommonAncestor(scene, parentScene, out commonAncestor, out lookingForAncestorOrSelf);
				DataContract.Assert(ancestorOrSelf != null, "Scenes do not belong in the same scenes tree");

				// Has ancestor? (near path)
				if (lookingForAncestorOrSelf) // ancestor or self...
				{
					// rollback to below the common ancestor
					if (commonAncestor != null)
					{
						// With no applied children under the common ancestor, the revert is
						// animated with the caller's transition settings; otherwise it is done
						// instantly (duration 0, no transitions) so the children vanish without
						// playing an animation.
						var reverse = !commonAncestor.Children.Any();
						if (reverse)
							_runtime.PerformRevert(commonAncestor, DefaultRevertDuration, useTransitions, applyOnLoad, RollbackOption.Scene, null);
						else
							_runtime.PerformRevert(commonAncestor, 0, false, true, RollbackOption.Scene, null);
						return ancestorOrSelf;
					}

					// reapply
					return PerformApply(sceneState.GetScene(parentScene.Id, true), scene, parentScene, trigger, commandSourceBindScope, useTransitions, applyOnLoad);
				}
				else // descendent...
				{
					var ancestorScene = sceneState.GetScene(ancestorOrSelf.Id, true);
					var appliedScene = sceneState.GetAppliedParent(ancestorScene, parentScene, true);
					
					// rollback under common ancestor (starting at scene this time)
					if (commonAncestor != null)
						commonAncestor.Rollback(false, 1, RollbackOption.Scene, null);

					// rollback common ancestor incl. (before) then apply it (after).
					return PerformApply(ancestorScene, scene, ancestorOrSelf, appliedScene.Trigger, appliedScene.BindScope, useTransitions, applyOnLoad);
				}
			}
			finally
			{
				_switchedToScenes.Remove(scene);
			}
			// SWITCH-based model: (end)

		}
		private bool PerformBack(ViewElement trigger, bool useTransitions)
		{
			return _history.PerformBack(trigger, useTransitions);
		}

		private void PerformReapplyGoto()
		{
			if (_gotoScene != null)
			{
				// The id is captured before PerformReset clears _gotoScene. Transitions and
				// on-load options are off so that reapplying only refreshes the view.
				var gotoScene = _gotoScene;
				PerformReset();
				PerformGoTo(gotoScene.Id, false, false);
			}
		}

		private void PerformReset()
		{
			_runtime.Reset();

			// SWITCH-based model: (begin)
			_gotoScene = null;
			// SWITCH-based model: (end)
		}

		private bool PerformRevert(string sceneId, ViewElement trigger, Command command, int duration, bool useTransitions, bool applyOnLoad, Callback onEnded)
		{
			var sceneState = _state;
			var scene = sceneState.GetScene(sceneId, false);

			if (scene == null)
				return false;

			var context = ControlMap.GetOwnerScene(trigger, command, false);
			// Walks up from the owner scene of the trigger to the nearest applied instance of the
			// requested scene. If no ancestor matches, nothing is reverted and false lets the
			// caller try the parent bind scope.
			while (context != null && context.Id != scene.Id)
				context = context.Parent;

			return context != null && _runtime.PerformRevert(context, duration, useTransitions, applyOnLoad, RollbackOption.Scene, onEnded);
		}

		#endregion // Services

	}
}
