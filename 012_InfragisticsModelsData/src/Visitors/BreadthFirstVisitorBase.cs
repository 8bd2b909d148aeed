using System;

namespace Infragistics.Models.Data.Visitors
{
	/// <summary>
	/// A base class for implementing a Breadth First visitor for visiting <see cref="Infragistics.Models.Data.DataObject"/> and <see cref="Infragistics.Models.Data.IDataCollection"/>.
	/// </summary>
	/// <typeparam name="TArgument"></typeparam>
	/// <remarks>
	/// <para class="body">
	/// This class provides a starting point for Breadth First iterating DataObjects and DataCollections.
	/// </para>
	/// </remarks>
	public abstract class BreadthFirstVisitorBase<TArgument>
	{
		#region Members

		private static readonly QueueDataObjectVisitor _QueueDataObjectsVisitor = new QueueDataObjectVisitor();

		#endregion // Members

		#region QueueDataObject (private class)

		private class QueueDataObjectVisitor : DataObjectPropertiesVisitor<CollectionQueue>
		{
			protected override VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj, CollectionQueue queue)
			{
				// Calculated properties are skipped, so derived values are never queued or
				// visited. Queued objects are visited level by level.
				if (property.IsCalculated)
					return VisitorAction.Skip;

				if (obj != null)
				{
					queue.Enqueue(obj);
				}

				return VisitorAction.Continue;
			}
		}

		#endregion // QueueDataObject

		#region CollectionQueue

		/// <summary>
		/// A FIFO queue of objects. When a collection is dequeued, its items are handed out next,
		/// straight from the collection, before anything else that is queued.
		/// </summary>
		private class CollectionQueue
		{
			#region SGQueue.Entry

			private class Entry
			{
				public Entry Next { get; set; }

				public DataObject Object { get; set; }
			}

			#endregion // SGQueue.Entry

			#region Field Definitions

			Entry _first;
			Entry _last;

			private IDataCollection _currentCollection;
			private int _currentIndex;

			/// <summary>
			/// Released entries are kept here for reuse, so a long walk allocates fewer entries.
			/// </summary>
			Entry _entryPool;

			#endregion // Field Definitions

			#region IsEmpty

			public bool IsEmpty
			{
				// Empty only when no entries are left and the current collection has no items left
				// to hand out.
				get { return _first == null &&
							 (_currentCollection == null || _currentCollection.Count == _currentIndex); }
			}

			#endregion // IsEmpty

			#region Public Methods

			#region Enqueue

			public void Enqueue(DataObject item)
			{
				if (null == _first)
				{
					_first = Get(item);
					_last = _first;
				}
				else
				{
					_last.Next = Get(item);
					_last = _last.Next;
				}
			}

			#endregion // Enqueue

			#region Dequeue

			public DataObject Dequeue()
			{
				if (_currentCollection != null)
				{
					// An item that is not a DataObject comes out as null; VisitInternal skips
					// nulls.
					var result = _currentCollection[_currentIndex] as DataObject;

					_currentIndex++;

					// Dropping the collection after its last item lets the queued entries be
					// dequeued next.
					if (_currentIndex == _currentCollection.Count)
					{
						_currentCollection = null;
						_currentIndex = 0;
					}

					return result;
				}

				DataObject value = _first.Object;
				_first = Release(_first);

				if (null == _first)
					_last = null;

				var dataCollection = value as IDataCollection;

				// An empty collection is still returned and visited, but has no items to hand out.
				if (dataCollection != null && dataCollection.Count > 0)
				{
					this._currentCollection = dataCollection;
					this._currentIndex = 0;
				}

				return value;
			}

			#endregion // Dequeue

			#region SkipCollection

			public void SkipCollection(DataObject obj)
			{
				// Only drops the collection if it is the object just dequeued, so siblings are kept.
				if (object.ReferenceEquals(_currentCollection, obj))
				{
					_currentCollection = null;
					_currentIndex = 0;
				}
			}

			#endregion // SkipCollection
			
