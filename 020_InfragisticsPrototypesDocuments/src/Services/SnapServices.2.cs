/*
 * Constrains a bounds change during an interactive move or resize by snapping it to nearby
 * elements, then lets the caller plot or commit the outcome. ConstrainBoundsUpdate drives the
 * pipeline: LoadSnaps asks each provider, plus those in conditional groups whose condition holds,
 * for a snap; ProcessSnaps feeds the tree nodes inside the viewport to each snap, and the snaps
 * fill one shared SnapOperationRepository. FilterResults prunes that repository, ApplyResults
 * folds the surviving operations into the new bounds, and PlotResults draws indicators for them.
 * The last operation type and the bound parts it may move are cached between calls. The autosize
 * helpers convert bounds between auto-sized and fixed form around such an edit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Services
{
    public class SnapServices : ISnapServices
    {
        private readonly DesignerServices _services;

        private readonly Collection<ISnapProvider> _allProviders;
        private readonly Collection<SnapConditionalProviders> _conditionalProviders;

        /// <summary>
        /// Operation seen on the previous LoadSnaps call; _variableBoundParts is recomputed only
        /// when the incoming operation differs from it.
        /// </summary>
        private InteractiveOperation _operation;
        /// <summary>
        /// Edges and dimensions the current operation may change, handed to every provider when it
        /// initializes a snap.
        /// </summary>
        private BoundParts _variableBoundParts;

        public SnapServices(DesignerServices services)
        {
            _services = services;
            _operation = InteractiveOperation.None;
            _variableBoundParts = BoundParts.None;
            _allProviders = new Collection<ISnapProvider>();
            _conditionalProviders = new Collection<SnapConditionalProviders>();
        }

        public ICollection<SnapConditionalProviders> ConditionalProviders
        {
            get { return _conditionalProviders; }
        }

        public ICollection<ISnapProvider> Providers
        {
            get { return _allProviders; }
        }

        /// <summary>
        /// Returns null when no provider yields a snap or the snaps produce no operations, so null
        /// means nothing snapped and the unconstrained bounds stand. Plotting uses the constrained
        /// bounds so indicators sit at the final position, not the raw mouse-driven one.
        /// </summary>
        public AppliedSnapResult ConstrainBoundsUpdate(HashSet<DataObject> models, Bounds unconstraintedNewBounds, InteractiveOperation operation, Point mousePosition)
        {
            Collection<ISnap> snaps = LoadSnaps(models, operation, unconstraintedNewBounds, mousePosition);
            if (snaps != null)
            {
                SnapOperationRepository repository = ProcessSnaps(snaps, models);
                if (!repository.IsEmpty)
                {
                    // Pruning runs first so ApplyResults and PlotResults see only the winning
                    // operations; the same pruned repository is returned as AppliedOperations for
                    // a later CommitOperations call.
                    FilterResults(repository);
                    AppliedSnapResult result = new AppliedSnapResult();
                    result.ConstrainedBounds = ApplyResults(unconstraintedNewBounds, repository);
                    result.AppliedOperations = repository;
                    result.VisualIndicators = PlotResults(repository, result.ConstrainedBounds);
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Prunes the repository in two passes. First each target keeps only its smallest-magnitude
        /// standalone operations that share one target value; then each block is accepted only if
        /// none of its operations loses to the winner on its target, and an accepted block evicts
        /// everything it beats, including earlier blocks in full.
        /// </summary>
        private static void FilterResults(SnapOperationRepository repository)
        {
            // One list per target type, indexed by the integer value of SnapOperation.TargetType
            // as the block pass uses it; a null slot means that target has no standalone
            // operation. magnitudes and targetValues hold the best surviving magnitude and its
            // target value per slot.
            Collection<SnapOperation>[] atomicOperations = repository.GetAtomicOperationsGroupedByTarget();
            double[] magnitudes = new double[atomicOperations.Length];
            int[] targetValues = new int[atomicOperations.Length];

            // First, filter individual operations
            for (int i = 0; i < atomicOperations.Length; i++)
            {
                if (atomicOperations[i] != null)
                {
                    Collection<SnapOperation> operations = atomicOperations[i];
                    SnapOperation current = null;
                    int j = 0;

                    // Example: magnitudes 3,2,2,5 with target values a,b,c,b. Start with current
                    // 3a; 2b is smaller, so 3a goes and current becomes 2b; 2c ties but aims at
                    // another value and goes; 5b is larger and goes. The list ends as [2b], giving
                    // magnitude 2 and value b for this target.
                    while (j < operations.Count)
                    {
                        SnapOperation operation = operations[j];
                        if (current == null)
                        {
                            current = operation;
                            // j counts the leading entries kept so far that tie with current.
                            j = 1;
                        }
                        else if (current.Magnitude > operation.Magnitude)
                        {
                            // A smaller magnitude wins: the j tied leaders sit at the front, so
                            // removing index 0 j times drops them all and moves the newcomer to
                            // index 0; resetting j to 0 makes the next pass compare it with itself
                            // and count it.
                            for (int k = 0; k < j; k++)
                            {
                                repository.RemoveOperation(operations[0]);
                                operations.RemoveAt(0);
                            }

                            j = 0;
                            current = operation;
                        }
                        else if (current.Magnitude < operation.Magnitude)
                        {
                            repository.RemoveOperation(operation);
                            operations.RemoveAt(j);
                        }
                        else
                        {
                            // On a magnitude tie only operations aiming at the same target value
                            // as current survive.
                            if (operation.TargetValue != current.TargetValue)
                            {
                                repository.RemoveOperation(operation);
                                operations.RemoveAt(j);
                            }
                            else
                            {
                                j++;
                            }
                        }
                    }

                    // An empty list leaves this slot's magnitude at the array default of 0.
                    if (current != null)
                    {
                        magnitudes[i] = current.Magnitude;
                        targetValues[i] = current.TargetValue;
                    }
                }
            }

            // Now filter blocks
            ICollection<SnapOperationBlock> operationsBlocks = repository.GetOperationsBlocks();
            if (operationsBlocks != null)
            {
                foreach (SnapOperationBlock operationsBlock in operationsBlocks)
                {
                    bool exclude = false;
                    foreach (SnapOperation operation in operationsBlock.Operations)
                    {
                        int index = (int) operation.TargetType;
                        // A block is dropped as a whole if any of its operations is worse than the
                        // standalone winner on the same target, or ties it but aims at a different
                        // value.
                        if (atomicOperations[index] != null && atomicOperations[index].Count > 0)
                        {
                            if (operation.Magnitude > magnitudes[index] || 
                                (operation.Magnitude == magnitudes[index] && operation.TargetValue != targetValues[index]))
                            {
                                exclude = true;
                                repository.RemoveOperation(operationsBlock);
                                break;
                            }
                        }
                    }

                    if (exclude)
                    {
                        continue;
                    }

                    // A surviving block's operations join the per-target lists and become the new
                    // best for their targets.
                    foreach (SnapOperation operation in operationsBlock.Operations)
                    {
                        int index = (int) operation.TargetType;
                        if (atomicOperations[index] == null)
                        {
                            atomicOperations[index] = new Collection<SnapOperation>();
                        }
                        else
                        {
                            // The block beats what is stored for this target, so the list is
                            // emptied from the end: standalone operations leave the repository,
                            // while an operation from an earlier block takes that entire block
                            // with it.
                            if (magnitudes[index] > operation.Magnitude)
                            {
                                // Remove all the operations up to now.
                                Collection<SnapOperation> list = atomicOperations[index];
                                while (list.Count > 0)
                                {
                                    SnapOperation singleOperation = list[list.Count - 1];
                                    list.RemoveAt(list.Count - 1);
                                    if (singleOperation.ParentBlock == null)
                                    {
                                        // Remove it
                                        repository.RemoveOperation(singleOperation);
                                    }
                                    else
                                    {
                                        // Restore state to nearest preceding block
                                        foreach (SnapOperation singleBlockOperation in singleOperation.ParentBlock.Operations)
                                        {
                                            // Each operation of the evicted block is pulled from
                                            // its own target list; the popped operation is already
                                            // gone from this one.
                                            int idx = (int) singleBlockOperation.TargetType;
                                            Collection<SnapOperation> opList = atomicOperations[idx];

                                            // Remove from list
                                            for (int opIndex = opList.Count - 1; opIndex >= 0; opIndex--)
                                            {
                                                if (opList[opIndex] == singleBlockOperation)
                                                {
                                                    opList.RemoveAt(opIndex);
                                                    break; // Stop iterating the collection
                                                }
                                            }

                                            // PositiveInfinity makes any later block operation on
                                            // this target win the magnitude comparison.
                                            if (opList.Count == 0)
                                            {
                                                // Reset this magnitude.
                                                magnitudes[idx] = double.PositiveInfinity;
                                            }
                                        }

                                        repository.RemoveOperation(singleOperation.ParentBlock);
                                    }
                                }
                            }
                        }

                        atomicOperations[index].Add(operation);
                        magnitudes[index] = operation.Magnitude;
                        targetValues[index] = operation.TargetValue;
                    }
                }
            }
        }

        /// <summary>
        /// Each snap commits only its own operations from the repository, receiving the final
        /// bounds and the tree lookup to resolve models to nodes; the repository comes from
        /// AppliedSnapResult.AppliedOperations.
        /// </summary>
        public void CommitOperations(SnapOperationRepository appliedOperations, Bounds newBounds)
        {
            foreach (ISnap provider in appliedOperations.GetSnaps())
            {
                provider.CommitOperations(appliedOperations.GetOperationsOfSnap(provider), newBounds, _services.Tree.Find);    
            }
        }

        /// <summary>
        /// Operations are folded in repository order, each Apply receiving the bounds produced by
        /// the previous one; an empty repository returns the input unchanged.
        /// </summary>
        private static Bounds ApplyResults(Bounds unconstraintedBounds, SnapOperationRepository repository)
        {
            Bounds result = unconstraintedBounds;
            foreach (ISnapOperation operation in repository.GetAllOperations())
            {
                result = operation.Apply(result);
            }

            return result;
        }

        /// <summary>
        /// The canvas takes the current zoom; each snap draws its own operations against the
        /// constrained bounds, and WrapUpVisuals runs once after all have plotted.
        /// </summary>
        private SnapCanvas PlotResults(SnapOperationRepository repository, Bounds newBounds)
        {
            SnapCanvas canvas = new SnapCanvas(_services.ViewportServices.Zoom);

            foreach (ISnap provider in repository.GetSnaps())
            {
                provider.Plot(repository.GetOperationsOfSnap(provider), newBounds, canvas);
            }

            canvas.WrapUpVisuals(newBounds);
            return canvas;
        }

        /// <summary>
        /// Gathers operations from every snap: the tree is walked from the last root model's node,
        /// nodes outside the viewport are skipped, and each remaining node is shown to each snap
        /// before any snap is asked to collect.
        /// </summary>
        private SnapOperationRepository ProcessSnaps(Collection<ISnap> snaps, HashSet<DataObject> models)
        {
            Rect viewport = _services.ViewportServices.Viewport;


            // We find our main ancestor, root models are not public!
            DataObjectTreeNode rootNode = _services.Tree.Find(_services.ModelServices.RootModels[_services.ModelServices.RootModels.Count - 1]);
            // The walk starts at that root node and asks ConsiderModelForSnaps whether to visit
            // each node.
            IEnumerable<DataObjectTreeNode> matchingNodes = _services.Tree.GetNodes(
                n => ConsiderModelForSnaps(n.Model, models),
                rootNode);

            // The hook runs before any node reaches the snaps.
            BeforeProcessingSnaps(snaps);

            // So now we are going to get down to business/What hits us from here
            foreach (DataObjectTreeNode node in matchingNodes)
            {
                // Nodes whose bounds do not overlap the viewport are never shown to the snaps, so
                // off-screen elements are not snap targets.
                if (viewport.OverlapsWith(node.Bounds))
                {
                    for (int i = 0; i < snaps.Count; i++)
                    {
                        snaps[i].SiblingOrAncestorVisited(node);
                    }
                }
            }

            // Done, let's collect the operations
            SnapOperationRepository repository = new SnapOperationRepository();
            // All snaps write into one repository, which FilterResults later prunes across snaps.
            for (int i = 0; i < snaps.Count; i++)
            {
                snaps[i].CollectOperations(repository);
            }

            return repository;
        }

        /// <summary>
        /// Extension point for subclasses; does nothing here.
        /// </summary>
        protected virtual void BeforeProcessingSnaps(Collection<ISnap> snaps)
        {
        }

        /// <summary>
        /// A null set visits every node; a model in the set is marked Ignore for the tree walk, so
        /// the elements being moved or resized are not offered as targets for themselves.
        /// </summary>
        protected virtual DataObjectTree.VisitingCriteria ConsiderModelForSnaps(DataObject model, HashSet<DataObject> snapModels)
        {
            if (snapModels == null || !snapModels.Contains(model))
            {
                return DataObjectTree.VisitingCriteria.Visit;
            }

            return DataObjectTree.VisitingCriteria.Ignore;
        }

        /// <summary>
        /// Builds the snaps for this call, or returns null when no provider produces one.
        /// </summary>
        private Collection<ISnap> LoadSnaps(HashSet<DataObject> models, InteractiveOperation operation, Bounds unconstraintedNewBounds, Point mousePosition)
        {
            // Any operation not listed below, such as None, leaves the bound parts as
            // BoundParts.None.
            if (_operation != operation)
            {
                _operation = operation;
                _variableBoundParts = BoundParts.None;
                if (_operation == InteractiveOperation.Move)
                {
                    // A move shifts all four edges but keeps width and height.
                    _variableBoundParts = BoundParts.Left | BoundParts.Top | BoundParts.Right | BoundParts.Bottom;
                }
                else if (_operation == InteractiveOperation.ResizeBottom)
                {
                    _variableBoundParts = BoundParts.Bottom | BoundParts.Height;
                }
                else if (_operation == InteractiveOperation.ResizeBottomLeft)
                {
                    _variableBoundParts = BoundParts.Left | BoundParts.Bottom | BoundParts.Width | BoundParts.Height;
                }
                else if (_operation == InteractiveOperation.ResizeLeft)
                {
                    _variableBoundParts = BoundParts.Left | BoundParts.Width;
                }
                else if (_operation == InteractiveOperation.ResizeTopLeft)
                {
                    _variableBoundParts = BoundParts.Left | BoundParts.Top | BoundParts.Width | BoundParts.Height;
                }
                else if (_operation == InteractiveOperation.ResizeTop)
                {
                    _variableBoundParts = BoundParts.Top | BoundParts.Height;
                }
                else if (_operation == InteractiveOperation.ResizeTopRight)
                {
                    _variableBoundParts = BoundParts.Top | BoundParts.Right | BoundParts.Width | BoundParts.Height;
                }
                else if (_operation == InteractiveOperation.ResizeRight)
                {
                    _variableBoundParts = BoundParts.Right | BoundParts.Width;
                }
                else if (_operation == InteractiveOperation.ResizeBottomRight)
                {
                    _variableBoundParts = BoundParts.Right | BoundParts.Bottom | BoundParts.Width | BoundParts.Height;

                }
            }

            Collection<ISnap> result = null;

            DataObjectTreeNode node;
            // With no models or several, the walk starts from a fresh node with no model, built on
            // the model root's tree node; a single model uses its tree node, or a fresh node
            // around it when it is not yet in the tree.
            if (models == null || models.Count != 1)
            {
                // We're treating the root as the "initial" node
                node = new DataObjectTreeNode(null, null, null, _services.Tree.Find(_services.ModelRoot));
            }
            else
            {
                DataObject first = models.First();
                node = _services.Tree.Find(first) ?? new DataObjectTreeNode(null, first, null, _services.Tree.Find(_services.ModelRoot));
            }

            // Unconditional providers are asked first, then the providers of each conditional
            // group whose condition holds at this moment, so the snaps follow that order.
            for (int i = 0; i < _allProviders.Count; i++)
            {
                AddSnap(_allProviders[i], node, unconstraintedNewBounds, mousePosition, models, _services.Tree.Find, ref result);
            }

            for (int i = 0; i < _conditionalProviders.Count; i++)
            {
                SnapConditionalProviders conditional = _conditionalProviders[i];
                if (conditional.ConditionHolds)
                {
                    foreach (ISnapProvider provider in conditional.Providers)
                    {
                        AddSnap(provider, node, unconstraintedNewBounds, mousePosition, models, _services.Tree.Find, ref result);
                    }
                }
            }

            return result;
        }

        private void AddSnap(ISnapProvider provider, DataObjectTreeNode node, Bounds unconstraintedNewBounds, Point mousePosition, HashSet<DataObject> models, Func<DataObject, DataObjectTreeNode> toNode, ref Collection<ISnap> result)
        {
            // Two or more models use TryInitializeForMultiple; null, zero or one model use
            // TryInitialize. A null snap means the provider declined.
            ISnap snap = models != null && models.Count > 1
                ? provider.TryInitializeForMultiple(node, _variableBoundParts, unconstraintedNewBounds, mousePosition, models, toNode)
                : provider.TryInitialize(node, _variableBoundParts, unconstraintedNewBounds, mousePosition);

            if (snap != null)
            {
                // The collection is created only on the first non-null snap, so LoadSnaps returns
                // null when every provider declines.
                if (result == null)
                {
                    result = new Collection<ISnap>();
                    result.Add(snap);
                }
                else
                {
                    result.Add(snap);
                }
            }
        }

        /// <summary>
        /// Replaces each auto-sized dimension with the element's current size from the tree,
        /// truncated to int (a rendered width of 120.7 becomes 120), and returns bounds with both
        /// auto flags off; bounds with neither flag come back unchanged.
        /// </summary>
        [SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator")]
        public virtual Bounds RemoveAutosizeFromBounds(DataObject element, Bounds bounds)
        {
            bool autoWidth = bounds.AutoWidth;
            bool autoHeight = bounds.AutoHeight;

            if (autoHeight || autoWidth)
            {
                Rect bndsFromAutoSize = _services.Tree.GetBounds(element);

                int h = bounds.Height;
                int w = bounds.Width;

                if (autoHeight)
                {
                    h = (int)bndsFromAutoSize.Height;
                }

                if (autoWidth)
                {
                    w = (int)bndsFromAutoSize.Width;
                }

                // Rebuild, we need to do this to flip AutoHeight AutoWidth flags off
                // This also keeps minwidth, minheight constraints in place
                // If given height is out of bounds it will be clipped
                bounds = Bounds.Create(
                    bounds.Left, bounds.Top, w, h,
                    bounds.MinWidth, bounds.MaxWidth, bounds.MinHeight, bounds.MaxHeight,
                    false, false
                    );
            }

            return bounds;
        }

        /// <summary>
        /// Reverses RemoveAutosizeFromBounds after an edit: for each dimension auto-sized in
        /// originalBounds, the original size replaces the edited one and the flag comes back on.
        /// With an original AutoWidth of width 80 and a new width of 100, the result has width 80
        /// and AutoWidth set; min and max limits come from originalBounds, position from newBounds.
        /// </summary>
        [SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator")]
        public virtual Bounds AddAutosizeToBounds(DataObject element, Bounds newBounds, Bounds originalBounds)
        {
            bool autoWidth = originalBounds.AutoWidth;
            bool autoHeight = originalBounds.AutoHeight;

            if (autoWidth || autoHeight)
            {
                // Rebuild, we need to do this to flip AutoHeight AutoWidth flags on
                // This also keeps minwidth, minheight constraints in place
                // If given height is out of bounds it will be clipped
                newBounds = Bounds.Create(
                    newBounds.Left, newBounds.Top, originalBounds.AutoWidth ? originalBounds.Width : newBounds.Width, originalBounds.AutoHeight ? originalBounds.Height : newBounds.Height,
                    originalBounds.MinWidth, originalBounds.MaxWidth, originalBounds.MinHeight, originalBounds.MaxHeight,
                    autoWidth, autoHeight
                    );
            }

            return newBounds;
        }
    }
}
