using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Visitors;

namespace Infragistics.Models.Data {
	/// <summary>
	/// Represents an XAML document.
	/// </summary>
	public class DataDocument {

		/// <summary>
		/// When true, the root is attached at construction and every added object gets a Uuid, so
		/// ObjectsById covers every tracked object.
		/// </summary>
		private readonly bool _generateUuids;
		private readonly DataObject _rootObject;

		private System.EventHandler<DataCollectionChangedEventArgs> _collectionChanged;
		private System.EventHandler<DataCollectionCreatedEventArgs> _collectionCreated;
		private System.EventHandler<DataObjectAttachedEventArgs> _dataObjectAttached;
		private System.EventHandler<DataObjectDetachedEventArgs> _dataObjectDetached;
		private System.EventHandler<DataPropertyChangedEventArgs> _propertyChanged;

		/// <summary>
		/// Maps each tracked object to its parents: null for the root, a single DataObject for one
		/// parent, or a DataObject[] packed from index 0 with a null tail once it has had more than
		/// one parent.
		/// </summary>
		private Dictionary<DataObject, object> _objects;
		/// <summary>
		/// Built lazily by ObjectsById. Once built, attaching, detaching and changes to the Uuid
		/// property keep it in step with _objects.
		/// </summary>
		private Dictionary<Guid, DataObject> _objectsById;
		/// <summary>
		/// While true, every tracked object has this document's handlers hooked.
		/// </summary>
		private bool _rootAttached;
        private DetachChildrenVisitor _detachVisitor;
		private AttachChildrenVisitor _attachVisitor;
		private bool _isDisposed;

		/// <summary>
		/// Initializes a new instance of the <see cref="DataDocument"/> class.
		/// </summary>
		/// <param name="rootObject">The document's root object.</param>
		public DataDocument(DataObject rootObject)
			: this(rootObject, false) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataDocument"/> class.
		/// </summary>
		/// <param name="rootObject">The document's root object.</param>
		/// <param name="generateUuids">Whether this document should generate a Uuid for each object added to it.</param>
		public DataDocument(DataObject rootObject, bool generateUuids) {
			DataContract.NotNull(rootObject, "rootObject");
			_rootObject = rootObject;
			_generateUuids = generateUuids;

			// Attaching here gives every object its Uuid at once instead of on the first query.
			if (_generateUuids) {
				AttachRoot();
			}
		}

		/// <summary>
		/// Returns <c>true</c> if this <see cref="DataDocument"/> has been disposed, <c>false</c> otherwise.
		/// </summary>
		public bool IsDisposed {
			get {
				return _isDisposed;
			}
		}

		/// <summary>
		/// Returns the root <see cref="DataObject"/> of this <see cref="DataDocument"/>.
		/// </summary>
		public DataObject RootObject {
			get {
				return _rootObject;
			}
		}

		/// <summary>
		/// Built on first use from _objects. Objects whose Uuid is Guid.Empty are left out unless
		/// Uuids are generated, and two objects with the same Uuid make Add throw.
		/// </summary>
		private Dictionary<Guid, DataObject> ObjectsById {
			get {
				DataContract.Requires(!IsDisposed, "!IsDisposed");
				if (_objectsById == null) {
					AttachRoot();
					Dictionary<Guid, DataObject> newMapping = new Dictionary<Guid, DataObject>();
					foreach (DataObject obj in _objects.Keys) {
						if (_generateUuids) {
							newMapping.Add(DataId.GenerateUuid(obj), obj);
						}
						else {
							Guid id = DataId.GetUuid(obj);
							if (id != Guid.Empty) {
								newMapping.Add(id, obj);
							}
						}
					}
					_objectsById = newMapping;
				}
				return _objectsById;
			}
		}

