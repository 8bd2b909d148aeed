/*
 * Spreads a transaction context over an object graph and keeps it in step as properties and
 * collections change. Every reachable DataObject gets its own AttachingContext made by
 * CreateContext. ReferenceCount counts how many holders point at the object, and DataVisitor walks
 * each change into the children. When a removal drops an object's count to zero, it is only marked
 * disconnected and keeps its context, so adding it back reconnects its subtree. Detach is the only
 * path that clears contexts. Weak, non-undoable and immutable-typed properties are never followed.
 */
using System;
using System.Reflection;
using Infragistics.Models.Data.Visitors;

namespace Infragistics.Models.Data.Transactions
{
    internal class AttachingContext : TransactionContext
    {
        /// <summary>
        /// Set when every holder within this graph has let go of the object; cleared again when the
        /// object is attached back.
        /// </summary>
        private bool _disconnected;

        public AttachingContext(ITransactionManager manager)
            : base(manager)
        {
        }

        protected AttachingContext(TransactionContextState state)
            : base(state)
        {
        }

        internal bool IsDisconnected
        {
            get { return _disconnected; }
        } 

        internal int ReferenceCount { get; private set; }

        /// <summary>
        /// Returns false when the object already belongs to a context of this manager. Otherwise it
        /// walks the whole graph from the object as a root with no parent property.
        /// </summary>
        public bool Attach(DataObject obj)
        {
            var ctx = obj.DataContext as AttachingContext;
            if (ctx != null && ctx.Manager == Manager)
                return false;

            AttachInternal(null, null, obj);
            return true;
        }

        /// <summary>
        /// Lowers the counts from the root down. A child is only reached if its own count reaches
        /// zero, so objects still held elsewhere keep their subtree.
        /// </summary>
        public void Detach(DataObject obj)
        {
            if (obj.DataContext == null)
                return;

            DataVisitor.Visit(obj, DetachChild);
        }

        /// <summary>
        /// The old value is disconnected before the new one is attached. When the same object is
        /// set again, its count goes from 1 to 0, it is marked disconnected, and then it is
        /// reconnected back to 1.
        /// </summary>
        public override void NotifySetPropertyValue<T>(DataObject obj, DataProperty property, T oldValue, T newValue)
        {
            if (IgnoreNotifyProperty(property))
                return; 

            base.NotifySetPropertyValue(obj, property, oldValue, newValue);

            if (IgnoreAttachProperty(property))
                return;

            var oldObj = oldValue as DataObject;
            if (oldObj != null)
            {
                DisconnectInternal(obj, property, oldObj);
            }
            var newObj = newValue as DataObject;
            if (newObj != null)
            {
                AttachInternal(obj, property, newObj);
            }
        }

        public override void NotifyCollectionCreated(DataObject obj, DataProperty property, IDataCollection collection)
        {
            if (IgnoreNotifyProperty(property))
                return; 

            base.NotifyCollectionCreated(obj, property, collection);

            if (IgnoreAttachProperty(property))
                return;

            var collectionObj = collection as DataObject;
            if (collectionObj != null)
            {
                AttachInternal(obj, property, collectionObj);
            }
        }

        public override void NotifyCollectionChanged(IDataCollection collection, object oldItem, int oldStartingIndex, bool oldItemArray, object newItem, int newStartingIndex, bool newItemArray)
        {
            if (IgnoreNotifyProperty(collection.OwnerProperty))
                return;

            base.NotifyCollectionChanged(collection, oldItem, oldStartingIndex, oldItemArray, newItem, newStartingIndex, newItemArray);

            if (IgnoreAttachProperty(collection.OwnerProperty))
                return;

            // The collection itself must be a DataObject, because it acts as the parent of its
            // items in the graph.
            var collectionObj = (DataObject) collection;
            // New items are attached before old ones are disconnected. A moved item counts 1, then
            // 2, then 1, so it never reaches zero and its subtree is not marked disconnected.
            if (newItem != null)
            {
                if (newItemArray)
                {
                    var newArray = (object[]) newItem;
                    foreach (var e in newArray)
                    {
                        var newObj = e as DataObject;
                        if (newObj != null)
                            AttachInternal(collectionObj, collection.OwnerProperty, newObj);
                    }
                }
                else
                {
                    var newObj = newItem as DataObject;
                    if (newObj != null)
                        AttachInternal(collectionObj, collection.OwnerProperty, newObj);
                }
            }
            if (oldItem != null)
            {
                if (oldItemArray)
                {
                    var oldArray = (object[]) oldItem;
                    foreach (var e in oldArray)
                    {
                        var oldObj = e as DataObject;
                        if (oldObj != null)
                            DisconnectInternal(collectionObj, collection.OwnerProperty, oldObj);
                    }
                }
                else
                {
                    var oldObj = oldItem as DataObject;
                    if (oldObj != null)
                        DisconnectInternal(collectionObj, collection.OwnerProperty, oldObj);
                }
            }
        }

        /// <summary>
        /// The child context takes the later of this context's InvalidatedAt and
        /// ChildInvalidatedAt, so a newly attached object starts no older than anything below the
        /// attaching context.
        /// </summary>
        protected virtual AttachingContext CreateContext()
        {
            return new AttachingContext(Manager)
            {
                InvalidatedAt = ChildInvalidatedAt > InvalidatedAt ? ChildInvalidatedAt : InvalidatedAt
            };
        }

