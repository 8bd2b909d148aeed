/*
 * Keeps an approximate rectangle for the design screen that encloses the bounds of every tree
 * node, plus padding. Nodes are registered from the tree at construction and as they are added,
 * and each one is marked dirty when registered or when it raises BecameDirty. Dirty nodes are
 * gathered into a set and processed in one deferred UI pass, which widens the rectangle to fit
 * each node and raises ScreenSizeChanged only if it actually changed. The rectangle only grows;
 * removing a node stops tracking it without shrinking the bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Documents.Services;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	/// <summary>
	/// Contains services for treating the "screen" as a resizable object.
	/// </summary>
	public class ScreenSizeServices : IDisposable
	{
		/// <summary>
		/// Padding added on each side when a node pushes past an edge, so the horizontal total
		/// added is 400 and the vertical total is 200.
		/// </summary>
		private const int PaddingLeftRight = 200;
		private const int PaddingTopBottom = 100;
		private readonly HashSet<DataObjectTreeNode> _nodes;
		private readonly TreeServices _treeServices;
		/// <summary>
		/// Starts as the default all-zero Rect, and UpdateScreenSize only ever enlarges it.
		/// </summary>
		private Rect _screenBounds;
		private bool _notifyQueued;
		private bool _disposed;
		private HashSet<DataObjectTreeNode> _dirtyNodes;

		public ScreenSizeServices(TreeServices treeServices)
		{
			_treeServices = treeServices;
			_nodes = new HashSet<DataObjectTreeNode>();
			_dirtyNodes = new HashSet<DataObjectTreeNode>();
			_notifyQueued = false;
			// The criteria visit every node, so all existing nodes are registered and marked dirty
			// before the first notification is queued.
			foreach (var node in _treeServices.Tree.GetNodes(n => DataObjectTree.VisitingCriteria.Visit))
			{
				RegisterNode(node);
			}
			_treeServices.NodeAdded += OnNodeAdded;
			_treeServices.NodeRemoved += OnNodeRemoved;
			QueueNotification();
		}

		/// <summary>
		/// Gets the approximate bounds of the screen (currently defined as the smallest rect containing all 
		/// of the control's bounds, with some padding added).
		/// </summary>
		public Rect ScreenBounds
		{
			get { return _screenBounds; }
		}

		public event EventHandler<BoundsSizeChangedEventArgs> ScreenSizeChanged;

		public void Dispose()
		{
			// Set first so a flush that is already queued, or an event raised during teardown,
			// does nothing.
			_disposed = true;
			foreach (var node in _nodes.ToList())
			{
				UnregisterNode(node);
			}
			_dirtyNodes.Clear();
			_nodes.Clear();
			_treeServices.NodeAdded -= OnNodeAdded;
			_treeServices.NodeRemoved -= OnNodeRemoved;
		}

		private void RegisterNode(DataObjectTreeNode node)
		{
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
				return;

			RegisterNode(e.Node);
			QueueNotification();
		}

		private void OnNodeRemoved(object sender, NodeEventArgs e)
		{
			if (_disposed)
				return;

			// Bounds are not recomputed on removal, so the screen keeps any size the removed node
			// caused.
			UnregisterNode(e.Node);
		}

		private void OnNodeDirty(object sender, EventArgs e)
		{
			if (_disposed)
				return;

			var node = (DataObjectTreeNode)sender;
			_dirtyNodes.Add(node);
			QueueNotification();
		}

		private void QueueNotification()
		{
			if (!_notifyQueued && !_disposed && _dirtyNodes.Count > 0)
			{
				_notifyQueued = true;
				UIElementExtensions.RunOnUi(FlushNotifications, true);
			}
		}

		private void FlushNotifications()
		{
			if (!_disposed && _dirtyNodes.Count > 0)
			{
				// The dirty set is swapped for a new one before updating, so nodes dirtied during
				// the updates land in the new set.
				var queue = _dirtyNodes;
				_dirtyNodes = new HashSet<DataObjectTreeNode>();
				var oldBounds = _screenBounds;
				foreach (var node in queue)
				{
					UpdateScreenSize(node);
				}
				if (oldBounds != _screenBounds)
				{
					NotifyScreenChanged(oldBounds, _screenBounds);
				}
			}
			_notifyQueued = false;
		}

		private void UpdateScreenSize(DataObjectTreeNode node)
		{
			// A node with empty or all-zero bounds has no known layout yet, so it is left out
			// rather than stretching the screen toward the origin.
			if (node.Bounds.IsEmpty || node.Bounds.X == 0 && node.Bounds.Y == 0 && node.Bounds.Width == 0 && node.Bounds.Height == 0)
			{
				// Don't update based on unknown node sizes
				return;
			}

			if (node.Bounds.X + node.Bounds.Width > _screenBounds.X + _screenBounds.Width)
			{
				// Example: with bounds (0,0,0,0) and a node at X=100, Width=50, the right edge 150
				// exceeds 0, so Width becomes 150 + 400 = 550 and X becomes -200, spanning -200 to
				// 350.
				_screenBounds.Width = node.Bounds.X + node.Bounds.Width - _screenBounds.X + PaddingLeftRight * 2;
				_screenBounds.X -= PaddingLeftRight;
			}
			if (node.Bounds.Y + node.Bounds.Height > _screenBounds.Y + _screenBounds.Height)
			{
				_screenBounds.Height = node.Bounds.Y + node.Bounds.Height - _screenBounds.Y + PaddingTopBottom * 2;
				_screenBounds.Y -= PaddingTopBottom;
			}
			if (node.Bounds.X < _screenBounds.X)
			{
				// The left and top checks run after the right and bottom ones and use the already
				// widened rectangle, so a node is compared against padding added earlier.
				_screenBounds.Width += _screenBounds.X - node.Bounds.X + PaddingLeftRight * 2;
				_screenBounds.X = node.Bounds.X - PaddingLeftRight;
			}
			if (node.Bounds.Y < _screenBounds.Y)
			{
				_screenBounds.Height += _screenBounds.Y - node.Bounds.Y + PaddingTopBottom * 2;
				_screenBounds.Y = node.Bounds.Y - PaddingTopBottom;
			}
		}

		private void NotifyScreenChanged(Rect oldBounds, Rect newBounds)
		{
			// Only raised from FlushNotifications when the bounds changed, carrying both old and
			// new rectangles.
			if (ScreenSizeChanged != null)
			{
				ScreenSizeChanged(this, new BoundsSizeChangedEventArgs
				{
					OldBounds = oldBounds,
					NewBounds = newBounds
				});
			}
		}
	}
}