		/// <summary>
		/// Creates an instance of the document associated with the given object.
		/// </summary>
		/// <remarks>
		/// This function will always return a non-null <see cref="DataDocument"/> instance. If the
		/// given <paramref name="obj"/> is not associated with a <see cref="DataDocument"/>, a new
		/// instance will be created, otherwise the existing <see cref="DataDocument"/> instance will
		/// be returned.
		/// </remarks>
		/// <param name="obj">The <see cref="DataObject"/> for which a <see cref="DataDocument"/> is to be created.</param>
		/// <returns></returns>
		public static DataDocument GetDocument(DataObject obj) {
			// The document is stored on the object, so repeated calls for the same object share
			// one instance.
			DataDocument document = DataDocumentInternals.GetDataDocument(obj) as DataDocument;
			if (document == null || document.IsDisposed) {
				document = new DataDocument(obj);
				DataDocumentInternals.SetDataDocument(obj, document);
			}
			return document;
		}

		/// <summary>
		/// Disposes of this document, detaching it from the document's root object.
		/// </summary>
		public void Dispose() {
			// Unhooks the handlers from every tracked object before the event fields and maps are
			// cleared.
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

		/// <summary>
		/// Returns true if the given <see cref="DataObject"/> exists in this instance of <see cref="DataDocument"/>.
		/// </summary>
		/// <param name="obj">The object to find in this <see cref="DataDocument"/>.</param>
		/// <returns></returns>
		public bool Contains(DataObject obj) {
			DataContract.Requires(!IsDisposed, "!IsDisposed");

			if (_objects == null) {
				AttachRoot();
			}
			DataContract.Assert(_objects != null, "_objects != null");

			return _objects.ContainsKey(obj);
        }

		/// <summary>
		/// Returns <c>true</c> if an object with the given id exists in this <see cref="DataDocument"/>,
		/// <c>false</c> otherwise.
		/// </summary>
		/// <param name="id">The object id to search.</param>
		/// <returns></returns>
        public bool Contains(Guid id) {
			DataContract.Requires(!IsDisposed, "!IsDisposed");

			return ObjectsById.ContainsKey(id);
        }

		/// <summary>
		/// Returns the <see cref="DataObject"/> whose id is the given value, or <c>null</c> it none was found.
		/// </summary>
		/// <param name="id">ID of the object to be returned.</param>
		/// <returns></returns>
        public DataObject GetByUuid(Guid id) {
			DataContract.Requires(!IsDisposed, "!IsDisposed");

            DataObject result;
            if (ObjectsById.TryGetValue(id, out result)) {
                return result;
            }
            return null;
        }

		/// <summary>
		/// Returns an <see cref="IEnumerable{T}"/> instance containing all ancestors in the document of a
		/// given <see cref="DataObject"/>.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="obj">The object whose ancestors are to be retrieved.</param>
		/// <returns></returns>
		public IEnumerable<T> GetAncestors<T>(DataObject obj) where T : DataObject {
			DataContract.Requires(!IsDisposed, "!IsDisposed");

			return GetAncestors<T>(obj, false);
		}
		
		/// <summary>
		/// Returns an <see cref="IEnumerable{T}"/> instance containing all ancestors in the document of a
		/// given <see cref="DataObject"/>.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="obj">The object whose ancestors are to be retrieved.</param>
		/// <param name="assumeNoCycles">
		/// Pass true if it is known this document does not contain any loops.
		/// The results will be different than when <c>false</c> is passed if the document contains a
		/// "loop" through objects of the given type. When set, the returned collection will contains
		/// all ancestors of type <typeparamref name="T"/>(that are subtypes or implement <typeparamref name="T"/>)
		/// in which, for each returned item, any of its descendents are the object <paramref name="obj"/>.
		/// </param>
		/// <returns></returns>
		public IEnumerable<T> GetAncestors<T>(DataObject obj, bool assumeNoCycles) where T : DataObject {
			DataContract.Requires(!IsDisposed, "!IsDisposed");

			if (_objects == null) {
				AttachRoot();
			}
			// A null seen set turns off cycle checking, so an ancestor reachable by two paths can
			// be returned more than once.
			return GetAncestors<T>(obj, assumeNoCycles ? null : new HashSet<DataObject>(),
				new Queue<DataObject>());
		}

		/// <summary>
		/// Gets the parent for a given <see cref="DataObject"/>.
		/// If the object doesn't have a parent, the object is immutable, or the parent doesn't understand <typeparamref name="T"/>,
		/// <c>null</c> will be returned.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="obj">The object whose parent is to be retrieved.</param>
		/// <returns></returns>
		public T GetParent<T>(DataObject obj) where T : DataObject {
			DataContract.Requires(!IsDisposed, "!IsDisposed");

			if (_objects == null) {
				AttachRoot();
				DataContract.Assert(_objects != null);
			}
			object obj2;
			if (_objects.TryGetValue(obj, out obj2)) {
				DataObject[] dataObj = obj2 as DataObject[];
				if (dataObj != null) {
					T parent = null;
					for (int i = 0; i < dataObj.Length; i++) {
						T p = dataObj[i] as T;
						if (p != null) {
							// More than one parent of type T is an error, not a choice between
							// them.
							if (parent != null) {
								throw new InvalidOperationException(SR.ThereAreMoreThanOneParentOfTypeT(typeof(T).FullName));
							}
							parent = p;
						}
					}
					return parent;
				}
				// A single parent is stored directly; the root's slot is null, so it has no
				// parent.
				return obj2 as T;
			}
			return null;
		}

		/// <summary>
		/// Returns an instance of <see cref="IEnumerable{DataObject}"/> containing all objects in this
		/// document.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<DataObject> GetObjects() {
			DataContract.Requires(!IsDisposed, "!IsDisposed");

			if (_objects == null) {
				AttachRoot();
			}
			DataContract.Assert(_objects != null, "_objects != null");
			foreach (DataObject obj in _objects.Keys) {
				yield return obj;
			}
		}

