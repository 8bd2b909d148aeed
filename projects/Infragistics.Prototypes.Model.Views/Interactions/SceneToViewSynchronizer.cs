/*
 * Keeps a view document in step with edits made on its scene document: scene collection, property,
 * attach and detach events raised inside a transaction are routed to a tracker, either the root
 * scene tracker or one tracker per shared control, and the trackers turn them into view
 * operations. Trackers used since the last flush are held in a dirty set, and pending attach and
 * detach sets are held too; both are emptied when the transaction commits. When an undoable
 * transaction ends, rejected edits are cleared and queued shared controls get their templates
 * applied again. During undo or redo the direction reverses: view changes to customizations,
 * templates and key frame operations are pushed back to the canvas. Bind must precede any routing,
 * Unbind removes the same handlers, and Disable and Enable must alternate.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;

using Infragistics.UX;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Templates;
using Infragistics.Prototypes.Model.Views.Interactions.Operations;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Models.Injection;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    /// <summary>
    /// Routes scene edits to operations trackers and owns the per-shared-control trackers and scene
    /// editors that those trackers write into.
    /// </summary>
    internal class SceneToViewSynchronizer
    {
        private readonly SceneEditor _rootEditor;
        private readonly SceneOperationsTracker _sceneTracker;
        /// <summary>
        /// Elements detached in the current transaction; one that is detached after being attached
        /// in the same transaction is removed from the attached set instead, so the two cancel out.
        /// </summary>
        private readonly HashSet<ViewElement> _detachedControls;
        /// <summary>
        /// Elements attached in the current transaction, kept in the same cancelling way as the
        /// detached set; both are emptied by ProcessAttachDetachElements.
        /// </summary>
        private readonly HashSet<ViewElement> _attachedControls;
        /// <summary>
        /// One tracker per shared control; GetSharedControlTracker replaces an entry once its
        /// template has been reapplied.
        /// </summary>
        private readonly Dictionary<SharedControl, SharedControlTracker> _trackerBySharedControl;
        /// <summary>
        /// Trackers handed out since the last flush; every GetSharedControlTracker call adds to it,
        /// and FlushCurrentChanges flushes and empties it.
        /// </summary>
        private readonly HashSet<OperationsTracker> _dirtyTrackers;
        /// <summary>
        /// Scene editors cached per shared control; entries are only added here, and
        /// InvalidateEditor resets the screen part ones in place.
        /// </summary>
        private readonly Dictionary<SharedControl, ISharedControlSceneEditor> _sceneEditorBySharedControl;
        /// <summary>
        /// Left null when the editor has no data undo manager, so every use either checks for null
        /// or falls back to an empty sequence.
        /// </summary>
        private readonly HashSet<ScreenPartInstance> _modifiedScreenPartInstances;
        /// <summary>
        /// Shared controls whose templates are applied, or whose owning parent is reapplied, when
        /// an undoable transaction ends.
        /// </summary>
        private readonly HashSet<SharedControl> _addedSharedControls;
        /// <summary>
        /// Set only while a rejected transaction is being cleared, so a nested end event does not
        /// clear it again.
        /// </summary>
        private bool _rollbackingTransactions;
        private bool _isUndoRedo;
        /// <summary>
        /// True only inside ProcessAttachDetachElements; the attach and detach handlers assert it
        /// is false.
        /// </summary>
        private bool _isProcessingDetachedElements;
        /// <summary>
        /// Keeps the template loop in OnTransactionEnded from running again when applying a
        /// template ends a nested transaction.
        /// </summary>
        private bool _isApplyingTemplates;
        private static readonly ILog _Log = Log.GetLogger(typeof(SceneToViewSynchronizer));

        public SceneToViewSynchronizer(SceneEditor rootEditor)
        {
            _rootEditor = rootEditor;
            _detachedControls = new HashSet<ViewElement>();
            _attachedControls = new HashSet<ViewElement>();
            // The TransactionManager property reads _rootEditor, so the editor must be stored
            // before the scene tracker is built.
            _sceneTracker = new SceneOperationsTracker(_rootEditor.ViewDocument, _rootEditor.SceneViewDocument, this.TransactionManager, _rootEditor);
            _trackerBySharedControl = new Dictionary<SharedControl, SharedControlTracker>();

            _sceneEditorBySharedControl = new Dictionary<SharedControl, ISharedControlSceneEditor>();
            _dirtyTrackers = new HashSet<OperationsTracker>();

            _addedSharedControls = new HashSet<SharedControl>();

            // Screen part instances are only recorded for invalidation when undo is supported.
            if (this.DataUndoManager != null)
            {
                _modifiedScreenPartInstances = new HashSet<ScreenPartInstance>();
            }

            // Starts enabled, so the first Disable call meets its contract.
            this.IsEnabled = true;
        }

        public IEnumerable<IEditorOperation> Operations { get { return _sceneTracker.Operations; } }

        private ITransactionManager TransactionManager { get { return _rootEditor.TransactionManager; } }

        private IDataUndoManager DataUndoManager { get { return _rootEditor.DataUndoManager; } }

        /// <summary>
        /// Every write is mirrored to the scene view, so the canvas knows whether the current edit
        /// comes from undo or redo.
        /// </summary>
        private bool IsUndoRedo
        {
            get { return _isUndoRedo; }
            set
            {
                _isUndoRedo = value;
                _rootEditor.SceneView.IsEditUndoRedo = value;
            }
        }

        private bool IsEnabled { get; set; }

        public IEditorOperation GetOperation(Operation operation, bool throwIfNotFound)
        {
            return _sceneTracker.GetOperation(operation, throwIfNotFound);
        }

        /// <summary>
        /// Target key frame operations are left out. Note that looking up the tracker also creates
        /// it if missing and marks it dirty for the next flush.
        /// </summary>
        public IEnumerable<IEditorOperation> GetCustomizations(SharedControl sharedControl)
        {
            return this.GetSharedControlTracker(sharedControl).Operations.Where(o => o.Kind != OperationType.TargetKeyFrame);
        }

        public void AddAppliedSceneOperation(IAppliedOperation result)
        {
            _sceneTracker.AddAppliedOperation(result);
        }

        public T ToViewObject<T>(T sceneObject, bool throwIfNotFound = true) where T : DataObject
        {
            return _sceneTracker.ToViewObject(sceneObject, throwIfNotFound);
        }

        /// <summary>
        /// Binds the trackers first, then subscribes the handlers; each call adds the handlers once
        /// more, so Bind and Unbind must alternate.
        /// </summary>
        public void Bind()
        {
            _sceneTracker.Bind();

            foreach (var tracker in _trackerBySharedControl)
            {
                tracker.Value.Bind();
            }

            _rootEditor.SceneViewDocument.CollectionChanged += this.OnSceneCollectionChanged;
            _rootEditor.SceneViewDocument.PropertyChanged += this.OnScenePropertyChanged;
            _rootEditor.ViewDocument.CollectionChanged += this.OnViewChanged;
            _rootEditor.ViewDocument.PropertyChanged += this.OnViewChanged;

            _rootEditor.SceneViewDocument.DataObjectDetached += this.OnSceneObjectDetached;
            _rootEditor.SceneViewDocument.DataObjectAttached += this.OnSceneObjectAttached;

            // Committing a transaction flushes pending operations while the synchronizer is
            // enabled.
            this.TransactionManager.Committing += this.OnTransactionBeforeCommit;
            // Undo and redo tracking, and rejected-transaction cleanup, depend on the optional
            // undo manager.
            if (this.DataUndoManager != null)
            {
                this.DataUndoManager.Started += this.OnTransactionStarted;
                this.DataUndoManager.Ended += this.OnTransactionEnded;
            }
        }

        /// <summary>
        /// Removes exactly what Bind added, in the same order.
        /// </summary>
        public void Unbind()
        {
            _sceneTracker.Unbind();
            foreach (var tracker in _trackerBySharedControl)
            {
                tracker.Value.Unbind();
            }

            _rootEditor.SceneViewDocument.CollectionChanged -= this.OnSceneCollectionChanged;
            _rootEditor.SceneViewDocument.PropertyChanged -= this.OnScenePropertyChanged;
            _rootEditor.ViewDocument.CollectionChanged -= this.OnViewChanged;
            _rootEditor.ViewDocument.PropertyChanged -= this.OnViewChanged;

            _rootEditor.SceneViewDocument.DataObjectDetached -= this.OnSceneObjectDetached;
            _rootEditor.SceneViewDocument.DataObjectAttached -= this.OnSceneObjectAttached;

            this.TransactionManager.Committing -= this.OnTransactionBeforeCommit;
            if (this.DataUndoManager != null)
            {
                this.DataUndoManager.Started -= this.OnTransactionStarted;
                this.DataUndoManager.Ended -= this.OnTransactionEnded;
            }
        }

        /// <summary>
        /// Fails its contract if already disabled, so nested code must not call Disable without a
        /// matching Enable in between.
        /// </summary>
        public void Disable()
        {
            DataContract.Requires(this.IsEnabled, "Scene to view changes have already been disabled.");
            this.IsEnabled = false;
        }

        public void Enable()
        {
            DataContract.Requires(!this.IsEnabled, "Scene to view changes have already been enabled.");
            this.IsEnabled = true;
        }

        /// <summary>
        /// Flushes after deapplying so the tracker's resulting transaction operations and attach or
        /// detach changes are processed at once.
        /// </summary>
        public void Deapply(Operation operation)
        {
            var sceneTracker = _sceneTracker;
            sceneTracker.Deapply(operation);
            this.FlushCurrentChanges();
        }

        /// <summary>
        /// The tracker lookup marks it dirty, which is what makes the following flush include it.
        /// </summary>
        public void Deapply(SharedControl sharedControl, Operation operation)
        {
            var tracker = this.GetSharedControlTracker(sharedControl);
            tracker.Deapply(operation);
            this.FlushCurrentChanges();
        }

        /// <summary>
        /// Resets every cached scene editor whose root is a screen part instance of an invalidated
        /// template, then refreshes the transaction contexts of recorded modified instances of
        /// those templates.
        /// </summary>
        internal void InvalidateEditor(HashSet<DocRef> invalidatedInstances)
        {
            foreach (var pair in _sceneEditorBySharedControl)
            {
                var instance = pair.Value.Root as ScreenPartInstance;
                if (instance != null && invalidatedInstances.Contains(instance.TemplateReference))
                {
                    pair.Value.Invalidate();
                }
            }

            // The set is null when there is no undo manager, in which case this loop does nothing.
            foreach (var instance in _modifiedScreenPartInstances ?? Enumerable.Empty<ScreenPartInstance>())
            {
                if (invalidatedInstances.Contains(instance.TemplateReference))
                {
                    // A missing template instance is only logged; the context is still invalidated
                    // below so later instances are picked up.
                    if (instance.Instance == null)
                    {
                        _Log.Debug("Modified instance {0} template was not applied.", instance.TemplateReference);
                    }
                    if (!Module.EditorMode.HasFlag(EditorMode.Playback))
                    {
                        // We must use the scene transaction context for all children and customizations below scene screen parts (shared and local)
                        //     in case a child class changed, we need to know the view ctor and not the scene ctor when using
                        //     ViewElement.New()
                        //     while the above block will catch the scene screen parts if the instantiation of the template
                        //     has happened we need to invalidate the transaction context anyway so that it will pickup
                        //     the new instances in the case where the templates are not yet applied (which occurs when
                        //     triggets or animations get initialized for example)
                        DataTransactions.InvalidateTransactionContext(instance.Instance, instance);

                        // Throws if the instance has no view counterpart, because the default
                        // throwIfNotFound is true.
                        var viewInstance = this.ToViewObject(instance);
                        // Only a view instance still in the view document gets its context
                        // invalidated.
                        if (_rootEditor.ViewDocument.Contains(viewInstance))
                        {
                            DataTransactions.InvalidateTransactionContext(null, viewInstance);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The returned view object is dropped; only the call is needed here.
        /// </summary>
        internal void BeforeRenderingControl(Control control)
        {
            _sceneTracker.GetViewObject(control, true);
        }

        /// <summary>
        /// The view root maps to the scene root. An object not found in the scene bind scope may
        /// have moved to the scope of the instance of the shared control that owns it.
        /// </summary>
        public T ToSceneObject<T>(T viewObject, bool throwIfNotFound = true) where T : DataObject
        {
            return ToSceneObject(_sceneTracker.SceneBindScope, viewObject, throwIfNotFound);
        }

        /// <summary>
        /// Tries, in order, the view root, objects already in the scene document, the given bind
        /// scope, and finally the bind scope of the owning shared control's instance; a template
        /// part found is then turned into its instance object.
        /// </summary>
        private T ToSceneObject<T>(IBindScope bindScope, T viewObject, bool throwIfNotFound) where T : DataObject
        {
            DataContract.NotNull(viewObject, "viewObject");
            if (viewObject == _sceneTracker.View)
                return _sceneTracker.SceneView as T;

            if (_rootEditor.SceneViewDocument.Contains(viewObject))
                return viewObject;

            // The lookup is asked not to throw so the fallback below can run.
            var result = bindScope.ToSceneObject(viewObject, null, false);
            if (result == null)
            {
                // The first Operation ancestor (the object itself included) is taken; its parent
                // element, if a shared control, is the owner whose instance may hold the object.
                var root = _rootEditor.ViewDocument.GetAncestors<Operation>(viewObject, true).FirstOrDefault();
                var owner = root == null ? null : root.ParentElement as SharedControl;
                if (owner != null)
                {
                    // Maps the owner through the same method, so with throwIfNotFound set an
                    // unmapped owner throws here before the object itself is tried.
                    var mapping = ToSceneObject(bindScope, owner, throwIfNotFound);
                    var otherBindScope = mapping == null ? null : DataBindingResolver.GetBindScope(mapping.Instance, false);
                    // Retrying only in a different scope stops the recursion from looping on the
                    // same scope.
                    if (otherBindScope != null && otherBindScope != bindScope)
                    {
                        return ToSceneObject(otherBindScope, viewObject, throwIfNotFound);
                    }
                }
            }

            if (result != null && Templates.Templates.IsTemplatePart(result, false))
            {
                // The nearest shared part turns the template part into its instance object.
                for (var part = result as ViewElement; part != null; part = part.ParentElement)
                {
                    var shared = part as SharedPart;
                    if (shared != null)
                    {
                        result = Templates.Templates.ToInstanceObject(shared, result);
                        break;
                    }
                }
            }

            // Objects that are still unmapped return null unless throwing was requested.
            if (result == null && throwIfNotFound)
                throw new ArgumentException(EX.SceneObjectNotFound);

            return result;
        }

        /// <summary>
        /// Drops every tracker and the dirty set; cached scene editors and the pending attach,
        /// detach and template queues are kept.
        /// </summary>
        internal void Clear()
        {
            _sceneTracker.Clear();
            foreach (var tracker in _trackerBySharedControl)
            {
                tracker.Value.Unbind();
            }

            _trackerBySharedControl.Clear();
            _dirtyTrackers.Clear();
        }

        /// <summary>
        /// The scene view is marked as applying operations only while the scene tracker rolls back,
        /// and the flag is reset even if rollback throws.
        /// </summary>
        internal void Rollback()
        {
            _rootEditor.SceneView.IsApplyingOperation = true;
            try
            {
                _sceneTracker.RollbackOperations();
            }
            finally
            {
                _rootEditor.SceneView.IsApplyingOperation = false;
            }

            // Trackers are thrown away after rollback, so the next GetSharedControlTracker builds
            // fresh ones.
            foreach (var tracker in _trackerBySharedControl)
            {
                tracker.Value.Unbind();
            }

            _trackerBySharedControl.Clear();
            _dirtyTrackers.Clear();
        }

        /// <summary>
        /// Flushes the root tracker, then every dirty shared-control tracker, then processes
        /// pending attach and detach changes.
        /// </summary>
        internal void FlushCurrentChanges()
        {
            if (_sceneTracker.HasTransactionOperations)
            {
                _sceneTracker.FlushTransactionOperations();
            }

            if (_dirtyTrackers.Count > 0)
            {
                // Scene changes made while flushing must not be routed back into trackers; Disable
                // also requires the synchronizer to be enabled here.
                this.Disable();
                try
                {
                    foreach (var tracker in _dirtyTrackers)
                    {
                        tracker.FlushTransactionOperations();
                    }
                }
                finally
                {
                    this.Enable();
                }

                // Cleared only after all trackers flushed; an exception during flushing leaves the
                // set intact.
                _dirtyTrackers.Clear();
            }

            this.ProcessAttachDetachElements();
        }

        /// <summary>
        /// Returns the cached tracker unless its template was reapplied, in which case the old one
        /// is unbound and a new one is initialized and bound in that order.
        /// </summary>
        internal OperationsTracker GetSharedControlTracker(SharedControl control)
        {
            SharedControlTracker result;
            if (!_trackerBySharedControl.TryGetValue(control, out result) || result.IsTemplateReapplied)
            {
                if (result != null)
                {
                    result.Unbind();
                }

                result = new SharedControlTracker(
                    _rootEditor.ViewDocument,
                    _rootEditor.SceneViewDocument,
                    this.TransactionManager,
                    this.GetSharedControlSceneEditor(control),
                    control);
                result.Initialize();
                result.Bind();

                _trackerBySharedControl[control] = result;
            }

            // Every call marks the tracker dirty, even a plain lookup, so it is flushed at the
            // next commit.
            _dirtyTrackers.Add(result);
            return result;
        }

        /// <summary>
        /// Removes operations depending on detached elements from the current key frame, then
        /// queues attached shared controls for template application; attached elements of other
        /// kinds are just dropped.
        /// </summary>
        private void ProcessAttachDetachElements()
        {
            DataContract.Assert(!_isProcessingDetachedElements);
            _isProcessingDetachedElements = true;
            try
            {
                if (_detachedControls.Count > 0)
                {
                    _rootEditor.RemoveDependentOperations(_detachedControls, _rootEditor.CurrentKeyFrame);
                    _detachedControls.Clear();
                }

                if (_attachedControls.Count > 0)
                {
                    foreach (var control in _attachedControls.OfType<SharedControl>())
                    {
                        _addedSharedControls.Add(control);
                    }

                    _attachedControls.Clear();
                }
            }
            finally
            {
                _isProcessingDetachedElements = false;
            }
        }

        /// <summary>
        /// For a template instance, walks its shared-control ancestors (self excluded) and lets the
        /// first one created in the current key frame and not added by an instantiated template
        /// choose the tracker. Any other object goes to the root tracker.
        /// </summary>
        private OperationsTracker GetOperationsTracker(DataObject obj)
        {
            if (Templates.Templates.IsTemplateInstance(obj))
            {
                var viewElement = obj as ViewElement;
                if (viewElement != null)
                {
                    foreach (var control in viewElement.VisualAncestors<SharedControl>(false /*includeSelf*/))
                    {
                        // Every screen part ancestor visited before the walk stops is recorded for
                        // later invalidation.
                        if (_modifiedScreenPartInstances != null)
                        {
                            var instance = control as ScreenPartInstance;
                            if (instance != null)
                            {
                                _modifiedScreenPartInstances.Add(instance);
                            }
                        }

                        if (this.WasCreatedInCurrentKeyFrame(control) &&
                            !Templates.Templates.WasAddedByInstantiatedTemplate(control))
                        {
                            // HACK: We must address the case when controls are created on key
                            // frame zero in scene, which is considered 'apply new', but do
                            // not belong to any key frame in view. Consider Logo Intro example,
                            // which is common scenario.
                            if (control.IsApplyingTemplate)
                            {
                                // The control was not created in scene editor, but by SharedControl.Instantiate.
                                return null;
                            }
                            else
                            {
                                return this.GetSharedControlTracker(control);
                            }
                        }
                    }
                }
            }

            return _sceneTracker;
        }

        /// <summary>
        /// Same ancestor walk as GetOperationsTracker, without the applying-template check,
        /// returning a scene editor instead of a tracker.
        /// </summary>
        private ISceneEditor GetSceneEditor(DataObject obj)
        {
            if (Templates.Templates.IsTemplateInstance(obj))
            {
                var viewElement = obj as ViewElement;
                if (viewElement != null)
                {
                    foreach (var control in viewElement.VisualAncestors<SharedControl>(false /*includeSelf*/))
                    {
                        if (this.WasCreatedInCurrentKeyFrame(control) &&
                            !Templates.Templates.WasAddedByInstantiatedTemplate(control))
                        {
                            return this.GetSharedControlSceneEditor(control);
                        }
                    }
                }
            }

            return _rootEditor;
        }

        private bool WasCreatedInCurrentKeyFrame(DataObject obj)
        {
            // We must address the case when controls are created on key
            // frame zero in scene, which is considered 'apply new', but do
            // not belong to any key frame in view. Consider Logo Intro example,
            // which is common scenario.
            var owner = _rootEditor.GetOwner(obj, throwIfNotFound: false);
            // An object with no owning key frame counts as created in the current one.
            return owner == null || owner == _rootEditor.CurrentKeyFrame;
        }

        /// <summary>
        /// A null property is not ignored. Calculated, non-cloneable and non-undoable properties
        /// are skipped, as are the identifier extension and both customization lists, which are
        /// edited only through operations.
        /// </summary>
        private static bool IgnoreProperty(DataProperty property)
        {
            return property != null && (
                property.IsCalculated ||
                !property.IsCloneable ||
                !property.IsUndoable ||
                property == DataId.UuidExtensionProperty ||
                property == SharedControl.CustomizationsProperty ||
                property == SharedControl.SceneCustomizationsProperty);
        }

        /// <summary>
        /// Returns where to insert so the new item lands just before the operation of before, or at
        /// the end when before is null. The hint is used if it already points there; for [A, B, C]
        /// with before B, hint 1 returns 1, while hint 2 falls back to IndexOf and also returns 1.
        /// </summary>
        private static int GetInsertIndex(IList<Operation> operations, IAppliedOperation before, int hintIndex)
        {
            if (before == null)
            {
                return operations.Count;
            }

            var beforeOperation = before.Definition;
            if (hintIndex >= 0 && operations.Count > hintIndex && operations[hintIndex] == beforeOperation)
            {
                return hintIndex;
            }

            var result = operations.IndexOf(beforeOperation);
            if (result == -1)
            {
                // An operation of before that is missing from the list is an argument error.
                throw DataContract.RaiseArgumentException("before", "No such operation");
            }

            return result;
        }

        private void OnTransactionStarted(object sender, UndoableTransactionEventArgs e)
        {
            // Every started transaction overwrites the flag, so it is true only while an undo or
            // redo runs.
            this.IsUndoRedo = e.IsUndo || e.IsRedo;
        }

        private void OnTransactionBeforeCommit(object sender, EventArgs e)
        {
            if (this.IsEnabled)
            {
                this.FlushCurrentChanges();
            }
        }

        /// <summary>
        /// Clears a rejected ordinary transaction, ends undo or redo mode, then applies templates
        /// of the queued shared controls.
        /// </summary>
        private void OnTransactionEnded(object sender, UndoableTransactionEndedEventArgs e)
        {
            // Read before the flag is reset below, because the template loop still needs to know
            // whether this was undo or redo.
            var isUndoRedo = this.IsUndoRedo;
            if (isUndoRedo == false && e.Transaction.Rejected && !_rollbackingTransactions)
            {
                try
                {
                    _rollbackingTransactions = true;
                    _sceneTracker.ClearTransaction();
                }
                catch (Exception ex)
                {
                    // A failed clear is logged and not rethrown, so the rest of the end handling
                    // still runs.
                    _Log.Error(ex, "Operation rollback failed");
                }
                finally
                {
                    _rollbackingTransactions = false;
                }
            }

            this.IsUndoRedo = false;

            if (!_isApplyingTemplates && _addedSharedControls.Count > 0)
            {
                _isApplyingTemplates = true;
                // Template application changes the scene, and those changes must not become new
                // operations.
                this.Disable(); // Prevent inserting new operations while fixing the view-scene pair.

                try
                {
                    foreach (var control in _addedSharedControls)
                    {
                        if (control.OwnerView == null)
                        {
                            // The control was removed in the transaction too.
                        }
                        else
                        {
                            // HACK: After undoing detach, if ComponentScreen instance has conditional parent we must
                            // re-apply it in order to properly resolve the actual parent instance.
                            if (!Module.EditorMode.HasFlag(EditorMode.Playback) && isUndoRedo)
                            {
                                // Among the control and its shared-control ancestors, the last one
                                // owned by the current key frame is reapplied instead of applying
                                // the control's own template.
                                var parent = control.Ancestors<SharedControl>(false /*includeSelf*/)
                                                    .Prefix(control)
                                                    .LastOrDefault(s => this._rootEditor.GetOwner(s, false) == _rootEditor.CurrentKeyFrame);
                                if (parent != null)
                                {
                                    parent.Reapply();
                                    continue;
                                }
                            }

                            control.ApplyTemplate();
                        }
                    }

                    // Cleared only when every control was handled; if one throws, the queue is
                    // kept while the flags are still reset.
                    _addedSharedControls.Clear();
                }
                finally
                {
                    _isApplyingTemplates = false;
                    this.Enable();
                }
            }
        }

        private void OnSceneCollectionChanged(object sender, DataCollectionChangedEventArgs e)
        {
            // Queuing happens before the filter below, because the customizations property is
            // ignored and undo or redo would otherwise return early.
            IDataCollection collection = (IDataCollection)sender;
            // An undone or redone customization is shown by applying the control's template again
            // when the transaction ends.
            if (this.IsUndoRedo && collection.OwnerProperty == SharedControl.CustomizationsProperty)
            {
                _addedSharedControls.Add((SharedControl)collection.OwnerObject);
            }

            // Changes are forwarded only inside a normal, non-undo transaction while enabled.
            if (!this.IsEnabled || !this.TransactionManager.InProgress || this.IsUndoRedo || IgnoreProperty(collection.OwnerProperty))
            {
                return;
            }

            // Found in MotionFramework scene apply operations while swiching scene customizations
            this.Disable();           
            try
            {
                var tracker = this.GetOperationsTracker(collection.OwnerObject);
                // Skips changes the tracker itself is making while applying its own operations.
                if (tracker != null && !tracker.IsApplyingInternalOperations)
                {
                    tracker.OnCollectionChanged(sender, e);
                }
            }
            finally
            {
                this.Enable();
            }
        }

        /// <summary>
        /// Subscribed to both collection and property changes of the view document. Outside undo or
        /// redo every lookup below is null or empty, so the method does nothing.
        /// </summary>
        private void OnViewChanged(object sender, EventArgs e)
        {
            // Undoing a Reset, or an edit inside an existing customization, changes only the
            // document's customizations, not the canvas's, so the control they customize is
            // queued from here too.
            var ancestors = !this.IsUndoRedo ? null : _rootEditor.ViewDocument.GetAncestors<DataObject>((DataObject)sender, true).Prefix((DataObject)sender);
            var customizations = ancestors == null ? null : ancestors.OfType<IDataCollection>().FirstOrDefault(c => c.OwnerProperty == SharedControl.CustomizationsProperty);
            // Not throwing here lets view controls with no canvas counterpart be skipped.
            var control = customizations == null ? null : this.ToSceneObject((SharedControl)customizations.OwnerObject, false);
            if (control != null)
            {
                _addedSharedControls.Add(control);
            }

            // Undoing an edit of a List's template changes only the template, so the shared parts
            // of the List's items on the canvas are queued too, as leaving the template editor
            // applies them.
            var template = ancestors == null ? null : ancestors.OfType<Template>().FirstOrDefault();
            // Only a template owner whose scene counterpart is a templated items control has its
            // item shared parts queued; items with no shared part are filtered out.
            var items = template == null ? null : this.ToSceneObject(template.TemplateOwner, false) as ITemplatedItemsControl;
            if (items != null)
            {
                _addedSharedControls.UnionWith(items.Children.OfType<IContentItem>().Select(items.GetSharedPart).Where(part => part != null));
            }

            // A Set on an object inside a placed part's instance, which is not undoable, is
            // undone or redone only in the current key frame's operations (a later edit merged
            // into the Set, only in the Set's value), so the canvas is given its old or new value
            // from here. A Set put back by undo after it was dropped is found in the editor's cache,
            // as undo restores it before the tracker's operation.
            var changed = this.IsUndoRedo && sender == _rootEditor.CurrentKeyFrame.Operations ? (DataCollectionChangedEventArgs)e : null;
            var merged = this.IsUndoRedo && _rootEditor.CurrentKeyFrame.Operations.Contains(sender) ? sender as Set : null;
            // Either the single merged Set (null dropped by OfType) or every Set that was removed
            // or added back.
            foreach (var set in changed == null ? new[] { merged }.OfType<Set>() : changed.OldItems.Concat(changed.NewItems).OfType<Set>())
            {
                // The editor's cache is the fallback for a Set that undo restored before its
                // tracker operation existed.
                var operation = (this.GetOperation(set, false) ?? ((ISceneEditor)_rootEditor).GetCachedOperation(set)) as SetOperation;
                if (operation != null && operation.SceneTarget.IsTemplateInstance())
                {
                    // A merged Set gives its current value; a Set added back gives the operation's
                    // new value and a removed one its old value.
                    var value = changed == null ? set.GetValue() : changed.NewItems.Contains(set) ? operation.SceneNewValue : operation.SceneOldValue;
                    // Only the merged value is mapped to the scene, as the operation's scene
                    // values already belong to the canvas.
                    SetOperation.SetValue(operation.SceneTarget, operation.Property, changed == null && value is DataObject ? this.ToSceneObject((DataObject)value, false) : value);
                }
            }

            // A Move or Resize there likewise: the canvas target is given the location (if the Move
            // has one) or the size that the key frame's Move or Resize holds, or its old one once
            // the Move or Resize is removed.
            var changedBounds = this.IsUndoRedo && _rootEditor.CurrentKeyFrame.Operations.Contains(sender) ? new[] { sender } : changed == null ? new object[0] : changed.OldItems.Concat(changed.NewItems);
            foreach (var definition in changedBounds.OfType<ChangeOperation>())
            {
                var operation = this.GetOperation(definition, false);
                var move = operation as MoveOperation;
                var resize = operation as ResizeOperation;
                var target = move != null ? move.SceneTarget : resize != null ? resize.SceneTarget : null;
                // Only targets inside a template instance are moved or resized here.
                if (target != null && target.IsTemplateInstance())
                {
                    var removed = changed != null && !changed.NewItems.Contains(definition);
                    var bounds = BoundsHelper.GetBounds(target);
                    // A removed Move gives back its old location, a present Move its To location,
                    // and a Resize no location.
                    var location = move == null ? OptionalPosition.Empty : removed ? (OptionalPosition)move.OldBounds.Location : ((Move)definition).To;
                    // With a location the bounds move and keep their size; a Move without one
                    // leaves the bounds as they are; a Resize sets its To size, or the old size if
                    // removed. A removed Move whose old location was (10, 20) puts the target back
                    // at (10, 20).
                    BoundsHelper.SetBounds(target, location.HasValue ? bounds.MoveTo(location.Value) : move != null ? bounds : bounds.ResizeTo(removed ? ((Bounds)resize.SceneOldValue).Size : ((Resize)definition).To));
                }
            }
        }

        /// <summary>
        /// Uses the same filter as collection changes, and also skips virtual elements and senders
        /// that are not view elements.
        /// </summary>
        private void OnScenePropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            var obj = sender as ViewElement;
            if (!this.IsEnabled || !this.TransactionManager.InProgress || this.IsUndoRedo || IgnoreProperty(e.Property) ||
                sender is IVirtualElement || obj == null)
            {
                return;
            }

            // Found in MotionFramework: Apply operation while switching scene customizations
            this.Disable();
            try
            {
                var tracker = this.GetOperationsTracker(obj);
                if (tracker != null && !tracker.IsApplyingInternalOperations)
                {
                    tracker.OnPropertyChanged(sender, e);
                }
            }
            finally
            {
                this.Enable();
            }
        }

        private void OnSceneObjectDetached(object sender, DataObjectDetachedEventArgs e)
        {
            // Outside a transaction, or while disabled, attach and detach changes are not tracked
            // at all.
            if (!this.IsEnabled || !this.TransactionManager.InProgress)
            {
                return;
            }

            DataContract.Assert(!_isProcessingDetachedElements);
            var obj = e.Object as ViewElement;
            if (obj != null)
            {
                // Detaching something attached earlier in the same transaction cancels both
                // records.
                if (!_attachedControls.Remove(obj))
                {
                    _detachedControls.Add(obj);
                }

                var sharedControl = obj as SharedControl;
                if (sharedControl != null)
                {
                    // A detached shared control no longer needs its template applied when the
                    // transaction ends.
                    _addedSharedControls.Remove(sharedControl);
                }
            }
        }

        private void OnSceneObjectAttached(object sender, DataObjectAttachedEventArgs e)
        {
            if (!this.IsEnabled || !this.TransactionManager.InProgress)
            {
                return;
            }

            DataContract.Assert(!_isProcessingDetachedElements);
            var obj = e.Object as ViewElement;
            if (obj != null)
            {
                // Reattaching something detached earlier in the same transaction cancels both
                // records.
                if (!_detachedControls.Remove(obj))
                {
                    _attachedControls.Add(obj);
                }

                var sharedControl = obj as SharedControl;
                if (sharedControl != null)
                {
                    // Queued directly as well, so its template is applied when the transaction
                    // ends even without a flush.
                    _addedSharedControls.Add(sharedControl);
                }
            }
        }       

        /// <summary>
        /// Builds and caches the scene editor for a shared part or a screen part instance, parented
        /// on the editor of its parent control; any other control type throws.
        /// </summary>
        private ISharedControlSceneEditor GetSharedControlSceneEditor(SharedControl control)
        {
            // Resolved on every call, even though it is only used when a new editor is created.
            var parentEditor = this.GetSceneEditor(control.ParentControl);
            ISharedControlSceneEditor sceneEditor;
            if (!_sceneEditorBySharedControl.TryGetValue(control, out sceneEditor))
            {
                var sharedPart = control as SharedPart;
                if (sharedPart != null)
                {
                    sceneEditor = new SharedPartSceneEditor(parentEditor, this.ToViewObject(sharedPart), sharedPart);
                }

                var screenPart = control as ScreenPartInstance;
                if (screenPart != null)
                {
                    sceneEditor = new ScreenPartSceneEditor(parentEditor, _rootEditor, this.ToViewObject(screenPart), screenPart);
                }

                // Any other control type is cached as null here, so this and every later call
                // throw NotSupportedException.
                _sceneEditorBySharedControl.Add(control, sceneEditor);
            }

            if (sceneEditor == null)
            {
                throw new NotSupportedException();
            }

            return sceneEditor;
        }

        /// <summary>
        /// A scene editor scoped to one shared control, which can drop its cached state when its
        /// template changes.
        /// </summary>
        private interface ISharedControlSceneEditor : ISceneEditor
        {
            SharedControl ViewSharedControl { get; }

            void Invalidate();
        }

        /// <summary>
        /// Writes operations into the view control's customization list and the scene control's
        /// applied customizations at the same index, so both lists keep one order.
        /// </summary>
        private class SharedPartSceneEditor : ISharedControlSceneEditor
        {
            private readonly ISceneEditor _parentEditor;
            private readonly SharedPart _viewControl;
            private readonly SharedPart _sceneControl;

            public SharedPartSceneEditor(ISceneEditor parentEditor, SharedPart viewControl, SharedPart sceneControl)
            {
                _parentEditor = parentEditor;
                _viewControl = viewControl;
                _sceneControl = sceneControl;
            }

            public SharedControl ViewSharedControl
            {
                get { return _viewControl; }
            }

            public bool IsApplyingInternalOperations
            {
                get { return _sceneControl.IsApplyingTemplate; }
            }

            public bool IsUndoSupported { get { return _parentEditor.IsUndoSupported; } }

            public ViewElement Root { get { return _sceneControl; } }

            public ViewElement Content { get { return _sceneControl.Instance; } }

            public KeyFrameInstance CurrentKeyFrame { get { return _parentEditor.CurrentKeyFrame; } }

            public KeyFrame GetKeyFrame(DataObject obj, bool throwIfNotFound)
            {
                return _parentEditor.GetKeyFrame(obj, throwIfNotFound);
            }

            public int AddOperation(IAppliedOperation operation)
            {
                return this.InsertOperation(operation, null, -1);
            }

            public int InsertOperation(IAppliedOperation operation, IAppliedOperation before, int hintIndex)
            {
                // The index is chosen on the view list and reused for the scene list, which relies
                // on both lists being in step.
                var index = GetInsertIndex(_viewControl.Customizations, before, hintIndex);
                _viewControl.Customizations.Insert(index, operation.Definition);
                _sceneControl.InsertAppliedCustomization(index, operation);

                return index;
            }

            public void RemoveOperation(IAppliedOperation operation)
            {
                var index = _viewControl.Customizations.IndexOf(operation.Definition);
                _viewControl.Customizations.RemoveAt(index);
                _sceneControl.RemoveAppliedCustomization(index);
            }

            public int MoveOperation(IAppliedOperation operation, IAppliedOperation before, int hintIndex)
            {
                var oldIndex = _viewControl.Customizations.IndexOf(operation.Definition);
                var index = GetInsertIndex(_viewControl.Customizations, before, hintIndex);

                var result = _viewControl.Customizations.Move(oldIndex, index);
                var result2 = _sceneControl.MoveAppliedCustomization(oldIndex, index);
                // Both lists must report the same final index or they have drifted apart.
                DataContract.Assert(result == result2);

                return result;
            }

            public void AddCachedOperation(IEditorOperation editorOperation)
            {
                _parentEditor.AddCachedOperation(editorOperation);
            }

            public IEditorOperation GetCachedOperation(Operation operation)
            {
                return _parentEditor.GetCachedOperation(operation);
            }

            /// <summary>
            /// Uses the parent's key frame to create the template object for this scene control.
            /// </summary>
            public DataObject CreateViewObject(DataObject viewObject)
            {
                return _parentEditor.CurrentKeyFrame.CreateTemplateObjectFromInstance(_sceneControl, viewObject);
            }

            void ISharedControlSceneEditor.Invalidate()
            {
                // We don't need to do anything because SharedControl + customizations are a subtree
            }
        }

        /// <summary>
        /// Writes operations to one of two places: when editing a scene customization, only into
        /// the view control's customization for the current go-to scene; otherwise into both
        /// create-customization lists kept in step, as for shared parts.
        /// </summary>
        private class ScreenPartSceneEditor : ISharedControlSceneEditor
        {
            private readonly ISceneEditor _parentEditor;
            private readonly ISceneGraphLoader _sceneGraphLoader;
            private readonly ScreenPartInstance _viewControl;
            private readonly ScreenPartInstance _sceneControl;
            /// <summary>
            /// Own operation cache, not shared with the parent; emptied by Invalidate.
            /// </summary>
            private readonly Dictionary<Operation, IEditorOperation> _appliedOperations;
            /// <summary>
            /// Loaded lazily by the SceneGraph property and reset by Invalidate.
            /// </summary>
            private SceneGraph _sceneGraph;

            public ScreenPartSceneEditor(ISceneEditor parentEditor, ISceneGraphLoader sceneGraphLoader, ScreenPartInstance viewControl, ScreenPartInstance sceneControl)
            {
                _parentEditor = parentEditor;
                _sceneGraphLoader = sceneGraphLoader;
                _viewControl = viewControl;
                _sceneControl = sceneControl;
                _appliedOperations = new Dictionary<Operation, IEditorOperation>();
            }

            public SharedControl ViewSharedControl
            {
                get { return _viewControl; }
            }

            public bool IsApplyingInternalOperations
            {
                get { return _sceneControl.IsApplyingTemplate; }
            }

            public bool IsUndoSupported { get { return _parentEditor.IsUndoSupported; } }

            public ViewElement Root { get { return _sceneControl; } }

            public ViewElement Content { get { return _sceneControl.Instance; } }

            public KeyFrameInstance CurrentKeyFrame
            {
                get
                {
                    if (this.IsEditingSceneCustomization)
                    {
                        // Both scene screen part and localized screen parts have the same editor.
                        // Using current key frame is not reliable for getting the correct scene.
                        // IsEditingSceneCustomization is set when screen part is the current scene visual root.
                        // 1. Apply localized screen part and create a scene customization.
                        // 2. Edit shared control and editor gets current scene content.
                        return this.SceneGraph.GetKeyFrameInstance(SceneManager.GetCurrentGoToScene(_sceneControl.Instance).KeyFrames[0], true);
                    }
                    else
                    {
                        return _parentEditor.CurrentKeyFrame;
                    }
                }
            }

            public bool IsEditingSceneCustomization { get; set; }

            private SceneGraph SceneGraph
            {
                get
                {
                    // Blocks until the child graph has loaded, then keeps it for later calls.
                    return _sceneGraph ?? (_sceneGraph = TaskEx.WaitAndGet(_sceneGraphLoader.GetChildGraph(_viewControl)));
                }
            }

            /// <summary>
            /// Looked up again on each access, and may add a new customization to the view control
            /// for a scene it does not yet customize.
            /// </summary>
            private SceneCustomization ViewCustomizations
            {
                get
                {
                    return this.GetSceneCustomizationScene(_viewControl, SceneManager.GetCurrentGoToScene(_sceneControl.Instance));
                }
            }

            public KeyFrame GetKeyFrame(DataObject obj, bool throwIfNotFound)
            {
                // In scene customization mode the owning key frame is looked up in the child
                // graph, not in the parent editor.
                return this.IsEditingSceneCustomization ? this.SceneGraph.GetOwner(obj, throwIfNotFound) : _parentEditor.GetKeyFrame(obj, throwIfNotFound);
            }

            public int AddOperation(IAppliedOperation operation)
            {
                return this.InsertOperation(operation, null, -1);
            }

            public int InsertOperation(IAppliedOperation operation, IAppliedOperation before, int hintIndex)
            {
                return this.IsEditingSceneCustomization ? this.AddSceneCustomization(operation, before, hintIndex) : this.AddCreateCustomization(operation, before, hintIndex);
            }

            public int MoveOperation(IAppliedOperation operation, IAppliedOperation before, int hintIndex)
            {
                return this.IsEditingSceneCustomization ? this.MoveSceneCustomization(operation, before, hintIndex) : this.MoveCreateCustomization(operation, before, hintIndex);
            }

            public void RemoveOperation(IAppliedOperation operation)
            {
                if (this.IsEditingSceneCustomization)
                    this.RemoveSceneCustomization(operation);
                else
                    this.RemoveCreateCustomization(operation);
            }

            public void AddCachedOperation(IEditorOperation editorOperation)
            {
                DataContract.NotNull(editorOperation, "editorOperation");
                DataContract.Requires(editorOperation.Definition != null, "editorOperation.Definition");
                // Dictionary.Add throws for a definition that is already cached.
                _appliedOperations.Add(editorOperation.Definition, editorOperation);
            }

            public IEditorOperation GetCachedOperation(Operation operation)
            {
                DataContract.NotNull(operation, "operation");
                IEditorOperation result;
                if (_appliedOperations.TryGetValue(operation, out result))
                {
                    return result;
                }

                return null;
            }

            public DataObject CreateViewObject(DataObject viewObject)
            {
                return _parentEditor.CurrentKeyFrame.CreateTemplateObjectFromInstance(_sceneControl, viewObject);
            }

            void ISharedControlSceneEditor.Invalidate()
            {
                _sceneGraph = null; // Clear child graphs so they get reloaded when needed
                _appliedOperations.Clear();
            }

            private int AddSceneCustomization(IAppliedOperation operation, IAppliedOperation before, int hintIndex)
            {
                // The first access may create the customization entry; the second access below
                // finds that same entry.
                var index = GetInsertIndex(this.ViewCustomizations.Operations, before, hintIndex);
                this.ViewCustomizations.Operations.Insert(index, operation.Definition);
                return index;
            }

            private void RemoveSceneCustomization(IAppliedOperation operation)
            {
                var index = this.ViewCustomizations.Operations.IndexOf(operation.Definition);
                if (index == -1)
                {
                    throw new ArgumentException("Operation does not exist.");
                }
                // Scene customization mode touches only the view list; nothing is removed from the
                // scene control here.
                this.ViewCustomizations.Operations.RemoveAt(index);
            }

            private int MoveSceneCustomization(IAppliedOperation operation, IAppliedOperation before, int hintIndex)
            {
                var index = this.ViewCustomizations.Operations.IndexOf(operation.Definition);
                if (index == -1)
                {
                    throw new ArgumentException("Operation does not exist.");
                }
                var targetIndex = GetInsertIndex(this.ViewCustomizations.Operations, before, hintIndex);
                // Moves within the view list only and returns the index the list reports.
                return this.ViewCustomizations.Operations.Move(index, targetIndex);
            }

            private int AddCreateCustomization(IAppliedOperation operation, IAppliedOperation before, int hintIndex)
            {
                // Same index-in-step rule as the shared part editor: view list first, scene list
                // at the same index.
                var index = GetInsertIndex(_viewControl.Customizations, before, hintIndex);
                _viewControl.Customizations.Insert(index, operation.Definition);
                _sceneControl.InsertAppliedCustomization(index, operation);

                return index;
            }

            private void RemoveCreateCustomization(IAppliedOperation operation)
            {
                var index = _viewControl.Customizations.IndexOf(operation.Definition);
                _viewControl.Customizations.RemoveAt(index);
                _sceneControl.RemoveAppliedCustomization(index);
            }

            private int MoveCreateCustomization(IAppliedOperation operation, IAppliedOperation before, int hintIndex)
            {
                var oldIndex = _viewControl.Customizations.IndexOf(operation.Definition);
                var index = GetInsertIndex(_viewControl.Customizations, before, hintIndex);

                var result = _viewControl.Customizations.Move(oldIndex, index);
                var result2 = _sceneControl.MoveAppliedCustomization(oldIndex, index);
                DataContract.Assert(result == result2);

                return result;
            }

            /// <summary>
            /// Returns the control's customization entry for the scene, appending a new one when
            /// none matches; a null scene gives null.
            /// </summary>
            private SceneCustomization GetSceneCustomizationScene(SharedControl control, Scene scene)
            {
                if (scene == null)
                {
                    return null;
                }

                for (int i = 0; i < control.SceneCustomizations.Count; i++)
                {
                    if (control.SceneCustomizations[i].Customizes == scene.Id)
                    {
                        return control.SceneCustomizations[i];
                    }
                }

                control.SceneCustomizations.Add(new SceneCustomization { Customizes = scene.Id });
                // The entry just appended is the last one in the list.
                return control.SceneCustomizations[control.SceneCustomizations.Count - 1];
            }
        }
    }
}
