using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.UX.Logging;
namespace Infragistics.Prototypes.Model.Views.Interactions
{
	/// <summary>
	/// Creates instances of content within a scene graph, tracking whether operations of a scene are valid.
	/// </summary>
	internal class InstantiatedViewBuilder
	{
		#region Members

		private readonly SceneGraph _graph;
		private readonly IViewContext _viewContext;

		private readonly Dictionary<KeyFrame, View> _viewAtKeyFrameCache;

		private readonly HashSet<Operation> _invalidOperations;
		private readonly HashSet<Operation> _removedInvalidOperations;

		#endregion //Members

		#region Constructor

		/// <summary>
		/// Creates a new instance of <see cref="InstantiatedViewBuilder"/> for the specified <see cref="SceneGraph"/>.
		/// </summary>
		/// <param name="graph">The <see cref="SceneGraph"/> to track invalid operations for.</param>
		/// <param name="viewContext">The <see cref="IViewContext"/> for the graph, if any.</param>
		public InstantiatedViewBuilder(SceneGraph graph, IViewContext viewContext)
		{
			_graph = graph;
			_viewContext = viewContext;

			_invalidOperations = new HashSet<Operation>();
			_removedInvalidOperations = new HashSet<Operation>();

			_viewAtKeyFrameCache = new Dictionary<KeyFrame, View>();

			_graph.OperationRemoved += this.OnOperationRemoved;
			_graph.OperationAdded += this.OnOperationAdded;
		}

		#endregion //Constructor

		#region Properties

		#region Public

		/// <summary>
		/// Gets/sets whether a cache of <see cref="View"/>s at a key frame is maintained.
		/// </summary>
        public bool CacheViewAtKeyFrame { get; set; }

		/// <summary>
		/// Gets the set of <see cref="Operation"/>s that are invalid.
		/// </summary>
		/// <remarks>
		/// <para class="note">
		/// A valid <see cref="Operation"/> is one that could be successfully applied. An invalid <see cref="Operation"/>
		/// is one that cannot be successfully applied for some reason. For example, the operation might not be
		/// valid because it is <see cref="ViewOperationExtensions.IsFromPreviousState">from a previous SetState</see>.
		/// </para>
		/// </remarks>
		public IEnumerable<Operation> InvalidOperations { get { return _invalidOperations; } }

		#endregion //Public

		#endregion //Properties

		#region Methods

		#region Public

		/// <summary>
		/// Returns whether the specified <see cref="Operation"/> is invalid.
		/// </summary>
		/// <param name="operation">The operation to check.</param>
		/// <remarks>
		/// <para class="note">
		/// A valid <see cref="Operation"/> is one that could be successfully applied. An invalid <see cref="Operation"/>
		/// is one that cannot be successfully applied for some reason. For example, the operation might not be
		/// valid because it is <see cref="ViewOperationExtensions.IsFromPreviousState">from a previous SetState</see>.
		/// </para>
		/// </remarks>
		public bool IsInvalid(Operation operation)
		{
			return _invalidOperations.Contains(operation);
		}

		/// <summary>
		/// Refreshes the <see cref="InvalidOperations"/>.
		/// </summary>
		public void ReloadInvalidOperations()
		{
			_invalidOperations.Clear();
			_removedInvalidOperations.Clear();
			
			// One view and one applied list are threaded through every leaf scene, so only the
			// part that differs is redone. If scene A's operations are [p, q, r] and B's are [p,
			// q, s], p and q are applied once, and for B only r is rolled back before s is
			// applied.
			View cachedView = null;
			List<IAppliedOperation> appliedOperations = new List<IAppliedOperation>();

			// Last() throws if a leaf scene has no key frames.
			IEnumerable<KeyFrame> endKeyFrames = _graph.GetLeafScenes().Select(s => s.KeyFrames.Last());

			foreach (KeyFrame keyFrame in endKeyFrames)
			{
				cachedView = this.GetViewAtKeyFrame(
					keyFrame, _invalidOperations, cachedView, appliedOperations);
			}
		}