		/// <summary>
		/// Returns an instance of <see cref="IEnumerable{T}"/> containing all objects of a specific type <typeparamref name="T"/>.
		/// Can be applied a filter.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="condition">A condition to apply to the returned objects.</param>
		/// <returns></returns>
		public IEnumerable<T> GetObjects<T>(Func<T, bool> condition = null) where T : DataObject {
			DataContract.Requires(!IsDisposed, "!IsDisposed");

			if (_objects == null) {
				AttachRoot();
			}

			foreach (DataObject obj in _objects.Keys) {
				T objT = obj as T;
				if (objT != null) {
					if (condition == null || condition(objT)) {
						yield return objT;
					}
				}
			}
		}

		/// <summary>
		/// Returns an XML text representing this document.
		/// </summary>
		/// <returns></returns>
		public string ToXml() {
			DataContract.Requires(!IsDisposed, "!IsDisposed");

			return ToXml(new DataXmlWriterSettings(false, DataXmlFormat.Xaml, false));
		}

		/// <summary>
		/// Returns an XML text representing this document with the given settings.
		/// </summary>
		/// <param name="writerSettings">The settings to be used when generating the XML.</param>
		/// <returns></returns>
		public string ToXml(DataXmlWriterSettings writerSettings) {
			DataContract.Requires(!IsDisposed, "!IsDisposed");

			return DataXmlWriter.SaveToString(_rootObject, writerSettings, null);
		}

		/// <summary>
		/// Calculated and weak properties never create a parent link.
		/// </summary>
		private static bool IgnoreProperty(DataProperty property) {
			return property.IsCalculated || property.IsWeak;
		}

		/// <summary>
		/// Walks breadth-first. The object's own parents are yielded and queued, then each queued
		/// parent is expanded in turn; the pending queue is shared by the nested calls.
		/// </summary>
		private IEnumerable<T> GetAncestors<T>(DataObject obj, HashSet<DataObject> seen,
		                                       Queue<DataObject> pending)
			where T : DataObject {
			// Stopping at an object already seen keeps a cycle from looping forever.
			if (obj == null || seen != null && !seen.Add(obj)) {
				yield break;
			}
			object setObj;
			if (!_objects.TryGetValue(obj, out setObj)) {
				yield break;
			}
			DataObject[] objArray = setObj as DataObject[];
			if (objArray != null) {
				for (int i = 0; i < objArray.Length; i++) {
					pending.Enqueue(objArray[i]);
					T tobj = objArray[i] as T;
					if (tobj != null) {
						yield return tobj;
					}
				}
			}
			else {
				pending.Enqueue((DataObject)setObj);
				T tobj = setObj as T;
				if (tobj != null) {
					yield return tobj;
				}
			}
			while (pending.Count > 0) {
				foreach (var item in GetAncestors<T>(pending.Dequeue(), seen, pending)) {
					yield return item;
                }
			}
		}