			#endregion // Public Methods

			#region Private Methods

			#region Release

			Entry Release(Entry entry)
			{
				Entry result = entry.Next;
				entry.Next = _entryPool;
				// Clears the object reference so pooled entries do not keep data objects alive.
				entry.Object = null;
				_entryPool = entry;
				return result;
			}

			#endregion // Release

			#region Get

			Entry Get(DataObject item)
			{
				Entry entry;

				if (null == _entryPool)
					entry = new Entry();
				else
				{
					entry = _entryPool;
					_entryPool = _entryPool.Next;
					entry.Next = null;
				}
				entry.Object = item;
				return entry;
			}

			#endregion // Get

			#endregion // Private Methods
		}

		#endregion // CollectionQueue

		#region Methods

		/// <summary>
		/// Implemented by derived classes to visit a <see cref="DataObject"/>.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="argument"></param>
		/// <returns></returns>
		/// <remarks>
		/// <para class="body">
		/// This method is called by sub-classes to visit a <see cref="DataObject"/> instance.
		/// This method must return one of the (non-<c>null</c>) properties of the VisitorAction 
		/// class. In other words, derived classes may not return null from this method. The method
		/// should also not mutate the <see cref="DataObject"/>.
		/// </para>
		/// <para class="body">
		/// The <paramref name="argument"/> parameter provides a derived class with a place to store state that it
		/// would like to share with the public <see cref="Visit(Infragistics.Models.Data.DataObject,TArgument)"/> method. 
		/// This situation may arise when a derived class wishes to have the 
		/// public <see cref="Visit(Infragistics.Models.Data.DataObject,TArgument)"/> method return a value. In this case the 
		/// derived class may store the result in the <paramref name="argument"/> and then return null from
		/// the method and the <see cref="Visit(Infragistics.Models.Data.DataObject,TArgument)"/> method would then obtain the 
		/// value from the <paramref name="argument"/> parameter after iterating the object graph.
		/// </para>
		/// </remarks>
		protected abstract VisitorAction OnVisit(DataObject obj, TArgument argument);

		/// <summary>
		/// Iterates an object graph beginning at the root specified.
		/// </summary>
		/// <param name="obj">The root of the object graph to iterate.</param>
		/// <param name="argument">Any state required for each iteration.</param>
		/// <returns>A visit result if available. See remarks for information about obtaining this value.</returns>
		public object Visit(DataObject obj, TArgument argument)
		{
			DataContract.NotNull(obj,"obj");

			OnPrepareVisit(obj, argument);
			return VisitInternal(obj, argument);
		}

		/// <summary>
		/// When overridden in a derived class, implementors should store any state that will be required in 
		/// a <b>private, non-static, non-readonly</b> field of the visitor instance. The visitor instance is
		/// essentially both a helper, and a data container. In this hook method is the perfect time
		/// to setup state (in fields) that will be required during the visiting operation.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="argument"></param>
		protected virtual void OnPrepareVisit(DataObject obj, TArgument argument)
		{ }

		#endregion // Methods

		#region VisitInternal

		private object VisitInternal(DataObject obj, TArgument argument)
		{
			DataContract.NotNull(obj, "obj");

			// A new queue is made for each visit, and the shared static visitor keeps no state, so
			// one visitor instance can take part in separate walks.
			var queue = new CollectionQueue();

			queue.Enqueue(obj);

			while (!queue.IsEmpty)
			{
				obj = queue.Dequeue();

				if (obj != null)
				{
					var visitAction = OnVisit(obj, argument);

					// A Continue queues the object's children; Skip drops its subtree; a Result
					// ends the walk at once with that value.
					if (visitAction.IsContinue)
						_QueueDataObjectsVisitor.Visit(obj, queue);
					else if (visitAction.IsResult)
						return visitAction.Result;
					else
						queue.SkipCollection(obj);
				}
			}
			
			// No visit produced a result.
			return null;
		}

		#endregion // VisitInternal
	}
}
