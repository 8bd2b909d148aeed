/*
 * Maintains the designer's tree of model nodes and keeps attached flags on each node (locked,
 * visible, ancestor-locked, ancestor-invisible), plus each control's disabled-parent metadata, in
 * step with the model. When a node for a drop-capable container with a visual is added, the
 * container is registered under its tree root, and it is unregistered when its node is removed.
 * Drag logic reads these registrations to list the containers under a point that can accept the
 * moved objects. Model change events for visibility, locking and enabled state push the new flags
 * down through descendants and unselect nodes that become hidden or locked.
 */
namespace Infragistics.Prototypes.Documents.Views.Services
{
	using DataObject = Infragistics.Models.Data.DataObject;
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Linq;
	using Infragistics.Models.Data;
	using Infragistics.Prototypes.Documents.Services;
	using Infragistics.Prototypes.Model.Design;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Controls;

	public class TreeServices : DataObjectTreeManager
	{
		/// <summary>
		/// Visible defaults to true, so a node whose model is not a Control reads as visible; the
		/// other three are registered without metadata and read as false until set.
		/// </summary>
		public static readonly DependencyProperty VisibleProperty = DependencyProperty.RegisterAttached("Visible", typeof(bool), typeof(TreeServices), new PropertyMetadata(true));
		public static readonly DependencyProperty LockedProperty = DependencyProperty.RegisterAttached("Locked", typeof(bool), typeof(TreeServices), null);
		public static readonly DependencyProperty AncestorInvisibleProperty = DependencyProperty.RegisterAttached("AncestorInvisible", typeof(bool), typeof(TreeServices), null);
		public static readonly DependencyProperty AncestorLockedProperty = DependencyProperty.RegisterAttached("AncestorLocked", typeof(bool), typeof(TreeServices), null);

		private readonly ViewDesignerServices _services;
		private readonly TreeHelper _treeHelper;
		/// <summary>
		/// Maps each tree root to the drop containers registered under it; the next field is the
		/// reverse map, so each container belongs to exactly one root, and RegisterContainer and
		/// UnregisterContainer keep the two in step.
		/// </summary>
		private readonly Dictionary<DataObject, HashSet<IContainer>> _surfaceContainers;
		private readonly Dictionary<IContainer, DataObject> _surfaceContainerToRoot;

		public TreeServices(ViewDesignerServices services, TreeHelper treeHelper)
			: base(services.NotifyChangesServices, services.ModelViewServices, new ParentResolver(), new BoundsResolver(services.ModelViewServices))
		{
			_services = services;
			_treeHelper = treeHelper;
			_surfaceContainers = new Dictionary<DataObject, HashSet<IContainer>>();
			_surfaceContainerToRoot = new Dictionary<IContainer, DataObject>();
			// From construction on, every model property change reaches OnModelPropertyChanged,
			// which refreshes the node flags.
			_services.ModelServices.ModelPropertyChanged += OnModelPropertyChanged;
		}

		public int SurfaceContainersCount
		{
			get
			{
				// Counts entries in the reverse map, which equals the total size of all root sets.
				return _surfaceContainerToRoot.Count;
			}
		}

		private class BoundsResolver : IDataObjectBoundsResolver
		{
			private readonly Designers.Services.IModelViewServices _services;

			public BoundsResolver(Designers.Services.IModelViewServices services)
			{
				_services = services;
			}

			public Rect GetBounds(DataObject element)
			{
				return _services.GetBounds(element);
			}
		}

		private class ParentResolver : IDataObjectParentResolver
		{
			public DataObject GetParent(DataObject o)
			{
				// The design-time parent wins; otherwise the cast takes the model's ParentElement,
				// so the model must be a ViewElement here.
				return ControlExtensions.GetDesignTimeParent(o) ?? ((ViewElement)o).ParentElement;
			}

			public int GetPositionInParent(DataObject o)
			{
				var parent = GetParent(o);
				// A Panel is tested first because its children are indexed as Control; -1 means
				// the parent is neither a Panel nor an IContainer.
				var panel = parent as Panel;
				if (panel != null)
				{
					return panel.Children.IndexOf((Control)o);
				}
				var container = parent as IContainer;
				if (container != null)
				{
					return container.Children.IndexOf(o);
				}
				return -1;
			}
		}

		public static bool GetLocked(DependencyObject node)
		{
			// Convert.ToBoolean turns the stored object into a bool, so the same pattern serves
			// all four getters.
			return Convert.ToBoolean(node.GetValue(LockedProperty));
		}

		public static void SetLocked(DependencyObject node, bool value)
		{
			node.SetValue(LockedProperty, value);
		}

