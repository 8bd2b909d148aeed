/*
 * Keeps an in-memory index of a View's scenes, key frames and command-driven transitions between
 * scenes, and answers queries such as paths, bases, owners, dependent operations and element
 * lookup by id. The constructor registers every scene and key frame, links each SceneInstance to
 * its base scene and parent scene, and creates the scope and dependent-operation trackers. It then
 * flags invalid operations and runs the add visitor over the whole view to discover transitions.
 * After Bind, document change events update the index incrementally: added or removed items pass
 * through AddSceneTransitionVisitor or RemoveSceneTransitionVisitor, which call back into the
 * graph, and public events report each change. Removed scenes stay in a graveyard so transitions
 * can still resolve them.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Models.Data.Visitors;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model;


namespace Infragistics.Prototypes.Model.Views.Interactions {
    public class SceneGraph {
        #region Fields

        private readonly SceneGraph _parentGraph;
        private readonly DataDocument _viewDocument;
        private readonly IViewContext _viewContext;
        private readonly IDataUndoManager _undoManager;
        private readonly AddSceneTransitionVisitor _addVisitor;
        private readonly RemoveSceneTransitionVisitor _removeVisitor;
        /// <summary>
        /// Live scenes keyed by scene Id; GetTransitions and GetTransitionsTo enumerate its values.
        /// RemoveScene also removes a key equal to the scene's Name.
        /// </summary>
        private readonly Dictionary<string, Scene> _scenesById;
        /// <summary>
        /// Graveyard of removed scenes keyed by Id. GetScene consults it only when tryResurrect is
        /// set, and AddScene takes a scene back out when it is re-added.
        /// </summary>
        private readonly Dictionary<string, Scene> _removedScenesById;
        /// <summary>
        /// A ConditionalWeakTable does not keep its keys alive, so an entry disappears once its
        /// Scene is collected. Entries are only added, never removed explicitly.
        /// </summary>
        private readonly ConditionalWeakTable<Scene, SceneInstance> _sceneInstances;
        private readonly ConditionalWeakTable<KeyFrame, KeyFrameInstance> _keyFrameInstances;
        /// <summary>
        /// Captured once in the constructor as a list and never recomputed afterwards.
        /// </summary>
        private readonly IEnumerable<Tuple<Scene, ViewElement, List<Operation>>> _invalidTemplateOperations;
        private readonly InstantiatedViewBuilder _viewBuilder;
        private readonly ChildGraphLoader _childGraphLoader;
        private readonly ScopeTracker _scopeTracker;
        private readonly ScreenPartInstanceNavigationTracker _screenPartInstanceNavigationTracker;
        private readonly DependentOperationTracker _dependentOperationTracker;
        /// <summary>
        /// Guards Bind and Unbind so document handlers are subscribed at most once and only removed
        /// when subscribed.
        /// </summary>
        private bool _isBound;

        #endregion // Fields

        #region Constructor

        public SceneGraph(View view)
            : this(view, viewContext: null) {
        }

        /// <summary>
        /// Reuses the document that already owns the view if there is one; otherwise gets or
        /// creates a document for it.
        /// </summary>
        public SceneGraph(View view, IViewContext viewContext)
            : this(DocumentTransactionManager.GetOwnerDocument(view) ?? DataDocument.GetOrCreate(view), viewContext) {
        }
        
        public SceneGraph(DataDocument viewDocument)
            : this(viewDocument, undoManager: null, viewContext: null) {
        }

        public SceneGraph(DataDocument viewDocument, IViewContext viewContext)
            : this(viewDocument, undoManager: null, viewContext: viewContext) {
        }

        public SceneGraph(DataDocument viewDocument, IDataUndoManager undoManager, IViewContext viewContext)
            : this(viewDocument, undoManager, viewContext, null) {
        }

        /// <summary>
        /// Used for nested graphs; the parent graph is stored, and no undo manager is passed.
        /// </summary>
        internal SceneGraph(View view, IViewContext viewContext, SceneGraph parentGraph)
            : this(DocumentTransactionManager.GetOwnerDocument(view) ?? DataDocument.GetOrCreate(view), null, viewContext, parentGraph) {
        }

        /// <summary>
        /// Scene and key-frame maps are filled in two passes. The first pass registers every scene
        /// id so that the second pass can resolve BasedOn and ParentScene ids no matter how the
        /// scenes are ordered. Any failure during the build, including an unknown base or parent
        /// id, is rethrown as InvalidViewDocumentException.
        /// </summary>
        private SceneGraph(DataDocument viewDocument, IDataUndoManager undoManager, IViewContext viewContext, SceneGraph parentGraph) {
            _parentGraph = parentGraph;
            _viewDocument = viewDocument;
            _scenesById = new Dictionary<string, Scene>();
            _removedScenesById = new Dictionary<string, Scene>();
            _removeVisitor = new RemoveSceneTransitionVisitor(this);
            _addVisitor = new AddSceneTransitionVisitor(this);
            _sceneInstances = new ConditionalWeakTable<Scene, SceneInstance>();
            _keyFrameInstances = new ConditionalWeakTable<KeyFrame, KeyFrameInstance>();
            _childGraphLoader = new ChildGraphLoader(this, viewContext);
            _viewBuilder = new InstantiatedViewBuilder(this, viewContext);
            _screenPartInstanceNavigationTracker = new ScreenPartInstanceNavigationTracker(this);
            // Screen-part navigation changes are re-raised as this graph's own TransitionAdded and
            // TransitionRemoved events.
            _screenPartInstanceNavigationTracker.TransitionAdded += (sender, e) => NotifyTransitionAdded(e.Transition);
            _screenPartInstanceNavigationTracker.TransitionRemoved += (sender, e) => NotifyTransitionRemoved(e.Transition);
            _undoManager = undoManager;
            _viewContext = viewContext;

            try {
                _invalidTemplateOperations = SceneEditorRemoveInvalidTransitions.GetInvalidTemplateOperations(View, true).ToList();

                // The main scene is enumerated ahead of the Scenes collection. Dictionary.Add
                // throws on a duplicate scene Id, which ends construction.
                foreach (Scene scene in View.Scenes.Prefix(View.MainScene)) {
                    _scenesById.Add(scene.Id, scene);
                    AddSceneMap(scene);
                }

                // In the default strict mode, SetSceneParentRelations looks ids up with the
                // dictionary indexer, so a BasedOn or ParentScene naming an unregistered scene
                // throws here.
                foreach (Scene scene in View.Scenes.Prefix(View.MainScene)) {
                    SceneInstance sceneInstance = GetSceneInstance(scene);
                    SetSceneParentRelations(sceneInstance);

                    for (int keyFrameIndex = 0; keyFrameIndex < scene.KeyFrames.Count; keyFrameIndex++) {
                        KeyFrame keyFrame = scene.KeyFrames[keyFrameIndex];
                        AddKeyFrameMap(sceneInstance, keyFrame);
                    }
                }

                // The trackers take the graph itself, so they are created only after the scene and
                // key-frame maps exist.
                _scopeTracker = new ScopeTracker(this);
                _dependentOperationTracker = new DependentOperationTracker(this, _scopeTracker);

                // Invalid flags are set before the view is visited. Passing false skips visiting
                // the newly invalid operations, because nothing has been added yet that would need
                // removing.
                ReloadInvalidOperations(false);
                _addVisitor.Visit(View);
            }
            catch (Exception ex) {
                throw new InvalidViewDocumentException(ex);
            }
        }
        #endregion

        #region Public API
        public event EventHandler<SceneGraphEventArgs> SceneAdded;
        public event EventHandler<SceneGraphEventArgs> SceneRemoved;
        public event EventHandler<SceneTransitionEventArgs> TransitionAdded;
        public event EventHandler<SceneTransitionEventArgs> TransitionRemoved;
        public event EventHandler<KeyFrameEventArgs> KeyFrameAdded;
        public event EventHandler<KeyFrameEventArgs> KeyFrameRemoved;
        public event EventHandler<KeyFrameChangedEventArgs> OperationAdded;
        public event EventHandler<KeyFrameChangedEventArgs> OperationRemoved;

        /// <summary>
        /// Throws if the view's DefaultScene has no registered instance.
        /// </summary>
        public SceneInstance RootScene {
            get { return GetSceneInstance(View.DefaultScene); }
        }

        public View View {
            get { return (View)_viewDocument.RootObject; }
        }

        public DataDocument ViewDocument {
            get { return _viewDocument; }
        }

        public IEnumerable<Tuple<Scene, ViewElement, List<Operation>>> InvalidTemplateOperations {
            get { return _invalidTemplateOperations; }
        }

        public bool TrackScreenPartTransitions {
            get { return _screenPartInstanceNavigationTracker.Enabled; }
            set { _screenPartInstanceNavigationTracker.Enabled = value; }
        }

        public bool SupportsSetScreenPartInstanceState { get; set; }

        internal IDataUndoManager UndoManager {
            get { return _undoManager;  }
        }

        /// <summary>
        /// Construction does not subscribe to document events, so changes made before Bind are not
        /// reflected in the graph. Calling Bind twice has no effect.
        /// </summary>
        public void Bind() {
            if (!_isBound) {
                _scopeTracker.Bind();
                _viewDocument.CollectionChanged += OnCollectionChanged;
                _viewDocument.PropertyChanged += OnPropertyChanged;
                _dependentOperationTracker.Bind();
                _screenPartInstanceNavigationTracker.Bind();
                _isBound = true;
            }
        }

        public void Unbind() {
            if (_isBound) {
                _scopeTracker.Unbind();
                _viewDocument.CollectionChanged -= OnCollectionChanged;
                _viewDocument.PropertyChanged -= OnPropertyChanged;
                _dependentOperationTracker.Unbind();
                _screenPartInstanceNavigationTracker.Unbind();
                _isBound = false;
            }
        }

        /// <summary>
        /// Only the last segment of the id is used, and it is resolved in the scope tracker's
        /// local-id table.
        /// </summary>
        public ViewElement GetLocalViewElement(string id) {
            string shortId = ObjectReference.GetId(id);
            return _scopeTracker.GetByLocalId(shortId);
        }

        /// <summary>
        /// The id is split into path segments and resolved from the first segment, possibly
        /// descending into screen-part child graphs; see the private overload.
        /// </summary>
        public ViewElement GetViewElement(string id, bool throwIfNotFound = true) {
            DataContract.NotNull(id, "id");
            int matches;
            string[] path = ObjectReference.SplitPath(id);
            var result = GetViewElement(path, 0, 0, out matches);
            if (result == null && throwIfNotFound) {
                throw DataContract.RaiseArgumentException("id", "View object not found");
            }
            return result;
        }

        public IEnumerable<Operation> GetInvalidOperations() {
            return _viewBuilder.InvalidOperations;
        }

        /// <summary>
        /// Throws an ArgumentException naming the scene's title, or returns null when
        /// throwExceptionIfNotFound is false.
        /// </summary>
        public SceneInstance GetSceneInstance(Scene scene, bool throwExceptionIfNotFound = true) {
            DataContract.NotNull(scene, "scene");
            SceneInstance result;
            if (!_sceneInstances.TryGetValue(scene, out result)) {
                if (throwExceptionIfNotFound) {
                    throw DataContract.RaiseArgumentException("scene", "No such scene '{0}'.", scene.Title);
                }
                else {
                    return null;
                }
            }
            return result;
        }

        public KeyFrameInstance GetKeyFrameInstance(KeyFrame keyFrame, bool throwExceptionIfNotFound = true) {
            DataContract.NotNull(keyFrame, "keyFrame");
            KeyFrameInstance result;
            if (!_keyFrameInstances.TryGetValue(keyFrame, out result)) {
                if (throwExceptionIfNotFound) {
                    throw DataContract.RaiseArgumentException("keyFrame", "No such keyframe {0}", keyFrame.Id);
                }
                else {
                    return null;
                }
            }
            return result;
        }

        /// <summary>
        /// The lookup goes through the source scene's instance, so an unregistered source scene
        /// throws before any transition is searched.
        /// </summary>
        public SceneTransition GetTransition(Scene sourceScene, string trigger, string eventName, CommandCondition condition = null) {
            DataContract.NotNull(sourceScene, "sourceScene");
            DataContract.NotNull(trigger, "trigger");
            DataContract.NotNull(eventName, "eventName");
            SceneInstance sceneInstance = GetSceneInstance(sourceScene);
            return sceneInstance.GetTransition(trigger, eventName, condition);
        }

        public SceneTransition GetTransition(Scene sourceScene, string trigger, DataEvent dataEvent, CommandCondition condition = null) {
            DataContract.NotNull(sourceScene, "sourceScene"); 
            DataContract.NotNull(trigger, "trigger");
            DataContract.NotNull(dataEvent, "dataEvent");
            SceneInstance sceneInstance = GetSceneInstance(sourceScene);
            return sceneInstance.GetTransition(trigger, dataEvent.Name, condition);
        }

        /// <summary>
        /// Screen-part navigations are left out unless includeScreenPartNavigations is true.
        /// </summary>
        public IEnumerable<SceneTransition> GetTransitionsFrom(Scene sourceScene, bool includeScreenPartNavigations = false) {
            DataContract.NotNull(sourceScene, "sourceScene");
            SceneInstance sceneInstance = GetSceneInstance(sourceScene);
            return sceneInstance.GetTransitions(includeScreenPartNavigations);
        }

        /// <summary>
        /// Spans every live scene and excludes screen-part navigations. The sequence is lazy and
        /// reflects the graph at the time it is enumerated.
        /// </summary>
        public IEnumerable<SceneTransition> GetTransitions() {
            return _scenesById.Values.Select(s => GetSceneInstance(s)).SelectMany(scene => scene.GetTransitions(false));
        }

        /// <summary>
        /// Yields the target scene of each disconnected transition; a scene reached by several such
        /// transitions appears once per transition.
        /// </summary>
        public IEnumerable<Scene> GetDisconnectedScenes() {
            return GetTransitions().Where(t => t.IsDisconnected).Select(t => t.TargetScene);
        }

        /// <summary>
        /// Linear scan over all transitions, comparing commands by reference; returns null if no
        /// transition uses the command.
        /// </summary>
        public SceneTransition GetTransition(Command command) {
            DataContract.NotNull(command, "command");
            foreach (SceneTransition transition in GetTransitions()) {
                if (transition.Command == command) {
                    return transition;
                }
            }
            return null;
        }

        public IEnumerable<Scene> GetScenesDependentOn(Scene sourceScene, bool recurse = true) {
            DataContract.NotNull(sourceScene, "sourceScene");
            SceneInstance sceneInstance = GetSceneInstance(sourceScene);
            return sceneInstance.GetDependentScenes(recurse).Select(s => s.Scene);
        }

        public IEnumerable<Scene> GetScenesBasedOn(Scene sourceScene, bool recurse) {
            DataContract.NotNull(sourceScene, "sourceScene");
            SceneInstance sceneInstance = GetSceneInstance(sourceScene);
            return sceneInstance.GetBasedOnScenes(recurse).Select(s => s.Scene);
        }

        public IEnumerable<KeyFrame> GetKeyFramesAfter(KeyFrame keyFrame) {
            DataContract.NotNull(keyFrame, "keyFrame");
            return GetKeyFramesFromTo(keyFrame, null);
        }

        public IEnumerable<Operation> GetOperationsAfter(KeyFrame keyFrame) {
            DataContract.NotNull(keyFrame, "keyFrame");
            return GetOperationsFromTo(keyFrame, null);
        }

        public IEnumerable<Operation> GetOperationsTo(KeyFrame keyFrame) {
            DataContract.NotNull(keyFrame, "keyFrame");
            return GetOperationsFromTo(null, keyFrame);
        }

        public bool HasScene(string id) {
            return GetScene(id, false) != null;
        }

        public Scene GetScene(string id, bool throwIfNotFound = true) {
            DataContract.NotNull(id, "id");
            return GetScene(id, throwIfNotFound, false);
        }

        public View GetViewAtScene(Scene scene) {
            return _viewBuilder.GetViewAtScene(scene);
        }

        public View GetViewAtKeyFrame(KeyFrame keyFrame) {
            return _viewBuilder.GetViewAtKeyFrame(keyFrame);
        }

        /// <summary>
        /// Walks the Parent chain upward, then reverses the list so the root comes first. For C,
        /// child of B, child of A: the result is [A, B], or [A, B, C] with includeTarget.
        /// </summary>
        public IList<Scene> GetPathTo(Scene target, bool includeTarget = false) {
            DataContract.NotNull(target, "target");
            SceneInstance current = GetSceneInstance(target);
            var path = new List<Scene>();
            if (!includeTarget) {
                current = current.Parent;
            }
            while (current != null) {
                path.Add(current.Scene);
                current = current.Parent;
            }
            path.Reverse();
            return path;
        }

        /// <summary>
        /// The first key frame of the default scene has no predecessor. Any other key frame returns
        /// the previous frame in its own scene, and a scene's first key frame returns the last key
        /// frame of its base scene, which must exist.
        /// </summary>
        public KeyFrame GetKeyFrameBefore(KeyFrame target) {
            DataContract.Requires(target.Scene != null);
            
            if (target == View.DefaultScene.KeyFrames[0]) {
                return null;
            }

            int targetIndex = target.Scene.KeyFrames.IndexOf(target);
            if (targetIndex > 0) {
                return target.Scene.KeyFrames[targetIndex - 1];
            }

            SceneInstance targetSceneInstance = GetSceneInstance(target.Scene);
            return targetSceneInstance.BasedOnScene.Scene.KeyFrames.Last();
        }

        /// <summary>
        /// Yields every key frame of the base scenes, then the target scene's frames up to the
        /// target. A target at index 2 contributes frames 0 to 2 with includeTarget, or 0 and 1
        /// without it.
        /// </summary>
        public IEnumerable<KeyFrame> GetBasedOnPathTo(KeyFrame target, bool includeTarget = true) {
            DataContract.NotNull(target, "target");
            return this.GetBasedOnPathTo(target.Scene, false).SelectMany(s => s.Scene.KeyFrames) 
                .Concat(target.Scene.KeyFrames.Take(includeTarget ? target.Index + 1 : target.Index));
        }

        public IEnumerable<SceneInstance> GetBasedOnPathTo(Scene target, bool includeTarget = false) {
            DataContract.NotNull(target, "target");
            SceneInstance sceneInstance = GetSceneInstance(target);
            return GetBasedOnPathTo(sceneInstance, includeTarget, new HashSet<SceneInstance>());
        }

        /// <summary>
        /// A lazy iterator, so the cycle exception surfaces during enumeration rather than at the
        /// call. Base scenes come first and the target comes last. An applied scene merges the
        /// paths of its parent and its BasedOn with Union, which drops duplicates; each of those
        /// paths gets its own seen set. A plain scene follows the BasedOnScene chain and shares one
        /// set along it.
        /// </summary>
        private static IEnumerable<SceneInstance> GetBasedOnPathTo(SceneInstance target, bool includeTarget, HashSet<SceneInstance> seen) {
            if (!seen.Add(target)) {
                throw new InvalidOperationException("Cycle detected on based on path");
            }

            if (target.IsAppliedScene) {
                IEnumerable<SceneInstance> parentPath = GetBasedOnPathTo(target.Parent, true, new HashSet<SceneInstance>());
                IEnumerable<SceneInstance> basedOnPath = GetBasedOnPathTo(target.BasedOn, true, new HashSet<SceneInstance>());
                foreach (SceneInstance child in parentPath.Union(basedOnPath)) {
                    yield return child;
                }
            }
            else if (target.BasedOnScene != null) {
                foreach (SceneInstance child in GetBasedOnPathTo(target.BasedOnScene, true, seen)) {
                    yield return child;
                }
            }
            
            if (includeTarget) {
                yield return target;
            }
        }

        /// <summary>
        /// A leaf is any scene in View.Scenes whose instance has no child scenes.
        /// </summary>
        public IEnumerable<Scene> GetLeafScenes() {
            foreach (SceneInstance sceneInstance in View.Scenes.Select(s => GetSceneInstance(s)).Where(s => !s.HasChildScenes)) {
                yield return sceneInstance.Scene;
            }
        }

        /// <summary>
        /// Each scene's ancestors plus itself are turned into a root-first array, and
        /// commonAncestorCount tracks the index of the deepest entry all arrays share. For [R, A,
        /// B] and [R, A, C] the index drops from 2 to 1 and the result is A. An index of -1 means
        /// there is no shared root, and empty input returns null.
        /// </summary>
        public Scene GetCommonBase(IEnumerable<Scene> scenes) {
            List<SceneInstance> bases = scenes.Select(s => GetSceneInstance(s)).ToList();
            if (bases.Count == 0) {
                return null;
            }

            SceneInstance[] commonAncestors = null;
            int commonAncestorCount = 0;
            foreach (SceneInstance current in bases) {
                var pathToRoot = current.GetAncestors().Prefix(current).ToArray();
                Array.Reverse(pathToRoot);
                if (commonAncestors == null) {
                    commonAncestors = pathToRoot;
                    commonAncestorCount = commonAncestors.Length - 1;
                }
                else {
                    for (int i = 0; i < commonAncestorCount + 1; i++) {
                        if (i == pathToRoot.Length || pathToRoot[i] != commonAncestors[i]) {
                            commonAncestorCount = i - 1;
                            continue;
                        }
                    }
                }
            }

            return commonAncestorCount == -1 ? null : commonAncestors[commonAncestorCount].Scene;
        }

        /// <summary>
        /// Tries the longest prefix of the path first, then shorter ones. For a.b.c it asks for the
        /// owner key frame of a.b.c, then a.b, then a. The loop stops at the first prefix with no
        /// element; when throwIfNotFound is true, GetViewElement throws there instead.
        /// </summary>
        public KeyFrame GetOwner(string id, bool throwIfNotFound = true) {
            string[] path = ObjectReference.SplitPath(id);
            for (int i = path.Length - 1; i >= 0; i--) {
                ViewElement owner = GetViewElement(ObjectReference.CombinePath(path, 0, i + 1), throwIfNotFound);
                if (owner == null) {
                    break;
                }
                KeyFrame keyFrame = GetOwner(owner, throwIfNotFound: false);
                if (keyFrame != null) {
                    return keyFrame;
                }
            }
            if (throwIfNotFound) {
                throw DataContract.RaiseArgumentException("id", "Owner not found for ID '{0}'", id);
            }
            return null;
        }

        public KeyFrame GetOwner(DataObject element, bool throwIfNotFound = true) {
            return _scopeTracker.GetOwner(element, throwIfNotFound);
        }

        /// <summary>
        /// Matches target scenes by Id, not by reference, and includes disconnected transitions
        /// alongside ordinary to-scene ones.
        /// </summary>
        public IEnumerable<SceneTransition> GetTransitionsTo(Scene targetScene) {
            foreach (var scene in _scenesById) {
                SceneInstance instance = GetSceneInstance(scene.Value);
                foreach (SceneTransition transition in instance.GetTransitions(false)) {
                    if (transition.IsToScene || transition.IsDisconnected) {
                        if (transition.Target.Scene.Id == targetScene.Id) {
                            yield return transition;
                        }
                    }
                }
            }
        }

        public bool IsAncestorOf(Scene ancestor, Scene child) {
            DataContract.NotNull(ancestor, "ancestor");
            DataContract.NotNull(child, "child");
            return GetSceneInstance(ancestor).IsAncestorOf(GetSceneInstance(child));
        }

        /// <summary>
        /// Within one scene, a key frame counts as an ancestor when its index is lower; across
        /// scenes, the answer comes from scene ancestry.
        /// </summary>
        public bool IsAncestorOf(KeyFrame keyFrame1, KeyFrame keyFrame2) {
            if (keyFrame1.Scene == keyFrame2.Scene) {
                var scene = keyFrame1.Scene;
                return scene.KeyFrames.IndexOf(keyFrame1) < scene.KeyFrames.IndexOf(keyFrame2);
            }
            return IsAncestorOf(keyFrame1.Scene, keyFrame2.Scene);
        }

        public bool IsBaseOf(Scene sceneBase, Scene scene) {
            return GetSceneInstance(sceneBase).IsBaseOf(GetSceneInstance(scene));
        }

        /// <summary>
        /// A transition is shared when it has a target scene that is neither the root scene nor
        /// exclusive.
        /// </summary>
        public bool IsSharedTransition(SceneTransition transition) {
            DataContract.NotNull(transition, "transition");
            return transition.TargetScene != null && !transition.TargetScene.IsRootScene && !transition.TargetScene.IsExclusive;
        }

        public Task<SceneGraph> GetChildGraph(ScreenPartInstance screenPartInstance) {
            DataContract.NotNull(screenPartInstance, "screenPartInstance");
            return _childGraphLoader.GetChildGraph(screenPartInstance);
        }

        /// <summary>
        /// An operation is invalid if it is flagged as an invalid template operation or if the view
        /// builder reports it as invalid.
        /// </summary>
        public bool IsInvalid(Operation operation) {
            DataContract.NotNull(operation, "operation");
            return operation.IsTemplateInvalidOperation || _viewBuilder.IsInvalid(operation);
        }

        public IEnumerable<SceneTransition> GetScreenPartInstanceNavigations(ScreenPartInstance screenPartInstance) {
            return _screenPartInstanceNavigationTracker.GetScreenPartInstanceNavigations(screenPartInstance);
        }

        /// <summary>
        /// Navigations are invalidated for every screen-part instance whose child graph was
        /// dropped. The invalid operations are then reloaded, with visiting, so transitions follow
        /// the new validity.
        /// </summary>
        public void InvalidateChildGraph(params DocRef[] screenPartRefs) {
            foreach (DocRef screenPartRef in screenPartRefs) {
                foreach (ScreenPartInstance screenPartInstance in _childGraphLoader.InvalidateChildGraph(screenPartRef)) {
                    _screenPartInstanceNavigationTracker.InvalidateScreenPartInstanceNavigations(screenPartInstance);
                }
            }

            ReloadInvalidOperations(true);
        }

        /// <summary>
        /// The dependent key-frame set is built lazily, once per call. It covers the start scene
        /// followed by every scene based on it, with the first startKeyFrameIndex frames skipped;
        /// those are the start scene's frames before the start frame. With start index 2 in a scene
        /// of four frames, frames 0 and 1 are protected and everything else may lose operations.
        /// </summary>
        public void RemoveDependentOperations(IEnumerable<string> ids, KeyFrame startKeyFrame, bool ignoreRemove) {
            DataContract.NotNull(ids, "ids");
            DataContract.NotNull(startKeyFrame, "startKeyFrame");
            Scene scene = startKeyFrame.Scene;
            var keyFrames = scene.KeyFrames;
            int startKeyFrameIndex = keyFrames.IndexOf(startKeyFrame);
            HashSet<KeyFrame> dependentKeyFrames = null;
            
            foreach (string id in ids) {
                // Takes a snapshot with ToList because removing operations inside the loop can
                // change what the tracker returns.
                foreach (var operation in _dependentOperationTracker.GetDependentOperations(id).ToList()) {
                    SharedControl customControl;
                    KeyFrame containingKeyFrame;
                    // An operation stored among a shared control's customizations is owned by that
                    // control's key frame and is removed from the control's Customizations instead
                    // of a key-frame list.
                    if (operation.ParentProperty == SharedControl.CustomizationsProperty) {
                        customControl = (SharedControl)operation.ParentElement;
                        containingKeyFrame = GetOwner(customControl, throwIfNotFound: false);
                    }
                    else {
                        customControl = null;
                        containingKeyFrame = operation.KeyFrame;
                    }

                    if (dependentKeyFrames == null) {
                        IEnumerable<Scene> dependentScenes = GetScenesBasedOn(scene, recurse: true).Prefix(scene);
                        dependentKeyFrames = new HashSet<KeyFrame>(dependentScenes.SelectMany(s => s.KeyFrames).Skip(startKeyFrameIndex));
                    }

                    // We can't remove a key frame that we don't have access to.
                    if (dependentKeyFrames.Contains(containingKeyFrame)) { 
                        // With ignoreRemove set, a Remove operation in the start key frame whose
                        // own dependency, qualified by its scope, equals the current id is kept.
                        if (ignoreRemove && containingKeyFrame == startKeyFrame && operation.OperationType == OperationType.Remove) {
                            var dependsOnIds = operation.DependsOnIds;
                            if (dependsOnIds.Any(dependOnId => ObjectReference.Combine(_scopeTracker.GetScope(operation), dependOnId) == id)) {
                                continue;
                            }
                        }

                        if (customControl != null) {
                            customControl.Customizations.Remove(operation);
                        }
                        else {
                            containingKeyFrame.Operations.Remove(operation);
                        }

                        // Removing an Add cascades: operations that depend on the elements it
                        // introduced are removed too, recursively.
                        if (operation.OperationType == OperationType.Add) {
                            RemoveDependentOperations((Views.Operations.Add)operation, containingKeyFrame);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the qualified and template-wildcard ids of every ViewElement in the added
        /// item's object tree, then removes the operations that depend on them, starting at
        /// keyFrame.
        /// </summary>
        public void RemoveDependentOperations(Views.Operations.Add add, KeyFrame keyFrame) {
            DataContract.NotNull(add, "add");
            DataContract.NotNull(keyFrame, "keyFrame");
            var element = add.Item as ViewElement;
            if (element != null) {
                IEnumerable<string> ids = element.GetObjects().OfType<ViewElement>().SelectMany(e => GetAffectedIds(e));
                RemoveDependentOperations(ids, keyFrame, false);
            }
        }

        #endregion // Public API

        #region Implementation

        /// <summary>
        /// Resolves a path one round at a time. A local lookup consumes one segment, and a
        /// screen-part instance switches the lookup into its child graph for the remaining
        /// segments. If the child graph cannot resolve them, the lookup falls back to this graph at
        /// the advanced position. For [part1, button], part1 is found locally, then button in
        /// part1's child graph. matchCount is the number of segments consumed; the result is the
        /// element at the last segment, or null.
        /// </summary>
        private ViewElement GetViewElement(string[] path, int offset, int pos, out int matchCount) {
            SceneGraph currentScreenPartGraph = null;
            bool isScreenPartInstance = false;

            int recordedPos = (offset + pos);
            int current = recordedPos;
            ViewElement result;
            do {
                int localMathCount;
                if (currentScreenPartGraph != null) {
                    result = currentScreenPartGraph.GetViewElement(path, current, 0, out localMathCount);
                    if (result == null) {
                        result = GetViewElementLocal(path, offset, (current - offset) + (localMathCount), ref currentScreenPartGraph, out isScreenPartInstance);
                        localMathCount = (result == null) ? localMathCount : localMathCount + 1;
                    }
                }
                else if (!isScreenPartInstance) {
                    result = GetViewElementLocal(path, offset, (current - offset), ref currentScreenPartGraph, out isScreenPartInstance);
                    localMathCount = (result == null) ? 0 : 1;
                }
                else {
                    result = null;
                    localMathCount = 0;
                }
                current += localMathCount;
            } while (result != null && current < path.Length);

            matchCount = current - recordedPos; 
            return result;
        }

        /// <summary>
        /// Finds the segment by local id, then requires the element's scope to match the path
        /// segments before it. If the scopes differ, the element is accepted only inside an owning
        /// template whose scope is a prefix of the element's scope and matches the start of the
        /// path.
        /// </summary>
        private ViewElement GetViewElementLocal(string[] path, int offset, int pos, ref SceneGraph currentScreenPartGraph, out bool isScreenPartInstance) {
            int current = offset + pos;
            var result = GetViewElement(path[current], ref currentScreenPartGraph, out isScreenPartInstance);
            if (result != null) {
                string scope = _scopeTracker.GetScope(result, throwIfNotFound: true);
                if (!ObjectReference.MatchPath(scope, path, offset, current - offset)) {
                    Template owner = GetTemplateOwner(result);
                    if (owner == null) {
                        result = null;
                    }
                    else {
                        string ownerScope = _scopeTracker.GetScope(owner, throwIfNotFound: true);
                        int ownerScopeLength = ObjectReference.PathLength(ownerScope);
                        if (ownerScope == scope) {
                            return result;
                        }
                        if (!scope.StartsWith(ownerScope)) {
                            result = null;
                        }
                        else if (!ObjectReference.MatchPath(ownerScope, path, offset, Math.Min(ownerScopeLength, path.Length))) {
                            result = null;
                        }
                        else {
                            // Counts the nested templates that share the owner's scope. Each one
                            // may add one segment after the owner scope, so the match is retried
                            // after skipping 1 to templateLength segments, and fails if none fits
                            // or the path runs out.
                            int templateLength = 0;
                            Template current2 = owner;
                            do {
                                ++templateLength;
                                current2 = GetTemplateOwner(current2);
                            } while (current2 != null && _scopeTracker.GetScope(current2, throwIfNotFound: true) == ownerScope);

                            for (int i = 1; i <= templateLength; ++i) {
                                int offset2 = ownerScopeLength + i + offset;
                                int count2 = current - offset2;
                                if (offset2 + count2 > path.Length) {
                                    result = null;
                                    break;
                                }

                                if (ObjectReference.MatchPath(scope, ownerScopeLength, path, offset2, count2)) {
                                    break;
                                }

                                if (i == templateLength) {
                                    result = null;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Covers the three places an operation can live. Anything else throws
        /// InvalidOperationException.
        /// </summary>
        private KeyFrame GetOwner(Operation operation) {
            if (operation.ParentProperty == KeyFrame.OperationsProperty) {
                return operation.KeyFrame;
            }
            if (operation.ParentProperty == SharedControl.CustomizationsProperty) {
                return GetOwner(operation.ParentElement, throwIfNotFound: true); 
            }
            if (operation.ParentProperty == SceneCustomization.OperationsProperty) {
                return GetOwner(operation.ParentElement.ParentElement, throwIfNotFound: true);
            }
            throw DataContract.RaiseInvalidOperationException("Invalid operation type.");
        }

        private IEnumerable<Operation> GetOperationsFromTo(KeyFrame source, KeyFrame target) {
            return GetKeyFramesFromTo(source, target).SelectMany(k => k.Operations);
        }

        /// <summary>
        /// With no target, yields the frames after source in its scene, then every frame of scenes
        /// based on it. With a target, walks the base path and the target scene up to the target,
        /// skipping everything up to and including source. For base frames [b0, b1], target frames
        /// [t0, t1, t2], target t1 and source b1, the result is t0, t1.
        /// </summary>
        private IEnumerable<KeyFrame> GetKeyFramesFromTo(KeyFrame source, KeyFrame target) {
            DataContract.Requires(source != null || target != null);

            if (target == null) {
                IDataCollection<KeyFrame> keyFrames = source.Scene.KeyFrames;
                int sourceIndex = keyFrames.IndexOf(source);
                IEnumerable<Scene> sourceDependentScenes = GetScenesBasedOn(source.Scene, recurse: true);
                IEnumerable<KeyFrame> keyFramesAfter = keyFrames.Skip(sourceIndex + 1);
                foreach (KeyFrame keyFrame in keyFramesAfter.Concat(sourceDependentScenes.SelectMany(s => s.KeyFrames))) {
                    yield return keyFrame;
                }
            }
            else {
                IEnumerable<KeyFrame> targetNotDependentKeyFrames = target.Scene.KeyFrames.TakeWhile(k => k != target).Concat(new[] { target });
                bool sourceFound = source == null;
                IEnumerable<SceneInstance> dependsOn = GetBasedOnPathTo(target.Scene, includeTarget: false);
                foreach (KeyFrame keyFrame in dependsOn.SelectMany(i => i.Scene.KeyFrames).Concat(targetNotDependentKeyFrames)) {
                    if (sourceFound) {
                        yield return keyFrame;
                    }
                    else {
                        sourceFound = keyFrame == source;
                    }
                }
            }
        }

        /// <summary>
        /// A screen-part instance has its child graph fetched synchronously from the loader's task,
        /// and the caller is told to continue in that graph.
        /// </summary>
        private ViewElement GetViewElement(string id, ref SceneGraph currentGraph, out bool isScreenPartInstance) {
            isScreenPartInstance = false;
            ViewElement local = _scopeTracker.GetByLocalId(id);
            if (local != null) {
                var childScreenPart = local as ScreenPartInstance;
                if (childScreenPart != null) {
                    currentGraph = TaskEx.WaitAndGet(GetChildGraph(childScreenPart));
                    isScreenPartInstance = true;
                }
            }
            return local;
        }

        /// <summary>
        /// Climbs visual parents, falling back to the nearest ViewElement ancestor in the document
        /// when there is no visual parent. Returns the first Template that has a TemplateOwner, or
        /// null when the climb reaches the View.
        /// </summary>
        private Template GetTemplateOwner(ViewElement viewElement) {
            DataContract.NotNull(viewElement, "viewElement");
            ViewElement current = viewElement;
            do {
                ViewElement parent = current.GetVisualParent();
                if (parent == null) {
                    if (current is View) {
                        return null;
                    }
                    parent = ViewDocument.GetAncestors<ViewElement>(current).FirstOrDefault();
                }
                var owner = parent as Template;
                if (owner != null && owner.TemplateOwner != null) {
                    return owner;
                }
                current = parent;
            } while (current != null);
            return null;
        }

        /// <summary>
        /// Strict mode, used during construction, resolves ids with the dictionary indexer and
        /// throws on unknown ids. Lenient mode, used for added scenes, keeps the current link when
        /// the id is unknown and clears it first when it points at a different scene. An empty
        /// BasedOn or ParentScene clears that link. The main scene can be neither a base nor a
        /// parent.
        /// </summary>
        private void SetSceneParentRelations(SceneInstance sceneInstance, bool throwExceptionIfParentNotFound = true) {
            Scene scene = sceneInstance.Scene;
            if (!string.IsNullOrEmpty(scene.BasedOn)) {
                SceneInstance baseSceneInstance;
                if (throwExceptionIfParentNotFound) {
                    baseSceneInstance = GetSceneInstance(_scenesById[scene.BasedOn]);
                }
                else {
                    baseSceneInstance = sceneInstance.BasedOn;
                    Scene baseScene;
                    if (_scenesById.TryGetValue(scene.BasedOn, out baseScene)) {
                        if (baseSceneInstance != null && baseSceneInstance.Scene != baseScene) {
                            sceneInstance.ClearBasedOn();
                        }
                        baseSceneInstance = GetSceneInstance(baseScene);
                    }
                }

                // A scene can have only one base. This fires when the instance already has a
                // different base that was not cleared above.
                if (baseSceneInstance != null && sceneInstance.BasedOn != null && sceneInstance.BasedOn != baseSceneInstance) {
                    throw DataContract.RaiseInvalidOperationException("Can't set both '{0}' and '{1}' as base states of state '{2}'", 
                        sceneInstance.BasedOn.Scene.Id, baseSceneInstance.Scene.Id, scene.Id);
                }

                if (baseSceneInstance != null) {
                    if (baseSceneInstance.Scene == View.MainScene) {
                        throw DataContract.RaiseInvalidOperationException("Scene {0} can't be based on the main scene.", scene);
                    }
                    baseSceneInstance.AddBasedOnScene(sceneInstance);
                }
            }
            else {
                sceneInstance.ClearBasedOn();
            }

            if (!string.IsNullOrEmpty(scene.ParentScene)) {
                SceneInstance parentSceneInstance;                
                if (throwExceptionIfParentNotFound) {
                    parentSceneInstance = GetSceneInstance(_scenesById[scene.ParentScene]);                    
                }
                else {
                    parentSceneInstance = sceneInstance.Parent;
                    Scene parentScene;
                    if (_scenesById.TryGetValue(scene.ParentScene, out parentScene)) {
                        if (parentSceneInstance != null && parentSceneInstance.Scene != parentScene) {
                            sceneInstance.ClearParent();
                        }
                        parentSceneInstance = GetSceneInstance(parentScene);
                    }
                }

                // A scene can have only one parent, so an existing parent that differs and was not
                // cleared is rejected.
                if (parentSceneInstance != null && sceneInstance.Parent != null && sceneInstance.Parent != parentSceneInstance) {
                    throw DataContract.RaiseInvalidOperationException("Can't set both '{0}' and '{1}' as parents of state '{2}'",
                        sceneInstance.Parent.Scene.Id, parentSceneInstance.Scene.Id, scene.Id);
                }

                if (parentSceneInstance != null) {
                    if (parentSceneInstance.Scene == View.MainScene) {
                        throw DataContract.RaiseInvalidOperationException("Scene {0} can't be child of the main scene.", scene);
                    }
                    parentSceneInstance.ReconnectChildScene(sceneInstance);
                }
            }
            else {
                sceneInstance.ClearParent();
            }
        }

        /// <summary>
        /// tryResurrect lets the target resolve from the graveyard; if it is in neither dictionary,
        /// this throws. No event is raised when the source instance reports no change.
        /// </summary>
        private void AddToSceneTransition(Scene source, string trigger, string dataEventName, Command command, CommandCondition condition, TransitionKind kind, string targetSceneId) {
            GetOwner(command);
            Scene target = GetScene(targetSceneId, true, tryResurrect: true);
            SceneTransition change = AddToSceneTransition(source, trigger, dataEventName, command, condition, kind, target);
            if (change != null) {
                NotifyTransitionAdded(change);
            }
        }
        /// <summary>
        /// The target is looked up in the graveyard only when it is no longer a live scene.
        /// </summary>
        private void RemoveToSceneTransition(Scene source, string relativeTrigger, string dataEventName, Command command, CommandCondition condition, TransitionKind kind, string targetSceneId) {
            string trigger = GetTriggerPath(command, relativeTrigger);
            SceneInstance sceneInstance = GetSceneInstance(source);
            bool tryResurrect = !_scenesById.ContainsKey(targetSceneId);
            SceneTransition change = sceneInstance.RemoveChildTransition(trigger, dataEventName, condition, kind, targetSceneId, tryResurrect);
            if (change != null) {
                NotifyTransitionRemoved(change);
            }
        }
        /// <summary>
        /// Action transitions always produce a change, which is asserted before TransitionAdded is
        /// raised.
        /// </summary>
        private void AddActionTransition(Scene source, string relativeTrigger, string dataEventName, Command command, CommandCondition condition, TransitionKind kind, SceneInstance target) {
            string trigger = GetTriggerPath(command, relativeTrigger);
            GetOwner(command);
            SceneInstance sceneInstance = GetSceneInstance(source);
            SceneTransition change = sceneInstance.AddActionTransition(trigger, dataEventName, command, condition, kind, target);
            DataContract.Assert(change != null);
            NotifyTransitionAdded(change);
        }

        private void RemoveActionTransition(Scene source, string relativeTrigger, string dataEventName, Command command, CommandCondition condition, TransitionKind kind) {
            string trigger = GetTriggerPath(command, relativeTrigger);
            SceneInstance sceneInstance = GetSceneInstance(source);
            SceneTransition change = sceneInstance.RemoveChildTransition(trigger, dataEventName, condition, kind, null, false);
            if (change != null) {
                NotifyTransitionRemoved(change);
            }
        }

        /// <summary>
        /// Keeps only the last segment of the relative trigger and combines it with the scope of
        /// the command, giving a trigger id qualified by the command's scope.
        /// </summary>
        private string GetTriggerPath(Command command, string relativeTrigger) {
            string scope = _scopeTracker.GetScope(command, throwIfNotFound: true);
            string localId = ObjectReference.GetId(relativeTrigger);
            return ObjectReference.Combine(scope, localId);
        }

        #region Scene ops
        /// <summary>
        /// Live scenes are checked first, then the graveyard when tryResurrect is set. Returns null
        /// unless throwIfNotFound is set.
        /// </summary>
        private Scene GetScene(string id, bool throwIfNotFound, bool tryResurrect) {
            Scene found;
            if (!_scenesById.TryGetValue(id, out found)) {
                if (tryResurrect) {
                    _removedScenesById.TryGetValue(id, out found);
                }
            }
            if (found == null) {
                if (throwIfNotFound) {
                    throw DataContract.RaiseArgumentException("id", "No such scene '{0}'.", id);
                }
            }
            return found;
        }

        /// <summary>
        /// Dictionary.Add throws if the Id is already live. The scene leaves the graveyard and is
        /// linked leniently, and each key frame is added, which visits its operations and raises
        /// events. SceneAdded is raised last, after the scene is fully indexed.
        /// </summary>
        private void AddScene(Scene scene) {
            _scenesById.Add(scene.Id, scene);
            _removedScenesById.Remove(scene.Id);
            SceneInstance sceneInstance = AddSceneMap(scene);
            SetSceneParentRelations(sceneInstance, throwExceptionIfParentNotFound: false);
            for (int keyFrameIndex = 0; keyFrameIndex < scene.KeyFrames.Count; keyFrameIndex++) {
                KeyFrame keyFrame = scene.KeyFrames[keyFrameIndex];
                AddKeyFrame(sceneInstance, keyFrame, keyFrameIndex);
            }
            NotifySceneAdded(sceneInstance);
        }

        private void RemoveScene(Scene scene) {
            // Remove key frames first so the scene instance maps are intact. 
            for (int keyFrameIndex = scene.KeyFrames.Count - 1; keyFrameIndex >= 0; keyFrameIndex--) {
                KeyFrame keyFrame = scene.KeyFrames[keyFrameIndex];
                RemoveKeyFrame(scene, keyFrame, keyFrameIndex);
            }
            SceneInstance sceneInstance = GetSceneInstance(scene);
            sceneInstance.Remove();
            
            _scenesById.Remove(scene.Id);
            string sceneName = scene.Name;
            if (!string.IsNullOrEmpty(sceneName)) {
                _scenesById.Remove(sceneName);
            }
            // The graveyard is filled with Add, so an id can sit there only once; AddScene takes
            // it out again when the scene returns.
            AddToGraveyard(sceneInstance.Scene);
            NotifySceneRemoved(sceneInstance);
        }

        /// <summary>
        /// Idempotent: an existing instance is reused, so the constructor and AddScene can both
        /// call it for the same scene.
        /// </summary>
        private SceneInstance AddSceneMap(Scene scene) {
            SceneInstance sceneInstance = GetSceneInstance(scene, throwExceptionIfNotFound: false);
            if (sceneInstance == null) {
                sceneInstance = SceneInstance.CreateSceneTarget(this, scene);
                _sceneInstances.Add(scene, sceneInstance);
            }
            return sceneInstance;
        }

        private void AddKeyFrame(SceneInstance sceneInstance, KeyFrame keyFrame, int index) {
            AddKeyFrameMap(sceneInstance, keyFrame);
            ProcessAddedOperations(sceneInstance.Scene, keyFrame, keyFrame.Operations);
            NotifyKeyFrameAdded(keyFrame, index);
        }

        /// <summary>
        /// Operations are visited for removal and the event is raised, but the KeyFrameInstance
        /// mapping is left in place, so the instance is still found afterwards.
        /// </summary>
        private void RemoveKeyFrame(Scene scene, KeyFrame keyFrame, int index) {
            ProcessRemovedOperations(scene, keyFrame, keyFrame.Operations);
            KeyFrameInstance keyFrameInstance = GetKeyFrameInstance(keyFrame);
            NotifyKeyFrameRemoved(keyFrameInstance.KeyFrame, scene, index);
        }

        private void AddKeyFrameMap(SceneInstance sceneInstance, KeyFrame keyFrame) {
            KeyFrameInstance keyFrameInstance = GetKeyFrameInstance(keyFrame, throwExceptionIfNotFound: false);
            if (keyFrameInstance == null) {
                keyFrameInstance = new KeyFrameInstance(sceneInstance, keyFrame);
                _keyFrameInstances.Add(keyFrame, keyFrameInstance);
            }
        }

        /// <summary>
        /// The view builder's cache is invalidated on every change, Reset included; a Reset is
        /// otherwise ignored. The remaining work is dispatched on which collection changed: scenes,
        /// key frames, operations in a key frame or customization, a shared control's
        /// customizations, event commands, or any other undoable collection holding view elements.
        /// </summary>
        private void OnCollectionChanged(object sender, DataCollectionChangedEventArgs e) {
            OnViewModified();
            if (e.Action == DataCollectionChangedAction.Reset)
                return;

            var owner = (IDataCollection)sender;
            if (owner == View.Scenes) {
                ApplySceneCollectionChanged(e);
            }
            else if (owner.OwnerProperty == Scene.KeyFramesProperty) {
                var sceneInstance = GetSceneInstance((Scene)owner.OwnerObject);
                ApplyKeyFrameCollectionChanged(sceneInstance, e);
            }
            else if (owner.OwnerProperty == KeyFrame.OperationsProperty) {
                var keyFrame = (KeyFrame)owner.OwnerObject;
                ApplyOperationsCollectionChanged(keyFrame, e);
            }
            else if (owner.OwnerProperty == SceneCustomization.OperationsProperty) {
                var sceneCustomization = (SceneCustomization)owner.OwnerObject;
                var customElement = sceneCustomization.ParentControl;
                var keyFrame = GetOwner(customElement, true);
                ApplyOperationsCollectionChanged(keyFrame, e);
            }
            else if (owner.OwnerProperty == SharedControl.CustomizationsProperty) {
                var keyFrame = GetOwner(owner.OwnerObject, true);
                ApplyOperationsCollectionChanged(keyFrame, e);
            }
            else if (owner.OwnerProperty.IsEventCommand) {
                var commandProp = (DataEventCommandProperty)owner.OwnerProperty;
                var viewElement = (ViewElement)owner.OwnerObject;
                var keyFrame = GetOwner(viewElement, true);
                ApplyEventCommandCollectionChanged(keyFrame, commandProp, viewElement, e);
            }
            else if (owner.OwnerProperty.IsUndoable) {
                // Each removed element is visited with its own owner key frame. Added elements
                // share one owner key frame, resolved for the first new element and then reused.
                var ownerElement = owner.OwnerObject as ViewElement;
                if (ownerElement != null) {
                    KeyFrame keyFrame;
                    for (int i = 0; i < e.OldItems.Length; i++) {
                        var oldElement = e.OldItems[i] as ViewElement;
                        if (oldElement != null) {
                            keyFrame = GetOwner(oldElement, true);
                            _removeVisitor.VisitElement(keyFrame.Scene, keyFrame, _scopeTracker.GetQualifiedId(ownerElement), oldElement);
                        }
                    }
                    keyFrame = null;
                    for (int i = 0; i < e.NewItems.Length; i++) {
                        var newElement = e.NewItems[i] as ViewElement;
                        if (newElement != null) {
                            keyFrame = keyFrame ?? GetOwner((DataObject)owner, true);
                            _addVisitor.VisitElement(keyFrame.Scene, keyFrame, _scopeTracker.GetQualifiedId(ownerElement), newElement);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When SupportsSetScreenPartInstanceState is on, a State change on a screen-part instance,
        /// or a Set operation whose value targets State on one, reloads invalid operations. Both
        /// cases return early. Otherwise, an undoable property holding view elements has its old
        /// value visited for removal and its new value for addition.
        /// </summary>
        private void OnPropertyChanged(object sender, DataPropertyChangedEventArgs e) {
            OnViewModified();
            if (SupportsSetScreenPartInstanceState) {
                if (e.Property == SharedControl.StateProperty) {
                    var screenPartInstance = sender as ScreenPartInstance;
                    if (screenPartInstance != null) {
                        ReloadInvalidOperations(true);
                    }
                    return;
                }
                if (e.Property == Views.Operations.Set.ValueProperty) {
                    var opSet = sender as Views.Operations.Set;
                    if (opSet != null && opSet.Property == SharedControl.StateProperty) {
                        var screenPartInstance = GetViewElement(opSet.Target, false) as ScreenPartInstance;
                        if (screenPartInstance != null) {
                            ReloadInvalidOperations(true);
                        }
                    }
                    return;
                }
            }
            if (e.Property.IsUndoable) {
                var element = sender as ViewElement;
                if (element != null) {
                    var oldElement = e.OldValue as ViewElement;
                    if (oldElement != null) {
                        var keyFrame = GetOwner(oldElement, true);
                        _removeVisitor.VisitElement(keyFrame.Scene, keyFrame, _scopeTracker.GetQualifiedId(element), oldElement);
                    }
                    var newElement = e.NewValue as ViewElement;
                    if (newElement != null) {
                        var keyFrame = GetOwner(element, true);
                        _addVisitor.VisitElement(keyFrame.Scene, keyFrame, _scopeTracker.GetQualifiedId(element), newElement);
                    }
                }
            }
        }

        private void OnViewModified() {
            _viewBuilder.InvalidateCache();
        }

        /// <summary>
        /// Removals run before additions. A new scene already registered under the same Id as the
        /// same object is not added again.
        /// </summary>
        private void ApplySceneCollectionChanged(DataCollectionChangedEventArgs e) {
            for (int i = 0; i < e.OldItems.Length; i++) {
                RemoveScene((Scene)e.OldItems[i]);
            }

            for (int i = 0; i < e.NewItems.Length; i++) {
                Scene newScene = (Scene)e.NewItems[i];
                Scene foundScene;
                if (!_scenesById.TryGetValue(newScene.Id, out foundScene) || foundScene != newScene) {
                    AddScene((Scene)e.NewItems[i]);
                }
            }
        }

        /// <summary>
        /// Old key frames are removed from the last to the first, each reported at OldStartingIndex
        /// + i; new ones are reported at NewStartingIndex + i.
        /// </summary>
        private void ApplyKeyFrameCollectionChanged(SceneInstance sceneInstance, DataCollectionChangedEventArgs e) {
            for (int i = e.OldItems.Length - 1; i >= 0; i--) {
                RemoveKeyFrame(sceneInstance.Scene, (KeyFrame)e.OldItems[i], e.OldStartingIndex + i);
            }

            for (int i = 0; i < e.NewItems.Length; i++) {
                AddKeyFrame(sceneInstance, (KeyFrame)e.NewItems[i], e.NewStartingIndex + i);
            }
        }

        /// <summary>
        /// Removed operations are processed before added ones, so a replace leaves the new
        /// operation's transitions in place.
        /// </summary>
        private void ApplyOperationsCollectionChanged(KeyFrame owner, DataCollectionChangedEventArgs e) {
            ProcessRemovedOperations(owner.Scene, owner, ((object[])e.OldItems).Cast<Operation>());
            ProcessAddedOperations(owner.Scene, owner, ((object[])e.NewItems).Cast<Operation>());
        }

        private void ProcessAddedOperations(Scene ownerScene, KeyFrame owner, IEnumerable<Operation> operations) {
            foreach (var operation in operations) {
                _addVisitor.VisitOperation(ownerScene, owner, operation);
                NotifyOperationAdded(owner, operation);
            }
        }

        private void ProcessRemovedOperations(Scene ownerScene, KeyFrame owner, IEnumerable<Operation> operations) {
            foreach (var operation in operations) {
                _removeVisitor.VisitOperation(ownerScene, owner, operation);
                NotifyOperationRemoved(owner, operation);
            }
        }

        /// <summary>
        /// Each command is visited with the element's qualified id and the triggering event's name,
        /// so the visitor can build the trigger path.
        /// </summary>
        private void ApplyEventCommandCollectionChanged(KeyFrame owner, DataEventCommandProperty commandProperty, ViewElement element, DataCollectionChangedEventArgs e) {
            string qualifiedId = _scopeTracker.GetQualifiedId(element, true);
            string triggerEvent = commandProperty.Event.Name;
            for (int i = 0; i < e.OldItems.Length; i++) {
                _removeVisitor.VisitCommand(owner.Scene, owner, qualifiedId, triggerEvent, (Command)e.OldItems[i]);
            }
            for (int i = 0; i < e.NewItems.Length; i++) {
                _addVisitor.VisitCommand(owner.Scene, owner, qualifiedId, triggerEvent, (Command)e.NewItems[i]);
            }
        }

        #endregion // Scene ops

        #region Scene transition ops
        private void AddToGraveyard(Scene scene) {
            _removedScenesById.Add(scene.Id, scene);
        }

        private SceneTransition AddToSceneTransition(Scene source, string trigger, string dataEventName, Command command, CommandCondition condition, TransitionKind kind, Scene target) {
            SceneInstance sourceScene = GetSceneInstance(source);
            SceneInstance targetScene = GetSceneInstance(target);
            SceneTransition change = sourceScene.AddToSceneTransition(trigger, dataEventName, command, condition, kind, targetScene);
            return change;
        }
        #endregion // Scene transitions

        /// <summary>
        /// Forwards each command kind the visitor finds to the graph's add methods. Back and Close
        /// both use a BackTarget and differ only in TransitionKind.
        /// </summary>
        private class AddSceneTransitionVisitor : SceneTransitionVisitor {
            private readonly SceneGraph _graph;

            public AddSceneTransitionVisitor(SceneGraph graph) {
                _graph = graph;
            }

            protected override void OnTransitionFound(Scene source, string relativeTrigger, string eventName, Command command, CommandCondition condition, TransitionKind kind, string targetSceneId) {
                string trigger = _graph.GetTriggerPath(command, relativeTrigger);
                _graph.AddToSceneTransition(source, trigger, eventName, command, condition, kind, targetSceneId);
            }

            protected override void OnNavigateFound(Scene source, string trigger, string eventName, Command command, CommandCondition condition, DocRef screen, string state) {
                _graph.AddActionTransition(source, trigger, eventName, command, condition, TransitionKind.Navigate, new NavigateTarget(_graph, (CommandNavigate)command));
            }

            protected override void OnOpenUrlFound(Scene source, string trigger, string eventName, Command command, CommandCondition condition, string url) {
                _graph.AddActionTransition(source, trigger, eventName, command, condition, TransitionKind.Url, new UrlTarget(_graph, url));
            }

            protected override void OnBackFound(Scene source, string trigger, string eventName, Command command, CommandCondition condition) {
                _graph.AddActionTransition(source, trigger, eventName, command, condition, TransitionKind.Back, new BackTarget(_graph));
            }

            protected override void OnCloseFound(Scene source, string trigger, string eventName, Command command, CommandCondition condition) {
                _graph.AddActionTransition(source, trigger, eventName, command, condition, TransitionKind.Close, new BackTarget(_graph));
            }
        }

        /// <summary>
        /// Mirrors the add visitor. Action transitions are removed by trigger, event, condition and
        /// kind, without a target.
        /// </summary>
        private class RemoveSceneTransitionVisitor : SceneTransitionVisitor {
            private readonly SceneGraph _graph;

            public RemoveSceneTransitionVisitor(SceneGraph graph) {
                _graph = graph;
            }

            protected override void OnTransitionFound(Scene source, string relativeTrigger, string eventName, Command command, CommandCondition condition, TransitionKind kind, string targetSceneId) {
                string trigger = _graph.GetTriggerPath(command, relativeTrigger);
                _graph.RemoveToSceneTransition(source, trigger, eventName, command, condition, kind, targetSceneId);
            }

            protected override void OnNavigateFound(Scene source, string trigger, string eventName, Command command, CommandCondition condition, DocRef screen, string state) {
                _graph.RemoveActionTransition(source, trigger, eventName, command, condition, TransitionKind.Navigate);
            }

            protected override void OnOpenUrlFound(Scene source, string trigger, string eventName, Command command, CommandCondition condition, string url) {
                _graph.RemoveActionTransition(source, trigger, eventName, command, condition, TransitionKind.Url);
            }

            protected override void OnBackFound(Scene source, string trigger, string eventName, Command command, CommandCondition condition) {
                _graph.RemoveActionTransition(source, trigger, eventName, command, condition, TransitionKind.Back);
            }

            protected override void OnCloseFound(Scene source, string trigger, string eventName, Command command, CommandCondition condition) {
                _graph.RemoveActionTransition(source, trigger, eventName, command, condition, TransitionKind.Close);
            }
        }

        #region Event Notification
        /// <summary>
        /// Each notifier raises its event only when it has subscribers; handlers run synchronously
        /// inside the change that triggered them.
        /// </summary>
        private void NotifySceneAdded(SceneInstance scene) {
            if (SceneAdded != null) {
                SceneAdded(this, new SceneGraphEventArgs(scene));
            }
        }

        private void NotifySceneRemoved(SceneInstance scene) {
            if (SceneRemoved != null) {
                SceneRemoved(this, new SceneGraphEventArgs(scene));
            }
        }

        private void NotifyTransitionAdded(SceneTransition transition) {
            if (TransitionAdded != null) {
                TransitionAdded(this, new SceneTransitionEventArgs(transition));
            }
        }

        private void NotifyTransitionRemoved(SceneTransition transition) {
            if (TransitionRemoved != null) {
                TransitionRemoved(this, new SceneTransitionEventArgs(transition));
            }
        }

        private void NotifyOperationAdded(KeyFrame keyFrame, Operation operation) {
            if (OperationAdded != null) {
                OperationAdded(this, new KeyFrameChangedEventArgs(keyFrame, operation, added: true));
            }
        }

        private void NotifyOperationRemoved(KeyFrame keyFrame, Operation operation) {
            if (OperationRemoved != null) {
                OperationRemoved(this, new KeyFrameChangedEventArgs(keyFrame, operation, added: false));
            }
        }

        private void NotifyKeyFrameAdded(KeyFrame keyFrame, int index) {
            if (KeyFrameAdded != null) {
                KeyFrameAdded(this, new KeyFrameEventArgs(keyFrame, index));
            }
        }

        private void NotifyKeyFrameRemoved(KeyFrame keyFrame, Scene scene, int index) {
            if (KeyFrameRemoved != null) {
                KeyFrameRemoved(this, new KeyFrameEventArgs(keyFrame, scene, index));
            }
        }
        #endregion

        /// <summary>
        /// Compares the invalid set before and after a reload. A newly invalid operation is visited
        /// for removal before IsInvalid is set to true. A newly valid one has IsInvalid reset to
        /// false before it is visited for addition. Visiting is skipped when
        /// visitNewInvalidOperations is false.
        /// </summary>
        private void ReloadInvalidOperations(bool visitNewInvalidOperations) {
            var oldInvalidOperations = new HashSet<Views.Operations.Operation>(_viewBuilder.InvalidOperations);
            _viewBuilder.ReloadInvalidOperations();
            foreach (var operation in _viewBuilder.InvalidOperations.Except(oldInvalidOperations)) {
                if (visitNewInvalidOperations) {
                    var keyFrame = GetOwner(operation);
                    _removeVisitor.VisitOperation(keyFrame.Scene, keyFrame, operation);                    
                }
                operation.IsInvalid = true;
            }
            foreach (var operation in oldInvalidOperations.Except(_viewBuilder.InvalidOperations)) {
                operation.IsInvalid = false;
                if (visitNewInvalidOperations) {
                    var keyFrame = GetOwner(operation);
                    _addVisitor.VisitOperation(keyFrame.Scene, keyFrame, operation);
                }
            }
        }

        /// <summary>
        /// Yields the qualified id first, then one more id for each enclosing template or screen
        /// part whose scope prefixes it, inserting a wildcard after that scope. With scope Screen,
        /// Screen.Container.TargetLabel becomes Screen.*.Container.TargetLabel; with an empty scope
        /// it becomes *.Container.TargetLabel. Each outer owner applies the same step to the
        /// previous result.
        /// </summary>
        private IEnumerable<string> GetAffectedIds(ViewElement element) {
            string id = _scopeTracker.GetQualifiedId(element, throwIfNotFound: true);
            yield return id;

            // Generate a secondary id for the element if it is a declared element inside a template.
            var templateId = ObjectReference.GetId(id);

            // We're going to find a viable owning template. For example in the following scene customization:
            // Template.Container.TargetLabel
            // The returned template is "Container", and the secondary template id is "*.Container.TargetLabel"
            var owner = GetTemplateAncestor(GetParentInDocument(element));
            string secondaryId = id;
            while (owner != null) {
                var scope = ObjectReference.GetScope(_scopeTracker.GetQualifiedId(owner.Control, throwIfNotFound: true));
                if (secondaryId.StartsWith(scope)) {
                    if (string.IsNullOrEmpty(scope)) {
                        secondaryId = "*." + secondaryId.Substring(scope.Length);
                    }
                    else {
                        secondaryId = scope + ".*." + secondaryId.Substring(scope.Length + 1);
                    }
                    yield return secondaryId;
                }
                owner = GetTemplateAncestor(GetParentInDocument(owner.Control));
            }
        }

        public IEnumerable<Operation> GetDependentOperations(string id) {
            return _dependentOperationTracker.GetDependentOperations(id);
        }

        /// <summary>
        /// True when the object or one of its ancestors is a template with a TemplateOwner, or a
        /// screen part other than the View.
        /// </summary>
        public bool IsTemplatePart(DataObject obj) {
            DataContract.NotNull(obj, "obj");
            return GetTemplateAncestor(obj) != null;
        }

        /// <summary>
        /// Walks document parents from obj, including obj itself, and stops at the first template
        /// with a TemplateOwner or the first ScreenPart that is not this graph's View. Returns null
        /// for an object that is not a ViewElement.
        /// </summary>
        private ITemplate GetTemplateAncestor(DataObject obj) {
            for (ViewElement current = obj as ViewElement; current != null; current = GetParentInDocument(current)) {
                var template = current as Template;
                if (template != null && template.TemplateOwner != null) {
                    return template;
                }

                var screenPart = current as ScreenPart;
                if (screenPart != null && screenPart != View) {
                    return screenPart;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the element's ParentElement, or the nearest ViewElement ancestor in the document
        /// when it has none.
        /// </summary>
        private ViewElement GetParentInDocument(ViewElement element) {
            return element.ParentElement ?? ViewDocument.GetAncestors<ViewElement>(element).FirstOrDefault();
        }
        #endregion // Implementation
    }
}
