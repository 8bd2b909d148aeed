namespace Infragistics.Prototypes.Documents.Services.Alignment
{
    using System;
    using System.Collections.Generic;
    using Model.Design;
    using Model.Primitives;

    /// <summary>Provides a skeleton implementation of <see cref="ISnap"/> so that the user
    /// has to deal with less state.</summary>
    public abstract class SnapBase : ISnap
    {
        #region Member Variables

        private readonly DataObjectTreeNode _targetNode;
        private readonly Bounds _unconstrainedBounds;
        private ISnapOperationRepository _repository;

        #endregion // Member Variables

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="SnapBase"/> class.</summary>
        /// <param name="targetNode">The target node.</param>
        /// <param name="unconstrainedBounds">The unconstrained bounds of the <see cref="Models.Data.DataObject"/>
        /// that wants to snap.</param>
        protected SnapBase(DataObjectTreeNode targetNode, Bounds unconstrainedBounds)
        {
            _targetNode = targetNode;
            _unconstrainedBounds = unconstrainedBounds;
        }

        #endregion // Constructor

        #region Properties

        /// <summary>Gets the target node.</summary>
        protected DataObjectTreeNode TargetNode
        {
            get { return _targetNode; }
        }

        /// <summary>Gets the unconstrained bounds.</summary>
        protected Bounds UnconstrainedBounds
        {
            get { return _unconstrainedBounds; }
        }

        #endregion // Properties

        #region Public Methods

        /// <summary>Informs the snap that one of its siblings or ancestors has been visited and given the opportunity
        /// to provide child operation.</summary>
        /// <param name="siblingOrAncestor">The sibling or ancestor.</param>
        public virtual void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor)
        {
        }

        #region CommitOperations

        /// <summary>Given a set of operations, commits them to the target element.</summary>
        /// <param name="operations">The operations that are to be used to re-position the <see cref="DataObjectTreeNode"/>
        /// identified by <see cref="TargetNode"/>.</param>
        /// <param name="computedNewBounds">This value is the <see cref="Bounds"/> that result from the repositioning
        /// the <see cref="DataObjectTreeNode"/> identified bys <see cref="TargetNode"/> according to the specified
        /// <paramref name="operations"/>.</param>
        /// <param name="nodeResolver">A resolver mechanism to map <see cref="Models.Data.DataObject"/> to instances of
        /// <see cref="DataObjectTreeNode"/>.</param>
        public virtual void CommitOperations(
            ICollection<ISnapOperation> operations,
            Bounds computedNewBounds,
            Func<Models.Data.DataObject, DataObjectTreeNode> nodeResolver)
        {
        }

        #endregion // CommitOperations

        #region CollectOperations

        /// <inheritdoc/>
        public void CollectOperations(ISnapOperationRepository repository)
        {
            _repository = repository;
            CollectOperations();
        }

        #endregion // CollectOperations

        #region Plot

        /// <summary>Given a set of operations, plots their visual to the user via the provided helper.</summary>
        /// <remarks>This function is called everytime during mouse movement over the document.</remarks>
        /// <param name="operations">The operations that are to be used to re-position the <see cref="DataObjectTreeNode"/>
        /// identified by <see cref="TargetNode"/>.</param>
        /// <param name="computedNewBounds">This value is the <see cref="Bounds"/> that result from the repositioning
        /// the <see cref="DataObjectTreeNode"/> identified bys <see cref="TargetNode"/> according to the specified
        /// <paramref name="operations"/>.</param>
        /// <param name="canvas">The canvas to show snapping visuals.</param>
        public abstract void Plot(
            ICollection<ISnapOperation> operations,
            Bounds computedNewBounds,
            ISnapCanvas canvas);

        #endregion // Plot

        #endregion // Public Methods

        #region Methods

        #region CollectOperations
        protected abstract void CollectOperations();
        #endregion // CollectOperations

        /// <summary>Stores the specified operation in the repository.</summary>
        /// <remarks>Similar to a task, a bit of logic may need to be performed to remove
        /// a completed operation from the repository. That can be done here by checking some state.</remarks>
        /// <param name="operation">The operation that reduced a delta.</param>
        protected void StoreOperation(SnapOperation operation)
        {
            // An operation that would push the element below its minimum size is dropped silently,
            // and the element then moves without this snap.
            if (this.IsValidOperation(operation))
            {
                // Requires that CollectOperations has set the repository first.
                _repository.StoreOperation(this, operation);
            }
        }
        
        /// <summary>Stores the specified operation block in the repository.</summary>
        /// <param name="operationBlock">The operation block.</param>
        protected void StoreOperationBlock(SnapOperationBlock operationBlock)
        {
            if (this.IsValidOperation(operationBlock))
            {
                _repository.StoreOperationBlock(this, operationBlock);
            }
        }

        /// <summary>
        /// Applies the operation to the unconstrained bounds and rejects it only when a non-auto
        /// dimension falls below the model's minimum size.
        /// </summary>
        private bool IsValidOperation(ISnapOperation operation)
        {
            if (_targetNode.Model == null)
            {
                // An element with no model has no design metadata, so every operation is allowed
                // for it.
                return true;
            }

            DesignMetadata designMetadata = MetadataReader.GetDesignMetadata(_targetNode.Model);

            if (designMetadata != null)
            {
                Bounds result = operation.Apply(_unconstrainedBounds);

                // An auto-sized dimension is exempt, so a width of 0 with AutoWidth set still
                // passes.
                if ((result.Width < designMetadata.MinWidth && !result.AutoWidth) ||
                    (result.Height < designMetadata.MinHeight && !result.AutoHeight))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion // Methods
    }
}