	    /// <summary>
	    /// Example: a slot holding A becomes [parent, A]. A full [B, A] grows to [B, A, C, null]
	    /// when C is added.
	    /// </summary>
	    private void AddParent(DataObject obj, DataObject parent, object data) {
			if (data == null) {
				_objects[obj] = parent;
				return;
			}
			DataObject dataObj = data as DataObject;
			if (dataObj != null) {
				_objects[obj] = new DataObject[] { parent, dataObj };
				return;
			}
			DataObject[] arr = (DataObject[])data;
			// Scanning back from the end leaves i at the number of used slots, because Detach
			// keeps parents packed from index 0.
			int i = arr.Length;
			for (; i > 0; i--) {
				if (arr[i-1] != null) {
					break;
				}
			}
			if (i < arr.Length) {
				arr[i] = parent;
			}
			else {
				DataObject[] narr = new DataObject[arr.Length * 2];
				Array.Copy(arr, 0, narr, 0, arr.Length);
				narr[arr.Length] = parent;
				_objects[obj] = narr;
			}
		}

		private void Attach(DataObject obj, DataObject parent) {
			object data;
			// An object already tracked only gains a parent. Its children are not visited again,
			// which also ends recursion through cycles.
			if (_objects.TryGetValue(obj, out data)) {
				AddParent(obj, parent, data);
			}
			else {
				AddToDocument(obj, parent);
			}
		}

		private void Detach(DataObject obj, DataObject parent) {
			object data;
			if (!_objects.TryGetValue(obj, out data)) {
				return;
			}
			// Matches both a single stored parent and the root's null slot; either way the object
			// leaves the document.
			if (object.ReferenceEquals(data, parent)) {
				RemoveFromDocument(obj);
				return;
			}
			DataObject[] dataArr = data as DataObject[];
			if (dataArr == null) {
				throw new ArgumentException(SR.CantDetachFromAnUnregisteredParent(parent), "parent");
			}

			bool found = false;
			for (int i = 0; i < dataArr.Length; i++) {
				if (object.ReferenceEquals(dataArr[i], parent)) {
					// Shifts later parents left so the array stays packed and the first null marks
					// its end.
					Array.Copy(dataArr, i + 1, dataArr, i, dataArr.Length - i - 1);
					dataArr[dataArr.Length - 1] = null;
					found = true;
					break;
				}
			}
			if (!found) {
				throw new ArgumentException(SR.CantDetachFromAnUnregisteredParent(parent), "parent");
			}
			// if detaching the obj from the root object we don't have to verify if it is reachable from root.
			if (obj == RootObject) {
				return;
			}
			// A parent remains, but it may itself be cut off from the root. The object stays only
			// if at least one remaining parent still reaches the root.
			if (dataArr[0] != null) {
				bool foundInHierarchy = false;
				// we need to verify if there is at least one object which reference it, which is attached(reachable) from the root object.
				HashSet<DataObject> seen = new HashSet<DataObject>();
				for (int i = 0; i < dataArr.Length; i++) {
					DataObject objInTable = dataArr[i];
					// if we reached one which is null, we don't need to verify any more as we know we don't have any more left.
					if (objInTable == null) {
						break;
					}

					// Each remaining parent is checked with a fresh visited set.
					seen.Clear();
					if (CanReachRoot(objInTable, seen)) {
						foundInHierarchy = true;
						break;
					}
				}
				if (!foundInHierarchy) {
					RemoveFromDocument(obj);
				}
			}
			else {
				RemoveFromDocument(obj);
			}
		}

