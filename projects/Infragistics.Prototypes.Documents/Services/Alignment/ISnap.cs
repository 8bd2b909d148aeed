using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Services.Alignment
{
    /// <summary>
    /// One snap rule applied to one element update: it visits the element's siblings and
    /// ancestors, collects the operations that would align the element, and then plots or commits
    /// the operations that were chosen.
    /// </summary>
    public interface ISnap
    {
        void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor);

        void CollectOperations(ISnapOperationRepository repository);

        void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas canvas);

        void CommitOperations(ICollection<ISnapOperation> operations, Bounds computedNewBounds, Func<Models.Data.DataObject, DataObjectTreeNode> nodeResolver);
    }
}
