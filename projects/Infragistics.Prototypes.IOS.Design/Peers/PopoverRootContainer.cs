using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;


namespace Infragistics.Prototypes.IOS.Design.Peers
{
    /// <summary>
    /// Root container used when editing a popover's contents. Only the description differs from the
    /// base.
    /// </summary>
    public class PopoverRootContainer : ContainerEditorRootContainer
    {
        public PopoverRootContainer(IEditableContainer container, ViewDesignerServices services)
            : base(container, services)
        {
        }

        /// <summary>
        /// Localized label that names this container.
        /// </summary>
        public override string ContainerDescription
        {
            get { return SR.Popover; }
        }
    }
}
