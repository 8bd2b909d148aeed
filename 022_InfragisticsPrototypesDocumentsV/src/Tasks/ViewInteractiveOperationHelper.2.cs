/*
 * Adapts the shared interactive-operation helper to the view designer. Ancestry is checked through
 * the view tree helper. A polyline that is the only participant in an operation gets its own
 * element, whose move only translates its bounds.
 */
using System.Collections.Generic;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    public class ViewInteractiveOperationHelper : InteractiveOperationHelper
    {
        public ViewInteractiveOperationHelper(ViewDesignerServices services) : base(services)
        {
        }

        protected override bool ParentParticipatesInOperation(DataObject model, ISet<DataObject> participantElements)
        {
            // A model counts as covered by a parent when any of its ancestors in the view tree is
            // among the participants.
            return ((ViewDesignerServices)Services).TreeHelper.IsAncestorIncludedInSet(model, participantElements);
        }

        protected override InteractiveOperationElement CreateElement(DataObject model, DesignerServices services, InteractiveOperationHelper interactiveOperationHelper, ICollection<DataObject> participantElements, InteractiveOperationCompositeElement composite)
        {
            var polyline = model as Polyline;
            // Only a polyline that is the single participant gets a PolylineElement; a polyline
            // moved together with other elements falls through to the base element.
            if (polyline != null && participantElements.Count == 1)
            {
                return new PolylineElement(polyline, services, interactiveOperationHelper, participantElements);
            }

            return base.CreateElement(model, services, interactiveOperationHelper, participantElements, composite);
        }

        private class PolylineElement : InteractiveOperationElement
        {
            public PolylineElement(DataObject model, DesignerServices services, InteractiveOperationHelper helper, ICollection<DataObject> participantElements) : base(model, services, helper, participantElements, false, null)
            {
            }

            public sealed override void Move()
            {
                if (!this.CanMove())
                {
                    return;
                }

                // Shifts the initial bounds by the helper's offset and keeps the size; for
                // example, left 10 and top 20 with Dx 5 and Dy -3 give left 15 and top 17 at the
                // same width and height.
                this.SetResizedBounds(InitialBounds, InitialBounds.Left + Helper.Dx, InitialBounds.Top + Helper.Dy, InitialBounds.Width, InitialBounds.Height, true);
            }
        }
    }
}
