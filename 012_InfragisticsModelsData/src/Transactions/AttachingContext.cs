using System;
using Infragistics.Models.Data.Visitors;

namespace Infragistics.Models.Data.Transactions
{
	/// <summary>
	/// Provides a context that is responsible for attaching data objects to a transaction manager. 
	/// </summary>
	/// <remarks>
	/// A transaction manager is responsible for monitoring changes to data object that are associated
	/// with it, and it typically delegates this to a context that is created from a transaction manager.
	/// This concept is similar to WPF's <see cref="System.Windows.Data.BindingExpression"/> and
	/// <see cref="System.Windows.Data.BindingSource"/> relationship properties.
	/// </remarks>
	/// <seealso cref="TransactionManager"/> 
	internal class AttachingContext : TransactionContext
	{
		#region Member Vars

		/// <summary>
		/// Set when this context's object lost its last reference through a property or collection
		/// change, while it still keeps its context; a later attach by the same manager clears it
		/// and revisits the children.
		/// </summary>
		private bool _disconnected;

		#endregion //Member Vars

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="AttachingContext"/> class.
		/// </summary>
		/// <param name="manager">The transaction manager.</param>
		public AttachingContext(ITransactionManager manager)
			: base(manager)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AttachingContext"/> class.
		/// </summary>
		/// <param name="state">The transaction context state associated with data document.</param>
		protected AttachingContext(TransactionContextState state)
			: base(state)
		{
		}

		#endregion // Constructor

		#region Internal Properties

		internal bool IsDisconnected
		{
			get
			{
				return _disconnected;
			}
		}

		/// <summary>
		/// Counts the attach paths that reach this object; the object is detached only when this
		/// count falls back to zero.
		/// </summary>
		internal int ReferenceCount
		{
			get;
			private set;
		} 

		#endregion // Internal Properties

		#region Methods

		/// <summary>
		/// Attaches the data object and its associated objects to the transaction manager. 
		/// </summary>
		/// <param name="obj">The data object.</param>
		/// <returns>True if the attach operation was performed, otherwise false. If the property
		/// <paramref name="obj"/> is already attached when <see cref="Attach"/> is called, then it is not reattached.</returns>
		/// <remarks>
		/// <para class="body">
		/// Associated objects to the <paramref name="obj"/> are attached to the transaction manager as well. 
		/// If one of the associated objects is already associated with a manager instance during the
		/// attach process, then an exception is thrown. 
		/// </para>
		/// </remarks>
		public bool Attach(DataObject obj)
		{
			// Only a context with the same manager counts as already attached; an object held by
			// another manager goes on to AttachChild, which throws for it.
			AttachingContext context = obj.DataContext as AttachingContext;
			if (context != null && context.Manager == Manager)
				return false;

			AttachInternal(obj);
			return true;
		}

		/// <summary>
		/// Detaches the data object and its associated objects from the transaction manager.
		/// </summary>
		/// <param name="obj">The data object.</param>
		/// <remarks>
		/// Associated objects to the <paramref name="obj"/> are detached from the transaction manager as well. 
		/// If <paramref name="obj"/> is not attached to a transaction manager, the object is ignored.
		/// </remarks>
		public void Detach(DataObject obj)
		{
			if (obj.DataContext == null)
				return;

			// Walks the whole graph, but DetachChild stops at any object that is still referenced
			// elsewhere.
			DataVisitor.Visit(obj, this.DetachChild);
		}

		/// <summary>
		/// Called when a property value was changed on a data object.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="obj">The associated data object.</param>
		/// <param name="property">The data property on the data object.</param>
		/// <param name="oldValue">The old property value.</param>
		/// <param name="newValue">The new property value.</param>
		public override void NotifySetPropertyValue<T>(DataObject obj, DataProperty property, T oldValue, T newValue)
		{
			// Changes to non-undoable properties, or to properties of immutable owner types, are
			// not recorded and do not change attachment.
			if (IgnoreNotifyProperty(property))
				return;

			base.NotifySetPropertyValue<T>(obj, property, oldValue, newValue);

			// The base records the change first; weak, non-undoable or immutable-typed properties
			// are then left out of the attach and disconnect steps.
			if (IgnoreAttachProperty(property)) 
				return;

			// The old value is released before the new one is attached, so reassigning the same
			// object still leaves its count where it was.
			DataObject oldDataObject = oldValue as DataObject;
			if (oldDataObject != null)
				this.Disconnect(oldDataObject);

			DataObject newDataObject = newValue as DataObject;
			if (newDataObject != null)
				this.AttachInternal(newDataObject);
		}

