/*
 * Scales one element of a multi-selection as the whole group is moved or resized. The composite
 * element supplies the group's current bounds and its deltas, and the helper supplies the group's
 * initial bounding box. Each edge resize divides the current group size by the initial one and
 * applies that ratio to the element's initial size and to its margin from the group's top-left.
 * Sizes are derived from InitialBounds each time, not from the previous result. A corner resize
 * first computes the vertical step into NewBounds, and the horizontal step then applies both
 * through the base SetResizedBounds.
 */
namespace Infragistics.Prototypes.Documents.Tasks
{
    using DataObject = Infragistics.Models.Data.DataObject;
    using System.Collections.Generic;
    using System.Windows;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Documents.Services;

    /// <summary>
    /// Element inside a multi-selection. Its size and offset scale with the group's current bounds
    /// relative to the helper's initial bounding box. Corner resizes here never use the Shift
    /// proportional path.
    /// </summary>
    public class InteractiveOperationElementWhenMultiple : InteractiveOperationElement
    {
        /// <summary>
        /// Read by the edge resizes, which scale the margin by the group ratio and shift the
        /// element by the difference, so elements further from the group's fixed edge move further.
        /// </summary>
        private readonly int _initialAbsoluteTopMargin;
        private readonly int _initialAbsoluteLeftMargin;
        private readonly Rect _initialAbsoluteBounds;
        /// <summary>
        /// The composite that owns this element. Its Dx, Dy and GroupCurrentBounds drive every move
        /// and resize in this class.
        /// </summary>
        private readonly InteractiveOperationCompositeElement _parent;

        public InteractiveOperationElementWhenMultiple(DataObject model, DesignerServices services, InteractiveOperationHelper helper, ICollection<DataObject> participantElements, InteractiveOperationCompositeElement parent)
            : base(model, services, helper, participantElements)
        {
            this._parent = parent;
            // Every instance joins the composite's element list as it is constructed.
            this._parent.Elements.Add(this);

            // With a participating parent, the margins are the element's own top and left.
            // Otherwise they are its absolute distance from the group's initial top-left, and the
            // absolute bounds stay default in the first case.
            if (this.ParentParticipatesInOperation)
            {
                Bounds initialBounds = this.InitialBounds;
                this._initialAbsoluteTopMargin = initialBounds.Top;
                this._initialAbsoluteLeftMargin = initialBounds.Left;
            }
            else
            {
                this._initialAbsoluteBounds = services.Tree.GetBounds(model);
                // For example, an element whose tree bounds start at top 130, in a group whose
                // initial box starts at 100, gets a margin of 30. The int cast truncates any
                // fraction.
                this._initialAbsoluteTopMargin = (int)(this._initialAbsoluteBounds.Top - this.Helper.InitialBoundingBox.Top);
                this._initialAbsoluteLeftMargin = (int)(this._initialAbsoluteBounds.Left - this.Helper.InitialBoundingBox.Left);
            }
        }

        /// <summary>
        /// Does nothing when the metadata forbids moving or the parent participates, because
        /// InternalMove checks CanMove. Shift still limits the move to the dominant axis.
        /// </summary>
        public override void Move()
        {
            // Uses the composite's deltas and does not raise BeforeBoundsUpdate.
            this.InternalMove(false, this._parent.Dx, this._parent.Dy);
        }

        public override void ResizeBottom()
        {
            // Here the private helpers take (alreadyResized, setBounds), the reverse order of the
            // base class's helpers.
            this.ResizeBottom(false, true);
        }

        /// <summary>
        /// As on every single edge, alreadyResized is false and setBounds is true. This is the only
        /// path on which the OnlyProportionalResizeSupported branch can run.
        /// </summary>
        public override void ResizeTop()
        {
            this.ResizeTop(false, true);
        }

        public override void ResizeLeft()
        {
            this.ResizeLeft(false, true);
        }

        public override void ResizeRight()
        {
            this.ResizeRight(false, true);
        }

