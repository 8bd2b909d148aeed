/*
 * Snaps a moving element so its centre lines up with the centre of its parent container,
 * horizontally, vertically or both. TryInitialize creates a Snap only for one exact combination of
 * update flags. The Snap's CollectOperations tests each axis against a two-unit tolerance and
 * stores an Operation tagged with the centre line to draw. Plot later replays those Operations
 * onto a ContainerSingleElementCenteringVisual.
 */
using System.Collections.Generic;
using System.Windows;using Infragistics.Prototypes;


using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Documents.Services;

namespace Infragistics.Prototypes.Documents.Views.Services.Alignment
{
	public class ContainerSingleElementCentering : SnapProviderBase
	{
		public const int Tolerance = 2;
		private const BoundParts Acceptance = BoundParts.HorizontalMovement | BoundParts.VerticalMovement;

		public override ISnap TryInitialize(Documents.Services.DataObjectTreeNode elementBeingUpdated, Documents.Services.BoundParts boundsPartsBeingUpdated, Model.Primitives.Bounds unconstrainedBounds, Point mousePosition)
		{
			// This is an equality test, not a bit test, so any update with more or fewer flags
			// than these two gets no snap (null).
			return boundsPartsBeingUpdated == (BoundParts.HorizontalMovement | BoundParts.VerticalMovement)
				? new Snap(elementBeingUpdated, unconstrainedBounds)
				: null;
		}

		private class Snap : SnapBase
		{
			public Snap(Documents.Services.DataObjectTreeNode targetNode, Model.Primitives.Bounds unconstrainedBounds)
				: base(targetNode, unconstrainedBounds)
			{
			}

			public override void Plot(ICollection<ISnapOperation> operations, Model.Primitives.Bounds computedNewBounds, ISnapCanvas helper)
			{
				if (operations.Count == 0)
					return;

				// The visual receives the bounds after snapping, so the centre lines are drawn
				// where the element ends up.
				var visual = new ContainerSingleElementCenteringVisual(computedNewBounds, this.TargetNode.Parent.Bounds, helper);

				// foreach casts each item to Operation, so every stored operation must be this
				// class's Operation.
				foreach (Operation operation in operations)
				{
					operation.Dump(visual);
				}
			}

			protected override void CollectOperations()
			{
				Rect containerRect = this.TargetNode.Parent.Bounds;

				// The container's offset is never added, so the element's Left and Top are
				// compared as positions inside the parent.
				double lookedForHorzCenter = containerRect.Width / 2;
				double lookedForVertCenter = containerRect.Height / 2;
				int targetCenterWidth = this.UnconstrainedBounds.Width / 2;
				int targetCenterHeight = this.UnconstrainedBounds.Height / 2;

				// vertDistance is the horizontal gap between the two centres, named after the
				// vertical line drawn for it. Example: container width 200, Left 74, width 50
				// gives half width 25 and |74 + 25 − 100| = 1, within tolerance, so X snaps to 100
				// − 25 = 75.
				double vertDistance = System.Math.Abs(this.UnconstrainedBounds.Left + targetCenterWidth - lookedForHorzCenter);
				double horzDistance = System.Math.Abs(this.UnconstrainedBounds.Top + targetCenterHeight - lookedForVertCenter);

				if (vertDistance <= Tolerance)
				{
					base.StoreOperation(new Operation(SnapOperation.Target.X, ((int)lookedForHorzCenter - targetCenterWidth), vertDistance).PlotVertical());
				}

				if (horzDistance <= Tolerance)
				{
					base.StoreOperation(new Operation(SnapOperation.Target.Y, (int)lookedForVertCenter - targetCenterHeight, horzDistance).PlotHorizontal());
				}
			}
		}

		class Operation : SnapOperation
		{
			private System.Action<ContainerSingleElementCenteringVisual> _action;

			public Operation(Target targetType, int targetValue, double magnitude)
				: base(targetType, targetValue, magnitude)
			{
			}

			public void Dump(ContainerSingleElementCenteringVisual visual)
			{
				// PlotVertical or PlotHorizontal must be called first, otherwise _action is null
				// and Invoke throws.
				_action.Invoke(visual);
			}

			public Operation PlotVertical()
			{
				_action = DumpVertical;
				return this;
			}

			public Operation PlotHorizontal()
			{
				_action = DumpHorizontal;
				return this;
			}

			private static void DumpHorizontal(ContainerSingleElementCenteringVisual visual)
			{
				visual.AddHorizontalCenter();
			}

			private static void DumpVertical(ContainerSingleElementCenteringVisual visual)
			{
				visual.AddVerticalCenter();
			}
		}
	}
}
