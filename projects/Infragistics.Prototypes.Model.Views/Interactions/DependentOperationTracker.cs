/*
 * Keeps an index from view element ids to the operations whose DependsOnIds point at that element
 * or at something inside it, so callers can find the operations affected by a given element. The
 * index is filled from the operations already in the view document when the tracker is
 * constructed. After Bind, it follows attach, detach and DependsOnIds changes in the document
 * until Unbind. Lookups first pick a coarse candidate set by key and then filter it against each
 * dependency's full scoped path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	/// <summary>
	/// Tracks <see cref="Operation"/>s that are dependent on other <see cref="Operation"/>s.
	/// </summary>
	internal class DependentOperationTracker
	{
		
		#region Members

		private readonly SceneGraph _graph;
		private readonly ScopeTracker _scopeTracker;
		/// <summary>
		/// Keys come from GetIdKey, so the last path segment is kept and earlier segments are
		/// wildcarded. Each set holds every operation indexed under that key; empty sets are
		/// removed.
		/// </summary>
		private readonly Dictionary<string, HashSet<Operation>> _dependentOperationsById;

		#endregion //Members

		#region Constructor

		/// <summary>
		/// Creates a new instance of <see cref="DependentOperationTracker"/> for the specified <see cref="SceneGraph"/>.
		/// </summary>
		/// <param name="graph">The graph to track operation dependencies for.</param>
		/// <param name="scopeTracker">Tracks the scope of <see cref="ViewElement"/>s.</param>
		public DependentOperationTracker(SceneGraph graph, ScopeTracker scopeTracker)
		{
			_graph = graph;
			_scopeTracker = scopeTracker;
			_dependentOperationsById = new Dictionary<string, HashSet<Operation>>();

			// Only operations present at construction are indexed here; later additions and
			// removals are seen only once Bind has subscribed to the document events.
			foreach (Operation operation in _graph.ViewDocument.GetObjects<Operation>())
			{
				this.MapDependentOperation(operation);
			}
		}

		#endregion //Constructor

		#region Methods

		#region Public

		/// <summary>
		/// Binds to events of the <see cref="SceneGraph.ViewDocument"/>.
		/// </summary>
		public void Bind()
		{
			_graph.ViewDocument.DataObjectAttached += this.OnDataObjectAttached;
			_graph.ViewDocument.DataObjectDetached += this.OnDataObjectDetached;
			_graph.ViewDocument.PropertyChanged += this.OnPropertyChanged;
		}

		/// <summary>
		/// Unbinds from events of the <see cref="SceneGraph.ViewDocument"/>.
		/// </summary>
		public void Unbind()
		{
			_graph.ViewDocument.DataObjectAttached -= this.OnDataObjectAttached;
			_graph.ViewDocument.DataObjectDetached -= this.OnDataObjectDetached;
			_graph.ViewDocument.PropertyChanged -= this.OnPropertyChanged;
		}

		/// <summary>
		/// Gets all <see cref="Operation"/>s that depend on the ViewElement with the specified <paramref name="id"/>.
		/// </summary>
		/// <param name="id">The id for the ViewElement to get dependent <see cref="Operation"/>s for.</param>
		public IEnumerable<Operation> GetDependentOperations(string id)
		{
			// The key only narrows the search, because different ids with the same last segment
			// share one key. The loop below does the exact match.
			string key = this.GetIdKey(id);

			HashSet<Operation> operations;
			if (_dependentOperationsById.TryGetValue(key, out operations))
			{
				string[] pathSegements = ObjectReference.SplitPath(id);

				foreach (Operation operation in operations)
				{
					string operationScope = _scopeTracker.GetScope(operation, true);
					foreach (string dependsOnId in operation.DependsOnIds)
					{
						// Dependencies are stored relative to the operation, so each one is
						// resolved against the operation's scope before it is compared.
						string operationDependsOnId = ObjectReference.Combine(operationScope, dependsOnId);
						string[] operationdependsOnSegments = ObjectReference.SplitPath(operationDependsOnId);

						// The requested id must be a prefix of the dependency path, so a longer id
						// can never match.
						if (pathSegements.Length > operationdependsOnSegments.Length)
						{
							continue;
						}

						bool isMatch = true;
						for (int i = 0; i < pathSegements.Length; i++)
						{
							// A "*" segment in the requested id matches any segment of the
							// dependency path.
							if (operationdependsOnSegments[i] != pathSegements[i] &&
								pathSegements[i] != "*")
							{
								isMatch = false;
								break;
							}
						}

						if (!isMatch)
						{
							continue;
						}

						// An operation is yielded once for each of its dependencies that matches,
						// so callers may see the same operation more than once.
						yield return operation;
					}
				}
			}
		}

		#endregion //Public

		#region Private

		private string GetIdKey(string id)
		{
			// An id without a dot is used as its own key.
			if (id.IndexOf('.') == -1)
			{
				return id;
			}

			string[] pathSegments = ObjectReference.SplitPath(id);
			for (int i = 0; i < pathSegments.Length - 1; i++)
			{
				// For segments a, b, c, the first two become "*" and c is kept, so every path
				// ending in c shares one key.
				pathSegments[i] = "*";
			}

			return ObjectReference.CombinePath(pathSegments, 0, -1);
		}

		private IEnumerable<string> GetDependsOnIds(IEnumerable<string> dependsOnIds, Operation operation)
		{
			string operationScope = _scopeTracker.GetScope(operation, true);

			foreach (string relativeId in dependsOnIds)
			{
				string currentId = ObjectReference.Combine(operationScope, relativeId);

				// An operation is indexed under its target and every enclosing scope. For a
				// dependency a.b.c, it is also indexed under the keys of a.b and a, so looking up
				// a container finds it.
				while (!string.IsNullOrEmpty(currentId))
				{
					yield return this.GetIdKey(currentId);
					currentId = ObjectReference.GetScope(currentId);
				}
			}
		}

		#region Event Handlers

		private void OnDataObjectAttached(object sender, DataObjectAttachedEventArgs e)
		{
			Operation operation = e.Object as Operation;
			if (operation != null)
			{
				this.MapDependentOperation(operation);
			}
		}

		private void OnDataObjectDetached(object sender, DataObjectDetachedEventArgs e)
		{
			Operation operation = e.Object as Operation;
			if (operation != null)
			{
				this.UnmapDependentOperation(operation);
			}
		}

		private void OnPropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			if (e.Property == Operation.DependsOnIdsProperty)
			{
				Operation operation = (Operation)sender;
				// The old ids must be removed before the new ones are added; otherwise the entries
				// for the previous dependencies would stay in the index.
				this.RemoveDependentOperation((string[])e.OldValue, operation);
				this.AddDependentOperation((string[])e.NewValue, operation);
			}
		}

		#endregion //Event Handlers

		#endregion //Private

		#region Maintenance

		private void UnmapDependentOperation(Operation operation)
		{
			this.RemoveDependentOperation(operation.DependsOnIds, operation);
		}

		private void MapDependentOperation(Operation operation)
		{
			this.AddDependentOperation(operation.DependsOnIds, operation);
		}

		private void RemoveDependentOperation(IEnumerable<string> relativeIds, Operation operation)
		{
			foreach (string id in this.GetDependsOnIds(relativeIds, operation))
			{
				HashSet<Operation> operations;
				if (_dependentOperationsById.TryGetValue(id, out operations))
				{
					operations.Remove(operation);

					// An empty set is dropped so that lookups on the key find nothing and no stale
					// entries build up.
					if (operations.Count == 0)
					{
						_dependentOperationsById.Remove(id);
					}
				}
			}
		}

		private void AddDependentOperation(IEnumerable<string> relativeIds, Operation operation)
		{
			foreach (string id in this.GetDependsOnIds(relativeIds, operation))
			{
				HashSet<Operation> operations;
				if (!_dependentOperationsById.TryGetValue(id, out operations))
				{
					// A set is created the first time a key is used; HashSet.Add ignores an
					// operation already indexed under that key.
					operations = new HashSet<Operation>();
					_dependentOperationsById.Add(id, operations);
				}

				operations.Add(operation);
			}
		} 

		#endregion //Maintenance

		#endregion //Methods
	}
}
