using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	/// <summary>
	/// Manages the snapping to affix objects when dragging.
	/// </summary>
	public class ViewSnapServices : SnapServices
	{
        private readonly ViewDesignerServices _viewDesignerServices;

        /// <summary>
        /// Initializes a new instance of the <see cref="SnapServices"/> class.
        /// </summary>
        public ViewSnapServices(DesignerServices services)
			: base(services)
		{
            // This is null when services is not a ViewDesignerServices, and every member that
            // reads it would then throw.
            _viewDesignerServices = services as ViewDesignerServices;
		}

        /// <summary>
        /// Gets the designer services.
        /// </summary>
        /// <value>The services.</value>
        public ViewDesignerServices Services
        {
            get { return _viewDesignerServices; }
        }

        /// <summary>
        /// Overrides the to offset bounds.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="newBounds">The new bounds.</param>
        /// <param name="originalBounds">The original bounds.</param>
        /// <returns></returns>
        public override Bounds AddAutosizeToBounds(DataObject element, Bounds newBounds, Bounds originalBounds)
        {
            var res = base.AddAutosizeToBounds(element, newBounds, originalBounds);
            if (element is Group)
            {
                // For a group, the shift by the relative bounds of its elements is undone, the
                // reverse of the parent-group shift below. RemoveAutosizeFromBounds applies the
                // opposite moves, so a change to one offset must be mirrored in the other method.
                var offset = _viewDesignerServices.GroupingServices.GetElementsRelativeBounds((Group)element);
                res = res.Move(-offset.Left, -offset.Top);
            }

            //We need the bounds of the element, so if the element is an item 
            //inside a group we need the group bounds too.
            var adHocElement = element as ViewElement;
            if (adHocElement != null && adHocElement.ParentElement is Group)
            {
                var offset = _viewDesignerServices.GroupingServices.GetElementsRelativeBounds((Group)adHocElement.ParentElement);
                res = res.Move(offset.Left, offset.Top);
            }
           
            return res;
        }

        /// <summary>
        /// Reverses AddAutosizeToBounds: the base result is moved by the group offset, then the
        /// parent-group offset is taken back out. A round trip through both methods returns the
        /// same bounds only while the two stay symmetric.
        /// </summary>
        public override Bounds RemoveAutosizeFromBounds(DataObject element, Bounds bounds)
        {
            var res = base.RemoveAutosizeFromBounds(element, bounds);
            if (element is Group)
            {
                var offset = _viewDesignerServices.GroupingServices.GetElementsRelativeBounds((Group)element);
                res = res.Move(offset.Left, offset.Top);
            }

            var adHocElement = element as ViewElement;
            if (adHocElement != null && adHocElement.ParentElement is Group)
            {
                var offset = _viewDesignerServices.GroupingServices.GetElementsRelativeBounds((Group)adHocElement.ParentElement);
                res = res.Move(-offset.Left, -offset.Top);
            }

            return res;
        }

        /// <summary>
        /// Runs before snaps are processed, and gives each snap the viewbox as an extra
        /// sibling-or-ancestor node so the screen frame can act as a snap target. Nothing is added
        /// unless chromes are supported, the viewbox has a size and no template is being edited.
        /// </summary>
        protected override void BeforeProcessingSnaps(System.Collections.ObjectModel.Collection<ISnap> snaps)
        {
            Content content = this.Services.View.Content;

            // add the viewbox as a snap target, if we have one and we're not editing a template.
            if (Activation.Features.SupportsChromes())
            {
                if (content.Viewbox.Size.HasValue && !this.Services.TemplateEditorServices.IsEditingTemplate)
                {
                    // The node's bounds come from ViewboxBoundResolver, and its parent is the tree
                    // node of the model root.
                    var viewBoxNode = new DataObjectTreeNode(null, this.Services.SceneEditorServices.CurrentView.Content.Viewbox,
                        new ViewboxBoundResolver(), this.Services.Tree.Find(this.Services.ModelRoot));

                    for (int i = 0; i < snaps.Count; i++)
                    {
                        snaps[i].SiblingOrAncestorVisited(viewBoxNode);
                    }
                }
            }
        }

        /// <summary>
        /// Decides how the tree walk treats a model when collecting snap targets. A hidden control
        /// is ignored, so it never takes part in snapping.
        /// </summary>
        protected override DataObjectTree.VisitingCriteria ConsiderModelForSnaps(DataObject model, HashSet<DataObject> snapModels)
        {
            if (model is Group)
            {
                //Visit child items only if the group is in snapModels.
                //This ensures that the tiles inside a group will not be
                //added to both the top-level grid and the group's grid.
                if (snapModels == null || !snapModels.Contains(model))
                {
                    // A group missing from snapModels, or any group when snapModels is null, gets
                    // RecurseAndDescend instead of the base decision.
                    return DataObjectTree.VisitingCriteria.RecurseAndDescend;
                }
            }

            if (model is Control)
            {
                var ctrl = (Control)model;
                if (!ctrl.IsVisible)
                {
                    return DataObjectTree.VisitingCriteria.Ignore;
                }
            }

            // Every IItem gets RecurseAndDescend, even inside a group listed in snapModels, so the
            // base rule never applies to items.
            if (model is IItem)
            {
                //this will avoid adding a specific tile to both its group's grid and the top grid.
                return DataObjectTree.VisitingCriteria.RecurseAndDescend;
            }

            return base.ConsiderModelForSnaps(model, snapModels);
        }

        class ViewboxBoundResolver : IDataObjectBoundsResolver
        {
            public Rect GetBounds(Infragistics.Models.Data.DataObject element)
            {
                Viewbox vb = element as Viewbox;
                if (vb != null)
                {
                    Position p = vb.Offset;
                    // Size.Value throws if the viewbox has no size. BeforeProcessingSnaps only
                    // builds this node once Size.HasValue is true.
                    return new Rect(p.X, vb.Offset.Y, vb.Size.Value.Width, vb.Size.Value.Height);
                }
                
                // Anything other than a Viewbox gets an empty rect.
                return new Rect();
            }
        }
    }
}
