/*
 * Turns interactive edits on a child of a Bootstrap container into either plain bounds changes or
 * column span and offset settings. Reset, which the constructor calls, takes a snapshot of the
 * child's span, actual span and offset, height, left edge, and the pixel width of that span.
 * GetBounds and every later resize are measured against this snapshot until Reset is called again.
 * Horizontally stretched children are resized by columns through the box editor, for the
 * container's current form factor. All other children simply take the new bounds.
 */
using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Bootstrap;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using BootstrapFormFactor = Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapFormFactor;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    public class BootstrapContainerChildDesignPeer
    {
        private readonly Model.Views.Control _innerControl;
        private readonly DataObject _container;
        private readonly IDesignManagerHelper _helper;
        private readonly Model.Views.Controls.BootstrapBoxEditor _editor;
        /// <summary>
        /// Both flags go to every width calculation and column estimate, so converting from columns
        /// to pixels and back stays consistent.
        /// </summary>
        private readonly bool _considerContainerPadding;
        private readonly bool _considerContainerGutter;
        private int _originalColspan;
        private int _originalActualColspan;
        private int _originalActualOffset;
        private int _originalVisualWidth;
        private int _initialBoundsHeight;
        private int _initialBoundsLeft;

        public BootstrapContainerChildDesignPeer(DataObject container, Model.Views.Control innerControl, IDesignManagerHelper helper,
            Model.Views.Controls.BootstrapBoxEditor editor, bool considerContainerPadding, bool considerContainerGutter)
        {
            _helper = helper;
            _container = container;
            _innerControl = innerControl;
            _editor = editor;
            _considerContainerPadding = considerContainerPadding;
            _considerContainerGutter = considerContainerGutter;
            Reset();
        }

        private BootstrapContainer Visual
        {
            get
            {
                return _helper.ToVisual(_container).FromScrollableContainer();
            }
        }

        public void Reset()
        {
            var visual = Visual;
            var visualInnerControl = _helper.ToVisual(_innerControl);
            var formFactor = GetCurrentFormFactor();

            _originalColspan = _editor.GetSpan(_innerControl, formFactor);
            _originalActualColspan = visual.GetActualColumnSpan(visualInnerControl);
            _originalActualOffset = visual.GetActualOffset(visualInnerControl);
            _initialBoundsHeight = _innerControl.GetBounds().Height;
            _initialBoundsLeft = GetBounds().Left;
            // The pixel width of the actual span. Dragged widths are later compared with it to
            // find how many pixels the user added or removed.
            _originalVisualWidth = (int)visual.CalculateWidth(_originalActualColspan, this._considerContainerPadding, this._considerContainerGutter);
        }

        public Bounds GetBounds()
        {
            var innerBounds = _innerControl.GetBounds();
            var rectInner = _helper.GetBounds(_innerControl);
            var bodyRect = _helper.GetBounds(_container);
            // Places the model bounds relative to the container. For example, a child drawn at X
            // 150 inside a container at X 100 gets Left 50.
            Bounds bounds = innerBounds.MoveTo((int)(rectInner.X - bodyRect.X), (int) (rectInner.Y - bodyRect.Y));
            if (Model.Views.Controls.Bootstrap.BootstrapContainer.GetHorizontalAlignment(_innerControl) == HorizontalAlignment.Stretch)
            {
                // in case stretch is set is horizontal align, calculate the bounds that should be 
                // governed by the colspan and the actual width.
                return bounds.ResizeTo(_originalVisualWidth, _initialBoundsHeight);
            }
            return bounds;
        }

        /// <summary>
        /// For stretched children, a left or right handle changes columns, with left taking
        /// precedence, and a bottom handle changes only the height, so ResizeBottomLeft does both.
        /// A stretched move is ignored here. Everything else, including top handles on a stretched
        /// child, writes the new bounds directly.
        /// </summary>
        public void Resize(Bounds oldBounds, Bounds newBounds, InteractiveOperation operation)
        {
            var isLeft = IsLeft(operation);
            var isRight = IsRight(operation);
            var isBottom = IsBottom(operation);

            var horizontalAlargnemt = Model.Views.Controls.Bootstrap.BootstrapContainer.GetHorizontalAlignment(_innerControl);
            if (horizontalAlargnemt == HorizontalAlignment.Stretch &&( isLeft || isRight || isBottom))
            {
                if (isLeft)
                {
                    this.LeftResize(newBounds);
                }
                else if (isRight)
                {
                    this.RightResize(newBounds);
                }
                    
                if (isBottom)
                {
                    this.UpdateHeight(newBounds);
                }

                return;
            }

            if( horizontalAlargnemt == HorizontalAlignment.Stretch && operation == InteractiveOperation.Move )
			{
				// this is handled by the bounds helper thorugh the drag and drop
				return;
			}

			_innerControl.SetBounds( newBounds );
        }

        private void RightResize(Bounds newBounds)
        {
            int colspan = this.CalculateColspans(newBounds);
            this.SetProperties(colspan);   
        }

        private void LeftResize(Bounds newBounds)
        {
            int colspan = this.CalculateColspans(newBounds);

            // Only the size of the change is kept here; the direction comes from comparing the
            // left edges below.
            int colspanDifference = Math.Abs(this._originalActualColspan - colspan);
            // When the left edge moves left, the span can grow only into the offset, and with
            // offset 0 nothing changes. For example, offset 2, span 4 and a new span of 7 give a
            // difference of 3. The offset is clamped to 0, and the span grows by only the 2 freed
            // columns, to 6.
            if (this._initialBoundsLeft > newBounds.Left)
            {
                if (this._originalActualOffset > 0)
                {
                    // increase the colspan befor the moved child, while decreasing the offset as necessary
                    var newOffset = Math.Max(this._originalActualOffset - colspanDifference, 0);
                    var offsetDifference = this._originalActualOffset - newOffset;

                    this.SetProperties(_originalActualColspan + offsetDifference, newOffset);
                }
            }
            else
            {
                // decrease the colspan while increaseing the offset as necessary
                var newOffset = this._originalActualOffset + colspanDifference;
                // This branch also runs when the left edge is unchanged. For example, offset 1,
                // span 6 and a new span of 4 give a difference of 2, so the offset becomes 3 and
                // the span 4, keeping offset plus span, and so the right edge, at 7.
                var offsetDifference = newOffset - this._originalActualOffset;
                this.SetProperties(_originalActualColspan - offsetDifference, newOffset);
            }
        }

        private int CalculateColspans(Bounds newBounds)
        {
            BootstrapFormFactor formFactor = this.GetCurrentFormFactor();

            // The first term recomputes the snapshot width, so the result is that width plus the
            // drag delta. For example, 300 px originally and a new width of 400 px give 400 px,
            // which EstimateColumnSpan turns back into columns.
            var newOuterWidth = this.Visual.CalculateWidth(_originalActualColspan, this._considerContainerPadding, this._considerContainerGutter) + (newBounds.Width - this._originalVisualWidth);
            return Visual.EstimateColumnSpan(newOuterWidth, this._considerContainerPadding, this._considerContainerGutter);
        }

        private void SetProperties(int colspan, int? offset = null)
        {
            var formFactor = this.GetCurrentFormFactor();
            // The offset is written first, and only when one is given, so a right-edge resize
            // leaves the offset alone.
            if (offset != null)
            {
                this._editor.SetOffset(this._innerControl, offset.Value, formFactor);
            }

            this._editor.SetSpan(this._innerControl, colspan, formFactor);
        }

        private void UpdateHeight(Bounds bounds)
        {
            var innerBounds = this._innerControl.GetBounds();
            // Keeps the width, its auto-size settings, and the height limits, and takes the
            // dragged height. It passes false in the height auto-size position so that the new
            // height sticks.
            innerBounds = innerBounds.ResizeTo(innerBounds.Width, bounds.Height).ChangeAutoSize(innerBounds.AutoWidth, innerBounds.MinWidth, innerBounds.MaxWidth, false, innerBounds.MinHeight, innerBounds.MaxHeight);

            this._innerControl.SetBounds( innerBounds );        
        }

        private BootstrapFormFactor GetCurrentFormFactor()
        {
            // Read from the container on each call, so spans and offsets are written for whichever
            // form factor it currently shows.
            return Visual.GetFormFactor();
        }

        private bool IsBottom(InteractiveOperation operation)
        {
            // Corner handles count as both edges: ResizeBottomLeft is also left, and
            // ResizeBottomRight is also right. Top handles match none of the three checks.
            return operation == InteractiveOperation.ResizeBottom ||
                   operation == InteractiveOperation.ResizeBottomLeft ||
                   operation == InteractiveOperation.ResizeBottomRight;
        }

        private bool IsRight(InteractiveOperation operation)
        {
            return operation == InteractiveOperation.ResizeRight ||
                   operation == InteractiveOperation.ResizeBottomRight;
        }

        private bool IsLeft(InteractiveOperation operation)
        {
            return operation == InteractiveOperation.ResizeLeft ||
                   operation == InteractiveOperation.ResizeBottomLeft;
        }
    }
}
