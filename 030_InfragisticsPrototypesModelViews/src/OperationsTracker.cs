/*
 * Turns change notifications from scene objects into editor operations and keeps each one paired
 * with the matching view object. OnPropertyChanged and OnCollectionChanged build set, move,
 * resize, add and remove operations, and the private AddOperation sends each one to a buffer while
 * the transaction manager reports a transaction in progress, or otherwise to a committed list that
 * applies it to the scene editor at once. FlushTransactionOperations replays the buffer into the
 * committed list. It then drops moves that change nothing, moves later adds in front of the first
 * non-add, and moves removes that come before other operations to the end. Both nested contexts
 * answer merge and mapping queries by calling back into the tracker, and subclasses supply the
 * scene-to-view mapping.
 */
namespace Infragistics.Prototypes.Model.Views.Interactions
{
    using System;
    using System.Collections.Generic;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Transactions;
    using Prototypes.Model.Primitives;
    using Prototypes.Model.Views.Interactions.Operations;
    using Prototypes.Model.Views.Operations;
    using Prototypes.Model.Views.Templates;
    using Prototypes.Model.Views.Transactions;
    /// <summary>
    /// Base for trackers that record scene edits, and the IViewSceneMapper that operations use to
    /// resolve view counterparts.
    /// </summary>
    internal abstract class OperationsTracker : IViewSceneMapper
    {
        private readonly ITransactionManager _transactionManager;
        private readonly ISceneEditor _sceneEditor;
        /// <summary>
        /// Committed operations: each one added here that does not merge is applied to the scene
        /// editor straight away.
        /// </summary>
        private readonly MergeContext _sceneMergeContext;
        /// <summary>
        /// Buffer for operations recorded during a transaction; they are merged among themselves
        /// but not applied until flushed.
        /// </summary>
        private readonly TransactionMergeContext _transactionMergeContext;
        /// <summary>
        /// Both contexts keep a reference back to this tracker, so they can reach its mapping
        /// methods and the private scene editor.
        /// </summary>
        protected OperationsTracker(ITransactionManager manager, ISceneEditor sceneEditor)
        {
            DataContract.NotNull(manager, "manager");
            DataContract.NotNull(sceneEditor, "sceneEditor");
            this._sceneEditor = sceneEditor;
            this._transactionManager = manager;
            this._transactionMergeContext = new TransactionMergeContext(this);
            this._sceneMergeContext = new MergeContext(this);
        }
        /// <summary>
        /// True while the transaction buffer holds operations that have not been flushed or rolled
        /// back yet.
        /// </summary>
        public bool HasTransactionOperations
        {
            get
            {
                return this._transactionMergeContext.Operations.Count > 0;
            }
        }
        /// <summary>
        /// Only the committed operations; buffered transaction operations do not appear here until
        /// flushed.
        /// </summary>
        public IEnumerable<IEditorOperation> Operations
        {
            get
            {
                return this._sceneMergeContext.Operations;
            }
        }
        public ViewElement NamescopeRoot
        {
            get
            {
                return this._sceneEditor.Root;
            }
        }
        protected KeyFrameInstance CurrentKeyFrame
        {
            get
            {
                return this._sceneEditor.CurrentKeyFrame;
            }
        }
        protected bool InTransaction
        {
            get
            {
                return this._transactionManager.InProgress;
            }
        }
        protected virtual bool IsExternallyAppliedOperation
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// The committed list is handed to the transaction manager only when the scene editor
        /// supports undo; Unbind reverses this under the same check, so the two calls should be
        /// paired.
        /// </summary>
        public void Bind()
        {
            if (this._sceneEditor.IsUndoSupported)
                this._sceneMergeContext.Attach(this._transactionManager);
        }
        public void Unbind()
        {
            if (this._sceneEditor.IsUndoSupported)
                this._sceneMergeContext.Detach(this._transactionManager);
        }
        /// <summary>
        /// The control's parent element is the scope reference; with mapIfNotExists true, a view
        /// object is created when none is mapped or when the scope differs.
        /// </summary>
        public object GetViewObject(Control control, bool mapIfNotExists)
        {
            return this.ToViewValue(control.ParentElement, control, mapIfNotExists);
        }
        /// <summary>
        /// Only operations that are currently applied are matched, so a rolled-back operation is
        /// not found.
        /// </summary>
        public IEditorOperation GetOperation(Operation operation, bool throwIfNotFound)
        {
            return this._sceneMergeContext.GetEditorOperation(operation, throwIfNotFound);
        }
        /// <summary>
        /// Empties the buffer into the committed list and runs its clean-up passes; see
        /// TransactionMergeContext.FlushOperations.
        /// </summary>
        public void FlushTransactionOperations()
        {
            this._transactionMergeContext.FlushOperations(this._sceneMergeContext);
        }
        /// <summary>
        /// Rolls back the buffered operations, newest first, and discards them without touching the
        /// committed list.
        /// </summary>
        public void RollbackTransactionOperations()
        {
            this._transactionMergeContext.Rollback();
        }
        /// <summary>
        /// The sender is cast to ViewElement, so only view elements may raise this event.
        /// </summary>
        public void OnPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            DataContract.NotNull(sender, "sender");
            DataContract.NotNull(e, "e");
            ViewElement sceneElement = (ViewElement)sender;
            // Bounds changes are split into move and resize operations unless something other than
            // position and size changed.
            if (e.Property == global::Infragistics.Prototypes.Model.Views.Panel.BoundsExtensionProperty)
            {
                var oldBounds = (Bounds)e.OldValue;
                var newBounds = (Bounds)e.NewValue;
                // If any part other than position and size differs, the whole bounds value is
                // recorded as one set operation and no move or resize is built.
                if (BoundsOptionsChanged(oldBounds, newBounds))
                {
                    this.AddOperation(sceneElement, this.CreatePropertySet(sceneElement, e.Property, e.NewValue, e.OldValue));
                    return;
                }
                var sceneControl = (Control)sceneElement;
                // A single change can record both a move and a resize; the move is always added
                // first.
                if (WasMoved(oldBounds, newBounds))
                    this.AddOperation(sceneElement, this.CreateMove(sceneControl, newBounds, oldBounds));
                if (WasResized(oldBounds, newBounds))
                {
                    this.AddOperation(sceneElement, this.CreateResize(sceneControl, newBounds, oldBounds));
                    return;
                }
            }
            else
            {
                this.AddOperation(sceneElement, this.CreatePropertySet(sceneElement, e.Property, e.NewValue, e.OldValue));
            }
        }
        /// <summary>
        /// Removals are recorded before additions, and each operation is attributed to the
        /// collection's owner object.
        /// </summary>
        public void OnCollectionChanged(object sender, DataCollectionChangedEventArgs e)
        {
            DataContract.NotNull(sender, "sender");
            DataContract.NotNull(e, "e");
            var collection = (IDataCollection)sender;
            var owner = collection.OwnerObject;
            if (e.OldItems.Length > 0)
            {
                // After removal, the element now at OldStartingIndex is the one that followed the
                // removed block, or null when the block was at the end.
                var init = e.OldStartingIndex < collection.Count ? collection[e.OldStartingIndex] as ViewElement : null;
                for (int i = 0; i < e.OldItems.Length; i++)
                {
                    // Each removed item is anchored to the removed item after it, and the last one
                    // to init. Removing B and C at index 1 from [A,B,C,D] leaves [A,D]; init is D,
                    // so B gets C and C gets D, and both use index 1.
                    var before = i < e.OldItems.Length - 1 ? e.OldItems[i + 1] as ViewElement : init;
                    this.AddOperation(owner,
                                      this.CreateRemoveItems(collection, e.OldItems[i], e.OldStartingIndex, before));
                }
            }
            if (e.NewItems.Length > 0)
            {
                // The element just after the inserted block is the shared anchor. Inserting X and
                // Y at index 1 into [A,B] gives [A,X,Y,B]; 1+2=3 is less than 4, so B is the
                // anchor, with X at index 1 and Y at index 2.
                var initializer = e.NewStartingIndex + e.NewItems.Length < collection.Count
                                      ? collection[e.NewStartingIndex + e.NewItems.Length] as ViewElement
                                      : null;
                for (int i = 0; i < e.NewItems.Length; i++)
                    this.AddOperation(owner,
                                      this.CreateAddItem(collection, e.NewItems[i], e.NewStartingIndex + i,
                                                         initializer));
            }
        }
        /// <summary>
        /// True when the object has no owning key frame or belongs to the current one, and was not
        /// added by instantiating a template.
        /// </summary>
        public bool WasAddedInCurrentContext(DataObject obj)
        {
            KeyFrame owner = this.GetOwner(obj, false);
            return (owner == null || owner == this.CurrentKeyFrame.KeyFrame)
                   && !Templates.WasAddedByInstantiatedTemplate(obj);
        }
        public void AddCachedOperation(IEditorOperation editorOperation)
        {
            this._sceneEditor.AddCachedOperation(editorOperation);
        }
        public IEditorOperation GetCachedOperation(Operation operation)
        {
            return this._sceneEditor.GetCachedOperation(operation);
        }
        /// <summary>
        /// Callers in this class pass throwIfNotFound false and treat a null result as "not
        /// mapped".
        /// </summary>
        public abstract T ToViewObject<T>(T sceneObject, bool throwIfNotFound = true) where T : DataObject;
        public abstract T ToSceneObject<T>(T viewObject, bool throwIfNotFound = true) where T : DataObject;
        /// <summary>
        /// Drops the committed operations without rolling them back.
        /// </summary>
        internal void Clear()
        {
            this._sceneMergeContext.Clear();
        }
        /// <summary>
        /// Rolls back every committed operation, newest first, then empties the list.
        /// </summary>
        internal void RollbackOperations()
        {
            this._sceneMergeContext.Rollback();
        }
        /// <summary>
        /// Appends without merging and without applying to the scene editor.
        /// </summary>
        internal void InternalAdd(IEditorOperation operation)
        {
            this._sceneMergeContext.InternalAdd(operation);
        }
        /// <summary>
        /// Moves the matching applied operation to the end of the list and rolls it back, but keeps
        /// it in the list.
        /// </summary>
        internal void Deapply(Operation operation)
        {
            this._sceneMergeContext.Deapply(operation);
        }
        /// <summary>
        /// Like Deapply, but also removes the operation from the list and passes its applied form
        /// to the scene editor's RemoveOperation.
        /// </summary>
        internal void RemoveAndDeapply(Operation operation)
        {
            var adjustedOperation = this._sceneMergeContext.RemoveAndDeapply(operation);
            this._sceneEditor.RemoveOperation(adjustedOperation);
        }
        internal void Remove(Operation operation)
        {
            this._sceneMergeContext.Remove(operation);
        }
        /// <summary>
        /// Creates new view object
        /// </summary>
        private DataObject CreateViewObject(DataObject sceneObject)
        {
            return this._sceneEditor.CreateViewObject(sceneObject);
        }
        /// <summary>
        /// Applies the target's position and size to a copy of the source; if the result still
        /// differs from the target, the change touched something MoveTo and ResizeTo do not set.
        /// </summary>
        private static bool BoundsOptionsChanged(Bounds source, Bounds target)
        {
            return source.MoveTo(target.Left, target.Top).ResizeTo(target.Size) != target;
        }
        private static bool WasMoved(Bounds source, Bounds target)
        {
            return (source.Location != target.Location);
        }
        private static bool WasResized(Bounds source, Bounds target)
        {
            // When both old and new bounds auto-size in width and height, size differences are not
            // recorded as a resize.
            if (source.AutoHeight && target.AutoHeight && source.AutoWidth && target.AutoWidth)
                return false;
            return (source.Size != target.Size);
        }
        private void InsertOperation(IList<IEditorOperation> operations, IEditorOperation operation, int index)
        {
            operations.Insert(index, operation);
        }
        /// <summary>
        /// Operations on a target that a template is currently being applied over are dropped
        /// entirely.
        /// </summary>
        private void AddOperation(DataObject target, IEditorOperation operation)
        {
            if (!Templates.IsApplyingTemplateOver(target))
            {
                if (this.InTransaction)
                {
                    this._transactionMergeContext.AddEditorOperation(operation);
                }
                else
                {
                    this._sceneMergeContext.AddEditorOperation(operation);
                }
            }
        }
        /// <summary>
        /// The operation first tries to merge into the existing list and is appended only if the
        /// merge fails. True means it was appended, so callers apply only new operations.
        /// </summary>
        private bool AddOperation(IMergeContext context, IList<IEditorOperation> operations, IEditorOperation operation)
        {
            bool result = false;
            if (!operation.Merge(context, operations))
            {
                operations.Add(operation);
                result = true;
            }
            return result;
        }
        /// <summary>
        /// The new value is mapped with create true, so an object value without a usable view
        /// counterpart gets one created.
        /// </summary>
        private SetOperation CreatePropertySet(ViewElement sceneTarget, DataProperty property, object newValue, object oldValue)
        {
            var viewTarget = this.ToViewObject(sceneTarget);
            var viewValue = this.ToViewValue(sceneTarget, newValue, true);
            return new SetOperation(sceneTarget, viewTarget, property, newValue, oldValue, viewValue);
        }
        /// <summary>
        /// A move within the same parent: source and target collections and both indexes are the
        /// same, so only the bounds differ.
        /// </summary>
        private MoveOperation CreateMove(ViewElement sceneControl, Bounds newBounds, Bounds oldBounds)
        {
            var parentCollection = sceneControl.GetParentCollection();
            var viewControl = this.ToViewObject(sceneControl);
            var viewCollection = this.ToViewCollection(parentCollection);
            int parentIndex = parentCollection.IndexOf(sceneControl);
            return new MoveOperation(this, parentCollection, parentCollection, parentIndex, viewCollection,
                                     viewCollection, sceneControl, parentIndex, viewControl, newBounds, oldBounds);
        }
        private ResizeOperation CreateResize(Control sceneTarget, Bounds newBounds, Bounds oldBounds)
        {
            var viewTarget = this.ToViewObject(sceneTarget);
            return new ResizeOperation(sceneTarget, viewTarget, newBounds, oldBounds);
        }
        private AddOperation CreateAddItem(IDataCollection sceneCollection, object sceneItem, int index, ViewElement beforeElement)
        {
            var viewCollection = this.ToViewCollection(sceneCollection);
            // Create is true, so an added item without a usable view counterpart gets a new view
            // object.
            var viewItem = this.ToViewValue((ViewElement)sceneCollection.OwnerObject, sceneItem, true);
            return new AddOperation(this, sceneCollection, viewCollection, sceneItem, viewItem, index, beforeElement);
        }
        private RemoveOperation CreateRemoveItems(IDataCollection sceneCollection, object sceneItem, int index, ViewElement beforeElement)
        {
            var viewCollection = this.ToViewCollection(sceneCollection);
            // Create is false, so the removed item goes through ToViewObject with throwIfNotFound
            // left true and must already be mapped.
            var viewItem = this.ToViewValue((ViewElement)sceneCollection.OwnerObject, sceneItem, false);
            return new RemoveOperation(this, sceneCollection, viewCollection, sceneItem, viewItem, index, beforeElement);
        }
        /// <summary>
        /// Converts scene collection to view collection,
        /// only for collections that are part of the model
        /// </summary>
        /// <returns>View collection that matches schem node inside mapper node</returns>
        private IDataCollection ToViewCollection(IDataCollection sceneCollection)
        {
            // throwIfNotFound is false, so a collection with no view counterpart yields null.
            return (IDataCollection)this.ToViewObject((DataObject)sceneCollection, false);
        }
        /// <summary>
        /// Values that are not DataObjects, such as numbers or strings, are returned unchanged.
        /// </summary>
        private object ToViewValue(ViewElement parent, object sceneValue, bool create)
        {
            var sceneObject = sceneValue as DataObject;
            if (sceneObject != null)
            {
                if (create)
                {
                    var viewObject = this.ToViewObject(sceneObject, false);
                    // && binds tighter than ||, so a new view object is created when none is
                    // mapped, or when the object was added in the current context and its scope
                    // differs from the parent's.
                    if (viewObject == null || this.WasAddedInCurrentContext(sceneObject) && this.ScopeChanged(parent, sceneObject))
                        return this.CreateViewObject(sceneObject);
                    return viewObject;
                }
                return this.ToViewObject(sceneObject);
            }
            return sceneValue;
        }
        /// <summary>
        /// The object's scope is its template instance root's Id, else its key frame view's content
        /// Id, else an empty string; it is compared with the scope of a reference built on the
        /// parent.
        /// </summary>
        private bool ScopeChanged(ViewElement parent, DataObject obj)
        {
            string castScope;

            SharedControl instanceRoot = Templates.GetInstanceRoot(obj);
            if (instanceRoot != null)
            {
                castScope = instanceRoot.Id;
            }
            else
            {
                KeyFrame keyFrame = this.GetOwner(obj, false);
                castScope = keyFrame == null ? string.Empty : keyFrame.OwnerView.Content.Id;
            }
            return castScope != ObjectReference.GetScope(ObjectReference.Build(null, parent));
        }
        private KeyFrame GetOwner(DataObject obj, bool throwIfNotFound)
        {
            return this._sceneEditor.GetKeyFrame(obj, throwIfNotFound);
        }
        /// <summary>
        /// Holds the committed operations; additions that do not merge are applied to the scene
        /// editor, and the reorder passes keep the scene editor's list in step.
        /// </summary>
        private class MergeContext : IMergeContext, IViewSceneMapper
        {
            private readonly OperationsTracker _tracker;
            private readonly DataCollection<IEditorOperation> _operations;
            public MergeContext(OperationsTracker tracker)
            {
                this._tracker = tracker;
                this._operations = new DataCollection<IEditorOperation>();
            }
            public ViewElement NamescopeRoot { get { return this._tracker.NamescopeRoot; } }
            public bool InTransaction { get { return false; } }
            public IEnumerable<IEditorOperation> Operations
            {
                get { return this._operations; }
            }
            public void Clear()
            {
                this._operations.Clear();
            }
            /// <summary>
            /// Newest first, so each rollback runs on the state that later operations left behind.
            /// </summary>
            public void Rollback()
            {
                for (int i = this._operations.Count - 1; i >= 0; i--)
                {
                    this._operations[i].Rollback();
                }
                this._operations.Clear();
            }
            public void InternalAdd(IEditorOperation operation)
            {
                this._operations.Add(operation);
            }
            /// <summary>
            /// Returns null when no applied operation matches; otherwise the operation has been
            /// moved to the end and rolled back.
            /// </summary>
            public IEditorOperation Deapply(Operation operation)
            {
                IEditorOperation operationToDeapply = this.SwapUp(operation);
                if (operationToDeapply != null)
                    operationToDeapply.Rollback();
                return operationToDeapply;
            }
            public IAppliedOperation RemoveAndDeapply(Operation operation)
            {
                IEditorOperation operationToDeapply = this.Deapply(operation);
                if (operationToDeapply != null)
                {
                    this._operations.Remove(operationToDeapply);
                    return operationToDeapply.AppliedOperation;
                }
                return null;
            }
            public void Remove(Operation operation)
            {
                IEditorOperation operationToDeapply = this.SwapUp(operation);
                if (operationToDeapply != null)
                    this._operations.Remove(operationToDeapply);
            }
            /// <summary>
            /// Linear scan that returns the first applied operation whose definition matches;
            /// throws only when asked to.
            /// </summary>
            public IEditorOperation GetEditorOperation(Operation operation, bool throwIfNotFound)
            {
                for (int i = 0; i < this._operations.Count; i++)
                {
                    IEditorOperation editorOperation = this._operations[i];
                    if (editorOperation.IsApplied && editorOperation.Definition == operation)
                        return editorOperation;
                }
                if (throwIfNotFound)
                    throw DataContract.RaiseArgumentException("operation", "Operation {0} is not applied", operation);

                return null;
            }
            public bool WasAddedInCurrentContext(DataObject obj)
            {
                return this._tracker.WasAddedInCurrentContext(obj);
            }
            /// <summary>
            /// An object with no owning key frame counts as new.
            /// </summary>
            public bool IsNewObject(DataObject obj)
            {
                return this._tracker.GetOwner(obj, false) == null;
            }
            public T ToViewObject<T>(T sceneObject, bool throwIfNotFound = true) where T : DataObject
            {
                return this._tracker.ToViewObject(sceneObject, throwIfNotFound);
            }
            public T ToSceneObject<T>(T viewObject, bool throwIfNotFound = true) where T : DataObject
            {
                return this._tracker.ToSceneObject(viewObject, throwIfNotFound);
            }
            public IEditorOperation GetCachedOperation(Operation operation)
            {
                return this._tracker.GetCachedOperation(operation);
            }
            /// <summary>
            /// An operation that merged into an existing one is not applied again; only appended
            /// operations are applied and their result registered with the scene editor.
            /// </summary>
            public bool AddEditorOperation(IEditorOperation operation)
            {
                if (this._tracker.AddOperation(this, this._operations, operation))
                {
                    this._tracker._sceneEditor.AddOperation(operation.Apply(this._tracker._sceneEditor));
                    return true;
                }
                return false;
            }
            /// <summary>
            /// The applied operation currently at the index is captured before inserting, as the
            /// scene editor's anchor; an operation already applied is reused instead of being
            /// applied again.
            /// </summary>
            public void InsertOperation(IEditorOperation operation, int index)
            {
                IAppliedOperation sceneOperation = index < this._operations.Count ? this._operations[index].AppliedOperation : null;
                this._tracker.InsertOperation(this._operations, operation, index);
                this._tracker._sceneEditor.InsertOperation(operation.IsApplied ? operation.AppliedOperation : operation.Apply(this._tracker._sceneEditor), sceneOperation, index);
            }
            public void RemoveOperation(IEditorOperation operation)
            {
                this._operations.Remove(operation);
                this._tracker._sceneEditor.RemoveOperation(operation.AppliedOperation);
            }
            /// <summary>
            /// Walks backwards so RemoveAt does not shift unvisited items. A move counts as a no-op
            /// only when bounds, index and panel are all unchanged.
            /// </summary>
            internal void RemoveNopOperations()
            {
                for (int index = this._operations.Count - 1; index >= 0; index--)
                {
                    IEditorOperation editorOperation = this._operations[index];
                    if (editorOperation.Kind == OperationType.Move)
                    {
                        var move = (MoveOperation)editorOperation;
                        if (move.OldBounds == move.NewBounds && move.OldIndex == move.NewIndex && !move.IsPanelChanged)
                        {
                            this._operations.RemoveAt(index);
                            this._tracker._sceneEditor.RemoveOperation(move.AppliedOperation);
                        }
                    }
                }
            }
            /// <summary>
            /// Finds the first non-add, then moves each later add in front of it while keeping the
            /// order of the adds. [Add a, Set s, Add b, Move m, Add c] starts at 1; b moves to 1,
            /// then c to 2, giving [a,b,c,s,m].
            /// </summary>
            internal void SwapDownAddOperations()
            {
                int startIndex = -1;
                for (int index = 0; index < this._operations.Count; index++)
                {
                    IEditorOperation editorOperation = this._operations[index];
                    if (editorOperation.Kind != OperationType.Add)
                    {
                        startIndex = index;
                        break;
                    }
                }

                if (startIndex != -1)
                {
                    for (int i = startIndex + 1; i < this._operations.Count; i++)
                    {
                        var operation = this._operations[i];
                        if (operation.Kind == OperationType.Add)
                        {
                            var add = (AddOperation)this._operations[i];
                            // Adjusts the operations between startIndex and the add so they stay
                            // consistent once the add moves in front of them.
                            MergeOperations.SwapDown(this, add, this._operations, i - 1, startIndex);
                            this.RemoveOperation(add);
                            // The definition is refreshed after the swap and before reinsertion,
                            // which applies it again if needed.
                            add.UpdateDefinition(this);
                            this.InsertOperation(add, startIndex);
                            startIndex++;
                        }
                    }
                }
            }
            /// <summary>
            /// count tracks the position in the list, and each block of removes followed by another
            /// operation is moved to the end. [R1,R2,S,T] becomes [S,T,R1,R2]; count drops back by
            /// the block size so it still points at the following operation.
            /// </summary>
            internal void SwapUpRemoveOperations()
            {
                int blockStart = -1;
                int count = 0;
                for (int i = 0; i < this._operations.Count; i++)
                {
                    IEditorOperation operation = this._operations[count];
                    if (operation.Kind == OperationType.Remove)
                    {
                        if (blockStart == -1)
                            blockStart = count;
                    }
                    else
                        if (blockStart != -1)
                        {
                            int blockCount = count - blockStart;
                            this.SwapUpRemoveOperations(blockStart, blockCount);
                            blockStart = -1;
                            count -= blockCount;
                        }
                    count++;
                }
            }
            /// <summary>
            /// The transaction manager receives the committed list itself, not a copy made here.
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
            /// Collection operations are first swapped past the later operations through
            /// MergeOperations.SwapUp; others move to the end without adjustment.
            /// </summary>
            private IEditorOperation SwapUp(Operation operation)
            {
                IEditorOperation editorOperation = this.GetEditorOperation(operation, false);
                if (editorOperation != null)
                {
                    int index = this._operations.IndexOf(editorOperation);
                    var collectionOperation = editorOperation as ICollectionEditorOperation;
                    if (collectionOperation != null)
                        MergeOperations.SwapUp(this, collectionOperation, this._operations, index);
                    this._operations.RemoveAt(index);
                    this._operations.Add(editorOperation);
                    return editorOperation;
                }
                return null;
            }
            /// <summary>
            /// Each removal shifts the next remove into start, so taking from start and appending
            /// at the end keeps the block's order.
            /// </summary>
            private void SwapUpRemoveOperations(int start, int count)
            {
                while (count > 0)
                {
                    var operation = ((RemoveOperation)this._operations[start]);
                    MergeOperations.SwapUp(this, operation, this._operations, start);
                    this.RemoveOperation(operation);
                    operation.UpdateDefinition(this);
                    this.InsertOperation(operation, this._operations.Count);
                    count--;
                }
            }
        }
        /// <summary>
        /// Transaction buffer: operations merge among themselves but are never applied to the scene
        /// editor here.
        /// </summary>
        private class TransactionMergeContext : IMergeContext, IViewSceneMapper
        {
            private readonly OperationsTracker _tracker;
            private readonly List<IEditorOperation> _operations;
            public TransactionMergeContext(OperationsTracker tracker)
            {
                this._tracker = tracker;
                this._operations = new List<IEditorOperation>();
            }
            public List<IEditorOperation> Operations { get { return this._operations; } }
            public ViewElement NamescopeRoot { get { return this._tracker.NamescopeRoot; } }
            public bool InTransaction { get { return true; } }
            /// <summary>
            /// Newest first, mirroring the committed context's rollback.
            /// </summary>
            public void Rollback()
            {
                for (int i = this._operations.Count - 1; i >= 0; i--)
                {
                    this._operations[i].Rollback();
                }
                this._operations.Clear();
            }
            /// <summary>
            /// Each buffered operation is added to the committed context, where it may merge or be
            /// applied. The clean-up passes then run: no-op moves first, then adds, then removes,
            /// and the buffer is cleared only after all three.
            /// </summary>
            public void FlushOperations(MergeContext sceneContext)
            {
                for (int i = 0; i < this._operations.Count; i++)
                {
                    IEditorOperation operation = this._operations[i];
                    sceneContext.AddEditorOperation(operation);
                }
                sceneContext.RemoveNopOperations();
                sceneContext.SwapDownAddOperations();
                sceneContext.SwapUpRemoveOperations();
                this._operations.Clear();
            }
            public bool WasAddedInCurrentContext(DataObject obj)
            {
                return this._tracker.WasAddedInCurrentContext(obj);
            }
            public bool IsNewObject(DataObject obj)
            {
                return this._tracker.GetOwner(obj, false) == null;
            }
            public T ToViewObject<T>(T sceneObject, bool throwIfNotFound = true) where T : DataObject
            {
                return this._tracker.ToViewObject(sceneObject, throwIfNotFound);
            }
            public T ToSceneObject<T>(T viewObject, bool throwIfNotFound = true) where T : DataObject
            {
                return this._tracker.ToSceneObject(viewObject, throwIfNotFound);
            }
            public IEditorOperation GetCachedOperation(Operation operation)
            {
                return this._tracker.GetCachedOperation(operation);
            }
            public bool AddEditorOperation(IEditorOperation operation)
            {
                return this._tracker.AddOperation(this, this._operations, operation);
            }
            public void InsertOperation(IEditorOperation operation, int index)
            {
                this._tracker.InsertOperation(this._operations, operation, index);
            }
            /// <summary>
            /// Affects only the buffer; nothing has been registered with the scene editor yet.
            /// </summary>
            public void RemoveOperation(IEditorOperation operation)
            {
                this._operations.Remove(operation);
            }
        }
    }
}
