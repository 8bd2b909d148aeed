/*
 * Moves the selection from a control to its nearest selectable ancestor and returns focus to the
 * design surface.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class TreeSelectionServices
    {
        private readonly ViewDesignerServices _services;

        public TreeSelectionServices(ViewDesignerServices services)
        {
            _services = services;
        }

        /// <summary>
        /// Walks up through ParentElement. Parents that are not Controls fail IsSelectable and are
        /// skipped. The first match becomes the only selection and true is returned; false means no
        /// such ancestor exists and the selection is unchanged.
        /// </summary>
        public bool SelectParent(Control control)
        {
            for (var parent = control.ParentElement; parent != null; parent = parent.ParentElement)
            {
                var parentControl = parent as Control;
                if (IsSelectable(parentControl))
                {
                    _services.SelectionServices.SelectOnly((DataObject)parent);
                    _services.Surface.FocusDesignSurface();
                    return true;
                }
            }

            return false;
        }

        bool IsSelectable(Control control)
        {
            // Layers and controls without a parent are never selected by this walk.
            return control != null &&
                   !(control is Layer) &&
                   control.ParentElement != null;
        }
    }
}