		public static bool GetVisible(DependencyObject node)
		{
			return Convert.ToBoolean(node.GetValue(VisibleProperty));
		}

		public static void SetVisible(DependencyObject node, bool value)
		{
			node.SetValue(VisibleProperty, value);
		}

		public static void SetAncestorLocked(DependencyObject node, bool value)
		{
			node.SetValue(AncestorLockedProperty, value);
		}

		public static bool GetAncestorLocked(DependencyObject node)
		{
			return Convert.ToBoolean(node.GetValue(AncestorLockedProperty));
		}

		public static void SetAncestorInvisible(DependencyObject node, bool value)
		{
			node.SetValue(AncestorInvisibleProperty, value);
		}

		public static bool GetAncestorInvisible(DependencyObject node)
		{
			return Convert.ToBoolean(node.GetValue(AncestorInvisibleProperty));
		}

		public bool InModelVisualTree(DataObject model)
		{
			return _services.ControlDesignServices.GetMetadata(model).InVisualTree;
		}

		public Rect GetModelBounds(DataObject model)
		{
			return Tree.GetBounds(model);
		}

		public Rect GetModelBounds(DataObject relativeTo, DataObject model)
		{
			Rect modelBounds = GetModelBounds(model);
			Rect visualBounds = GetModelBounds(relativeTo);

			// Subtracts the reference's origin and keeps the size: a model at (50,30) measured
			// against one at (20,10) gives (30,20).
			return new Rect(modelBounds.Left - visualBounds.Left, modelBounds.Top - visualBounds.Top, modelBounds.Width, modelBounds.Height);
		}

		public Rect GetModelBounds(IEnumerable<DataObject> items)
		{
			// Starts the union inverted so the first item sets every edge; for items (0,0,10,10)
			// and (5,5,10,10) the result is (0,0,15,15).
			double left = double.MaxValue;
			double top = double.MaxValue;
			double right = double.MinValue;
			double bottom = double.MinValue;

			Rect bounds;
			foreach (DataObject item in items)
			{
				bounds = GetModelBounds(item);
				if (bounds.Left < left)
				{
					left = bounds.Left;
				}

				if (bounds.Top < top)
				{
					top = bounds.Top;
				}

				if (bounds.Right > right)
				{
					right = bounds.Right;
				}

				if (bounds.Bottom > bottom)
				{
					bottom = bounds.Bottom;
				}
			}

			// Bottom still at MinValue means no item was enumerated, so an empty sequence yields
			// Rect.Empty.
			if (bottom == double.MinValue)
			{
				return Rect.Empty;
			}

			return new Rect(left, top, right - left, bottom - top);
		}

		public event EventHandler<NodeEventArgs> NodeAdded;
		public event EventHandler<NodeEventArgs> NodeRemoved;

		/// <summary>
		/// Lazy iterator that yields nothing when the root branch has no registered containers; the
		/// hit and move checks run only as the caller enumerates.
		/// </summary>
		public IEnumerable<IContainer> GetTargetContainersAt(Point position, DataObject rootBranch, IEnumerable<DataObject> objectsToMove)
		{
			HashSet<IContainer> surfaceContainers;
			if (_surfaceContainers.TryGetValue(rootBranch, out surfaceContainers))
			{
				// First add the current container if it is a group to give the opportunity
				// to drop an object back into a group when it has been moved away from it
				//
				if (_services.ContainerEditServices.CurrentContainer is Group)
				{
					// This group is yielded without the hit or move checks and may be yielded
					// again by the loop below if it is also registered and passes them.
					yield return _services.ContainerEditServices.CurrentContainer;
				}

				IContainer c;

				// Keeps only containers for which the tree helper's IsAncestorOrSelf test passes
				// against the current edited container.
				using (var containers = surfaceContainers
					.Where(x => IsAncestorOrSelf(x))
					.GetEnumerator())
				{
					while (containers.MoveNext())
					{
						c = containers.Current;
						if (ContainsPoint(c.Control, position) && CanMoveObjectToContainer(objectsToMove, c.Control))
						{
							yield return c;
						}
					}
				}
			}
		}

		private bool ContainsPoint(Control container, Point position)
		{
			// The root container always counts as hit, so it stays a target wherever the point
			// lies; other containers are hit-tested on the control from GetHitControlFor.
			return Tree.GetBounds(GetHitControlFor(container)).Contains(position) || container == _services.GetRootContainer().Control;
		}

		public bool IsLocked(DataObject sceneModel)
		{
			// A model whose data type the activation features do not support is treated as locked,
			// whatever its locked flag says.
			return ControlExtensions.GetLocked(sceneModel) || !Activation.Features.SupportsControl(sceneModel.GetDataType().FullName);
		}

