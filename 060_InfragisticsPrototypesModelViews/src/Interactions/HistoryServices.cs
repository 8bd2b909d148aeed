/*
 * Keeps a back-navigation history of applied scene instances and undoes the latest one on request.
 * It listens to the runtime's SceneApplied event and pushes each applied instance onto a stack
 * keyed by its shared parent scene, so scenes inside exclusive scenes share the stack of their
 * nearest non-exclusive ancestor. PerformBack pops that stack, rolls the popped instance back and,
 * when needed, switches to the new top afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    class HistoryServices
    {
        /// <summary>
        /// Size a stack is cut down to once it reaches 1000 entries.
        /// </summary>
        private const int MaxHistory = 500;

        /// <summary>
        /// One stack per shared parent scene; the top is the most recently applied instance.
        /// </summary>
        private readonly Dictionary<Scene, Stack<ISceneInstance>> _history;

        private readonly RuntimeStateServices _state;

        public HistoryServices(RuntimeServices runtime, RuntimeStateServices state)
        {
            DataContract.NotNull(runtime, "runtime");
            DataContract.NotNull(state, "state");

            _state = state;
            _history = new Dictionary<Scene, Stack<ISceneInstance>>();

            runtime.SceneApplied += this.OnSceneApplied;
        }

        public bool PerformBack(ViewElement commandSource, bool useTransitions)
        {
            ISceneInstance sceneInstance = ControlMap.GetOwnerScene(commandSource, false);

            // A command source outside any scene instance falls back to the default scene's
            // history.
            Scene scene = sceneInstance != null ? this.GetSharedParent(sceneInstance) : _state.DefaultScene;

            Stack<ISceneInstance> history;
            if (_history.TryGetValue(scene, out history) &&
                history.Count > 0) {

                // for the root scene, there has to be a prior history
                if (scene.IsRootScene && history.Count == 1)
                    return false;

                ISceneInstance currentInstance = history.Pop();
                Callback onEnded = null;

                if (history.Count > 0) {
                    ISceneInstance previousInstance = history.Peek();
                    // A switch to the previous instance is queued only when it is not the popped
                    // instance's parent, and it runs only if the rollback succeeds.
                    if (previousInstance != null &&
                        (currentInstance.Parent == null || currentInstance.Parent.Id != previousInstance.Id)) {
                        onEnded = result => {
                            if (result.Succeeded)
                                SceneManager.SwitchTo(previousInstance.Id, _state.BindScopeRoot.Content, currentInstance.Parent, false, false);
                        };

                    }
                }

                currentInstance.Rollback(useTransitions, 1, RollbackOption.Scene, onEnded);

                // Returns true as soon as Rollback has been called, whatever its outcome.
                return true;
            }

            return false;
        }

        private void OnSceneApplied(object sender, SceneInstanceAppliedEventArgs e)
        {
            Scene scene = this.GetSharedParent(e.SceneInstance);

            Stack<ISceneInstance> history;
            if (!_history.TryGetValue(scene, out history)) {
                history = new Stack<ISceneInstance>();
                _history.Add(scene, history);
            }

            // Re-applying the instance already on top is not recorded twice.
            if (history.Count > 0 &&
                history.Peek().Id == e.SceneInstance.Id)
                return;

            if (history.Count >= 1000) {
                // A Stack enumerates from top to bottom, so Take keeps the 500 newest entries and
                // Reverse pushes them oldest first, leaving the newest on top; e.g. 1000 entries
                // shrink to 500, and the push then makes 501.
                history = new Stack<ISceneInstance>(history.Take(MaxHistory).Reverse());
                _history[scene] = history;
            }

            history.Push(e.SceneInstance);
        }

        private Scene GetSharedParent(ISceneInstance sceneInstance)
        {
            // A non-exclusive scene is its own shared parent; an exclusive one uses its nearest
            // non-exclusive ancestor, or the default scene when there is none.
            Scene scene = _state.GetScene(sceneInstance.Id, false);

            if (!scene.IsExclusive)
                return scene;

            scene = _state.GetAncestors(sceneInstance).Select(s => _state.GetScene(s.Id, false)).FirstOrDefault(s => s != null && !s.IsExclusive);

            scene = scene != null ? _state.GetScene(scene.Id, false) : _state.DefaultScene;

            return scene;
        }
    }
}
