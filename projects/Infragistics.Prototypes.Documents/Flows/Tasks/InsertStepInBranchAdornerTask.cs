/*
 * Forwards hold-move mouse positions, converted to model-view canvas coordinates, to an
 * insert-in-branch adorner. The adorner under the pointer gets the position when there is one;
 * otherwise the adorner passed to the constructor gets it. When neither exists the move is
 * ignored.
 */
using Infragistics.Designers.Tools;
using Infragistics.Prototypes.Documents.Flows.Adorners;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents.Flows.Tasks {
    public class InsertStepInBranchAdornerTask : BaseTask {
        private readonly FlowDesignerServices _services;
        private readonly InsertInBranchAdorner _adorner;

        /// <summary>
        /// The adorner is optional and defaults to null, in which case only adorners hit by the
        /// pointer receive moves.
        /// </summary>
        public InsertStepInBranchAdornerTask(FlowDesignerServices services, InsertInBranchAdorner adorner = null) {
            _services = services;
            _adorner = adorner;
            SubscribeAndActivate(HoldMoveInput, OnMouseMove);
        }

        private void OnMouseMove(object sender, ExecutedToolEventArgs args) {
            var gesture = (Designers.Input.GestureData)args.Parameter;
            var mouseGesture = (Designers.Input.MouseGesture)gesture.InputGesture;
            var mousePoint = _services.LayerServices.InputToModelViewCanvasTransformation.Transform(mouseGesture.MousePosition);
            var mouseOverAdorner = gesture.GetHitAdorner<InsertInBranchAdorner>();
            // A hit adorner takes priority over the one fixed at construction.
            if (mouseOverAdorner != null) {
                mouseOverAdorner.ProcessMouseMove(mousePoint);
            } else {
                if (_adorner != null) {
                    _adorner.ProcessMouseMove(mousePoint);
                }
            }
        }
    }
}