		/// <summary>
		/// Notifies the context that a data collection was created.
		/// </summary>
		/// <param name="obj">The owning data object or null.</param>
		/// <param name="property">The owning property or null.</param>
		/// <param name="collection">The collection that was created.</param>
		public override void NotifyCollectionCreated(DataObject obj, DataProperty property, IDataCollection collection)
		{
			if (IgnoreNotifyProperty(property))
				return;

			base.NotifyCollectionCreated(obj, property, collection);

			if (IgnoreAttachProperty(property)) 
				return;

			DataObject dataObject = collection as DataObject;
			if (dataObject != null)
				this.AttachInternal(dataObject);
		}

		/// <summary>
		/// Notifies the context that a collection was changed.
		/// </summary>
		/// <param name="collection">The associated collection.</param>
		/// <param name="oldItem">The old item(s).</param>
		/// <param name="oldStartingIndex">The old starting index.</param>
		/// <param name="oldItemArray">Determines whether the <paramref name="oldItem"/> is a single item, or an array.</param>
		/// <param name="newItem">The new item(s).</param>
		/// <param name="newStartingIndex">The new starting index.</param>
		/// <param name="newItemArray">Determines whether the <paramref name="newItem"/> is a single item, or an array.</param>
		public override void NotifyCollectionChanged(IDataCollection collection, Object oldItem, int oldStartingIndex,
			bool oldItemArray, Object newItem, int newStartingIndex, bool newItemArray)
		{
			if (IgnoreNotifyProperty(collection.OwnerProperty))
				return;

			base.NotifyCollectionChanged(collection, oldItem, oldStartingIndex,	oldItemArray, newItem, newStartingIndex, newItemArray);

			if (IgnoreAttachProperty(collection.OwnerProperty)) 
				return;

			// New items are attached before old items are disconnected. When a move reports one
			// object as both old and new, its count goes up before it comes down, so it never
			// reaches zero on the way.
			if (newItem != null)
			{
				if (newItemArray)
				{
					// With the array flag set, the item is cast to Object[] and a different type
					// throws InvalidCastException.
					foreach (object item in (Object[])newItem)
					{
						DataObject newDataObject = item as DataObject;
						if (newDataObject != null)
							this.AttachInternal(newDataObject);
					}
				}
				else
				{
					DataObject newDataObject = newItem as DataObject;
					if (newDataObject != null)
						this.AttachInternal(newDataObject);
				}
			}

			if (oldItem != null)
			{
				if (oldItemArray)
				{
					foreach (object item in (Object[])oldItem)
					{
						DataObject oldDataObject = item as DataObject;
						if (oldDataObject != null)
							this.Disconnect(oldDataObject);
					}
				}
				else
				{
					DataObject oldDataObject = oldItem as DataObject;
					if (oldDataObject != null)
						this.Disconnect(oldDataObject);
				}
			}
		} 

		#endregion // Methods

		#region Subclass hooks

		/// <summary>
		/// When overridden in a derived class, creates a new instance of the attaching context.
		/// </summary>
		/// <returns></returns>
		protected virtual AttachingContext CreateContext()
		{
			return new AttachingContext(Manager);
		}

		/// <summary>
		/// When overridden in a derived class, hook.
		/// </summary>
		protected virtual void OnAttached(DataProperty property, DataObject obj)
		{
		}

		/// <summary>
		/// When overridden in a derived class, hook.
		/// </summary>
		protected virtual void OnDetached(DataProperty property, DataObject obj)
		{
		}

		/// <summary>
		/// When overridden in a derived class, hook.
		/// </summary>
		/// <returns></returns>
		protected virtual bool Matches(AttachingContext context)
		{
			// The base rule accepts any context that shares this manager; a derived class can
			// narrow it.
			return context.Manager == Manager;
		}

		#endregion // Subclass hooks

