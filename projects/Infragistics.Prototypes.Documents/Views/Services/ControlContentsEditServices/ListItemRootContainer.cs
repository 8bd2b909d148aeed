/*
 * Edit-mode root for one item of a repeating list, shown in the breadcrumb with a double-click
 * tooltip. Its editing object is expected to be a ListItem whose content is a shared part holding
 * a ListItemContent, and edit mode is switched on the list, the item and that content. Elements
 * can be added only if they were added in the current key frame, and none can be removed.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices
{
    public class ListItemRootContainer : ContainerEditorRootContainer
    {
        private readonly ViewDesignerServices _services;

        public ListItemRootContainer(IEditableContainer container, ViewDesignerServices services)
            : base(container, services)
        {
            _services = services;
        }

        public override string ContainerDescription
        {
            get { return SR.RepeaterItem; }
        }

        public override string SelectionTooltip
        {
            get { return SR.DoubleClickToEditItem; }
        }

        public override bool DisplaysInBreadcrumb
        {
            get { return true; }
        }

        public override bool ShowDefaultContainerNotice
        {
            get { return false; }
        }

        /// <summary>
        /// A hard cast that throws if the editing object is another type. A null editing object
        /// yields null, which SetEditMode checks for.
        /// </summary>
        private ListItem ListItem { get { return (ListItem)EditingObject; } }
        private List List { get { var listItem = EditingObject as ListItem; return listItem == null ? null : listItem.List; } }

        /// <summary>
        /// Returns null unless the item's content is a SharedPart whose Instance is a
        /// ListItemContent.
        /// </summary>
        private ListItemContent ListItemContent
        {
            get
            {
                var listItem = EditingObject as ListItem;
                if (listItem != null)
                {
                    var sharedPart = listItem.Content as SharedPart;
                    if (sharedPart != null)
                    {
                        return sharedPart.Instance as ListItemContent;
                    }
                }
                return null;
            }
        }

        public override bool CanAddElement(ViewElement elementToAdd)
        {
            //Only allow to add elements to the content that was added as part of this key frame. 
            return _services.SceneEditorServices.WasAddedInCurrentKeyFrame(elementToAdd);
        }

        public override bool CanRemoveElement(ViewElement elementToRemove)
        {
            return false;
        }

        protected override ViewElement GetElementForZOrderArrange()
        {
            // Null when the editing object is not a ListItem.
            return List;
        }

        /// <summary>
        /// Each of the three parts is switched only when it resolves, so a partly built item does
        /// not throw here.
        /// </summary>
        protected override void SetEditMode(bool editMode)
        {
            if (List != null)
            {
                ContainerDesignMetadata.SetEditMode(List, editMode);
            }

            if (ListItem != null)
            {
                ContainerDesignMetadata.SetEditMode(ListItem, editMode);
            }

            if (ListItemContent != null)
            {
                ContainerDesignMetadata.SetEditMode(ListItemContent, editMode);
            }
        }
    }
}