        public override void ResizeBottomLeft()
        {
            this.UpdateAutoSizeWhenResizing(this.CanResizeX(), this.CanResizeY());
            // The vertical step settles its own auto size and only computes. The horizontal step
            // then applies both.
            this.ResizeBottom(false, false);
            // alreadyResized true skips another auto-size update. setBounds true raises
            // BeforeBoundsUpdate and sends the combined bounds to the peer.
            this.ResizeLeft(true, true);
        }

        public override void ResizeBottomRight()
        {
            this.UpdateAutoSizeWhenResizing(this.CanResizeX(), this.CanResizeY());
            this.ResizeBottom(false, false);
            this.ResizeRight(true, true);
        }

        public override void ResizeTopLeft()
        {
            this.UpdateAutoSizeWhenResizing(this.CanResizeX(), this.CanResizeY());
            this.ResizeTop(false, false);
            this.ResizeLeft(true, true);
        }

        public override void ResizeTopRight()
        {
            this.UpdateAutoSizeWhenResizing(this.CanResizeX(), this.CanResizeY());
            this.ResizeTop(false, false);
            this.ResizeRight(true, true);
        }

        /// <summary>
        /// The group's top stays fixed while its bottom is dragged, so the element's top moves only
        /// by the change in its scaled margin and not by the group's Dy.
        /// </summary>
        private void ResizeBottom(bool alreadyResized, bool setBounds)
        {
            if (this.CanResizeY() && !alreadyResized)
                this.UpdateAutoSizeWhenResizing(false, true);

            double height = this.Helper.InitialBoundingBox.Height;
            int displayedHeight = this._parent.GroupCurrentBounds.Height;
            // For example, a group growing from 100 to 150 high gives ratio 1.5, so a 40-high
            // element becomes 60. A zero initial group height makes the ratio infinite or NaN.
            double heightRatio = displayedHeight / height;

            // InitialBounds already reflects any auto-size update made above, so an axis that was
            // auto-sized contributes its measured size.
            Bounds middle = this.InitialBounds;
            // When the element can't resize vertically, its height stays at the initial value and
            // only its top follows the group.
            double desiredHeight = this.CanResizeY() ? middle.Height * heightRatio : middle.Height;
            // A positive height always passes. Otherwise bounds are set only for an auto-height
            // element whose visual fits the current group height, or for a zero height when both
            // flags are true. In every other case NewBounds keeps its previous value.
            if (desiredHeight > 0 || (middle.AutoHeight && displayedHeight >= this.Visual.DesiredSize.Height)
                || (desiredHeight == 0 && alreadyResized != false && setBounds != false))
            {
                double top;
                // Coordinates inside a parent that scales too are scaled directly.
                if (this.ParentParticipatesInOperation)
                    top = middle.Top * heightRatio;
                else
                {
                    // Only the change in the scaled margin moves the element. For example, margin
                    // 20 at ratio 1.5 moves it down 10.
                    var changeInMargin = this._initialAbsoluteTopMargin * heightRatio - this._initialAbsoluteTopMargin;
                    top = middle.Top + changeInMargin;
                }

                Bounds oldBounds = this.NewBounds ?? this.GetBounds();
                // Only the single-edge call gets here, because the corner paths pass setBounds
                // false or alreadyResized true. The width follows the old aspect ratio, and the
                // left edge stays where it was.
                if (!alreadyResized && setBounds != false
                    && this.MetadataManager.OnlyProportionalResizeSupported)
                {
                    var newWidth = oldBounds.Height > 0 ? (int)System.Math.Round(oldBounds.Width * desiredHeight / oldBounds.Height) : 0;

                    // Math.Round rounds halves to even, so a top of 12.5 becomes 12.
                    this.SetResizedBounds(oldBounds, oldBounds.Left, (int)System.Math.Round(top), newWidth, (int)System.Math.Round(desiredHeight), setBounds);
                    return;
                }

                // Left and width come from the old bounds, so in a corner resize the horizontal
                // step decides them afterwards.
                this.SetResizedBounds(oldBounds, oldBounds.Left, (int)System.Math.Round(top), oldBounds.Width, (int)System.Math.Round(desiredHeight), setBounds);
            }
        }

