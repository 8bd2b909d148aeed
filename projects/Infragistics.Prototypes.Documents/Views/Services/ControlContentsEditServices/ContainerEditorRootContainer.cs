/*
 * Edits the content of an IEditableContainer in place. Container returns the editable content and
 * EditingObject returns the container's owner. Initialize raises the element from
 * GetElementForZOrderArrange above its siblings, and Dispose resets it to 0. Subclasses override
 * GetElementForZOrderArrange to choose which element is raised.
 */
namespace Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices
{
    using System;
    using System.Linq;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Interactions;

    /// <summary>
    /// Represents the state of editing a container part which is a <see cref="IEditableContainer"/> element.
    /// </summary>
    public class ContainerEditorRootContainer : RootContainer
    {
        /// <summary>
        /// Ceiling for the z-indexes assigned while editing. Every assigned value stays below it.
        /// </summary>
        private const int TopZIndex = 32767;

        private readonly IEditableContainer _container;

        public ContainerEditorRootContainer(IEditableContainer container, ViewDesignerServices services)
            : base(services)
        {
            this._container = container;
        }

        public override IContainer Container
        {
            get { return this._container.EditableContent; }
        }

        public override ViewElement EditingObject
        {
            get { return this._container.Owner; }
        }

        public override void Initialize(KeyFrame originalKeyFrame, ContainerEditSource editSource)
        {
            base.Initialize(originalKeyFrame, editSource);
            this.MoveContainerVisualToTop();
        }

        public override void Dispose(ContainerEditSource editSource)
        {
            base.Dispose(editSource);
            this.RestoreContainerVisualPosition();
        }

        protected override void SetEditMode(bool editMode)
        {
            ContainerDesignMetadata.SetEditMode(this.EditingObject, editMode);
        }
        
        protected virtual ViewElement GetElementForZOrderArrange()
        {
            return this._container.Owner;
        }

        /// <summary>
        /// Changes the Z-order of the container or constituent parts, so their visual appear above all the other elements.
        /// </summary>
        private void MoveContainerVisualToTop()
        {
            var elementForSetting = this.GetElementForZOrderArrange();
            IContainer parentContainer = elementForSetting.ParentElement as IContainer;
            // Without an IContainer parent there are no sibling indexes to order by, so nothing is
            // raised.
            if (parentContainer == null)
            {
                return;
            }

            ICompositeControlPart compositePartElement = elementForSetting as ICompositeControlPart;
            if (compositePartElement != null)
            {
                int count = compositePartElement.CompositeParts.Count();
                // Parts are ordered by their index in the parent's children and given rising
                // z-indexes that keep that order. With 3 parts they get 32764, 32765 and 32766. A
                // part not among the children has index -1 and sorts first.
                foreach (var part in compositePartElement.CompositeParts.OrderBy(p1 => parentContainer.Children.IndexOf(p1)))
                {
                    DesignMetadata.SetZIndex(part, TopZIndex - count);
                    count--;
                }
            }
            else
            {
                // A single element gets the same top value that the last composite part would get.
                DesignMetadata.SetZIndex(elementForSetting, TopZIndex - 1);
            }
        }

        /// <summary>
        /// Restores the Z-order of the container or constituent parts. 
        /// Lets the previous design component that would be me, take care of assigning the correct value.
        /// </summary>
        private void RestoreContainerVisualPosition()
        {
            var elementForSetting = this.GetElementForZOrderArrange();
            if (elementForSetting == null)
            {
                return;
            }
            ICompositeControlPart compositePartElement = elementForSetting as ICompositeControlPart;
            if (compositePartElement != null)
            {
                foreach (var part in compositePartElement.CompositeParts)
                {
                    // Every part goes back to 0, whatever value it held before editing.
                    DesignMetadata.SetZIndex(part, 0);
                }
            }
            else
            {
                DesignMetadata.SetZIndex(elementForSetting, 0);
            }
        }
    }
}