		/// <summary>
		/// Rebuilds _objects from scratch by walking the whole tree from the root. The visitors are
		/// created once and reused on later re-attaches.
		/// </summary>
		private void AttachRoot() {
			if (!_rootAttached) {
				_objects = new Dictionary<DataObject, object>();
                if (_attachVisitor == null) {
                    _attachVisitor = new AttachChildrenVisitor(this);
                    _detachVisitor = new DetachChildrenVisitor(this);
                }
				Attach(_rootObject, null);
				_rootAttached = true;
			}
		}

		private void DetachRoot() {
			if (_rootAttached) {
				// The root's slot holds null, so this removes it and cascades to every object
				// reachable only through it.
				Detach(_rootObject, null);
				_objects = null;
				_objectsById = null;
				_rootAttached = false;
			}
		}

		private bool CanReachRoot(DataObject obj, HashSet<DataObject> visitedObjects) {
			if (obj == _rootObject) {
				return true;
			}
			// An object already visited is either a cycle or a path already tried, so it cannot
			// lead further.
			if (!visitedObjects.Add(obj)) {
				return false;
			}
			object parentsObj;
			if (_objects.TryGetValue(obj, out parentsObj)) {
				DataObject dataObj = parentsObj as DataObject;
				if (dataObj != null) {
					return CanReachRoot(dataObj, visitedObjects);
				}
				else {
					DataObject[] dataArray = (DataObject[])parentsObj;

					for (int i = 0; i < dataArray.Length; i++) {
						DataObject item = dataArray[i];

						// if we reached a null it means we don't have any other objects in the list
						// so we can return false, as nobody could reach the root from here, then.
						if (item == null) {
							break;
						}
						if (CanReachRoot(item, visitedObjects)) {
							return true;
						}
					}
				}
			}

			return false;
		}

		private bool HasListeners() {
			return _propertyChanged != null || _collectionChanged != null || _collectionCreated != null
				|| _dataObjectAttached != null || _dataObjectDetached != null;
		}

		private void AddToDocument(DataObject obj, DataObject parent) {
			// Objects of immutable types are never tracked: they get no parent slot, no Uuid and
			// no handlers.
			if (obj.GetDataType().IsImmutable) {
				return;
			}
			// Added before its children are visited, so a child that points back to obj reaches
			// AddParent instead of recursing again.
			_objects.Add(obj, parent);
			if (_generateUuids) {
				DataId.GenerateUuid(obj);
			}
			if (_objectsById != null) {
				AddObjectByIdMapping(obj);
			}
			IDataCollection coll = obj as IDataCollection;
            if (coll != null) {
                coll.CollectionChanged += OnObjectCollectionChanged;
				for (int i = coll.Count, j = 0; j < i; j++) {
                    DataObject item = coll[j] as DataObject;
					if (item != null) {
						Attach(item, obj);
					}
				}
			}
			obj.PropertyChanged += OnObjectPropertyChanged;
			obj.CollectionCreated += OnObjectCollectionCreated;
			if (_dataObjectAttached != null) {
				_dataObjectAttached(this, new DataObjectAttachedEventArgs(parent, obj));
			}

			// Attaches each object held by a non-ignored property, with obj as its parent.
			_attachVisitor.Visit(obj);
		}

		private void AddObjectByIdMapping(DataObject obj) {
			DataContract.Assert(_objectsById != null, "_objectsById != null");

			Guid id = DataId.GetUuid(obj);
			if (id != Guid.Empty) {
				DataObject previous;
				// Re-adding the same object is allowed; only a different object under the same
				// Uuid throws.
				if (_objectsById.TryGetValue(id, out previous)) {
					if (!object.ReferenceEquals(previous, obj)) {
						// a different object with this Id already exists
						throw new InvalidOperationException(SR.IdAlreadyAssigned(id));
					}
				}
				else {
					_objectsById.Add(id, obj);
				}
			}
		}