		public void SetLocked(DataObject sceneModel, bool locked)
		{
			_services.SceneEditorServices.UpdateViewObject<DataObject>(sceneModel, model => ControlExtensions.SetLocked(model, locked), null, true);
		}

		public bool IsAnyAncestorOrSelfLocked(DataObject model)
		{
			return IsLocked(model) || IsAnyAncestorLocked(model);
		}

		public bool IsAnyAncestorLocked(DataObject model)
		{
			DataObjectTreeNode node = Tree.Find(model);

			if (node == null)
			{
				return false;
			}

			// Tree nodes without a model are passed over; any ancestor that IsLocked reports as
			// locked makes the result true.
			DataObjectTreeNode locked = Tree.GetFirstAncestor(node, delegate(DataObjectTreeNode current)
			{
				return current.Model != null && IsLocked(current.Model);
			});

			return locked != null;
		}

		public bool IsAnyAncestorOrSelfHidden(DataObject model)
		{
			Control control = model as Control;
			// Non-control models can never be hidden.
			if (control == null)
			{
				return false;
			}

			if (!control.IsVisible)
			{
				return true;
			}

			DataObjectTreeNode node = Tree.Find(model);

			if (node == null)
			{
				return false;
			}

			DataObjectTreeNode hidden = Tree.GetFirstAncestor(node, delegate(DataObjectTreeNode current)
			{
				return current.Model is Control && !((Control)current.Model).IsVisible;
			});

			return hidden != null;
		}

		public bool HasDisabledParent(Control element)
		{
			// Shares its query with GetDisabledParent; Any stops at the first disabled ancestor
			// the tree helper returns.
			var controls = from control in _treeHelper.Ancestors<Control>(element)
						   where !control.IsEnabled
						   select control;
			return controls.Any();
		}

		public Control GetDisabledParent(Control element)
		{
			var controls = from control in _treeHelper.Ancestors<Control>(element)
						   where !control.IsEnabled
						   select control;
			return controls.FirstOrDefault();
		}

		public bool IsBeingClipped(DataObjectTreeNode node)
		{
			// Compares the node's own bounds against each ancestor's bounds while walking up from
			// its parent.
			var r = node.Bounds;
			node = node.Parent;
			bool clipped = false;
			bool foundContainer = false;
			while (node != null && node.Model != null)
			{
				// A Layer ends the walk with false.
				if (node.Model is Layer)
				{
					// Stop when after the root layer. the scene/base container has been reach and everything is visible.
					return false;
				}

				if (!foundContainer && node.Model is IContainer)
				{
					// The first container met decides early: if it is being edited, the node is
					// treated as fully visible.
					foundContainer = true;
					if (IsContainerBeingEdit(node.Model))
					{
						return false;
					}
				}

				if (IsContainerBeingEdit(node.Model))
				{
					return clipped;
				}
				// Only a clipping container whose bounds do not overlap the node clips it; for
				// example, a node at (200,200,10,10) under a clipping container at (0,0,100,100)
				// is clipped.
				if (!clipped && node.Model is IContainer && ((IContainer)node.Model).ClipsChildren && !node.Bounds.OverlapsWith(r))
				{
					clipped = true;
				}

				if (foundContainer)
				{
					// Clipping can only be set on a container, which also sets foundContainer, so
					// the first clipping container returns true at once.
					if (clipped)
					{
						return true;
					}
				}
				node = node.Parent;
			}
			return clipped;
		}

