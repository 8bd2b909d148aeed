namespace Infragistics.Models.Data.Visitors
{
    /// <summary>
    /// Contains the implementation of a breadth-first visitor algorithim.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class is an algorithmic implementation of a breadth-first search.
    /// </para>
    /// </remarks>
    public abstract class BreadthFirstVisitorBase<TArgument>
    {
        /// <summary>
        /// Called when a particular object is visited.
        /// </summary>
        /// <param name="obj">Object visited.</param>
        /// <param name="argument">Argument</param>
        /// <returns>A <see cref="VisitorAction"/> for the <paramref name="obj"/>.</returns>
        protected abstract VisitorAction OnVisit(DataObject obj, TArgument argument);

        /// <summary>
        /// Visits the graph of objects starting a<paramref name="obj"/>.
        /// </summary>
        /// <param name="obj">Initial object to visit.</param>
        /// <param name="argument">An argument to pass through the visitor</param>
        /// <returns>The return result from the visitor.</returns>
        public object Visit(DataObject obj, TArgument argument)
        {
            DataContract.NotNull(obj, "obj");

            // Runs once per Visit, before the first object is visited.
            this.OnPrepareVisit(obj, argument);

            return this.VisitInternal(obj, argument);
        }

        /// <summary>
        /// Allows a derived visitor to perform some steps before the processing starts
        /// </summary>
        /// <param name="obj">Initial object to visit.</param>
        /// <param name="argument">An argument to pass through the visitor</param>
        protected virtual void OnPrepareVisit(DataObject obj, TArgument argument)
        {
        }

        /// <summary>
        /// Shared across visits of this instance; it only appends children to the queue passed in.
        /// </summary>
        private readonly QueueDataObjectVisitor _queueDataObjectsVisitor = new QueueDataObjectVisitor();

        private object VisitInternal(DataObject obj, TArgument argument)
        {
            DataContract.NotNull(obj, "obj");

            CollectionQueue remaining = new CollectionQueue();
            remaining.Enqueue(obj);

            // Empty means there are no queued entries and no unread items left in the current
            // collection.
            while (!remaining.IsEmpty)
            {
                // A collection comes out as itself first, then its items one per call, before any
                // other queued entry.
                obj = remaining.Dequeue();

                // Collection items that are not DataObjects
                // are dequeued as null.
                if (obj != null)
                {
                    VisitorAction action = this.OnVisit(obj, argument);
                    if (action.IsContinue)
                    {
                        // Queues obj's non-calculated DataObject property values. Nothing records
                        // visited objects, so an object reachable by two paths is visited twice.
                        _queueDataObjectsVisitor.Visit(obj, remaining);
                    }
                    else if (action.IsResult)
                    {
                        // A result ends the walk at once. Any other action, such as Skip, visits
                        // obj but queues none of its children.
                        return action.Result;
                    }
                    else
                    {
                        remaining.SkipCollection(obj);
                    }
                }
            }

            // Null when the whole graph was walked without a result.
            return null;
        }

        /// <summary>
        /// Initializes an instance of <see cref="BreadthFirstVisitorBase"/>
        /// </summary>
        protected BreadthFirstVisitorBase()
        {
        }

        private class QueueDataObjectVisitor : DataObjectPropertiesVisitor<CollectionQueue>
        {
            protected override VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj, CollectionQueue queue)
            {
                // Calculate properties should really never get serialized. 
                // Also, we need to skip them here because a calculated property may refer to something like its parent
                // and if we don't skip it, that parent would then be continued to be visited resulting in an 
                // infinite loop.
                if (property.IsCalculated)
                {
                    return VisitorAction.Skip;
                }
                    
                if (obj != null)
                {
                    queue.Enqueue(obj);
                }

                return VisitorAction.Continue;
            }
        }

        #region CollectionQueue
        /// <summary>
        /// A FIFO of entries plus a cursor over one collection at a time. Spent entries are pooled
        /// for reuse.
        /// </summary>
        private class CollectionQueue
        {
            private Entry _first;
            private Entry _last;

            private IDataCollection _currentCollection;
            private int _currentIndex;

            private Entry _entryPool;

            public bool IsEmpty { get { return _first == null && (_currentCollection == null || _currentCollection.Count == _currentIndex); } }

            public void Enqueue(DataObject item)
            {
                if (_first == null)
                {
                    _first = this.Get(item);
                    _last = _first;
                }
                else
                {
                    _last.Next = this.Get(item);
                    _last = _last.Next;
                }
            }

            public DataObject Dequeue()
            {
                DataObject obj;

                if (_currentCollection != null)
                {
                    // Items that are not DataObjects become null, which VisitInternal skips.
                    obj = _currentCollection[_currentIndex] as DataObject;
                    ++_currentIndex;

                    // Clears the cursor after the last item, so IsEmpty and the next Dequeue go
                    // back to the entry list.
                    if (_currentIndex == _currentCollection.Count)
                    {
                        _currentCollection = null;
                        _currentIndex = 0;
                    }

                    return obj;
                }

                Entry entry = _first;
                obj = entry.Object;
                _first = this.Release(_first);

                if (_first == null)
                {
                    _last = null;
                }

                IDataCollection coll = obj as IDataCollection;
                // Empty collections never set the cursor, which keeps IsEmpty correct.
                if (coll != null && coll.Count > 0)
                {
                    _currentCollection = coll;
                    _currentIndex = 0;
                }

                return obj;
            }

            /// <summary>
            /// Drops the items of obj if it is the collection just dequeued, so they are not
            /// handed out.
            /// </summary>
            public void SkipCollection(DataObject obj)
            {
                if (object.ReferenceEquals(_currentCollection, obj))
                {
                    _currentCollection = null;
                    _currentIndex = 0;
                }
            }

            private Entry Release(Entry entry)
            {
                Entry next = entry.Next;

                entry.Next = _entryPool;
                // Clears the reference so pooled entries do not keep visited objects alive.
                entry.Object = null;
                _entryPool = entry;

                return next;
            }

            private Entry Get(DataObject item)
            {
                Entry entry;
                if (_entryPool == null)
                {
                    entry = new Entry();
                }
                else
                {
                    entry = _entryPool;
                    _entryPool = _entryPool.Next;
                    // Cut from the pool chain so the reused entry does not point at other pooled
                    // entries.
                    entry.Next = null;
                }

                entry.Object = item;

                return entry;
            }

            private class Entry
            {
                public Entry Next { get; set; }
                public DataObject Object { get; set; }
            }
        }
        #endregion // CollectionQueue 
    }
}