		private void RemoveFromDocument(DataObject obj) {
			if (obj.GetDataType().IsImmutable) {
				return;
			}
			if (_objectsById != null) {
				RemoveObjectByIdMapping(obj);
			}
			obj.PropertyChanged -= OnObjectPropertyChanged;
			obj.CollectionCreated -= OnObjectCollectionCreated;
			// Removed before its children are detached, so a cycle back to obj finds no slot and
			// returns, and reachability checks cannot pass through obj.
			_objects.Remove(obj);
            IDataCollection coll = obj as IDataCollection;
            if (coll != null) {
                coll.CollectionChanged -= OnObjectCollectionChanged;
				if (!coll.ItemType.IsPrimitiveType || coll.ItemType == DataBuiltInTypes.Object) {
					for (int i = 0; i < coll.Count; i++) {
						DataObject item = coll[i] as DataObject;
						if (item != null) {
							Detach(item, obj);
						}
					}
				}
			}

			// Objects held by properties that still have another parent reaching the root stay
			// tracked.
			_detachVisitor.Visit(obj);

			if (_dataObjectDetached != null) {
				_dataObjectDetached(this, new DataObjectDetachedEventArgs(obj));
			}
		}

		private void RemoveObjectByIdMapping(DataObject obj) {
			DataContract.Assert(_objectsById != null, "_objectsById != null");
			Guid id = DataId.GetUuid(obj);
			if (id != Guid.Empty) {
				_objectsById.Remove(id);
			}
		}

		private void OnObjectCollectionChanged(object sender, DataCollectionChangedEventArgs e) {
			DataObject obj = (DataObject)sender;
			if (e.OldItems.Length > 0) {
				for (int i = 0; i < e.OldItems.Length; i++) {
					DataObject item = e.OldItems[i] as DataObject;
					if (item != null) {
						Detach(item, obj);
					}
				}
			}
			if (e.NewItems.Length > 0) {
				for (int i = 0; i < e.NewItems.Length; i++) {
					DataObject item = e.NewItems[i] as DataObject;
					if (item != null) {
						Attach(item, obj);
					}
				}
			}
			// Tracking is updated before the event is forwarded, so listeners already see the
			// document reflecting the change.
			if (_collectionChanged != null) {
				_collectionChanged(sender, e);
			}
		}

		private void OnObjectCollectionCreated(object sender, DataCollectionCreatedEventArgs e) {
			Attach((DataObject)e.Collection, (DataObject)sender);
			if (_collectionCreated != null) {
				_collectionCreated(sender, e);
			}
		}

		private void OnObjectPropertyChanged(object sender, DataPropertyChangedEventArgs e) {
			// Ignored properties are still forwarded to listeners; only tracking skips them.
			if (!IgnoreProperty(e.Property)) {
				DataObject obj = (DataObject)sender;
				DataObject oldValueObj = e.OldValue as DataObject;
				if (oldValueObj != null) {
					// The old value is detached before the new one is attached.
					Detach(oldValueObj, obj);
				}
				DataObject newValueObj = e.NewValue as DataObject;
				if (newValueObj != null) {
					Attach(newValueObj, obj);
				}
				else if (_objectsById != null && e.Property == DataId.UuidExtensionProperty) {
					Guid oldUuid = (Guid)e.OldValue;
					if (oldUuid != Guid.Empty) {
						_objectsById.Remove(oldUuid);
					}
					Guid newUuid = (Guid)e.NewValue;
					if (newUuid != Guid.Empty) {
						_objectsById.Add(newUuid, obj);
					}
				}
			}
			if (_propertyChanged != null) {
				_propertyChanged(sender, e);
			}
		}

		/// <summary>
		/// Occurs when a <see cref="DataCollection"/> object changes.
		/// </summary>
		public event System.EventHandler<DataCollectionChangedEventArgs> CollectionChanged {
			// The first subscriber attaches the root. Removal detaches it once no handler of any
			// of the document's events remains, and
			// DetachRoot clears _objects so the next query rebuilds it.
			add {
				DataContract.Requires(!IsDisposed, "!IsDisposed");

				_collectionChanged += value;
				if (_collectionChanged != null) {
					AttachRoot();
				}
			}
			remove {
				DataContract.Requires(!IsDisposed, "!IsDisposed");

				if (_collectionChanged != null) {
					_collectionChanged -= value;
					if (!HasListeners()) {
						DetachRoot();
					}
				}
			}
		}