		/// <summary>
		/// Checks if the specified parent object is valid for the model objects being moved and the specified container
		/// </summary>
		public bool CanMoveObjectToContainer(IEnumerable<DataObject> objectsToMove, Control container)
		{
			// A parent can't has a locked ancestor
			if (IsAnyAncestorLocked(container))
			{
				// Each test rejects on its own, so the cheaper tree checks run before the
				// per-object and composite checks.
				return false;
			}

			// A parent can't has no visible ancestor
			if (IsAnyAncestorOrSelfHidden(container))
			{
				return false;
			}

			// Check if the container can hold all the objects
			foreach (DataObject model in objectsToMove)
			{
				// Objects that are not ViewElements skip the per-object checks and are judged only
				// by the composite-controls service.
				ViewElement item = model as ViewElement;

				if (item != null)
				{
					// Can't add iteself or a descendant as children
					if (item.IsAncestorOf(container))
					{
						return false;
					}

					if (!item.CanMoveTo(container))
					{
						return false;
					}
				}
			}

			// The composite-controls service gets the last word, after every per-object check has
			// passed.
			if (!_services.CompositeControlsServices.CanMoveObjectsToContainer(objectsToMove, container))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Yields only the nearest matches: a child of type T is returned without searching under
		/// it, while a non-matching child is searched through.
		/// </summary>
		public IEnumerable<T> GetDescendants<T>(DataObjectTreeNode node) where T : class
		{
			foreach (var child in node.Children)
			{
				if (child.Model is T)
				{
					yield return child.Model as T;
				}
				else
				{
					foreach (var childDescendant in GetDescendants<T>(child))
					{
						yield return childDescendant;
					}
				}
			}
		}

		protected override void OnNodeRemoved(DataObjectTreeNode node, DataObject model)
		{
			var container = model as IContainer;
			if (container != null)
			{
				// Containers that were never registered pass through here harmlessly, because
				// UnregisterContainer only acts on known entries.
				UnregisterContainer(container);
			}

			if (this.NodeRemoved != null)
			{
				this.NodeRemoved(this, new NodeEventArgs { Node = node });
			}
		}

		protected override void OnNodeAdded(DataObjectTreeNode node)
		{
			var container = node.Model as IContainer;
			if (container != null)
			{
				var visual = node.Visual;
				var metadata = _services.ControlDesignServices.GetMetadata(node.Model);
				// Only containers with a visual and drop-supported metadata become drag targets;
				// they are filed under their tree root.
				if (visual != null && metadata.IsDropSupported)
				{
					var root = Tree.GetRoot(node);
					RegisterContainer(root, container);
				}
			}
			// Flags are initialised before NodeAdded fires, so handlers see a node whose flags are
			// already set.
			InitNode(node);
			if (this.NodeAdded != null)
			{
				this.NodeAdded(this, new NodeEventArgs { Node = node });
			}
		}

		private void RegisterContainer(DataObject root, IContainer container)
		{
			HashSet<IContainer> containers;
			if (!_surfaceContainers.TryGetValue(root, out containers))
			{
				containers = new HashSet<IContainer>();
				_surfaceContainers[root] = containers;
			}
			containers.Add(container);
			// Dictionary.Add throws on a duplicate key, so a container must be unregistered before
			// it can be registered again.
			_surfaceContainerToRoot.Add(container, root);
		}

		private void UnregisterContainer(IContainer container)
		{
			DataObject root;
			if (_surfaceContainerToRoot.TryGetValue(container, out root))
			{
				_surfaceContainerToRoot.Remove(container);
				HashSet<IContainer> containers = _surfaceContainers[root];
				// A root whose set becomes empty is dropped, so GetTargetContainersAt then yields
				// nothing for it.
				if (containers.Remove(container) && containers.Count == 0)
				{
					_surfaceContainers.Remove(root);
				}
			}
		}

		private void SetAncestorInvisibleForDescendants(DataObjectTreeNode treeNode, bool visible)
		{
			foreach (DataObjectTreeNode child in treeNode.Children)
			{
				// The visible argument describes the ancestor chain; recursion stops at children
				// that are themselves hidden, whose subtrees keep an invisible ancestor anyway.
				SetAncestorInvisible(child, !visible);
				bool childVisible = GetVisible(child);
				if (childVisible)
				{
					SetAncestorInvisibleForDescendants(child, visible);
				}
			}
		}

		private void SetAncestorLockedForDescendants(DataObjectTreeNode treeNode, bool locked)
		{
			foreach (DataObjectTreeNode child in treeNode.Children)
			{
				// Recursion stops at children that are locked themselves, since their descendants
				// stay ancestor-locked through them.
				SetAncestorLocked(child, locked);
				bool childLocked = GetLocked(child);
				if (!childLocked)
				{
					SetAncestorLockedForDescendants(child, locked);
				}
			}
		}

		private void InitNode(DataObjectTreeNode node)
		{
			// The node's own flag is set first and pushed to existing children before its
			// AncestorLocked is read from its parent's two flags.
			bool locked = IsLocked(node.Model);
			SetLocked((DependencyObject)node, locked);
			if (locked)
			{
				SetAncestorLockedForDescendants(node, true);
			}
			SetAncestorLocked(node, node.Parent != null && (GetLocked(node.Parent) || GetAncestorLocked(node.Parent)));

			Control control = node.Model as Control;
			if (control != null)
			{
				// Only controls get an explicit Visible value; other models keep the default of
				// true.
				bool visible = control.IsVisible;
				SetVisible(node, visible);
				if (!visible)
				{
					SetAncestorInvisibleForDescendants(node, false);
				}
			}
			SetAncestorInvisible(node, node.Parent != null && (!GetVisible(node.Parent) || GetAncestorInvisible(node.Parent)));

			if (control != null)
			{
				// Stores the control's own disabled-ancestor state, then refreshes that flag on
				// its Control descendants.
				bool hasDisabledParent = HasDisabledParent(control);
				DesignMetadata.SetHasDisabledParent(control, hasDisabledParent);
				UpdateHasDisabledParent(node, !hasDisabledParent);
			}
		}

		private void OnModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			if (e.Property == Control.IsVisibleProperty || e.Property == ControlExtensions.LockedExtensionProperty || e.Property == Control.IsEnabledProperty)
			{
				// Only the three properties above pass the check, and the sender is cast to
				// Control for each of them.
				Control element = (Control)sender;

				var node = Tree.Find(element);

				if (node != null)
				{
					if (e.Property == Control.IsVisibleProperty)
					{
						bool visible = element.IsVisible;
						SetVisible(node, visible);
						// Descendants become visible only if this node is visible and has no
						// invisible ancestor: showing a node under a hidden parent passes false,
						// so its subtree stays ancestor-invisible.
						SetAncestorInvisibleForDescendants(node, visible && !GetAncestorInvisible(node));
						if (!visible)
						{
							RemoveFromSelection(node);
						}
					}
					else if (e.Property == ControlExtensions.LockedExtensionProperty)
					{
						bool locked = IsLocked(element);
						SetLocked((DependencyObject)node, locked);
						// Locking propagates if this node or any of its ancestors is locked, so
						// unlocking a node under a locked parent keeps its subtree
						// ancestor-locked.
						SetAncestorLockedForDescendants(node, locked || GetAncestorLocked(node));
						if (locked)
						{
							RemoveFromSelection(node);
						}
					}
					else if (e.Property == Control.IsEnabledProperty)
					{
						// The event's new value serves as this node's enabled state for its
						// descendants.
						this.UpdateHasDisabledParent(node, (bool)e.NewValue);
					}
				}
			}
		}