        protected virtual void OnAttached(DataProperty property, DataObject obj)
        {
        }

        protected virtual void OnDetached(DataProperty property, DataObject obj)
        {
        }

        /// <summary>
        /// Decides whether an existing context belongs to the same graph; derived contexts narrow
        /// it.
        /// </summary>
        protected virtual bool Matches(AttachingContext context)
        {
            return context.Manager == Manager;
        }

        private void AttachInternal(DataObject parent, DataProperty property, DataObject obj)
        {
            if (parent == null)
            {
                DataVisitor.Visit(obj, AttachChild);
            }
            else
            {
                DataVisitor.Visit(parent, property, obj, AttachChild);
            }
        }
        
        private void DisconnectInternal(DataObject parent, DataProperty property, DataObject obj)
        {
            if (obj.DataContext == null)
                return;

            DataVisitor.Visit(parent, property, obj, DisconnectChild);
        }

        /// <summary>
        /// Visitor step for attaching: Continue descends into the object's children, and Skip stops
        /// there.
        /// </summary>
        private VisitorAction AttachChild(DataObject parent, DataProperty property, DataObject obj)
        {
            if (IgnoreAttachProperty(property))
                return VisitorAction.Skip;

            bool disconnect = false;

            // A child found under a disconnected parent in the same graph is given a disconnected
            // state instead of a count, so nothing becomes live until the parent is reconnected.
            if (parent != null)
            {
                var parentContext = parent.DataContext as AttachingContext;

                if (parentContext != null &&
                    Matches(parentContext))
                {
                    disconnect = parentContext._disconnected;
                }
            }

            if (obj.DataContext != null)
            {
                var ctx = obj.DataContext as AttachingContext;
                if (ctx == null ||
                    !Matches(ctx))
                {
                    // An object may belong to only one graph; a context of another kind or from
                    // another graph raises an error naming the type and property.
                    throw new InvalidOperationException(
                        SR.ObjectAlreadyAssociatedWithAContext(obj.GetType().Name,
                                                                property != null ? property.Name : "<root>"));
                }

                if (!disconnect)
                {
                    // A second holder raises the count, for example from 1 to 2, and skips the
                    // children, which are already counted. Only a reconnect descends, so that the
                    // descendants regain their counts.
                    ctx.ReferenceCount++;                    
                    if (ctx._disconnected)
                    {
                        ctx._disconnected = false;
                        return VisitorAction.Continue;
                    }
                }
                return VisitorAction.Skip;
            }

            // A fresh object starts at a count of 1, or at 0 with the disconnected flag if its
            // parent is disconnected.
            var newCtx = CreateContext();
            if (disconnect)
                newCtx._disconnected = true;
            else
                newCtx.ReferenceCount++;
            obj.DataContext = newCtx;
            OnAttached(property, obj);

            return VisitorAction.Continue;
        }

        /// <summary>
        /// Unlike AttachChild, this compares managers only and does not call Matches.
        /// </summary>
        private VisitorAction DetachChild(DataObject parent, DataProperty property, DataObject obj)
        {
            if (IgnoreAttachProperty(property))
                return VisitorAction.Skip;

            var ctx = obj.DataContext as AttachingContext;

            if (ctx == null ||
                ctx.Manager != Manager)
            {
                return VisitorAction.Skip;
            }

            // Detach expects a fully connected graph; a disconnected object here breaks that rule.
            DataContract.Assert(!ctx._disconnected);

            ctx.ReferenceCount--;
            if (ctx.ReferenceCount == 0)
            {
                obj.DataContext = null;
                OnDetached(property, obj);
                return VisitorAction.Continue;
            }

            return VisitorAction.Skip;
        }

        /// <summary>
        /// Marks objects whose last holder went away. Continue passes the drop down one level, so
        /// each child loses the reference from this object, and the context stays in place for a
        /// later reconnect.
        /// </summary>
        private VisitorAction DisconnectChild(DataObject parent, DataProperty property, DataObject obj)
        {
            if (IgnoreAttachProperty(property))
                return VisitorAction.Skip;

            var ctx = obj.DataContext as AttachingContext;

            if (ctx == null ||
                ctx.Manager != Manager ||
                ctx._disconnected)
            {
                return VisitorAction.Skip;
            }
            
            ctx.ReferenceCount--;
            if (ctx.ReferenceCount == 0)
            {
                ctx._disconnected = true;
                return VisitorAction.Continue;
            }

            return VisitorAction.Skip;
        }

        /// <summary>
        /// A null property means the root and is never ignored. Changes are skipped when the
        /// property is not undoable or its owning type is immutable.
        /// </summary>
        private bool IgnoreNotifyProperty(DataProperty property)
        {
            return property != null && (!property.IsUndoable || property.OwnerDataType.IsImmutable);
        }

        /// <summary>
        /// Decides which edges of the graph are not followed. Weak links and values of immutable
        /// types do not take part in reference counting.
        /// </summary>
        private bool IgnoreAttachProperty(DataProperty property)
        {
            return property != null && (property.IsWeak || !property.IsUndoable || property.Type.IsImmutable);
        }
    }
}