		#region GetViewAtKeyFrame/GetViewAtScene

		/// <summary>
		/// Returns a <see cref="View"/> with all operations within the current scene's ending key frame applied.
		/// </summary>
		/// <param name="scene">The scene to get the view for.</param>
		/// <returns>A <see cref="View"/> that represents the <see cref="KeyFrame"/> for which all operations within that scene are applied.</returns>
		public View GetViewAtScene(Scene scene)
		{
			DataContract.NotNull(scene, "scene");
			// Throws if the scene has no key frames.
			return this.GetViewAtKeyFrame(scene.KeyFrames.Last());
		}

		/// <summary>
		/// Returns a <see cref="View"/> with all operations up to and including those with <see cref="Operation.Scope"/> of the specified key frame.
		/// </summary>
		/// <param name="keyFrame">The <see cref="KeyFrame"/> to get the <see cref="View"/> of.</param>
		/// <returns>A <see cref="View"/> that represents the specified <see cref="KeyFrame"/>.</returns>
		public View GetViewAtKeyFrame(KeyFrame keyFrame)
		{
			DataContract.NotNull(keyFrame, "keyFrame");

			// A cached view is returned as is until InvalidateCache clears it. Edits made after
			// the view was cached are not reflected.
			if (this.CacheViewAtKeyFrame)
			{
				View cachedView;
				if (!_viewAtKeyFrameCache.TryGetValue(keyFrame, out cachedView))
				{
					// The cached path passes no invalid set. Invalid operations are only recorded
					// by ReloadInvalidOperations.
					cachedView = this.GetViewAtKeyFrameNoCache(keyFrame);
					_viewAtKeyFrameCache.Add(keyFrame, cachedView);
				}

				return cachedView;
			}

			return this.GetViewAtKeyFrameNoCache(keyFrame);	
		} 

		#endregion //GetViewAtKeyFrame/GetViewAtScene

		#region InvalidateCache

		/// <summary>
		/// Invalidates any cached information such as any cached <see cref="View"/>s at a <see cref="KeyFrame"/>.
		/// </summary>
		public void InvalidateCache()
		{
			_viewAtKeyFrameCache.Clear();
		}

		#endregion //InvalidateCache

		#endregion //Public

		#region Private

		private View GetViewAtKeyFrameNoCache(KeyFrame keyFrame)
		{
			// The nulls mean a fresh copy of the sketch, no incremental reuse and no invalid
			// tracking.
			return this.GetViewAtKeyFrame(keyFrame, null, null, null);
		}

		private View GetViewAtKeyFrame(KeyFrame keyFrame, HashSet<Operation> invalidOperations, View cachedView, List<IAppliedOperation> appliedOperations)
		{
			return this.GetViewAfterOperations(_graph.GetOperationsTo(keyFrame), invalidOperations, cachedView, appliedOperations);
		}

		private View GetViewAfterOperations(IEnumerable<Operation> operations, HashSet<Operation> invalidOperations, View cachedView, List<IAppliedOperation> appliedOperations)
		{
			// The best case scenario is that we already have a view generated from a previous call.
			// This can happen when user is authoring with the timeline. In this case, we should only
			// few operations at the end of the list so we can just rollback those.
			View view = cachedView;

			// If we dont have a cached view, worst case, we need to generate a copy of the sketch
			// and apply all operations - this is the most expensive route.
			if (null == view)
			{
				View sketch = _graph.View;
				// This is a new instance of the same data type, not a clone. Only the content is
				// deep-cloned, and the first layer's children are cleared so the operations
				// rebuild them. The cast throws if Layers[0] is not a Panel.
				View copySketch = (View)sketch.GetDataType().CreateInstance();

				Content copyContent = sketch.Content.Clone(true);
				((Panel)copyContent.Layers[0]).Children.Clear();

				copySketch.Content = copyContent;

				// When attached to host (which is automatic if it was instantiated within the hosted
				// view), the underlying layers will be cloned and need to be supplied with the correct
				// sketch/view.
				if (null != _viewContext)
				{
					ViewHost.Attach(copySketch, _viewContext);
				}

				// This should not be mapped to the view - only the instances.
				ControlMap.MapInstanceToSource(null, sketch, copySketch);
				ControlMap.MapInstanceToSource(null, sketch.Content, copyContent);

				view = copySketch;
			}

			this.ApplyOperations(view, operations, appliedOperations, invalidOperations);
			return view;
		}