        /// <summary>
        /// The group's bottom stays fixed while its top is dragged, so the element's top also moves
        /// by the group's Dy on top of the margin change.
        /// </summary>
        private void ResizeTop(bool alreadyResized, bool setBounds)
        {
            if (this.CanResizeY() && !alreadyResized)
                this.UpdateAutoSizeWhenResizing(false, true);

            double height = this.Helper.InitialBoundingBox.Height;
            int displayedHeight = this._parent.GroupCurrentBounds.Height;
            double heightRatio = displayedHeight / height;

            Bounds middle = this.InitialBounds;
            // The same ratio as the bottom edge. For example, a group shrinking from 100 to 50
            // high halves a 40-high element to 20.
            double desiredHeight = this.CanResizeY() ? middle.Height * heightRatio : middle.Height;
            if (desiredHeight > 0 || (middle.AutoHeight && displayedHeight >= this.Visual.DesiredSize.Height)
                || (desiredHeight == 0 && alreadyResized != false && setBounds != false))
            {
                double top;
                if (this.ParentParticipatesInOperation)
                    top = middle.Top * heightRatio;
                else
                {
                    double absoluteTop = this.Helper.InitialBoundingBox.Y;
                    double offset = absoluteTop + this._parent.Dy;
                    // offset minus absoluteTop is just the group's Dy. For example, Dy -50 with
                    // margin 20 at ratio 1.5 moves the top by -40.
                    double changeInAbsoluteTop = offset - absoluteTop + this._initialAbsoluteTopMargin * heightRatio - this._initialAbsoluteTopMargin;
                    top = middle.Top + changeInAbsoluteTop;
                }

                Bounds oldBounds = this.NewBounds ?? this.GetBounds();
                if (!alreadyResized && setBounds != false
                    && this.MetadataManager.OnlyProportionalResizeSupported)
                {
                    var newWidth = oldBounds.Height > 0 ? (int)System.Math.Round(oldBounds.Width * desiredHeight / oldBounds.Height) : 0;
                    // Keeps the right edge fixed while the width follows the height.
                    var newLeft = oldBounds.Left + oldBounds.Width - newWidth;
                    this.SetResizedBounds(oldBounds, newLeft, (int)System.Math.Round(top), newWidth, (int)System.Math.Round(desiredHeight), setBounds);
                    return;
                }

                this.SetResizedBounds(oldBounds, oldBounds.Left, (int)System.Math.Round(top), oldBounds.Width, (int)System.Math.Round(desiredHeight), setBounds);
            }
        }

