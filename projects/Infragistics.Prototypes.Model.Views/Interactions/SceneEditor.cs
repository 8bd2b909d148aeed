/*
 * Edits a view one scene and key frame at a time. The main view is cloned into a separate scene
 * view document. The editor replays the scene graph's operations along the based-on path up to the
 * edited key frame. Operations from earlier key frames go into a rollback list, and operations of
 * the edited key frame go to the scene-to-view synchronizer, so a change of key frame undoes only
 * what differs. Interaction methods set commands on trigger events and create, copy or remove
 * scenes. When an undo manager is given, structural edits run on a temporary editor over the main
 * document, and the edited scene is saved and restored with each transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views.Animations;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Interactions.Operations;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Templates;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    public class SceneEditor : ISceneEditor, ISceneGraphLoader, IDisposable
    {
        /// <summary>
        /// Extension property on a View that holds its editor. The constructor sets it on the scene
        /// view clone, and BeforeRenderingControl reads it back through a control's OwnerView.
        /// </summary>
        public static readonly DataProperty EditorExtensionProperty = DataProperty.Create(View.DataTypeInstance, "Editor", typeof(object), null, DataPropertyFlags.Extension);

        public static readonly string DisconnectedStateDefaultName = SR.DisconnectedStateDefaultName;

        /// <summary>
        /// Document whose root is the main View. Scenes, key frames and their operations are added
        /// and removed on this root.
        /// </summary>
        private readonly DataDocument _viewDocument;
        /// <summary>
        /// Document wrapping the scene view clone. Every replayed operation and every interactive
        /// edit lands in this document, not the main one.
        /// </summary>
        private readonly DataDocument _sceneViewDocument;
        private readonly SceneGraph _scenesGraph;
        /// <summary>
        /// Applied operations of key frames that come before the edited one, kept in apply order. A
        /// single Rollback call on this list returns the scene view to an earlier state.
        /// </summary>
        private readonly AppliedOperations _rollbackActions;
        /// <summary>
        /// Holds the applied operations of the key frame being edited and turns edits in the scene
        /// view into operations. Disable/Enable on it switch that tracking off while the editor
        /// replays or rolls back operations itself.
        /// </summary>
        private readonly SceneToViewSynchronizer _sceneToView;
        private readonly ITransactionManager _transactionManager;
        private readonly IDataUndoManager _dataUndoManager;
        /// <summary>
        /// Operations of the edited scene whose execution returned no applied action. The set is
        /// cleared on every key frame change and exposed through FailedOperations.
        /// </summary>
        private readonly HashSet<Operation> _invalidOperations;
        /// <summary>
        /// ConditionalWeakTable keys are held weakly, so an Operation that is no longer referenced
        /// elsewhere drops out of this cache on its own.
        /// </summary>
        private readonly System.Runtime.CompilerServices.ConditionalWeakTable<Operation, IEditorOperation> _appliedOperations;
        /// <summary>
        /// Created only when an undo manager is given. Bind and Unbind call Register and Unregister
        /// on it only under that same condition.
        /// </summary>
        private readonly UndoRedoEditedSceneManager _editedSceneManager;
        /// <summary>
        /// May be null. In that case the constructor sets no host, and temporary editors made by
        /// ReloadOnUndoOperation get none either.
        /// </summary>
        private readonly Func<ViewHost> _viewHostFactory;

        /// <summary>
        /// Built by GoTo each time the replay enters a new scene instance, then reused by
        /// SetCommand, RemoveCommand and AppyFromKeyFrame. It stays null until GoTo has run, and
        /// GoTo is skipped while the main key frame is edited.
        /// </summary>
        private OperationContext _currentOperationContext;
        private KeyFrameInstance _currentKeyFrameInstance;
        private SceneTransition _currentTransition;
        private bool _isBound;
        /// <summary>
        /// Pending state set by SetNextEditedScene or ReloadOnUndoOperation.
        /// GetAndClearNextEditState takes it when the undo state manager captures state.
        /// </summary>
        private EditState _nextEditState;
        /// <summary>
        /// Created lazily by CreateViewObject and cleared in TransactionEnded. Objects cloned
        /// within one transaction therefore share one set of mappings.
        /// </summary>
        private SceneToViewCloneWriter _sceneToViewCloneWriter;

        /// <summary>
        /// The constructor only builds the editor. Factories call Bind afterwards, and with undo
        /// support the Bind call relies on _editedSceneManager existing already.
        /// </summary>
        private SceneEditor(DataDocument viewDocument, ITransactionManager transactionManager, IDataUndoManager dataUndoManager, SceneGraph graph, Func<ViewHost> viewHostFactory)
        {
            _scenesGraph = graph;
            _viewDocument = viewDocument;
            _transactionManager = transactionManager;
            _dataUndoManager = dataUndoManager;
            _rollbackActions = new AppliedOperations();
            _invalidOperations = new HashSet<Operation>();
            _appliedOperations = new System.Runtime.CompilerServices.ConditionalWeakTable<Operation, IEditorOperation>();
            _viewHostFactory = viewHostFactory;

            // Detach the view from the source document and replace it with its scene state clone
            var viewGraph = _scenesGraph.GetSceneInstance(View.MainScene);
            // Copies the view to another root
            View viewInState = View.Clone<View>(new ViewToSceneCloneWriter(viewGraph));

            // Set the view in the content host for the visual tree
            if (_viewHostFactory != null)
            {
                _viewHostFactory().View = viewInState;
            }

            // Associate the editor with the scene view instance since we are moving pieces around.
            // In this case, the visuals are created in the "state view" or "scene view" instance and not the main view.
            EditorExtensionProperty.SetValue(viewInState, this);
            // The File source is not carried over by the clone, so it is copied from the main
            // view. View already resolves here because _viewDocument was assigned above.
            var f = File.GetSource(this.View);
            if (f != null)
            {
                File.SetSource(viewInState, f);
            }

            // SceneView reads this document's root, so nothing earlier in the constructor may
            // touch SceneView.
            _sceneViewDocument = new DataDocument(viewInState);
            // The synchronizer receives this editor and is created only once the scene view
            // document exists.
            _sceneToView = new SceneToViewSynchronizer(this);

            if (IsUndoSupported)
            {
                // Must exist before Bind runs, because Bind calls Register on it when undo is
                // supported.
                _editedSceneManager = new UndoRedoEditedSceneManager(this, dataUndoManager);
            }

            // Loads the first key frame of the default scene. With no current key frame,
            // GetEditPath takes the full path. No handlers can be attached yet, so the raise
            // helpers, which read the old key frame, are not reached with null. With undo support
            // this throws if a transaction is already in progress.
            EditKeyFrame(View.DefaultScene.KeyFrames[0]);
        }

        public event EventHandler<EventArgs> Bound;

        public event EventHandler<EventArgs> Unbound;

        public event EventHandler<SceneEditorEventArgs> KeyFrameChanged;

        public event EventHandler<SceneEditorEventArgs> BeforeKeyFrameChange;

        /// <summary>
        /// True between an EditTransition call and the next EditScene or EditKeyFrame, which pass a
        /// null transition.
        /// </summary>
        public bool IsEditingTransition { get { return _currentTransition != null; } }

        /// <summary>
        /// Decides whether structural edits go through a temporary editor (ReloadOnUndoOperation)
        /// and whether transaction diversion happens in Bind.
        /// </summary>
        public bool IsUndoSupported { get { return _dataUndoManager != null; } }
        public View SceneView
        {
            get { return (View)SceneViewDocument.RootObject; }
        }
        public View View
        {
            get { return (View)ViewDocument.RootObject; }
        }

        public DataDocument SceneViewDocument
        {
            get
            {
                return _sceneViewDocument;
            }
        }

        public DataDocument ViewDocument
        {
            get
            {
                return _viewDocument;
            }
        }

        /// <summary>
        /// Null only while no key frame instance is loaded. After construction one always is.
        /// </summary>
        public Scene CurrentScene
        {
            get
            {
                if (_currentKeyFrameInstance == null) return null;

                return _currentKeyFrameInstance.Scene.Scene;
            }
        }

        public KeyFrame CurrentKeyFrame
        {
            get
            {
                if (_currentKeyFrameInstance == null) return null;

                return _currentKeyFrameInstance.KeyFrame;
            }
        }

        public SceneTransition CurrentTransition
        {
            get { return _currentTransition; }
        }

        public ITransactionManager TransactionManager
        {
            get { return _transactionManager; }
        }

        public IDataUndoManager DataUndoManager
        {
            get { return _dataUndoManager; }
        }

        public bool IsBound
        {
            get { return _isBound; }
        }

        public ViewElement Root { get { return SceneView; } }

        /// <summary>
        /// The explicit interface form returns the key frame instance, which carries its scene
        /// instance, rather than the KeyFrame definition.
        /// </summary>
        KeyFrameInstance ISceneEditor.CurrentKeyFrame
        {
            get { return _currentKeyFrameInstance; }
        }

        public SceneGraph ScenesGraph { get { return _scenesGraph; } }

        /// <summary>
        /// A live set whose contents are replaced on every key frame change, so callers must copy
        /// it if they need to keep it.
        /// </summary>
        public IEnumerable<Operation> FailedOperations
        {
            get { return _invalidOperations; }
        }

        private IBindScope SceneBindScope { get { return SceneView.BindScope; } }

        /// <summary>
        /// When set, InsertOperation stamps this easing on each ChangeOperation added to the edited
        /// key frame.
        /// </summary>
        internal Easing DefaultEasing { get; set; }

        private SceneInstance CurrentSceneInstance
        {
            get { return _currentKeyFrameInstance == null ? null : _currentKeyFrameInstance.Scene; }
        }

        public static SceneEditor Create(View view)
        {
            return Create(view, (Func<ViewHost>)null);
        }

        /// <summary>
        /// Reuses the document that already owns the view, or wraps the view in a new one. The
        /// document's own transaction manager is used when its root supports transactions;
        /// otherwise the document is put under a new DocumentTransactionManager. No undo manager is
        /// passed, so undo is not supported, and the editor is bound before it is returned.
        /// </summary>
        public static SceneEditor Create(View view, IViewContext viewContext)
        {
            var viewDocument = DocumentTransactionManager.GetOwnerDocument(view) ?? new DataDocument(view);
            var document = viewDocument.RootObject.SupportsTransactions() ? viewDocument.RootObject.GetTransactionManager() : DocumentTransactionManager.ManageDocument(viewDocument, true);
            var editor = new SceneEditor(viewDocument, document, null, new SceneGraph(viewDocument, viewContext), HostFactory(viewContext));
            editor.Bind();
            return editor;
        }

        /// <summary>
        /// Forwards to the overload taking a host factory. A null view context gives no host
        /// factory.
        /// </summary>
        public static SceneEditor WithUndoSupport(DataDocument viewDocument, ITransactionManager transactionManager, IDataUndoManager undoManager, SceneGraph sceneGraph, IViewContext viewContext)
        {
            return WithUndoSupport(viewDocument, transactionManager, undoManager, sceneGraph, HostFactory(viewContext));
        }

        /// <summary>
        /// The view context of the host the scene view is attached to, if any.
        /// </summary>
        public IVisualContext ViewContext
        {
            get
            {
                var host = ViewHost.GetViewHost(SceneView);
                return host == null ? null : host.ViewContext as IVisualContext;
            }
        }

        /// <summary>
        /// Each call of the returned factory builds a new ViewHost on the same context.
        /// </summary>
        private static Func<ViewHost> HostFactory(IViewContext viewContext)
        {
            return viewContext == null ? (Func<ViewHost>)null : () => new ViewHost(viewContext, ViewHost.DefaultErrorHandler);
        }

        /// <summary>
        /// Child graphs of screen part instances come from the scene graph, not from this editor.
        /// </summary>
        Task<SceneGraph> ISceneGraphLoader.GetChildGraph(ScreenPartInstance screenPartInstance)
        {
            return _scenesGraph.GetChildGraph(screenPartInstance);
        }

        /// <summary>
        /// Finds or creates the owner document the same way as the other view-based factories.
        /// </summary>
        public static SceneEditor Create(View view, Func<ViewHost> viewHostFactory)
        {
            var document = DocumentTransactionManager.GetOwnerDocument(view) ?? new DataDocument(view);

            return Create(document, viewHostFactory);
        }

        public static SceneEditor Create(DataDocument viewDocument)
        {
            return Create(viewDocument, null);
        }

        /// <summary>
        /// Same pattern as the view-context overload, but the scene graph is built without a view
        /// context.
        /// </summary>
        public static SceneEditor Create(DataDocument viewDocument, Func<ViewHost> viewHostFactory)
        {
            var document = viewDocument.RootObject.SupportsTransactions() ? viewDocument.RootObject.GetTransactionManager() : DocumentTransactionManager.ManageDocument(viewDocument, true);
            var editor = new SceneEditor(viewDocument, document, null, new SceneGraph(viewDocument), viewHostFactory);
            editor.Bind();

            return editor;
        }

        public static SceneEditor WithUndoSupport(View view)
        {
            return WithUndoSupport(view, null);
        }

        /// <summary>
        /// A view without an owner document is wrapped in a new DataDocument before undo support is
        /// set up.
        /// </summary>
        public static SceneEditor WithUndoSupport(View view, Func<ViewHost> host)
        {
            return WithUndoSupport(DocumentTransactionManager.GetOwnerDocument(view) ?? new DataDocument(view), host);
        }

        /// <summary>
        /// A fresh undo manager is created, so undo history is not shared with any other manager.
        /// </summary>
        public static SceneEditor WithUndoSupport(DataDocument viewDocument, Func<ViewHost> host)
        {
            return (WithUndoSupport(viewDocument, DataTransactions.CreateUndoManager(), host));
        }

        public static SceneEditor WithUndoSupport(DataDocument viewDocument, IDataUndoManager undoManager, Func<ViewHost> host)
        {
            // Chooses the transaction manager exactly as Create does, then forwards with the
            // caller's undo manager.
            var document = viewDocument.RootObject.SupportsTransactions() ? viewDocument.RootObject.GetTransactionManager() : DocumentTransactionManager.ManageDocument(viewDocument, true);
            return WithUndoSupport(viewDocument, document, undoManager, host);
        }

        public static SceneEditor WithUndoSupport(DataDocument viewDocument, ITransactionManager transactionManager, IDataUndoManager undoManager)
        {
            return WithUndoSupport(viewDocument, transactionManager, undoManager, null);
        }

        public static SceneEditor WithUndoSupport(DataDocument viewDocument, ITransactionManager transactionManager, IDataUndoManager undoManager, Func<ViewHost> host)
        {
            // Builds the scene graph on the same undo manager. This satisfies the equality check
            // in the final overload.
            return WithUndoSupport(viewDocument, transactionManager, undoManager, new SceneGraph(viewDocument, undoManager, null), host);
        }

        public static SceneEditor WithUndoSupport(DataDocument viewDocument, ITransactionManager transactionManager, IDataUndoManager undoManager, SceneGraph sceneGraph, Func<ViewHost> host)
        {
            // Reference equality: a graph built on another undo manager is rejected before any
            // editor state is created.
            if (sceneGraph.UndoManager != undoManager)
            {
                throw DataContract.RaiseArgumentException("sceneGraph", "When providing a scene graph, the graph must have been created with the same undo manager as the scene editor.");
            }

            var editor = new SceneEditor(viewDocument, transactionManager, undoManager, sceneGraph, host);
            editor.Bind();
            return editor;
        }

        /// <summary>
        /// Static hook for rendering. Only views that carry the extension property (in the shown
        /// code, the scene view clone) lead to an editor. Controls of other views are passed over.
        /// </summary>
        public static void BeforeRenderingControl(Control control)
        {
            var editor = EditorExtensionProperty.GetValue(control.OwnerView) as SceneEditor;
            if (editor != null)
            {
                editor._sceneToView.BeforeRenderingControl(control);
            }
        }

        /// <summary>
        /// Pending changes are flushed first so they are turned into operations while the
        /// synchronizer is still bound. Unbind then also removes the Ended handler; removing a
        /// handler that is not attached does nothing.
        /// </summary>
        public virtual void Dispose()
        {
            _sceneToView.FlushCurrentChanges();
            _transactionManager.Ended -= TransactionEnded;
            this.Unbind();
        }

        /// <summary>
        /// Makes the synchronizer turn changes not yet recorded into operations.
        /// </summary>
        public void Flush()
        {
            _sceneToView.FlushCurrentChanges();
        }

        /// <summary>
        /// Does nothing when already bound. With undo support, the scene view document is put under
        /// the transaction manager so edits made in it become part of transactions. The rollback
        /// list and edited scene manager are attached to the same transaction and undo flow before
        /// tracking starts.
        /// </summary>
        public void Bind()
        {
            if (!_isBound)
            {
                // Only need to divert undo information if we are supporting undo. 
                if (_dataUndoManager != null)
                {
                    var documentTransactionManager = _transactionManager as DocumentTransactionManager;
                    if (documentTransactionManager != null)
                    {
                        // A DocumentTransactionManager manages whole documents. Any other manager
                        // attaches to the scene view root instead.
                        documentTransactionManager.Manage(this.SceneViewDocument);
                    }
                    else
                    {
                        _transactionManager.Attach(this.SceneView);
                    }

                    _rollbackActions.Attach(_transactionManager);
                    _editedSceneManager.Register();
                }

                if (_transactionManager != null)
                {
                    // Each ended transaction drops the cached scene-to-view clone writer.
                    _transactionManager.Ended += TransactionEnded;
                }

                // Synchronizer and graph are bound last, after transaction hooks exist, and then
                // Bound is raised.
                _sceneToView.Bind();
                _scenesGraph.Bind();
                _isBound = true;
                RaiseBound();
            }
        }

        /// <summary>
        /// Undoes Bind in the same order. It does nothing when not bound, so calling it twice is
        /// harmless.
        /// </summary>
        public void Unbind()
        {
            if (_isBound)
            {
                if (_dataUndoManager != null)
                {
                    var documentTransactionManager = _transactionManager as DocumentTransactionManager;
                    if (documentTransactionManager != null)
                    {
                        documentTransactionManager.Detach(this.SceneViewDocument);
                    }
                    else
                    {
                        _transactionManager.Detach(this.SceneView);
                    }

                    _rollbackActions.Detach(_transactionManager);
                    _editedSceneManager.Unregister();
                }

                if (_transactionManager != null)
                {
                    _transactionManager.Ended -= TransactionEnded;
                }

                _sceneToView.Unbind();
                _scenesGraph.Unbind();

                _isBound = false;
                RaiseUnbound();
            }
        }

        /// <summary>
        /// An operation counts as invalid either when its target reference no longer resolves in
        /// the main view, or when the operation's own IsInvalid flag is set.
        /// </summary>
        public bool IsInvalid(Operation operation)
        {
            var targetObj = this.ToViewObject(operation.Target, false);
            if (targetObj == null) return true;

            return operation.IsInvalid;
        }

        /// <summary>
        /// Resolves an id in the scene view's bind scope. Resolve may already throw when asked to.
        /// Otherwise a null result throws here, so null is returned only when throwIfNotFound is
        /// false.
        /// </summary>
        public ViewElement ToSceneObject(string id, bool throwIfNotFound = true)
        {
            var v = SceneView.BindScope.Resolve(id, true, throwIfNotFound) as ViewElement;
            if (v == null)
            {
                if (throwIfNotFound)
                {
                    throw new ArgumentException(EX.SceneObjectNotFound);
                }
            }

            return v;
        }

        /// <summary>
        /// Mapping between scene objects and main view objects is owned by the synchronizer. The
        /// same holds for ToViewObject below.
        /// </summary>
        public T ToSceneObject<T>(T viewObject, bool throwIfNotFound = true)
            where T : DataObject
        {
            return _sceneToView.ToSceneObject(viewObject, throwIfNotFound);
        }

        public T ToViewObject<T>(T sceneObject, bool throwIfNotFound = true) where T : DataObject
        {
            return _sceneToView.ToViewObject(sceneObject, throwIfNotFound);
        }

        /// <summary>
        /// After a trigger's command is replaced, Remove operations that pointed at the removed
        /// transition's command are retargeted to the new command. The old command is taken as its
        /// ConditionalCommand wrapper when it has one. Both ids are combined with the trigger's
        /// reference scope so they match stored targets. Only the current scene and scenes based on
        /// it are scanned.
        /// </summary>
        public void UpdateReplacedCommand(ViewElement trigger, DataEvent dataEvent, CommandCondition newCondition, SceneTransition removedTransition)
        {
            var newCommand = Commands.GetCommand(trigger, dataEvent, newCondition);
            if (newCommand != null && removedTransition != null)
            {
                var oldCommand = removedTransition.Command.ParentElement as ConditionalCommand ?? removedTransition.Command;

                var scope = ObjectReference.GetScope(ObjectReference.Build(this.SceneView.Content, trigger));
                var oldCommandId = ObjectReference.Combine(scope, oldCommand.Id);
                var newCommandId = ObjectReference.Combine(scope, newCommand.Id);

                foreach (var remove in ScenesGraph.GetScenesBasedOn(CurrentScene, true).SelectMany(s => s.KeyFrames).SelectMany(k=> k.Operations).OfType<Remove>().Where(op => op.Target == oldCommandId))
                {
                    remove.Target = newCommandId;
                }
            }
        }

        /// <summary>
        /// Does not switch scenes now. The state is stored and applied by GetAndClearNextEditState
        /// when the undo state manager next captures state, which is how a scene change is
        /// requested during a transaction.
        /// </summary>
        public void SetNextEditedScene(SceneTransition transition, KeyFrame keyFrame)
        {
            if (!IsUndoSupported)
            {
                throw new NotSupportedException("This method is intended for scene editor with scene view undo support. Edit the scene directly if using a scene editor without undo support.");
            }

            _nextEditState = new EditState(transition, keyFrame, ReloadOption.None);
        }

        /// <summary>
        /// ConditionalWeakTable.Add throws when the key is already present, so each operation
        /// definition can be cached only once.
        /// </summary>
        void ISceneEditor.AddCachedOperation(IEditorOperation editorOperation)
        {
            DataContract.NotNull(editorOperation, "editorOperation");
            DataContract.Requires(editorOperation.Definition != null, "editorOperation.Definition");

            _appliedOperations.Add(editorOperation.Definition, editorOperation);
        }

        /// <summary>
        /// Returns null when nothing is cached for the operation.
        /// </summary>
        IEditorOperation ISceneEditor.GetCachedOperation(Operation operation)
        {
            DataContract.NotNull(operation, "operation");

            IEditorOperation value;

            return _appliedOperations.TryGetValue(operation, out value)
                ? value
                : null;
        }

        /// <summary>
        /// The writer captures the scene instance current at its creation and is reused until
        /// TransactionEnded clears it. Objects already mapped come back as their existing
        /// counterparts instead of new copies.
        /// </summary>
        DataObject ISceneEditor.CreateViewObject(DataObject viewObject)
        {
            if (_sceneToViewCloneWriter == null)
            {
                _sceneToViewCloneWriter = new SceneToViewCloneWriter(CurrentSceneInstance);
            }

            return viewObject.Clone(_sceneToViewCloneWriter);
        }

        /// <summary>
        /// Ids are resolved against the main view by the scene graph, not against the scene view.
        /// </summary>
        public ViewElement ToViewObject(string id, bool throwIfNotFound = true)
        {
            return _scenesGraph.GetViewElement(id, throwIfNotFound);
        }

        /// <summary>
        /// Passes applyOverTemplate true, so a template instance element is renamed where it stands
        /// rather than in its owner key frame. A missing scene object does not throw.
        /// </summary>
        public void UpdateElementName(ViewElement element, String newElementName)
        {
            // make sure we retrieve the virtual element that is added/removed as part of the template (not the one from the scene)
            element = VirtualElement.GetOrCreate(element);

            this.UpdateViewObject(element, ctrl => ctrl.Name = newElementName, null, true, false);
        }

        /// <summary>
        /// Template instance elements that customization did not add are edited in their owner key
        /// frame, through the private overload.
        /// </summary>
        public void UpdateViewObject<T>(T dataObject, Action<T> action, Func<T, T, bool> updateSceneObject = null, bool throwIfSceneObjectNotFound = true)
            where T : DataObject
        {
            // make sure we retrieve the virtual element that is added/removed as part of the template (not the one from the scene)
            dataObject = VirtualElement.GetOrCreate(dataObject);

            this.UpdateViewObject(dataObject, action, updateSceneObject, false, throwIfSceneObjectNotFound);
        }

        /// <summary>
        /// Edits the transition's target scene at its first key frame.
        /// </summary>
        public void EditTransition(SceneTransition transition)
        {
            DataContract.NotNull(transition, "transition");
            DataContract.Requires(transition.IsToScene || transition.IsDisconnected, "transition.IsToScene || transition.IsDisconnected");

            EditTransition(transition, transition.TargetScene.KeyFrames[0]);
        }

        public void EditTransition(SceneTransition transition, KeyFrame keyFrame)
        {
            DataContract.NotNull(transition, "transition");
            DataContract.NotNull(keyFrame, "keyFrame");
            DataContract.Requires(transition.IsToScene || transition.IsDisconnected, "transition.IsToScene || transition.IsDisconnected");
            // The key frame must belong to the transition's target scene, not to the source scene.
            DataContract.Requires(transition.TargetScene.KeyFrames.Contains(keyFrame), "transition.TargetScene.KeyFrames.Contains(keyFrame)");

            EditTransition(transition, keyFrame, ReloadOption.None);
        }

        public void EditTransition(SceneTransition transition, KeyFrame keyFrame, ReloadOption reloadOption)
        {
            DataContract.NotNull(transition, "transition");
            DataContract.NotNull(keyFrame, "keyFrame");
            DataContract.Requires(transition.IsToScene || transition.IsDisconnected, "transition.IsToScene || transition.IsDisconnected");
            DataContract.Requires(transition.TargetScene.KeyFrames.Contains(keyFrame), "transition.TargetScene.KeyFrames.Contains(keyFrame)");

            // The public overloads repeat the checks that EditTransitionPrivate also makes, so the
            // contract fails before any state changes.
            EditTransitionPrivate(transition, keyFrame, reloadOption);
        }

        /// <summary>
        /// A null transition means the scene is edited on its own, and IsEditingTransition becomes
        /// false.
        /// </summary>
        public void EditScene(Scene scene)
        {
            DataContract.NotNull(scene, "scene");
            DataContract.RequiresState(View.Scenes.Contains(scene), "View.Scenes.Contains(scene)");

            EditTransitionPrivate(transition: null, keyFrame: scene.KeyFrames[0], reloadOption: ReloadOption.None);
        }

        /// <summary>
        /// With a ReloadOption other than None, the key frame is rebuilt from the full path even
        /// when it is already the one being edited.
        /// </summary>
        public void EditKeyFrame(KeyFrame keyFrame, ReloadOption reloadOption)
        {
            DataContract.NotNull(keyFrame, "keyFrame");
            DataContract.RequiresState(View.Scenes.Contains(keyFrame.Scene), "View.Scenes.Contains(keyFrame.Scene)");

            EditTransitionPrivate(transition: null, keyFrame: keyFrame, reloadOption: reloadOption);
        }

        public void EditKeyFrame(KeyFrame keyFrame)
        {
            DataContract.NotNull(keyFrame, "keyFrame");
            DataContract.RequiresState(View.Scenes.Contains(keyFrame.Scene), "View.Scenes.Contains(keyFrame.Scene)");

            EditKeyFrame(keyFrame, ReloadOption.None);
        }

        /// <summary>
        /// Appends to the edited scene but does not edit the new key frame. A negative duration
        /// fails the contract.
        /// </summary>
        public KeyFrame NewKeyFrame(int duration)
        {
            DataContract.Requires(duration >= 0, "duration >= 0");

            var newKeyFrame = new KeyFrame { Duration = duration };
            CurrentScene.KeyFrames.Add(newKeyFrame);

            return newKeyFrame;
        }

        /// <summary>
        /// The index is passed straight to Insert, so index checks are left to the collection.
        /// </summary>
        public KeyFrame InsertKeyFrame(int index, int duration)
        {
            DataContract.Requires(duration >= 0, "duration >= 0");

            var newKeyFrame = new KeyFrame { Duration = duration };
            CurrentScene.KeyFrames.Insert(index, newKeyFrame);

            // HACK: Directly change the duration after insertion since the during doesn't seem to be adjusted
            // correctly during the add operation because the keyframe isn't rooted at the time.
            for (var i = index + 1; i < CurrentScene.KeyFrames.Count; i++)
            {
                // Operations carry absolute start times. For example, inserting a 500 ms key frame
                // at index 1 moves an operation in any later key frame from 1200 ms to 1700 ms.
                // Key frames before the new one are left alone.
                var kf = CurrentScene.KeyFrames[i];
                foreach (var o in kf.Operations)
                {
                    o.StartTimeMilliseconds += duration;
                }
            }

            return newKeyFrame;
        }

        /// <summary>
        /// Only commands that implement IWithAutoRevertCommand are accepted. A null event clears
        /// the auto revert. The change goes through UpdateViewObject so that scene and main view
        /// stay paired.
        /// </summary>
        public void SetAutoRevertEvent(Command command, DataEvent autoRevertEvent)
        {
            if (!(command is IWithAutoRevertCommand))
            {
                throw DataContract.RaiseArgumentException("command", "Command must support the {0} interface", typeof(IWithAutoRevertCommand).Name);
            }

            UpdateViewObject(command, element =>
            {
                IWithAutoRevertCommand cmd = (IWithAutoRevertCommand)element;
                cmd.AutoRevertEvent = autoRevertEvent == null ? null : autoRevertEvent.CommandProperty;
            });
        }

        /// <summary>
        /// Returns the base name or the default base name unchanged. No numbering is added, so
        /// names may repeat.
        /// </summary>
        public static string GetNewSceneName(string baseName = null)
        {
            return baseName ?? SR.DefaultSceneBaseName;
        }
        public string GetDefaultDisconnectedSceneName()
        {
            return SR.DisconnectedStateDefaultName;
        }

        /// <summary>
        /// Uses the device currently set on the main view to word the name.
        /// </summary>
        public string GetDefaultSceneName(Scene sourceScene, DataEvent dataEvent, ViewElement trigger, string triggerName)
        {
            return GetDefaultSceneName(this.View.CurrentDevice, sourceScene, dataEvent, trigger, triggerName);
        }

        /// <summary>
        /// The default name of a scene reached from sourceScene by the trigger's event, worded for the device
        /// (the static form StateBoundViewModel calls without an editor).
        /// </summary>
        public static string GetDefaultSceneName(Infragistics.Prototypes.Model.Views.Platforms.Device device, Scene sourceScene, DataEvent dataEvent, ViewElement trigger, string triggerName)
        {
            // A null or whitespace trigger name falls back to the control label of the trigger.
            var controlLabel = string.IsNullOrWhiteSpace(triggerName) ? ViewElementModel.ControlLabel.Get(trigger) : triggerName;
            var pastForm = dataEvent.GetPastFormOnTrigger(device, sourceScene.Title, controlLabel);
            return GetNewSceneName(pastForm);
        }

        /// <summary>
        /// Links an existing scene: only a Next command is set, and the same scene is returned.
        /// </summary>
        public Scene AddNextScene(ViewElement target, DataEvent dataEvent, CommandCondition condition, Scene targetScene, DataEvent autoRevert, int autoRevertDuration)
        {
            DataContract.NotNull(target, "target");
            DataContract.NotNull(dataEvent, "dataEvent");
            DataContract.NotNull(targetScene, "targetScene");
            DataContract.Requires(View.Scenes.Contains(targetScene), "View.Scenes.Contains(targetScene)");

            SetCommand(target, dataEvent, Commands.Next(targetScene.Id, autoRevert, autoRevertDuration), condition);
            return targetScene;
        }

        /// <summary>
        /// The new scene is a child of the edited scene and gets one empty key frame and a UTC
        /// creation time. It is added to the view before SetCommand so that its id is known when
        /// the command refers to it. With markAsExclusive, MakeExclusive assigns its state group.
        /// </summary>
        public Scene AddNewScene(ViewElement target, DataEvent dataEvent, CommandCondition condition, DataEvent autoRevert, int autoRevertDuration, string baseName = null, bool markAsExclusive = true)
        {
            DataContract.NotNull(target, "target");
            DataContract.NotNull(dataEvent, "dataEvent");

            var childScene = new Scene
            {
                ParentScene = CurrentScene.Id,
                Title = GetNewSceneName(baseName),
                KeyFrames = { new KeyFrame() },
                Created = DateTime.UtcNow
            };

            View.Scenes.Add(childScene);

            SetCommand(target, dataEvent, Commands.Next(childScene.Id, autoRevert, autoRevertDuration), condition);
            if (markAsExclusive)
            {
                MakeExclusive(childScene);
            }

            return childScene;
        }

        /// <summary>
        /// The new scene is a child of the edited scene but is based on targetScene, and it is
        /// reached by a SwitchTo command rather than Next. No null checks are made here.
        /// </summary>
        public Scene AddSwitchToAndTweakScene(ViewElement target, DataEvent dataEvent, CommandCondition condition, Scene targetScene, DataEvent autoRevertEvent, int autoRevertDuration, string baseName = null, bool markAsExclusive = true)
        {
            var childScene = new Scene
            {
                ParentScene = CurrentScene.Id,
                BasedOn = targetScene.Id,
                Title = GetNewSceneName(baseName),
                KeyFrames = { new KeyFrame() },
                Created = DateTime.UtcNow
            };

            View.Scenes.Add(childScene);

            SetCommand(target, dataEvent, Commands.SwitchTo(childScene.Id, autoRevertEvent, autoRevertDuration), condition);
            if (markAsExclusive)
            {
                MakeExclusive(childScene);
            }

            return childScene;
        }

        public void AddSwitchToScene(ViewElement target, DataEvent dataEvent, CommandCondition condition, Scene targetScene, DataEvent autoRevertEvent, int autoRevertDuration)
        {
            SetCommand(target, dataEvent, Commands.SwitchTo(targetScene.Id, autoRevertEvent, autoRevertDuration), condition);
        }

        /// <summary>
        /// The new scene is a child of targetScene. ChangeBasedOnScene then bases it on the edited
        /// scene through ReloadOnUndoOperation. The command still sits on the trigger in the edited
        /// scene.
        /// </summary>
        public Scene AddNewSceneCopiedFrom(ViewElement target, DataEvent dataEvent, CommandCondition condition, Scene targetScene, DataEvent autoRevert, int autoRevertDuration, string baseName = null, bool markAsExclusive = true)
        {
            DataContract.NotNull(target, "target");
            DataContract.NotNull(dataEvent, "dataEvent");
            DataContract.NotNull(targetScene, "targetScene");

            var newScene = new Scene
            {
                ParentScene = targetScene.Id,
                Title = GetNewSceneName(baseName),
                KeyFrames = { new KeyFrame() },
                Created = DateTime.UtcNow
            };

            View.Scenes.Add(newScene);
            ChangeBasedOnScene(newScene, CurrentScene, false);

            SetCommand(target, dataEvent, Commands.Next(newScene.Id, autoRevert, autoRevertDuration), condition);
            if (markAsExclusive)
            {
                MakeExclusive(newScene);
            }

            return newScene;
        }

        /// <summary>
        /// Copies targetScene's whole dependent subtree under a new child of the edited scene. The
        /// writer maps the child's id to itself and targetScene's id to the child, so references to
        /// targetScene inside the copies point at the child.
        /// </summary>
        public Scene AddNewBranchCopiedFrom(ViewElement target, DataEvent dataEvent, CommandCondition condition, Scene targetScene, DataEvent autoRevert, int autoRevertDuration, string baseName = null, bool markAsExclusive = true)
        {
            DataContract.NotNull(target, "target");
            DataContract.NotNull(dataEvent, "dataEvent");
            DataContract.NotNull(targetScene, "targetScene");

            var childScene = new Scene
            {
                ParentScene = CurrentScene.Id,
                Title = GetNewSceneName(baseName),
                KeyFrames = { new KeyFrame() },
                Created = DateTime.UtcNow
            };

            var writer = new MappingCloneWriter();
            writer.SetId(childScene.Id, childScene.Id);
            writer.SetId(targetScene.Id, childScene.Id);

            // Materialized once so descendants and copies stay index-aligned in the loop further
            // on.
            var descendants = _scenesGraph.GetScenesDependentOn(targetScene, true).ToArray();
            var copies = new List<Scene>();
            foreach (var s in descendants)
            {
                copies.Add(new Scene
                {
                    Id = writer.GetId(s.Id, true),
                    Created = DateTime.UtcNow,
                    BasedOn = s.BasedOn,
                    ParentScene = s.ParentScene // this is set outside of the loop
                });
            }

            // The child is added first, then each copy is added after its ParentScene and BasedOn
            // have been remapped through the writer. Ids with no mapping are passed to GetId with
            // false.
            View.Scenes.Add(childScene);
            foreach (var copy in copies)
            {
                copy.ParentScene = writer.GetId(copy.ParentScene, false);
                copy.BasedOn = writer.GetId(copy.BasedOn, false);
                View.Scenes.Add(copy);
            }

            var targetView = GetViewAtScene(targetScene);
            var currentView = GetViewAtScene(CurrentScene);
            // The child's first key frame receives the differences between the view at the edited
            // scene and the view at targetScene. These are cloned through the writer so scene ids
            // in them are remapped too.
            var changes = Differences.GetDifferences(currentView.Content, targetView.Content);

            childScene.KeyFrames[0].Operations.AddRange(changes.Select(op => op.Clone(writer)));

            // copies[i] was built from descendants[i], so each copy receives clones of its own
            // source scene's key frames.
            for (var i = 0; i < descendants.Length; i++)
            {
                var oldScene = descendants[i];
                var newScene = copies[i];

                // the base keyframeclones the old keyframe
                newScene.KeyFrames.AddRange(oldScene.KeyFrames.Clone(writer));
            }

            SetCommand(target, dataEvent, Commands.Next(childScene.Id, autoRevert, autoRevertDuration), condition);
            if (markAsExclusive)
            {
                MakeExclusive(childScene);
            }

            return childScene;
        }

        public void AddOpenUrl(ViewElement target, DataEvent dataEvent, CommandCondition condition, string url)
        {
            DataContract.NotNull(target, "target");
            DataContract.NotNull(dataEvent, "dataEvent");
            // An empty url fails the contract as well as a null one.
            DataContract.NotNullOrEmpty(url, "url");

            SetCommand(target, dataEvent, Commands.OpenUrl(url), condition);
        }
        
        public void AddNavigateToScreen(
            ViewElement target, 
            DataEvent dataEvent, 
            CommandCondition condition, 
            DocRef targetScreen, 
            string state,
            NavigateTransitionType transitionType = NavigateTransitionType.None, 
            double duration = 0.0, 
            Direction direction = Direction.Up)
        {
            DataContract.NotNull(target, "target");
            DataContract.NotNull(dataEvent, "dataEvent");

            // A null state is passed on as an empty string.
            SetCommand(target, dataEvent, Commands.Navigate( targetScreen, state ?? string.Empty, transitionType, duration, direction), condition);
        }

        /// <summary>
        /// Builds a Revert command that goes back one step toward the edited scene. The scene must
        /// be the edited scene or lie on GetPathTo(CurrentScene); otherwise this throws.
        /// </summary>
        public void AddRevertScene(ViewElement target, DataEvent dataEvent, CommandCondition condition, Scene scene, int revertDuration)
        {
            DataContract.NotNull(target, "target");
            DataContract.NotNull(dataEvent, "dataEvent");

            var pathToCurrent = _scenesGraph.GetPathTo(CurrentScene);
            // For example, if the path is [A, B, C] with C being edited: scene A gives the flow
            // [A, B, C] and B as back scene; scene B gives [B, C] and C; scene C gives an empty
            // flow, which falls back to C.
            var sceneFlow = scene == CurrentScene ? new List<Scene>() : pathToCurrent.Contains(scene) ? pathToCurrent.SkipWhile(s => s != scene).ToList() : null;
            if (sceneFlow == null)
            {
                throw new ArgumentException(EX.NoPathFromSceneToScene(scene.Title, CurrentScene.Title));
            }

            var backScene = (sceneFlow.Count > 1) ? sceneFlow[1] : CurrentScene;
            var revertCommand = Commands.Revert(backScene.Id, revertDuration);
            SetCommand(target, dataEvent, revertCommand, condition);
        }

        /// <summary>
        /// An apply scene is a child of the edited scene, based on targetParentScene and flagged
        /// IsApply, and it is reached by an Apply command. It is not made exclusive.
        /// </summary>
        public Scene AddApplyScene(ViewElement target, DataEvent dataEvent, CommandCondition condition, Scene targetParentScene, string baseName = null)
        {
            var scene = new Scene
            {
                ParentScene = CurrentScene.Id,
                BasedOn = targetParentScene.Id,
                Title = GetNewSceneName(baseName),
                IsApply = true,
                KeyFrames = { new KeyFrame() },
                Created = DateTime.UtcNow
            };

            View.Scenes.Add(scene);
            SetCommand(target, dataEvent, Commands.Apply(scene.Id), condition);
            return scene;
        }

        public void AddClose(ViewElement target, DataEvent dataEvent, CommandCondition condition)
        {
            SetCommand(target, dataEvent, Commands.Close(), condition);
        }

        public void AddBack(ViewElement target, DataEvent dataEvent, CommandCondition condition)
        {
            SetCommand(target, dataEvent, Commands.Back(), condition);
        }

        /// <summary>
        /// Resolves the id in the bind scope of the given root, as found in the scene view. Returns
        /// null only when throwIfNotFound is false and the root or scope is missing.
        /// </summary>
        public ViewElement ResolveTrigger(ViewElement viewRoot, string id, bool throwIfNotFound = true)
        {
            var bindscope = GetTriggerBindscope(viewRoot, throwIfNotFound);

            return bindscope == null ? null : (ViewElement)bindscope.Resolve(id, true, throwIfNotFound);
        }

        public ViewElement ResolveTrigger(SceneTransition transition, bool throwIfNotFound = true)
        {
            // The transition's Trigger reference is resolved in the scene view's bind scope.
            return ToSceneObject(transition.Trigger, throwIfNotFound);
        }

        public bool IsExclusive(Scene scene)
        {
            return scene.IsExclusive;
        }

        /// <summary>
        /// Picks the state group in three steps. A scene based on another scene joins that scene's
        /// group. Otherwise, if its parent is based on a scene B, the group is B's id. Otherwise
        /// the group is the parent's id. For example, a child of root R with no BasedOn gets group
        /// R.
        /// </summary>
        public void MakeExclusive(Scene scene)
        {
            if (!String.IsNullOrEmpty(scene.BasedOn))
            {
                var basedOn = ScenesGraph.GetScene(scene.BasedOn, true);
                scene.StateGroup = basedOn.StateGroup;
                return;
            }

            var parentScene = ScenesGraph.GetScene(scene.ParentScene, true);
            if (!String.IsNullOrEmpty(parentScene.BasedOn))
            {
                var basedOn = ScenesGraph.GetScene(parentScene.BasedOn, true);
                scene.StateGroup = basedOn.Id;
                return;
            }

            scene.StateGroup = parentScene.Id;
        }

        public void MakeShared(Scene scene)
        {
            // An empty state group marks the scene as shared.
            scene.StateGroup = string.Empty;
        }

        public void ChangeParentScene(Scene scene, Scene newParent)
        {
            // Like the next three methods, this runs through ReloadOnUndoOperation, so with undo
            // support the change is made on a temporary editor over the main document.
            ReloadOnUndoOperation(editor => SceneEditorBasedOnChange.ChangeParentScene(editor, scene, newParent));
        }

        public void ChangeBasedOnScene(Scene scene, Scene newParent, bool overrideInteractionsAtNewParent)
        {
			ReloadOnUndoOperation(editor => SceneEditorBasedOnChange.ChangeBasedOnScene(editor, scene, newParent, overrideInteractionsAtNewParent));
        }

        public void RemoveScenes(IEnumerable<Scene> scenes, bool deleteChildScenes)
        {
            ReloadOnUndoOperation(editor => SceneEditorRemoveScene.RemoveScenes(editor, scenes, deleteChildScenes));
        }

        public void RemoveScene(Scene scene, bool deleteChildScenes = true)
        {
            ReloadOnUndoOperation(editor => SceneEditorRemoveScene.RemoveScene(editor, scene, deleteChildScenes));
        }

        /// <summary>
        /// Owner transitions that go forward or are disconnected stand for their target scenes and
        /// remove those scenes. Every other transition is removed on its own. The start state check
        /// runs before anything is changed.
        /// </summary>
        public void RemoveSceneAndTransitions(IEnumerable<SceneTransition> transitions, bool deleteChildScenes = true)
        {
            var affectedScenes = new HashSet<Scene>();
            var affectedTransitions = new HashSet<SceneTransition>();
            foreach (var transition in transitions)
            {
                if (transition.IsOwnerTransition && (transition.IsForward || transition.IsDisconnected))
                {
                    affectedScenes.Add(transition.TargetScene);
                }
                else
                {
                    affectedTransitions.Add(transition);
                }
            }

            if (affectedScenes.Contains(View.DefaultScene))
            {
                throw DataContract.RaiseInvalidOperationException("Cannot remove the start state.");
            }

            ReloadOnUndoOperation(editor =>
            {
                // Transitions are removed before scenes, inside the same temporary editor run.
                editor.RemoveTransitions(affectedTransitions);
                if (affectedScenes.Count > 0)
                {
                    editor.RemoveScenes(affectedScenes, deleteChildScenes);
                }
            });
        }

        /// <summary>
        /// Removes a key frame other than the edited one from the edited scene. If the removed key
        /// frame comes earlier, the scene view is rolled back before it and replayed afterwards.
        /// Elements created in it lose their dependent operations. Later start times shift back,
        /// and event operations of a removed first key frame move to the new first key frame.
        /// </summary>
        public void RemoveKeyFrame(KeyFrame keyFrame)
        {
            DataContract.Requires(keyFrame.Scene == this.CurrentScene, "keyFrame.Scene == CurrentScene");
            DataContract.Requires(keyFrame != CurrentKeyFrame, "keyFrame != CurrentKeyFrame");

            var keyFrames = keyFrame.Scene.KeyFrames;
            var keyFrameIndex = keyFrames.IndexOf(keyFrame);
            var currentKeyFrameIndex = keyFrames.IndexOf(CurrentKeyFrame);
            // For example, with key frames [K0, K1, K2, K3], K3 edited and K1 removed: roll back
            // to before K1 here, remove it, then AppyFromKeyFrame(1, 3) replays indexes 1 and 2 of
            // [K0, K2, K3], that is K2 and the edited K3.
            if (currentKeyFrameIndex > keyFrameIndex)
            {
                RollbackKeyFrame(CurrentScene, keyFrameIndex);
            }

            // A snapshot taken before removal, so the operations can still be inspected and moved
            // once the key frame is gone.
            var operations = keyFrame.Operations.ToArray();
            foreach (var add in operations.OfType<Add>())
            {
                RemoveDependentOperations(add, keyFrame);
            }

            CurrentScene.KeyFrames.RemoveAt(keyFrameIndex);

            for (var i = keyFrameIndex; i < keyFrames.Count; i++)
            {
                var operations2 = keyFrames[i].Operations;
                for (var j = 0; j < operations2.Count; j++)
                {
                    // Later key frames shift back by the removed duration. For example, with a 300
                    // ms key frame removed, an operation at 900 ms moves to 600 ms.
                    operations2[j].StartTimeMilliseconds -= keyFrame.Duration;
                }
            }

            // Command adds and removes defined in a removed first key frame are moved into the new
            // first key frame, so the scene keeps its interactions.
            if (keyFrameIndex == 0)
            {
                foreach (var operation in operations)
                {
                    if (IsOperationOverEvent(operation))
                    {
                        if (operation.KeyFrame != null)
                        {
                            operation.KeyFrame.Operations.Remove(operation);
                        }

                        keyFrames[0].Operations.Add(operation);
                    }
                }
            }

            if (currentKeyFrameIndex > keyFrameIndex)
            {
                AppyFromKeyFrame(CurrentScene, keyFrameIndex, currentKeyFrameIndex);
            }

            // With one key frame left, its duration becomes the latest end time of its operations,
            // or 0 when it has none.
            if (CurrentScene.KeyFrames.Count == 1)
            {
                var firstKeyFrame = CurrentScene.KeyFrames[0];
                firstKeyFrame.Duration = firstKeyFrame.Operations.Count == 0
                    ? 0
                    : firstKeyFrame.Operations.Max(op => op.EndTimeMilliseconds);
            }
        }

        /// <summary>
        /// Takes back the Remove operation that disabled an inherited handler in the edited scene's
        /// first key frame, and returns whether one was found. GetRemoveCommandOperation uses
        /// SingleOrDefault, so more than one match throws.
        /// </summary>
        public bool ReenableHandler(ViewElement trigger, DataEvent dataEvent, Command command, CommandCondition condition)
        {
            DataContract.Requires(trigger.OwnerView == this.SceneView, "trigger.OwnerView == SceneView");

            var appliedOperation = GetRemoveCommandOperation(trigger, dataEvent, command, condition);
            if (appliedOperation != null)
            {
                // When the first key frame is the edited one, its operations live in the
                // synchronizer, which removes them. Otherwise the applied Remove sits in the
                // rollback list, so it is rolled back there and its definition removed by hand
                // with tracking off.
                if (CurrentKeyFrame == CurrentScene.KeyFrames[0])
                {
                    RemoveOperation(appliedOperation.Definition);
                }
                else
                {
                    DisableSceneTracking();
                    try
                    {
                        appliedOperation.RollbackAction(new RollbackContext(false, 0, 1));
                        CurrentScene.KeyFrames[0].Operations.Remove(appliedOperation.Definition);
                        _rollbackActions.Remove(appliedOperation.Definition);
                    }
                    finally
                    {
                        EnableSceneTracking();
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the removed command in view form, or null when the trigger has no virtual
        /// element. How it works depends on where the trigger was created: in the edited key frame,
        /// earlier in this scene, or in an earlier scene.
        /// </summary>
        public Command RemoveCommand(ViewElement trigger, DataEvent dataEvent, CommandCondition condition)
        {
            trigger = VirtualElement.Get(trigger);
            if (trigger == null) return null;

            // Prepare the AddCommand for removal
            var owner = GetOwner(trigger, true);
            // Either the trigger belongs to the edited key frame, or the first key frame is
            // edited. In both cases the synchronizer records a plain removal.
            if (owner == CurrentKeyFrame || CurrentKeyFrame == CurrentScene.KeyFrames[0])
            {
                // simply remove it
                return Commands.RemoveCommand(trigger, dataEvent, condition);
            }
            
            // Created earlier in this scene: the removal is carried through UpdateViewObject so
            // both the scene and view copies change.
            if (owner.Scene == this.CurrentScene)
            {
                Command removedCommand = null;
                this.UpdateViewObject(trigger, viewTrigger => removedCommand = Commands.RemoveCommand(viewTrigger, dataEvent, condition));
                return removedCommand;
            }

            // Created in an earlier scene: looked up including inherited commands, and converted
            // to view form before anything is undone.
            var commandToRemove = Commands.GetCommand(trigger, dataEvent, condition, true);
            var viewCommandToRemove = commandToRemove != null ? this.ToViewObject(commandToRemove, true) : null;
            if (commandToRemove != null)
            {
                // undo the last added command
                // In that scene, a set of operations was added defining the command (ConditionalCommand, SceneCommand, etc).
                // We need to undo that operation so that the command is not created in that scene. If the command still exists
                // at this point, it means the AddCommand is defined in this flow and comming from a previous scene.
                UndoLastSetCommand(trigger, dataEvent, condition);

                // Looked up again because undoing this scene's own set may already have removed
                // the command.
                commandToRemove = Commands.GetCommand(trigger, dataEvent, condition);
                if (commandToRemove != null)
                {
                    DisableSceneTracking();
                    try
                    {
                        // The AddCommand exists in the current flow ==> create a remove operation.
                        viewCommandToRemove = this.ToViewObject(commandToRemove, true);
                        var scope = ObjectReference.GetScope(ObjectReference.Build(Root, trigger));
                        var removeOperation = OperationFactory.Remove(scope, dataEvent.GetCommands(trigger), viewCommandToRemove);
                        var appliedRemove = removeOperation.PerformExecute(_currentOperationContext);
                        // The Remove goes first in the first key frame's operations, while its
                        // applied action is appended to the end of the rollback list.
                        CurrentScene.KeyFrames[0].Operations.Insert(0, removeOperation);
                        _rollbackActions.Insert(appliedRemove, _rollbackActions.Count);
                    }
                    finally
                    {
                        EnableSceneTracking();
                    }
                }
            }

            return viewCommandToRemove;

        }

        public void RemoveOperation(Operation operation)
        {
            // Deapply removes the operation through the synchronizer, and Flush records the result
            // at once.
            _sceneToView.Deapply(operation);
            Flush();
        }

        /// <summary>
        /// Runs on a temporary editor. Key frames are visited from last to first, and each is
        /// edited so invalidity is judged against its own state. Only operations still in a
        /// collection are removed; an invalid Add first takes its dependent operations with it.
        /// </summary>
        public void RemoveInvalidOperations(Scene scene)
        {
            ReloadOnUndoOperation(editor =>
            {
                foreach (var keyFrame in scene.KeyFrames.Reverse())
                {
                    editor.EditKeyFrame(keyFrame);
                    foreach (var operation in keyFrame.Operations.Reverse().ToList())
                    {
                        if (IsInvalid(operation) && operation.ParentElement != null)
                        {
                            if (operation.OperationType == OperationType.Add)
                            {
                                RemoveDependentOperations((Add)operation, keyFrame);
                            }

                            keyFrame.Operations.Remove(operation);
                        }
                    }
                }
            });
        }

        public void RemoveInvalidTransitions(ViewElement element)
        {
            // Kept as a one-line entry point; the work is done by
            // SceneEditorRemoveInvalidTransitions.
            SceneEditorRemoveInvalidTransitions.RemoveInvalidTransitions(this, element);
        }

        public void RemoveTransitions(ViewElement trigger, DataEvent dataEvent, CommandCondition condition = null)
        {
            RemoveTransitions(GetTransitions(trigger, dataEvent, condition));
        }

        public void RemoveTransitions(IEnumerable<SceneTransition> transitions)
        {
            // Materialized once, because the sequence is checked and then iterated, possibly
            // inside a temporary editor.
            var transitionList = transitions.ToList();
            // If any transition starts in another key frame, all of them are removed through
            // ReloadOnUndoOperation. Otherwise they are removed in place.
            if (transitionList.Any(t => t.SourceKeyFrame != CurrentKeyFrame))
            {
                ReloadOnUndoOperation(editor =>
                {
                    foreach (var transition in transitionList)
                    {
                        editor.RemoveTransition(transition);
                    }
                });
            }
            else
            {
                foreach (var transition in transitionList)
                {
                    RemoveTransition(transition);
                }
            }
        }

        /// <summary>
        /// Disconnected transitions fail the contract. A transition from the edited key frame is
        /// handled here. Any other is handled on a temporary editor that edits its source key frame
        /// first and then calls this method again.
        /// </summary>
        public void RemoveTransition(SceneTransition transition)
        {
            DataContract.Requires(!transition.IsDisconnected);

            if (transition.SourceKeyFrame == CurrentKeyFrame)
            {
                var trigger = ResolveTrigger(transition);

                // if the command is defined in this keyframe, we simply remove
                if (GetOwner(trigger) == CurrentKeyFrame)
                {
                    Commands.RemoveCommand(trigger, transition.DataEvent, transition.Condition);
                    return;
                }

                // if the command is inherited, we need to disable transitions in the scene
                foreach (var op in CurrentKeyFrame.Operations.OfType<Add>())
                {
                    var command = op.Item as Command;
                    if (command != null)
                    {
                        var cmandConditional = command as ConditionalCommand;
                        if (cmandConditional != null)
                        {
                            command = cmandConditional.Command;
                        }

                        if (command == transition.Command)
                        {
                            _sceneToView.Deapply(op);
                            break;
                        }
                    }
                }
            }
            else
            {
                ReloadOnUndoOperation(editor =>
                {
                    editor.EditKeyFrame(transition.SourceKeyFrame);
                    editor.RemoveTransition(transition);
                });
            }
        }
        public View GetViewAtScene(Scene target)
        {
            // Views at a scene or key frame are built by the scene graph, apart from the scene
            // view.
            return _scenesGraph.GetViewAtScene(target);
        }

        public View GetViewAtKeyFrame(KeyFrame keyFrame)
        {
            return _scenesGraph.GetViewAtKeyFrame(keyFrame);
        }

        public string GetReference(ViewElement sceneElement)
        {
            // The reference is built relative to the scene view root.
            return GetReference(SceneView, sceneElement);
        }

        /// <summary>
        /// True for an Add into an event-command property, or for a Remove whose target resolves to
        /// a Command in the main view. Null and every other operation give false.
        /// </summary>
        public bool IsOperationOverEvent(Operation operation)
        {
            if (operation == null) return false;
            if (operation.OperationType == OperationType.Add)
            {
                var add = (Add)operation;
                if (add.Property != null && add.Property.IsEventCommand)
                {
                    return true;
                }
            }
            else if (operation.OperationType == OperationType.Remove && ToViewObject(operation.Target, false) is Command)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Walks the scenes that GetBasedOnPathTo returns with false, in reverse. It returns true
        /// on the first scene that holds a transition for this trigger reference, event name and
        /// condition.
        /// </summary>
        public bool HasPreviousSceneCommand(ViewElement trigger, DataEvent dataEvent, CommandCondition condition = null)
        {
            trigger = VirtualElement.Get(trigger);
            if (trigger == null) return false;

            foreach (var scene in _scenesGraph.GetBasedOnPathTo(CurrentScene, false).Reverse())
            {
                var triggerReference = GetTriggerReference(trigger);
                var transition = scene.GetTransition(triggerReference, dataEvent.Name, condition);
                if (transition != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A lazy iterator: nothing is computed until it is enumerated, and the editor state is
        /// read at that time. Root scenes yield nothing.
        /// </summary>
        public IEnumerable<SceneTransition> GetDisabledTransitions(ViewElement trigger)
        {
            trigger = VirtualElement.Get(trigger);
            if (trigger != null)
            {

                if (!CurrentScene.IsRootScene)
                {
                    var currentTransitions = GetActiveTransitions(trigger).ToList();

                    SceneInstance baseSceneInstance = CurrentSceneInstance.BasedOnScene;

                    // A null event, command and condition make the lookup return every command
                    // Remove on this trigger in the edited scene's first key frame.
                    var commandRemoves = GetRemoveCommandOperation(trigger).Cast<AppliedRemove>();
                    foreach (var operation in commandRemoves)
                    {
                        var commandProperty = (DataEventCommandProperty)operation.Collection.OwnerProperty;
                        var condition = operation.OldItem is ConditionalCommand ? ((ConditionalCommand)operation.OldItem).Condition : null;
                        // The transition a Remove disabled is the one last defined at the base
                        // scene for the same event and condition.
                        var disabledTransition = this.GetLastDefinedTransitionAt(baseSceneInstance.Scene, trigger, commandProperty.Event, condition);
                        if (disabledTransition != null)
                        {
                            //Check if this transition has been disabled.
                            bool anyTransition = currentTransitions.Any(t=> t.DataEvent == commandProperty.Event && t.MatchesCondition(condition));
                            if (!anyTransition)
                            {
                                yield return disabledTransition;
                            }
                        }
                    }
                }
            }
        }

        public IEnumerable<SceneTransition> GetActiveTransitions()
        {
            // Only elements attached to a view are asked for transitions, which leaves out
            // detached objects in the document.
            foreach (var element in this._sceneViewDocument.GetObjects().OfType<ViewElement>().Where(e => e.OwnerView != null))
            {
                foreach (var activeTransition in this.GetActiveTransitions(element))
                {
                    yield return activeTransition;
                }
            }
        }

        public IEnumerable<SceneTransition> GetActiveTransitions(ViewElement trigger)
        {
            return this.GetActiveTransitionsAt(this.CurrentScene, trigger);
        }

        /// <summary>
        /// For each design event of the trigger, yields the transition last defined on the based-on
        /// path to the scene. Events without DesignEventMetadata are skipped.
        /// </summary>
        public IEnumerable<SceneTransition> GetActiveTransitionsAt(Scene scene, ViewElement trigger)
        {
            trigger = VirtualElement.Get(trigger);
            if (trigger == null)
            {
                yield break;
            }

            var events = trigger.GetDataType().GetMembers<DataEvent>(true);
            foreach (var dataEvent in events)
            {
                var eventMetadata = dataEvent.GetMetadata<DesignEventMetadata>();
                if (eventMetadata == null)
                {
                    continue;
                }

                if (!eventMetadata.IsConditional || dataEvent == Content.SceneAppliedEvent)
                {
                    // The SceneApplied event is matched with a SceneCondition on the edited
                    // scene's id, whichever scene was passed in.
                    var sceneCondition = dataEvent == Content.SceneAppliedEvent
                        ? new SceneCondition(this.CurrentScene.Id)
                        : null;

                    // For unconditional events, a transition is looked up only when a handler
                    // exists and is yielded only when found.
                    if (Commands.HasHandler(trigger, dataEvent, sceneCondition))
                    {
                        var transition = this.GetLastDefinedTransitionAt(scene, trigger, dataEvent, sceneCondition);
                        if (transition != null)
                        {
                            yield return transition;
                        }
                    }
                }
                else
                {
                    // the result of commands must always return
                    foreach (var condition in Commands.GetEventConditions(trigger, dataEvent))
                    {
                        // For conditional events, each condition's lookup is yielded as it is,
                        // including a null result.
                        var transition = this.GetLastDefinedTransitionAt(scene, trigger, dataEvent, condition);
                        yield return transition;
                    }
                }
            }
        }

        /// <summary>
        /// Get list of SceneTransition
        /// This method doesn't traverse ascendents.
        /// </summary>
        public IEnumerable<SceneTransition> GetTransitions()
        {
            return this._scenesGraph.GetTransitions();
        }

        /// <summary>
        /// Get list of SceneTransition whose trigger, data event and condition match
        /// </summary>
        public IEnumerable<SceneTransition> GetTransitions(ViewElement sceneTrigger, DataEvent dataEvent, CommandCondition condition)
        {
            sceneTrigger = VirtualElement.Get(sceneTrigger);
            // Returns the shared empty sequence when the trigger has no virtual element.
            if (sceneTrigger == null) return DataPool.Empty<SceneTransition>();

            // Transitions store main view triggers, so the scene trigger is mapped to the main
            // view before comparing.
            var viewTrigger = this.ToViewObject(VirtualElement.Get(sceneTrigger));

            return GetTransitions()
                    .Where(t => t.TriggerObject == viewTrigger && t.DataEvent == dataEvent && t.MatchesCondition(condition));
        }

        public SceneTransition GetTransition(Scene scene, ViewElement trigger, DataEvent dataEvent, CommandCondition condition = null)
        {
            trigger = VirtualElement.Get(trigger);
            if (trigger == null) return null;

            // The graph is searched with the trigger's reference relative to the bind scope root
            // content.
            var triggerReference = GetTriggerReference(trigger);
            return ScenesGraph.GetTransition(scene, triggerReference, dataEvent, condition);
        }

        /// <summary>
        /// Finds the key frame that created the object. Virtual elements answer through their own
        /// GetOwner, using the private lookup and the graph's ancestor test. Throws only when
        /// throwIfNotFound is true.
        /// </summary>
        public KeyFrame GetOwner(DataObject obj, bool throwIfNotFound = true)
        {
            DataContract.NotNull(obj, "obj");

            var virtualElement = obj as IVirtualElement;
            if (virtualElement != null)
            {
                var owner = virtualElement.GetOwner(o => GetOwnerPrivate(o, false), ScenesGraph.IsAncestorOf);
                if (owner == null)
                {
                    if (throwIfNotFound)
                    {
                        throw DataContract.RaiseArgumentException("obj", "Owner not found for {0}", obj);
                    }
                }

                return owner;
            }

            return GetOwnerPrivate(obj, throwIfNotFound);
        }

        public void ResetTemplate(ISharedPart sharedPart)
        {
            // The part's Control is checked for ownership, its instance's parent control is
            // tracked, and its SharedControl is reapplied.
            ResetTemplate(sharedPart.Control, (SharedControl)sharedPart.Instance.ParentControl, sharedPart.SharedControl);
        }

        /// <summary>
        /// Resets a shared control (a screen part instance, a shared part) to its template: the
        /// control is the element whose owner is checked, the tracked control and the template holder.
        /// </summary>
        public void ResetTemplate(SharedControl sharedControl)
        {
            ResetTemplate(sharedControl, sharedControl, sharedControl);
        }

        /// <summary>
        /// Allowed only in the key frame that created the element. Tracked operations are deapplied
        /// newest first, when still in a collection. The template is then reapplied with both
        /// trackings off, so the reapply creates neither operations nor transaction entries.
        /// </summary>
        private void ResetTemplate(DataObject virtualElement, SharedControl trackedControl, SharedControl sharedControl)
        {
            // Get the owner at the user
            var owner = this.GetOwner(virtualElement);
            if (owner != this.CurrentKeyFrame)
            {
                throw DataContract.RaiseInvalidOperationException("Item can only be reset in the state were the item was created. Expected state: {0} Current state: {1}", owner, this.CurrentKeyFrame);
            }

            var tracker = _sceneToView.GetSharedControlTracker(trackedControl);
            {
                var operations = tracker.Operations.ToList();
                operations.Reverse();
                foreach (var op in operations)
                {
                    if (op.Definition.ParentElement != null)
                    {
                        _sceneToView.Deapply(op.Definition);
                    }
                }
            }

            DisableSceneTracking();
            DisableTransactionTracking();
            try
            {
                sharedControl.Reapply();
            }
            finally
            {
                // Re-enabled in the reverse order of disabling.
                EnableTransactionTracking();
                EnableSceneTracking();
            }
        }

        public string GetReference(ViewElement relativeTo, ViewElement sceneElement)
        {
            // ObjectReference builds the reference path from relativeTo down to the element.
            return ObjectReference.Build(relativeTo, sceneElement);
        }

        /// <summary>
        /// Runs a structural edit. With undo support, a temporary editor over the same main
        /// document makes the change from the start key frame and is disposed. If the active
        /// transaction recorded operations, the start state is set to full reload and a next edit
        /// state is chosen that still exists. Without undo, this editor goes to the start, runs the
        /// edit and returns if its key frame survived.
        /// </summary>
        public void ReloadOnUndoOperation(Action<SceneEditor> editAction)
        {
            if (IsUndoSupported)
            {
                using (var reloadedEditor = Create(ViewDocument, _viewHostFactory))
                {
                    // Every structural edit starts from the default scene's first key frame, so
                    // later key frames of the edited scene are not replayed when the edit runs.
                    reloadedEditor.EditKeyFrame(reloadedEditor.View.DefaultScene.KeyFrames[0]);
                    editAction(reloadedEditor);
                }

                if (_transactionManager.ActiveTransaction != null && _transactionManager.ActiveTransaction.Operations.Length > 0)
                {
                    _editedSceneManager.ForceReloadOnStartState();
                    // The edited scene was removed, so editing falls back to the default scene's
                    // first key frame.
                    if (CurrentScene.ParentElement == null)
                    {
                        _nextEditState = new EditState(null, this.View.DefaultScene.KeyFrames[0], ReloadOption.All);
                    }
                    else if (CurrentKeyFrame.ParentElement == null)
                    {
                        // The edited key frame was removed. The first key frame of the scene is
                        // used, with its owner to-scene transition if a transition was being
                        // edited.
                        var transition = !this.IsEditingTransition ? null : this.ScenesGraph.GetTransitionsTo(CurrentScene).First(t => t.IsOwnerTransition && t.IsToScene);
                        _nextEditState = new EditState(transition, CurrentScene.KeyFrames[0], ReloadOption.All);
                    }
                    else if (CurrentTransition != null && CurrentTransition.SourceScene.ParentElement == null)
                    {
                        // The source scene of the edited transition was removed. The first
                        // disconnected or Next transition into the scene is used, which may be
                        // null.
                        _nextEditState = new EditState(_scenesGraph.GetTransitionsTo(CurrentScene).FirstOrDefault(t => t.IsDisconnected || t.IsNext), CurrentKeyFrame, ReloadOption.All);
                    }
                    else
                    {
                        _nextEditState = new EditState(CurrentTransition, CurrentKeyFrame, ReloadOption.All);
                    }
                }
            }
            else
            {
                var currentKeyFrame = this.CurrentKeyFrame;
                EditKeyFrame(View.DefaultScene.KeyFrames[0]);
                editAction(this);
                // The previous key frame is edited again only if it is still part of the main
                // view.
                if (currentKeyFrame.OwnerView == this.View)
                {
                    EditKeyFrame(currentKeyFrame);
                }
            }

            // Flushed in both branches so the edit's effects are recorded before returning.
            Flush();
        }

        void ISceneEditor.RemoveOperation(IAppliedOperation operation)
        {
            // Only removes from the edited key frame. An operation that is not there throws.
            if (!CurrentKeyFrame.Operations.Remove(operation.Definition))
            {
                throw new ArgumentException(EX.OperationDoesNotExist);
            }
        }

        int ISceneEditor.AddOperation(IAppliedOperation operation)
        {
            return ((ISceneEditor)this).InsertOperation(operation, null, -1);
        }

        /// <summary>
        /// Inserts at the end when before is null. Otherwise the hint is used if
        /// operations[hintIndex] is before's definition, and IndexOf is used if not; an unknown
        /// before throws. For example, hint 2 with operations[2] equal to before inserts at 2
        /// without a search.
        /// </summary>
        int ISceneEditor.InsertOperation(IAppliedOperation operation, IAppliedOperation before, int hintIndex)
        {
            if (DefaultEasing != null)
            {
                var changeOperation = operation.Definition as ChangeOperation;
                if (changeOperation != null)
                {
                    changeOperation.Easing = DefaultEasing;
                }
            }
            int index;
            var operations = CurrentKeyFrame.Operations;
            if (before == null)
            {
                index = operations.Count;
            }
            else
            {
                var beforeOp = before.Definition;
                if (hintIndex >= 0 && operations.Count > hintIndex && operations[hintIndex] == beforeOp)
                {
                    index = hintIndex;
                }
                else
                {
                    index = operations.IndexOf(beforeOp);
                    if (index == -1)
                    {
                        throw DataContract.RaiseArgumentException("before", "No such operation");
                    }
                }
            }

            operations.Insert(index, operation.Definition);

            return index;
        }

        int ISceneEditor.MoveOperation(IAppliedOperation operation, IAppliedOperation before, int hintIndex)
        {
            var operations = CurrentKeyFrame.Operations;
            if (!operations.Remove(operation.Definition))
            {
                throw new ArgumentException(EX.OperationDoesNotExist);
            }

            // The operation was removed first, so the hint is checked against the shortened list.
            int index = before == null ? operations.Count
                : hintIndex >= 0 && hintIndex < operations.Count && operations[hintIndex] == before.Definition ? hintIndex
                : operations.IndexOf(before.Definition);
            operations.Insert(index, operation.Definition);
            return index;
        }

        ViewElement ISceneEditor.Content { get { return Root; } }

        bool ISceneEditor.IsApplyingInternalOperations { get { return SceneView.IsApplyingOperation; } }

        KeyFrame ISceneEditor.GetKeyFrame(DataObject obj, bool throwIfNotFound)
        {
            return this.GetOwner(obj, throwIfNotFound);
        }

        internal void RemoveDependentOperations(IEnumerable<ViewElement> elements, KeyFrame startKeyFrame)
        {
            // References are built from each element's last parent, and Remove operations in the
            // start key frame that depend on them are kept.
            RemoveDependentOperations(elements.Select(e => ObjectReference.BuildFromLastParent(this.SceneView, e)), startKeyFrame, true);
        }

        /// <summary>
        /// Core of the view-object updates. A template instance element that customization did not
        /// add is edited in its owner key frame on a temporary editor, found again by reference. An
        /// object with no scene counterpart gets the action directly. Otherwise the action is
        /// applied to the view copy and then, if allowed, to the scene element, with tracking off.
        /// </summary>
        private void UpdateViewObject<T>(T dataObject, Action<T> action, Func<T, T, bool> updateSceneObject, bool applyOverTemplate, bool throwIfSceneObjectNotFound)
            where T : DataObject
        {
            // Retrieve element in scene
            var element = this.ToSceneObject(dataObject, throwIfSceneObjectNotFound);
            if (element != null && !applyOverTemplate && element.IsTemplateInstance() && !Templates.Templates.WasAddedByCustomization(element))
            {
                var owner = this.GetOwner(element);
                var elementInScene = element as ViewElement;
                if (elementInScene == null)
                {
                    throw new NotSupportedException("Unable to edit a view object of a scene customization that's not a ViewElement.");
                }
                // A reference from the scene view content lets the temporary editor find the same
                // element in its own scene view.
                var reference = ObjectReference.Build(this.SceneView.Content, elementInScene);
                ReloadOnUndoOperation(editor =>
                {

                    editor.EditKeyFrame(owner);
                    var viewElement = (T)editor.SceneView.BindScope.Resolve(reference, true, true);
                    action(viewElement);
                });

                return;
            }

            if (element == null)
            {
                action(dataObject);
                return;
            }

            // Tracking is off because the view copy and the scene element are both changed by hand
            // here.
            _sceneToView.Disable();
            try
            {
                // While the mapper is active, objects newly attached to the main document are
                // paired, in order, with those attached to the scene document, so objects created
                // by the action get scene mappings.
                using (new ViewToSceneMapper(this))
                {
                    // Retrieve view element (element copy of scene state)
                    var viewElement = this.ToViewObject(element);

                    // Extract information from sceneModel before we update it. Update requires knowing the old value.
                    var updateResult = updateSceneObject == null || updateSceneObject(viewElement, element);

                    // Update the element copy with new model (which doesn't affect the source model anyway)
                    action(viewElement);

                    // Update the source model so we can properly compute the diff and create an operation.
                    if (updateResult)
                    {
                        action(element);
                    }
                }
            }
            finally
            {
                _sceneToView.Enable();
            }
        }

        /// <summary>
        /// For objects added by an instantiated template, the owner is the later of two: the key
        /// frame owning the instance root, and the key frame owning the object's view form. It is
        /// the object's if the root's scene is an ancestor of it, or if both are in one scene with
        /// the root at a lower index. For example, root at key frame 0 and object at key frame 2 of
        /// one scene give key frame 2.
        /// </summary>
        private KeyFrame GetOwnerPrivate(DataObject obj, bool throwIfNotFound = true)
        {
            if (obj.WasAddedByInstantiatedTemplate())
            {
                var keyFrame = this.GetOwner(obj.GetInstanceRoot(), throwIfNotFound);
                var keyFrame2 = _scenesGraph.GetOwner(this.ToViewObject(obj), throwIfNotFound);

                if (keyFrame == null || keyFrame2 == null)
                    return null;

                if (_scenesGraph.IsAncestorOf(keyFrame.Scene, keyFrame2.Scene) || ((keyFrame.Scene == keyFrame2.Scene) && (keyFrame.Index < keyFrame2.Index)))
                {
                    return keyFrame2;
                }

                return keyFrame;
            }

            var viewObj = this.ToViewObject(obj, throwIfNotFound);
            if (viewObj == null)
                return null;

            return _scenesGraph.GetOwner(viewObj, throwIfNotFound);
        }

        private SceneTransition GetLastDefinedTransitionAt(Scene targetScene, ViewElement trigger, DataEvent dataEvent, CommandCondition condition = null)
        {
            trigger = VirtualElement.Get(trigger);
            if (trigger == null) return null;

            // The path is walked in reverse, so the first scene found with a matching transition
            // is returned.
            foreach (var scene in _scenesGraph.GetBasedOnPathTo(targetScene, true).Reverse())
            {
                var triggerReference = GetTriggerReference(trigger);
                var transition = scene.GetTransition(triggerReference, dataEvent.Name, condition);
                if (transition != null)
                {
                    return transition;
                }
            }

            return null;
        }

        private IAppliedOperation GetAppliedOperation(Operation operation, bool throwIfNotFound)
        {
            // The edited key frame is looked up first, and the rollback list is used only when it
            // has no applied form.
            var cloneOperation = GetAppliedOperationAtCurrentKeyFrame(operation, false);
            return cloneOperation ?? _rollbackActions.GetAppliedOperation(operation, throwIfNotFound);
        }

        private IAppliedOperation GetAppliedOperationAtCurrentKeyFrame(Operation operation, bool throwIfNotFound)
        {
            // Only applied editor operations count. An unapplied one gives null just like a
            // missing one.
            var editorOperation = this._sceneToView.GetOperation(operation, throwIfNotFound);
            return editorOperation == null || !editorOperation.IsApplied
                ? null
                : editorOperation.AppliedOperation;
        }

        /// <summary>
        /// Sets the command for a trigger event, creating operations that depend on where the
        /// trigger was created. Afterwards, Remove operations after the edited key frame that
        /// targeted the old command are retargeted to the new one.
        /// </summary>
        private void SetCommand(ViewElement trigger, DataEvent dataEvent, Command command, CommandCondition condition)
        {
            // Read before any change so its id is still known for retargeting at the end.
            var oldCommand = Commands.GetCommand(trigger, dataEvent, condition, false);
            Command newCommand = condition != null
                ? new ConditionalCommand(condition, command)
                : command;

            bool discardTrigger;
            // GetOrCreate reports whether the virtual element is new. A new element may have no
            // owner, so that lookup is not made to throw, and a missing owner counts as the edited
            // key frame.
            trigger = VirtualElement.GetOrCreate(trigger, out discardTrigger);

            // Find owner
            var ownerKeyFrame = this.GetOwner(trigger, !discardTrigger) ?? CurrentKeyFrame;

            // Act on owner
            if (ownerKeyFrame == CurrentKeyFrame || CurrentKeyFrame == CurrentScene.KeyFrames[0])
            {
                Commands.ReplaceCommand(trigger, dataEvent, newCommand);
            }
            else if (ownerKeyFrame.Scene == CurrentScene)
            {
                // Created earlier in this scene: a clone replaces the command through
                // UpdateViewObject so both copies change.
                UpdateViewObject(trigger, viewTrigger => Commands.ReplaceCommand(viewTrigger, dataEvent, newCommand.Clone(true)));
            }
            else
            {
                // Created in an earlier scene: this scene's own earlier Add and Remove for the
                // event are undone first, so the new Add replaces them instead of piling up.
                UndoLastSetCommand(trigger, dataEvent, condition);
                DisableSceneTracking();
                try
                {
                    var commandToRemove = Commands.GetCommand(trigger, dataEvent, condition, false);

                    // Create add operation with new command
                    var keyFrame = CurrentScene.KeyFrames[0];
                    var insertionIndex = keyFrame.Operations.Count;
                    // The applied Add has to sit in the rollback list where the first key frame's
                    // entries of this scene end, so a rollback undoes it in step with its
                    // definition.
                    var rollbackStartIdx = GetRollbackActionsCurrentSceneKeyFrame0End();

                    var addOp = OperationFactory.Add(((ISceneEditor)this).Root, dataEvent.
                        GetCommands(trigger), newCommand.Clone(true));

                    // Executed now with the current operation context so the scene view shows the
                    // command without a replay.
                    var appliedAdd = addOp.PerformExecute(_currentOperationContext);
                    keyFrame.Operations.Insert(insertionIndex, addOp);
                    _rollbackActions.Insert(appliedAdd, rollbackStartIdx);

                    // Remove the old command, if any
                    if (commandToRemove != null)
                    {
                        var oldCommandReference = ObjectReference.Build(this.Root, trigger);
                        var removeOp = OperationFactory.Remove(ObjectReference.GetScope(oldCommandReference), dataEvent.GetCommands(trigger), this.ToViewObject(commandToRemove));
                        var appliedRemove = removeOp.PerformExecute(_currentOperationContext);
                        // The Remove follows right after the Add in both the operations and the
                        // rollback list.
                        keyFrame.Operations.Insert(insertionIndex + 1, removeOp);
                        _rollbackActions.Insert(appliedRemove, rollbackStartIdx + 1);
                    }
                }
                finally
                {
                    EnableSceneTracking();
                }
            }

            if (oldCommand != null)
            {
                var affectedOps = ScenesGraph.GetOperationsAfter(CurrentKeyFrame);
                foreach (var operation in affectedOps.Where(op => op.OperationType == OperationType.Remove && op.Target == oldCommand.Id))
                {
                    operation.Target = newCommand.Id;
                }
            }
        }

        /// <summary>
        /// Counts the rollback entries up to the end of the edited scene's first key frame. Entries
        /// of other scenes are counted until the first entry of the edited scene. If that entry is
        /// from a later key frame, counting stops there; otherwise the run of first-key-frame
        /// entries is counted too. For example, [A0, A1, C0, C0, C1] with C edited gives 4. With no
        /// entry of C, the full count is returned.
        /// </summary>
        private int GetRollbackActionsCurrentSceneKeyFrame0End()
        {
            using (var enumerator = _rollbackActions.Operations.GetEnumerator())
            {
                var count = 0;
                while (enumerator.MoveNext())
                {
                    var op = enumerator.Current;
                    if (op.Definition.KeyFrame.Scene == CurrentScene)
                    {
                        if (op.Definition.KeyFrame != CurrentScene.KeyFrames[0])
                        {
                            break;
                        }

                        // The do-while first reads the entry that got the loop here again, so that
                        // entry is counted as well.
                        do
                        {
                            op = enumerator.Current;
                            if (op.Definition.KeyFrame != CurrentScene.KeyFrames[0])
                            {
                                break;
                            }
                            count++;
                        } while (enumerator.MoveNext());

                        break;
                    }
                    
                    count++;
                }
                return count;
            }
        }

        /// <summary>
        /// Removes this scene's own command Add and Remove for the trigger event from its first key
        /// frame. Both are rolled back in reverse of the order they hold in the rollback list. Then
        /// their definitions and rollback entries are deleted.
        /// </summary>
        private void UndoLastSetCommand(ViewElement trigger, DataEvent dataEvent, CommandCondition condition)
        {
            DataContract.Requires(CurrentKeyFrame != CurrentScene.KeyFrames[0], "Must not be called from keyframe 0");
            DataContract.Requires(this.GetOwner(trigger).Scene != CurrentScene, "Must not be called on the scene where the trigger was created.");

            DisableSceneTracking();
            try
            {
                // Delete last Add command if any
                var existingAdd = GetAddCommandOperation(trigger, dataEvent, condition);

                // In this scene, if we want to change command type from Add to Initiate we must remove the Add and Remove operations previously defined, if any
                // this is a system we put in because the scene may have had multiple transitions for the same design event but different triggers.
                // we want to remove all these.
                var existingRemove = GetRemoveCommandOperation(trigger, dataEvent, null, condition);

                // rollback triggers on scene1 - rollback operations of scene 2 (spotlight is off) 
                if (existingAdd != null || existingRemove != null)
                {
                    var context = new RollbackContext(false, 0, 1);

                    //// Scenes were being left in the tree due to a failure to rollback the operations properly.  We also had an issue because 
                    /// the two delegate methods were the same implementation, so we need to make sure we rollback the remove first, then the add.
                    if (existingAdd != null && existingRemove != null)
                    {
                        // Whichever of the two appears first in the rollback list is rolled back
                        // last.
                        if ((_rollbackActions.Operations.FirstOrDefault(o => o == existingRemove || o == existingAdd) == existingRemove))
                        {
                            existingAdd.RollbackAction(context);
                            existingRemove.RollbackAction(context);
                        }
                        else
                        {
                            existingRemove.RollbackAction(context);
                            existingAdd.RollbackAction(context);
                        }
                    }
                    else if (existingAdd != null)
                    {
                        existingAdd.RollbackAction(context);
                    }
                    else if (existingRemove != null)
                    {
                        existingRemove.RollbackAction(context);
                    }



                    if (existingRemove != null)
                    {
                        CurrentScene.KeyFrames[0].Operations.Remove(existingRemove.Definition);
                        _rollbackActions.Remove(existingRemove.Definition);
                    }

                    if (existingAdd != null)
                    {
                        CurrentScene.KeyFrames[0].Operations.Remove(existingAdd.Definition);
                        _rollbackActions.Remove(existingAdd.Definition);
                    }
                }
            }
            finally
            {
                EnableSceneTracking();
            }
        }

        /// <summary>
        /// Looks for an applied Add into the trigger's event-command property in the edited scene's
        /// first key frame whose command matches the condition. The applied form comes from the
        /// synchronizer when that key frame is edited, and from the rollback list otherwise.
        /// </summary>
        private IAppliedOperation GetAddCommandOperation(ViewElement trigger, DataEvent dataEvent, CommandCondition condition)
        {
            if (trigger != null)
            {
                trigger = VirtualElement.Get(trigger);
                if (trigger == null)
                {
                    return null;
                }
            }

            // Which store holds the first key frame's applied operations depends on whether that
            // key frame is being edited.
            Func<Operation, IAppliedOperation> getAppliedOperation = CurrentKeyFrame == CurrentScene.KeyFrames[0]
                ? op => GetAppliedOperationAtCurrentKeyFrame(op, false)
                : new Func<Operation, IAppliedOperation>(op => _rollbackActions.GetAppliedOperation(op, false));

            foreach (var op in CurrentScene.KeyFrames[0].Operations.Where(op => op.OperationType == OperationType.Add))
            {
                var add = ((AppliedAdd)getAppliedOperation(op));
                if (add == null)
                {
                    continue;
                }

                if (!add.Collection.OwnerProperty.IsEventCommand || add.Target != trigger)
                {
                    continue;
                }

                var commandProperty = (DataEventCommandProperty)add.Collection.OwnerProperty;
                if (commandProperty.Event == dataEvent)
                {
                    var newCommand = (Command)add.NewItem;

                    if (newCommand.MatchesCondition(condition))
                    {
                        return add;
                    }
                }
            }

            return null;
        }

        private IEnumerable<IAppliedOperation> GetRemoveCommandOperation(ViewElement trigger)
        {
            return GetRemoveCommandOperations(trigger, null, null, null);
        }

        private IAppliedOperation GetRemoveCommandOperation(ViewElement trigger, DataEvent dataEvent, Command command, CommandCondition condition)
        {
            return GetRemoveCommandOperations(trigger, dataEvent, command, condition).SingleOrDefault();
        }

        /// <summary>
        /// Lazily yields applied command Removes of the edited scene's first key frame. A null
        /// trigger, event or command means any; a condition requires a ConditionalCommand with a
        /// matching condition, whose inner command is compared.
        /// </summary>
        private IEnumerable<IAppliedOperation> GetRemoveCommandOperations(ViewElement trigger, DataEvent dataEvent, Command command, CommandCondition condition)
        {
            if (trigger != null)
            {
                trigger = VirtualElement.Get(trigger);
                if (trigger == null)
                {
                    yield break;
                }
            }

            // This serves 2 purposes:
            // It helps find the remove for cross-scene remove and cross-scene remove both
            // At the current keyframe, search inside the current keyframe because it has priority, when a remove operation is defined within the current
            // keyframe and also a set operation on the command. Using the rollback operation will return us the cross-scene remove 1st, losing the operation
            // that belongs to the current keyframe. Using the current keyframe, we will obtain both definitions we're looking for, and the following function
            // will use the sceneInstance to get the SceneRemoveOperation as expected.
            // To remove both, we need to return an enumerable of IAppliedOperations that need to be removed.
            Func<Operation, IAppliedOperation> getAppliedOperation = CurrentKeyFrame == CurrentScene.KeyFrames[0]
                ? op => GetAppliedOperationAtCurrentKeyFrame(op, false)
                : new Func<Operation, IAppliedOperation>(op => _rollbackActions.GetAppliedOperation(op, false));

            foreach (var op in CurrentScene.KeyFrames[0].Operations.Where(op => op.OperationType == OperationType.Remove))
            {
                var appliedOperation = (AppliedRemove)getAppliedOperation(op);
                if (appliedOperation != null)
                {
                    if (trigger != null && trigger != appliedOperation.Target)
                    {
                        continue;
                    }

                    if (!appliedOperation.Collection.OwnerProperty.IsEventCommand)
                    {
                        continue;
                    }

                    var commandProperty = (DataEventCommandProperty)appliedOperation.Collection.OwnerProperty;
                    if (dataEvent != null && commandProperty.Event != dataEvent)
                    {
                        continue;
                    }

                    var oldCommand = (Command)appliedOperation.OldItem;
                    if (condition != null)
                    {
                        var conditionalCommand = oldCommand as ConditionalCommand;
                        if (conditionalCommand == null
                            || (command != null && !conditionalCommand.Command.Matches(command))
                            || !conditionalCommand.Condition.Matches(condition))
                        {
                            continue;
                        }
                        yield return appliedOperation;
                    }
                    else
                    {
                        // Without a condition, any removed command matches, whether or not it is
                        // conditional.
                        if (command != null && !oldCommand.Matches(command))
                        {
                            continue;
                        }

                        yield return appliedOperation;
                    }
                }
            }
        }

        /// <summary>
        /// Switches the edited transition and key frame, and raises BeforeKeyFrameChange and
        /// KeyFrameChanged around the switch. With undo support this throws during a transaction.
        /// The same state with no reload returns early and raises nothing.
        /// </summary>
        private void EditTransitionPrivate(SceneTransition transition, KeyFrame keyFrame, ReloadOption reloadOption)
        {
            DataContract.NotNull(keyFrame, "keyFrame");
            DataContract.Requires(transition == null || transition.IsToScene || transition.IsDisconnected, "transition == null || transition.IsToScene || transition.IsDisconnected");
            DataContract.Requires(transition == null || transition.TargetScene.KeyFrames.Contains(keyFrame), "transition == null || transition.TargetScene.KeyFrames.Contains(keyFrame)");

            if (_transactionManager.InProgress && this.IsUndoSupported)
            {
                throw new NotSupportedException("Cannot change the edited scene during a transaction when the editor supports scene view undo. Use SetNextEditedScene instead.");
            }

            var isItSame = keyFrame == CurrentKeyFrame && transition == _currentTransition;
            if (isItSame && reloadOption == ReloadOption.None)
            {
                return;
            }

            var oldTransition = CurrentTransition;
            var oldKeyFrame = _currentKeyFrameInstance;
            // IsChangingState is true from the before-event until the key frame is loaded, and the
            // finally clears it even if loading throws.
            _isChangingState = true;
            try
            {
                this.RaiseBeforeKeyFrameChange(oldTransition, oldKeyFrame, transition, keyFrame, reloadOption != ReloadOption.None);

                // Set before loading so that handlers and the load see the new transition.
                _currentTransition = transition;
                this.EditKeyFramePrivate(keyFrame, reloadOption);
            }
            finally { _isChangingState = false; }

            // edit key frame will change the transition to null if it's not explicitly specified, and we need the editor to be set to the specified transition in this method.
            DataContract.Assert(this.CurrentTransition == transition, "CurrentTransition == transition");
            DataContract.Assert(this.CurrentKeyFrame == keyFrame, "CurrentKeyFrame == keyFrame");

            // Raised after the flag is cleared, so handlers see IsChangingState as false.
            this.RaiseKeyFrameChanged(oldTransition, oldKeyFrame, transition, keyFrame, reloadOption != ReloadOption.None);
        }

        /// <summary>
        /// Describes how two based-on paths relate: identical, diverging, or one a prefix of the
        /// other.
        /// </summary>
        private enum DifferenceKind
        {
            None,
            Branch,
            Forward,
            Backward
        }

        /// <summary>
        /// With no current key frame or a reload requested, the full based-on path is applied and
        /// rollbackFromOperation stays null; the caller then rolls back everything only for a
        /// reload. Otherwise rollback starts at the first operation on the backward part that has
        /// an applied form. The forward part is applied next.
        /// </summary>
        private void GetEditPath(ReloadOption reloadOption, KeyFrame currentKeyFrame, KeyFrame targetKeyFrame, out Operation rollbackFromOperation, out IEnumerable<KeyFrame> pathToEditedState)
        {
            if (currentKeyFrame == null || reloadOption != ReloadOption.None)
            {
                pathToEditedState = _scenesGraph.GetBasedOnPathTo(targetKeyFrame, true).ToList();
                rollbackFromOperation = null;
            }
            else
            {
                DifferenceKind diffKind;
                IEnumerable<KeyFrame> pathToCurrentState;
                GetPathDifference(currentKeyFrame, targetKeyFrame, out diffKind, out pathToCurrentState, out pathToEditedState);

                // Going backward, the target key frame is passed through Prefix together with the
                // current path's excess and is then applied again on its own, so its state is
                // rebuilt.
                if (diffKind == DifferenceKind.Backward)
                {
                    pathToCurrentState = pathToCurrentState.Prefix(targetKeyFrame);
                    pathToEditedState = new[] { targetKeyFrame };
                }

                var currentOperations = pathToCurrentState.SelectMany(k => k.Operations);
                rollbackFromOperation = currentOperations.FirstOrDefault(o => GetAppliedOperation(o, false) != null);
            }
        }

        /// <summary>
        /// Must compute the edit path before the synchronizer is cleared, since GetAppliedOperation
        /// reads it. The new key frame instance is stored before GoTo, because Execute compares
        /// against it.
        /// </summary>
        private void EditKeyFramePrivate(KeyFrame keyFrame, ReloadOption reloadOption)
        {
            if (_transactionManager.InProgress && this.IsUndoSupported)
            {
                throw new NotSupportedException("Cannot change the edited scene during a transaction when the editor supports scene view undo. Use SetNextEditedScene instead.");
            }

            var currentKeyFrame = _currentKeyFrameInstance == null ? null : _currentKeyFrameInstance.KeyFrame;

            // add same key frame is quick exit
            if (currentKeyFrame == keyFrame && reloadOption == ReloadOption.None)
            {
                return;
            }

            // Changes made in the old key frame are recorded before its operations are handed
            // over.
            this._sceneToView.FlushCurrentChanges();

            // Rollbacks that need to be applied
            Operation rollbackFromOperation;

            // Operations to be applied
            IEnumerable<KeyFrame> pathToEditedState;

            GetEditPath(reloadOption, currentKeyFrame, keyFrame, out rollbackFromOperation, out pathToEditedState);

            // store the new editing state
            _currentKeyFrameInstance = _scenesGraph.GetKeyFrameInstance(keyFrame, true);

            // The old key frame's applied operations join the rollback list, so the one Rollback
            // call below can undo them too.
            foreach (var editorOperation in this._sceneToView.Operations)
            {
                _rollbackActions.Add(editorOperation.AppliedOperation);
            }

            // Clear apply state
            this._sceneToView.Clear();
            _invalidOperations.Clear();

            // Replay and rollback must not be recorded as new operations or transaction entries.
            DisableTransactionTracking();
            DisableSceneTracking();
            try
            {
                // Rollback any previous changes
                if (rollbackFromOperation != null || reloadOption != ReloadOption.None)
                {
                    _rollbackActions.Rollback(SceneView, false, 0, null, rollbackFromOperation, true);
                }

                // No need to apply anything when going to keyframe 0 since we always start at keyframe 0
                if (keyFrame != this.View.MainKeyFrame)
                {
                    GoTo(pathToEditedState, keyFrame);
                }
            }
            finally
            {
                EnableTransactionTracking();
                EnableSceneTracking();
            }
        }

        /// <summary>
        /// Compares the based-on key frame paths. For example, [P, Q, R] and [P, Q, S] are a Branch
        /// with backward [R] and forward [S]. [P, Q] to [P, Q, R] is Forward with forward [R]. The
        /// reverse is Backward with backward [R].
        /// </summary>
        private void GetPathDifference(
            KeyFrame fromKeyFrame,
            KeyFrame toKeyFrame,
            out DifferenceKind kind,
            out IEnumerable<KeyFrame> backwards,
            out IEnumerable<KeyFrame> forward)
        {
            var fromPath = _scenesGraph.GetBasedOnPathTo(fromKeyFrame, true).ToList();
            var toPath = _scenesGraph.GetBasedOnPathTo(toKeyFrame, true).ToList();

            // walk down per scene
            for (int i = 0; i < Math.Min(fromPath.Count, toPath.Count); i++)
            {
                if (fromPath[i] != toPath[i])
                {
                    backwards = fromPath.Skip(i);
                    forward = toPath.Skip(i);
                    kind = DifferenceKind.Branch;
                    return;
                }
            }

            if (fromPath.Count == toPath.Count)
            {
                kind = DifferenceKind.None;
                backwards = new KeyFrame[0];
                forward = new KeyFrame[0];
            }
            else if (fromPath.Count < toPath.Count)
            {
                kind = DifferenceKind.Forward;
                backwards = new KeyFrame[0];
                forward = toPath.Skip(fromPath.Count);
            }
            else
            {
                kind = DifferenceKind.Backward;
                backwards = fromPath.Skip(toPath.Count);
                forward = new KeyFrame[0];
            }
        }

        /// <summary>
        /// Replays key frames fromIndex to toIndex - 1 of the scene, with tracking off. For
        /// example, (1, 3) replays indexes 1 and 2. Execute routes each applied action by key
        /// frame.
        /// </summary>
        private void AppyFromKeyFrame(Scene scene, int fromIndex, int toIndex)
        {
            DisableSceneTracking();
            try
            {
                var keyFrames = scene.KeyFrames;
                var indexedElements = keyFrames.Skip(fromIndex).Take(toIndex - fromIndex).SelectMany(k => k.Operations);
                foreach (var operation in indexedElements)
                {
                    Execute(operation, operation.KeyFrame, _currentOperationContext);
                }
            }
            finally
            {
                EnableSceneTracking();
            }
        }

        /// <summary>
        /// Rolls back the synchronizer's operations, then the rollback list from the last operation
        /// on the based-on path to the key frame at fromIndex, with tracking off.
        /// </summary>
        private void RollbackKeyFrame(Scene scene, int fromIndex)
        {
            DisableSceneTracking();
            try
            {
                var elements = _scenesGraph.GetBasedOnPathTo(scene.KeyFrames[fromIndex], false).SelectMany(k => k.Operations);
                var lastOperationInCurrentSceneKeyFrame = elements.LastOrDefault();
                _sceneToView.Rollback();
                _rollbackActions.Rollback(SceneView, false, 0, null, lastOperationInCurrentSceneKeyFrame, false);
            }
            finally
            {
                EnableSceneTracking();
            }
        }

        private string GetTriggerReference(ViewElement trigger)
        {
            // References are built from the bind scope root's content, which is the form stored in
            // transitions.
            var viewRoot = this.SceneView.BindScopeRoot.Content;
            return ObjectReference.Build(viewRoot, trigger);
        }

        private void DisableTransactionTracking()
        {
            // A plain assignment, not a counter. A nested disable/enable pair would turn tracking
            // back on at its inner end.
            this.TransactionManager.IsEnabled = false;
        }

        private void EnableTransactionTracking()
        {
            this.TransactionManager.IsEnabled = true;
        }

        private void DisableSceneTracking()
        {
            _sceneToView.Disable();
        }

        private void EnableSceneTracking()
        {
            _sceneToView.Enable();
        }

        /// <summary>
        /// Every ViewElement inside an added element gets a reference in the Add's scope, and
        /// operations depending on those references are removed. For customizations, the scope is
        /// the shared control's id.
        /// </summary>
        private void RemoveDependentOperations(Add add, KeyFrame keyFrame)
        {
            var viewElement = add.Item as ViewElement;
            if (viewElement != null)
            {
                var scope = add.ParentProperty == SharedControl.CustomizationsProperty ? add.ParentElement.Id : ObjectReference.GetScope(add.Target);
                var references = DataVisitor.GetObjects(viewElement).OfType<ViewElement>().Select(e => ObjectReference.Combine(scope, e.Id));
                RemoveDependentOperations(references, keyFrame, false);
            }
        }

        /// <summary>
        /// Removes operations that depend on the ids and are owned by the start key frame or later.
        /// The owning key frames come from the start scene and the scenes based on it, skipping the
        /// first indexInScene key frames. With ignoreRemove, a Remove in the start key frame that
        /// depends on the id is kept. Removed Adds recurse.
        /// </summary>
        private void RemoveDependentOperations(IEnumerable<string> ids, KeyFrame startKeyFrame, bool ignoreRemove)
        {
            var scene = startKeyFrame.Scene;
            var keyFrames = scene.KeyFrames;
            var indexInScene = keyFrames.IndexOf(startKeyFrame);
            // A set, so ownership checks inside the loops do not rescan the scene lists.
            var visitedKeyFrames = new HashSet<KeyFrame>(_scenesGraph.GetScenesBasedOn(scene, true).Prefix(scene).SelectMany(s => s.KeyFrames).Skip(indexInScene));
            foreach (var id in ids)
            {
                // ToList takes a snapshot, because removing operations changes what the graph
                // reports as dependent.
                foreach (var operation in ScenesGraph.GetDependentOperations(id).ToList())
                {
                    SharedControl sharedControl;
                    KeyFrame owner;
                    // Customization operations belong to their shared control, whose owner key
                    // frame is looked up; other operations know their key frame directly.
                    if (operation.ParentProperty == SharedControl.CustomizationsProperty)
                    {
                        sharedControl = (SharedControl)operation.ParentElement;
                        owner = this.GetOwner(sharedControl, false);
                    }
                    else
                    {
                        sharedControl = null;
                        owner = operation.KeyFrame;
                    }

                    if (visitedKeyFrames.Contains(owner))
                    {
                        if (!ignoreRemove
                            || owner != startKeyFrame
                            || operation.OperationType != OperationType.Remove
                            || Array.IndexOf(operation.DependsOnIds, id) == -1)
                        {
                            if (sharedControl != null)
                            {
                                sharedControl.Customizations.Remove(operation);
                            }
                            else
                            {
                                owner.Operations.Remove(operation);
                            }

                            if (operation.OperationType == OperationType.Add)
                            {
                                RemoveDependentOperations((Add)operation, owner);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies each key frame of the path in order and stops once the target has been applied.
        /// A new operation context is made whenever the replay enters another scene instance, and
        /// it is left in _currentOperationContext.
        /// </summary>
        private void GoTo(IEnumerable<KeyFrame> path, KeyFrame target)
        {
            SceneInstance sceneInstance = null;

            foreach (var keyFrame in path)
            {
                var keyFrameInstance = _scenesGraph.GetKeyFrameInstance(keyFrame, true);
                if (sceneInstance != keyFrameInstance.Scene)
                {
                    sceneInstance = keyFrameInstance.Scene;
                    _currentOperationContext = CreateOperationContext(sceneInstance, this.SceneView);
                }

                var operations = keyFrame.Operations;
                for (var i = 0; i < operations.Count; i++)
                {
                    Execute(operations[i], keyFrame, _currentOperationContext);
                }

                if (keyFrame == target)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the bind scope used to resolve trigger ids. A shared control's instance is used,
        /// applying the template first when it has no instance.
        /// </summary>
        private IBindScope GetTriggerBindscope(ViewElement root, bool throwIfNotFound)
        {
            var element = ToSceneObject(root, throwIfNotFound);
            if (element == null) return null;

            var sharedControl = element as SharedControl;
            if (sharedControl != null)
            {
                // This indicates that this PT version was possibly created by DataPresenter. We need to expanded manually
                // because can't expand merge 
                if (sharedControl.Instance == null)
                {
                    sharedControl.ApplyTemplate(false);
                }

                return DataBindingResolver.GetBindScope(sharedControl.Instance, throwIfNotFound);
            }

            return DataBindingResolver.GetBindScope(element, throwIfNotFound);
        }

        /// <summary>
        /// Only ChangeOperations that are not flagged invalid are executed. An applied action in
        /// the edited key frame goes to the synchronizer; one in an earlier key frame goes to the
        /// rollback list, if it can be rolled back. A null result in the edited scene marks the
        /// operation failed.
        /// </summary>
        private void Execute(Operation operation, KeyFrame keyFrame, OperationContext context)
        {
            if (!(operation is ChangeOperation))
            {
                return;
            }

            if (operation.IsInvalid)
            {
                return;
            }

            var appliedAction = operation.PerformExecute(context);
            if (appliedAction != null)
            {
                if (keyFrame != this._currentKeyFrameInstance.KeyFrame)
                {
                    if (appliedAction.RollbackAction != null)
                    {
                        _rollbackActions.Add(appliedAction);
                    }
                }
                else
                {
                    _sceneToView.AddAppliedSceneOperation(appliedAction);
                }
            }
            else if (context.SceneInstance.Id == this.CurrentScene.Id)
            {
                // appliedAction could be null because the operation was a set operation on a shared named control
                // that was added in a later scene.
                _invalidOperations.Add(operation);
            }
        }

        private OperationContext CreateOperationContext(SceneInstance sceneInstance, ViewElement trigger)
        {
            // The scene view's bind scope is paired with the scene instance, so ids resolve in the
            // scene view.
            return OperationContext.CreateOperationContext(this.SceneBindScope, sceneInstance.Instance, trigger, false);
        }

        private void RaiseBound()
        {
            // Copying the delegate before the null check means an unsubscribe on another thread
            // cannot null it between check and call.
            var handler = this.Bound;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void RaiseUnbound()
        {
            var handler = this.Unbound;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reads the old key frame's scene, so it needs a non-null old key frame when a handler is
        /// attached.
        /// </summary>
        private void RaiseKeyFrameChanged(SceneTransition oldTransition, KeyFrameInstance oldKeyFrame, SceneTransition newTransition, KeyFrame newKeyFrame, bool forceReload)
        {
            var handler = this.KeyFrameChanged;
            if (handler != null)
            {
                handler(this, new SceneEditorEventArgs(oldTransition, oldKeyFrame.Scene.Scene, oldKeyFrame.KeyFrame, newTransition, newKeyFrame, forceReload));
            }
        }

        private void RaiseBeforeKeyFrameChange(SceneTransition oldTransition, KeyFrameInstance oldKeyFrame, SceneTransition newTransition, KeyFrame newKeyFrame, bool forceReload)
        {
            var handler = this.BeforeKeyFrameChange;
            if (handler != null)
            {
                handler(this, new SceneEditorEventArgs(oldTransition, oldKeyFrame.Scene.Scene, oldKeyFrame.KeyFrame, newTransition, newKeyFrame, forceReload));
            }
        }

        /// <summary>
        /// Builds the state saved with a transaction: the current transition and key frame, chained
        /// to any pending next state. The pending state is cleared and, if present, edited right
        /// away.
        /// </summary>
        private EditState GetAndClearNextEditState()
        {
            var result = new EditState(_nextEditState, this.CurrentTransition, this.CurrentKeyFrame, ReloadOption.None);
            _nextEditState = null;

            if (result.NextState != null)
            {
                SetEditState(result.NextState);
            }

            return result;
        }        
        
        /// <summary>
        /// States whose key frame's scene is no longer in the main view are ignored. A transition
        /// decides between EditTransition and EditKeyFrame.
        /// </summary>
        private void SetEditState(EditState state)
        {
            if (state.KeyFrame.Scene != null && state.KeyFrame.Scene.ParentElement == this.View)
            {
                if (state.Transition != null)
                {
                    this.EditTransition(state.Transition, state.KeyFrame, state.ReloadOption);
                }
                else
                {
                    this.EditKeyFrame(state.KeyFrame, state.ReloadOption);
                }
            }
        }

        /// <summary>
        /// Mappings from the writer stay valid for one transaction only.
        /// </summary>
        private void TransactionEnded(object sender, DataTransactionEventArgs e)
        {
            _sceneToViewCloneWriter = null;
        }

        /// <summary>
        /// Pairs objects attached to the main document with objects attached to the scene document,
        /// by arrival order: the n-th scene attachment maps to the n-th view attachment.
        /// UpdateViewObject keeps this order by acting on the view copy before the scene element.
        /// </summary>
        private sealed class ViewToSceneMapper : IDisposable
        {
            private readonly SceneEditor _editor;
            private List<DataObject> _attachedObjects;
            private int _count;

            public ViewToSceneMapper(SceneEditor editor)
            {
                _editor = editor;
                _editor.ViewDocument.DataObjectAttached += OnViewDocumentAttached;
                _editor.SceneViewDocument.DataObjectAttached += OnSceneDocumentAttached;
            }

            public void Dispose()
            {
                _editor.ViewDocument.DataObjectAttached -= OnViewDocumentAttached;
                _editor.SceneViewDocument.DataObjectAttached -= OnSceneDocumentAttached;
            }

            private void OnViewDocumentAttached(object sender, DataObjectAttachedEventArgs e)
            {
                if (IgnoreObject(e.Object)) return;

                if (_attachedObjects == null)
                {
                    _attachedObjects = new List<DataObject>();
                }

                _attachedObjects.Add(e.Object);
            }

            private void OnSceneDocumentAttached(object sender, DataObjectAttachedEventArgs e)
            {
                if (IgnoreObject(e.Object)) return;

                // Expects the matching view attachment to have come first. Objects that are
                // collections of a collection-typed property are skipped on both sides, so the
                // counts stay aligned.
                ControlMap.AddSceneMapping(_editor.CurrentSceneInstance.Instance, _attachedObjects[_count], e.Object);
                _count++;
            }

            private static bool IgnoreObject(DataObject obj)
            {
                var collection = obj as IDataCollection;
                // Only collection objects that belong to a collection-typed property are ignored.
                return collection != null && collection.OwnerProperty != null && collection.OwnerProperty.Type.IsCollection;
            }
        }

        /// <summary>
        /// An edited transition and key frame, optionally chained to a state to move to next.
        /// ReloadOption is settable so ForceReloadOnStartState can force a full reload.
        /// </summary>
        private class EditState
        {
            private readonly SceneTransition _transition;
            private readonly KeyFrame _keyFrame;
            private readonly EditState _nextState;

            public EditState(SceneTransition transition, KeyFrame keyFrame, ReloadOption reloadOption)
                : this(null, transition, keyFrame, reloadOption)
            {
            }

            public EditState(EditState nextState, SceneTransition transition, KeyFrame keyFrame, ReloadOption reloadOption)
            {
                DataContract.NotNull(keyFrame, "keyFrame");

                _nextState = nextState;
                _transition = transition;
                _keyFrame = keyFrame;
                ReloadOption = reloadOption;
            }

            public SceneTransition Transition
            {
                get { return _transition; }
            }

            public KeyFrame KeyFrame
            {
                get { return _keyFrame; }
            }

            public EditState NextState
            {
                get { return _nextState; }
            }

            public ReloadOption ReloadOption { get; set; }
        }

        /// <summary>
        /// Clones the main view into the scene view, without the Scenes property. Each new copy is
        /// registered in ControlMap and in the scene instance as a pair of view object and scene
        /// copy.
        /// </summary>
        private class ViewToSceneCloneWriter : CloneWriter
        {
            private readonly SceneInstance _sourceScene;

            public ViewToSceneCloneWriter(SceneInstance sourceScene)
                : base(true)
            {
                _sourceScene = sourceScene;
            }

            protected override bool IgnoreProperty(DataProperty property)
            {
                return base.IgnoreProperty(property) || property == View.ScenesProperty;
            }

            protected override T CreateInstance<T>(T source, DataProperty property, out bool isNew)
            {
                var copy = base.CreateInstance(source, property, out isNew);
                if (isNew)
                {
                    ControlMap.AddSceneMapping(_sourceScene.Instance, source, copy);
                    _sourceScene.Instance.SetSceneMapping(source, copy);
                }

                return copy;
            }
        }

        /// <summary>
        /// Clones scene objects into view form. An object that already has a mapping returns its
        /// mapped counterpart. A new clone is registered with the view object first and the scene
        /// object second, the same order the view-to-scene writer uses.
        /// </summary>
        private class SceneToViewCloneWriter : CloneWriter
        {
            private readonly SceneInstance _sourceScene;

            public SceneToViewCloneWriter(SceneInstance sourceScene)
                : base(true)
            {
                _sourceScene = sourceScene;
            }

            protected override bool IgnoreProperty(DataProperty property)
            {
                return base.IgnoreProperty(property) || property == View.ScenesProperty;
            }

            protected override T CreateInstance<T>(T source, DataProperty property, out bool isNew)
            {
                var mapping = ControlMap.GetSceneMapping(source);

                T result;
                if (mapping == null)
                {
                    result = base.CreateInstance(source, property, out isNew);
                    DataContract.Assert(isNew, "If not previously mapped, the object must be new");
                    ControlMap.AddSceneMapping(_sourceScene.Instance, result, source);
                    _sourceScene.Instance.SetSceneMapping(result, source);
                }
                else
                {
                    result = mapping;
                    isNew = false;
                }

                return result;
            }
        }

        /// <summary>
        /// Stores an EditState with each transaction through GetState and restores it through
        /// SetState. When the base reports IsEnded and the state has a next state, the editor goes
        /// to that next state; otherwise to the state itself.
        /// </summary>
        private class UndoRedoEditedSceneManager : DataTransactionStateManager<EditState>
        {
            private readonly SceneEditor _editor;

            public UndoRedoEditedSceneManager(SceneEditor editor, IDataUndoManager undoManager)
                : base(undoManager)
            {
                _editor = editor;
            }

            internal void ForceReloadOnStartState()
            {
                // Marks the state captured at the start of the transaction so that restoring it
                // reloads everything.
                StartState.ReloadOption = ReloadOption.All;
            }

            protected override EditState GetState()
            {
                return _editor.GetAndClearNextEditState();
            }

            protected override void SetState(EditState state)
            {
                if (IsEnded && state.NextState != null)
                {
                    _editor.SetEditState(state.NextState);
                }
                else
                {
                    _editor.SetEditState(state);
                }
            }
        }

        // Members the CopyPasteEditor chain (Views.Editors.cs, ViewportEditor.cs) calls.

        /// <summary>
        /// The operation context of the key frame being edited.
        /// </summary>
        public OperationContext CurrentOperationContext
        {
            get { return _currentOperationContext; }
        }

        /// <summary>
        /// The applied operations whose definitions belong to the key frame.
        /// </summary>
        public IEnumerable<IAppliedOperation> GetAppliedOperations(KeyFrame keyFrame)
        {
            // Reads only the rollback list, so the operations of the edited key frame, held by the
            // synchronizer, are not included.
            return _rollbackActions.Operations.Where(o => o.Definition.KeyFrame == keyFrame);
        }

        /// <summary>
        /// Updates the view object when the first key frame of a root scene is edited; otherwise
        /// sets the value on the element directly (a copy stands in the kept-out 022 ViewDesignerServices.2.cs).
        /// </summary>
        public void SetValueOrUpdateViewObjectIfFirstSceneAndKeyframe<T>(T element, Action<T> setter) where T : DataObject
        {
            // The view object update is used only in the first key frame of a root scene. Anywhere
            // else the setter runs on the element directly.
            if (CurrentScene.IsRootScene && CurrentKeyFrame == CurrentScene.KeyFrames.First())
                UpdateViewObject(element, setter);
            else
                setter(element);
        }

        private bool _isChangingState;

        /// <summary>
        /// Whether a key frame or transition is being loaded for editing (from the raised
        /// BeforeKeyFrameChange until the key frame is applied); editor state is unreliable then.
        /// </summary>
        public bool IsChangingState { get { return _isChangingState; } }

        /// <summary>
        /// The root scene of the state group of the edited scene (its ParentScene chain followed up).
        /// </summary>
        public Scene CurrentRootScene
        {
            get
            {
                var scene = CurrentScene;
                // Follows ParentScene until a root scene. Returns null if the current scene is
                // null or a parent lookup returns null.
                while (scene != null && !scene.IsRootScene)
                    scene = _scenesGraph.GetScene(scene.ParentScene);
                return scene;
            }
        }

        /// <summary>
        /// A Set operation on an event (an event handler set on a screen part instance).
        /// </summary>
        public bool IsSetHandlerOperation(Operation operation)
        {
            return operation.OperationType == OperationType.Set && IsOperationOverEvent(operation);
        }

        /// <summary>
        /// Removes the operations (those still in a key frame) and flushes once.
        /// </summary>
        public void RemoveOperations(IEnumerable<Operation> operations)
        {
            // A snapshot of the operations still in a collection. Each is deapplied, with one
            // Flush at the end.
            foreach (var operation in operations.Where(o => o.ParentElement != null).ToList())
                _sceneToView.Deapply(operation);
            Flush();
        }

        /// <summary>
        /// Sets the state (a scene id of its template) of a shared control in the edited key frame.
        /// </summary>
        public void SetSharedControlState(SharedControl instance, string state)
        {
            // A shared control's state change follows the same first-key-frame rule as
            // SetValueOrUpdateViewObjectIfFirstSceneAndKeyframe.
            SetValueOrUpdateViewObjectIfFirstSceneAndKeyframe(instance, i => i.State = state);
        }

        /// <summary>
        /// Reloads the templates, child graphs and editors of the instances of the screen parts,
        /// without a full reload. Returns false when no instance in the scene view uses them.
        /// </summary>
        public bool InvalidateScreenParts(params DocRef[] screenParts)
        {
            var refs = new HashSet<DocRef>(screenParts);
            // Those a scene's operations made for another state count too: entering that state again reuses them.
            var instances = SceneView.GetObjects().Concat(View.Scenes.SelectMany(s => _scenesGraph.GetSceneInstance(s).MappedObjects))
                .OfType<ScreenPartInstance>().Where(i => refs.Contains(i.TemplateReference)).Distinct().ToList();
            if (instances.Count == 0)
                return false;
            // Each instance drops the screen part it loaded and applies its template again (as the
            // .2 ScreenPartServices.RefreshTemplates did), so it is rebuilt from the saved screen part.
            foreach (var instance in instances)
            {
                // Clearing the template before ApplyTemplate(true) makes each instance load its
                // screen part again.
                instance.Template = null;
                instance.ApplyTemplate(true);
            }
            // Child graphs and the synchronizer's editors for these screen parts are invalidated
            // after the instances, and one Flush records the result.
            _scenesGraph.InvalidateChildGraph(screenParts);
            _sceneToView.InvalidateEditor(refs);
            Flush();
            return true;
        }

        public Page ExtractBranch(IEnumerable<Scene> scenes, Func<View, DocRef> createViewDocument)
        {
            // The branch export work is done by BranchExporter; this and the next two methods only
            // pass it the editor or its view and context.
            return BranchExporter.ExtractBranch(this, scenes, createViewDocument);
        }

        public ScreenPart ExportBranchAsScreenPart(Scene scene, bool excludeNestedScreenParts)
        {
            return BranchExporter.ExportBranchAsScreenPart(View, ViewContext, scene, excludeNestedScreenParts);
        }

        public ScreenPart ExportBranchesAsScreenPart(IEnumerable<Scene> scenes, bool excludeNestedScreenParts)
        {
            return BranchExporter.ExportBranchesAsScreenPart(View, ViewContext, scenes, excludeNestedScreenParts);
        }

        /// <summary>
        /// The trigger of the transition, resolved in the bind scope of the screen part instance
        /// when one is given (a trigger of a scene of its shared scene), else in the scene view.
        /// </summary>
        public ViewElement ResolveTrigger(SceneTransition transition, ScreenPartInstance instance, bool throwIfNotFound = true)
        {
            // With an instance, the transition's trigger reference is resolved in the instance's
            // bind scope through ResolveTrigger(ViewElement, string).
            return instance == null ? ResolveTrigger(transition, throwIfNotFound) : ResolveTrigger(instance, transition.Trigger, throwIfNotFound);
        }

        /// <summary>
        /// The active transitions, with the navigations of the screen part instances of the scene view when asked.
        /// </summary>
        public IEnumerable<SceneTransition> GetActiveTransitions(bool includeScreenPartInstances)
        {
            var transitions = GetActiveTransitions();
            // Screen part navigations are appended after the active transitions.
            return includeScreenPartInstances ? transitions.Concat(GetScreenPartInstanceNavigations(SceneView)) : transitions;
        }

        /// <summary>
        /// The active transitions of the trigger, with the navigations of the screen part instances in it when asked.
        /// </summary>
        public IEnumerable<SceneTransition> GetActiveTransitions(ViewElement trigger, bool includeScreenPartInstances)
        {
            var transitions = GetActiveTransitions(trigger);
            return includeScreenPartInstances ? transitions.Concat(GetScreenPartInstanceNavigations(trigger)) : transitions;
        }

        private IEnumerable<SceneTransition> GetScreenPartInstanceNavigations(ViewElement root)
        {
            // Every ScreenPartInstance under the root contributes the navigations the scene graph
            // reports for it.
            return root.GetObjects().OfType<ScreenPartInstance>().SelectMany(i => _scenesGraph.GetScreenPartInstanceNavigations(i));
        }
    }
}
