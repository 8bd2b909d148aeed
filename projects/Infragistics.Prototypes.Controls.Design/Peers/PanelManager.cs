/*
 * Handles dragging and dropping elements onto a panel in the designer. CanDrop and ShouldDragOut
 * compare the dragged bounds with the panel's bounds. Drop re-parents each accepted control
 * through MoveToContainter, which converts its on-screen position into panel-relative coordinates.
 * DragOver and DragOut draw and remove an optional highlight, held in _dropZoneCanvas from the
 * first DragOver until DragOut.
 */
namespace Infragistics.Prototypes.Controls.Design.Peers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using DataObject = Infragistics.Models.Data.DataObject;

    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Controls.Design.Controls;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Views;

    public class PanelManager : ContainerManagerBase<Panel>
    {
        private readonly IDesignMetadata _metadata;
        /// <summary>
        /// Non-null only while the drop-zone highlight is shown; null means the next DragOver must
        /// create and draw it.
        /// </summary>
        private IEditorCanvas _dropZoneCanvas;

        public PanelManager(Panel control, IDesignManagerHelper helper)
            : base(control, helper)
        {
            this._metadata = helper.GetMetadata(control);
        }

        public bool RenderDropZone { get; set; }

        public static bool MoveToContainter(Control controlToMove, Rect controlToMoveVisualBounds, Panel moveToContainer, Rect containerVisualBounds)
        {
            return MoveToContainter(controlToMove, controlToMoveVisualBounds, moveToContainer, containerVisualBounds, null);
        }

        /// <summary>
        /// Returns false only when the control refuses the target; otherwise the control ends up in
        /// the panel and the result is true.
        /// </summary>
        public static bool MoveToContainter(Control controlToMove, Rect controlToMoveVisualBounds, Panel moveToContainer, Rect containerVisualBounds, int? insertIndex)
        {
            if (!controlToMove.CanMoveTo(moveToContainer))
            {
                return false;
            }

            // Bounds are recomputed unless the control's current parent container is a Group
            // belonging to this very panel. A visual rect at (150,80) inside a container at
            // (100,50) becomes position (50,30), and the int casts truncate, so 50.7 becomes 50.
            // An empty visual rect puts the control at (0,0) with its size kept. An empty
            // container rect skips repositioning.
            if (controlToMove.ParentContainer == null || controlToMove.ParentContainer.Control != moveToContainer || !(controlToMove.ParentContainer is Group))
            {
                if (!containerVisualBounds.IsEmpty)
                {
                    var bounds = controlToMove.GetBounds();
                    Bounds newBounds;

                    if (controlToMoveVisualBounds == Rect.Empty)
                    {
                        var originalBounds = controlToMove.GetBounds();
                        newBounds = Bounds.Create(
                            0,
                            0,
                            originalBounds.Width,
                            originalBounds.Height);
                    }
                    else
                    {
                        newBounds = bounds.MoveTo(
                         (int)(controlToMoveVisualBounds.Left - containerVisualBounds.X),
                         (int)(controlToMoveVisualBounds.Top - containerVisualBounds.Y));
                    }

                    // A moved group and then a target group each get to adjust the new bounds, in
                    // that order.
                    var groupToMove = controlToMove as Group;
                    if (groupToMove != null)
                    {
                        newBounds = groupToMove.AdjustBoundsFromChildrenBounds(newBounds);
                    }

                    var groupToSet = moveToContainer as Group;
                    if (groupToSet != null)
                    {
                        newBounds = groupToSet.AdjustBoundsFromGroupBounds(newBounds);
                    }

                    controlToMove.SetBounds(newBounds);
                }
            }

            if (controlToMove.ParentContainer != null)
            {
                // If the control stays in the same panel without an index, nothing more is done,
                // and moving it to its own index is a no-op.
                if (controlToMove.ParentContainer.Control == moveToContainer)
                {
                    if (insertIndex != null)
                    {
                        var index = controlToMove.ParentContainer.IndexOf(controlToMove);
                        if (index == insertIndex.Value)
                        {
                            return true;
                        }
                        else if (index < insertIndex.Value)
                        {
                            // Removing the control first shifts later siblings left by one, so the
                            // target index drops by one. Moving B from index 1 to 4 in [A,B,C,D,E]
                            // removes it, inserts at 3 and gives [A,C,D,B,E].
                            insertIndex = insertIndex - 1;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }

                // Detaches the control from its old container before the insert or add below.
                controlToMove.ParentContainer.Remove(controlToMove);
            }

            if (insertIndex != null)
            {
                moveToContainer.Children.Insert(insertIndex.Value, controlToMove);
            }
            else
            {
                moveToContainer.Children.Add(controlToMove);
            }

            return true;
        }

        /// <summary>
        /// Drag-out starts only once the dragged items no longer overlap the panel at all; partial
        /// overlap keeps them here.
        /// </summary>
        public override bool ShouldDragOut(Rect itemsBounds)
        {
            return !this.Helper.GetBounds(this.Control).OverlapsWith(itemsBounds);
        }

        public override bool CanDrop(IEnumerable<DataObject> item, Rect itemsBounds)
        {
            // Both checks must pass: drop support from the metadata, and dragged bounds lying
            // wholly inside the panel.
            return this._metadata.IsDropSupported && this.Helper.GetBounds(this.Control).Contains(itemsBounds);
        }

        public override IEnumerable<DataObject> Drop(IEnumerable<DataObject> items, Rect itemsBounds, Point mousePosition)
        {
            var mainContainerBounds = this.Helper.GetBounds(this.Control);
            // A nested panel hands back every item when the drop lands completely outside it; a
            // panel with no parent control accepts regardless of position.
            if (Control.ParentControl != null && !mainContainerBounds.OverlapsWith(itemsBounds))
            {
                return items;
            }

            // Stays null while every control moves. It collects only the controls MoveToContainter
            // refused, and is what the method returns.
            List<DataObject> result = null;
            // Materialised once, so the same list drives the loop and the membership test for
            // composite parts. Elements that are not Controls are skipped and not reported back.
            var itemsInOrderTraversal = ViewElementTreeHelper.InOrderTraversal(items.OfType<ViewElement>()).ToList();

            foreach (var item in itemsInOrderTraversal)
            {
                var viewElement = item as Control;
                if (viewElement == null)
                {
                    continue;
                }

                if (!MoveToContainter(viewElement, this.Helper.GetBounds(viewElement), this.Control, mainContainerBounds))
                {
                    if (result == null)
                    {
                        result = new List<DataObject> { viewElement };
                    }
                    else
                    {
                        result.Add(viewElement);
                    }
                }
                else
                {
                    var composite = viewElement as ICompositeControlPart;
                    if (composite != null)
                    {
                        // Parts of a moved composite that were not dragged themselves follow it
                        // into the panel; their own move result is not checked.
                        var compositeParts = composite.CompositeParts.Where(cp => !itemsInOrderTraversal.Contains(cp)).ToList();
                        foreach (var compositePart in compositeParts)
                        {
                            MoveToContainter(compositePart, this.Helper.GetBounds(compositePart), this.Control, mainContainerBounds);
                        }
                    }
                }
            }

            return result;
        }

        public override bool DragOver(IEnumerable<DataObject> items, Rect itemsBounds, Point mousePosition)
        {
            // Returns true whether or not a highlight is drawn.
            if (!this.RenderDropZone)
            {
                return true;
            }

            var mainContainerBounds = this.Helper.GetBounds(this.Control);

            this.DrawDropZone(mainContainerBounds);
            return true;
        }

        public override void DragOut()
        {
            if (this.RenderDropZone)
            {
                this.ClearDropZone();
            }
        }

        private void DrawDropZone(Rect containerBounds)
        {
            // Draws only once per drag; later DragOver calls keep the existing canvas, which
            // repaints through UpdateDrawing.
            if (this._dropZoneCanvas == null)
            {
                this._dropZoneCanvas = this.Helper.GetEditorCanvas(this.Control);
                this._dropZoneCanvas.Clear();
                this._dropZoneCanvas.Draw(new ContainerHighlight(), containerBounds.Left, containerBounds.Top, containerBounds.Width, containerBounds.Height);
                this._dropZoneCanvas.Updated += this.UpdateDrawing;
            }
        }

        private void ClearDropZone()
        {
            if (this._dropZoneCanvas != null)
            {
                // Disposing the canvas and clearing the field lets the next DragOver start a fresh
                // one.
                this._dropZoneCanvas.Dispose();
                this._dropZoneCanvas = null;
            }
        }

        private void UpdateDrawing(object sender, EventArgs e)
        {
            var canvas = (IEditorCanvas)sender;

            // Re-reads the panel's bounds on each update so the highlight tracks the panel's
            // current position and size.
            var containerBounds = this.Helper.GetBounds(this.Control);
            canvas.Clear();
            canvas.Draw(new ContainerHighlight(), containerBounds.Left, containerBounds.Top, containerBounds.Width, containerBounds.Height);
        }
    }
}