        /// <summary>
        /// The group's left stays fixed while its right edge is dragged, so only the scaled left
        /// margin moves the element.
        /// </summary>
        private void ResizeRight(bool alreadyResized, bool setBounds)
        {
            if (this.CanResizeX() && !alreadyResized)
                this.UpdateAutoSizeWhenResizing(true, false);

            double width = this.Helper.InitialBoundingBox.Width;
            int displayedWidth = this._parent.GroupCurrentBounds.Width;
            double widthRatio = displayedWidth / width;

            Bounds middle = this.InitialBounds;
            double desiredWidth = this.CanResizeX() ? middle.Width * widthRatio : middle.Width;
            // Unlike the vertical edges, the fallback tests for NaN and compares the initial group
            // width, not the current one, with the visual's desired width. NaN arises, for
            // example, when the initial and current group widths are both zero.
            if (desiredWidth > 0 || (double.IsNaN(desiredWidth) && width >= this.Visual.DesiredSize.Width)
                || (desiredWidth == 0 && alreadyResized != false && setBounds != false))
            {
                double left;
                if (this.ParentParticipatesInOperation)
                    left = middle.Left * widthRatio;
                else
                {
                    // For example, a left margin of 30 at ratio 2 moves the element right by 30,
                    // while an element touching the group's left edge stays put.
                    var changeInMargin = this._initialAbsoluteLeftMargin * widthRatio - this._initialAbsoluteLeftMargin;
                    left = middle.Left + changeInMargin;
                }

                Bounds oldBounds = this.NewBounds ?? this.GetBounds();
                if (!alreadyResized && setBounds != false
                    && this.MetadataManager.OnlyProportionalResizeSupported)
                {
                    // The height follows the old aspect ratio while the top stays put. For
                    // example, 200 x 100 widened to 300 becomes 150 high. A zero old width gives
                    // height 0.
                    var newHeight = oldBounds.Width > 0 ? (int)System.Math.Round(oldBounds.Height * desiredWidth / oldBounds.Width) : 0;

                    this.SetResizedBounds(oldBounds, (int)System.Math.Round(left), oldBounds.Top, (int)System.Math.Round(desiredWidth), newHeight, setBounds);
                    return;
                }

                // Top and height come from the old bounds, which in a corner resize are the
                // NewBounds left by the vertical step.
                this.SetResizedBounds(oldBounds, (int)System.Math.Round(left), oldBounds.Top, (int)System.Math.Round(desiredWidth), oldBounds.Height, setBounds);
            }
        }

        /// <summary>
        /// The group's right edge stays fixed while its left is dragged, so the element's left
        /// moves by the group's Dx plus the change in its scaled left margin.
        /// </summary>
        private void ResizeLeft(bool alreadyResized, bool setBounds)
        {
            if (this.CanResizeX() && !alreadyResized)
                this.UpdateAutoSizeWhenResizing(true, false);

            double width = this.Helper.InitialBoundingBox.Width;
            int displayedWidth = this._parent.GroupCurrentBounds.Width;
            double widthRatio = displayedWidth / width;

            Bounds middle = this.InitialBounds;
            // When the element can't resize horizontally, it keeps its initial width and only its
            // left edge follows the group.
            double desiredWidth = this.CanResizeX() ? middle.Width * widthRatio : middle.Width;
            if (desiredWidth > 0 || (double.IsNaN(desiredWidth) && width >= this.Visual.DesiredSize.Width)
                || (desiredWidth == 0 && alreadyResized != false && setBounds != false))
            {
                double left;
                if (this.ParentParticipatesInOperation)
                    left = middle.Left * widthRatio;
                else
                {
                    var absoluteLeft = this.Helper.InitialBoundingBox.X;
                    var offset = absoluteLeft + this._parent.Dx;
                    // Same as the top case: the group's Dx plus the change in the scaled left
                    // margin.
                    var changeInAbsoluteLeft = offset - absoluteLeft + this._initialAbsoluteLeftMargin * widthRatio - this._initialAbsoluteLeftMargin;
                    left = middle.Left + changeInAbsoluteLeft;
                }

                Bounds oldBounds = this.NewBounds ?? this.GetBounds();
                if (!alreadyResized && setBounds != false
                    && this.MetadataManager.OnlyProportionalResizeSupported)
                {
                    var newHeight = oldBounds.Width > 0 ? (int)System.Math.Round(oldBounds.Height * desiredWidth / oldBounds.Width) : 0;
                    // Keeps the bottom edge fixed while the height follows the width.
                    var newTop = oldBounds.Top + oldBounds.Height - newHeight;

                    this.SetResizedBounds(oldBounds, (int)System.Math.Round(left), newTop, (int)System.Math.Round(desiredWidth), newHeight, setBounds);
                    return;
                }

                // The width is rounded after scaling. For example, 45 at ratio 1.5 gives 67.5,
                // which rounds to 68 because halves go to the even neighbour.
                this.SetResizedBounds(oldBounds, (int)System.Math.Round(left), oldBounds.Top, (int)System.Math.Round(desiredWidth), oldBounds.Height, setBounds);
            }
        }
    }
}