		/// <summary>
		/// Occurs when a <see cref="DataCollection"/> object is created and associated with a <see cref="DataObject"/>
		/// of the current document.
		/// </summary>
		public event System.EventHandler<DataCollectionCreatedEventArgs> CollectionCreated {
			add {
				DataContract.Requires(!IsDisposed, "!IsDisposed");
				_collectionCreated += value;
				if (_collectionCreated != null) {
					AttachRoot();
				}
			}
			remove {
				DataContract.Requires(!IsDisposed, "!IsDisposed");

				if (_collectionCreated != null) {
					_collectionCreated -= value;
					if (!HasListeners()) {
						DetachRoot();
					}
				}
			}
		}

		/// <summary>
		/// Occurs when a <see cref="DataObject"/> is attached to the document.
		/// </summary>
		public event System.EventHandler<DataObjectAttachedEventArgs> DataObjectAttached {
			add {
				DataContract.Requires(!IsDisposed, "!IsDisposed");

				_dataObjectAttached += value;
				if (_dataObjectAttached != null) {
					AttachRoot();
				}
			}
			remove {
				DataContract.Requires(!IsDisposed, "!IsDisposed");

				if (_dataObjectAttached != null) {
					_dataObjectAttached -= value;
					if (!HasListeners()) {
						DetachRoot();
					}
				}
			}
		}

		/// <summary>
		/// Occurs when a <see cref="DataObject"/> is detached from the document.
		/// </summary>
		public event System.EventHandler<DataObjectDetachedEventArgs> DataObjectDetached {
			add {
				DataContract.Requires(!IsDisposed, "!IsDisposed");

				_dataObjectDetached += value;
				if (_dataObjectDetached != null) {
					AttachRoot();
				}
			}
			remove {
				DataContract.Requires(!IsDisposed, "!IsDisposed");

				if (_dataObjectDetached != null) {
					_dataObjectDetached -= value;
					if (!HasListeners()) {
						DetachRoot();
					}
				}
			}
		}

		/// <summary>
		/// Occurs when a <see cref="DataObject.PropertyChanged"/> event is raised.
		/// </summary>
		public event System.EventHandler<DataPropertyChangedEventArgs> PropertyChanged {
			add {
				DataContract.Requires(!IsDisposed, "!IsDisposed");

				_propertyChanged += value;
				if (_propertyChanged != null) {
					AttachRoot();
				}
			}
			remove {
				// Unlike the other accessors, removing a handler after Dispose is a no-op, not a
				// contract failure.
				if (IsDisposed) {
					return;
				}
				if (_propertyChanged != null) {
					_propertyChanged -= value;
					if (!HasListeners()) {
						DetachRoot();
					}
				}
			}
		}

        /// <summary>
        /// Reports only direct DataObject-valued properties. Deeper levels are reached because each
        /// newly tracked object is visited in turn by AddToDocument.
        /// </summary>
        private sealed class AttachChildrenVisitor : DataObjectPropertiesVisitor {
            private readonly DataDocument _document;
            public AttachChildrenVisitor(DataDocument document) {
                _document = document;
            }
			protected override VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj) {
                if (obj != null && !DataDocument.IgnoreProperty(property)) {
                    _document.Attach(obj, parent);
                }
                return VisitorAction.Continue;
			}
        }
        private class DetachChildrenVisitor : DataObjectPropertiesVisitor {
            private readonly DataDocument _document;
            public DetachChildrenVisitor(DataDocument document) {
                _document = document;
            }
			protected override VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj) {
                if (obj != null && !DataDocument.IgnoreProperty(property)) {
                    _document.Detach(obj, parent);
                }
				return VisitorAction.Continue;
            }
        }
	}
}
