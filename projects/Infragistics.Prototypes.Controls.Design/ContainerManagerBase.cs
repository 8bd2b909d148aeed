/*
 * Base for design-time managers of a container model, leaving drag-and-drop decisions to
 * subclasses through overloads that take the dragged items' combined bounds. The public overloads
 * without bounds compute that rectangle from each item's design bounds and forward to the abstract
 * ones. Insert reparents a Control model into this container at a given index or at the end. It
 * can also move the model's bounds by the offset between the old and new container visuals.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Design {
    public abstract class ContainerManagerBase<TContainer> : IContainerManager, IDesignPeer where TContainer : DataObject, IContainer {
        private readonly IDesignManagerHelper _helper;
        private readonly TContainer _control;


        protected ContainerManagerBase(TContainer control, IDesignManagerHelper helper) {
            _control = control;
            _helper = helper;
        }

        #region ICanDropItems

        public abstract bool ShouldDragOut(Rect itemsBounds);
        public abstract bool CanDrop(IEnumerable<DataObject> item, Rect itemsBounds);
        public abstract IEnumerable<DataObject> Drop(IEnumerable<DataObject> item, Rect itemsBounds, Point mousePosition);
        public abstract bool DragOver(IEnumerable<DataObject> item, Rect itemsBounds, Point mousePosition);
        public abstract void DragOut();

        #endregion ICanDropItems

        #region IContainerManager, later form (the items' bounds are the union of their design bounds)

        public IContainer Container {
            get { return _control; }
        }

        public virtual bool DragOutEnabledOnClickDrag {
            get { return true; }
        }

        public bool DragEnabledForImmediateChildren {
            get { return false; }
        }

        /// <summary>
        /// Each of these three overloads recomputes the union of the items' bounds and forwards to
        /// the matching abstract overload.
        /// </summary>
        public bool CanDrop(IEnumerable<DataObject> items) {
            return CanDrop(items, ItemsBounds(items));
        }

        public IEnumerable<DataObject> Drop(IEnumerable<DataObject> items, Point mousePosition) {
            return Drop(items, ItemsBounds(items), mousePosition);
        }

        public bool DragOver(IEnumerable<DataObject> items, Point mousePosition) {
            return DragOver(items, ItemsBounds(items), mousePosition);
        }

        public virtual void DraggingOver(Point mousePosition) {
        }

        /// <summary>
        /// Adapts the single-item Insert to the interface's sequence result: null becomes an empty
        /// array, and anything else a one-element array.
        /// </summary>
        IEnumerable<DataObject> IContainerManager.Insert(DataObject element, IContainer defaultContainer, bool translate, int? index) {
            var inserted = Insert(element, defaultContainer, translate, index);
            return inserted == null ? new DataObject[0] : new[] { inserted };
        }

        /// <summary>
        /// Starts from Rect.Empty, which Union replaces with the first rectangle, so an empty
        /// sequence gives Rect.Empty. Example: (0,0,10,10) and (20,5,10,10) unite to (0,0,30,15).
        /// </summary>
        private Rect ItemsBounds(IEnumerable<DataObject> items) {
            var bounds = Rect.Empty;
            foreach (var item in items) {
                bounds.Union(Helper.GetBounds(item));
            }
            return bounds;
        }

        #endregion

        #region ContainerManager

        /// <summary>
        /// Items that are not Control models are left where they are and null is returned. The
        /// source container is captured before the item is removed from it, so the translation
        /// below can still use it; a null index appends at the end.
        /// </summary>
        public virtual DataObject Insert(DataObject item, IContainer defaultContainer, bool translate, int? index) {
            Control control;
            var visible = (control = item as Control) != null;            

            if (visible) {
                var container = control.ParentContainer ?? defaultContainer;

                if (control.ParentContainer != null) {
                    control.ParentContainer.Children.Remove(control);
                }

                Control.Children.Insert(index != null ? index.Value : Control.Children.Count, item);

                // Translation is skipped when the source container and this one refer to the same
                // Control.
                if (translate && container.Control != Control.Control) {
                    AdjustChildBounds(control, container.Control, Control.Control);
                }
            }

            return control;
        }

        public object State { get; set; }

        #endregion ContainerManager

        public virtual void Activate() {
        }

        public virtual void Deactivate() {
        }

        /// <summary>
        /// The offset handed to Move is truncated by the int casts, so an offset of (50.7, 30)
        /// becomes (50, 30).
        /// </summary>
        private void AdjustChildBounds(Control model, Control currentParent, Control newParent) {
            var moveBy = CalculateRelativePositionVector(currentParent, newParent);
            var bounds = model.GetBounds();
            bounds = bounds.Move((int)moveBy.X, (int)moveBy.Y);

            model.SetBounds(bounds);
        }

        /// <summary>
        /// Maps the origin of the current container's visual into the target container's visual,
        /// giving where the old coordinate origin lies in the new one.
        /// </summary>
        private Point CalculateRelativePositionVector(Control currentContainer, Control targetContainer) {
            var source = Helper.ToVisual(currentContainer);
            var transform = source.TransformToVisual(Helper.ToVisual(targetContainer));
            return transform.Transform(new Point(0, 0));
        }

        DataObject IDesignPeer.Control {
            get { return _control; }
        }

        public TContainer Control {
            get { return _control; }
        }

        #region IContainerManager Members

        public virtual bool EnableSnapping {
            get {
                return true;
            }
        }

        #endregion

        protected IDesignManagerHelper Helper {
            get { return _helper; }
        }
    }
}
