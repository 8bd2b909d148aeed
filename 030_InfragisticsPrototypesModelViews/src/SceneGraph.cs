/*
 * Keeps an in-memory graph of scenes, key frames and transitions built from a view document, and
 * keeps it in step with later document edits. The constructor maps view elements by id and
 * operations by the ids they depend on, creates a SceneInstance per scene, wires parent and
 * based-on links, and then lets the add visitor discover transitions. After Bind, document events
 * are routed to the add and remove visitors, which call back into the private Add/Remove methods;
 * those update SceneInstance state and raise this class's events. Scenes removed from the view
 * move to a graveyard, so transition targets can still be resolved by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Runtime.CompilerServices;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Models.Data.Visitors;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model.Views.Workflows.Data.Layouts;
using Infragistics.Prototypes.Model.Views.Workflows.Data.Commands;
using Infragistics.Prototypes.Model.Views.Workflows.Data.ViewElements;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Data.Commands;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    /// <summary>
    /// Owns the lookup tables below and serves path, ancestry, owner and view-at-state queries over
    /// them; state changes only through the constructor and the document event handlers wired by
    /// Bind.
    /// </summary>
    public class SceneGraph
    {
        /// <summary>
        /// Its RootObject is read as the View on every access, and it is the source of the events
        /// handled once Bind is called.
        /// </summary>
        private readonly DataDocument _viewDocument;
        /// <summary>
        /// Live scenes keyed by scene Id; it drives GetTransitions and GetTransitionsTo, and every
        /// parent and based-on lookup in SetSceneParentRelations.
        /// </summary>
        private readonly Dictionary<string, Scene> _scenesByName;
        /// <summary>
        /// Scenes removed from View.Scenes, keyed by Id; GetScene with tryResurrect falls back to
        /// it, and AddScene drops the entry when the scene returns.
        /// </summary>
        private readonly Dictionary<string, Scene> _sceneGraveyard;
        /// <summary>
        /// Records which key frame instance owns a data object; written by SetOwner through the add
        /// visitor and read by GetOwner.
        /// </summary>
        private readonly Dictionary<DataObject, KeyFrameInstance> _ownerByObject;
        /// <summary>
        /// View elements keyed by their simple Id; filled in the constructor and on attach, pruned
        /// on detach, and Add throws on a duplicate id.
        /// </summary>
        private readonly Dictionary<string, ViewElement> _viewElements;
        /// <summary>
        /// Walks operations and commands and reports owners and transitions, which this graph turns
        /// into new map entries and transitions.
        /// </summary>
        private readonly AddSceneTransitionVisitor _addVisitor;
        /// <summary>
        /// Walks the same structures as the add visitor but turns each found transition into a
        /// removal and ignores owners.
        /// </summary>
        private readonly RemoveSceneTransitionVisitor _removeVisitor;
        /// <summary>
        /// Keyed by object identity and does not keep scenes alive; nothing in this class removes
        /// entries, so a scene that is removed and re-added gets its old instance back through
        /// AddSceneMap.
        /// </summary>
        private readonly ConditionalWeakTable<Scene, SceneInstance> _sceneInstances;
        /// <summary>
        /// Same weak identity mapping for key frames; RemoveKeyFrameMap only notifies and leaves
        /// the entry in place.
        /// </summary>
        private readonly ConditionalWeakTable<KeyFrame, KeyFrameInstance> _keyFrameInstances;
        /// <summary>
        /// Maps a depended-on id to the operations listing it in DependsOnIds; a set is removed as
        /// soon as it becomes empty.
        /// </summary>
        private readonly Dictionary<string, HashSet<Operation>> _dependentOperations;
        /// <summary>
        /// May be null, in which case InUndoRedo is always false.
        /// </summary>
        private readonly IDataUndoManager _undoManager;
        /// <summary>
        /// Materialized once with ToList during construction and never recomputed afterwards.
        /// </summary>
        private readonly IEnumerable<Tuple<Scene, ViewElement, List<Operation>>> _invalidTemplateOperations;

        /// <summary>
        /// Reuses the document that already owns the view when there is one, otherwise wraps the
        /// view in a new DataDocument.
        /// </summary>
        public SceneGraph(View view)
            : this(DocumentTransactionManager.GetOwnerDocument(view) ?? new DataDocument(view))
        {

        }

        /// <summary>
        /// Builds the graph without an undo manager, so transitions are only added for triggers
        /// that resolve to known elements.
        /// </summary>
        public SceneGraph(DataDocument viewDocument)
            : this(viewDocument, null)
        {
        }

        public SceneGraph(DataDocument viewDocument, IDataUndoManager undoManager)
        {
            _viewDocument = viewDocument;
            _scenesByName = new Dictionary<string, Scene>();
            _ownerByObject = new Dictionary<DataObject, KeyFrameInstance>();
            _sceneGraveyard = new Dictionary<string, Scene>();
            _viewElements = new Dictionary<string, ViewElement>();
            _removeVisitor = new RemoveSceneTransitionVisitor(this);
            _addVisitor = new AddSceneTransitionVisitor(this);
            _sceneInstances = new ConditionalWeakTable<Scene, SceneInstance>();
            _keyFrameInstances = new ConditionalWeakTable<KeyFrame, KeyFrameInstance>();
            _dependentOperations = new Dictionary<string, HashSet<Operation>>();
            _undoManager = undoManager;

            // Any exception thrown while building the graph is rethrown wrapped in
            // InvalidViewDocumentException, so callers see a single exception type for a bad
            // document.
            try
            {
                // Computed from a copy before any mapping, so the list reflects the document as
                // loaded.
                _invalidTemplateOperations = SceneEditorRemoveInvalidTransitions.GetInvalidOperations(View, createCopy: true).ToList();

                // add element map
                foreach (var obj in _viewDocument.GetObjects())
                    AddElementMap(obj);

                // build main scene hierarchies
                foreach (var scene in View.Scenes.Prefix(View.MainScene))
                {
                    // Dictionary.Add throws on a repeated scene Id, which surfaces as
                    // InvalidViewDocumentException from the catch below.
                    _scenesByName.Add(scene.Id, scene);
                    // Every scene gets its instance in this first pass, before any links are
                    // resolved.
                    AddSceneMap(scene);
                }

                // work around scene state setting imperatively instead of sending add operations
                foreach (var scene in View.Scenes.Prefix(View.MainScene))
                {
                    // A second pass is needed because SetSceneParentRelations resolves ParentScene
                    // and BasedOn through _scenesByName and GetSceneInstance with throwing
                    // lookups; linking in the first loop would fail for a scene whose referenced
                    // scene comes later.
                    var sceneInstance = GetSceneInstance(scene);

                    // Uses the default throwing mode, so a ParentScene or BasedOn id that names no
                    // scene aborts construction.
                    SetSceneParentRelations(sceneInstance);
                    // Key frame instances must exist before the add visitor runs, because SetOwner
                    // looks them up with a throwing call.
                    AddSceneKeyFrameMap(sceneInstance);
                }

                // initialize transitions by 3rd party View creators
                _addVisitor.Visit(View);
            }
            catch (Exception ex)
            {
                // Wraps the original exception as the inner cause, leaving the partially built
                // graph unusable.
                throw new InvalidViewDocumentException(ex);
            }
        }

        /// <summary>
        /// Uses DefaultScene rather than MainScene and throws if that scene has no instance.
        /// </summary>
        public SceneInstance RootScene { get { return GetSceneInstance(View.DefaultScene); } }

        /// <summary>
        /// Read from the document on every access, so it follows whatever root the document holds.
        /// </summary>
        public View View { get { return ((View)_viewDocument.RootObject); } }

        /// <summary>
        /// The snapshot taken in the constructor; later edits do not change it.
        /// </summary>
        public IEnumerable<Tuple<Scene, ViewElement, List<Operation>>> InvalidTemplateOperations { get { return _invalidTemplateOperations; } }

        internal IDataUndoManager UndoManager { get { return _undoManager; } }

        /// <summary>
        /// True only with an undo manager whose active transaction is an undo or a redo; the
        /// transition adders then skip their element-existence check.
        /// </summary>
        private bool InUndoRedo
        {
            get
            {
                if (UndoManager == null)
                    return false;

                var tx = UndoManager.ActiveTransaction;
                return tx != null && (tx.IsUndo || tx.IsRedo);
            }
        }

        /// <summary>
        /// Prevents subscribing twice to the document events and lets Unbind run safely more than
        /// once.
        /// </summary>
        private bool _isBound;

        // bind to the document to add/remove scenes, transition and operations dynamically
        public void Bind()
        {
            // A second call is a no-op, so each handler is attached only once.
            if (!_isBound)
            {
                _viewDocument.DataObjectDetached += OnDataObjectDetached;
                _viewDocument.DataObjectAttached += OnDataObjectAttached;

                _viewDocument.CollectionChanged += OnCollectionChanged;
                _viewDocument.PropertyChanged += OnPropertyChanged;

                _isBound = true;
            }
        }

        /// <summary>
        /// Detaches the handlers added by Bind; after this the graph no longer follows document
        /// edits.
        /// </summary>
        public void Unbind()
        {
            if (_isBound)
            {
                // A disposed document is left alone, but the flag is still cleared so a later Bind
                // would subscribe again.
                if (!_viewDocument.IsDisposed)
                {
                    _viewDocument.DataObjectDetached -= OnDataObjectDetached;
                    _viewDocument.DataObjectAttached -= OnDataObjectAttached;

                    _viewDocument.CollectionChanged -= OnCollectionChanged;
                    _viewDocument.PropertyChanged -= OnPropertyChanged;
                }

                _isBound = false;
            }
        }

        /// <summary>
        /// Looks up an element by its simple id; a qualified id has everything up to and including
        /// its last dot stripped first.
        /// </summary>
        public ViewElement GetViewElement(string id, bool throwIfNotFound = true)
        {
            int dotIndex = id.LastIndexOf('.');
            // Example: "panel.button1" has dotIndex 5, so the lookup uses "button1"; "panel." ends
            // in the dot and is looked up unchanged.
            if (dotIndex != -1 && dotIndex < id.Length - 1)
            {
                // NOTE: We allow callers to specify a fully qualified name and 
                // fallback to look up based on the simple element id alone
                id = id.Substring(dotIndex + 1, id.Length - (dotIndex + 1));
            }

            ViewElement viewElement;
            if (_viewElements.TryGetValue(id, out viewElement))
                return viewElement;

            // With throwIfNotFound false a miss returns null instead of throwing.
            if (throwIfNotFound)
                throw new ArgumentException(EX.ViewObjectNotFound);

            return null;
        }

        /// <summary>
        /// Delegates to the scene's instance; throws if the scene was never mapped.
        /// </summary>
        public IEnumerable<ViewElement> GetSceneTriggers(Func<ViewElement, IBindScope> lookupBindScope, Scene scene)
        {
            // Checked before the lookup so a null scene fails with an argument error rather than
            // inside the table lookup.
            DataContract.NotNull(scene, "scene");
            var sceneInstance = GetSceneInstance(scene);

            return sceneInstance.GetSceneTriggers(lookupBindScope);
        }

        /// <summary>
        /// Gets the <see cref="SceneInstance"/> for <see cref="Scene"/> if it exists otherwise throws an exception
        /// </summary>
        public SceneInstance GetSceneInstance(Scene scene)
        {
            return GetSceneInstance(scene, throwExceptionIfNotFound: true);
        }

        /// <summary>
        /// Finds only scenes mapped through AddSceneMap; because entries are never removed here, a
        /// scene in the graveyard still resolves.
        /// </summary>
        public SceneInstance GetSceneInstance(Scene scene, bool throwExceptionIfNotFound)
        {
            DataContract.NotNull(scene, "scene");

            SceneInstance sceneInstance;
            // TryGetValue matches on reference identity, so an equal but distinct Scene object is
            // not found.
            if (!_sceneInstances.TryGetValue(scene, out sceneInstance))
            {
                if (throwExceptionIfNotFound)
                    throw new ArgumentException(EX.NoSuchScene(scene.Title));

                return null;
            }

            return sceneInstance;
        }

        /// <summary>
        /// Same lookup pattern as GetSceneInstance, for key frames mapped through AddKeyFrameMap.
        /// </summary>
        public KeyFrameInstance GetKeyFrameInstance(KeyFrame keyFrame, bool throwExceptionIfNotFound = true)
        {
            DataContract.NotNull(keyFrame, "keyFrame");

            KeyFrameInstance keyFrameInstance;
            if (!_keyFrameInstances.TryGetValue(keyFrame, out keyFrameInstance))
            {
                if (throwExceptionIfNotFound)
                    throw new ArgumentException(EX.NoSuchKeyFrame(keyFrame.Id));

                return null;
            }

            return keyFrameInstance;
        }

        /// <summary>
        /// Resolves the source scene's instance and lets it match on trigger, event name and the
        /// optional condition.
        /// </summary>
        public SceneTransition GetTransition(Scene sourceScene, string trigger, string eventName, CommandCondition condition = null)
        {
            DataContract.NotNull(sourceScene, "sourceScene");
            DataContract.NotNull(trigger, "trigger");
            DataContract.NotNull(eventName, "eventName");

            var sceneInstance = GetSceneInstance(sourceScene);
            return sceneInstance.GetTransition(trigger, eventName, condition);
        }

        /// <summary>
        /// Get the <c>Transition</c> for <c>trigger</c>
        /// </summary>
        /// <exception cref="ArgumentNullException"><c>trigger</c> is <c>null</c></exception>
        /// <exception cref="ArgumentNullException"><c>dataEvent</c> is <c>null</c></exception>
        /// <returns><see cref="Transition"/> for <c>trigger</c>.</returns>
        public SceneTransition GetTransition(Scene sourceScene, string trigger, DataEvent dataEvent, CommandCondition condition = null)
        {
            DataContract.NotNull(sourceScene, "sourceScene");
            DataContract.NotNull(trigger, "trigger");
            DataContract.NotNull(dataEvent, "dataEvent");

            // Only the event's name takes part in the match.
            return GetTransition(sourceScene, trigger, dataEvent.Name, condition);
        }

        /// <summary>
        /// Throws when the scene has no instance; the result is the instance's own transition
        /// sequence.
        /// </summary>
        public IEnumerable<SceneTransition> GetTransitionsFrom(Scene sourceScene)
        {
            var sceneInstance = GetSceneInstance(sourceScene);
            return sceneInstance.Transitions;
        }

        /// <summary>
        /// Lazily walks every live scene in _scenesByName, so graveyard scenes contribute nothing;
        /// changing the dictionary during enumeration makes Dictionary throw.
        /// </summary>
        public IEnumerable<SceneTransition> GetTransitions()
        {
            return _scenesByName.Values.Select(GetSceneInstance).SelectMany(scene => scene.Transitions);
        }

        /// <summary>
        /// Keeps next and disconnected transitions only and removes repeated target scenes, so two
        /// transitions into one scene yield that scene once.
        /// </summary>
        public IEnumerable<Scene> GetValidNextStates(Scene scene)
        {
            return GetTransitionsFrom(scene)
                .Where(t => t.IsNext || t.IsDisconnected)
                .Select(t => t.TargetScene)
                .Distinct();
        }

        //If sourceSceneInstance is A then dependent scenes must always start with sourceSceneInstance. That is, A is always in the 
        //the list.
        public IEnumerable<Scene> GetDependentScenes(Scene sourceScene, bool recurse = true)
        {
            DataContract.NotNull(sourceScene, "sourceScene");
            var sceneInstance = GetSceneInstance(sourceScene);

            // Unwraps the instances returned by the scene instance into plain scenes, keeping
            // their order.
            return sceneInstance.GetDependentScenes(recurse).Select(s => s.Scene);
        }

        /// <summary>
        /// Returns all of the scenes that <paramref name="sourceScene"/> may potentially be based on
        /// </summary>
        /// <param name="sourceScene"></param>
        /// <param name="recurse"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><c>sourceScene</c> is <c>null</c></exception>
        public IEnumerable<Scene> GetBasedOnScenes(Scene sourceScene, bool recurse)
        {
            // Argument check runs eagerly, before any enumeration of the result.
            DataContract.NotNull(sourceScene, "sourceScene");
            var sceneInstance = GetSceneInstance(sourceScene);

            return sceneInstance.GetBasedOnScenes(recurse).Select(s => s.Scene);
        }

        /// <summary>
        /// Returns all of the operation that occur AFTER <paramref name="keyFrame"/>
        /// </summary>
        public IEnumerable<Operation> GetOperationsAfter(KeyFrame keyFrame)
        {
            // Collects operations of the key frames after keyFrame in its scene, then the
            // operations of every scene returned by GetBasedOnScenes with recursion.
            var parentCollection = keyFrame.Scene.KeyFrames;

            // Example: with key frames k0, k1, k2 and keyFrame k1, index is 1 and Skip(2) keeps
            // only k2's operations; an index of -1 would keep all of them.
            var index = parentCollection.IndexOf(keyFrame);

            return parentCollection.Skip(index + 1).SelectMany(k => k.Operations)
                .Concat(GetBasedOnScenes(keyFrame.Scene, true).SelectMany(s=>s.Operations));
        }
             
        /// <summary>
        /// Public lookup that never falls back to the graveyard.
        /// </summary>
        public Scene GetScene(string id, bool throwIfNotFound = true)
        {
            return GetScene(id, throwIfNotFound, false);
        }

        /// <summary>
        /// Gathers every operation of every key frame along the based-on path, target included, and
        /// applies them in that order to the view through Operation.GetViewAfterOperations.
        /// </summary>
        public View GetViewAtScene(Scene target, Func<ViewHost> viewHostFactory)
        {
            // gather applicable operations
            var operations =
                from sceneInstance in GetBasedOnPathTo(target, true)
                from keyFrame in sceneInstance.Scene.KeyFrames
                from operation in keyFrame.Operations
                select operation;

            return Operation.GetViewAfterOperations(View, viewHostFactory, operations);
        }

        /// <summary>
        /// Rebuilds the view as it stands at a key frame: all operations of the base scenes, then
        /// the target scene's operations up to and including keyFrame.
        /// </summary>
        public View GetViewAtKeyFrame(KeyFrame keyFrame, Func<ViewHost> viewHostFactory)
        {
            int index = keyFrame.Scene.KeyFrames.IndexOf(keyFrame);

            // gather applicable operations
            var operationsPreTargetState = from sceneInstance in GetBasedOnPathTo(keyFrame.Scene, false)
                                           from sceneKeyFrame in sceneInstance.Scene.KeyFrames
                                           from operation in sceneKeyFrame.Operations
                                           select operation;

            // Example: keyFrame at index 1 gives Take(2), so key frames 0 and 1 contribute their
            // operations.
            var operationsPostTargetState = from sceneKeyFrame in keyFrame.Scene.KeyFrames.Take(index + 1)
                                            from operation in sceneKeyFrame.Operations
                                            select operation;

            // Union removes repeated operations, keeping the first occurrence, so an operation
            // reached on both sides is applied once.
            var operations = operationsPreTargetState.Union(operationsPostTargetState);
            return Operation.GetViewAfterOperations(View, viewHostFactory, operations);
        }

        /// <summary>
        /// Walks Parent links up from the target and reverses, so the list runs from the topmost
        /// ancestor down.
        /// </summary>
        public IList<Scene> GetPathTo(Scene target, bool includeTarget = false)
        {
            DataContract.NotNull(target, "target");
            var sceneInstance = GetSceneInstance(target);
            var list = new List<Scene>();

            // Example: C with parent B with parent A gives [A, B]; with includeTarget it gives [A,
            // B, C].
            if (!includeTarget)
                sceneInstance = sceneInstance.Parent;

            while (sceneInstance != null)
            {
                list.Add(sceneInstance.Scene);
                sceneInstance = sceneInstance.Parent;
            }

            list.Reverse();
            return list;
        }

        /// <summary>
        /// Returns null when the target instance finds no forward path from the source; otherwise
        /// returns one scene per transition on the path.
        /// </summary>
        public IList<Scene> GetForwardPathTo(Scene source, Scene target, bool includeTarget = false, bool includeDisconnectedStates = false)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(target, "target");
            var sourceInstance = GetSceneInstance(source);
            var targetInstance = GetSceneInstance(target);

            var transitions = new List<SceneTransition>();
            if (!targetInstance.GetForwardPathFrom(sourceInstance, transitions, includeDisconnectedStates))
            {
                return null;
            }

            // Example: two transitions give two source scenes, plus one slot at the end for the
            // target when includeTarget is set.
            var scenes = new Scene[includeTarget ? transitions.Count + 1 : transitions.Count];
            for (int i=0; i<transitions.Count; i++)
            {
                scenes[i] = transitions[i].Source.Scene;
            }

            if(includeTarget)
            {
                scenes[scenes.Length-1] = target;
            }

            return scenes;
        }

        /// <summary>
        /// Key frames of all base scenes, then the target scene's key frames up to the target;
        /// Union drops any key frame already listed.
        /// </summary>
        public IEnumerable<KeyFrame> GetBasedOnPathTo(KeyFrame target, bool includeTarget = true)
        {
            DataContract.NotNull(target, "target");
            // Example: target.Index 2 takes three key frames with includeTarget and two without.
            return (from sceneInstance in GetBasedOnPathTo(target.Scene, false)
                    from keyFrame in sceneInstance.Scene.KeyFrames
                    select keyFrame).Union(target.Scene.KeyFrames.Take(includeTarget ? target.Index + 1 : target.Index));
        }

        /// <summary>
        /// The null check and instance lookup run eagerly; the recursive walk itself is lazy, so a
        /// based-on cycle is only reported when the result is enumerated.
        /// </summary>
        public IEnumerable<SceneInstance> GetBasedOnPathTo(Scene target, bool includeTarget = false)
        {
            DataContract.NotNull(target, "target");
            var sceneInstance = GetSceneInstance(target);

            return GetBasedOnPathTo(sceneInstance, includeTarget, new HashSet<SceneInstance>());
        }

        /// <summary>
        /// Finds the key frame that owns a data object; a collection held by a collection-typed
        /// property is resolved through its owner object, recursing upward.
        /// </summary>
        public KeyFrame GetOwner(DataObject element, bool throwIfNotFound = true)
        {
            DataContract.NotNull(element, "element");
            var keyFrameCollection = element as IDataCollection;
            if (keyFrameCollection != null && keyFrameCollection.OwnerObject != null && keyFrameCollection.OwnerProperty.Type.IsCollection)
            {
                return GetOwner(keyFrameCollection.OwnerObject, throwIfNotFound);
            }

            KeyFrameInstance keyFrameInstance;
            if (_ownerByObject.TryGetValue(element, out keyFrameInstance))
                return keyFrameInstance.KeyFrame;

            // The virtual-element check runs only after a missed lookup and throws even when
            // throwIfNotFound is false.
            if (element is IVirtualElement)
                throw DataContract.RaiseArgumentException("element", "Scene graph cannot resolve owner of virtualized elements. Use the scene editor instead.");

            if (throwIfNotFound)
                throw DataContract.RaiseArgumentException("element", "Owner not found for {0}", element);

            return null;
        }

        /// <summary>
        /// Lazy iterator over live scenes yielding to-scene and disconnected transitions whose
        /// target Id matches, so a distinct Scene object with the same Id also matches.
        /// </summary>
        public IEnumerable<SceneTransition> GetTransitionsTo(Scene targetScene)
        {
            foreach (var scene in _scenesByName)
            {
                var sceneInstance = GetSceneInstance(scene.Value);

                foreach (var transition in sceneInstance.Transitions)
                {
                    if ((transition.IsToScene || transition.IsDisconnected) && transition.Target.Scene.Id == targetScene.Id)
                        yield return transition;
                }
            }
        }

        public bool IsAncestorOf(Scene ancestor, Scene child)
        {
            DataContract.NotNull(ancestor, "ancestor");
            DataContract.NotNull(child, "child");
            return GetSceneInstance(ancestor).IsAncestorOf(GetSceneInstance(child));
        }

        /// <summary>
        /// Within one scene, compares key frame positions strictly, so a key frame is never its own
        /// ancestor; across scenes, it defers to scene ancestry.
        /// </summary>
        public bool IsAncestorOf(KeyFrame keyFrame1, KeyFrame keyFrame2)
        {
            if (keyFrame1.Scene == keyFrame2.Scene)
            {
                var scene = keyFrame1.Scene;
                return scene.KeyFrames.IndexOf(keyFrame1) < scene.KeyFrames.IndexOf(keyFrame2);
            }

            return IsAncestorOf(keyFrame1.Scene, keyFrame2.Scene);
        }

        /// <summary>
        /// Both scenes must be mapped, since GetSceneInstance throws otherwise.
        /// </summary>
        public bool IsBaseOf(Scene sceneBase, Scene scene)
        {
            return GetSceneInstance(sceneBase).IsBaseOf(GetSceneInstance(scene));
        }
        
        /// <summary>
        /// Returns the live set itself, so the caller sees later changes; a fresh empty array
        /// stands in when nothing depends on the id.
        /// </summary>
        public IEnumerable<Operation> GetDependentOperations(string id)
        {
            HashSet<Operation> operations;
            if (_dependentOperations.TryGetValue(id, out operations))
                return operations;

            return new Operation[0];
        }

        /// <summary>
        /// Recursive iterator; seen holds scenes on the current based-on chain, and seeing one
        /// again throws.
        /// </summary>
        private static IEnumerable<SceneInstance> GetBasedOnPathTo(SceneInstance target, bool includeTarget, HashSet<SceneInstance> seen)
        {
            if (!seen.Add(target))
                throw new InvalidOperationException("Cycle detected on based on path");

            // An applied scene yields its parent's path followed by its base's path, each with a
            // fresh seen set, and never yields itself, whatever includeTarget says.
            if (target.IsAppliedScene)
            {
                foreach (var sceneInstance in GetBasedOnPathTo(target.Parent, true, new HashSet<SceneInstance>())
                    .Concat(GetBasedOnPathTo(target.BasedOn, true, new HashSet<SceneInstance>())))
                {
                    yield return sceneInstance;
                }

                yield break;
            }

            // Example: C based on B, B based on A, with includeTarget false, yields A then B,
            // since each base is yielded after its own bases.
            if (target.BasedOnScene != null)
            {
                foreach (var sceneInstance in GetBasedOnPathTo(target.BasedOnScene, true, seen))
                {
                    yield return sceneInstance;
                }
            }

            if (includeTarget)
                yield return target;
        }

        /// <summary>
        /// Retrieves the IBindScopeRoot of the specified element.
        /// This method is necessary in order to add/remove ScenTransitions in cases where 
        /// the tree being modified is part of a BindScopeRoot or is a FragmentView.
        /// </summary>
        private IBindScopeRoot GetBindScopeRoot(ViewElement element, out string triggerId)
        {
            // Throws on null before touching the element's bind scope.
            DataContract.NotNull(element, "element");

            // An element with its own bind scope root uses its plain Id as the trigger.
            var bindScopeRoot = element.BindScopeRoot;

            if (bindScopeRoot == null)
            {
                //Should never be null since we're evolving all fragment resources
                //The only other possibility is for the element to be directly under View which we don't allow.
                var fragmentOperation = _viewDocument.GetAncestors<Operation>(element, true).First();
                // The element's nearest Operation ancestor must be a Fragment; the trigger is then
                // built from that operation's target scope.
                DataContract.Assert(fragmentOperation.OperationType == OperationType.Fragment);
                var target = ObjectReference.GetScope(fragmentOperation.Target);
                // The trigger combines the fragment target's scope with the element Id, and the
                // fragment operation's bind scope root is used as the root.
                triggerId = ObjectReference.Combine(target, element.Id);
                return fragmentOperation.BindScopeRoot;
            }

            triggerId = element.Id;
            return bindScopeRoot;
        }

        /// <summary>
        /// Idempotent: an existing instance is reused, which keeps links and transitions when a
        /// scene is removed and then re-added.
        /// </summary>
        private SceneInstance AddSceneMap(Scene scene)
        {
            var sceneInstance = GetSceneInstance(scene, throwExceptionIfNotFound: false);

            if (sceneInstance == null)
            {
                sceneInstance = new SceneInstance(this, scene);
                _sceneInstances.Add(scene, sceneInstance);
            }

            return sceneInstance;
        }

        /// <summary>
        /// Maps each key frame in collection order; already mapped key frames are left as they are.
        /// </summary>
        private void AddSceneKeyFrameMap(SceneInstance sceneInstance)
        {
            var scene = sceneInstance.Scene;
            for (int i = 0; i < scene.KeyFrames.Count; i++)
            {
                var keyFrame = scene.KeyFrames[i];
                AddKeyFrameMap(sceneInstance, keyFrame);
            }
        }

        /// <summary>
        /// Creates the key frame instance under the given scene instance only when none exists yet.
        /// </summary>
        private void AddKeyFrameMap(SceneInstance sceneInstance, KeyFrame keyFrame)
        {
            var keyFrameInstance = GetKeyFrameInstance(keyFrame, throwExceptionIfNotFound: false);

            if (keyFrameInstance == null)
            {
                keyFrameInstance = new KeyFrameInstance(sceneInstance, keyFrame);
                _keyFrameInstances.Add(keyFrame, keyFrameInstance);
            }
        }

        // The scene is being removed from the scene graph but still lives in a scene editor's undo/redo stack.
        // The scene editor calls isntead a function which resurrect the scene einstaiting it at a given index.
        // The scene instance still lives in the Scene document but doesn't have a Scene Instance wrapper.
        private void RemoveSceneMap(Scene scene)
        {
            // Throws for an unmapped scene before anything is changed.
            var sceneInstance = GetSceneInstance(scene);

            // Only the Id key is removed here; the scene stays resolvable through the graveyard
            // and its instance.
            _scenesByName.Remove(scene.Id);

            var name = scene.Name;
            if (!string.IsNullOrEmpty(name))
                _scenesByName.Remove(name);

            // Dictionary.Add throws if a scene with the same Id is already in the graveyard.
            AddToGraveyard(sceneInstance.Scene);

            // Subscribers hear about the removal only after the scene has left the live map.
            NotifySceneRemoved(sceneInstance);
        }

        /// <summary>
        /// Transitions are removed by the visitor while the key frame is still known, and the
        /// removal is announced afterwards.
        /// </summary>
        private void RemoveKeyFrame(Scene scene, KeyFrame keyFrame, int index)
        {
            _removeVisitor.Visit(View, scene, keyFrame);
            RemoveKeyFrameMap(scene, keyFrame, index);
        }

        private void RemoveKeyFrameMap(Scene scene, KeyFrame keyFrame, int index)
        {
            // Throws for an unknown key frame; the table entry itself is kept.
            var keyFrameInstance = GetKeyFrameInstance(keyFrame, throwExceptionIfNotFound: true);

            NotifyKeyFrameRemoved(keyFrameInstance.KeyFrame, scene, index);
        }

        /// <summary>
        /// Links a scene instance to its base and parent scenes named by BasedOn and ParentScene
        /// ids, clearing links whose id is empty.
        /// </summary>
        private void SetSceneParentRelations(SceneInstance sceneInstance, bool throwExceptionIfParentNotFound = true)
        {
            Scene scene = sceneInstance.Scene;

            if (!string.IsNullOrEmpty(scene.BasedOn))
            {
                // In throwing mode the indexer throws KeyNotFoundException for an unknown id;
                // otherwise the current link is the starting point.
                SceneInstance basedOnScene = throwExceptionIfParentNotFound
                    ? GetSceneInstance(_scenesByName[scene.BasedOn])
                    : sceneInstance.BasedOn;

                Scene basedOnSceneByName = null;
                // When the named base is live, a different previous base is cleared and the named
                // one becomes the candidate.
                if (_scenesByName.TryGetValue(scene.BasedOn, out basedOnSceneByName))
                {
                    // Clear the prior based on scene since it is different than the one the scene wants to be based on
                    if (basedOnScene != null && basedOnScene.Scene != basedOnSceneByName)
                        sceneInstance.ClearBasedOn();

                    basedOnScene = GetSceneInstance(basedOnSceneByName);
                }

                // Throws when the instance still keeps a base that differs from the candidate.
                if (basedOnScene != null && sceneInstance.BasedOn != null && sceneInstance.BasedOn != basedOnScene)
                    throw DataContract.RaiseInvalidOperationException("Can't set both '{0}' and '{1}' as base states of state '{2}'",
                        sceneInstance.BasedOn.Scene.Id, basedOnScene.Scene.Id, scene.Id);

                if (basedOnScene!=null)
                {
                    // Basing a scene on the main scene is rejected.
                    if (basedOnScene.Scene == View.MainScene)
                        throw DataContract.RaiseInvalidOperationException("Scene {0} can't be based on the main scene.", scene);

                    // The link is registered on the base side, which also holds the reverse
                    // relation.
                    basedOnScene.AddBasedOnScene(sceneInstance);
                }
            }
            else
            {
                // An empty BasedOn removes any earlier base link.
                sceneInstance.ClearBasedOn();
            }


            if (!string.IsNullOrEmpty(scene.ParentScene))
            {
                // Same resolution as for the base: a throwing lookup in throwing mode, otherwise
                // the current parent.
                SceneInstance parent = throwExceptionIfParentNotFound
                    ? GetSceneInstance(_scenesByName[scene.ParentScene])
                    : sceneInstance.Parent;

                Scene parentByName = null;
                // A live parent named by the id replaces a different previous parent, which is
                // cleared first.
                if (_scenesByName.TryGetValue(scene.ParentScene, out parentByName))
                {
                    // Clear the prior parent since it is different than the one the scene wants to be based on
                    if (parent != null && parent.Scene != parentByName)
                        sceneInstance.ClearParent();

                    
                    parent = GetSceneInstance(parentByName);
                }

                // same as between the BasedOn scene states: it is still invalid and should be reported, not just ignored...
                if (parent != null && sceneInstance.Parent != null && sceneInstance.Parent != parent)
                    throw DataContract.RaiseInvalidOperationException("Can't set both '{0}' and '{1}' as parents of state '{2}'",
                        sceneInstance.Parent.Scene.Id, parent.Scene.Id, scene.Id);

                // A resolved parent other than the main scene takes the scene as a disconnected
                // child.
                if (parent != null)
                {
                    // Making the main scene a parent is rejected, mirroring the based-on rule.
                    if (parent.Scene == View.MainScene)
                        throw DataContract.RaiseInvalidOperationException("Scene {0} can't be child of the main scene.", scene);

                    parent.AddDisconnectedChildScene(sceneInstance);
                }
            }
            else
            {
                // An empty ParentScene removes any earlier parent link.
                sceneInstance.ClearParent();
            }
        }

        // Add a transition to another scene.
        // We use this from the operation visitor.
        // @source: source scene 
        // @root: the bind scope of the element binding the event command, this is the BindScopeRoot to the hierarchy containing the event command.
        // @relative: the combination of our UI element relative and the source
        // @dataEventName: the event name that is the value of the event command.
        // @command: the value of the event command
        // @condition: any condition that is bound or was non-null for the original conditional command.
        private void AddToSceneTransition(
            Scene source, 
            ViewElement root, 
            string relativeTrigger, 
            string dataEventName, 
            Command command,
            CommandCondition condition,
            TransitionKind kind,
            string targetSceneId)
        {
            // Our path to this method in P1 was different than P2. Since we get a visit here from the Operation visitor
            // We were ignoring unresolved elements probably because of BindScope visitation or perhaps because of non-visual
            // State information. I didn't see bugs in changing this, so I did not change it. I still am not sure what happens to
            // Event commands for non-visual elements and their BindScopeRoots.
            if (InUndoRedo || GetViewElement(relativeTrigger, throwIfNotFound: false) != null)
            {
                // Unless this is an undo or redo, the transition is dropped without error when the
                // relative trigger names no known element.
                string trigger = GetTriggerPath(root, relativeTrigger);
                // Resurrection lets a transition point at a scene that sits in the graveyard; an
                // id found in neither map throws.
                var target = GetScene(targetSceneId, true, true);

                // The source instance may return null, and then no event is raised.
                var transition = AddToSceneTransition(source, root, trigger, dataEventName, command, condition, kind, target);
                if (transition != null)
                    NotifyTransitionAdded(transition);
            }
        }

        // Remove a transition to another scene.
        // We use this from the operation visitor.
        // @source: source scene
        // @root: the bind scope of the element binding the event command, this is the BindScopeRoot to the hierarchy containing the event command.
        // @relative: the combination of our UI element relative and the source
        // @trigger
        // @dataEventName: the event name that is the value of the event command.
        // @command: the value of the event command
        // @condition: any condition that is bound or was non-null for the original conditional command.
        private void RemoveToSceneTransition(
            Scene source, 
            ViewElement root, 
            string relativeTrigger, 
            string dataEventName,
            CommandCondition condition,
            TransitionKind kind,
            string targetSceneId)
        {
            // The last argument is true when the target id is no longer a live scene.
            string trigger = GetTriggerPath(root, relativeTrigger);
            var sceneInstance = GetSceneInstance(source);
            // A null result means nothing matched, so no event is raised.
            var item = sceneInstance.RemoveChildTransition(root, trigger, dataEventName, condition, kind, targetSceneId, !_scenesByName.ContainsKey(targetSceneId));

            if (item != null)
                NotifyTransitionRemoved(item);
        }

        // Add an action. The equivalent for 'AddToSceneTransition' handling everything except scenes.
        private void AddActionTransition(
            Scene source,
            ViewElement root,
            string relativeTrigger,
            string dataEventName,
            Command command,
            CommandCondition condition,
            TransitionKind kind,
            SceneInstance target)
        {
            // Same element-existence gate as AddToSceneTransition, applied to navigate, URL, back
            // and close actions.
            if (InUndoRedo || GetViewElement(relativeTrigger, throwIfNotFound: false) != null)
            {
                string trigger = GetTriggerPath(root, relativeTrigger);
                var sceneInstance = GetSceneInstance(source);
                var transition = sceneInstance.AddActionTransition(root, trigger, dataEventName, command, condition, kind, target);

                // Raised for every transition returned by the source instance, with no null check.
                NotifyTransitionAdded(transition);
            }
        }

        private void RemoveActionTransition(
            Scene source,
            ViewElement root,
            string relativeTrigger, 
            string dataEventName, 
            CommandCondition condition,
            TransitionKind kind)
        {
            // Action transitions have no target scene id, so null and false are passed to the
            // shared removal.
            string trigger = GetTriggerPath(root, relativeTrigger);
            var sceneInstance = GetSceneInstance(source);
            var item = sceneInstance.RemoveChildTransition(root, trigger, dataEventName, condition, kind, null, false);

            if (item != null)
                NotifyTransitionRemoved(item);
        }

        /// <summary>
        /// A trigger under the view's own bind scope control stays relative; under any other root
        /// it is prefixed with the root's Id through ObjectReference.Combine.
        /// </summary>
        private string GetTriggerPath(ViewElement root, string relativeTrigger)
        {
            if (root == View.BindScopeRoot.Control)
                return relativeTrigger;

            return ObjectReference.Combine(root.Id, relativeTrigger);
        }

        /// <summary>
        /// Order matters: register the id, leave the graveyard, map the instance, link it, map its
        /// key frames, and only then let the visitor find transitions that need those maps.
        /// </summary>
        private void AddScene(Scene scene)
        {
            // Throws if another live scene already uses this Id.
            _scenesByName.Add(scene.Id, scene);
            _sceneGraveyard.Remove(scene.Id);

            var sceneInstance = AddSceneMap(scene);
            // Non-throwing mode so a base or parent that is not yet live does not abort the add.
            SetSceneParentRelations(sceneInstance, throwExceptionIfParentNotFound: false);
            AddSceneKeyFrameMap(sceneInstance);

            // Runs after the key frames are mapped because the visitor's owner callbacks look up
            // key frame instances with a throwing call.
            _addVisitor.Visit(View, scene);

            // raise key frame events so clients can create the proper selectables 
            for (int i = 0; i < scene.KeyFrames.Count; i++)
                NotifyKeyFrameAdded(scene.KeyFrames[i], i);

            // Subscribers see the key frame events before the scene event.
            NotifySceneAdded(sceneInstance);
        }

        /// <summary>
        /// Maps the key frame before visiting its operations, for the same reason as in AddScene,
        /// and announces it last.
        /// </summary>
        private void AddKeyFrame(SceneInstance sceneInstance, KeyFrame keyFrame, int index)
        {
            AddKeyFrameMap(sceneInstance, keyFrame);
            _addVisitor.Visit(View, sceneInstance.Scene, keyFrame);
            NotifyKeyFrameAdded(keyFrame, index);
        }

        /// <summary>
        /// Searches live scenes first and the graveyard only when tryResurrect is set; returns null
        /// on a miss unless told to throw.
        /// </summary>
        private Scene GetScene(string id, bool throwIfNotFound, bool tryResurrect)
        {
            Scene scene;

            if (!_scenesByName.TryGetValue(id, out scene))
            {
                if (tryResurrect)
                    _sceneGraveyard.TryGetValue(id, out scene);
            }

            if (scene == null)
            {
                if (throwIfNotFound)
                    throw new ArgumentException(EX.NoSuchScene(id));
            }

            return scene;
        }

        /// <summary>
        /// Unlinks the scene, announces its key frames removed in reverse index order, moves it to
        /// the graveyard, and then removes its transitions through the visitor.
        /// </summary>
        private void RemoveScene(Scene scene)
        {
            var sceneInstance = GetSceneInstance(scene);

            // Removes the scene from its parent's children so the parent stops reporting it.
            if (sceneInstance.HasParent)
                sceneInstance.Parent.RemoveChildScene(scene);

            // Removes the reverse based-on link held by the base scene.
            if (sceneInstance.BasedOn != null)
                sceneInstance.BasedOn.RemoveBasedOnScene(sceneInstance);

            // remove key frames
            for (int i = scene.KeyFrames.Count - 1; i >= 0; i--)
            {
                var keyFrame = scene.KeyFrames[i];
                // Removing from the highest index down gives indices that stay valid, e.g. for
                // three key frames 2, 1, 0.
                RemoveKeyFrameMap(scene, keyFrame, i);
            }

            // After this the scene Id no longer resolves through the live map.
            RemoveSceneMap(scene);
            _removeVisitor.Visit(View, scene);

            // assert
            DataContract.Assert(sceneInstance.Transitions.All(t => t.IsDisconnected));
        }

        /// <summary>
        /// Records the key frame that owns an object; collections in collection-typed properties
        /// are recorded against their owner object instead.
        /// </summary>
        private void SetOwner(KeyFrame owner, DataObject element)
        {
            var keyFrameCollection = element as IDataCollection;
            if (keyFrameCollection != null && keyFrameCollection.OwnerObject != null && keyFrameCollection.OwnerProperty.Type.IsCollection)
            {
                SetOwner(owner, keyFrameCollection.OwnerObject);
                return;
            }

            // Set the owner if the owner is from a later key frame than has been recorded
            var ownerInstance = GetKeyFrameInstance(owner, throwExceptionIfNotFound: true);

            KeyFrameInstance ownedBy;
            // The recorded owner is kept when it is the same step or its scene is a descendant of
            // the new owner's scene; any other new owner replaces it.
            if (_ownerByObject.TryGetValue(element, out ownedBy) && (ownedBy == ownerInstance || ownerInstance.Scene.IsAncestorOf(ownedBy.Scene)))
                return;

            // Overwrites any earlier owner that the check above did not keep.
            _ownerByObject[element] = ownerInstance;
        }

        /// <summary>
        /// Routes a collection change by which collection changed; the first matching branch
        /// handles it and the rest are skipped.
        /// </summary>
        private void OnCollectionChanged(object sender, DataCollectionChangedEventArgs e)
        {
            // The sender must be an IDataCollection, otherwise the cast throws.
            var coll = (IDataCollection)sender;

            // handle structural changes
            if (coll == View.Scenes)
            {
                // scenes added/removed
                ApplySceneCollectionChanged(e);
            }
            else if (coll.OwnerProperty == Scene.KeyFramesProperty)
            {
                // steps added/removed
                var sceneInstance = GetSceneInstance((Scene)coll.OwnerObject);

                // Key frame changes require the owning scene to be mapped already.
                ApplyKeyFrameCollectionChanged(sceneInstance, e);
            }
            else if (coll.OwnerProperty == KeyFrame.OperationsProperty)
            {
                var keyFrame = (KeyFrame)coll.OwnerObject;
                // Operations of a key frame are visited with the key frame's own bind scope root.
                ApplyOperationsCollectionChanged(keyFrame, keyFrame.BindScopeRoot, e);
            }
            else if (coll.OwnerProperty == SceneCustomization.OperationsProperty)
            {
                var sceneCustomization = (SceneCustomization)coll.OwnerObject;
                // Customization operations are owned by the key frame that owns the parent
                // control, which also serves as the bind scope root.
                var parentElement = sceneCustomization.ParentControl;
                var owner = GetOwner(parentElement);
                ApplyOperationsCollectionChanged(owner, parentElement, e);
            }
            else if (coll.OwnerProperty == SharedControl.CustomizationsProperty)
            {
                var sharedControl = (SharedControl)coll.OwnerObject;
                // Changes to a shared control's customizations are applied with the shared control
                // as both owner source and root.
                var owner = GetOwner(sharedControl);
                ApplyOperationsCollectionChanged(owner, sharedControl, e);
            }
            else if (coll.OwnerProperty.IsEventCommand)
            {
                var commandProperty = ((DataEventCommandProperty)coll.OwnerProperty);
                var element = (ViewElement)coll.OwnerObject;
                // Event command changes need the element's owner key frame; a missing owner
                // throws.
                var owner = GetOwner(element, true);
                ApplyEventCommandCollectionChanged(owner, commandProperty, element, e);
            }
            else if (coll.OwnerProperty.IsUndoable && coll.OwnerObject is ViewElement)
            {
                // Handles undoable collections of elements, e.g. child lists, so commands on
                // elements moved in or out gain or lose their transitions.
                var element = (ViewElement)coll.OwnerObject;

                string triggerId = null;
                IBindScopeRoot currentBindScopeRoot = null;
                for (int i = 0; i < e.OldItems.Length; i++)
                {
                    var value = e.OldItems[i] as ViewElement;
                    if (value != null)
                    {
                        // The bind scope root and triggerId are computed once, from the first
                        // element found, and reused for the rest.
                        currentBindScopeRoot = currentBindScopeRoot ?? GetBindScopeRoot(element, out triggerId);

                        //We have to do this to get the parent element of the event command as well as
                        //the BindScopeRoot of that element.
                        var owner = GetOwner(value, true);
                        // Removed elements are visited under their own recorded owner key frame.
                        _removeVisitor.VisitNewElement(owner.Scene, owner, currentBindScopeRoot, triggerId, value);
                    }
                }// for

                KeyFrame parentKeyFrame = null;
                for (int i = 0; i < e.NewItems.Length; i++)
                {
                    var value = e.NewItems[i] as ViewElement;
                    if (value != null)
                    {
                        currentBindScopeRoot = currentBindScopeRoot ?? GetBindScopeRoot(element, out triggerId);

                        //We have to do this to get the parent element of the event command as well as
                        //the BindScopeRoot of that element.
                        parentKeyFrame = parentKeyFrame ?? GetOwner((DataObject)coll, true);
                        _addVisitor.VisitNewElement(parentKeyFrame.Scene, parentKeyFrame, currentBindScopeRoot, triggerId, value);
                    }
                }// for
            }

            // Changes in any other collection are ignored.
            return;
        }

        /// <summary>
        /// Handles single-property changes: dependency ids of operations, and undoable properties
        /// that hold elements.
        /// </summary>
        private void OnPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property == Operation.DependsOnIdsProperty)
            {
                var operation = ((Operation)sender);
                // Re-keys the operation from its old dependency ids to its new ones.
                RemoveDependentOperation((string[])e.OldValue, operation);
                AddDependentOperation((string[])e.NewValue, operation);

                var add = operation as Add;
                if (add != null)
                {
                    // An Add operation whose dependencies change also gets the triggers of its
                    // transitions rebuilt.
                    UpdateTransitionsTriggers(add);
                }
            }
            else if (e.Property.IsUndoable)
            {
                //This is the code path called when set.ExistingElement = true.
                //Note: this method handles setting event commands as well.
                var element = sender as ViewElement;
                if (element != null)
                {
                    string triggerId = null;
                    IBindScopeRoot bindScopeRoot = null;
                    var oldValue = e.OldValue as ViewElement;
                    if (oldValue != null)
                    {
                        // Transitions of the replaced element are removed under the key frame that
                        // owns it.
                        bindScopeRoot = GetBindScopeRoot(element, out triggerId);

                        //We have to do this to get the parent element of the event command as well as
                        //the BindScopeRoot of that element.
                        var owner = GetOwner(oldValue, true);
                        _removeVisitor.VisitNewElement(owner.Scene, owner, bindScopeRoot, triggerId, oldValue);
                    }
                    var newValue = e.NewValue as ViewElement;
                    if (newValue != null)
                    {
                        // The bind scope root is reused when the old value already computed it.
                        bindScopeRoot = bindScopeRoot ?? GetBindScopeRoot(element, out triggerId);

                        //We have to do this to get the parent element of the event command as well as
                        //the BindScopeRoot of that element.
                        var owner = GetOwner(element, true);
                        // The new value is visited under the owner of the element whose property
                        // changed.
                        _addVisitor.VisitNewElement(owner.Scene, owner, bindScopeRoot, triggerId, newValue);
                    }
                }
            }
        }

        /// <summary>
        /// Removals run before additions, so a scene replaced within one change is first retired
        /// and then registered again.
        /// </summary>
        private void ApplySceneCollectionChanged(DataCollectionChangedEventArgs e)
        {
            for (int i = 0; i < e.OldItems.Length; i++)
                RemoveScene((Scene)e.OldItems[i]);

            for (int i = 0; i < e.NewItems.Length; i++)
            {
                var scene = (Scene)e.NewItems[i];

                Scene existing;
                // A new item already live under its Id as the same instance is not added a second
                // time.
                if (!_scenesByName.TryGetValue(scene.Id, out existing) || existing != scene)
                    AddScene((Scene)e.NewItems[i]);
            }
        }

        private void ApplyKeyFrameCollectionChanged(SceneInstance sceneInstance, DataCollectionChangedEventArgs e)
        {
            for (int i = 0; i < e.OldItems.Length; i++)
                RemoveKeyFrame(sceneInstance.Scene, ((KeyFrame)e.OldItems[i]), e.OldStartingIndex + i);

            for (int i = 0; i < e.NewItems.Length; i++)
                AddKeyFrame(sceneInstance, ((KeyFrame)e.NewItems[i]), e.NewStartingIndex + i);
        }

        private void ApplyOperationsCollectionChanged(KeyFrame owner, IBindScopeRoot root, DataCollectionChangedEventArgs e)
        {
            for (int i = 0; i < e.OldItems.Length; i++)
            {
                var value = (Operation)e.OldItems[i];

                // Transitions are removed before subscribers are told about the removed operation.
                _removeVisitor.Visit(owner.Scene, owner, root, value);

                NotifyOperationRemoved(owner, value);
            }

            for (int i = 0; i < e.NewItems.Length; i++)
            {
                var value = (Operation)e.NewItems[i];

                // Ownership is recorded before the visit, so the operation itself resolves through
                // GetOwner afterwards.
                SetOwner(owner, value);

                _addVisitor.Visit(owner.Scene, owner, root, value);

                NotifyOperationAdded(owner, value);
            }
        }

        private void UnmapDependentOperation(Operation operation)
        {
            RemoveDependentOperation(operation.DependsOnIds, operation);
        }

        private void MapDependentOperation(Operation operation)
        {
            AddDependentOperation(operation.DependsOnIds, operation);
        }

        /// <summary>
        /// Unregisters the operation from each id and drops sets that become empty, so
        /// GetDependentOperations then falls back to an empty array.
        /// </summary>
        private void RemoveDependentOperation(IEnumerable<string> ids, Operation operation)
        {
            // unregister from previous ids
            foreach (var oldId in ids)
            {
                HashSet<Operation> operations;

                if (_dependentOperations.TryGetValue(oldId, out operations))
                {
                    operations.Remove(operation);

                    if (operations.Count == 0)
                        _dependentOperations.Remove(oldId);
                }
            }
        }

        /// <summary>
        /// Creates a set on the first use of an id; a repeated id adds the operation only once
        /// because it is a set.
        /// </summary>
        private void AddDependentOperation(IEnumerable<string> ids, Operation operation)
        {
            foreach (var newId in ids)
            {
                HashSet<Operation> operations;

                if (!_dependentOperations.TryGetValue(newId, out operations))
                {
                    operations = new HashSet<Operation>();
                    _dependentOperations.Add(newId, operations);
                }

                operations.Add(operation);
            }
        }

        private void ApplyEventCommandCollectionChanged(KeyFrame owner, DataEventCommandProperty commandProperty, ViewElement element, DataCollectionChangedEventArgs e)
        {
            string triggerId;
            // Trigger id and root are computed once for all commands in this change.
            var bindScopeRoot = GetBindScopeRoot(element, out triggerId);
            string @event = commandProperty.Event.Name;

            // schedule previous transitions for termination
            for (int i = 0; i < e.OldItems.Length; i++)
            {
                // Old commands remove their transitions before new commands add theirs, so a
                // replaced command never leaves two transitions.
                _removeVisitor.Visit(owner.Scene, owner, bindScopeRoot, triggerId, @event, (Command)e.OldItems[i]);
            }

            for (int i = 0; i < e.NewItems.Length; i++)
            {
                _addVisitor.Visit(owner.Scene, owner, bindScopeRoot, triggerId, @event, (Command)e.NewItems[i]);
            }
        }

        private void OnDataObjectAttached(object sender, DataObjectAttachedEventArgs e)
        {
            // The same mapping the constructor uses, so elements and operations attached later are
            // found like the initial ones.
            AddElementMap(e.Object);
        }

        private void OnDataObjectDetached(object sender, DataObjectDetachedEventArgs e)
        {
            var viewElement = e.Object as ViewElement;

            // Removes only the id key; an element detached and reattached gets a fresh entry from
            // the attach handler.
            if (viewElement != null)
                _viewElements.Remove(viewElement.Id);

            var operation = e.Object as Operation;

            // A detached operation stops being reported as a dependent of its ids.
            if (operation != null)
                UnmapDependentOperation(operation);
        }

        private void AddElementMap(DataObject dataObject)
        {
            var viewElement = dataObject as ViewElement;

            // Dictionary.Add throws if an element with the same Id is already mapped.
            if (viewElement != null)
                _viewElements.Add(viewElement.Id, viewElement);

            var operation = dataObject as Operation;

            if (operation != null)
                MapDependentOperation(operation);
        }

        private void AddToGraveyard(Scene scene)
        {
            // Throws on a scene Id that is already in the graveyard.
            _sceneGraveyard.Add(scene.Id, scene);
        }

        private SceneTransition AddToSceneTransition(Scene source, ViewElement root, string trigger, string dataEventName, Command command, CommandCondition condition, TransitionKind kind, Scene target)
        {
            // Both scenes must be mapped; an unmapped source or target throws.
            var sourceInstance = GetSceneInstance(source);
            var targetInstance = GetSceneInstance(target);
            var transition = sourceInstance.AddToSceneTransition(root, trigger, dataEventName, command, condition, kind, targetInstance);
            return transition;
        }

        /// <summary>
        /// All events below are raised synchronously from the document handlers, after the graph's
        /// own state has been updated.
        /// </summary>
        public event EventHandler<SceneGraphEventArgs> SceneAdded;

        public event EventHandler<SceneGraphEventArgs> SceneRemoved;

        public event EventHandler<SceneTransitionEventArgs> TransitionAdded;

        public event EventHandler<SceneTransitionEventArgs> TransitionRemoved;

        public event EventHandler<KeyFrameEventArgs> KeyFrameAdded;

        public event EventHandler<KeyFrameEventArgs> KeyFrameRemoved;

        public event EventHandler<KeyFrameChangedEventArgs> OperationAdded;

        public event EventHandler<KeyFrameChangedEventArgs> OperationRemoved;

        private void NotifySceneAdded(SceneInstance scene)
        {
            // Copies the delegate before the null check so an unsubscription between the check and
            // the call does not cause a null invocation.
            var handler = SceneAdded;
            if (handler != null)
                handler(this, new SceneGraphEventArgs(scene));
        }

        private void NotifySceneRemoved(SceneInstance scene)
        {
            var handler = SceneRemoved;
            if (handler != null)
                handler(this, new SceneGraphEventArgs(scene));
        }

        private void NotifyTransitionAdded(SceneTransition transition)
        {
            var handler = TransitionAdded;
            if (handler != null)
                handler(this, new SceneTransitionEventArgs(transition));
        }

        private void NotifyTransitionRemoved(SceneTransition transition)
        {
            var handler = TransitionRemoved;
            if (handler != null)
                handler(this, new SceneTransitionEventArgs(transition));
        }

        private void NotifyOperationAdded(KeyFrame keyFrame, Operation operation)
        {
            var handler = OperationAdded;
            if (handler != null)
                handler(this, new KeyFrameChangedEventArgs(keyFrame, operation, true));
        }

        private void NotifyOperationRemoved(KeyFrame keyFrame, Operation operation)
        {
            var handler = OperationRemoved;
            if (handler != null)
                handler(this, new KeyFrameChangedEventArgs(keyFrame, operation, false));
        }

        private void NotifyKeyFrameAdded(KeyFrame keyFrame, int index)
        {
            var handler = KeyFrameAdded;
            if (handler != null)
                handler(this, new KeyFrameEventArgs(keyFrame, index));
        }

        private void NotifyKeyFrameRemoved(KeyFrame keyFrame, Scene scene, int index)
        {
            // The event arguments also carry the scene and the key frame's former index.
            var handler = KeyFrameRemoved;
            if (handler != null)
                handler(this, new KeyFrameEventArgs(keyFrame, scene, index));
        }

        /// <summary>
        /// Rebuilds trigger paths of transitions created by an Add operation after its dependency
        /// ids change.
        /// </summary>
        private void UpdateTransitionsTriggers(Add add)
        {
            // When the added item is itself an event command, its transition's trigger becomes the
            // Add's target.
            if (add.Property.IsEventCommand)
            {
                var transition = GetTransitionForCommand(((Command)add.Item));
                if (transition != null)
                    transition.Trigger = add.Target;
            }
            else
            {
                var element = add.Item as ViewElement;
                if (element != null)
                {
                    // For an added element, each command found in its tree gets a trigger made
                    // from the target's scope plus the path from the element to the command's
                    // parent.
                    var targetScope = ObjectReference.GetScope(add.Target);
                    DataVisitor.Visit(element, (parent, prop, value) =>
                    {
                        // Calculated properties are not walked.
                        if (prop != null && prop.IsCalculated)
                        {
                            return VisitorAction.Skip;
                        }

                        if (prop != null && prop.IsEventCommand)
                        {
                            var cmd = value as Command;
                            if (cmd != null)
                            {
                                var transition = GetTransitionForCommand(cmd);
                                if (transition != null)
                                {
                                    var rel = ObjectReference.Build(element, cmd.ParentElement);
                                    transition.Trigger = ObjectReference.Combine(targetScope, rel);
                                }

                                // The walk stops at a command so nothing beneath it is visited.
                                return VisitorAction.Skip;
                            }
                        }

                        return VisitorAction.Continue;
                    });
                }
            }
        }

        /// <summary>
        /// Linear search over all live transitions; the first transition using the command
        /// instance, or for a conditional command the same inner command and condition, is
        /// returned.
        /// </summary>
        private SceneTransition GetTransitionForCommand(Command command)
        {
            var cond = command as ConditionalCommand;
            foreach (var transition in GetTransitions())
            {
                if (transition.Command != null)
                {
                    if (command == transition.Command || (cond != null && transition.Command == cond.Command && transition.Condition == cond.Condition))
                        return transition;
                }
            }

            return null;
        }

        /// <summary>
        /// Turns everything the visitor finds into ownership records and new transitions on the
        /// graph.
        /// </summary>
        private class AddSceneTransitionVisitor : SceneTransitionVisitor
        {
            private readonly SceneGraph _graph;

            public AddSceneTransitionVisitor(SceneGraph graph)
            {
                _graph = graph;
            }

            /// <summary>
            /// Scene lookups from the visitor throw on a miss and never consult the graveyard.
            /// </summary>
            protected override Scene GetScene(string id)
            {
                return _graph.GetScene(id, true, false);
            }

            protected override void OnOwnerFound(KeyFrame owner, DataObject dataObject)
            {
                _graph.SetOwner(owner, dataObject);
            }

            protected override void OnTransitionFound(Scene source, ViewElement root, string trigger, string eventName, Command command, CommandCondition condition, TransitionKind kind, string targetSceneId)
            {
                _graph.AddToSceneTransition(source, root, trigger, eventName, command, condition, kind, targetSceneId);
            }

            protected override void OnNavigateFound(Scene source, ViewElement root, string trigger, string eventName, Command command, CommandCondition condition, DocRef screen, string state)
            {
                // Navigation actions target a NavigateTarget built from the command, cast to
                // CommandNavigate.
                _graph.AddActionTransition(source, root, trigger, eventName, command, condition, TransitionKind.Navigate, new NavigateTarget(_graph, (CommandNavigate)command));
            }

            protected override void OnOpenUrlFound(Scene source, ViewElement root, string trigger, string eventName, Command command, CommandCondition condition, string url)
            {
                _graph.AddActionTransition(source, root, trigger, eventName, command, condition, TransitionKind.Url, new UrlTarget(_graph, url));
            }

            protected override void OnBackFound(Scene source, ViewElement root, string trigger, string eventName, Command command, CommandCondition condition)
            {
                _graph.AddActionTransition(source, root, trigger, eventName, command, condition, TransitionKind.Back, new BackTarget(_graph));
            }

            protected override void OnCloseFound(Scene source, ViewElement root, string trigger, string eventName, Command command, CommandCondition condition)
            {
                // Close actions use a BackTarget, the same target type as back actions, and differ
                // only in their kind.
                _graph.AddActionTransition(source, root, trigger, eventName, command, condition, TransitionKind.Close, new BackTarget(_graph));
            }
        }

        /// <summary>
        /// Mirror of the add visitor that removes transitions for what it finds.
        /// </summary>
        private class RemoveSceneTransitionVisitor : SceneTransitionVisitor
        {
            private readonly SceneGraph _graph;

            public RemoveSceneTransitionVisitor(SceneGraph graph)
            {
                _graph = graph;
            }

            protected override Scene GetScene(string id)
            {
                return _graph.GetScene(id, true, false);
            }

            /// <summary>
            /// Ownership records are kept when transitions are removed.
            /// </summary>
            protected override void OnOwnerFound(KeyFrame owner, DataObject dataObject)
            {
            }

            protected override void OnTransitionFound(Scene source, ViewElement root, string trigger, string eventName, Command command, CommandCondition condition, TransitionKind kind, string targetSceneId)
            {
                // Passes the target id through so the source scene can match the transition to
                // remove.
                _graph.RemoveToSceneTransition(source, root, trigger, eventName, condition, kind, targetSceneId);
            }

            protected override void OnNavigateFound(Scene source, ViewElement root, string trigger, string eventName, Command command, CommandCondition condition, DocRef screen, string state)
            {
                // Matches by trigger, event, condition and kind only; the navigation target does
                // not take part.
                _graph.RemoveActionTransition(source, root, trigger, eventName, condition, TransitionKind.Navigate);
            }

            protected override void OnOpenUrlFound(Scene source, ViewElement root, string trigger, string eventName, Command command, CommandCondition condition, string url)
            {
                // URL removals likewise ignore the URL itself.
                _graph.RemoveActionTransition(source, root, trigger, eventName, condition, TransitionKind.Url);
            }

            protected override void OnBackFound(Scene source, ViewElement root, string trigger, string eventName, Command command, CommandCondition condition)
            {
                // Back removals match on trigger, event, condition and the Back kind.
                _graph.RemoveActionTransition(source, root, trigger, eventName, condition, TransitionKind.Back);
            }

            protected override void OnCloseFound(Scene source, ViewElement root, string trigger, string eventName, Command command, CommandCondition condition)
            {
                // Close removals use the Close kind, so they never match back transitions.
                _graph.RemoveActionTransition(source, root, trigger, eventName, condition, TransitionKind.Close);
            }
        }
    }
}
