/*
 * Adapts the shared snapping logic to the view designer, where models live inside groups, items
 * controls, scrollable containers and a sized viewbox. AdjustToParent, AddAutosizeToBounds and
 * RemoveAutosizeFromBounds shift bounds between a parent's coordinates and the absolute
 * coordinates that snapping uses. The two autosize methods undo each other's shifts. Before snaps
 * are processed, the viewbox is added as a synthetic tree node so snaps can visit it.
 * GetNodeForSnaps rebuilds the ancestor chain so that children of scrollable containers are
 * measured with ScrollableContainerBoundsResolver. ConsiderModelForSnaps decides which nodes are
 * skipped, passed through to their children, or handed to the base class.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Infragistics.Prototypes.Model.Views.Design;
using DataObjectTree = Infragistics.Prototypes.Documents.Services.DataObjectTree;
using Point = System.Windows.Point;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class ViewSnapServices : SnapServices
    {
        private readonly ViewDesignerServices _viewDesignerServices;

        public ViewSnapServices(DesignerServices services)
            : base(services)
        {
            // The as cast gives null for any other services type, and the members below
            // dereference this field without a check.
            _viewDesignerServices = services as ViewDesignerServices;           
        }

        public ViewDesignerServices Services
        {
            get { return _viewDesignerServices; }
        }

        /// <summary>
        /// Starts from the base result. If the parent is an IItemsControl and exactly one model is
        /// affected, the bounds move by that model's visual position inside the container. If the
        /// parent is also an IContainer, its offsets are subtracted. For example, with OffsetX 20
        /// and OffsetY 0, bounds at (100,50) become (80,50).
        /// </summary>
        public override Bounds AdjustToParent(IInteractiveSnapElement element, Bounds newBounds)
        {
            Bounds result = base.AdjustToParent(element, newBounds);
            DataObjectTreeNode parent = GetParent(element);
            if (parent == null)
            {
                return result;
            }

            var bootstrapContainer = parent.Model as IItemsControl;
            if (bootstrapContainer != null &&
                element.AffectedModels != null && element.AffectedModels.Count == 1)
            {
                var obj = element.AffectedModels.First();
                if (obj != null)
                {
                    UIElement elementFrameworkElement = _viewDesignerServices.ToVisual(bootstrapContainer as DataObject);
                    UIElement dragElementFrameworkElement = _viewDesignerServices.ToVisual(obj);
                    // Transforming the origin gives the dragged visual's top-left corner in the
                    // container's coordinates. The int casts truncate, so 12.7 becomes 12.
                    System.Windows.Point dragElementPoint = dragElementFrameworkElement.TransformToVisual(elementFrameworkElement)
                        .Transform(new System.Windows.Point());
                    result = result.Move((int)dragElementPoint.X, (int)dragElementPoint.Y);
                }
            }

            var container = parent.Model as IContainer;
            if (container != null)
            {
                return result.Move(-(int)container.OffsetX, -(int)container.OffsetY);
            }

            return result;
        }

        /// <summary>
        /// For a group, the bounds move back by the group's position relative to the view. For an
        /// element whose parent is a group, they move forward by the parent's position. With a
        /// relative position of (30,10), a group's bounds shift by (-30,-10).
        /// </summary>
        public override Bounds AddAutosizeToBounds(DataObject element, Bounds newBounds, Bounds originalBounds)
        {
            var result = base.AddAutosizeToBounds(element, newBounds, originalBounds);

            var group = element as Group;
            if (group != null)
            {
                Point groupViewRelativePosition = ViewContextHelper.GetElementsRelativePosition((IVisualContext)_viewDesignerServices.ViewContext, group);
                result = result.Move(-(int)groupViewRelativePosition.X, -(int)groupViewRelativePosition.Y);  // we need to use the relative position of the parent group as snapping elements are absolutly positioned
            }

            var viewElement = element as ViewElement;
            if (viewElement != null && viewElement.ParentElement is Group)  
            {
                Point elementsRelativePosition = ViewContextHelper.GetElementsRelativePosition((IVisualContext)_viewDesignerServices.ViewContext, (Group)viewElement.ParentElement);
                result = result.Move((int) elementsRelativePosition.X, (int) elementsRelativePosition.Y);
            }


            return result;
        }

        /// <summary>
        /// Applies the opposite shifts to AddAutosizeToBounds, so running one after the other
        /// returns the same bounds: (+30,+10) for a group at (30,10).
        /// </summary>
        public override Bounds RemoveAutosizeFromBounds(DataObject element, Bounds bounds)
        {
            Bounds result = base.RemoveAutosizeFromBounds(element, bounds);

            var group = element as Group;
            if (group != null)
            {
                Point groupViewRelativePosition = ViewContextHelper.GetElementsRelativePosition((IVisualContext)_viewDesignerServices.ViewContext, group);
                result = result.Move((int)groupViewRelativePosition.X, (int)groupViewRelativePosition.Y); // we need to use the relative position of the parent group as snapping elements are absolutly positioned
            }

            var viewElement = element as ViewElement;
            if (viewElement != null && viewElement.ParentElement is Group)
            {
                Point elementsRelativePosition = ViewContextHelper.GetElementsRelativePosition((IVisualContext)_viewDesignerServices.ViewContext, (Group)viewElement.ParentElement);
                result = result.Move(-(int)elementsRelativePosition.X, -(int)elementsRelativePosition.Y);
            }

            return result;
        }

        /// <summary>
        /// Runs only when chromes are supported, the viewbox has a size and no template is being
        /// edited. It then builds a node with no visual for the current view's viewbox, measured by
        /// ViewboxBoundResolver and parented to the tree node of ModelTargetRoot. Each snap is told
        /// it visited that node.
        /// </summary>
        protected override void BeforeProcessingSnaps(Collection<ISnap> snaps)
        {
            Content content = Services.View.Content;
            if (Features.SupportsChromes())
            {
                if (content.Viewbox.Size.HasValue && !Services.TemplateEditorServices.IsEditingTemplate)
                {
                    var node = new DataObjectTreeNode(
                        null, Services.SceneEditorServices.CurrentView.Content.Viewbox,
                        new ViewboxBoundResolver(), Services.Tree.Find(Services.ModelTargetRoot));
                    for (int i = 0; i < snaps.Count; i++)
                    {
                        snaps[i].SiblingOrAncestorVisited(node);
                    }
                }
            }
        }

        /// <summary>
        /// Recurses to the root first, so every ancestor has already been rewritten when a node is
        /// handled. A node is replaced when its parent was replaced or when the parent counts as a
        /// scrollable container. In every other case the same node is returned. A scrollable
        /// container here is an IEditableContainer that is not a Group and is not under a fluid
        /// bootstrap layout.
        /// </summary>
        protected override DataObjectTreeNode GetNodeForSnaps(DataObjectTreeNode node)
        {
            if (node == null)
            {
                return null;
            }

            DataObjectTreeNode parent = GetNodeForSnaps(node.Parent);
            if (parent == null)
            {
                return node;
            }

            bool scrollableContainer =
                parent.Model is IEditableContainer && !(parent.Model is Group) &&
                        !BootstrapContainer.ParentHasFluidLayout(node.Model);
            var boundsResolver = scrollableContainer ? new ScrollableContainerBoundsResolver(parent.Model, Services) : node.BoundsCalculation;
            // A reference comparison. If the parent node was replaced, this node must be rebuilt
            // on the replacement so the chain stays consistent up to the root.
            if (parent != node.Parent)
            {
                return new DataObjectTreeNode(node.Visual, node.Model, boundsResolver, parent);
            }

            return scrollableContainer ? new DataObjectTreeNode(node.Visual, node.Model, boundsResolver, node.Parent) : node;
        }

        /// <summary>
        /// The checks run in order and the first match decides. A group that is not being snapped
        /// passes through to its children. A hidden control or a clipped node is ignored together
        /// with its subtree. Items and shared parts pass through. A model being moved passes
        /// through. A container's content passes through when the container's control nearly fills
        /// it. Everything else goes to the base class.
        /// </summary>
        protected override DataObjectTree.VisitingCriteria ConsiderModelForSnaps(DataObjectTreeNode node, HashSet<DataObject> snapModels)
        {
            if (node.Model is Group)
            {
                if (snapModels == null || !snapModels.Contains((DataObject) node.Model))
                {
                    return DataObjectTree.VisitingCriteria.IgnoreSelfAndVisitChildren;
                }
            }
            var control = node.Model as Control;
            if (control != null && !control.IsVisible)
            {
                return DataObjectTree.VisitingCriteria.Ignore;
            }

            if (_viewDesignerServices.TreeServices.IsBeingClipped(node))
            {
                return DataObjectTree.VisitingCriteria.Ignore;
            }

            if (node.Model is IItem || node.Model is ISharedPart)
            {
                return DataObjectTree.VisitingCriteria.IgnoreSelfAndVisitChildren;
            }

            // A node counts as moving when an IContentItem being snapped holds it as content, or
            // holds a container whose Control is this node.
            bool isModelBeingMoved = snapModels != null && snapModels.OfType<IContentItem>().Any(ci => ci.Content == (DataObject) node.Model || ci.Content is IContainer && ((IContainer)ci.Content).Control == (DataObject) node.Model);
            if (isModelBeingMoved)
            {
                return DataObjectTree.VisitingCriteria.IgnoreSelfAndVisitChildren;
            }

            if (node.Parent != null)
            {
                if (snapModels == null || !snapModels.Contains(node.Parent.Model))
                {
                    var parentContainer = node.Parent.Model as IContainer;
                    // A container that is its own Control is skipped, because its margins would
                    // all be zero.
                    if (parentContainer != null && parentContainer.Control != parentContainer)
                    {
                        Rect controlBounds = _viewDesignerServices.TreeServices.GetModelBounds(parentContainer.Control);
                        Rect modelBounds = _viewDesignerServices.TreeServices.GetModelBounds(parentContainer as DataObject);
                        // Left and top are edge differences, while right and bottom are half the
                        // size difference. Example: a model of 100x50 at (0,0) with a control of
                        // 96x48 at (2,1) gives the margin (2,1,2,1). Every side is under 4, so the
                        // node passes through to its children.
                        var margin = new Thickness(
                            controlBounds.Left - modelBounds.Left,
                            controlBounds.Top - modelBounds.Top,
                            (modelBounds.Width - controlBounds.Width)/2,
                            (modelBounds.Height - controlBounds.Height) / 2);
                        if (margin.Bottom < 4 && margin.Top < 4 && margin.Right < 4 && margin.Left < 4)
                        {
                            return DataObjectTree.VisitingCriteria.IgnoreSelfAndVisitChildren;
                        }
                    }
                }
            }
            
            return base.ConsiderModelForSnaps(node, snapModels);
        }

        /// <summary>
        /// True when any root container under edit wraps the given container.
        /// </summary>
        private bool IsContainerBeingEdit(DataObject container)
        {
            return Services.ContainerEditServices.RootContainers.Any(x => x.Container.Container == container);
        }

        #region Inner Classes    

        /// <summary>
        /// Reports a viewbox's offset and size, or an empty Rect for anything else. It reads
        /// Size.Value, so it needs a sized viewbox, and BeforeProcessingSnaps checks Size.HasValue
        /// before creating this node.
        /// </summary>
        private class ViewboxBoundResolver : IDataObjectBoundsResolver
        {
            public Rect GetBounds(DataObject element)
            {
                var viewbox = element as Viewbox;
                if ((element != null) && (viewbox != null))
                {
                    Position pos = viewbox.Offset;
                    return new Rect(pos.X, viewbox.Offset.Y, viewbox.Size.Value.Width, viewbox.Size.Value.Height);
                }

                return new Rect();
            }
        }

        /// <summary>
        /// Gives the visible content area of a scrollable container. The element argument is not
        /// used, so the result always describes the container passed in.
        /// </summary>
        private class ScrollableContainerBoundsResolver : IDataObjectBoundsResolver
        {
            private readonly DataObject _container;
            private readonly ViewDesignerServices _services;

            public ScrollableContainerBoundsResolver(DataObject container, ViewDesignerServices services)
            {
                _container = container;
                _services = services;
            }

            public Rect GetBounds(DataObject element)
            {
                 Rect bounds = _services.Tree.GetBounds(GetItemForBounds(_container as ViewElement));

                var padding = ContainerDesignMetadata.GetContentPadding(_container);
                // Scroll offsets are subtracted and padding is added. Bounds at x 100 with a
                // horizontal offset of 40 and left padding of 10 give x = 70.
                double x = bounds.Left - Viewbox.GetHorizontalOffset(_container) + padding.Left;
                double y = bounds.Top - Viewbox.GetVerticalOffset(_container) + padding.Top;
                double width = Viewbox.GetContentWidth(_container);
                double height = Viewbox.GetContentHeight(_container);
                // A NaN content width falls back to the bounds minus padding: 300 - 10 - 10 = 280.
                // Negative results are clamped to 0.
                width = System.Math.Max(0, double.IsNaN(width) ? bounds.Width - padding.Left - padding.Right : width);
                height = System.Math.Max(0, double.IsNaN(height) ? bounds.Height - padding.Top - padding.Bottom : height);
                return new Rect(x, y, width, height);
            }

            /// <summary>
            /// Items other than ListItem are measured through their parent element. All other
            /// elements are measured themselves.
            /// </summary>
            private DataObject GetItemForBounds(ViewElement element)
            {
                if (element is IItem && !(element is ListItem))
                {
                    return element.ParentElement;
                }

                return element;
            }
        }
        #endregion
    }
}
