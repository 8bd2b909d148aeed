/*
 * Resolves the designer's selection, control design, interactive operation, snapping and helper
 * services lazily from ContainerServices. Each one is cached in its own field, so the container is
 * queried only when a property is first read. MainTool is left to derived classes.
 */
using Infragistics.Designers.Services;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>The design-time services of the designer: selection, control design and interactive operations.</summary>
    public abstract partial class DesignerServices
    {
        /// <summary>
        /// Each field stays null until its property is first read.
        /// </summary>
        private ExtendedSelectionServices _selectionServices;
        private ControlDesignServices _controlDesignServices;
        private InteractiveOperationsServices _interactiveOperationsServices;
        private InteractiveOperationSnapServices _interactiveOperationSnapServices;
        private InteractiveOperationHelper _interactiveOperationHelper;

        /// <summary>The tool that is active when no other tool is.</summary>
        public abstract MainTool MainTool { get; }

        /// <summary>
        /// The ?? assignment stores the resolved export on first read and returns the stored
        /// instance afterwards. A null result leaves the field null, so the container is asked
        /// again on the next read. The properties below follow the same pattern.
        /// </summary>
        public ExtendedSelectionServices SelectionServices { get { return _selectionServices ?? (_selectionServices = ContainerServices.GetExportedValue<ExtendedSelectionServices>()); } }
        public ControlDesignServices ControlDesignServices { get { return _controlDesignServices ?? (_controlDesignServices = ContainerServices.GetExportedValue<ControlDesignServices>()); } }
        public InteractiveOperationsServices InteractiveOperationsServices { get { return _interactiveOperationsServices ?? (_interactiveOperationsServices = ContainerServices.GetExportedValue<InteractiveOperationsServices>()); } }
        public InteractiveOperationSnapServices InteractiveOperationSnapServices { get { return _interactiveOperationSnapServices ?? (_interactiveOperationSnapServices = ContainerServices.GetExportedValue<InteractiveOperationSnapServices>()); } }
        public InteractiveOperationHelper InteractiveOperationHelper { get { return _interactiveOperationHelper ?? (_interactiveOperationHelper = ContainerServices.GetExportedValue<InteractiveOperationHelper>()); } }
    }
}
