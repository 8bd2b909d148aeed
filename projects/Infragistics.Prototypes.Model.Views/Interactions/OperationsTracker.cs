/*
 * Records edits made to scene objects as editor operations that carry both the scene object and
 * its view counterpart, and keeps them in two lists. The property and collection change handlers
 * build set, move, resize, add and remove operations. They map scene objects to view objects
 * through the abstract ToViewObject and route each operation by whether the transaction manager is
 * in progress. Operations made during a transaction are merged into a plain buffer.
 * FlushTransactionOperations pushes them into the scene list, which applies each newly appended
 * operation to the scene editor and then reorders the list. Applied operations coming back from
 * the scene editor are converted, cached by their definition and appended to the scene list
 * without merging.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Interactions.Operations;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Templates;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    /// <summary>
    /// Subclasses supply ToViewObject, the scene-to-view lookup that every operation factory here
    /// relies on, and Initialize.
    /// </summary>
    internal abstract class OperationsTracker
    {
        private readonly ITransactionManager _transactionManager;
        private readonly ISceneEditor _sceneEditor;
        /// <summary>
        /// Holds operations made outside a transaction; it is the list handed to the transaction
        /// manager by Bind and the one whose appended operations are applied to the scene editor.
        /// </summary>
        private readonly MergeContext _sceneMergeContext;
        /// <summary>
        /// Buffers operations recorded while a transaction is in progress; none of them reach the
        /// scene editor until FlushTransactionOperations runs.
        /// </summary>
        private readonly TransactionMergeContext _transactionMergeContext;
        /// <summary>
        /// Handed to every operation built here so the operation can map scene objects to view
        /// objects through this tracker.
        /// </summary>
        private readonly IViewSceneMapper _viewToSceneMapper;

        protected OperationsTracker(ITransactionManager manager, ISceneEditor sceneEditor)
        {
            DataContract.NotNull(manager, "manager");
            DataContract.NotNull(sceneEditor, "sceneEditor");

            _sceneEditor = sceneEditor;
            _transactionManager = manager;

            _viewToSceneMapper = new ViewToSceneMapper(this);
            _transactionMergeContext = new TransactionMergeContext(this);
            _sceneMergeContext = new MergeContext(this);
        }

        public bool IsApplyingInternalOperations
        {
            get { return _sceneEditor.IsApplyingInternalOperations; }
        }

        public bool HasTransactionOperations
        {
            // True while the transaction buffer holds at least one operation that has not yet been
            // flushed or cleared.
            get { return _transactionMergeContext.Operations.Count > 0; }
        }

        public System.Collections.Generic.IEnumerable<IEditorOperation> Operations
        {
            get { return _sceneMergeContext.Operations; }
        }

        public ViewElement NamescopeRoot
        {
            get { return _sceneEditor.Content; }
        }

        protected KeyFrameInstance CurrentKeyFrame
        {
            get { return _sceneEditor.CurrentKeyFrame; }
        }

        /// <summary>
        /// Reads the transaction manager's state directly, so the routing in AddEditorOperation
        /// follows that state at the moment of each change.
        /// </summary>
        protected bool InTransaction
        {
            get { return _transactionManager.InProgress; }
        }

        /// <summary>
        /// Attaches the scene list only when the scene editor supports undo and the editor mode
        /// lacks the DesignDataSource flag. Unbind uses the same test, so detaching mirrors
        /// attaching as long as those flags are unchanged.
        /// </summary>
        public virtual void Bind()
        {
            if(_sceneEditor.IsUndoSupported && !Module.EditorMode.HasFlag(EditorMode.DesignDataSource))
            {
                _sceneMergeContext.Attach(_transactionManager);
            }
        }

        public virtual void Unbind()
        {
            if (_sceneEditor.IsUndoSupported && !Module.EditorMode.HasFlag(EditorMode.DesignDataSource))
            {
                _sceneMergeContext.Detach(_transactionManager);
            }
        }

        /// <summary>
        /// CreatePropertySet passes throwIfNotFound as false and treats a null result as a target
        /// with no view counterpart.
        /// </summary>
        public abstract T ToViewObject<T>(T sceneObject, bool throwIfNotFound = true) where T : DataObject;

        /// <summary>
        /// The control's ParentElement serves as the scope parent for ToViewValue. With
        /// mapIfNotExists a view object may be created; otherwise a missing counterpart goes to the
        /// throwing lookup.
        /// </summary>
        public object GetViewObject(Control control, bool mapIfNotExists)
        {
            return ToViewValue(control.ParentElement, control, mapIfNotExists);
        }

        /// <summary>
        /// Searches only the scene list for an applied operation whose definition is this exact
        /// instance; buffered transaction operations are not searched.
        /// </summary>
        public IEditorOperation GetOperation(Operation operation, bool throwIfNotFound)
        {
            return _sceneMergeContext.GetEditorOperation(operation, throwIfNotFound);
        }

        /// <summary>
        /// Results that the converter turns into null, such as an operation type outside the five
        /// handled kinds, are dropped. Any other result is appended as is, bypassing merging.
        /// </summary>
        public void AddAppliedOperation(IAppliedOperation result)
        {
            IEditorOperation editorOperation = CreateOperationFrom(result);
            if(editorOperation != null)
            {
                _sceneMergeContext.InternalAdd(editorOperation);
            }
        }

        /// <summary>
        /// Moves the buffered transaction operations into the scene list, merging and reordering
        /// them as described at FlushOperations.
        /// </summary>
        public void FlushTransactionOperations()
        {
            _transactionMergeContext.FlushOperations(_sceneMergeContext);
        }

        /// <summary>
        /// Discards the buffered transaction operations without rolling them back or applying them.
        /// </summary>
        public void ClearTransaction()
        {
            _transactionMergeContext.Clear();
        }

        public abstract void Initialize();

        /// <summary>
        /// The sender is cast to ViewElement, so any other sender type throws. A change to
        /// BoundsExtension can yield up to three operations: a set when the bounds options differ,
        /// a move when the location differs and a resize when the size differs. Example: old bounds
        /// at (0,0) sized 10x10 and new bounds at (5,0) with the same size and options produce only
        /// a move.
        /// </summary>
        public void OnPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            DataContract.NotNull(sender, "sender");
            DataContract.NotNull(e, "e");

            ViewElement target = (ViewElement)sender;

            if (e.Property == Panel.BoundsExtensionProperty)
            {
                Bounds oldBounds = (Bounds)e.OldValue;
                Bounds newBounds = (Bounds)e.NewValue;

                //Record Bounds options change (e.g. size to content)
                if (BoundsOptionsChanged(oldBounds, newBounds))
                {
                    SetOperation setOperation = CreatePropertySet(target, e.Property, e.NewValue, e.OldValue);
                    if (setOperation != null)
                    {
                        AddEditorOperation(target, setOperation);
                    }
                }

                // The target is cast to Control because CreateResize needs one, so a bounds change
                // on any other element throws here.
                Control virtualControl = (Control)target;
                //Record any actual movement caused by a modification of the options
                if (WasMoved(oldBounds, newBounds))
                {
                    AddEditorOperation(target, CreateMove(virtualControl, newBounds, oldBounds));
                }

                //Record any actual resizing caused by a modification of the options
                if (WasResized(oldBounds, newBounds))
                {
                    AddEditorOperation(target, CreateResize(virtualControl, newBounds, oldBounds));
                }
            }
            else
            {
                // A null set means the target has no view counterpart, so nothing is recorded.
                SetOperation operation = CreatePropertySet(target, e.Property, e.NewValue, e.OldValue);
                if (operation != null)
                {
                    AddEditorOperation(target, operation);
                }
            }
        }

        /// <summary>
        /// Each removed item becomes one remove operation, and all of them use OldStartingIndex.
        /// Each added item becomes one add operation at consecutive indexes starting at
        /// NewStartingIndex.
        /// </summary>
        public void OnCollectionChanged(object sender, DataCollectionChangedEventArgs e)
        {
            DataContract.NotNull(sender, "sender");
            DataContract.NotNull(e, "e");

            IDataCollection source = (IDataCollection)sender;
            DataObject target = source.OwnerObject;

            if (e.OldItems.Length > 0)
            {
                // The element currently at OldStartingIndex becomes the next element for the last
                // removed item. When the collection already reflects the removal, removing B and C
                // at index 1 from A,B,C,D leaves A,D, so B is paired with C and C with D.
                ViewElement castedNextOldItem = e.OldStartingIndex < source.Count ? source[e.OldStartingIndex] as ViewElement : null;
                for (int i = 0; i < e.OldItems.Length; i++)
                {
                    // Each removed item is paired with the removed item after it, and the last one
                    // is paired with the element that follows the block.
                    ViewElement nextOldItem = i < e.OldItems.Length - 1 ? (e.OldItems[i + 1] as ViewElement) : castedNextOldItem;
                    AddEditorOperation(target, CreateRemoveItems(source, e.OldItems[i], e.OldStartingIndex, nextOldItem));
                }
            }

            if (e.NewItems.Length > 0)
            {
                // Every added item gets the element just past the inserted block as its before
                // element, or null when the block ends the collection. Example: inserting X and Y
                // at index 1 so the collection reads A,X,Y,D gives indexes 1 and 2, both placed
                // before D.
                ViewElement castedNextNewItem = e.NewStartingIndex + e.NewItems.Length < source.Count ? source[e.NewStartingIndex + e.NewItems.Length] as ViewElement : null;
                for (int i = 0; i < e.NewItems.Length; i++)
                {
                    AddEditorOperation(target, CreateAddItem(source, e.NewItems[i], e.NewStartingIndex + i, castedNextNewItem));
                }
            }
        }

        private DataObject CreateViewObject(DataObject sceneObject)
        {
            return _sceneEditor.CreateViewObject(sceneObject);
        }

        /// <summary>
        /// Aligns the old bounds to the new location and size. If the two still differ, only the
        /// remaining options changed. Example: two identical rectangles that differ only in their
        /// sizing option return true, while a pure move or resize returns false.
        /// </summary>
        private static bool BoundsOptionsChanged(Bounds source, Bounds target)
        {
            return source.MoveTo(target.Left, target.Top).ResizeTo(target.Size) != target;
        }

        private static bool WasMoved(Bounds source, Bounds target)
        {
            return source.Location != target.Location;
        }

        private static bool WasResized(Bounds source, Bounds target)
        {
            return source.Size != target.Size;
        }

        /// <summary>
        /// Operations on a target for which IsApplyingTemplateOver reports true are dropped. During
        /// a transaction an operation only goes into the buffer; outside one, the scene list may
        /// apply it to the scene editor immediately.
        /// </summary>
        private void AddEditorOperation(DataObject target, IEditorOperation operation)
        {
            //Ignore operations on instantiated templates, the scene can properly handle that by merely simply 
            //re-applying the template.
            if (!target.IsApplyingTemplateOver())
            {
                if (InTransaction)
                {
                    _transactionMergeContext.AddEditorOperation(operation);
                }
                else
                {
                    _sceneMergeContext.AddEditorOperation(operation);
                }
            }
        }
        /// <summary>
        /// Lets the operation fold itself into the existing list through Merge, and appends it only
        /// when it does not merge. Returns true only for an append, which the scene list uses to
        /// decide whether to apply the operation.
        /// </summary>
        private bool AddEditorOperation(IMergeContext context, System.Collections.Generic.IList<IEditorOperation> operations, IEditorOperation operation)
        {
            bool isAdded = false;
            if (!operation.Merge(context, operations))
            {
                operations.Add(operation);
                isAdded = true;
            }
            return isAdded;
        }

        /// <summary>
        /// Returns null instead of throwing when the target has no view counterpart. The new value
        /// is converted with creation allowed, so a DataObject value without a view object gets one
        /// built, while the old value is kept as the scene value.
        /// </summary>
        private Operations.SetOperation CreatePropertySet(ViewElement sceneTarget, DataProperty property, object newValue, object oldValue)
        {
            ViewElement viewTarget = ToViewObject(sceneTarget, false);
            if (viewTarget == null)
            {
                return null;
            }

            object viewNewValue = ToViewValue(sceneTarget, newValue, true);
            return new Operations.SetOperation(sceneTarget, viewTarget, property, newValue, oldValue, viewNewValue);
        }

        /// <summary>
        /// Builds a move that keeps the control in the same parent and at the same index, so only
        /// the bounds differ. The view control lookup throws when the control is missing, but the
        /// view parent can be null because ToViewCollection does not throw.
        /// </summary>
        private Operations.MoveOperation CreateMove(ViewElement sceneControl, Bounds newBounds, Bounds oldBounds)
        {
            IDataCollection sceneParent = sceneControl.GetParentCollection();
            ViewElement viewControl = ToViewObject(sceneControl, true);

            IDataCollection viewParent = ToViewCollection(sceneParent);
            int sceneControlIndex = sceneParent.IndexOf(sceneControl);

            return new Operations.MoveOperation(
                _viewToSceneMapper,
                sceneParent,
                sceneParent,
                sceneControlIndex,
                viewParent,
                viewParent,
                sceneControl,
                sceneControlIndex,
                viewControl,
                newBounds,
                oldBounds);
        }

        /// <summary>
        /// ToViewObject is called with its default throwIfNotFound of true, so a target without a
        /// view counterpart throws.
        /// </summary>
        private Operations.ResizeOperation CreateResize(Control sceneTarget, Bounds newBounds, Bounds oldBounds)
        {
            Control viewTarget = ToViewObject(sceneTarget);
            return new Operations.ResizeOperation(sceneTarget, viewTarget, newBounds, oldBounds);
        }

        /// <summary>
        /// The item is converted with creation allowed, so an added DataObject may get a new view
        /// object. The collection's owner is cast to ViewElement and serves as the scope parent.
        /// </summary>
        private Operations.AddOperation CreateAddItem(IDataCollection sceneCollection, object sceneItem, int index, ViewElement beforeElement)
        {
            IDataCollection viewCollection = ToViewCollection(sceneCollection);
            object viewItem = ToViewValue((ViewElement)sceneCollection.OwnerObject, sceneItem, true);
            return new Operations.AddOperation(_viewToSceneMapper, sceneCollection, viewCollection, sceneItem, viewItem, index, beforeElement);
        }

        /// <summary>
        /// Unlike an add, the removed item is converted without creation, so a DataObject with no
        /// view counterpart makes the lookup throw.
        /// </summary>
        private Operations.RemoveOperation CreateRemoveItems(IDataCollection sceneCollection, object sceneItem, int index, ViewElement beforeElement)
        {
            IDataCollection viewCollection = ToViewCollection(sceneCollection);
            object viewItem = ToViewValue((ViewElement)sceneCollection.OwnerObject, sceneItem, false);
            return new Operations.RemoveOperation(_viewToSceneMapper, sceneCollection, viewCollection, sceneItem, viewItem, index, beforeElement);
        }

        /// <summary>
        /// An invalid result becomes an InvalidOperation right away and is not cached. Other
        /// results are converted by their operation type, and any type other than set, move,
        /// resize, add and remove gives null.
        /// </summary>
        private IEditorOperation CreateOperationFrom(IAppliedOperation result)
        {
            AppliedInvalid invalidResult = result as AppliedInvalid;
            if (invalidResult != null)
            {
                return new InvalidOperation(invalidResult);
            }

            IEditorOperation createdOperation = null;
            Operation definition = result.Definition;
            switch (definition.OperationType)
            {
                case OperationType.Set:
                    createdOperation = SetOperation.Execute((AppliedSet)result, _viewToSceneMapper);
                    break;

                case OperationType.Move:
                    createdOperation = MoveOperation.Execute((AppliedMove)result, _viewToSceneMapper);
                    break;

                case OperationType.Resize:
                    createdOperation = ResizeOperation.Execute((AppliedResize)result, _viewToSceneMapper);
                    break;

                case OperationType.Add:
                    createdOperation = AddOperation.Execute((AppliedAdd)result, _viewToSceneMapper);
                    break;

                case OperationType.Remove:
                    createdOperation = RemoveOperation.Execute((AppliedRemove)result, _viewToSceneMapper);
                    break;
            }

            if(createdOperation != null)
            {
                // In BuildingAnimation mode each converted operation is applied and returned
                // fresh, bypassing the scene editor's cache.
                if(Module.EditorMode.HasFlag(EditorMode.BuildingAnimation))
                {
                    createdOperation.Apply(result.Definition);
                }
                else
                {
                    // Outside that mode the cache is keyed by definition. An existing cached
                    // operation is updated from the new one and returned in its place, and the new
                    // one is neither applied nor cached.
                    IEditorOperation existingCachedOperation = _sceneEditor.GetCachedOperation(definition);
                    if (existingCachedOperation != null)
                    {
                        existingCachedOperation.Update(createdOperation);
                        return existingCachedOperation;
                    }

                    createdOperation.Apply(result.Definition);

                    _sceneEditor.AddCachedOperation(createdOperation);
                }
            }

            return createdOperation;
        }

        /// <summary>
        /// Casts through object so the collection can be looked up as a DataObject. The lookup does
        /// not throw, so the result is null when the collection has no view counterpart.
        /// </summary>
        private IDataCollection ToViewCollection(IDataCollection sceneCollection)
        {
            return (IDataCollection)(object)ToViewObject((DataObject)(object)sceneCollection, false);
        }

        /// <summary>
        /// Values that are not DataObjects pass through unchanged. With create, the existing view
        /// object is reused unless it is missing, or unless the object was added in the current
        /// state and its scope differs from the parent's; in those cases the scene editor creates a
        /// new one. Without create, the lookup throws when no counterpart exists.
        /// </summary>
        private object ToViewValue(ViewElement parent, object sceneValue, bool create)
        {
            DataObject sceneDataObject = sceneValue as DataObject;
            if (sceneDataObject != null)
            {
                if (create)
                {
                    DataObject viewObject = ToViewObject(sceneDataObject, false);
                    if (viewObject == null || (WasAddedInCurrentState(sceneDataObject) && ScopeChanged(parent, sceneDataObject)))
                    {
                        return CreateViewObject(sceneDataObject);
                    }

                    return viewObject;
                }

                return ToViewObject(sceneDataObject);
            }
            return sceneValue;
        }

        /// <summary>
        /// The object's scope id is its instance root's Id; without an instance root it is the Id
        /// of the view owning its key frame, and without a key frame it is the empty string. That
        /// id is compared with the control Id of the parent's bind scope root.
        /// </summary>
        private bool ScopeChanged(ViewElement parent, DataObject obj)
        {
            string instanceRootId;
            SharedControl instanceRoot = obj.GetInstanceRoot();
            if (instanceRoot != null)
            {
                instanceRootId = instanceRoot.Id;
            }
            else
            {
                KeyFrame keyFrame = GetOwner(obj, false);
                instanceRootId = keyFrame == null ? string.Empty : ((ViewElement)keyFrame.OwnerView).Id;
            }

            return instanceRootId != parent.GetBindScopeRoot(false).Control.Id;
        }

        /// <summary>
        /// With throwIfNotFound false, a null result means no key frame owns the object, which
        /// IsNewObject treats as a new object.
        /// </summary>
        private KeyFrame GetOwner(DataObject obj, bool throwIfNotFound)
        {
            return _sceneEditor.GetKeyFrame(obj, throwIfNotFound);
        }

        /// <summary>
        /// True if the given DataObject was added in the current state. 
        /// This is used to ensure that if the object already existed the original one will be used in the operation, 
        /// otherwise a copy will be created.
        /// </summary>
        public bool WasAddedInCurrentState(DataObject obj)
        {
            // An object with no owning key frame passes this check the same way as one owned by
            // the current key frame.
            KeyFrame objectOwner = GetOwner(obj, false);
            if (objectOwner != null && !ReferenceEquals(objectOwner, CurrentKeyFrame.KeyFrame))
            {
                //The object was originally added in another state, the scene needs to be aware of it
                return false;
            }

            if (obj.WasAddedByInstantiatedTemplate())
            {
                //Object will be handled by the parent applied template
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rolls back the scene operations from newest to oldest and then empties the scene list.
        /// </summary>
        internal void RollbackOperations()
        {
            _sceneMergeContext.Rollback();
        }

        internal void Deapply(Operation operation)
        {
            _sceneMergeContext.Deapply(operation);
        }

        /// <summary>
        /// Clears only the scene list; buffered transaction operations are kept.
        /// </summary>
        protected internal virtual void Clear()
        {
            _sceneMergeContext.Clear();
        }

        /// <summary>
        /// Mapper handed to every operation so the operation can reach this tracker's ToViewObject
        /// and NamescopeRoot.
        /// </summary>
        private class ViewToSceneMapper : IViewSceneMapper
        {
            private readonly OperationsTracker _tracker;
            public ViewToSceneMapper(OperationsTracker tracker)
            {
                _tracker = tracker;
            }

            public ViewElement NamescopeRoot
            {
                get { return _tracker.NamescopeRoot; }
            }

            public T ToViewObject<T>(T sceneObject, bool throwIfNotFound=true) where T : DataObject
            {
                return _tracker.ToViewObject(sceneObject, throwIfNotFound);
            }
        }

        /// <summary>
        /// Operation list used outside transactions, and the collection attached to the transaction
        /// manager. AddEditorOperation, InsertOperation, RemoveOperation and MoveOperation each
        /// mirror their change to the scene editor.
        /// </summary>
        private class MergeContext : IMergeContext, IViewSceneMapper
        {
            private readonly OperationsTracker _tracker;
            private readonly DataCollection<IEditorOperation> _operations;
            public MergeContext(OperationsTracker tracker)
            {
                _tracker = tracker;
                _operations = new DataCollection<IEditorOperation>();
            }

            public ViewElement NamescopeRoot
            {
                get { return _tracker.NamescopeRoot; }
            }

            /// <summary>
            /// Tells merging operations that this list is outside a transaction; the transaction
            /// buffer reports true.
            /// </summary>
            public bool InTransaction { get { return false; } }
            public System.Collections.Generic.IEnumerable<IEditorOperation> Operations { get { return _operations; } }

            public void Clear()
            {
                _operations.Clear();
            }

            /// <summary>
            /// Rolls back from the last operation to the first and then empties the list.
            /// </summary>
            public void Rollback()
            {
                for (int i = _operations.Count - 1; i >= 0; i--)
                {
                    _operations[i].Rollback();
                }

                _operations.Clear();
            }

            /// <summary>
            /// Appends without merging or applying; it receives operations that CreateOperationFrom
            /// has already applied or taken from the cache.
            /// </summary>
            public void InternalAdd(IEditorOperation operation)
            {
                _operations.Add(operation);
            }

            /// <summary>
            /// Moves the matching applied operation to the end of the list and rolls it back. If
            /// none matched, or the match is a Delete, the definition is removed from its parent
            /// collection when it has a parent element. Otherwise, a property change that is still
            /// applied and whose old and new scene values are equal is dropped from both the list
            /// and the scene editor. Any other case that is still applied triggers removal of no-op
            /// moves.
            /// </summary>
            public void Deapply(Operation operation)
            {
                IEditorOperation editorOperation = SwapToEnd(operation);
                if (editorOperation != null)
                {
                    editorOperation.Rollback();
                }

                if (editorOperation == null || editorOperation.Kind == OperationType.Delete)
                {
                    if (operation.ParentElement != null)
                    {
                        IDataCollection parentProperty = operation.ParentProperty.GetValue(operation.ParentElement) as IDataCollection;
                        parentProperty.Remove(operation);
                        return;
                    }
                }

                // The operation is looked up again, so one that is no longer applied after the
                // rollback is left alone.
                editorOperation = GetEditorOperation(operation, false);
                if (editorOperation != null && editorOperation.IsApplied)
                {
                    IChangePropertyOperation changeOperation = editorOperation as IChangePropertyOperation;
                    if (changeOperation != null &&
                        changeOperation.EqualValues(changeOperation.SceneOldValue, changeOperation.SceneNewValue))
                    {
                        _operations.Remove(editorOperation);
                        _tracker._sceneEditor.RemoveOperation(editorOperation.AppliedOperation);
                        return;
                    }

                    RemoveNopOperations();
                }
            }
            /// <summary>
            /// Scans the list in order, matching by reference on Definition and skipping unapplied
            /// operations. It returns null or throws depending on throwIfNotFound.
            /// </summary>
            public IEditorOperation GetEditorOperation(Operation operation, bool throwIfNotFound)
            {
                for (int i = 0; i < _operations.Count; i++)
                {
                    IEditorOperation editorOperation = _operations[i];
                    if (editorOperation.IsApplied && ReferenceEquals(editorOperation.Definition, operation))
                    {
                        return editorOperation;
                    }
                }

                if (throwIfNotFound)
                {
                    throw DataContract.RaiseArgumentException("operation", "Operation {0} is not applied", operation);
                }

                return null;
            }
            public bool WasAddedInCurrentContext(DataObject obj)
            {
                return _tracker.WasAddedInCurrentState(obj);
            }
            public bool IsNewObject(DataObject obj)
            {
                return _tracker.GetOwner(obj, false) == null;
            }

            public T ToViewObject<T>(T sceneObject, bool throwIfNotFound = true) where T : DataObject
            {
                return _tracker.ToViewObject(sceneObject, throwIfNotFound);
            }
            /// <summary>
            /// Only an appended operation is applied to the scene editor and registered with it; a
            /// merged one adds nothing to the scene editor here.
            /// </summary>
            public bool AddEditorOperation(IEditorOperation operation)
            {
                if (_tracker.AddEditorOperation(this, _operations, operation))
                {
                    _tracker._sceneEditor.AddOperation(operation.Apply(_tracker._sceneEditor));
                    return true;
                }

                return false;
            }

            /// <summary>
            /// The applied operation currently at the index is the anchor the scene editor inserts
            /// before, or null when appending. An operation that is already applied keeps its
            /// applied form; otherwise it is applied now.
            /// </summary>
            public void InsertOperation(IEditorOperation operation, int index)
            {
                IAppliedOperation before = index < _operations.Count ? _operations[index].AppliedOperation : null;
                IAppliedOperation op = operation.IsApplied ? operation.AppliedOperation : operation.Apply(_tracker._sceneEditor);
                _operations.Insert(index, operation);
                _tracker._sceneEditor.InsertOperation(op, before, index);
            }

            public void RemoveOperation(IEditorOperation operation)
            {
                _operations.Remove(operation);
                _tracker._sceneEditor.RemoveOperation(operation.AppliedOperation);
            }

            /// <summary>
            /// The anchor is read before the move, from the entry currently at toIndex, and is null
            /// when toIndex is at or past the end.
            /// </summary>
            public void MoveOperation(IEditorOperation operation, int fromIndex, int toIndex)
            {
                IAppliedOperation before = toIndex < _operations.Count ? _operations[toIndex].AppliedOperation : null;
                _operations.Move(fromIndex, toIndex);
                _tracker._sceneEditor.MoveOperation(operation.AppliedOperation, before, toIndex);
            }

            /// <summary>
            /// Removes Move operations that have same old and new bounds
            /// </summary>
            internal void RemoveNopOperations()
            {
                // Walks backward so RemoveAt does not shift entries that have not been visited
                // yet. A move is dropped only when its bounds and index are unchanged and its
                // panel did not change.
                for (int i = _operations.Count - 1; i >= 0; i--)
                {
                    IEditorOperation editorOperation = _operations[i];
                    if (editorOperation.Kind == OperationType.Move)
                    {
                        MoveOperation move = (MoveOperation)editorOperation;
                        if (move.OldBounds == move.NewBounds && move.OldIndex == move.NewIndex && !move.IsPanelChanged)
                        {
                            _operations.RemoveAt(i);
                            _tracker._sceneEditor.RemoveOperation(move.AppliedOperation);
                        }
                    }
                }
            }

            /// <summary>
            /// Finds the first operation that is not an add and moves every later add in front of
            /// it. Example: Add1, Set, Add2, Move, Add3 becomes Add1, Add2, Add3, Set, Move.
            /// </summary>
            internal void SwapBeforeAddOperations()
            {
                SwapBefore(
                    op => op.Kind != OperationType.Add,
                    op => op.Kind == OperationType.Add);
            }

            /// <summary>
            /// Moves set operations whose property's SetMetadata, or the default metadata, has
            /// order First to the front in the order they are found. The scan starts at index 1, so
            /// the entry at index 0 is not tested.
            /// </summary>
            internal void SwapBeforeFirstSets()
            {
                SwapBefore(0, op => (op.Kind == OperationType.Set) &&
                                 ((((DataMember)((SetOperation)op).Property).GetMetadata<SetMetadata>() ?? SetMetadata.GetDefault()).Order
                                     == SetOrder.First));
            }
            /// <summary>
            /// Moves each run of consecutive removes that is followed by a non-remove to the end of
            /// the list, keeping the run's order; a run that already ends the list stays where it
            /// is. Example: R1, R2, Set, Add becomes Set, Add, R1, R2.
            /// </summary>
            internal void SwapAfterRemoveOperations()
            {
                int removeOpIndex = -1;
                int index = 0;
                // The loop runs Count steps while index tracks the position. After each swap,
                // index is pulled back by the run length, so the scan continues just after the
                // non-remove that triggered the swap.
                for (int i = 0; i < _operations.Count; i++)
                {
                    IEditorOperation operation = _operations[index];
                    if (operation.Kind != OperationType.Remove)
                    {
                        // Non-remove operation. See if we need to shift Remove operations behind it in the operations queue
                        //
                        if (removeOpIndex != -1)
                        {
                            int opCount = index - removeOpIndex;
                            SwapToEnd(removeOpIndex, opCount);
                            removeOpIndex = -1;
                            index -= opCount;
                        }
                    }
                    else
                    {
                        // First consecutive remove operation. Remember its index in the mergeContext operations queue
                        //
                        if (removeOpIndex == -1)
                        {
                            removeOpIndex = index;
                        }
                    }

                    index++;
                }
            }
            /// <summary>
            /// Hands the scene list itself to the transaction manager; Detach must be given the
            /// same manager to undo this.
            /// </summary>
            internal void Attach(ITransactionManager transactionManager)
            {
                transactionManager.Attach(_operations);
            }
            internal void Detach(ITransactionManager transactionManager)
            {
                transactionManager.Detach(_operations);
            }
            /// <summary>
            /// Finds the first operation that matches the target selector; when none matches,
            /// nothing is moved.
            /// </summary>
            private void SwapBefore(Func<IEditorOperation, bool> targetIndexSelector, Func<IEditorOperation, bool> operationSelector)
            {
                int targetIndex = -1;
                for (int i = 0; i < _operations.Count; i++)
                {
                    IEditorOperation op = _operations[i];
                    if (targetIndexSelector(op))
                    {
                        targetIndex = i;
                        break;
                    }
                }

                if (targetIndex != -1)
                {
                    SwapBefore(targetIndex, operationSelector);
                }
            }
            /// <summary>
            /// Scans the entries after targetIndex and moves each match to targetIndex, then
            /// advances targetIndex so later matches land behind earlier ones. Collection
            /// operations are first adjusted through MergeOperations.SwapBefore and have their
            /// definitions updated before the list move.
            /// </summary>
            private void SwapBefore(int targetIndex, Func<IEditorOperation, bool> operationSelector)
            {
                for (int i = (targetIndex + 1); i < _operations.Count; i++)
                {
                    IEditorOperation editorOperation = _operations[i];
                    if (operationSelector(editorOperation))
                    {
                        ICollectionEditorOperation operation = editorOperation as ICollectionEditorOperation;
                        if (operation != null)
                        {
                            MergeOperations.SwapBefore(this, operation, _operations, i - 1, targetIndex);
                            operation.UpdateDefinition();
                        }

                        MoveOperation(editorOperation, i, targetIndex);
                        targetIndex++;
                    }
                }
            }
            /// <summary>
            /// Moves the matching applied operation to the end of the list and returns it, or
            /// returns null when no applied operation matches.
            /// </summary>
            private IEditorOperation SwapToEnd(Operation operation)
            {
                IEditorOperation editorOperation = GetEditorOperation(operation, false);
                if(editorOperation != null)
                {
                    int index = _operations.IndexOf(editorOperation);
                    SwapToEnd(index, 1);
                    return editorOperation;
                }

                return null;
            }
            private void SwapToEnd(int start, int count)
            {
                SwapAfterOperations(_operations.Count, start, count);
            }

            /// <summary>
            /// Requires target to be no lower than start and count to be non-negative. Each step
            /// moves the entry at start, so the next entry of the run shifts into start and the run
            /// keeps its order at the target.
            /// </summary>
            private void SwapAfterOperations(int target, int start, int count)
            {
                DataContract.Requires(target >= start);
                DataContract.Requires(count >= 0);

                while (count > 0)
                {
                    IEditorOperation editorOperation = _operations[start];
                    ICollectionEditorOperation operation = editorOperation as ICollectionEditorOperation;
                    if (operation != null)
                    {
                        MergeOperations.SwapAfter(this, operation, _operations, start, target);
                        operation.UpdateDefinition();
                    }

                    MoveOperation(editorOperation, start, target);
                    count--;
                }
            }
        }

        /// <summary>
        /// Buffer for operations recorded during a transaction. It only merges and stores them and
        /// never calls the scene editor; its InsertOperation and RemoveOperation change just the
        /// list.
        /// </summary>
        private class TransactionMergeContext : IMergeContext, IViewSceneMapper
        {
            private readonly OperationsTracker _tracker;
            private readonly System.Collections.Generic.List<IEditorOperation> _operations;
            public TransactionMergeContext(OperationsTracker tracker)
            {
                _tracker = tracker;
                _operations = new System.Collections.Generic.List<IEditorOperation>();
            }

            public System.Collections.Generic.List<IEditorOperation> Operations { get { return _operations; } }

            public ViewElement NamescopeRoot
            {
                get { return _tracker.NamescopeRoot; }
            }

            public bool InTransaction { get { return true; } }

            /// <summary>
            /// Rolls back from newest to oldest and then empties the buffer.
            /// </summary>
            public void Rollback()
            {
                for (int i = _operations.Count - 1; i >= 0; i--)
                {
                    _operations[i].Rollback();
                }

                _operations.Clear();
            }
            public void Clear()
            {
                _operations.Clear();
            }
            /// <summary>
            /// Feeds each buffered operation to the scene list, where it is merged, or appended and
            /// applied. The list is then tidied in a fixed order: no-op moves are dropped, adds go
            /// before the first other operation, remove runs go to the end, and First-order sets go
            /// to the front last, so they also precede the adds. The buffer is emptied only after
            /// all of that.
            /// </summary>
            public void FlushOperations(MergeContext sceneContext)
            {
                for (int i = 0; i < _operations.Count; i++)
                {
                    IEditorOperation operation = _operations[i];
                    sceneContext.AddEditorOperation(operation);
                }

                sceneContext.RemoveNopOperations();
                sceneContext.SwapBeforeAddOperations();
                sceneContext.SwapAfterRemoveOperations();
                sceneContext.SwapBeforeFirstSets();

                _operations.Clear();
            }
            /// <summary>
            /// Both contexts answer this from the tracker, so the result depends on the current key
            /// frame, not on which list asks.
            /// </summary>
            public bool WasAddedInCurrentContext(DataObject obj)
            {
                return _tracker.WasAddedInCurrentState(obj);
            }

            /// <summary>
            /// An object counts as new when the scene editor knows no key frame that owns it.
            /// </summary>
            public bool IsNewObject(DataObject obj)
            {
                return _tracker.GetOwner(obj, false) == null;
            }
            public T ToViewObject<T>(T sceneObject, bool throwIfNotFound = true) where T : DataObject
            {
                return _tracker.ToViewObject(sceneObject, throwIfNotFound);
            }
            public bool AddEditorOperation(IEditorOperation operation)
            {
                return _tracker.AddEditorOperation(this, _operations, operation);
            }

            public void InsertOperation(IEditorOperation operation, int index)
            {
                _operations.Insert(index, operation);
            }

            public void RemoveOperation(IEditorOperation operation)
            {
                _operations.Remove(operation);
            }
        }
    }
}