		private void UpdateHasDisabledParent(DataObjectTreeNode treeNode, bool isTreeNodeEnabled)
		{
			var descendants = this.GetDescendants(treeNode);
			foreach (var control in descendants)
			{
				// A descendant is flagged when this node is disabled or when the tree helper finds
				// another disabled ancestor.
				DesignMetadata.SetHasDisabledParent(control, !isTreeNodeEnabled || this.HasDisabledParent(control));
			}
		}

		private void RemoveFromSelection(DataObjectTreeNode node)
		{
			((Designers.Services.ISelectionServices)_services.SelectionServices).Unselect(GetDescendants(node).Prefix<DataObject>(node.Model));
		}

		/// <summary>
		/// Unlike GetDescendants&lt;T&gt;, a child that is not a Control ends the walk for its
		/// whole subtree.
		/// </summary>
		private IEnumerable<Control> GetDescendants(DataObjectTreeNode node)
		{
			foreach (var child in node.Children)
			{
				Control viewElement = child.Model as Control;
				if (viewElement != null)
				{
					yield return viewElement;
					foreach (Control descendant in GetDescendants(child))
					{
						yield return descendant;
					}
				}
			}
		}

		private bool IsAncestorOrSelf(IContainer c)
		{
			return _treeHelper.IsAncestorOrSelf(_services.ContainerEditServices.CurrentContainer.Control, c.Control);
		}

		private bool IsContainerBeingEdit(DataObject container)
		{
			// True when any edited root container wraps exactly this object.
			return _services.ContainerEditServices.RootContainers.Any(x => x.Container.Container == container);
		}

		private Control GetHitControlFor(Control control)
		{
			// StateCheckListItemControl isn't hit testable and doesn't provide an ItemPart that's visual
			// so instead we use Item node to locate as well as hittest element.
			ListItemContent content = control.ParentControl as ListItemContent;
			if (content != null)
			{
				ListItem item = content.GetFirstAncestor<ListItem>(false);
				if (item != null)
				{
					return item;
				}
			}
			// Falls back to the control itself when its parent is not a ListItemContent or no
			// ListItem ancestor exists.
			return control;
		}
	}

	/// <summary>
	/// Carries the affected tree node for the NodeAdded and NodeRemoved events.
	/// </summary>
	public class NodeEventArgs : EventArgs
	{
		public DataObjectTreeNode Node { get; set; }
	}

	public class BoundsSizeChangedEventArgs : EventArgs
	{
		public Rect OldBounds { get; set; }
		public Rect NewBounds { get; set; }
	}
}
