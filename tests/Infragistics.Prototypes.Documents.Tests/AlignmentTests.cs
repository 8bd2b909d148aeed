/*
 * Exercises SnapOperationRepository and SnapOperation.Apply with do-nothing rules as owner keys:
 * operations from two rules are stored, what is kept is read per rule and per target, and the kept
 * operations are applied to bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Model.Primitives;
using Xunit;
using DataObject = Infragistics.Models.Data.DataObject;

namespace Infragistics.Prototypes.Documents.Tests
{
    // The snapping rules of the designers (020 Services.Alignment): the snap operations kept for an
    // update and what they do to the proposed bounds. (The rules that visit the designer tree take
    // DataObjectTreeNode, a WPF element holder that Mono can't load.)
    public class AlignmentTests
    {
        /// <summary>
        /// Every member is empty; only the instance's identity matters, as the key operations are
        /// stored under.
        /// </summary>
        private sealed class Rule : ISnap
        {
            public void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor) { }
            public void CollectOperations(ISnapOperationRepository repository) { }
            public void Plot(ICollection<ISnapOperation> operations, Bounds computedNewBounds, ISnapCanvas canvas) { }
            public void CommitOperations(ICollection<ISnapOperation> operations, Bounds computedNewBounds, Func<DataObject, DataObjectTreeNode> nodeResolver) { }
        }

        [Fact]
        public void HigherPrioritySnapsReplaceLowerOnesAndMoveTheEdges()
        {
            var repository = new SnapOperationRepository();
            ISnap sides = new Rule(), padding = new Rule();
            // After these three stores, only padding's X operation remains and sides has none, as
            // the asserts below check.
            repository.StoreOperation(sides, new SnapOperation(SnapOperation.Target.Left, 100, 1));
            repository.StoreOperation(padding, new SnapOperation(SnapOperation.Target.X, 20, 3, 1));
            repository.StoreOperation(sides, new SnapOperation(SnapOperation.Target.Right, 500, 1));

            var kept = repository.GetAllOperations().ToList();
            Assert.Single(kept);
            Assert.Null(repository.GetOperationsOfSnap(sides));
            Assert.Single(repository.GetOperationsOfSnap(padding));

            // The X snap moves left from 23 to 20 and keeps width 50, so right becomes 70.
            Bounds moved = kept[0].Apply(Bounds.Create(23, 40, 50, 60));
            Assert.Equal(20, moved.Left);
            Assert.Equal(50, moved.Width);
            // A Left snap moves only the left edge: 20 goes to 10 while right stays 70, so width
            // grows to 60.
            Bounds leftEdge = new SnapOperation(SnapOperation.Target.Left, 10, 0).Apply(moved);
            Assert.Equal(10, leftEdge.Left);
            Assert.Equal(70, leftEdge.Right);
        }

        [Fact]
        public void AStoreAfterReadingTheGroupsStillKeepsTheOperation()
        {
            var repository = new SnapOperationRepository();
            ISnap sides = new Rule();
            // The first read finds no Left group; a store after that read must still show up in a
            // later read.
            Assert.Null(repository.GetAtomicOperationsGroupedByTarget()[(int)SnapOperation.Target.Left]);

            repository.StoreOperation(sides, new SnapOperation(SnapOperation.Target.Left, 100, 1));

            Assert.False(repository.IsEmpty);
            Assert.Single(repository.GetOperationsOfSnap(sides));
            Assert.Single(repository.GetAtomicOperationsGroupedByTarget()[(int)SnapOperation.Target.Left]);
        }
    }
}