		private void ApplyOperations(View view, IEnumerable<Operation> operations, List<IAppliedOperation> appliedOperations, HashSet<Operation> invalidOperations)
		{
			// One context is shared by every operation in this pass.
			OperationContext operationContext = OperationContext.CreateOperationContext(view.BindScope, false);
			int index = 0;

			foreach (Operation operation in operations)
			{
				bool applyOperation = true;
				// Operations are compared by position and by reference with those applied earlier.
				// At the first mismatch, everything from that index on is rolled back and dropped.
				// After that, index is past Count, so every remaining operation is applied.
				if (null != appliedOperations && index < appliedOperations.Count)
				{
					var appliedOperation = appliedOperations[index];
					bool layoutMatches = ReferenceEquals(appliedOperation.Definition, operation);

					if (!layoutMatches)
					{
						this.RollbackAppliedOperations(appliedOperations, index);
						// Trimming keeps the applied list in step with the view after the
						// rollback.
						appliedOperations.RemoveRange(index, appliedOperations.Count - index);
					}
					else
					{
						applyOperation = false;
					}
				}

				if (applyOperation)
				{
					IAppliedOperation appliedOperation = this.ApplyOperation(operationContext, operation, invalidOperations);
					if (null != appliedOperations)
						appliedOperations.Add(appliedOperation);
				}

				index++;
			}
		}

		private IAppliedOperation ApplyOperation(OperationContext operationContext, Operation operation, HashSet<Operation> invalidOperations)
		{
			View sketch = operation.ParentElement.OwnerView;
			IAppliedOperation appliedOperation = operation.Perform(operationContext);

			if (null != invalidOperations)
			{
				// Operations can actually be rejected. This could simply be the fact that the
				// operation is invalid by design (e.g. removing an item that is not in the collection)
				// or because it is from a prior SetState that we couldn't apply (this can happen when
				// we couldn't instantiate the control's state). Or the operation can be rejected because
				// the shared control's information could not be synchronized successfully - e.g. because
				// it was within an operation that was not valid. In that scenario, we need to visit the
				// shared controls and treat them as invalid. Or this could be the add of a new item that
				// adds a shared control or control with shared controls within its customizations.
				if (null == appliedOperation || this.IsInvalidSetState(operation))
				{
					invalidOperations.Add(operation);

					// In this case, the operation was applied successfully but we should check the item
					// being added to determine if there are any shared controls with invalid operations.
					if (operation.OperationType == OperationType.Add)
					{
						// When an Add is invalid, every customization of every shared control
						// inside the added item is marked invalid, not just the failing ones.
						Add add = (Add)operation;

						DataObject item = add.Item as DataObject;
						if (null != item)
						{
							foreach (SharedControl sharedControl in DataVisitor.GetObjects(item).OfType<SharedControl>())
							{
								foreach (Operation customizationOperation in sharedControl.Customizations)
								{
									invalidOperations.Add(customizationOperation);
								}
							}
						}
					}
				}
				else if (operation.OperationType == OperationType.Add)
				{
					// In this case, we need to check the add and see if it includes any shared controls
					// and whether any of those shared controls have operations that were invalidated.
					// This could occur for example if the operation being added had a SharedControl.State
					// operation that was not valid because it was within a scope that was coming after
					// the current scope and so the state we're looking for does not exist. Those would
					// not have been successfully synchronized and so should be treated as invalid.
					AppliedAdd appliedAdd = (AppliedAdd)appliedOperation;
					// For a valid Add, only the customizations that the shared control itself
					// reports as invalid are recorded.
					Control valueAdded = appliedAdd.Value as Control;
					if (null != valueAdded && !invalidOperations.Contains(operation))
					{
						foreach (SharedControl sharedControl in DataVisitor.GetObjects(valueAdded).OfType<SharedControl>())
						{
							this.GetSharedControlsInvalidOperations(sharedControl, invalidOperations);
						}
					}
				}
			}

			// A failed operation is still given an entry, so the applied list always holds one
			// entry per operation. This keeps the positional comparison in ApplyOperations
			// aligned.
			return appliedOperation ?? new AppliedInvalid(operation);
		}

