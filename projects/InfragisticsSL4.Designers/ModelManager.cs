namespace Infragistics.Designers
{
	#region Using directives.

	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.ComponentModel.Composition;
	using System.Linq;
	using System.Windows;
	using Infragistics.Designers.Services;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Transactions;
	using DataObject = Infragistics.Models.Data.DataObject;

	#endregion

	/// <summary>
	/// The model manager obtains and synchronizes data models and data items at design surface level and 
	/// notifies their changes. One model manager instance is exported for a design surface instance.
	/// </summary>
	[PartMetadata("Accessibility", "Private")]
	[Export]
	internal sealed class ModelManager : IDisposable
	{
		#region Constructors.

		/// <summary>
		/// MEF builds the one exported instance through this constructor. Neither service is
		/// null-checked here, so a missing metadata service only surfaces when AddAsModelRoot is
		/// called.
		/// </summary>
		[ImportingConstructor]
		internal ModelManager(IContainerServices containerServices, IMetadataServices metadataServices)
		{
			this._metadataServices = metadataServices;
			this._containerServices = containerServices;

			// _rootCollection mirrors the surface's root models. Removal and reset can then still
			// find the documents of items the surface no longer holds.
			this._rootCollection = new DataCollection<DataObject>();
			this._documents = new List<DocumentEntry>();
		}

		#endregion

		#region Events.

		#region ModelCollectionChanged event.

		/// <summary>
		/// Event raised when a <see cref="DataItemCollection"/> model is modified.
		/// </summary>
		public event EventHandler<DataCollectionChangedEventArgs> ModelCollectionChanged;

		#endregion

		#region ModelObjectCollectionChanged event.

		/// <summary>
		/// Event raised when a collection model is modified.
		/// </summary>
		public event EventHandler<DataCollectionChangedEventArgs> ModelObjectCollectionChanged;

		#endregion

		#region ModelPropertyChanged event.

		/// <summary>
		/// Event raised when a <see cref="DataItem"/> model is modified.
		/// </summary>
		public event EventHandler<DataPropertyChangedEventArgs> ModelPropertyChanged;

		#endregion

		#region ModelObjectPropertyChanged event.

		/// <summary>
		/// Event raised when a model property is modified.
		/// </summary>
		public event EventHandler<DataPropertyChangedEventArgs> ModelObjectPropertyChanged;

		#endregion

		#region ModelDetached event.

		/// <summary>
		/// Event raised when a model is detached from its container (document).
		/// </summary>
		public event EventHandler<DataObjectDetachedEventArgs> ModelDetached;

		#endregion

		#region ModelAttached event.

		/// <summary>
		/// Event raised when a model is attached to a container (document)
		/// </summary>
		public event EventHandler<DataObjectAttachedEventArgs> ModelAttached;

		#endregion

		#endregion

		#region Methods.

		#region FindAllItemsOfType method.

		/// <summary>
		/// Finds all <see cref="DataItem"/> models present in all attached documents.
		/// </summary>
		/// <typeparam name="T">Type of data object model to search for.</typeparam>
		public IEnumerable<T> FindAllItemsOfType<T>() where T : DataObject
		{
			// The query is deferred and reads _documents only when enumerated, so roots added or
			// removed in between change the result. With no roots it yields nothing.
			return _documents.SelectMany(entry => entry.Document.GetObjects<T>());
		}

		#endregion

		#region GetById method.

		/// <summary>
		/// Finds a <see cref="DataObject"/> instance with a specified id in all the attached documents.
		/// </summary>
		/// <param name="id">Id to search for.</param>
		/// <returns>Found <see cref="DataObject"/> instance or NULL if none found.</returns>
		public DataObject GetById(Guid id)
		{
			// Documents are searched in the order their roots were added, and the first non-null
			// match wins. An id present in two documents resolves to the earlier one.
			return _documents.Select(entry => entry.Document.GetByUuid(id)).FirstOrDefault(item => item != null);
		}

		#endregion

		#region RootModels property.

		/// <summary>
		/// Gets the list of models defined as root.
		/// </summary>
		/// <returns>List with root <see cref="DataObject"/> instances.</returns>
		public IList<DataObject> RootModels
		{
			get
			{
				// A null ModelItems yields the shared empty list, so callers never receive null.
				var v = this.Surface.ModelItems;
				if (v == null) { return DataObject.EmptyDataObjects; }

				// The read-only wrapper is rebuilt only when the surface swaps in a different list
				// instance. It is a live view, so edits to the same list show through without a
				// rebuild.
				if (this.Surface.ModelItems != _modelItems)
				{
					_modelItems = this.Surface.ModelItems;
					_readonlyModelItems = new ReadOnlyCollection<DataObject>(_modelItems);
				}

				return _readonlyModelItems;
			}
		}

		/// <summary>
		/// Gets the design surface instance to which the model manager is attached.
		/// </summary>
		/// <returns>Instance of a design surface.</returns>
		private DesignSurface Surface
		{
			get
			{
				// Only a non-null surface is cached. While the container has none, every access
				// queries it again and returns null, and callers that dereference Surface will
				// throw.
				return _surface ?? (_surface = _containerServices.GetExportedValueOrDefault<DesignSurface>());
			}
		}

		#endregion

		#region Dispose method.

		/// <summary>
		/// Releases any references.
		/// </summary>
		public void Dispose()
		{
			foreach (var entry in _documents)
			{
				// Only documents this manager created are disposed. Documents taken from a model's
				// own owner stay alive.
				if (entry.IsOwned)
				{
					entry.Document.Dispose();
				}
			}

			_documents.Clear();
		}

		#endregion

		#region AddAsModelRoot method.

		/// <summary>
		/// Adds a <see cref="DataObject">model</see> as root of the design surface 
		/// <see cref="DesignSurface.ModelItems">data items of the design surface</see> .
		/// </summary>
		/// <param name="item">Model to set as root.</param>
		public void AddAsModelRoot(DataObject item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			if (_metadataServices == null)
			{
				throw new InvalidOperationException(CoreR.EX_MetadataServicesNotFound);
			}

			// Check that the item is a data object model
			var objectType = DataTypeCatalog.GetDataType(typeof(DataObject));			
			// Rejects items whose registered data type does not derive from the DataObject data
			// type, even though the parameter is statically a DataObject.
			if (!objectType.IsAssignableFrom(item.GetDataType()))
			{
				throw new ArgumentException(CoreR.EX_UnknownModelType);
			}

			// No document entry is made here; the new root gets one when the surface's change
			// comes back through RootModelChanged.
			this.Surface.ModelItems.Add(item);
		}

		#endregion

		#region RemoveModelRoot method.

		/// <summary>
		/// Removes a root <see cref="DataObject">model</see> from the design surface.
		/// </summary>
		/// <param name="item">Model to remove.</param>
		public void RemoveModelRoot(DataObject item)
		{
			this.Surface.ModelItems.Remove(item);
		}

		#endregion

		#endregion

		#region Methods for internal use.

		#region RootModelItemAdded event.

		internal event EventHandler<ModelChangeEventArgs> RootModelItemAdded;

		#endregion

		#region RootModelItemRemoved event.

		internal event EventHandler<ModelChangeEventArgs> RootModelItemRemoved;
		
		#endregion

		#region ModelReseted event.

		internal event EventHandler ModelReseted;
		
		#endregion

		#region RootModelReseted method.

		/// <summary>
		/// Order matters here. Listeners hear the reset and the removal of the old roots while the
		/// old documents are still tracked, and the roots are then rebuilt from the surface's
		/// current items. No added event is raised for the rebuilt roots.
		/// </summary>
		internal void RootModelReseted()
		{
			this.RaiseModelReseted();

			this.RaiseModelObjectRemoved(_rootCollection);
			foreach (var item in _rootCollection)
			{
				this.RemoveDocumentRoot(item);
			}

			_rootCollection.Clear();
			this.AttachToSurface();

			foreach (var item in this.Surface.ModelItems)
			{
				this.AddDocumentRoot(item);
				_rootCollection.Add(item);
			}
		}

		#endregion

		#region AddDocumentRoot method.

		private void AddDocumentRoot(DataObject root)
		{
			// If the root already heads its own document, that document is reused and is not
			// owned. Otherwise, with no document or with the root nested inside another one, a new
			// document is created and marked owned, so Dispose releases it.
			var document = DocumentTransactionManager.GetOwnerDocument(root);
			var owned = document == null || document.RootObject != root;
			if (owned) { document = new DataDocument(root); }

			document.DataObjectDetached += this.OnModelDetached;
			document.DataObjectAttached += this.OnModelAttached;
			document.CollectionChanged += this.OnCollectionChanged;
			document.PropertyChanged += this.OnModelPropertyChanged;

			// Adding the same root twice creates two entries, and its change events are then
			// forwarded twice.
			_documents.Add(new DocumentEntry(document, owned));
		}

		#endregion

		#region RemoveDocumentRoot method.

		private void RemoveDocumentRoot(DataObject root)
		{
			// The loop runs backwards so RemoveAt keeps the remaining indices valid. Every entry
			// for this root is removed, duplicates included.
			for (var i = _documents.Count - 1; i >= 0; i--)
			{
				var document = _documents[i].Document;
				if (document.RootObject == root)
				{
					_documents.RemoveAt(i);

					// Handlers are detached only from documents that are not yet disposed. Owned
					// documents are dropped here without being disposed.
					if (!document.IsDisposed)
					{
						document.DataObjectDetached -= this.OnModelDetached;
						document.DataObjectAttached -= this.OnModelAttached;
						document.CollectionChanged -= this.OnCollectionChanged;
						document.PropertyChanged -= this.OnModelPropertyChanged;
					}
				}
			}
		}

		#endregion

		#region RootModelChanged method.

		internal void RootModelChanged(NotifyCollectionChangedAction action, System.Collections.IList oldItems, System.Collections.IList newItems)
		{
			// Replace runs both branches: old items are removed first, then new ones are added.
			if (action == NotifyCollectionChangedAction.Remove || action == NotifyCollectionChangedAction.Replace)
			{
				var removed = new Collection<DataObject>();
				// Each item is cast to DataObject, so a foreign item throws InvalidCastException,
				// and a null list throws for these actions.
				foreach (DataObject item in oldItems) { removed.Add(item); }

				this.RaiseModelObjectRemoved(removed);
				foreach (var item in removed)
				{
					_rootCollection.Remove(item);
					this.RemoveDocumentRoot(item);
				}
			}

			if (action == NotifyCollectionChangedAction.Add || action == NotifyCollectionChangedAction.Replace)
			{
				var added = new Collection<DataObject>();
				foreach (DataObject item in newItems) { added.Add(item); }

				this.AttachToSurface();
				foreach (var item in added)
				{
					this.AddDocumentRoot(item);
					_rootCollection.Add(item);
				}

				// Raised only after the documents exist, so handlers can already reach the new
				// models through FindAllItemsOfType or GetById.
				this.RaiseModelObjectAdded(added);
			}
			else if (action == NotifyCollectionChangedAction.Reset)
			{
				this.RootModelReseted();
			}
		}

		#endregion

		#region OnCollectionChanged method.

		/// <summary>
		/// Notifies collection changes in the models organized in one or more documents.
		/// </summary>
		/// <param name="sender">Sender which raised the change notification.</param>
		/// <param name="args">Event argumenst.</param>
		private void OnCollectionChanged(object sender, DataCollectionChangedEventArgs args)
		{
			// Filter DataItemCollection events which are raised both by DataObject property changes and by DataDocument collection changes.
			var item = args.NewItems.Length == 0 ? null : args.NewItems[0] as DataObject;
			// Only the first new and old item are inspected. ModelObjectCollectionChanged fires
			// when either is a DataObject, while ModelCollectionChanged fires for every change.
			var oldItem = args.OldItems.Length == 0 ? null : args.OldItems[0] as DataObject;

			if (item != null || oldItem != null)
			{
				if (ModelObjectCollectionChanged != null)
				{
					ModelObjectCollectionChanged(sender, args);
				}
			}

			if (ModelCollectionChanged != null)
			{
				ModelCollectionChanged(sender, args);
			}
		}

		#endregion

		#region OnModelPropertyChanged method.

		/// <summary>
		/// Notifies property changes in a model organized in a document.
		/// </summary>
		/// <param name="sender">Sender which raised the change notification.</param>
		/// <param name="args">Event argumenst.</param>
		private void OnModelPropertyChanged(object sender, DataPropertyChangedEventArgs args)
		{
			// Filter DataObject and DataItem properties which are raised both by DataObject property and be DataDocument property change

			var value = args.NewValue as DataObject;
			// ModelObjectPropertyChanged fires only when the new or old value is a DataObject.
			// ModelPropertyChanged fires for every property change.
			var oldValue = args.OldValue as DataObject;

			if (value != null || oldValue != null)
			{
				if (ModelObjectPropertyChanged != null)
				{
					ModelObjectPropertyChanged(sender, args);
				}
			}

			if (ModelPropertyChanged != null)
			{
				ModelPropertyChanged(sender, args);
			}
		}

		#endregion

		#region OnModelDetached method.

		/// <summary>
		/// Notifies that a <see cref="DataObject">model</see> has been detached from a document.
		/// </summary>
		/// <param name="sender">Sender which raised the notification.</param>
		/// <param name="args">Event argumenst.</param>
		private void OnModelDetached(object sender, DataObjectDetachedEventArgs args)
		{
			if (this.ModelDetached != null)
			{
				// The sender is replaced with this manager, so the originating document is known
				// only through the args.
				ModelDetached(this, args);
			}
		}

		#endregion

		#region OnModelAttached method.

		/// <summary>
		/// Notifies that a <see cref="DataObject">model</see> has been attached to a document.
		/// </summary>
		/// <param name="sender">Sender which raised the notification.</param>
		/// <param name="args">Event argumenst.</param>
		private void OnModelAttached(object sender, DataObjectAttachedEventArgs args)
		{
			if (this.ModelAttached != null)
			{
				ModelAttached(this, args);
			}
		}

		#endregion

		#region RaiseModelObjectAdded method.

		private void RaiseModelObjectAdded(IList<DataObject> items)
		{
			if (RootModelItemAdded != null)
			{
				RootModelItemAdded(this, new ModelChangeEventArgs(items));
			}
		}

		#endregion

		#region RaiseModelObjectRemoved method.

		private void RaiseModelObjectRemoved(IList<DataObject> items)
		{
			if (RootModelItemRemoved != null)
			{
				RootModelItemRemoved(this, new ModelChangeEventArgs(items));
			}
		}

		#endregion

		#region RaiseModelReseted method.

		private void RaiseModelReseted()
		{
			var handler = ModelReseted;

			if (handler != null)
			{
				// Handlers receive null args and must not read them.
				handler(this, null);
			}
		}

		#endregion

		#region AttachToSurface method.

		private void AttachToSurface()
		{
			// _registered makes this idempotent. While attached, the manager listens only for
			// Unloaded; after an unload it listens only for Loaded, so the two handlers switch
			// each other over.
			if (!_registered)
			{
				Surface.Unloaded += this.OnSurfaceUnloaded;
				Surface.Loaded -= this.OnSurfaceLoaded;
				_registered = true;
			}
		}

		#endregion

		#region DetachFromSurface method.

		private void DetachFromSurface()
		{
			if (_registered)
			{
				Surface.Unloaded -= this.OnSurfaceUnloaded;
				Surface.Loaded += this.OnSurfaceLoaded;
				_registered = false;
			}
		}

		#endregion

		#region OnSurfaceUnloaded method.

		private void OnSurfaceUnloaded(object sender, RoutedEventArgs e)
		{
			this.DetachFromSurface();
		}

		#endregion

		#region OnSurfaceLoaded method.

		private void OnSurfaceLoaded(object sender, RoutedEventArgs e)
		{
			this.AttachToSurface();
		}

		#endregion

		#endregion

		#region Private / internal Structs.

		#region DocumentEntry struct.

		/// <summary>
		/// Pairs a document with whether this manager created it, which decides disposal in
		/// Dispose.
		/// </summary>
		private struct DocumentEntry
		{
			#region Constructors.

			public DocumentEntry(DataDocument document, bool owned)
			{
				_document = document;
				_owned = owned;
			}

			#endregion

			#region Properties.

			#region Document property.

			public DataDocument Document
			{
				get
				{
					return _document;
				}
			}

			#endregion

			#region IsOwned property.

			public bool IsOwned
			{
				get
				{
					return _owned;
				}
			}

			#endregion

			#endregion

			#region Private members.

			private readonly DataDocument _document;
			private readonly bool _owned;

			#endregion
		}

		#endregion

		#endregion

		#region Private members.

		private readonly IMetadataServices _metadataServices;
		private readonly IContainerServices _containerServices;
		private readonly DataCollection<DataObject> _rootCollection;
		private readonly List<DocumentEntry> _documents;
		private DesignSurface _surface;
		private IList<DataObject> _modelItems;
		private ReadOnlyCollection<DataObject> _readonlyModelItems;
		private bool _registered;

		#endregion
	}
}