		#region Private Methods

		private void Disconnect(DataObject obj)
		{
			// An object with no context has nothing to release.
			if (obj.DataContext == null)
				return;

			DataVisitor.Visit(obj, this.DisconnectChild);
		}

		private void AttachInternal(DataObject obj)
		{
			DataVisitor.Visit(obj, this.AttachChild);
		}

		private VisitorAction AttachChild(DataObject parent, DataProperty property, DataObject obj)
		{
			if (IgnoreAttachProperty(property))
				return VisitorAction.Skip;

			// A child found under a disconnected parent of the same manager is marked disconnected
			// as well and gets no reference.
			bool disconnect = false;
			if (parent != null)
			{
				AttachingContext parentContext = parent.DataContext as AttachingContext;
				if (parentContext != null && Matches(parentContext) && parentContext._disconnected)
					disconnect = true;
			}

			AttachingContext context = obj.DataContext as AttachingContext;
			if (obj.DataContext != null) // The object is already attached
			{
				// An object that belongs to another manager, or to a context that does not match,
				// cannot be shared, so the attach fails with the property name, or "<root>" for
				// the start object.
				if (context == null || Matches(context) == false)
				{
					string propertyName = property != null ? property.Name : "<root>";
					throw new InvalidOperationException(SR.ObjectAlreadyAssociatedWithAContext(obj.GetType().Name, propertyName));
				}

				// A reattached object gets one more reference. If it was disconnected, its subtree
				// is visited again so the children get their references back; otherwise the
				// children already hold theirs and are skipped.
				if (!disconnect)
				{
					context.ReferenceCount++;

					if (context._disconnected)
					{
						context._disconnected = false;
						return VisitorAction.Continue;
					}

					return VisitorAction.Skip;
				}

				// A disconnected parent adds no reference to an object that is already attached.
				return VisitorAction.Skip;
			}

			// Each object gets its own context from CreateContext, so a derived type can keep its
			// own context type and shared state.
			context = CreateContext();

			if (disconnect)
				context._disconnected = true;
			else
				context.ReferenceCount++;

			obj.DataContext = context;
			this.OnAttached(property, obj);

			return VisitorAction.Continue;
		}

		private VisitorAction DetachChild(DataObject parent, DataProperty property, DataObject obj)
		{
			if (IgnoreAttachProperty(property))
				return VisitorAction.Skip;

			AttachingContext context = obj.DataContext as AttachingContext;

			if (context == null || context.Manager != Manager) // Not attached
				return VisitorAction.Skip;

			// Detach assumes it is not given an object that was left disconnected.
			DataContract.Assert(!context._disconnected);
			context.ReferenceCount--;

			// The context is removed only when the last reference goes, and only then does the
			// walk go on to the children; a shared object keeps its subtree attached.
			if (context.ReferenceCount == 0)
			{
				obj.DataContext = null;
				this.OnDetached(property, obj);
				return VisitorAction.Continue;
			}

			return VisitorAction.Skip;
		}

		private VisitorAction DisconnectChild(DataObject parent, DataProperty property, DataObject obj)
		{
			if (IgnoreAttachProperty(property))
				return VisitorAction.Skip;

			AttachingContext context = obj.DataContext as AttachingContext;
			if (context == null || context.Manager != Manager || context._disconnected)
				return VisitorAction.Skip;

			// Disconnect lowers the count the same way but leaves the context in place, so a later
			// attach can restore it. For example, a count of 2 falls to 1 and the object stays
			// connected.
			context.ReferenceCount--;
			if (context.ReferenceCount == 0)
			{
				context._disconnected = true;
				return VisitorAction.Continue;
			}

			return VisitorAction.Skip;
		}

		private bool IgnoreNotifyProperty(DataProperty property)
		{
			// A null property, meaning a root or an object with no owner, is never ignored.
			return property != null && (!property.IsUndoable || property.OwnerDataType.IsImmutable);
		}

		private bool IgnoreAttachProperty(DataProperty property)
		{
			// Weak references do not own their target, so they never attach, detach or disconnect
			// it.
			return property != null && (property.IsWeak || !property.IsUndoable || property.Type.IsImmutable);
		}

		#endregion //Private Methods
	}
}
