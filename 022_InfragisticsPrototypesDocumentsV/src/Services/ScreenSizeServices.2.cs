/*
 * Keeps a padded rectangle, ScreenBounds, that grows to cover the bounds of the nodes in the tree
 * service's tree. Nodes are registered at construction and when added. Each registered node is
 * subscribed to BecameDirty and marked dirty. Dirty nodes are batched, and a single
 * FlushNotifications call, scheduled through RunOnUi, folds each dirty node's bounds into the
 * rectangle. It raises ScreenSizeChanged only if the rectangle actually changed. The rectangle
 * never shrinks: removing a node only unregisters it. Dispose unsubscribes from everything, and
 * the _disposed flag makes any flush or event that arrives later do nothing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using Infragistics.Prototypes.Documents.Services;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	public class ScreenSizeServices : IDisposable
	{
		/// <summary>
		/// Extra space added on each side whenever the bounds grow horizontally; PaddingTopBottom
		/// does the same vertically.
		/// </summary>
		private const int PaddingLeftRight = 200;
		private const int PaddingTopBottom = 100;

		private readonly HashSet<DataObjectTreeNode> _nodes;
		private readonly TreeServices _treeServices;
		/// <summary>
		/// Not readonly because FlushNotifications swaps in a fresh set and iterates the old one,
		/// so nodes marked dirty meanwhile are kept for the next flush.
		/// </summary>
		private HashSet<DataObjectTreeNode> _dirtyNodes;
		/// <summary>
		/// Starts as default(Rect), which is (0,0,0,0), so the grown rectangle always includes that
		/// origin point.
		/// </summary>
		private Rect _screenBounds;
		private bool _notifyQueued;
		private bool _disposed;

		public ScreenSizeServices(TreeServices treeServices)
		{
			_treeServices = treeServices;
			_nodes = new HashSet<DataObjectTreeNode>();
			_dirtyNodes = new HashSet<DataObjectTreeNode>();
			_notifyQueued = false;
			
			foreach (DataObjectTreeNode node in _treeServices.Tree.GetNodes(n => DataObjectTree.VisitingCriteria.All))
			{
				RegisterNode(node);
			}

			_treeServices.NodeAdded += OnNodeAdded;
			_treeServices.NodeRemoved += OnNodeRemoved;
			this.QueueNotification();
		}

		public Rect ScreenBounds
		{
			get { return _screenBounds; }
		}

		public void Dispose()
		{
			this._disposed = true;

			// Iterates over a copy, because UnregisterNode removes entries from _nodes.
			foreach (DataObjectTreeNode node in new List<DataObjectTreeNode>(_nodes))
			{
				this.UnregisterNode(node);
			}

			_dirtyNodes.Clear();
			_nodes.Clear();

			_treeServices.NodeAdded -= OnNodeAdded;
			_treeServices.NodeRemoved -= OnNodeRemoved;
		}

		private void RegisterNode(DataObjectTreeNode node)
		{			
			// HashSet.Add returns false for a node that is already registered, so the handler is
			// never attached twice.
			if (_nodes.Add(node))
            {
				node.BecameDirty += OnNodeDirty;
				_dirtyNodes.Add(node);
			}
		}

		private void UnregisterNode(DataObjectTreeNode node)
		{
			if (_nodes.Remove(node))
            {
				_dirtyNodes.Remove(node);
				node.BecameDirty -= OnNodeDirty;
			}
		}

		private void OnNodeAdded(object sender, NodeEventArgs e)
		{
			if (_disposed)
			{
				return;
			}
			RegisterNode(e.Node);

			this.QueueNotification();
		}

		private void OnNodeRemoved(object sender, NodeEventArgs e)
		{
			if (_disposed)
			{
				return;
			}
			// Removal queues no flush and leaves ScreenBounds unchanged.
			UnregisterNode(e.Node);
		}

		private void OnNodeDirty(object sender, EventArgs e)
		{
			if (_disposed)
			{
				return;
			}
			var node = (DataObjectTreeNode)sender;
			_dirtyNodes.Add(node);

			QueueNotification();
		}

		private void QueueNotification()
		{
			// At most one flush is pending at a time, and nothing is scheduled while no node is
			// dirty.
			if (!_notifyQueued && !_disposed && _dirtyNodes.Count > 0)
			{
				_notifyQueued = true;
				UIElementExtensions.RunOnUi(this.FlushNotifications, true);
			}
		}

		private void FlushNotifications()
		{
			// The flag is cleared first, so a node dirtied from here on can queue another flush.
			_notifyQueued = false;

			if (!_disposed && _dirtyNodes.Count > 0)
			{
				HashSet<DataObjectTreeNode> oldDirtyNodes = _dirtyNodes;
				_dirtyNodes = new HashSet<DataObjectTreeNode>();

				Rect oldBounds = _screenBounds;

				foreach (DataObjectTreeNode node in oldDirtyNodes)
				{
					this.UpdateScreenSize(node);
				}

				if (oldBounds != _screenBounds)
				{
					NotifyScreenChanged(oldBounds, _screenBounds);
				}
			}					
		}

		[SuppressMessage("StyleCopPlus.StyleCopPlusRules", "SP2101:MethodMustNotContainMoreLinesThan", Justification = "Reviewed.")]
		private void UpdateScreenSize(DataObjectTreeNode node)
		{
			// Nodes with empty bounds or bounds that are all zero are skipped.
			if (node.Bounds != Rect.Empty && (node.Bounds.X != 0 || node.Bounds.Y != 0 || node.Bounds.Width != 0 || node.Bounds.Height != 0))
			{
				if (node.Bounds.X + node.Bounds.Width > _screenBounds.X + _screenBounds.Width)
				{
					// For example, from (0,0,0,0), a node at X=100 with Width=50 gives
					// Width=100+50-0+400=550 and X=-200. The bounds then span -200 to 350, which
					// is 200 of padding on each side.
					_screenBounds.Width = node.Bounds.X + node.Bounds.Width - _screenBounds.X + (PaddingLeftRight * 2);
					_screenBounds.X -= PaddingLeftRight;
				}

				if (node.Bounds.Y + node.Bounds.Height > _screenBounds.Y + _screenBounds.Height)
				{
					_screenBounds.Height = node.Bounds.Y + node.Bounds.Height - _screenBounds.Y + (PaddingTopBottom * 2);
					_screenBounds.Y -= PaddingTopBottom;
				}

				// Continuing the example, a node at X=-300 gives Width=550+(-200+300)+400=1050 and
				// X=-500, so the left edge sits 200 past the node and the right edge moves to 550.
				if (node.Bounds.X < _screenBounds.X)
				{
					_screenBounds.Width += _screenBounds.X - node.Bounds.X + (PaddingLeftRight * 2);
					_screenBounds.X = node.Bounds.X - PaddingLeftRight;
				}

				if (node.Bounds.Y < _screenBounds.Y)
				{
					_screenBounds.Height += _screenBounds.Y - node.Bounds.Y + (PaddingTopBottom * 2);
					_screenBounds.Y = node.Bounds.Y - PaddingTopBottom;
				}
			}
		}

		public event EventHandler<BoundsSizeChangedEventArgs> ScreenSizeChanged;

		/// <summary>
		/// Raised only from FlushNotifications, and only when the rectangle differs from its value
		/// before the flush.
		/// </summary>
		private void NotifyScreenChanged(Rect oldBounds, Rect newBounds)
		{
			if (ScreenSizeChanged != null)
			{
				ScreenSizeChanged(this, new BoundsSizeChangedEventArgs { OldBounds = oldBounds, NewBounds = newBounds });
			}
		}
	}
}
