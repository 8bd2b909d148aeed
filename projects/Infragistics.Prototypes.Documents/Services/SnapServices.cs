/*
 * Constrains the bounds a user produces while moving or resizing one or more models so that they
 * snap to nearby elements, and returns the corrected bounds together with visual guides.
 * ConstrainBoundsUpdate drives the whole process. LoadSnaps asks every unconditional provider, and
 * every conditional provider whose condition holds, for a snap; ProcessSnaps shows each snap the
 * visible tree nodes and gathers their proposed operations; FilterResults prunes conflicting
 * operations; ApplyResults folds the survivors into the bounds; and PlotResults draws them. The
 * instance keeps the last interactive operation, and the bound parts it varies, between calls.
 */
using System.Windows;

namespace Infragistics.Prototypes.Documents.Services
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Documents.Services.Alignment;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Controls.Design;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Controls;
    using System.Linq;
    using System.Windows.Controls;

    /// <summary>
    /// Represents an object the provides snapping services.
    /// </summary>
    public class SnapServices : ISnapServices
    {
        #region Constants and Fields

        /// <summary>
        /// Providers consulted on every update; the Providers property hands out this same
        /// collection, so callers add or remove providers on it directly.
        /// </summary>
        private readonly Collection<ISnapProvider> _allProviders;
        /// <summary>
        /// Groups of providers that LoadSnaps consults only while their ConditionHolds is true at
        /// the time of the update.
        /// </summary>
        private readonly Collection<SnapConditionalProviders> _conditionalProviders;
        private readonly DesignerServices _services;
        /// <summary>
        /// Last operation seen by LoadSnaps; _variableBoundParts is recomputed only when an
        /// incoming operation differs from this value.
        /// </summary>
        private InteractiveOperation _operation;
        /// <summary>
        /// Edges and dimensions the current operation changes, passed to every provider when it
        /// initializes a snap.
        /// </summary>
        private BoundParts _variableBoundParts;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SnapServices"/> class.
        /// </summary>
        /// <param name="services">The services container.</param>
        public SnapServices(DesignerServices services)
        {
            this._services = services;
            // Starting from None means the first call with any other operation triggers the
            // bound-part mapping in LoadSnaps.
            this._operation = InteractiveOperation.None;
            this._variableBoundParts = BoundParts.None;
            this._allProviders = new Collection<ISnapProvider>();
            this._conditionalProviders = new Collection<SnapConditionalProviders>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the collection of currently installed providers which are set to be constantly in use.
        /// </summary>
        public ICollection<ISnapProvider> Providers
        {
            get
            {
                // Returns the live collection rather than a copy, so changes take effect on the
                // next ConstrainBoundsUpdate, which rereads it.
                return this._allProviders;
            }
        }

        /// <summary>
        /// Gets the collection of currently installed <see cref="SnapConditionalProviders"/>.
        /// </summary>
        public ICollection<SnapConditionalProviders> ConditionalProviders
        {
            get
            {
                // Also the live collection; LoadSnaps walks it on every update.
                return this._conditionalProviders;
            }
        }
        #endregion

        /// <summary>
        /// Applies all existing constraints to a given bound modifier for given iteractive element.
        /// </summary>
        /// <param name="models">The <see cref="DataObject"/> which is bound to the interacted with element.</param>
        /// <param name="unconstraintedNewBounds">The unconstrainted modified bounds that reflects the interactive operation that the user is attempting.</param>
        /// <param name="operation">The interactive operation that the user is attempting.</param>
        /// <param name="mousePosition">Position of the mouse when the change in bounds was detected.</param>
        /// <returns>The constrained bounds that result from applying all current constraints.</returns>
        /// <remarks>
        /// If the given bounds are already constrained correctly they will be returned without any changes.
        /// </remarks>
        public AppliedSnapResult ConstrainBoundsUpdate(HashSet<DataObject> models, Bounds unconstraintedNewBounds, InteractiveOperation operation, Point mousePosition)
        {
            // A null collection means no provider produced a snap, and the method falls through to
            // return null.
            Collection<ISnap> snaps = this.LoadSnaps(models, operation, unconstraintedNewBounds, mousePosition);
            if (snaps != null)
            {
                SnapOperationRepository repository = this.ProcessSnaps(snaps, models);
                // When no snap proposed an operation, null is returned rather than an unchanged
                // result, so callers must read null as "no constraint applies".
                if (!repository.IsEmpty)
                {
                    // Filtering has to come before ApplyResults and PlotResults, because both of
                    // them walk whatever operations remain in the repository.
                    FilterResults(repository);

                    AppliedSnapResult result = new AppliedSnapResult
                    {
                        ConstrainedBounds = ApplyResults(unconstraintedNewBounds, repository),
                        AppliedOperations = repository,
                    };

                    // Guides are plotted against the constrained bounds rather than the raw ones,
                    // so they line up with where the element actually ends up.
                    result.VisualIndicators = this.PlotResults(repository, result.ConstrainedBounds);

                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks if the given element is Autosized and if so empowers the new bounds for that direction(s) with the old bounds values.
        /// </summary>
        /// <param name="element">The <see cref="DataObject"/> which is to be checked for Autosize properties.</param>
        /// <param name="newBounds">The model associated bounds values which has yet to empower.</param>
        /// <param name="originalBounds">The model associated bounds values prior to the change.</param>
        /// <returns>Bounds values modified to account for Autosize properties and without the Autosize properties set.</returns>
        public virtual Bounds AddAutosizeToBounds(DataObject element, Bounds newBounds, Bounds originalBounds)
        {
            // Autosize flags are read only from the original bounds; any flags on newBounds are
            // ignored.
            var isAutosizedWidth = originalBounds.AutoWidth;
            var isAutosizedHeight = originalBounds.AutoHeight;

            if (isAutosizedWidth || isAutosizedHeight)
            {
                // Example: the original is 100x40 with AutoWidth and the new bounds are 130x60 at
                // (10,20); the result is 100x60 at (10,20) with AutoWidth set and AutoHeight
                // clear. Min and max limits in this branch come from the original bounds.
                newBounds = Bounds.Create(
                      newBounds.Left
                    , newBounds.Top
                    , originalBounds.AutoWidth ? originalBounds.Width : newBounds.Width
                    , originalBounds.AutoHeight ? originalBounds.Height : newBounds.Height
                    , originalBounds.MinWidth
                    , originalBounds.MaxWidth
                    , originalBounds.MinHeight
                    , originalBounds.MaxHeight
                    , isAutosizedWidth
                    , isAutosizedHeight
                    );
            }

            // Without autosize flags on the original, newBounds is returned untouched, including
            // its own limits and flags.
            return newBounds;
        }

        /// <summary>
        /// Hands each snap in the repository only the operations that snap produced, along with the
        /// final bounds and the tree lookup, so each snap finalizes its own changes. Pass it the
        /// AppliedOperations of an AppliedSnapResult.
        /// </summary>
        public void CommitOperations(SnapOperationRepository appliedOperations, Bounds newBounds)
        {
            foreach (var snap in appliedOperations.GetSnaps())
            {
                snap.CommitOperations(appliedOperations.GetOperationsOfSnap(snap), newBounds, this._services.Tree.Find);
            }
        }

        /// <summary>
        /// Adjusts the given bounds so that they are relative to the parent node of the given element.
        /// </summary>
        /// <param name="element">The element which will be checked for a parent.</param>
        /// <param name="newBounds">The bounds that will be adjusted.</param>
        /// <returns>The bounds after adjustments needed for parent relation where made.</returns>
        public virtual Bounds AdjustToParent(IInteractiveSnapElement element, Bounds newBounds)
        {
            // The parent is null when the element has zero or several affected models; in that
            // case the bounds pass through unchanged.
            var parent = this.GetParent(element);
            if (parent == null)
            {
                return newBounds;
            }

            // Parent coordinates are truncated to int before Move. For a parent at (12.7, 30.2),
            // Move receives 12 and 30.
            return newBounds.Move((int)parent.Bounds.Left, (int)parent.Bounds.Top);
        }

        /// <summary>
        /// Checks if the given element is Autosized and if so acounts in the bounds for them by subtracting them.
        /// </summary>
        /// <param name="element">The <see cref="DataObject"/> which is to be checked for Autosize properties.</param>
        /// <param name="bounds">The model associated bounds values which has yet to be modified for Autosize.</param>
        /// <returns>Bounds values modified to account for Autosize properties and without the Autosize properties set.</returns>
        /// <remarks>
        /// As there are multiple operations on the same object there maybe multiple calls to this function with already adjusted bounds.
        /// If the bounds are already adjusted for Autosize they are returned unchanged.
        /// </remarks>
        public virtual Bounds RemoveAutosizeFromBounds(DataObject element, Bounds bounds)
        {
            // Only the incoming flags decide. Because this method clears them, a second call on
            // its own result returns the bounds as they are.
            var isAutosizedWidth = bounds.AutoWidth;
            var isAutosizedHeight = bounds.AutoHeight;

            if (isAutosizedHeight || isAutosizedWidth)
            {
                // The tree's cached bounds supply the measured size for each autosized dimension.
                var cachedBounds = this._services.Tree.GetBounds(element);

                var height = bounds.Height;
                var width = bounds.Width;

                if (isAutosizedHeight)
                {
                    // Example: bounds 100x0 with AutoHeight and a cached height of 37.9 yield
                    // 100x37 with both flags cleared.
                    height = (int)cachedBounds.Height;
                }

                if (isAutosizedWidth)
                {
                    width = (int)cachedBounds.Width;
                }

                bounds = Bounds.Create(
                      bounds.Left
                    , bounds.Top
                    , width
                    , height
                    , bounds.MinWidth
                    , bounds.MaxWidth
                    , bounds.MinHeight
                    , bounds.MaxHeight
                    , false
                    , false
                    );
            }

            return bounds;
        }

        /// <summary>
        /// Resolves the node that the element's bounds are relative to. With no affected models it
        /// is the target root; with exactly one model it is that model's tree parent, or the target
        /// root if the model is not in the tree; for an empty or multi-model set it is null.
        /// </summary>
        protected DataObjectTreeNode GetParent(IInteractiveSnapElement element)
        {
            DataObjectTreeNode result = null;

            if (element.AffectedModels == null)
            {
                result = this._services.Tree.Find(this._services.ModelTargetRoot);
            }
            else
            {
                var affectedModel = element.AffectedModels.Count == 1 ? element.AffectedModels.First() : null;
                if (affectedModel != null)
                {
                    var node = this._services.Tree.Find(affectedModel);
                    result = node != null ? node.Parent : this._services.Tree.Find(this._services.ModelTargetRoot);
                }
            }

            return result;
        }

        /// <summary>
        /// Hook called once per update, after the candidate nodes are gathered and before any node
        /// is shown to the snaps; it does nothing here.
        /// </summary>
        protected virtual void BeforeProcessingSnaps(Collection<ISnap> snaps)
        {
        }

        /// <summary>
        /// Hook that maps a tree node to the node the snaps should see. It is applied to the
        /// context node in LoadSnaps and to each visited node in ProcessSnaps, and is the identity
        /// here.
        /// </summary>
        protected virtual DataObjectTreeNode GetNodeForSnaps(DataObjectTreeNode node)
        {
            return node;
        }

        /// <summary>
        /// Ignores nodes whose model is being interacted with, so an element is not compared with
        /// itself; a null set visits every node.
        /// </summary>
        protected virtual DataObjectTree.VisitingCriteria ConsiderModelForSnaps(DataObjectTreeNode node, HashSet<DataObject> snapModels)
        {
            if (snapModels == null || !snapModels.Contains(node.Model))
            {
                return DataObjectTree.VisitingCriteria.Visit;
            }

            return DataObjectTree.VisitingCriteria.Ignore;
        }

        /// <summary>
        /// Prunes the repository in two passes so that each target type keeps one winning value.
        /// The first pass keeps, within each atomic group keyed by target type, only the
        /// smallest-magnitude operations that agree in value. The second pass either drops each
        /// operation block whole on a conflict, or accepts it and evicts weaker operations from the
        /// buckets it touches.
        /// </summary>
        private static void FilterResults(SnapOperationRepository repository)
        {
            Collection<SnapOperation>[] groupedOperations = repository.GetAtomicOperationsGroupedByTarget();
            // Indexed like groupedOperations by the integer value of a target type; slots for
            // missing or empty groups stay 0.
            var magnitudes = new double[groupedOperations.Length];
            var values = new int[groupedOperations.Length];

            for (int i = 0; i < groupedOperations.Length; i++)
            {
                if (groupedOperations[i] != null)
                {
                    Collection<SnapOperation> group = groupedOperations[i];
                    SnapOperation snapOperation = null;
                    // o counts the entries kept so far, which always sit at the front of the
                    // group.
                    int o = 0;
                    while (o < group.Count)
                    {
                        SnapOperation operation = group[o];
                        if (snapOperation == null)
                        {
                            snapOperation = operation;
                            o = 1;
                        }
                        else if (snapOperation.Magnitude > operation.Magnitude)
                        {
                            // Example: magnitudes 3, 1, 1, 2 with values 10, 20, 25, 40. The 3 is
                            // kept; the first 1 removes it and resets o, then is revisited and
                            // kept; the 1 with value 25 and the 2 are removed. Only magnitude 1,
                            // value 20 remains.
                            for (int c = 0; c < o; c++)
                            {
                                repository.RemoveOperation(group[0]);
                                group.RemoveAt(0);
                            }

                            // Resetting to 0 makes the loop revisit the new best at index 0, where
                            // it matches itself and is counted as kept.
                            o = 0;
                            snapOperation = operation;
                        }
                        else if (snapOperation.Magnitude < operation.Magnitude)
                        {
                            repository.RemoveOperation(operation);
                            group.RemoveAt(o);
                        }
                        else if (operation.TargetValue != snapOperation.TargetValue)
                        {
                            // An equal magnitude with a different value would pull the same target
                            // two ways, so the later operation is dropped.
                            repository.RemoveOperation(operation);
                            group.RemoveAt(o);
                        }
                        else
                        {
                            ++o;
                        }
                    }

                    // An empty group leaves snapOperation null, and its slots stay at 0.
                    if (snapOperation != null)
                    {
                        magnitudes[i] = snapOperation.Magnitude;
                        values[i] = snapOperation.TargetValue;
                    }
                }
            }

            // Blocks stand or fall together: a losing block is removed whole, so blocks are judged
            // only after the atomic winners are known.
            var operationBlocks = repository.GetOperationsBlocks();
            if (operationBlocks != null)
            {
                foreach (var operationsBlock in operationBlocks)
                {
                    var hasOperations = false;
                    foreach (var operation in operationsBlock.Operations)
                    {
                        // TargetType doubles as the index into groupedOperations, magnitudes and
                        // values.
                        var index = (int)operation.TargetType;
                        if (groupedOperations[index] == null)
                        {
                            continue;
                        }

                        // Missing or emptied buckets impose no constraint, so their 0 or infinite
                        // magnitudes are never compared here.
                        if (groupedOperations[index].Count == 0)
                        {
                            continue;
                        }

                        // A block loses if any of its operations is farther than the current
                        // winner for that target, or equally far but toward another value.
                        if (operation.Magnitude > magnitudes[index] ||
                            operation.Magnitude == magnitudes[index] && operation.TargetValue != values[index])
                        {
                            hasOperations = true;
                            repository.RemoveOperation(operationsBlock);
                            break;
                        }
                    }

                    if (!hasOperations)
                    {
                        // In an accepted block, every operation is at least as close as its
                        // target's winner and agrees with it when equal. Each operation therefore
                        // either joins that bucket or displaces it.
                        foreach (var operation in operationsBlock.Operations)
                        {
                            var index = (int)operation.TargetType;
                            if (groupedOperations[index] == null)
                            {
                                groupedOperations[index] = new Collection<SnapOperation>();
                            }
                            else if (magnitudes[index] > operation.Magnitude)
                            {
                                // The block is strictly closer for this target, so everything in
                                // the bucket is evicted.
                                var operationsBucket = groupedOperations[index];
                                while (operationsBucket.Count > 0)
                                {
                                    var removedOperation = operationsBucket[operationsBucket.Count - 1];
                                    operationsBucket.RemoveAt(operationsBucket.Count - 1);

                                    // An atomic loser is removed alone; a loser from another block
                                    // takes that whole block down, pulling its other operations
                                    // from their buckets too.
                                    if (removedOperation.ParentBlock == null)
                                    {
                                        repository.RemoveOperation(removedOperation);
                                    }
                                    else
                                    {
                                        foreach (var previousMagnitudeOperation in removedOperation.ParentBlock.Operations)
                                        {
                                            var idx = (int)previousMagnitudeOperation.TargetType;
                                            var operationsInIndex = groupedOperations[idx];
                                            for (int i = operationsInIndex.Count - 1; i >= 0; i--)
                                            {
                                                if (operationsInIndex[i] == previousMagnitudeOperation)
                                                {
                                                    operationsInIndex.RemoveAt(i);
                                                    break;
                                                }
                                            }

                                            if (operationsInIndex.Count == 0)
                                            {
                                                // A bucket emptied this way gets an infinite
                                                // magnitude, leaving nothing for a later operation
                                                // on that target to beat.
                                                magnitudes[idx] = double.PositiveInfinity;
                                            }
                                        }

                                        repository.RemoveOperation(removedOperation.ParentBlock);
                                    }
                                }
                            }

                            // Example: Left holds an atomic operation of magnitude 4, value 100,
                            // and Top has no group. A block with Left 2/90 and Top 1/50 passes the
                            // check and evicts the atomic Left operation, leaving Left at 2/90 and
                            // Top at 1/50.
                            groupedOperations[index].Add(operation);
                            magnitudes[index] = operation.Magnitude;
                            values[index] = operation.TargetValue;
                        }
                    }
                }
            }
        }

        private static Bounds ApplyResults(Bounds unconstraintedBounds, SnapOperationRepository repository)
        {
            Bounds result = unconstraintedBounds;

            // Each surviving operation receives the bounds produced by the previous one, so the
            // order of GetAllOperations decides the sequence.
            foreach (ISnapOperation operation in repository.GetAllOperations())
            {
                result = operation.Apply(result);
            }

            return result;
        }

        private SnapCanvas PlotResults(SnapOperationRepository repository, Bounds newBounds)
        {
            // The canvas is built at the current zoom so the guides scale with the view.
            var canvas = new SnapCanvas(this._services.ViewportServices.Zoom);

            foreach (ISnap snap in repository.GetSnaps())
            {
                snap.Plot(repository.GetOperationsOfSnap(snap), newBounds, canvas);
            }

            // Called once, after every snap has plotted.
            canvas.WrapUpVisuals(newBounds);

            return canvas;
        }

        private SnapOperationRepository ProcessSnaps(Collection<ISnap> snaps, HashSet<DataObject> models)
        {
            var viewport = this._services.ViewportServices.Viewport;

            // The walk starts at the tree node of the last entry in RootModels.
            var rootModel = this._services.Tree.Find(this._services.ModelServices.RootModels[this._services.ModelServices.RootModels.Count - 1]);
            var nodes = this._services.Tree.GetNodes(n => this.ConsiderModelForSnaps(n, models), rootModel);

            this.BeforeProcessingSnaps(snaps);

            foreach (var child in nodes)
            {
                var node = this.GetNodeForSnaps(child);
                // Only nodes whose bounds overlap the viewport are offered to the snaps, so
                // off-screen elements never attract.
                if (viewport.OverlapsWith(node.Bounds))
                {
                    for (int i = 0; i < snaps.Count; i++)
                    {
                        // Every snap sees every qualifying node, in the order GetNodes yields
                        // them.
                        snaps[i].SiblingOrAncestorVisited(node);
                    }
                }
            }

            var appliedOperations = new SnapOperationRepository();

            // Operations are collected only after all nodes have been visited, and all snaps share
            // one repository.
            for (int i = 0; i < snaps.Count; i++)
            {
                snaps[i].CollectOperations(appliedOperations);
            }

            return appliedOperations;
        }

        private Collection<ISnap> LoadSnaps(HashSet<DataObject> models, InteractiveOperation operation, Bounds unconstraintedNewBounds, Point mousePosition)
        {
            // The mapping is cached per operation, so repeated calls during one drag skip it.
            // Operations not listed below map to BoundParts.None.
            if (this._operation != operation)
            {
                this._operation = operation;
                this._variableBoundParts = BoundParts.None;

                if (this._operation == InteractiveOperation.Translating)
                {
                    this._variableBoundParts = BoundParts.Left 
                                             | BoundParts.Top 
                                             | BoundParts.Right 
                                             | BoundParts.Bottom;
                }
                else if (this._operation == InteractiveOperation.ResizingTop)
                {
                    this._variableBoundParts = BoundParts.Top 
                                             | BoundParts.Bottom;
                }
                else if (this._operation == InteractiveOperation.ResizingLeft)
                {
                    this._variableBoundParts = BoundParts.Left 
                                             | BoundParts.Right;
                }
                else if (this._operation == InteractiveOperation.ResizingBottomResizingHeight)
                {
                    this._variableBoundParts = BoundParts.Bottom 
                                             | BoundParts.Height;
                }
                else if (this._operation == InteractiveOperation.ResizingBottomLeftResizingHeightWidth)
                {
                    this._variableBoundParts = BoundParts.Left 
                                             | BoundParts.Bottom 
                                             | BoundParts.Width 
                                             | BoundParts.Height;
                }
                else if (this._operation == InteractiveOperation.ResizingLeftResizingWidth)
                {
                    this._variableBoundParts = BoundParts.Left 
                                             | BoundParts.Width;
                }
                else if (this._operation == InteractiveOperation.ResizingTopLeftResizingHeightWidth)
                {
                    this._variableBoundParts = BoundParts.Left 
                                             | BoundParts.Top 
                                             | BoundParts.Width 
                                             | BoundParts.Height;
                }
                else if (this._operation == InteractiveOperation.ResizingTopResizingHeight)
                {
                    this._variableBoundParts = BoundParts.Top 
                                             | BoundParts.Height;
                }
                else if (this._operation == InteractiveOperation.ResizingTopRightResizingHeightWidth)
                {
                    this._variableBoundParts = BoundParts.Top 
                                             | BoundParts.Right 
                                             | BoundParts.Width 
                                             | BoundParts.Height;
                }
                else if (this._operation == InteractiveOperation.ResizingRightResizingWidth)
                {
                    this._variableBoundParts = BoundParts.Right 
                                             | BoundParts.Width;
                }
                else if (this._operation == InteractiveOperation.ResizingBottomRightResizingHeightWidth)
                {
                    this._variableBoundParts = BoundParts.Right 
                                             | BoundParts.Bottom 
                                             | BoundParts.Width 
                                             | BoundParts.Height;
                }
            }

            Collection<ISnap> result = null;

            DataObjectTreeNode contextModelNode = null;
            // Null, zero or several models get a synthetic node without a model; its last argument
            // is the target root node.
            if (models == null || models.Count != 1)
            {
                contextModelNode = new DataObjectTreeNode(
                        null,
                        null,
                        null,
                        this._services.Tree.Find(this._services.ModelTargetRoot));
            }
            else
            {
                var model = models.First();
                // A single model that is not in the tree gets a synthetic node that carries it.
                contextModelNode = this._services.Tree.Find(model) ?? new DataObjectTreeNode(
                        null,
                        model,
                        null,
                        this._services.Tree.Find(this._services.ModelTargetRoot));
            }

            // The same GetNodeForSnaps hook is applied here as to the nodes visited later, so
            // providers and visits see nodes the same way.
            DataObjectTreeNode contextNode = this.GetNodeForSnaps(contextModelNode);

            // Unconditional providers are asked first and conditional groups second, in list
            // order, which fixes the order of snaps in the result.
            for (int i = 0; i < this._allProviders.Count; i++)
            {
                this.AddSnap(this._allProviders[i], contextNode, unconstraintedNewBounds, mousePosition, models, this._services.Tree.Find, ref result);
            }

            for (int i = 0; i < this._conditionalProviders.Count; i++)
            {
                // ConditionHolds is read on every update, so a group can switch on or off between
                // calls.
                if (this._conditionalProviders[i].ConditionHolds)
                {
                    foreach (ISnapProvider provider in this._conditionalProviders[i].Providers)
                    {
                        this.AddSnap(provider, contextNode, unconstraintedNewBounds, mousePosition, models, this._services.Tree.Find, ref result);
                    }
                }
            }

            return result;
        }

        private void AddSnap(ISnapProvider provider, DataObjectTreeNode node, Bounds unconstraintedNewBounds, Point mousePosition, HashSet<DataObject> models, Func<DataObject, DataObjectTreeNode> toNode, ref Collection<ISnap> result)
        {
            // More than one model uses the multi-selection initializer with the model set and node
            // lookup; null, zero or one model uses the single form.
            ISnap snap = (models != null && models.Count > 1)
                       ? provider.TryInitializeForMultiple(node, this._variableBoundParts, unconstraintedNewBounds, mousePosition, models, toNode)
                       : provider.TryInitialize(node, this._variableBoundParts, unconstraintedNewBounds, mousePosition);

            if (snap != null)
            {
                // The list is created lazily, so a null result tells ConstrainBoundsUpdate that no
                // snap applies.
                if (result == null)
                {
                    result = new Collection<ISnap> { snap };
                }
                else
                {
                    result.Add(snap);
                }
            }
        }
    }
}
