/*
 * Models one node of a scene graph: a scene, its outgoing transitions, the parent node that
 * reaches it, and the scenes based on it. The graph builder links nodes through
 * AddToSceneTransition, AddActionTransition, ReconnectChildScene and AddBasedOnScene, which also
 * set Parent or BasedOn on the target node. Remove and the RemoveChildTransition overloads undo
 * those links. When the last Next transition to a scene is removed, a Disconnected placeholder
 * takes its place, so the child stays in the tree. Queries walk either the Parent chain or the
 * BasedOnScene chain (BasedOn first, else Parent). The nested RuntimeSceneInstance gives
 * operations a creation-time ISceneInstance that records which view objects each scene made.
 */
using Infragistics.Prototypes.Model.Views.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Models.Data.Visitors;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    public class SceneInstance
    {
        private readonly SceneGraph _graph;
        private readonly Scene _scene;
        /// <summary>
        /// Outgoing transitions of this node, in the order added. Order matters: GetTransition and
        /// GetNextScene use the first match, and Remove can swap an entry for a Disconnected
        /// placeholder at the same index.
        /// </summary>
        private readonly List<SceneTransition> _transitions;
        /// <summary>
        /// Nodes whose BasedOn is this node, in the order AddBasedOnScene received them.
        /// GetBasedOnScenes visits them in that order.
        /// </summary>
        private readonly List<SceneInstance> _basedOnScenes;
        /// <summary>
        /// Null when the node has no scene, as for BackTarget. Members that go through it need a
        /// node created with a scene.
        /// </summary>
        private readonly ISceneInstance _sceneInstance;

        /// <summary>
        /// Creates a node without a scene. BackTarget uses it, so Id, IsAppliedScene and ToString,
        /// which read the scene without a null check, can't be used on such a node. The graph check
        /// runs after the chained constructor has stored the value.
        /// </summary>
        protected SceneInstance(SceneGraph graph) : this(graph, null)
        {
            DataContract.NotNull(graph, nameof(graph));
        }

        /// <summary>
        /// Only this constructor creates the runtime instance, and only when a scene is given.
        /// </summary>
        private SceneInstance(SceneGraph graph, Scene scene)
        {
            _graph = graph;
            _scene = scene;
            _basedOnScenes = new List<SceneInstance>();
            _transitions = new List<SceneTransition>();
            if (_scene != null)
                _sceneInstance = new RuntimeSceneInstance(this);
        }

        public SceneGraph Graph => _graph;

        public SceneInstance BasedOn { get; private set; }

        public SceneInstance Parent { get; private set; }

        /// <summary>
        /// The node this one inherits from. An explicit BasedOn wins over Parent, and GetAncestors,
        /// IsBaseOf and RuntimeSceneInstance.Parent all follow this chain.
        /// </summary>
        public SceneInstance BasedOnScene => BasedOn ?? Parent;

        public string Id => Scene.Id;

        public Scene Scene => _scene;

        public bool HasParent => Parent != null;

        public bool IsRootScene => _scene?.IsRootScene == true;

        public bool IsAppliedScene => _scene.IsApply;

        public ISceneInstance Instance => _sceneInstance;

        /// <summary>
        /// The objects the scene's operations made in the edited view, which they reuse each time the scene is applied.
        /// </summary>
        internal IEnumerable<DataObject> MappedObjects => ((RuntimeSceneInstance)_sceneInstance).MappedObjects;

        /// <summary>
        /// True as soon as any transition is a Next or Disconnected one. Disconnected placeholders
        /// count, so a child whose last Next transition was removed still makes this true.
        /// </summary>
        public bool HasChildScenes
        {
            get
            {
                for (var i = 0; i < _transitions.Count; i++)
                {
                    var transition = _transitions[i];
                    if (transition.IsNext || transition.IsDisconnected)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// This is the constructor for the target of Apply() and some URL references.
        /// </summary>
        public static SceneInstance CreateSceneTarget(SceneGraph graph, Scene scene)
        {
            DataContract.NotNull(graph, nameof(graph));
            DataContract.NotNull(scene, nameof(scene));
            return new SceneInstance(graph, scene);
        }

        /// <summary>
        /// Without the flag, or when there is no scene, the live internal list is returned. With
        /// it, a copy also gets the navigations of every ScreenPartInstance found inside the view
        /// elements that this scene's Add operations insert.
        /// </summary>
        public IEnumerable<SceneTransition> GetTransitions(bool includeScreenPartNavigations = false)
        {
            if (includeScreenPartNavigations && Scene != null)
            {
                var list = new List<SceneTransition>(_transitions);
                foreach (var item in Scene.Operations.OfType<Views.Operations.Add>())
                {
                    var itemElement = item.Item as ViewElement;
                    if (itemElement != null)
                    {
                        foreach (var screenPartInstance in DataVisitor.GetObjects(itemElement).OfType<ScreenPartInstance>())
                        {
                            list.AddRange(_graph.GetScreenPartInstanceNavigations(screenPartInstance));
                        }
                    }            
                }
                return list;
            }
            else
                return _transitions;
        }

        /// <summary>
        /// Depth-first and lazy: each owned target reached by a ToScene or Disconnected transition
        /// is yielded before its own dependents. The nested call uses the default, so recursion
        /// goes all the way down once recurse is true.
        /// </summary>
        public IEnumerable<SceneInstance> GetDependentScenes(bool recurse = true)
        {
            for (var i = 0; i < _transitions.Count; i++)
            {
                var transition = _transitions[i];
                if (transition.IsOwnerTransition)
                {
                    if (transition.IsToScene || transition.IsDisconnected)
                    {
                        yield return transition.Target;
                        if (recurse)
                        {
                            foreach (var scene in transition.Target.GetDependentScenes())
                                yield return scene;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Yields the BasedOnScene chain, nearest first. A node with BasedOn set skips its Parent
        /// at that step.
        /// </summary>
        public IEnumerable<SceneInstance> GetAncestors()
        {
            var ancestor = BasedOnScene;
            while (ancestor != null)
            {
                yield return ancestor;
                ancestor = ancestor.BasedOnScene;
            }
        }

        /// <summary>
        /// Fills a fresh visited set and result list through the private overload. It throws
        /// InvalidOperationException if a node is reached twice.
        /// </summary>
        public IEnumerable<SceneInstance> GetBasedOnScenes(bool recurse)
        {
            var scenes = new HashSet<SceneInstance>();
            var basedOnScenes = new List<SceneInstance>();
            GetBasedOnScenes(scenes, basedOnScenes, recurse);
            return basedOnScenes;
        }

        /// <summary>
        /// Returns the first transition whose trigger, event name and condition all match, or null.
        /// Later matches are never seen.
        /// </summary>
        public SceneTransition GetTransition(string trigger, string dataEventName, CommandCondition condition)
        {
            DataContract.NotNull(trigger, nameof(trigger));
            DataContract.NotNull(dataEventName, nameof(dataEventName));

            for (var i = 0; i < _transitions.Count; i++)
            {
                var transition = _transitions[i];
                if (transition.Trigger == trigger && transition.EventName == dataEventName && transition.MatchesCondition(condition))
                    return transition;
            }
            return null;
        }

        /// <summary>
        /// The parent's transitions that target this node, or an empty sequence for a node without
        /// a parent.
        /// </summary>
        public IEnumerable<SceneTransition> GetSourceTransitions()
        {
            if (HasParent)
            {
                return Parent.GetTransitionsTo(this);
            }
            return DataPool.Empty<SceneTransition>();
        }

        /// <summary>
        /// Lazy filter on the target node, compared by reference.
        /// </summary>
        public IEnumerable<SceneTransition> GetTransitionsTo(SceneInstance scene)
        {
            DataContract.NotNull(scene, nameof(scene));

            if (_transitions != null)
            {
                for (var i = 0; i < _transitions.Count; i++)
                {
                    var transition = _transitions[i];
                    if (transition.Target == scene)
                        yield return transition;
                }
            }
        }

        /// <summary>
        /// Walks only the Parent chain, starting at the scene's own parent. A node is therefore not
        /// its own ancestor, and BasedOn links are ignored here.
        /// </summary>
        public bool IsAncestorOf(SceneInstance scene)
        {
            DataContract.NotNull(scene, nameof(scene));

            for (var ancestor = scene.Parent; ancestor != null; ancestor = ancestor.Parent)
            {
                if (ancestor == this)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Like IsAncestorOf, but walks the BasedOnScene chain, so a parent also counts as a base
        /// when BasedOn is unset.
        /// </summary>
        public bool IsBaseOf(SceneInstance scene)
        {
            DataContract.NotNull(scene, nameof(scene));

            for (var basedOn = scene.BasedOnScene; basedOn != null; basedOn = basedOn.BasedOnScene)
            {
                if (basedOn == this)
                {
                    return true;
                }
            }

            return false;
        }

        public override string ToString()
        {
            return _scene.Title;
        }

        /// <summary>
        /// A node can have only one BasedOn owner, can't be based on itself, and can't be listed
        /// twice. Re-adding under the same owner is allowed only if it is not already listed.
        /// </summary>
        internal void AddBasedOnScene(SceneInstance sceneInstance)
        {
            DataContract.Requires(sceneInstance != this, "sceneInstance != this");
            DataContract.Requires(sceneInstance.BasedOn == null || sceneInstance.BasedOn == this, "sceneInstance.BasedOn == null || sceneInstance.BasedOn == this");
            DataContract.Requires(!_basedOnScenes.Contains(sceneInstance), "!_basedOnScenes.Contains(sceneInstance)");

            _basedOnScenes.Add(sceneInstance);
            sceneInstance.BasedOn = this;
        }

        /// <summary>
        /// Unlinks this node from its parent and base, but only drops the parent's Disconnected
        /// transitions to it. Non-disconnected transitions, and this node's Parent and BasedOn
        /// values, are left as they are. ClearParent and ClearBasedOn reset those values.
        /// </summary>
        internal void Remove()
        {
            if (HasParent)
                Parent.RemoveChildScene(this);
            if (BasedOn != null)
                BasedOn.RemoveBasedOnScene(this);
        }

        /// <summary>
        /// Makes this node the target's parent. It adds a Disconnected transition only when no Next
        /// or Disconnected transition already points there, so repeated calls don't pile up
        /// placeholders.
        /// </summary>
        internal void ReconnectChildScene(SceneInstance targetNode)
        {
            DataContract.NotNull(targetNode, nameof(targetNode));
            DataContract.Requires(targetNode != this, "targetNode != this");

            // cannot reconnect to self, same scene
            if (targetNode.Scene == this.Scene)
            {
                return;
            }

            targetNode.Parent = this;

            if (!_transitions.Any(t => t.Target == targetNode && (t.IsNext || t.IsDisconnected)))
            {
                Add(SceneTransition.CreateDisconnectedTransition(this, targetNode));
            }

            DataContract.Assert(_transitions.Any(t => t.Target == targetNode && (t.IsNext || t.IsDisconnected)));
        }

        /// <summary>
        /// Self-targets are allowed only for Revert and SwitchTo, and the navigation-style kinds
        /// are rejected up front. Null is returned when an equivalent Next/Forward or GoTo
        /// transition to a child already exists.
        /// </summary>
        internal SceneTransition AddToSceneTransition(string trigger, string dataEventName, Command command, CommandCondition condition, TransitionKind kind, SceneInstance targetNode)
        {
            DataContract.NotNullOrEmpty(trigger, nameof(trigger));
            DataContract.NotNullOrEmpty(dataEventName, nameof(dataEventName));
            DataContract.NotNull(targetNode, nameof(targetNode));
            DataContract.Requires(targetNode != this || kind == TransitionKind.Revert || kind == TransitionKind.SwitchTo, "targetNode != this || kind == TransitionKind.Revert || kind == TransitionKind.SwitchTo");
            DataContract.Requires(kind != TransitionKind.Disconnected, "kind != TransitionKind.Disconnected");
            DataContract.Requires(kind != TransitionKind.Navigate, "kind != TransitionKind.Navigate");
            DataContract.Requires(kind != TransitionKind.ScreenPartNavigate, "kind != TransitionKind.ScreenPartNavigate");
            DataContract.Requires(kind != TransitionKind.Url, "kind != TransitionKind.Url");
            DataContract.Requires(kind != TransitionKind.Back, "kind != TransitionKind.Back");

            // An orphan non-root target may have a placeholder here from an earlier link; it is
            // dropped because a real transition now replaces it.
            if (targetNode.Parent == null && !targetNode.IsRootScene)
            {
                TryRemoveDisconnectedTransition(targetNode);
            }
            else if (targetNode.Parent == this)
            {
                // For SwitchTo to an existing child, removing its placeholder is enough to
                // proceed. Otherwise the duplicate checks below run.
                if (kind != TransitionKind.SwitchTo || !TryRemoveDisconnectedTransition(targetNode))
                {
                    if (kind == TransitionKind.Next || kind == TransitionKind.Forward)
                    {
                        if (GetNextScene(trigger, dataEventName, condition) == targetNode)
                            return null;
                    }
                    else if (kind == TransitionKind.GoTo)
                    {
                        var transition = GetTransition(trigger, dataEventName, condition);
                        if (transition != null && transition.IsGoTo && transition.Target == targetNode)
                            return null;
                    }
                }
            }

            SceneTransition result;
            // Only SwitchTo, Apply, GoTo and Revert build a transition here. Any other kind that
            // reaches the switch is raised as an unexpected enum value.
            switch (kind)
            {
                case TransitionKind.SwitchTo:
                    result = SceneTransition.CreateSwitchToTransition(this, trigger, dataEventName, command, condition, targetNode);
                    break;
                case TransitionKind.Apply:
                    result = SceneTransition.CreateApplyTransition(this, trigger, dataEventName, command, condition, targetNode);
                    break;
                case TransitionKind.GoTo:
                    result = SceneTransition.CreateGoToTransition(this, trigger, dataEventName, command, condition, targetNode);
                    break;
                case TransitionKind.Revert:
                    result = SceneTransition.CreateRevertTransition(this, trigger, dataEventName, command, condition, targetNode);
                    break;
                default:
                    throw DataContract.RaiseUnexpectedEnumValue(kind);
            }

            Add(result);

            // An orphan target is adopted only through Forward or GoTo, and only when its scene
            // names this scene as its parent scene. For example, a GoTo from scene "A" to a
            // parentless node whose scene has ParentScene "A" makes this node its parent.
            if (targetNode.Parent == null && (result.IsForward || result.IsGoTo) && result.TargetScene.ParentScene == this.Scene.Id)
            {
                targetNode.Parent = this;
            }

            return result;
        }

        /// <summary>
        /// Action transitions always create a parent link, so the target must not have one yet.
        /// That keeps each node with a single parent.
        /// </summary>
        internal SceneTransition AddActionTransition(string trigger, string dataEventName, Command command, CommandCondition condition, TransitionKind kind, SceneInstance targetNode)
        {
            DataContract.NotNullOrEmpty(trigger, nameof(trigger));
            DataContract.NotNullOrEmpty(dataEventName, nameof(dataEventName));
            DataContract.NotNull(targetNode, nameof(targetNode));
            DataContract.Requires(targetNode != this, "targetNode != this");

            if (targetNode.HasParent)
            {
                throw DataContract.RaiseArgumentException(nameof(targetNode), "Target already has a parent");
            }

            var result = SceneTransition.CreateTransitionAction(this, trigger, dataEventName, command, condition, kind, targetNode);
            Add(result);

            targetNode.Parent = this;

            return result;
        }

        /// <summary>
        /// Removes through Remove, so a last Next transition becomes a Disconnected placeholder
        /// instead of vanishing.
        /// </summary>
        internal void RemoveChildTransition(SceneTransition transition)
        {
            var index = _transitions.IndexOf(transition);
            DataContract.Requires(index >= 0, "transition must be contained in the Transition list");
            Remove(index);
        }

        /// <summary>
        /// Returns the first non-disconnected transition that matches and was removed, else null.
        /// With acceptDisconnected, any Disconnected transition also matches, but it is only
        /// removed if nothing else matched.
        /// </summary>
        internal SceneTransition RemoveChildTransition(string trigger, string dataEventName, CommandCondition condition, TransitionKind kind, string targetId, bool acceptDisconnected)
        {
            DataContract.NotNull(trigger, nameof (trigger));
            DataContract.NotNull(dataEventName, nameof(dataEventName));

            var disconnected = -1;
            for (var i = 0; i < _transitions.Count; i++)
            {
                var transition = _transitions[i];
                // With a target id, Revert transitions are matched by the reverted scene id in
                // their command. Others are matched by target scene id. A transition with no
                // target scene is not filtered out.
                if (targetId != null)
                {
                    if ((transition.IsRevert && (((CommandRevert)transition.Command).SceneId != targetId))
                        || (!transition.IsRevert && transition.TargetScene != null && targetId != transition.TargetScene.Id))
                    {
                        continue;
                    }
                }

                if ((transition.Trigger == trigger && transition.EventName == dataEventName && transition.Kind == kind && transition.MatchesCondition(condition))
                    || (acceptDisconnected && transition.Kind == TransitionKind.Disconnected))
                {
                    // Disconnected entries can't go through Remove, which rejects them, so the
                    // first one is kept for removal after the loop.
                    if (transition.Kind == TransitionKind.Disconnected)
                    {
                        if (disconnected == -1)
                            disconnected = i;
                    }
                    else
                    {
                        Remove(i);
                        return transition;
                    }
                }
            }
            // Removed directly, because placeholders never leave another placeholder behind.
            if (acceptDisconnected && disconnected != -1)
                _transitions.RemoveAt(disconnected);
            return null;
        }

        internal void ClearBasedOn()
        {
            BasedOn = null;
        }

        internal void ClearParent()
        {
            Parent = null;
        }

        private void RemoveBasedOnScene(SceneInstance sceneInstance)
        {
            var removed = _basedOnScenes.Remove(sceneInstance);
            DataContract.Assert(removed);
        }

        /// <summary>
        /// Walks backwards so RemoveAt doesn't shift entries still to be checked. Only Disconnected
        /// transitions to that node go.
        /// </summary>
        private void RemoveChildScene(SceneInstance scene)
        {
            for (var i = _transitions.Count - 1; i >= 0; i--)
            {
                var transition = _transitions[i];
                if (transition.Target == scene && transition.IsDisconnected)
                {
                    _transitions.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Null unless the first matching transition is a Forward one. A later Forward match is not
        /// considered.
        /// </summary>
        private SceneInstance GetNextScene(string trigger, string dataEventName, CommandCondition condition)
        {
            DataContract.NotNull(trigger, nameof(trigger));
            DataContract.NotNull(dataEventName, nameof(dataEventName));
            var transition = GetTransition(trigger, dataEventName, condition);
            if (transition == null || !transition.IsForward)
                return null;
            return transition.Target;
        }

        /// <summary>
        /// Post-order, so each based-on node's own based-on scenes come before it in the list. The
        /// shared set makes any node met twice, whether by a cycle or by two paths, throw.
        /// </summary>
        private void GetBasedOnScenes(HashSet<SceneInstance> scenes, List<SceneInstance> basedOnScenes, bool recurse)
        {
            // Search the based on referenced first in the order they were defined and don't go to any
            // nested targets first except through the based on transition.
            for (var i = 0; i < _basedOnScenes.Count; i++)
            {
                var basedOn = _basedOnScenes[i];
                if (!scenes.Add(basedOn))
                    throw new InvalidOperationException("Based on path cycle detected");
                if (recurse)
                    basedOn.GetBasedOnScenes(scenes, basedOnScenes, true);
                basedOnScenes.Add(basedOn);
            }
            // Local set so several transitions from this node to the same target add it once,
            // while the shared set still catches repeats across nodes.
            var scenesSet = new HashSet<SceneInstance>();
            // Now search all the next transitions, but only those not reached through a based on transition.
            for (var i = 0; i < _transitions.Count; i++)
            {
                var transition = _transitions[i];
                // Targets that have their own BasedOn are reached through that base's list
                // instead, which avoids visiting them twice.
                if (transition.Target.BasedOn == null && (transition.IsForward || transition.IsDisconnected))
                {
                    // NOTE: only to the set based on scenes and not to unscoped scenes
                    if (transition.IsOwnerTransition)
                    {
                        var target = transition.Target;
                        if (scenesSet.Add(target))
                        {
                            if (!scenes.Add(target))
                                throw new InvalidOperationException("Based on path cycle detected");
                            if (recurse)
                                target.GetBasedOnScenes(scenes, basedOnScenes, true);
                            basedOnScenes.Add(transition.Target);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes only the first placeholder to that target, and reports whether one existed.
        /// </summary>
        private bool TryRemoveDisconnectedTransition(SceneInstance target)
        {
            for (var i = 0; i < _transitions.Count; i++)
            {
                var transition = _transitions[i];
                if (transition.IsDisconnected && transition.Target == target)
                {
                    _transitions.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        private void Add(SceneTransition transition)
        {
            _transitions.Add(transition);
        }

        /// <summary>
        /// If this is the only link to its target scene, the slot is overwritten with a
        /// Disconnected transition between the same nodes. That keeps the child reachable and the
        /// list length unchanged; otherwise the entry is deleted.
        /// </summary>
        private void Remove(int transitionIndex)
        {
            SceneTransition disconnected = null;
            var transition = _transitions[transitionIndex];
            DataContract.Requires(!transition.IsDisconnected, "!transition.IsDisconnected");
            if (LastNextTransition(transition))
            {
                disconnected = SceneTransition.CreateDisconnectedTransition(transition.Source, transition.Target);
            }
            if (disconnected != null)
                _transitions[transitionIndex] = disconnected;
            else
                _transitions.RemoveAt(transitionIndex);
        }


        /// <summary>
        /// True only for a Next transition with no other Next, and no Disconnected transition, to
        /// the same target scene. Target scenes are compared, not nodes. For example, two Next
        /// transitions to scene B make this false for each.
        /// </summary>
        private bool LastNextTransition(SceneTransition transition)
        {
            if (transition.IsNext)
            {
                var scene = transition.TargetScene;
                for (var i = 0; i < _transitions.Count; i++)
                {
                    var t = _transitions[i];
                    var targetScene = t.TargetScene;
                    if (targetScene == scene)
                    {
                        if ((t.IsNext && t != transition) || t.IsDisconnected)
                            return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// ISceneInstance view of a node at creation time. Id, Owner, Parent and the scene mappings
        /// work. Adding or removing children and CompleteApply do nothing. Everything else throws
        /// NotSupportedException.
        /// </summary>
        private class RuntimeSceneInstance : ISceneInstance
        {
            private readonly SceneInstance _sceneInstance;

            // Objects of the scene's view by the objects they were made from; created lazily.
            private Dictionary<DataObject, DataObject> _mappings;

            public RuntimeSceneInstance(SceneInstance sceneInstance)
            {
                _sceneInstance = sceneInstance;
            }

            public string Id => _sceneInstance.Scene.Id;

            public ViewElement Owner => _sceneInstance.Scene.ParentElement;

            public ViewElement Trigger => throw new NotSupportedException();

            public IBindScope BindScope => throw new NotSupportedException();

            public IEnumerable<Views.Operations.IAppliedOperation> AppliedOperations
            {
                get { throw new NotSupportedException(); }
            }

            public IEnumerable<ISceneInstance> Children => throw new NotSupportedException();

            public ISceneInstance Parent
            {
                get { return _sceneInstance.BasedOnScene == null ? null : _sceneInstance.BasedOnScene._sceneInstance; }
            }

            public void AddChildScene(ISceneInstance scene)
            {
                // Creation only, do nothing
            }

            public bool RemoveChildScene(ISceneInstance scene)
            {
                return false;
            }

            public void CompleteApply()
            {
            }

            public void Rollback(bool applyTransition, double speedUp, RollbackOption rollbackOption, global::Infragistics.Prototypes.Model.Callback onEnded)
            {
                throw new NotSupportedException();
            }

            public void AddAppliedOperation(Views.Operations.IAppliedOperation operation)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Null here tells the operation to create the object and then record it with
            /// SetSceneMapping.
            /// </summary>
            public DataObject GetSceneMapping(DataObject source)
            {
                // No mapping yet gives null, so the operation creates the object and maps it.
                DataObject target;
                return _mappings != null && _mappings.TryGetValue(source, out target) ? target : null;
            }

            public void SetSceneMapping(DataObject source, DataObject obj)
            {
                if (_mappings == null)
                    _mappings = new Dictionary<DataObject, DataObject>();
                _mappings[source] = obj;
            }

            /// <summary>
            /// Empty until the first mapping is set. Otherwise it returns a live view of the
            /// dictionary values.
            /// </summary>
            public IEnumerable<DataObject> MappedObjects => _mappings == null ? DataPool.Empty<DataObject>() : _mappings.Values;
        }
    }

    /// <summary>
    /// A scene-less node: Instance is null and Scene is null. Only members that don't read the
    /// scene can be used on it.
    /// </summary>
    public class BackTarget : SceneInstance
    {
        public BackTarget(SceneGraph graph) : base(graph)
        {
        }
    }
}
