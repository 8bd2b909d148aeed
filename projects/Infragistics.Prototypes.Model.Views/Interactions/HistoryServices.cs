/*
 * Keeps a separate back stack of applied scene instances for each context and walks it backwards
 * on request. Each SceneApplied notification from RuntimeServices is filed under the nearest
 * non-exclusive scene: the instance's own scene, else its first such ancestor, else the default
 * scene. PerformBack finds the same context for a command source, pops the newest instance and
 * rolls it back.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	internal class HistoryServices
	{
		/// <summary>
		/// Size a stack is cut down to once it reaches 1000 entries.
		/// </summary>
		private const int MaxHistory = 500;

		private readonly Dictionary<Scene, Stack<ISceneInstance>> _history;
		private readonly RuntimeStateServices _state;

		public HistoryServices(RuntimeServices runtime, RuntimeStateServices state)
		{
			DataContract.NotNull(runtime, "runtime");
			DataContract.NotNull(state, "state");

			_state = state;
			_history = new Dictionary<Scene, Stack<ISceneInstance>>();

			runtime.SceneApplied += OnSceneApplied;
		}

		public bool PerformBack(ViewElement commandSource, bool useTransitions)
		{
			var currentScene = ControlMap.GetOwnerScene(commandSource, false);
			var context = currentScene == null ? this._state.DefaultScene : GetSharedParent(currentScene);

			Stack<ISceneInstance> history;
			if (_history.TryGetValue(context, out history) && history.Count > 0)
			{
				// The root context keeps its last entry, so going back never empties it.
				if (context.IsRootScene && history.Count == 1)
				{
					return false;
				}

				var currentInstance = history.Pop();
				Callback callback = null;
				if (history.Count > 0)
				{
					callback = null;

					var previousInstance = history.Peek();
					if (previousInstance != null)
					{
						// When the popped instance was not applied directly under the previous
						// one, a successful rollback is followed by an explicit switch to the
						// previous instance.
						if (currentInstance.Parent == null || currentInstance.Parent.Id != previousInstance.Id)
						{
							callback = result =>
							{
								if (result.Succeeded)
								{
									SceneManager.SwitchTo(previousInstance.Id, _state.BindScopeRoot.Content, currentInstance.Parent, false, false);
								}
							};
						}
					}
				}

				currentInstance.Rollback(useTransitions, 1, RollbackOption.Scene, callback);

				return true;
			}
			return false;
		}

		private void OnSceneApplied(object sender, SceneInstanceAppliedEventArgs e)
		{
			Scene sharedParent = GetSharedParent(e.SceneInstance);

			Stack<ISceneInstance> history;
			if (!_history.TryGetValue(sharedParent, out history))
			{
				history = new Stack<ISceneInstance>();
				_history.Add(sharedParent, history);
			}

			// Reapplying the instance already on top adds no duplicate.
			if (history.Count > 0 && history.Peek().Id == e.SceneInstance.Id)
			{
				return;
			}

			// Example: at 1000 entries Take yields the 500 newest, counted from the top. Reverse
			// pushes them oldest first, so the newest stays on top and the next push makes 501.
			if (history.Count >= 1000)
			{
				history = new Stack<ISceneInstance>(history.Take(MaxHistory).Reverse());
				_history[sharedParent] = history;
			}

			history.Push(e.SceneInstance);
		}

		private Scene GetSharedParent(ISceneInstance sceneInstance)
		{
			var scene = this._state.GetScene(sceneInstance.Id, false);

			// A non-exclusive scene is its own context. An exclusive one defers to its first
			// non-exclusive ancestor, or to the default scene if there is none.
			if (!scene.IsExclusive)
			{
				return scene;
			}

			var sharedParent = this._state.GetAncestors(sceneInstance).Select(s => _state.GetScene(s.Id, false)).FirstOrDefault(s => s!=null && !s.IsExclusive);
			sharedParent = sharedParent != null ? this._state.GetScene(sharedParent.Id, false) : this._state.DefaultScene;
			return sharedParent;
		}
	}
}
