/*
 * Applies scenes as runtime instances and rolls them back again. PerformNext settles state-group
 * conflicts, then ApplyScene fetches the cached SceneInstance for the scene, performs each of the
 * scene's operations through an OperationContext and records the resulting applied operations on
 * that instance. The applied notification is sent at once when nothing is pending, or by a
 * SceneProgressMonitor when the last pending operation ends; it raises SceneApplied and the view's
 * scene-applied action. Rollback runs on SceneInstance, undoing children in reverse order before
 * the instance's own operations, then calls back into RuntimeServices to drop the instance from
 * active scenes, state groups and its parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model.Views.Animations;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    class RuntimeServices
    {
        /// <summary>
        /// Runtime state of one Scene: the operations it applied, the data-object mappings made
        /// while applying, its child instances and any rollback in progress. One instance exists
        /// per Scene in the cache and is reused on every later apply.
        /// </summary>
        class SceneInstance : ISceneInstance, IKeyFrameInstance
        {
            private readonly RuntimeServices _manager;
            private readonly IBindScope _bindScope;
            private readonly ISceneInstance _parent;
            private readonly Scene _scene;
            private readonly ViewElement _trigger;
            /// <summary>
            /// Callbacks from Rollback calls made while a rollback was already running; they run
            /// after that rollback finishes.
            /// </summary>
            private readonly List<Callback> _pendingOnEnded;
            private readonly List<ISceneInstance> _childScenes;

            private Dictionary<DataObject, DataObject> _mappings;
            /// <summary>
            /// Animations returned by rolling back the applied operations; non-null only while that
            /// rollback is in progress.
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

                AppliedActions = new AppliedOperations();
            }
            public string Id
            {
                get { return _scene.Id; }
            }

            ISceneInstance IKeyFrameInstance.SceneInstance { get { return this; } }

            public ViewElement Owner
            {
                get { return _scene.ParentElement; }
            }
            public ViewElement Trigger
            {
                get { return _trigger; }
            }

            public Scene Scene
            {
                get { return _scene; }
            }
            public ISceneInstance Parent
            {
                get { return _parent; }
            }

            public IEnumerable<IAppliedOperation> AppliedOperations
            {
                get { return AppliedActions.Operations; }
            }

            public IEnumerable<ISceneInstance> Children
            {
                get { return _childScenes ?? Enumerable.Empty<ISceneInstance>(); }
            }

            public IBindScope BindScope
            {
                get { return _bindScope; }
            }
            public AppliedOperations AppliedActions { get; private set; }
            public bool IsRollbacking { get; private set; }

            /// <summary>
            /// True only while CompleteApply runs; SceneProgressMonitor reads it so a forced
            /// completion sends the applied notification without the view's scene-applied action.
            /// </summary>
            internal bool ForcedComplete { get; private set; }

            /// <summary>
            /// Completes each applied operation at once and is skipped during a rollback; the
            /// finally resets the flag even if an operation throws.
            /// </summary>
            public void CompleteApply()
            {
                if (IsRollbacking)
                    return;

                ForcedComplete = true;
                try {

                    foreach (IAppliedOperation operation in AppliedOperations) {
                        operation.Complete();
                    }

                }
                finally {
                    ForcedComplete = false;
                }
            }

            /// <summary>
            /// Cancels the rollback animations still running and clears the rollback flag;
            /// ApplyScene calls it after re-applying an instance that was mid-rollback.
            /// </summary>
            public void CancelRollback()
            {
                if (_pendingRollbackAnimations != null) {
                    foreach (IAnimationInstance animationInstance in _pendingRollbackAnimations) {
                        animationInstance.Cancel();
                    }
                    _pendingRollbackAnimations = null;
                }

                IsRollbacking = false;
            }

            /// <summary>
            /// Returns null (the default) when no mapping was set for source.
            /// </summary>
            public T GetSceneMapping<T>(T source) where T : DataObject
            {
                DataObject target;
                if (_mappings != null &&
                    _mappings.TryGetValue(source, out target)) {

                    return (T)target;

                }
                return default(T);
            }
            /// <summary>
            /// Records source to target for this instance and registers it with ControlMap too; a
            /// later call for the same source replaces the target.
            /// </summary>
            public void SetSceneToInstance<T>(T source, T target) where T : DataObject
            {
                if (_mappings == null)
                    _mappings = new Dictionary<DataObject, DataObject>();

                _mappings[source] = target;
                ControlMap.MapInstanceToSource(this, source, target);
            }

            public void AddAppliedOperation(IAppliedOperation appliedOperation)
            {
                AppliedActions.Add(appliedOperation);
            }

            /// <summary>
            /// Duplicates are ignored, so a child is listed once however often it is applied.
            /// </summary>
            public void AddChildScene(ISceneInstance scene)
            {
                if (!_childScenes.Contains(scene))
                    _childScenes.Add(scene);
            }

            public bool RemoveChildScene(ISceneInstance scene)
            {
                return _childScenes.Remove(scene);
            }

            /// <summary>
            /// RollbackOption.Scene rolls back the children and then this instance's own
            /// operations; other options roll back only the children, ExclusiveChildren limiting
            /// them to exclusive scenes. The child list is copied with ToList because each child's
            /// rollback ends by removing it from _childScenes.
            /// </summary>
            public void Rollback(bool applyTransition, double speedUp, RollbackOption rollbackOption, Callback onEnded)
            {
                bool exclusiveParent = rollbackOption == RollbackOption.Scene;
                List<ISceneInstance> childScenes = (rollbackOption == RollbackOption.ExclusiveChildren ? _childScenes.Where(IsExclusiveScene) : _childScenes).ToList();

                // A rollback requested during a running one only queues onEnded; without
                // transitions it also rolls the children back at once and then forces the pending
                // rollback animations to finish.
                if (IsRollbacking) {
                    if (onEnded != null)
                        _pendingOnEnded.Add(onEnded);

                    if (!applyTransition) {
                        RollbackChildrenPrivate(childScenes, false, 1f, result => CompleteRollback());
                        return;
                    }
                    return;
                }
                else if (exclusiveParent) {
                    IsRollbacking = true;

                    // RollbackCurrent runs from the children's completion callback, so this
                    // instance's operations are undone after its children's.
                    RollbackChildrenPrivate(childScenes, applyTransition, speedUp, result => RollbackCurrent(applyTransition, speedUp, onEnded));
                    return;
                }

                // A children-only rollback leaves IsRollbacking unset and hands onEnded straight
                // to the children.
                RollbackChildrenPrivate(childScenes, applyTransition, speedUp, onEnded);
            }

            private static bool IsExclusiveScene(ISceneInstance scene)
            {
                SceneInstance instance = scene as SceneInstance;
                return instance != null && instance.Scene.IsExclusive;
            }

            private void RollbackChildrenPrivate(List<ISceneInstance> childScenes, bool applyTransition, double speedUp, Callback onEnded)
            {
                // reverse the list to respect proper ordering
                childScenes.Reverse();

                // Each child rolls back with RollbackOption.Scene, so its whole subtree is undone
                // as well.
                onEnded.CallAfter(childScenes, (scene, callback) => scene.Rollback(applyTransition, speedUp, RollbackOption.Scene, callback));
            }

            /// <summary>
            /// Forces any unfinished rollback animations to complete; used when a repeated rollback
            /// asks for no transitions.
            /// </summary>
            private void CompleteRollback()
            {
                if (_pendingRollbackAnimations != null) {
                    foreach (IAnimationInstance animationInstance in _pendingRollbackAnimations) {
                        if (!animationInstance.IsCompleted && !animationInstance.IsCanceled)
                            animationInstance.Complete();
                    }
                }
            }

            private void RollbackCurrent(bool applyTransition, double speedUp, Callback onEnded)
            {
                // Keeps the returned animations so CancelRollback and CompleteRollback can reach
                // them until RollbackDone clears them.
                _pendingRollbackAnimations = AppliedActions.Rollback(_scene.OwnerView, applyTransition, speedUp, () => RollbackDone(onEnded));
            }

            private void RollbackDone(Callback onEnded)
            {
                _pendingRollbackAnimations = null;
                IsRollbacking = false;

                // Pending callbacks are copied and the list cleared before any callback runs, so a
                // callback that starts another rollback queues into an empty list.
                Callback[] pendingCallbacks = _pendingOnEnded.ToArray();
                _pendingOnEnded.Clear();

                // Unregisters the instance before the callbacks run, so they see it removed from
                // the active scenes, its state group and its parent.
                _manager.RollbackDone(this);

                if (onEnded != null)
                    onEnded.Ok();

                foreach (Callback callback in pendingCallbacks) {
                    callback.Ok();
                }
            }

            public override string ToString()
            {
                return _scene.ToString();
            }
        }

        /// <summary>
        /// One SceneInstance per Scene, created on first apply and kept until Reset.
        /// </summary>
        private readonly Dictionary<Scene, SceneInstance> _sceneCache;
        /// <summary>
        /// State group name mapped to the instance currently applied for that group.
        /// </summary>
        private readonly Dictionary<string, ISceneInstance> _stateGroups;
        private readonly Dictionary<Scene, SceneInstance> _activeScenes;
        private readonly RuntimeStateServices _state;
        /// <summary>
        /// Scenes whose ApplyScene call is in progress; guards against re-entrant application.
        /// </summary>
        private readonly HashSet<Scene> _scenesBeingApplied;

        private ISceneInstance _rootScene;

        public RuntimeServices(RuntimeStateServices state)
        {
            DataContract.NotNull(state, "state");
            _state = state;

            _stateGroups = new Dictionary<string, ISceneInstance>();
            _activeScenes = new Dictionary<Scene, SceneInstance>();
            _sceneCache = new Dictionary<Scene, SceneInstance>();

            _scenesBeingApplied = new HashSet<Scene>();
        }

        public IBindScopeRoot BindScopeRoot
        {
            get { return _state.BindScopeRoot; }
        }

        /// <summary>
        /// Rolls the root instance back without transitions and forgets every cached, active and
        /// grouped instance; does nothing if no scene was applied yet.
        /// </summary>
        public void Reset()
        {
            if (_rootScene != null) {
                _rootScene.Rollback(false, 0, RollbackOption.Scene, null);

                _sceneCache.Clear();
                _activeScenes.Clear();
                _stateGroups.Clear();

                _rootScene = null;
            }
        }

        public ISceneInstance GetSceneInstance(Scene scene)
        {
            return this.GetAppliedScene(scene, false);
        }

        public event EventHandler<SceneInstanceAppliedEventArgs> SceneApplied;

        /// <summary>
        /// Returns null when the scene is already being applied further up the call stack. For a
        /// state group, a current instance that is parentScene or one of its ancestors is only
        /// unregistered, the same scene is re-applied in place, and any other current instance is
        /// rolled back without transitions first.
        /// </summary>
        public ISceneInstance PerformNext(Scene scene, ISceneInstance parentScene, ViewElement trigger, IBindScope commandSourceBindScope, bool useTransitions, bool applyOnLoad)
        {
            DataContract.NotNull(scene, "scene");

            if (_scenesBeingApplied.Contains(scene))
                return null;

            string stateGroup = scene.StateGroup;
            if (!String.IsNullOrEmpty(stateGroup)) {
                ISceneInstance current;
                if (_stateGroups.TryGetValue(scene.StateGroup, out current)) {
                    if (current == parentScene || _state.IsAncestorScene(current, parentScene))
                        _stateGroups.Remove(stateGroup);
                    else {
                        if (current.Id == scene.Id)
                            return this.ApplyScene(scene, parentScene, commandSourceBindScope, trigger, useTransitions, applyOnLoad, s => _stateGroups[stateGroup] = (ISceneInstance)s);

                        current.Rollback(false, 0, RollbackOption.Scene, null);
                    }
                }
                // OnSceneGroupApplied uses Add for the group, which throws if the group is still
                // registered.
                return this.ApplyScene(scene, parentScene, commandSourceBindScope, trigger, useTransitions, applyOnLoad, this.OnSceneGroupApplied);
            }

            // now apply the scene (this will include the impliedevents)
            return this.ApplyScene(scene, parentScene, commandSourceBindScope, trigger, useTransitions, applyOnLoad, this.OnSceneApplied);
        }

        /// <summary>
        /// A scene in a state group is reverted through the group's current instance; when the
        /// group has none, TryGetValue sets sceneInstance to null and nothing is rolled back. The
        /// result is true in every case.
        /// </summary>
        public bool PerformRevert(ISceneInstance sceneInstance, int duration, bool useTransitions, bool notifySceneApplied, RollbackOption revertOption, Callback onEnded)
        {
            DataContract.NotNull(sceneInstance, "sceneInstance");

            Scene scene = _state.GetScene(sceneInstance.Id, false);

            if (scene != null && !String.IsNullOrEmpty(scene.StateGroup)) {
                _stateGroups.TryGetValue(scene.StateGroup, out sceneInstance);
            }

            if (sceneInstance != null) {
                Callback onRollbackDone = onEnded;

                if (notifySceneApplied) {
                    // if there is a target instance, after rollback is done we should update the content
                    ISceneInstance targetScene = revertOption == RollbackOption.Scene ? sceneInstance.Parent : sceneInstance;
                    if (targetScene != null) {
                        onRollbackDone = result => {
                            if (result.Succeeded)
                                this.NotifySceneApplied(targetScene, true);

                            if (onEnded != null)
                                onEnded(result);
                        };
                    }
                }

                sceneInstance.Rollback(useTransitions, _state.GetRevertSpeed(sceneInstance, duration), revertOption, onRollbackDone);
            }
            return true;
        }

        /// <summary>
        /// Called from SceneInstance.RollbackDone to drop the instance from active scenes, its
        /// state group and its parent's children; it stays in _sceneCache for reuse.
        /// </summary>
        private void RollbackDone(SceneInstance scene)
        {
            _activeScenes.Remove(scene.Scene);
            if (!String.IsNullOrEmpty(scene.Scene.StateGroup))
                _stateGroups.Remove(scene.Scene.StateGroup);

            if (scene.Parent != null) {
                scene.Parent.RemoveChildScene(scene);
            }
        }

        private SceneInstance ApplyScene(Scene scene, ISceneInstance parent, IBindScope bindScope, ViewElement trigger, bool useTransitions, bool runOnLoadActions, Action<SceneInstance> afterApply)
        {
            // A second apply of the same scene while one is running throws; PerformNext checks the
            // set first and returns null instead.
            if (!_scenesBeingApplied.Add(scene))
                throw new InvalidOperationException("Scene cycle detected");

            try {

                // The parent's running operations are forced to finish before the child is applied
                // on top.
                if (parent != null)
                    parent.CompleteApply();

                bool isInstanceReused;
                // A reused instance keeps the parent, trigger and bind scope it was created with;
                // the values passed now are not stored.
                SceneInstance nextScene = GetAppliedInstance(scene, trigger, bindScope, parent, out isInstanceReused);

                // A reused instance with a parent that still has applied operations, or is rolling
                // back, is reset without transitions before re-applying, unless it belongs to a
                // state group and the editor's NoCache flag is clear.
                if (isInstanceReused &&
                    ((Module.EditorMode & EditorMode.NoCache) != 0 || String.IsNullOrEmpty(nextScene.Scene.StateGroup))) {

                    if (nextScene.Parent != null) {
                        if (nextScene.IsRollbacking || nextScene.AppliedOperations.Any()) {
                            nextScene.Rollback(false, 1, RollbackOption.Scene, null);
                        }
                    }
                }
                // Registered as a child only when the cached instance's parent is the one passed
                // in.
                if (parent != null && nextScene.Parent == parent)
                    parent.AddChildScene(nextScene);


                // The first instance ever applied becomes the root that Reset rolls back.
                if (_rootScene == null)
                    _rootScene = nextScene;

                //now apply the scene
                List<Operation> actions = _state.GetOperations(scene).ToList();
                OperationContext context = _state.CreateSceneOperationContext(bindScope, nextScene, useTransitions);

                // apply any implied events for pseudo controls
                this.ApplyImpliedEvents(nextScene, actions, trigger, context);

                // Read before the operations run, so a rollback that was in progress is cancelled
                // once they have been re-applied.
                bool rollbackCanceled = nextScene.IsRollbacking;

                SceneProgressMonitor monitor = null;
                int endTime = 0;
                foreach (Operation action in actions) {
                    this.ApplyOperation(nextScene, action, context, isInstanceReused, runOnLoadActions, ref monitor, ref endTime);
                }

                // When the operations end before the scene's duration, a non-rollbackable Invoke
                // on the root content fills the gap so the scene stays pending for its full
                // duration; e.g. duration 1000 and endTime 600 add an Invoke starting at 600 that
                // lasts 400.
                if (useTransitions &&
                    runOnLoadActions) {
                    // make sure that any operations without a Duration attr are blocking
                    int duration = _state.GetDuration(scene);
                    if (endTime < _state.GetDuration(scene)) {
                        var operation = new Operations.Invoke() {
                            Target = _state.BindScopeRoot.Content.Id,
                            StartTimeMilliseconds = endTime,
                            Duration = duration - endTime,
                            Rollbackable = false
                        };

                        this.ApplyOperation(nextScene, operation, context, isInstanceReused, true, ref monitor, ref endTime);
                    }
                }

                if (rollbackCanceled) {
                    nextScene.CancelRollback();
                }

                // Registers the instance as active, and in its state group, only after all
                // operations were applied.
                if (afterApply != null)
                    afterApply(nextScene);

                // Without on-load actions no notification is sent here or later, since
                // ApplyOperation creates a monitor only when runOnLoadActions is true.
                if (runOnLoadActions && monitor == null) {
                    // there are no pending actions, we are done!
                    this.NotifySceneApplied(nextScene, true);
                }

                return nextScene;
            }
            finally {
                // Released even when applying throws, so the scene can be applied again.
                _scenesBeingApplied.Remove(scene);
            }
        }

        /// <summary>
        /// Performs one operation and ignores a null result. For a reused instance the result is
        /// stored only if no applied operation for that operation exists yet. Unfinished results go
        /// to a monitor created on first need, and endTime becomes the latest StartAt + Duration
        /// seen, e.g. operations ending at 300 and 600 give 600.
        /// </summary>
        private void ApplyOperation(SceneInstance sceneInstance, Operation operation, OperationContext operationContext, bool isReused, bool runOnLoadActions, ref SceneProgressMonitor monitor, ref int endTime)
        {
            IAppliedOperation appliedAction = operation.Perform(operationContext);

            if (appliedAction != null) {
                if (!isReused ||
                    sceneInstance.AppliedActions.GetAppliedOperation(operation, false) == null) {
                    sceneInstance.AddAppliedOperation(appliedAction);
                }

                if (runOnLoadActions &&
                    !appliedAction.IsEnded) {

                    if (monitor == null)
                        monitor = new SceneProgressMonitor(this, sceneInstance);

                    monitor.AddPendingOperation(appliedAction);
                }

                endTime = Math.Max(endTime, appliedAction.StartAt + appliedAction.Duration);
            }
        }

        private void OnSceneApplied(SceneInstance sceneInstance)
        {
            _activeScenes[sceneInstance.Scene] = sceneInstance;
        }

        /// <summary>
        /// Dictionary.Add throws if the group already has an instance registered.
        /// </summary>
        private void OnSceneGroupApplied(SceneInstance sceneInstance)
        {
            _stateGroups.Add(sceneInstance.Scene.StateGroup, sceneInstance);
            _activeScenes[sceneInstance.Scene] = sceneInstance;
        }

        /// <summary>
        /// When Commands.IsRevert reports a MouseOut revert for the command source and one of the
        /// scene's Remove operations targets that source itself, its MouseOut command is invoked
        /// here, unless the command's owner scene is the new scene's parent or one of that parent's
        /// ancestors.
        /// </summary>
        private void ApplyImpliedEvents(SceneInstance nextScene, IEnumerable<Operation> operations, ViewElement commandSource, OperationContext operationContext)
        {
            if (Commands.IsRevert(commandSource, Control.MouseOutEvent, null)) {
                if (operations.Any(op => op.OperationType == OperationType.Remove && operationContext.Resolve(op.Target, false) == commandSource)) {
                    Command command = Commands.GetCommand(commandSource, Control.MouseOutEvent, null, true);

                    ISceneInstance scene = ControlMap.GetOwnerScene(null, command, true);

                    // invoke the command only if the next scene is not within the owner tree of the current command
                    if (scene != nextScene.Parent && !_state.IsAncestorScene(scene, nextScene.Parent)) {
                        ((IDataEventCommand)command).Invoke(Control.MouseOutEvent, commandSource, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing without a bind scope root. Subscribers such as HistoryServices get
        /// SceneApplied first; the view's scene-applied action runs only when asked for.
        /// </summary>
        private void NotifySceneApplied(ISceneInstance sceneInstance, bool raiseSceneAppliedEvent)
        {
            if (BindScopeRoot == null)
                return;

            ViewElement view = BindScopeRoot.Content;

            if (SceneApplied != null) {
                SceneApplied(this, new SceneInstanceAppliedEventArgs(sceneInstance));
            }

            if (raiseSceneAppliedEvent) {
                Content.DoSceneAppliedAction.Invoke(view, sceneInstance.Id);
            }
        }



        /// <summary>
        /// Returns the cached instance, or creates and caches a new one with the given parent,
        /// trigger and bind scope; isAlreadyApplied is true only for a cached hit. commandSource
        /// and bindScope must not be null.
        /// </summary>
        private SceneInstance GetAppliedInstance(Scene scene, ViewElement commandSource, IBindScope bindScope, ISceneInstance parent, out bool isAlreadyApplied)
        {
            DataContract.NotNull(scene, "scene");
            DataContract.NotNull(commandSource, "commandSource");
            DataContract.NotNull(bindScope, "bindScope");
            DataContract.NotNull(scene, "scene");

            SceneInstance instance;
            if (!_sceneCache.TryGetValue(scene, out instance)) {
                instance = new SceneInstance(this, parent, commandSource, bindScope, scene);
                isAlreadyApplied = false;
                _sceneCache.Add(scene, instance);
            }
            else {
                isAlreadyApplied = true;
            }

            return instance;
        }

        /// <summary>
        /// Returns null for a scene never applied, unless throwExceptionIfNotFound is set.
        /// </summary>
        private SceneInstance GetAppliedScene(Scene scene, bool throwExceptionIfNotFound)
        {
            DataContract.NotNull(scene, "scene");

            SceneInstance instance;
            if (!_sceneCache.TryGetValue(scene, out instance)) {
                if (throwExceptionIfNotFound)
                    DataContract.RaiseArgumentException("scene", "No applied scenes for trigger");
            }
            return instance;
        }


        /// <summary>
        /// Waits for the unfinished operations of one apply and sends the applied notification when
        /// the last of them ends.
        /// </summary>
        class SceneProgressMonitor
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
                IAppliedOperation operation = (IAppliedOperation)sender;

                // just decrement the count if the animation was not canceled
                if (operation.IsCanceled) {
                    // A cancelled operation abandons the whole monitor: every handler is detached
                    // and no notification is sent.
                    foreach (IAppliedOperation appliedAction in _appliedOperations) {
                        appliedAction.Ended -= OnOperationEnded;
                    }
                    _appliedOperations.Clear();
                }
                else {
                    _appliedOperations.Remove(operation);

                    if (_appliedOperations.Count == 0) {
                        // Operations finished by CompleteApply still notify, but without the
                        // view's scene-applied action.
                        _manager.NotifySceneApplied(_scene, !_scene.ForcedComplete);
                    }
                }
            }
        }
    }

    // Arguement for the Sceneapplied event
    class SceneInstanceAppliedEventArgs : EventArgs

    {
        private readonly ISceneInstance _sceneInstance;

        public SceneInstanceAppliedEventArgs(ISceneInstance sceneInstance)
        {
            _sceneInstance = sceneInstance;
        }

        public ISceneInstance SceneInstance
        {
            get { return _sceneInstance; }
        }
    }
}
