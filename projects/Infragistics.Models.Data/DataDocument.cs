using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Visitors;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// Represents a tree of pdm objects.
    /// </summary>
    public class DataDocument
    {
        #region Member Variables

        private readonly bool _generateUuids;
        private readonly DataObject _rootObject;

        private EventHandler<DataCollectionChangedEventArgs> _collectionChanged;
        private EventHandler<DataCollectionCreatedEventArgs> _collectionCreated;
        private EventHandler<DataObjectAttachedEventArgs> _dataObjectAttached;
        private EventHandler<DataObjectDetachedEventArgs> _dataObjectDetached;
        private EventHandler<DataPropertyChangedEventArgs> _propertyChanged;

        /// <summary>
        /// Maps each tracked object to its parents: null for the root, one DataObject for a single
        /// parent, or a DataObject[] once a second parent arrives. Arrays keep used slots first and
        /// null slots after, so every walk stops at the first null. Immutable objects are never
        /// keys.
        /// </summary>
        private Dictionary<DataObject, object> _objects;
        /// <summary>
        /// Null until the first id lookup builds it. From then on AddToDocument, RemoveFromDocument
        /// and uuid property changes keep it in step.
        /// </summary>
        private Dictionary<Guid, DataObject> _objectsById;
        /// <summary>
        /// Guards AttachRoot so the tree is walked and handlers are hooked only once until
        /// DetachRoot.
        /// </summary>
        private bool _rootAttached;

        private DetachChildrenVisitor _detachVisitor;
        private AttachChildrenVisitor _attachVisitor;

        private bool _isDisposed;

        #endregion // Member Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataDocument"/> class.
        /// </summary>
        /// <param name="rootObject">The root object.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="rootObject"/> is <c>null</c>.</exception>
        public DataDocument(DataObject rootObject)
            : this(rootObject, false)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataDocument"/> class.
        /// </summary>
        /// <param name="rootObject">The root object.</param>
        /// <param name="generateUuids"><c>true</c> to generate uuids for all objects.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="rootObject"/> is <c>null</c>.</exception>
        public DataDocument(DataObject rootObject, bool generateUuids)
        {
            DataContract.NotNull(rootObject, "rootObject");

            _rootObject = rootObject;
            _generateUuids = generateUuids;

            // Attaching up front makes AddToDocument give every object a uuid as soon as the
            // document exists, rather than on the first lookup.
            if (_generateUuids)
                AttachRoot();
        }

        #endregion // Constructor

        #region Public Members

        #region IsDisposed

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisposed
        {
            get { return _isDisposed; }
        }

        #endregion // IsDisposed

        #region RootObject

        /// <summary>
        /// Gets the root object.
        /// </summary>
        /// <value>
        /// The root object.
        /// </value>
        public DataObject RootObject
        {
            get { return _rootObject; }
        }

        #endregion // RootObject

        #endregion // Public Members

        #region Private Members

        #region ObjectsById

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        private Dictionary<Guid, DataObject> ObjectsById
        {
            get
            {
                DataContract.Requires(!IsDisposed, "!IsDisposed");

                // Lazily map objects to a uuid.
                if (_objectsById == null)
                {
                    // The uuid map is filled from _objects, so the tree must be walked first.
                    AttachRoot();

                    var objectsById = new Dictionary<Guid, DataObject>();

                    foreach (DataObject obj in _objects.Keys)
                    {
                        if (_generateUuids)
                        {
                            objectsById.Add(DataId.GenerateUuid(obj), obj);
                        }
                        else
                        {
                            // Without generation, objects whose uuid is Guid.Empty are left out.
                            // Dictionary.Add still throws if two objects share a uuid.
                            Guid uuid = DataId.GetUuid(obj);

                            if (uuid != Guid.Empty)
                                objectsById.Add(uuid, obj);
                        }
                    }

                    // Assigned only after the loop, so a failing Add leaves the map unbuilt and
                    // the next access tries again.
                    _objectsById = objectsById;
                }

                return _objectsById;
            }
        }

        #endregion ObjectsById
        #endregion // Private Members

        #region Public Members

        #region Methods

        #region GetOrCreate

        /// <summary>
        /// Gets the <see cref="DataDocument"/> that the specified data object is a member of, creating a new document if it is not a member of one already.
        /// </summary>
        /// <param name="root">The data object.</param>
        /// <returns>
        /// A <see cref="DataDocument"/> that the data object is a member of.
        /// </returns>
        public static DataDocument GetOrCreate(DataObject root)
        {
            // The document is stored on the root, so repeated calls for the same root share one
            // instance and its listeners.
            var document = DataDocumentInternals.GetDataDocument(root) as DataDocument;

            if (document == null || document.IsDisposed)
            {
                document = new DataDocument(root);
                DataDocumentInternals.SetDataDocument(root, document);
            }

            return document;
        }

        /// <summary>
        /// The name some callers use for <see cref="GetOrCreate"/>.
        /// </summary>
        public static DataDocument GetDocument(DataObject root)
        {
            return GetOrCreate(root);
        }

        #endregion // GetOrCreate

        #region Dispose

        /// <summary>
        /// Releases all resources held by this instance.
        /// </summary>
        public void Dispose()
        {
            // Unhooks this document's handlers from every tracked object before the maps are
            // dropped. After this, every Requires(!IsDisposed) check fails.
            DetachRoot();

            _objects = null;
            _objectsById = null;

            _dataObjectAttached = null;
            _dataObjectDetached = null;
            _collectionCreated = null;
            _collectionChanged = null;
            _propertyChanged = null;

            _isDisposed = true;
        }

        #endregion // Dispose

        #region Contains

        /// <summary>
        /// Gets a value indicating whether the document contains the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>
        /// <c>true</c> if the document contains the specified object; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(DataObject obj)
        {
            DataContract.Requires(!IsDisposed, "!IsDisposed");

            // Lookups walk the tree on demand, even when no listener has attached it.
            if (_objects == null)
                AttachRoot();

            DataContract.Assert(_objects != null, "_objects != null");

            return _objects.ContainsKey(obj);
        }

        /// <summary>
        /// Gets a value indicating whether the document contains an object with the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>
		/// <c>true</c> if the document contains an object with the specified id; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(Guid id)
        {
            DataContract.Requires(!IsDisposed, "!IsDisposed");

            return ObjectsById.ContainsKey(id);
        }

        #endregion // Contains

        #region GetByUuid

        /// <summary>
        /// Returns the object identified by the specified uuid, if one exists.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>
        /// The object, or <c>null</c> if the object is not found in the document.
        /// </returns>
        public DataObject GetByUuid(Guid id)
        {
            DataContract.Requires(!IsDisposed, "!IsDisposed");

            DataObject obj;

            if (ObjectsById.TryGetValue(id, out obj))
                return obj;

            return null;
        }

        #endregion // GetByUuid

        #region GetAncestors

        /// <summary>
        /// Cycles are checked. Direct parents are yielded before any of their own ancestors.
        /// </summary>
        public IEnumerable<T> GetAncestors<T>(DataObject obj)
            where T : DataObject
        {
            DataContract.Requires(!IsDisposed, "!IsDisposed");

            return GetAncestors<T>(obj, assumeNoCycles: false);
        }

        /// <summary>
        /// Passing true skips the visited set, so on a cyclic parent graph the enumeration never
        /// ends. This overload is not an iterator, so its checks and AttachRoot run at call time.
        /// </summary>
        public IEnumerable<T> GetAncestors<T>(DataObject obj, bool assumeNoCycles)
            where T : DataObject
        {
            DataContract.Requires(!IsDisposed, "!IsDisposed");

            if (_objects == null)
                AttachRoot();

            return GetAncestors<T>(obj, assumeNoCycles ? null : new HashSet<DataObject>(), new Queue<DataObject>());
        }

        /// <summary>
        /// A recursive iterator that shares one queue. Each call yields obj's direct parents,
        /// queues them, then drains the queue through recursion.
        /// </summary>
        private IEnumerable<T> GetAncestors<T>(DataObject obj, HashSet<DataObject> seen, Queue<DataObject> pending)
            where T : DataObject
        {
            // Cycle detection.
            //
            if (obj != null && (seen == null || seen.Add(obj)) && _objects.TryGetValue(obj, out object data))
            {
                var array = data as DataObject[];

                // Trailing null slots are queued too. The null test above drops them when they are
                // dequeued.
                if (array != null)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        pending.Enqueue(array[i]);

                        var parent = array[i] as T;
                        if (parent != null)
                            yield return parent;
                    }
                }
                else
                {
                    // The root's entry is null, so queuing it here is harmless for the same
                    // reason.
                    pending.Enqueue((DataObject)data);

                    var parent = data as T;
                    if (parent != null)
                        yield return parent;
                }

                while (pending.Count > 0)
                {
                    foreach (T anc in GetAncestors<T>(pending.Dequeue(), seen, pending))
                        yield return anc;
                }
            }
        }

        #endregion // GetAncestors

        #region GetParent

        /// <summary>
        /// Gets the parent of the specified object.
        /// </summary>
        /// <typeparam name="T">The type of the parent</typeparam>
        /// <param name="obj">The object.</param>
        /// <returns>
        /// The parent, or null if there was no parent of the specified type.
        /// </returns>
        public T GetParent<T>(DataObject obj)
            where T : DataObject
        {
            DataContract.Requires(!IsDisposed, "!IsDisposed");

            if (_objects == null)
            {
                AttachRoot();
                DataContract.Assert(_objects != null);
            }

            if (_objects.TryGetValue(obj, out var data))
            {
                var array = data as DataObject[];
                if (array != null)
                {
                    T result = null;

                    for (int i = 0; i < array.Length; i++)
                    {
                        var parent = array[i];
                        // A parent that is a data collection is reported as the collection's owner
                        // when it has one. Callers therefore see the owning object rather than the
                        // collection.
                        var c = parent as IDataCollection;
                        if (c != null)
                        {
                            parent = c.OwnerObject ?? parent;
                        }
                        var matched = parent as T;
                        if (matched != null)
                        {
                            // Several parents of type T make the answer ambiguous, so this throws
                            // instead of picking one. Null slots never match T.
                            if (result != null)
                                throw new InvalidOperationException(
                                    SR.ThereAreMoreThanOneParentOfTypeT(
                                        typeof(T).FullName)
                                );
                            result = matched;
                        }
                    }

                    return result;
                }
                else
                {
                    var collection = data as IDataCollection;

                    if (null != collection)
                    {
                        data = collection.OwnerObject ?? (DataObject)data;
                    }
                    // The root's null entry gives null here.
                    return data as T;
                }
            }

            // Untracked objects, immutable ones included, have no parent here.
            return null;
        }

        #endregion // GetParent

        #region GetObjects

		/// <summary>
        /// Gets all the objects in the document.
        /// </summary>
        public IEnumerable<DataObject> GetObjects()
        {
            // This is an iterator, so the check and AttachRoot run on the first MoveNext, not at
            // call time. Adding or removing objects during enumeration makes the dictionary
            // enumerator throw.
            DataContract.Requires(!IsDisposed, "!IsDisposed");

            if (_objects == null)
                AttachRoot();

            DataContract.Assert(_objects != null, "_objects != null");

            foreach (DataObject obj in _objects.Keys)
                yield return obj;
        }

        /// <summary>
        /// Gets all the objects in the document.
        /// </summary>
        /// <typeparam name="T">The type of object to retrieve.</typeparam>
        /// <param name="condition">An optional condition to filter the returned objects.</param>
        public IEnumerable<T> GetObjects<T>(Func<T, bool> condition = null)
            where T : DataObject
        {
            // Deferred like the overload above. The condition runs once per object of type T
            // during enumeration.
            DataContract.Requires(!IsDisposed, "!IsDisposed");

            if (_objects == null)
                AttachRoot();

            foreach (DataObject obj in _objects.Keys)
            {
                var objT = obj as T;
                if (objT != null
                    && (condition == null || condition(objT)))
                    yield return objT;
            }
        }

        #endregion // GetObjects

        #region ToXml

        /// <summary>
        /// Serializes the document to XML.
        /// </summary>
        /// <returns>An XML representation of this instance.</returns>
        public string ToXml()
        {
            DataContract.Requires(!IsDisposed, "!IsDisposed");

            return ToXml(new DataXmlWriterSettings(false, DataXmlFormat.Xaml, false));
        }

        /// <summary>
        /// Serializes the document to XML.
        /// </summary>
        /// <param name="writerSettings">The settings which control the serialization.</param>
        /// <returns>An XML representation of this instance.</returns>
        public string ToXml(DataXmlWriterSettings writerSettings)
        {
            DataContract.Requires(!IsDisposed, "!IsDisposed");

            // Writes starting from the root object itself, so it works without attaching and needs
            // no _objects.
            return DataXmlWriter.SaveToString(_rootObject, writerSettings, null);
        }

        #endregion // ToXml

        #endregion // Methods

        #region Events

        #region CollectionChanged

        /// <summary>
        /// Occurs when a data collection object is added or removed from a document.
        /// </summary>
        public event EventHandler<DataCollectionChangedEventArgs> CollectionChanged
        {
            add
            {
                DataContract.Requires(!IsDisposed, "!IsDisposed");
                // The null test skips attaching when null was added to an empty list. Once any
                // handler exists, the tree is walked so that changes are observed.
                _collectionChanged += value;

                if (_collectionChanged != null)
                    AttachRoot();
            }
            remove
            {
                // Removing a handler after Dispose is allowed and does nothing.
                if (IsDisposed)
                    return;

                if (_collectionChanged != null)
                {
                    _collectionChanged -= value;

                    // Tracking stops when the counted listeners are gone. Lookups reattach on
                    // demand.
                    if (HasListeners() == false)
                        DetachRoot();
                }
            }
        }

        #endregion // CollectionChanged

        #region CollectionCreated

        /// <summary>
        /// Occurs when a data collection object is defined in a document.
        /// </summary>
        public event EventHandler<DataCollectionCreatedEventArgs> CollectionCreated
        {
            add
            {
                DataContract.Requires(!IsDisposed, "!IsDisposed");
                _collectionCreated += value;

                if (_collectionCreated != null)
                    AttachRoot();
            }
            remove
            {
                if (IsDisposed)
                    return;

                if (_collectionCreated != null)
                {
                    _collectionCreated -= value;

                    if (HasListeners() == false)
                        DetachRoot();
                }
            }
        }

        #endregion // CollectionCreated

        #region DataObjectAttached

        /// <summary>
        /// Occurs when any data object is added to a document.
        /// </summary>
        public event EventHandler<DataObjectAttachedEventArgs> DataObjectAttached
        {
            add
            {
                DataContract.Requires(!IsDisposed, "!IsDisposed");
                _dataObjectAttached += value;

                if (_dataObjectAttached != null)
                    AttachRoot();
            }
            remove
            {
                if (IsDisposed)
                    return;

                if (_dataObjectAttached != null)
                {
                    _dataObjectAttached -= value;

                    if (HasListeners() == false)
                        DetachRoot();
                }
            }
        }

        #endregion // DataObjectAttached

        #region DataObjectDetached

        /// <summary>
        /// Occurs when any data object is removed from a document.
        /// </summary>
        public event EventHandler<DataObjectDetachedEventArgs> DataObjectDetached
        {
            add
            {
                DataContract.Requires(!IsDisposed, "!IsDisposed");
                _dataObjectDetached += value;

                if (_dataObjectDetached != null)
                    AttachRoot();
            }
            remove
            {
                if (IsDisposed)
                    return;

                if (_dataObjectDetached != null)
                {
                    _dataObjectDetached -= value;

                    if (HasListeners() == false)
                        DetachRoot();
                }
            }
        }

        #endregion // DataObjectDetached

        #region PropertyChanged

        /// <summary>
        /// Occurs when the value of a property in any data object in the document has changed.
        /// </summary>
        public event EventHandler<DataPropertyChangedEventArgs> PropertyChanged
        {
            add
            {
                DataContract.Requires(!IsDisposed, "!IsDisposed");
                _propertyChanged += value;

                if (_propertyChanged != null)
                    AttachRoot();
            }
            remove
            {
                if (IsDisposed)
                    return;

                if (_propertyChanged != null)
                {
                    _propertyChanged -= value;

                    if (HasListeners() == false)
                        DetachRoot();
                }
            }
        }

        #endregion // PropertyChanged

        #endregion // Events

        #endregion // Public Members

        #region Private Members

        #region Types

        #region AttachChildrenVisitor Class

        /// <summary>
        /// Records parent as an owner of each object-valued property reached while parent writes
        /// itself. AddToDocument reuses this one instance for nested objects.
        /// </summary>
        private sealed class AttachChildrenVisitor : DataObjectPropertiesVisitor
        {
            private readonly DataDocument _document;

            public AttachChildrenVisitor(DataDocument document)
            {
                _document = document;
            }

            protected override VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj)
            {
                if (obj != null && !IgnoreProperty(property))
                    _document.Attach(obj, parent);

                return VisitorAction.Continue;
            }
        }

	#endregion // AttachChildrenVisitor Class

        #region DetachChildrenVisitor Class

        /// <summary>
        /// Mirror of AttachChildrenVisitor that removes parent from each owned child. Both must
        /// skip the same properties.
        /// </summary>
        private class DetachChildrenVisitor : DataObjectPropertiesVisitor
        {
            private readonly DataDocument _document;

            public DetachChildrenVisitor(DataDocument document)
            {
                _document = document;
            }

            protected override VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj)
            {
                if (obj != null && !IgnoreProperty(property))
                    _document.Detach(obj, parent);

                return VisitorAction.Continue;
            }
        }

        #endregion // DetachChildrenVisitor Class

        #endregion // Types

        #region Methods

        #region IgnoreProperty

        /// <summary>
        /// Calculated and weak properties are not ownership, so they never record a parent. The two
        /// visitors and the property change handler all use this one test, which keeps every
        /// recorded parent matched by a later detach.
        /// </summary>
        private static bool IgnoreProperty(DataProperty property)
        {
            // While attaching and detaching, we don't need
            // to include weak or deprecated references.
            return property.IsCalculated || property.IsWeak;
        }

        #endregion // IgnoreProperty

        #region HasListeners

        private bool HasListeners()
        {
            return _propertyChanged != null ||
                _collectionChanged != null ||
                _collectionCreated != null ||
                _dataObjectAttached != null ||
                _dataObjectDetached != null;
        }
        #endregion // HasListeners

        #region AddToDocument

        /// <summary>
        /// Adds the specified object to the document.
        /// </summary>
        /// <param name="obj">The object to add.</param>
        /// <param name="parent">The object's parent.</param>
        private void AddToDocument(DataObject obj, DataObject parent)
        {
            var dataType = obj.GetDataType();

            // Immutable types are never tracked: they get no entry, no handlers and no child walk,
            // so each Attach of one comes back here and does nothing. For tracked objects, the
            // entry is added before children are attached. A child that refers back to obj, as in
            // a cycle, then reaches AddParent instead of adding obj again.
            if (!dataType.IsImmutable)
            {
                // Update the lookup.
                _objects.Add(obj, parent);

                // The uuid is set before the id mapping below, so the map sees it.
                if (_generateUuids)
                {
                    DataId.GenerateUuid(obj);
                }

                if (_objectsById != null)
                    AddObjectByIdMapping(obj);

                // React to changes to this object.
                var collection = obj as IDataCollection;
                if (collection != null)
                {
                    // The collection itself is recorded as the parent of its items. GetParent maps
                    // it back to its owner.
                    collection.CollectionChanged += OnObjectCollectionChanged;

                    int count = collection.Count;
                    for (int i = 0; i < count; i++)
                    {
                        var itemObj = collection[i] as DataObject;

                        // Only attach data objects.
                        // Otherwise any collection of objects
                        // would be flagged as parented to that
                        // collection and we wouldn't want that
                        // b/c you could potentially have this case:

                        // SomeProperty { object O; }
                        // collection C { SomeProperty = O, ... }
                        // 
                        // where O would now be flagged as being
                        // parented by the collection.
                        //
                        if (itemObj != null)
                            Attach(itemObj, obj);
                    }
                }

                // React to changes to this object.
                obj.PropertyChanged += OnObjectPropertyChanged;

                // Since we no longer watch for item added notifications, we need to 
                // be made aware of the data collection when it is assigned to its
                // first owner.
                //
                obj.CollectionCreated += OnObjectCollectionCreated;

                // Listeners hear about obj before its children are attached, so attached events
                // run parent first.
                if (_dataObjectAttached != null)
                    _dataObjectAttached(this, new DataObjectAttachedEventArgs(parent, obj));

                // parent the children
                _attachVisitor.Visit(obj);
            }
        }
        #endregion // AddToDocument

        #region AddObjectByIdMapping

        private void AddObjectByIdMapping(DataObject obj)
        {
            DataContract.Assert(_objectsById != null, "_objectsById != null");

            Guid uuid = DataId.GetUuid(obj);

            if (uuid != Guid.Empty)
            {
                DataObject existingObject;

                // The same object added again is accepted. A different object with the same uuid
                // throws.
                if (_objectsById.TryGetValue(uuid, out existingObject))
                {
                    if (!ReferenceEquals(existingObject, obj))
                        throw new InvalidOperationException(SR.IdAlreadyAssigned(uuid));
                }
                else
                {
                    _objectsById.Add(uuid, obj);
                }
            }
        }
        #endregion // AddObjectByIdMapping

        #region Attach

        /// <summary>
        /// Attaches the specified object to the document. This means that we'll 
        /// map the object to the parent object(s) that the object is owned by.
        /// </summary>
        /// <param name="obj">The object to attach.</param>
        /// <param name="parent">The object's parent.</param>
        private void Attach(DataObject obj, DataObject parent)
        {
            // An object that is already tracked only gains another parent. Its handlers and
            // children are not hooked twice.
            if (_objects.TryGetValue(obj, out var data))
                AddParent(obj, parent, data);
            else
                AddToDocument(obj, parent);
        }
        #endregion // Attach

        #region AddParent
        /// <summary>
        /// The same parent may be stored more than once, and each Detach removes one occurrence.
        /// </summary>
        private void AddParent(DataObject obj, DataObject parent, object data)
        {
            // A null entry, which only the root has, is replaced by the parent.
            if (data == null)
            {
                _objects[obj] = parent;
            }
            else
            {
                var dataObject = data as DataObject;
                if (dataObject != null)
                {
                    // A second parent turns the entry into a two-slot array with the newest first:
                    // {parent, old}.
                    data = new DataObject[] { parent, dataObject };
                    _objects[obj] = data;
                }
                else
                {
                    var array = (DataObject[])data;

                    // Counts used slots by skipping trailing nulls from the end. Example: {A, B,
                    // null, null} gives 2, so the parent goes into slot 2.
                    int length = array.Length;
                    for (; length > 0; length--)
                    {
                        if (array[length - 1] != null)
                            break;
                    }

                    if (length < array.Length)
                    {
                        array[length] = parent;
                    }
                    else
                    {
                        // A full array doubles: {A, B} plus C becomes {A, B, C, null}.
                        var newArray = new DataObject[array.Length * 2];
                        Array.Copy(array, 0, newArray, 0, array.Length);
                        newArray[array.Length] = parent;
                        _objects[obj] = newArray;
                    }
                }
            }
        }
        #endregion // AddParent

        #region AttachRoot

        /// <summary>
        /// Attaches all data objects in the document (starting with the root data 
        /// object) to this DataDocument instance. This will create an internal mapping 
        /// of each object to its parent.
        /// </summary>
        private void AttachRoot()
        {
            if (_rootAttached == false)
            {
                // A fresh map each time, so no state from before DetachRoot carries over.
                _objects = new Dictionary<DataObject, object>();

                // The visitors are created once and kept across detach and reattach.
                if (_attachVisitor == null)
                {
                    _attachVisitor = new AttachChildrenVisitor(this);
                    _detachVisitor = new DetachChildrenVisitor(this);
                }

                // The root is entered with a null parent.
                Attach(_rootObject, null);
                _rootAttached = true;
            }
        }

        #endregion // AttachRoot

        #region CanReachRoot

        /// <summary>
        /// Walks up the parents looking for the root. The visited set turns a cycle into
        /// "unreachable" instead of endless recursion; Detach clears it before each starting
        /// parent.
        /// </summary>
        private bool CanReachRoot(DataObject obj, HashSet<DataObject> visitedObjects)
        {
            if (obj == _rootObject)
                return true;

            // We should never get called repeatedly with the same object since
            // either the object wouldn't be visited or that object would have
            // already returned that it can reach the root. In other words we shouldn't
            // every get an object for which we can't add it to the hashset.
            if (!visitedObjects.Add(obj))
                return false;

            if (_objects.TryGetValue(obj, out var data))
            {
                var parentObject = data as DataObject;
                if (parentObject != null)
                {
                    return CanReachRoot(parentObject, visitedObjects);
                }
                else
                {
                    var array = (DataObject[])data;

                    for (int i = 0; i < array.Length; i++)
                    {
                        parentObject = array[i];

                        // Slots after the first null are unused.
                        if (parentObject == null)
                            break;

                        if (CanReachRoot(parentObject, visitedObjects))
                            return true;
                    }
                }
            }

            return false;
        }

        #endregion // CanReachRoot

        #region Detach

        /// <summary>
        /// Detaches the specified object from the document if it is no longer parented by any data object.
        /// </summary>
        /// <param name="obj">The object to detach.</param>
        /// <param name="parent">The object's parent.</param>
        private void Detach(DataObject obj, DataObject parent)
        {
            // Untracked objects, immutable ones included, are ignored.
            if (!_objects.TryGetValue(obj, out var data))
                return;

            // The sole parent matches (or, for the root, null matches null), so nothing else holds
            // obj and it leaves the document.
            if (ReferenceEquals(data, parent))
            {
                RemoveFromDocument(obj);
            }
            else
            {
                var array = data as DataObject[];
                if (array == null)
                {
                    // A single, different parent means parent never owned obj.
                    throw new ArgumentException(SR.CantDetachFromAnUnregisteredParent(parent), "parent");
                }

                bool found = false;
                for (int i = 0; i < array.Length; i++)
                {
                    if (ReferenceEquals(array[i], parent))
                    {
                        // Shifts the rest left and clears the last slot, keeping used slots first.
                        // Example: removing B from {A, B, C, null} leaves {A, C, null, null}. The
                        // array never shrinks back to a single entry.
                        Array.Copy(array, i + 1, array, i, array.Length - i - 1);
                        array[array.Length - 1] = null;
                        found = true;
                        break;
                    }
                }

                if (!found)
                    throw new ArgumentException(SR.CantDetachFromAnUnregisteredParent(parent), "parent");

                if (obj == RootObject)
                {
                    // This can happen if we call DataDocument.GetOrCreate(root) multiple times. 
                    // We'll come out of this call with the same parent, so we just want to ignore the call.
                    return;
                }

                // The remaining parents may themselves be cut off from the root, for example as
                // parts of a cycle. obj stays only if one of them still leads to the root.
                if (array[0] != null)
                {
                    bool reachable = false;
                    var parents = new HashSet<DataObject>();
                    // try to see if we can root from any of the parents
                    for (int i = 0; i < array.Length; i++)
                    {
                        var parentObject = array[i];

                        if (parentObject == null)
                            break;

                        parents.Clear();

                        if (CanReachRoot(parentObject, parents))
                        {
                            reachable = true;
                            break;
                        }
                    }

                    if (reachable == false)
                    {
                        RemoveFromDocument(obj);
                    }
                }
                else
                {
                    // No parents remain.
                    RemoveFromDocument(obj);
                }
            }
        }
        #endregion // Detach

        #region DetachRoot

        /// <summary>
        /// Detaches all data objects from this DataDocument instance, thus destroying
        /// the internal tree of data objects.
        /// </summary>
        private void DetachRoot()
        {
            if (_rootAttached)
            {
                // Detaching the root with its null parent removes it and, through
                // RemoveFromDocument, every object reachable from it, unhooking all handlers.
                Detach(_rootObject, null);
                _objects = null;
                _objectsById = null;

                _rootAttached = false;
            }
        }
        #endregion // DetachRoot

        #region RemoveFromDocument
        /// <summary>
        /// Removes the specified object from the document.
        /// </summary>
        /// <param name="obj">The object to remove.</param>
        private void RemoveFromDocument(DataObject obj)
        {
            var dataType = obj.GetDataType();

            if (!dataType.IsImmutable)
            {
                if (_objectsById != null)
                    RemoveObjectByIdMapping(obj);

                obj.PropertyChanged -= OnObjectPropertyChanged;
                obj.CollectionCreated -= OnObjectCollectionCreated;

                // Removed before the children are visited, so a child that refers back to obj
                // finds no entry in Detach and the recursion ends.
                _objects.Remove(obj);

                var collection = obj as IDataCollection;

                if (null != collection)
                {
                    collection.CollectionChanged -= OnObjectCollectionChanged;

                    // Optimization: only object items can be data objects.
                    if (!collection.ItemType.IsPrimitiveType || collection.ItemType == DataBuiltInTypes.Object)
                    {
                        for (int i = 0; i < collection.Count; i++)
                        {
                            var itemObj = collection[i] as DataObject;

                            if (itemObj != null)
                                Detach(itemObj, obj);
                        }
                    }
                }

                // unparent the children
                _detachVisitor.Visit(obj);

                // Raised after the children are detached, so detached events run children first,
                // the reverse of attached.
                if (_dataObjectDetached != null)
                    _dataObjectDetached(this, new DataObjectDetachedEventArgs(obj));
            }
        }
        #endregion // RemoveFromDocument

        #region RemoveObjectByIdMapping

        private void RemoveObjectByIdMapping(DataObject obj)
        {
            DataContract.Assert(_objectsById != null, "_objectsById != null");

            Guid uuid = DataId.GetUuid(obj);

            if (uuid != Guid.Empty)
                _objectsById.Remove(uuid);
        }
        #endregion // RemoveObjectByIdMapping
        #region OnObjectCollectionChanged

        /// <summary>
        /// Occurs when a data collection object has changed its items.
        /// </summary>
        private void OnObjectCollectionChanged(object sender, DataCollectionChangedEventArgs e)
        {
            // The collection is the sender and is recorded as the parent of its items, matching
            // AddToDocument.
            var parent = (DataObject)sender;

            // Old items are detached before new ones are attached, so an item in both lists ends
            // up attached.
            if (e.OldItems.Length > 0)
            {
                for (int i = 0; i < e.OldItems.Length; i++)
                {
                    // Old items may include non-object items.
                    var obj = e.OldItems[i] as DataObject;

                    if (obj != null)
                        Detach(obj, parent);
                }
            }

            if (e.NewItems.Length > 0)
            {
                for (int i = 0; i < e.NewItems.Length; i++)
                {
                    // New items may include non-object items.
                    var obj = e.NewItems[i] as DataObject;

                    if (obj != null)
                        Attach(obj, parent);
                }
            }

            // Listeners see the change only after the index is updated.
            if (_collectionChanged != null)
                _collectionChanged(sender, e);
        }
        #endregion // OnObjectCollectionChanged

        #region OnObjectCollectionCreated
        private void OnObjectCollectionCreated(object sender, DataCollectionCreatedEventArgs e)
        {
            var parent = (DataObject)sender;

            // The new collection is parented to the object that created it. The cast throws if the
            // collection is not a DataObject.
            Attach((DataObject)e.Collection, parent);

            if (_collectionCreated != null)
                _collectionCreated(sender, e);
        }
        #endregion // OnObjectCollectionCreated

        #region OnObjectPropertyChanged

        /// <summary>
        /// Occurs when the value of a property in a data object has changed.
        /// </summary>
        private void OnObjectPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Ignored properties still reach listeners below; they only skip the parent
            // bookkeeping.
            if (IgnoreProperty(e.Property) == false)
            {
                var parent = (DataObject)sender;

                // Detach runs before attach, so a value replaced by itself stays attached.
                if (e.OldValue is DataObject obj)
                    Detach(obj, parent);

                if (e.NewValue is DataObject value)
                    Attach(value, parent);
                else if (_objectsById != null && e.Property == DataId.UuidExtensionProperty)
                {
                    // A uuid change moves the map entry to the new key, but only once the map has
                    // been built. Add throws if another object already holds the new uuid.
                    Guid oldUuid = (Guid)e.OldValue;

                    if (oldUuid != Guid.Empty)
                        _objectsById.Remove(oldUuid);

                    Guid newUuid = (Guid)e.NewValue;

                    if (newUuid != Guid.Empty)
                        _objectsById.Add(newUuid, parent);
                }
            }

            if (_propertyChanged != null)
                _propertyChanged(sender, e);
        }
        #endregion // OnObjectPropertyChanged

        #endregion // Methods

        #endregion // Private Members
    }
}
