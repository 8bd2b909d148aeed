/*
 * Specializes the interactive-operation helper for view designers. A model counts as having its
 * parent in the operation when the tree helper finds any of its ancestors in the participant set.
 * Element creation has two special cases before it falls back to the base. A lone polyline gets a
 * PolylineElement that moves by shifting its initial bounds. A multi-item operation in which any
 * participant sits directly in a Column gets plain elements that are added to the composite, with
 * proportional resizing taken from control metadata.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;

namespace Infragistics.Prototypes.Documents.Views.Tasks {
    public class ViewInteractiveOperationHelper: InteractiveOperationHelper {
        public ViewInteractiveOperationHelper(ViewDesignerServices services) : base(services) {
        }
        protected internal override bool ParentParticipatesInOperation(DataObject model, ISet<DataObject> participantElements) {
            return ((ViewDesignerServices)Services).TreeHelper.IsAncestorIncludedInSet(model, participantElements);
        }

        protected override InteractiveOperationElement CreateElement(DataObject model, DesignerServices services, InteractiveOperationHelper interactiveOperationHelper, ICollection<DataObject> participantElements, InteractiveOperationCompositeElement composite) {
            if (participantElements.Count == 1) {
                var polyline = model as Polyline;
                if (polyline != null) {
                    return new PolylineElement(polyline, services, interactiveOperationHelper, participantElements);
                }
                
            }

            if (participantElements.Count > 1) {
                // The test runs over all participants, so if even one sits in a Column, every
                // model in the operation takes this path.
                if (participantElements.OfType<ViewElement>().Any(pe => pe.ParentElement is Column)) {
                    var metadata = services.ControlDesignServices.GetMetadata(model);
                    // Proportional resizing is on only when the control has metadata whose
                    // ResizeKeepsProportions is set; it is off when there is no metadata.
                    var element = new InteractiveOperationElement(model, services, interactiveOperationHelper, participantElements, metadata != null && metadata.ResizeKeepsProportions);
                    composite.Elements.Add(element);
                    return element;

                }
            }

            return base.CreateElement(model, services, interactiveOperationHelper, participantElements, composite);
        }

        #region Nested classes
        private class PolylineElement : InteractiveOperationElement {
            public PolylineElement(DataObject model, DesignerServices services, InteractiveOperationHelper helper, ICollection<DataObject> participantElements)
                : base(model, services, helper, participantElements) {
            }

            /// <summary>
            /// Moves by offsetting the starting bounds by the helper's drag deltas while keeping
            /// the size. For example, initial left 10 and top 20 with Dx 5 and Dy -3 give left 15
            /// and top 17, with width and height unchanged.
            /// </summary>
            public sealed override void Move() {
                // When moving is not allowed, the bounds are left untouched.
                if (!CanMove())
                    return;

                SetResizedBounds(InitialBounds,
                                 InitialBounds.Left + Helper.Dx, InitialBounds.Top + Helper.Dy,
                                 InitialBounds.Width, InitialBounds.Height, true);
            }
        }
        #endregion //Nested classes
    }
}
