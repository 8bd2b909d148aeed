/*
 * Offers docking of an iOS header or toolbar to the top or bottom edge of the page content while
 * it is dragged in the designer. TryInitialize and TryInitializeForMultiple screen the drag and
 * pick the header or toolbar node to resize. CreateSnap rejects stretched content and builds a
 * Snap. The Snap records same-type siblings, collects candidate dock zones as Operation objects,
 * plots them, and on commit resizes and moves the chosen control. On devices with two areas the
 * edge is split into a left and a right zone instead of one full-width zone.
 */
using System.Windows;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.IOS.Design.ControlInit;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.IOS.Design.Alignment
{
	#region Docking rules
	public class IOSDockingHeaderToolbar : IOSDockingBase
	{
		#region Constants

		/// <summary>
		/// The right area is offered only when the control already docked in the first area ends
		/// more than this many units before the content's right edge.
		/// </summary>
		private const int MinIPadRightPartWidth = 300;

		/// <summary>
		/// All four edges must be in the update together; an update that touches only some edges
		/// never docks.
		/// </summary>
		private const BoundParts Acceptance = BoundParts.Left | BoundParts.Top | BoundParts.Right | BoundParts.Bottom;

		#endregion Constants

		public IOSDockingHeaderToolbar(ViewDesignerServices services)
			: base(services)
		{
		}

		/// <summary>
		/// Accepts a dragged Header or Toolbar directly, or a Group whose first Header or Toolbar
		/// child has exactly the group's bounds; in that case the child becomes the control that is
		/// resized on commit. Elements inside a repeater are never docked.
		/// </summary>
		public override ISnap TryInitialize(
			DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated,
			Bounds unconstrainedBounds, Point mousePosition)
		{
			if (Acceptance != boundsPartsBeingUpdated || IOSDockingHelper.IsInsideRepeater(elementBeingUpdated))
				return null;

			var adjusted = elementBeingUpdated;
			// A node with no model passes through, with itself as the target control.
			if (elementBeingUpdated.Model != null && !(elementBeingUpdated.Model is Header) && !(elementBeingUpdated.Model is Toolbar))
			{
				var group = elementBeingUpdated.Model as Group;
				if (group == null || !this.CheckGroup(elementBeingUpdated, out adjusted))
					return null;
			}

			return this.CreateSnap(elementBeingUpdated, unconstrainedBounds, adjusted);
		}

		/// <summary>
		/// For a multi-selection the first Header or Toolbar met in the models set decides; the set
		/// is a HashSet, so which one comes first is not fixed by this code.
		/// </summary>
		public override ISnap TryInitializeForMultiple(DataObjectTreeNode elementBeingUpdated, BoundParts boundsPartsBeingUpdated, Bounds unconstrainedBounds, Point mousePosition, System.Collections.Generic.HashSet<Infragistics.Models.Data.DataObject> models, System.Func<Infragistics.Models.Data.DataObject, DataObjectTreeNode> toNode)
		{
			if (Acceptance != boundsPartsBeingUpdated)
				return null;

			DataObjectTreeNode targetControl;
			if (!this.CheckMultipleSelection(unconstrainedBounds, models, toNode, out targetControl))
				return null;
			return this.CreateSnap(elementBeingUpdated, unconstrainedBounds, targetControl);
		}

		#region Implementation

		/// <summary>
		/// elementBeingUpdated is the dragged node that locates the content and anchors the Snap,
		/// while targetControl is the node whose bounds CommitOperations changes; the two differ
		/// when a Group was dragged.
		/// </summary>
		private Snap CreateSnap(
			DataObjectTreeNode elementBeingUpdated, Bounds unconstrainedBounds,
			DataObjectTreeNode targetControl)
		{
			var container = IOSDockingHelper.GetContent(elementBeingUpdated);
			if (container == null)
				return null;

			// Docking is not available when the content is stretched horizontally
			if (container.Width != container.Viewbox.ActualSize.Width)
				return null;

			// Because a toolbar is taller than a header docking is unavailable if the content is stretched vertically
			if (targetControl.Model is Toolbar)
				if (container.Viewbox.ActualSize.Height != container.Height)
					return null;

			return new Snap(container, elementBeingUpdated, unconstrainedBounds, targetControl, this.Services);
		}

		/// <summary>
		/// Succeeds only if the first Header or Toolbar's node has exactly the width and height of
		/// the dragged bounds and is not inside a repeater. Later models are never examined, and
		/// with no match it returns false with targetControl left null.
		/// </summary>
		private bool CheckMultipleSelection(Bounds bounds, System.Collections.Generic.IEnumerable<Infragistics.Models.Data.DataObject> models, System.Func<Infragistics.Models.Data.DataObject, DataObjectTreeNode> toNode, out DataObjectTreeNode targetControl)
		{
			targetControl = null;
			foreach (var model in models)
			{
				if (model is Header || model is Toolbar)
				{
					targetControl = toNode(model);
					return targetControl.Bounds.Width == bounds.Width
						&& targetControl.Bounds.Height == bounds.Height
						&& !IOSDockingHelper.IsInsideRepeater(targetControl);
				}
			}
			return false;
		}

		private bool CheckGroup(DataObjectTreeNode elementBeingUpdated, out DataObjectTreeNode targetControl)
		{
			targetControl = null;
			// Re-resolves the group from the services tree by its model, so the children and
			// bounds read below come from that tree rather than from the node passed in.
			elementBeingUpdated = this.Services.Tree.Find(elementBeingUpdated.Model);

			for (int i = 0; i < elementBeingUpdated.Children.Count; i++)
			{
				var node = elementBeingUpdated.Children[i];
				if (node.Model is Header || node.Model is Toolbar)
				{
					targetControl = node;
					// Only the first Header or Toolbar child counts; if it does not cover the
					// group exactly, the group is rejected even if a later child would match.
					return node.Bounds == elementBeingUpdated.Bounds;
				}
			}

			return false;
		}

		#endregion Implementation

		/// <summary>
		/// One docking session: built for a drag, fed same-type siblings through
		/// SiblingOrAncestorVisited, then asked to collect, plot and commit operations.
		/// DropAreaIsEmpty only sees nodes recorded before CollectOperations runs.
		/// </summary>
		private class Snap : DockingSnap
		{
			private readonly Content _content;
			private readonly DataObjectTreeNode _targetControl;
			private readonly SnapContainerGeometryHelper _container;
			private readonly bool _supports2Areas;
			private readonly Infragistics.Models.Data.DataType _targetType;
			private readonly Page _currentPage;
			private readonly DeviceInfo _currentDevice;
			/// <summary>
			/// Set by DropAreaIsEmpty to the control already docked at the left end of the chosen
			/// edge; CommitOperations resizes it only when it spans the full content width.
			/// </summary>
			private DataObjectTreeNode _otherDockedControl;
			/// <summary>
			/// Stays null until a node of the target's data type is visited, which DropAreaIsEmpty
			/// treats as an empty edge.
			/// </summary>
			private System.Collections.ObjectModel.Collection<DataObjectTreeNode> _targets;

			public Snap(Content content, DataObjectTreeNode targetNode, Bounds unconstrainedBounds, DataObjectTreeNode targetControl, Documents.Views.Services.ViewDesignerServices services)
				: base(targetNode, unconstrainedBounds, services)
			{
				_targetControl = targetControl;
				_container = new SnapContainerGeometryHelper(targetNode.Parent.Bounds);
				_content = content;
				_currentPage = services.CurrentPage;
				_currentDevice = services.CurrentPage.Device;
				// Two areas exist on an iPad, or in landscape when the viewport's device
				// description is "iPhone 6 Plus".
				_supports2Areas = DeviceInfo.IsIpad(_currentDevice.Id) ||
					(_currentDevice.Orientation == DeviceOrientation.Landscape && services.View.CurrentDevice.GetDeviceDescriptionForViewport(services.RootModelViewport) == "iPhone 6 Plus");

				_targetType = targetControl.Model.GetDataType();
			}

			/// <summary>
			/// Nodes are recorded only on two-area devices, so elsewhere _targets stays null and
			/// every edge reads as empty.
			/// </summary>
			public override void SiblingOrAncestorVisited(DataObjectTreeNode siblingOrAncestor)
			{
				if (!_supports2Areas)
				{
					return;
				}

				if (siblingOrAncestor.Model.GetDataType() == _targetType)
				{
					if (_targets == null)
					{
						_targets = new System.Collections.ObjectModel.Collection<DataObjectTreeNode>() { siblingOrAncestor };
						return;
					}

					_targets.Add(siblingOrAncestor);
				}
			}

			/// <summary>
			/// Each stored Operation draws the rectangle set by PlotMatch or Plot; blocks are
			/// unpacked so every inner operation draws as well, and an operation given neither call
			/// draws nothing. Every item is cast to Operation, so only operations built in this
			/// class may be stored.
			/// </summary>
			public override void Plot(System.Collections.Generic.ICollection<ISnapOperation> operations,
				Bounds computedNewBounds, ISnapCanvas canvas)
			{
				var dump = new IOSDockingVisual(base.TargetNode.Parent.Bounds, canvas);
				foreach (var operation in operations)
				{
					var blocks = operation as SnapOperationBlock;
					if (blocks != null)
					{
						foreach (var item in blocks.Operations)
						{
							var myoper = (Operation)item;
							myoper.Dump(dump, computedNewBounds);
						}
					}
					else
					{
						var myoper = (Operation)operation;
						myoper.Dump(dump, computedNewBounds);
					}
				}
			}

			/// <summary>
			/// Within each block the Left operation supplies the dock x and the Top operation the
			/// dock y, each 0 if absent. Both operations of a block carry the same width and
			/// height, so the first one alone performs the resize and move.
			/// </summary>
			public override void CommitOperations(System.Collections.Generic.ICollection<ISnapOperation> operations,
				Bounds computedNewBounds, System.Func<Infragistics.Models.Data.DataObject, DataObjectTreeNode> nodeResolver)
			{
				foreach (var item in operations)
				{
					var block = item as SnapOperationBlock;
					if (block != null)
					{
						double targetDockX = 0;
						double targetDockY = 0;

						foreach (var oper in block.Operations)
						{
							var oper2 = (Operation)oper;
							if (oper2.TargetType == SnapOperation.Target.Left)
							{
								targetDockX = oper2.TargetValue;
							}
							else if (oper2.TargetType == SnapOperation.Target.Top)
							{
								targetDockY = oper2.TargetValue;
							}
						}

						// A control found in the first area is adjusted together with the target
						// only when it currently spans the whole content width, such as a
						// full-width header when a toolbar drops into the left area.
						var otherDockedControl = _otherDockedControl != null && _otherDockedControl.Bounds.Width == _content.Width ? _otherDockedControl : null;
						((Operation)block.Operations[0]).AdjustBounds(_targetControl, computedNewBounds, targetDockX, targetDockY, otherDockedControl);
					}
				}

				var header = base.TargetNode.Model as Header;
				if (header != null)
				{
					// Runs after the bounds change, only when the dragged node's model is a
					// Header, with onlyIfAlreadyHasDefault set.
					Infragistics.Prototypes.IOS.Design.ControlInit.HeaderInit.SetDefaultFontSize(header, _currentDevice, onlyIfAlreadyHasDefault: true);
				}
			}

			/// <summary>
			/// Builds one candidate zone per offered area on the edge chosen by the target's type.
			/// A zone the dragged rectangle overlaps becomes a block of a Left and a Top operation
			/// whose magnitudes are distances to the zone; a zone not overlapped is stored as one
			/// None operation that only draws a preview. When CanApplyDockingRule returns true the
			/// method returns without adding further zones.
			/// </summary>
			protected override void CollectOperations()
			{
				var absoluteRect = _container.MakeAbsoluteRect(base.UnconstrainedBounds);
				Rect absoluteContainerRect = absoluteRect;
				Rect rect;

				bool isHeader = _targetControl.Model is Header;
				int dockHeight = this.GetTargetHeight();

				// Headers dock at the top (y 0) and toolbars at the bottom: a content height of
				// 768 with dock height 45 gives y 723.
				int targetDockY = isHeader ? 0 : _content.Height - dockHeight;
				double distanceY = System.Math.Abs(absoluteRect.Top - targetDockY);
				int relativeDockY = (int)_container.MakeRelativeY(targetDockY);

				// IPad has a second part where the header/footer can be docked. The
				// toolbar and header can both be docked at the same time on IPad.
				// Let's find out if these second area is empty or not. If it's empty
				// default to the old behavior to dock in the entire width, regardless
				// of the device supporting two areas.
				int rightEndOfFirstArea;
				bool areaIsEmpty = DropAreaIsEmpty(targetDockY, out rightEndOfFirstArea);

				// Full width is offered on single-area devices, and on two-area devices while the
				// edge is still empty.
				bool offerFullWidth = !_supports2Areas || areaIsEmpty;
				
				// On devices with two areas, offer the left area when it is empty or its docked control spans the full width.
				bool offerLeftArea = _supports2Areas && (areaIsEmpty || rightEndOfFirstArea == _content.Width);
				
				// Offer Right area only when first area already has a docked control.
				bool offerRightArea = !offerFullWidth && rightEndOfFirstArea < _content.Width - MinIPadRightPartWidth;

				// Distance to x 0, used by the left and full-width zones; the right area
				// recomputes it against its own start.
				double distanceX = System.Math.Abs(absoluteRect.Left);

				// Set when the left area is overlapped, which keeps the full-width zone below from
				// also being stored on an empty two-area edge.
				bool shouldDock = false;

				if (_supports2Areas)
				{
					if (offerLeftArea)
					{
						// Left column width comes from ToolbarInit, passing true for devices that
						// are not iPads.
						var fdTlw = (float)ControlInit.ToolbarInit.GetDefaultWidthForleftColumn(!DeviceInfo.IsIpad(_currentDevice.Id));
						rect = new Rect(0, targetDockY, fdTlw, absoluteRect.Height);
						if (this.CanApplyDockingRule(rect))
						{
							return;
						}

						if (absoluteContainerRect.OverlapsWith(rect))
						{
							shouldDock = true;
							int relativeDockX = (int)_container.MakeRelativeX(rect.Left);

							var snapOperationContainer = new SnapOperationBlock(10,
								new IOSDockingHeaderToolbar.Operation((int)rect.Width, dockHeight, SnapOperation.Target.Left,
									relativeDockX, distanceX),
								new IOSDockingHeaderToolbar.Operation((int)rect.Width, dockHeight, SnapOperation.Target.Top, relativeDockY, distanceY)
									.PlotMatch((int)_container.ContainerBounds.Left, (int)_container.ContainerBounds.Top));
							base.StoreOperationBlock(snapOperationContainer);
						}
						else
						{
							// The preview is inset by 5 on each side: 10 narrower and 10 lower,
							// drawn at x 5 and y targetDockY + 5.
							base.StoreOperation(
								new IOSDockingHeaderToolbar.Operation((int)rect.Width - 10, dockHeight - 10, SnapOperation.Target.None, 0, 0)
									.Plot(5, targetDockY + 5));
						}
					}

					if (offerRightArea)
					{
						var startOfSecondArea = rightEndOfFirstArea;
						// Example: content width 1024 with a first control ending at 320 offers a
						// right area since 320 < 1024 - 300; it starts at 321 and is 703 wide.
						rect = new Rect(startOfSecondArea + 1, targetDockY, _content.Width - (startOfSecondArea + 1), absoluteRect.Height);
						if (this.CanApplyDockingRule(rect))
						{
							return;
						}

						if (absoluteContainerRect.OverlapsWith(rect))
						{
							// Horizontal distance here is measured to the right area's start
							// rather than to 0.
							distanceX = System.Math.Abs(absoluteRect.Left - rect.Left);

							int relativeDockX = (int)_container.MakeRelativeX(rect.Left);

							var snapOperationContainer = new SnapOperationBlock(10,
							new IOSDockingHeaderToolbar.Operation((int)rect.Width, dockHeight, SnapOperation.Target.Left,
								relativeDockX, distanceX),
							new IOSDockingHeaderToolbar.Operation((int)rect.Width, dockHeight, SnapOperation.Target.Top, relativeDockY, distanceY)
								.PlotMatch((int)_container.ContainerBounds.Left, (int)_container.ContainerBounds.Top));
							base.StoreOperationBlock(snapOperationContainer);
						}
						else
						{
							// Unlike the left area, this preview is drawn at full size at the
							// area's own position.
							base.StoreOperation(new IOSDockingHeaderToolbar.Operation((int)rect.Width, dockHeight, SnapOperation.Target.None, 0, 0)
								.Plot((int)rect.Left, targetDockY));
						}
					}
				}

				if (!shouldDock)
				{
					if (offerFullWidth)
					{
						// The zone's height comes from the dragged bounds, while the operations
						// carry dockHeight.
						rect = new Rect(0, targetDockY, _content.Width, absoluteRect.Height);
						if (this.CanApplyDockingRule(rect))
						{
							return;
						}

						if (absoluteContainerRect.OverlapsWith(rect))
						{
							int relativeDockX = (int)_container.MakeRelativeX(rect.Left);

							var snapOperationContainer = new SnapOperationBlock(10,
								new IOSDockingHeaderToolbar.Operation(_content.Width, dockHeight, SnapOperation.Target.Left, relativeDockX, distanceX),
								new IOSDockingHeaderToolbar.Operation(_content.Width, dockHeight, SnapOperation.Target.Top, relativeDockY, distanceY)
									.PlotMatch((int)_container.ContainerBounds.Left, (int)_container.ContainerBounds.Top));
							base.StoreOperationBlock(snapOperationContainer);
						}
						else
						{
							base.StoreOperation(new IOSDockingHeaderToolbar.Operation(_content.Width, dockHeight, SnapOperation.Target.None, 0, 0)
								.Plot(0, targetDockY));
						}
					}
				}
			}

			/// <summary>
			/// Looks for a recorded node whose top equals the dock y and whose left is 0; the first
			/// one found is stored in _otherDockedControl and its right edge is returned through
			/// right. With no recorded nodes or no match it returns true and right stays 0.
			/// </summary>
			private bool DropAreaIsEmpty(int top, out int right)
			{
				right = 0;

				if (_targets == null)
				{
					return true;
				}

				for (int i = 0; i < _targets.Count; i++)
				{
					var node = _targets[i];
					var bounds = node.Bounds;

					if (bounds.Top == top && bounds.Left == 0)
					{
						_otherDockedControl = node;
						right = (int)bounds.Right;
						return false;
					}
				}

				return true;
			}

			private int GetTargetHeight()
			{
				// small iPhones in landscape use a lower header and toolbar
				return IOSDockingHelper.IsSmallIPhoneLandscape(_currentPage) ? 33 : 45;
			}
		}

		/// <summary>
		/// A dock zone candidate holding the size the target takes on commit and an optional
		/// drawing action chosen by PlotMatch or Plot; both return the same instance so they chain
		/// after construction.
		/// </summary>
		private class Operation : SnapOperation
		{
			private readonly int _width;
			private readonly int _height;
			private System.Action<IOSDockingVisual, Bounds> _dump;

			public Operation(int width, int height, SnapOperation.Target targetType, int targetValue, double magnitude)
				: base(targetType, targetValue, magnitude)
			{
				_width = width;
				_height = height;
			}

			public void Dump(IOSDockingVisual visual, Bounds newBounds)
			{
				if (_dump != null)
				{
					_dump(visual, newBounds);
				}
			}

			public Operation PlotMatch(int x, int y)
			{
				// Draws at the given container top-left, taken as absolute coordinates, passing
				// true as the last argument.
				_dump = delegate(IOSDockingVisual visual, Bounds bounds) { visual.DrawRectangle(x, y, _width, _height, true); };
				return this;
			}

			public Operation Plot(int left, int top)
			{
				// Subtracts the new bounds' left and top at draw time, so the drawn offset follows
				// the current drag position; passes false as the last argument.
				_dump = delegate(IOSDockingVisual visual, Bounds bounds) { visual.DrawRectangle(left - bounds.Left, top - bounds.Top, _width, _height, false); };
				return this;
			}

			/// <summary>
			/// Resizes the target to this operation's width and height and shifts it by the dock
			/// position minus the computed new bounds. A control in the other area then takes its
			/// own width minus the target width and a 1-unit gap, shifted right by _width + 1: a
			/// 1024-wide control with _width 320 becomes 703 wide, shifted 321.
			/// </summary>
			public void AdjustBounds(DataObjectTreeNode target, Bounds computedNewBounds, double x, double y, DataObjectTreeNode otherDockedControl)
			{
				var control = (Control)target.Model;
				var bounds = control.GetBounds().ResizeTo(_width, _height);
				bounds = bounds.Move((int)x - computedNewBounds.Left, (int)y - computedNewBounds.Top);

				control.SetBounds(bounds);

				if (otherDockedControl != null)
				{
					// The remainder of the space should be occupied by the control in the second area dock.
					control = (Control)otherDockedControl.Model;
					bounds = control.GetBounds().ResizeTo((int)otherDockedControl.Bounds.Width - _width - 1, _height);
					bounds = bounds.Move(_width + 1, 0);

					control.SetBounds(bounds);
				}
			}
		}
	}

	#endregion Docking rules
}
