/*
 * Resizes or moves one element as part of a group, scaling its initial size by the ratio of the
 * group's current bounds (taken from the composite parent) to the helper's initial bounding box.
 * The constructor registers the element in the parent's Elements and records its offset from the
 * group's origin, so position changes can scale along with size. Moves use the parent's Dx/Dy and
 * do not raise BeforeBoundsUpdate. Corner resizes chain two edges: the first computes NewBounds
 * and the second commits it.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Services;
using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Tasks
{
	public class InteractiveOperationElementWhenMultiple : InteractiveOperationElement
	{
		/// <summary>
		/// When the parent takes part in the operation these hold the element's own top/left.
		/// Otherwise they hold the distance from the initial bounding box's top-left to the
		/// element's absolute tree bounds.
		/// </summary>
		private readonly int _initialAbsoluteTopMargin;

		private readonly int _initialAbsoluteLeftMargin;

		private readonly Rect _initialAbsoluteBounds;

		private readonly InteractiveOperationCompositeElement _parent;

		public InteractiveOperationElementWhenMultiple(DataObject model, DesignerServices services, InteractiveOperationHelper helper, ICollection<DataObject> participantElements, InteractiveOperationCompositeElement parent)
			: base(model, services, helper, participantElements)
		{
			this._parent = parent;
			this._parent.Elements.Add(this);
			// Reading this property here computes and caches the parent-participation result.
			if (ParentParticipatesInOperation)
			{
				Bounds initialBounds = base.InitialBounds;
				this._initialAbsoluteTopMargin = initialBounds.Top;
				this._initialAbsoluteLeftMargin = initialBounds.Left;
			}
			else
			{
				this._initialAbsoluteBounds = services.Tree.GetBounds(model);
				this._initialAbsoluteTopMargin = (int)(this._initialAbsoluteBounds.Top - Helper.InitialBoundingBox.Top);
				this._initialAbsoluteLeftMargin = (int)(this._initialAbsoluteBounds.Left - Helper.InitialBoundingBox.Left);
			}
		}

		public override void Move()
		{
			InternalMove(raiseBeforeBoundsChanged: false, this._parent.Dx, this._parent.Dy);
		}

		/// <summary>
		/// The private overloads take (alreadyResized, setBounds), the reverse of the base class
		/// order, so named arguments keep the calls correct.
		/// </summary>
		public override void ResizeBottom()
		{
			ResizeBottom(alreadyResized: false, setBounds: true);
		}

		public override void ResizeTop()
		{
			ResizeTop(alreadyResized: false, setBounds: true);
		}

		public override void ResizeLeft()
		{
			ResizeLeft(alreadyResized: false, setBounds: true);
		}

		public override void ResizeRight()
		{
			ResizeRight(alreadyResized: false, setBounds: true);
		}

		/// <summary>
		/// These corner overrides never take the proportional path. The first edge passes
		/// alreadyResized false, so it prepares auto-size again for its own axis after the combined
		/// call.
		/// </summary>
		public override void ResizeBottomLeft()
		{
			UpdateAutoSizeWhenResizing(CanResizeX(), CanResizeY());
			ResizeBottom(setBounds: false, alreadyResized: false);
			ResizeLeft(setBounds: true, alreadyResized: true);
		}

		public override void ResizeBottomRight()
		{
			UpdateAutoSizeWhenResizing(CanResizeX(), CanResizeY());
			ResizeBottom(setBounds: false, alreadyResized: false);
			ResizeRight(setBounds: true, alreadyResized: true);
		}

		public override void ResizeTopLeft()
		{
			UpdateAutoSizeWhenResizing(CanResizeX(), CanResizeY());
			ResizeTop(setBounds: false, alreadyResized: false);
			ResizeLeft(setBounds: true, alreadyResized: true);
		}

		public override void ResizeTopRight()
		{
			UpdateAutoSizeWhenResizing(CanResizeX(), CanResizeY());
			ResizeTop(setBounds: false, alreadyResized: false);
			ResizeRight(setBounds: true, alreadyResized: true);
		}

		private void ResizeBottom(bool alreadyResized, bool setBounds)
		{
			if (CanResizeY() && !alreadyResized)
			{
				UpdateAutoSizeWhenResizing(horizontal: false, vertical: true);
			}
			// Scale example: an initial box height of 200 and a group height of 300 give 1.5, so
			// an element 40 high becomes 60. On an axis that cannot resize, the height stays
			// unchanged.
			double num = (double)Helper.InitialBoundingBox.Height;
			int height = this._parent.GroupCurrentBounds.Height;
			double num2 = (double)height / num;
			Bounds initialBounds = base.InitialBounds;
			double num3 = CanResizeY() ? ((double)initialBounds.Height * num2) : ((double)initialBounds.Height);
			// Proceeds only when the new height is positive, when the element is auto-height and
			// the group is at least as tall as the visual's desired height, or when the height is
			// exactly zero in the committing half of a corner.
			if (!(num3 > 0.0) && (!initialBounds.AutoHeight || height < base.Visual.DesiredSize.Height) && (num3 != 0.0 || !alreadyResized || !setBounds))
			{
				return;
			}
			double top;
			if (ParentParticipatesInOperation)
			{
				// With a participating parent the element's position is relative to something that
				// also scales, so the top simply scales.
				top = (double)initialBounds.Top * num2;
			}
			else
			{
				// Example: margin 50 and scale 1.5 shift the top by 25, keeping the element's
				// relative place inside the group.
				double num4 = (double)_initialAbsoluteTopMargin * num2 - _initialAbsoluteTopMargin;
				top = (double)initialBounds.Top + num4;
			}
			Bounds bounds = alreadyResized ? NewBounds : GetBounds();
			// For proportional-only elements, the width is rescaled from the current aspect ratio
			// to match the new height.
			if (!alreadyResized && setBounds && MetadataManager.OnlyProportionalResizeSupported)
			{
				int width = (int)System.Math.Round((double)bounds.Width * num3 / (double)bounds.Height);
				SetResizedBounds(bounds, bounds.Left, (int)System.Math.Round(top), width, (int)System.Math.Round(num3), setBounds);
			}
			else
			{
				SetResizedBounds(bounds, bounds.Left, (int)System.Math.Round(top), bounds.Width, (int)System.Math.Round(num3), setBounds);
			}
		}

		private void ResizeTop(bool alreadyResized, bool setBounds)
		{
			if (CanResizeY() && !alreadyResized)
			{
				UpdateAutoSizeWhenResizing(horizontal: false, vertical: true);
			}
			double num = (double)Helper.InitialBoundingBox.Height;
			int height = this._parent.GroupCurrentBounds.Height;
			double num2 = (double)height / num;
			Bounds initialBounds = base.InitialBounds;
			double num3 = CanResizeY() ? ((double)initialBounds.Height * num2) : ((double)initialBounds.Height);
			if (!(num3 > 0.0) && (!initialBounds.AutoHeight || height < base.Visual.DesiredSize.Height) && (num3 != 0.0 || !alreadyResized || !setBounds))
			{
				return;
			}
			double top;
			if (ParentParticipatesInOperation)
			{
				top = (double)initialBounds.Top * num2;
			}
			else
			{
				double y = Helper.InitialBoundingBox.Y;
				double num4 = y + (double)_parent.Dy;
				// The subtracted terms reduce to the parent's Dy, because the group's top edge
				// moves with the drag. For example, Dy -20 with margin 50 and scale 1.5 shifts the
				// top by +5.
				double num5 = num4 - y + (double)_initialAbsoluteTopMargin * num2 - _initialAbsoluteTopMargin;
				top = (double)initialBounds.Top + num5;
			}
			Bounds bounds = alreadyResized ? NewBounds : GetBounds();
			if (!alreadyResized && setBounds && MetadataManager.OnlyProportionalResizeSupported)
			{
				int width = (int)System.Math.Round((double)bounds.Width * num3 / (double)bounds.Height);
				// The left edge is shifted so the right edge stays in place while the width
				// follows the new height.
				int left = bounds.Left + bounds.Width - width;
				SetResizedBounds(bounds, left, (int)System.Math.Round(top), width, (int)System.Math.Round(num3), setBounds);
			}
			else
			{
				SetResizedBounds(bounds, bounds.Left, (int)System.Math.Round(top), bounds.Width, (int)System.Math.Round(num3), setBounds);
			}
		}

		private void ResizeRight(bool alreadyResized, bool setBounds)
		{
			if (CanResizeX() && !alreadyResized)
			{
				UpdateAutoSizeWhenResizing(horizontal: true, vertical: false);
			}
			double num = (double)Helper.InitialBoundingBox.Width;
			int width = this._parent.GroupCurrentBounds.Width;
			double num2 = (double)width / num;
			Bounds initialBounds = base.InitialBounds;
			double num3 = CanResizeX() ? ((double)initialBounds.Width * num2) : ((double)initialBounds.Width);
			// Proceeds when the width is positive, when it is NaN and the initial box is at least
			// as wide as the visual's desired width, or when it is zero in the committing half of
			// a corner.
			if (!(num3 > 0.0) && !(double.IsNaN(num3) && num >= base.Visual.DesiredSize.Width) && (num3 != 0.0 || !alreadyResized || !setBounds))
			{
				return;
			}
			double left;
			if (ParentParticipatesInOperation)
			{
				left = (double)initialBounds.Left * num2;
			}
			else
			{
				double num4 = (double)_initialAbsoluteLeftMargin * num2 - _initialAbsoluteLeftMargin;
				left = (double)initialBounds.Left + num4;
			}
			Bounds bounds = alreadyResized ? NewBounds : GetBounds();
			if (!alreadyResized && setBounds && MetadataManager.OnlyProportionalResizeSupported)
			{
				int height = (int)System.Math.Round((double)bounds.Height * num3 / (double)bounds.Width);
				SetResizedBounds(bounds, (int)System.Math.Round(left), bounds.Top, (int)System.Math.Round(num3), height, setBounds);
			}
			else
			{
				SetResizedBounds(bounds, (int)System.Math.Round(left), bounds.Top, (int)System.Math.Round(num3), bounds.Height, setBounds);
			}
		}

		private void ResizeLeft(bool alreadyResized, bool setBounds)
		{
			if (CanResizeX() && !alreadyResized)
			{
				UpdateAutoSizeWhenResizing(horizontal: true, vertical: false);
			}
			double num = (double)Helper.InitialBoundingBox.Width;
			int width = this._parent.GroupCurrentBounds.Width;
			double num2 = (double)width / num;
			Bounds initialBounds = base.InitialBounds;
			double num3 = CanResizeX() ? ((double)initialBounds.Width * num2) : ((double)initialBounds.Width);
			if (!(num3 > 0.0) && (!double.IsNaN(num3) || !(num >= base.Visual.DesiredSize.Width)) && (num3 != 0.0 || !alreadyResized || !setBounds))
			{
				return;
			}
			double left;
			if (ParentParticipatesInOperation)
			{
				left = (double)initialBounds.Left * num2;
			}
			else
			{
				double x = Helper.InitialBoundingBox.X;
				double num4 = x + (double)_parent.Dx;
				// The first difference equals the parent's Dx, because the group's left edge moves
				// with the drag; the margin term then scales the offset, as in ResizeRight.
				double num5 = num4 - x + (double)_initialAbsoluteLeftMargin * num2 - _initialAbsoluteLeftMargin;
				left = (double)initialBounds.Left + num5;
			}
			Bounds bounds = alreadyResized ? NewBounds : GetBounds();
			if (!alreadyResized && setBounds && MetadataManager.OnlyProportionalResizeSupported)
			{
				int height = (int)System.Math.Round((double)bounds.Height * num3 / (double)bounds.Width);
				// The top edge is shifted so the bottom edge stays in place while the height
				// follows the new width.
				int top = bounds.Top + bounds.Height - height;
				SetResizedBounds(bounds, (int)System.Math.Round(left), top, (int)System.Math.Round(num3), height, setBounds);
			}
			else
			{
				SetResizedBounds(bounds, (int)System.Math.Round(left), bounds.Top, (int)System.Math.Round(num3), bounds.Height, setBounds);
			}
		}
	}
}