		private void RollbackAppliedOperations(IList<IAppliedOperation> operations, int fromIndex)
		{
			// Rolls back in reverse order, so later changes are undone before the earlier ones
			// they were applied on top of. Entries with no RollbackAction are skipped.
			RollbackContext rollbackContext = new RollbackContext(false, 0, 0);

			// First rollback the operations that are after the one we left off on
			for (int i = operations.Count - 1; i >= fromIndex; i--)
			{
				IAppliedOperation appliedOperation = operations[i];

				if (null != appliedOperation.RollbackAction)
				{
					appliedOperation.RollbackAction(rollbackContext);
				}
			}
		}

		private void GetSharedControlsInvalidOperations(SharedControl sharedControl, HashSet<Operation> invalidOperations)
		{
			foreach (Operation operation in sharedControl.InvalidCustomizations)
			{
				// Customizations no longer in the document are not reported.
				if (_graph.ViewDocument.Contains(operation))
				{
					invalidOperations.Add(operation);
				}
			}
		}

		private bool IsInvalidSetState(Operation operation)
		{
			// A SetState relies on the scene being able to be instantiated so that it may get
			// the content for the scene. If that operation was invalid (perhaps due to being 
			// in a previous state) then we should be sure to still consider that set state as
			// invalid so it gets removed from the list of invalid operations.
			if (operation.OperationType == OperationType.Set)
			{
				Set setOperation = (Set)operation;
				if (ReferenceEquals(setOperation.Property, SharedControl.StateProperty))
				{
					ScreenPartInstance instance = this._graph.GetViewElement(operation.Target, true) as ScreenPartInstance;

					if (null != instance)
					{
						// Blocks until the child graph is available.
						SceneGraph childGraph = this._graph.GetChildGraph(instance).WaitAndGet();

						string scene = (string)setOperation.GetValue();

						// A null or empty scene name is never treated as invalid. Only a name the
						// child graph lacks, or a part that can't be loaded (no child graph), makes
						// the set invalid.
						if (!string.IsNullOrEmpty(scene) && (childGraph == null || !childGraph.HasScene(scene)))
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		#endregion //Private

		#region Event Handlers

		private void OnOperationRemoved(object sender, KeyFrameChangedEventArgs e)
		{
			// We need to keep track of the ones that were removed because we cannot
			// remove these Invalid operations until the VisualOperationLayoutManager
			// is told that they've been removed. Otherwise it may continue to call
			// GetObjectToRelayout and the passed in operation will not be in the list.
			if (_invalidOperations.Remove(e.Operation))
				_removedInvalidOperations.Add(e.Operation);
		}

		private void OnOperationAdded(object sender, KeyFrameChangedEventArgs e)
		{
			// Now that we keep the Invalid operation in the list even after they've
			// been removed, we should remove them from that list if they're readded.
			if (_removedInvalidOperations.Remove(e.Operation))
			{
				bool added = _invalidOperations.Add(e.Operation);
			}
		}

		#endregion //Event Handlers

		#endregion //Methods

		#region Log

		/// <summary>
		/// Gets the logging instance.
		/// </summary>
		private static readonly ILog _Log = Log.GetLogger(typeof(InstantiatedViewBuilder));

		#endregion //Log
	}
}
