/*
 * Root container for a ContainerListItem, whose description depends on the kind of list that holds
 * it.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices;
using Infragistics.Prototypes.IOS.Design.Editors;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.IOS.Model.Editors;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Editors;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class ContainerListItemRootContainer : ItemRootContainer
    {
        #region Constructor

        public ContainerListItemRootContainer(ContainerListItem item, ViewDesignerServices services)
            : base(item, services)
        {
        }

        #endregion // Constructor

        #region Properties

        public override string ContainerDescription 
        { 
            get
            {
                // Only SegmentedControlContent lists get the segmented-control text; any other
                // list gets the page-control text.
                return ((ContainerListItem)Item).ContainerList is SegmentedControlContent
                                ? SR.SegmentedControlContent
                                : SR.PageControlContent;
            }
        }

        #endregion // Properties
    }
}
