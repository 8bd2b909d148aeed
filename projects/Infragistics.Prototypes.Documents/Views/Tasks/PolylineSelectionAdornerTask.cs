/*
 * Lets the user put a line or polyline shape into edit mode by double-clicking it or by pressing
 * Enter while it is the only selected item. Both inputs are subscribed and activated in the
 * constructor, so the handlers are live as soon as the task exists. Each handler finds its target
 * and checks that it is a Polyline whose Type is Line or Polyline. ActivateEdition then turns on
 * the polyline edition adorner policy for that item and turns off explicit selection for it.
 */
using System.Linq;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;

namespace Infragistics.Prototypes.Documents.Views.Tasks {
    public class PolylineSelectionAdornerTask : BaseTask {
        private readonly ViewDesignerServices _services;

        public PolylineSelectionAdornerTask(DesignerServices services, PolylineSelectionAdorner adorner) {
            // The cast requires the supplied services to actually be ViewDesignerServices; any
            // other DesignerServices instance throws here.
            _services = (ViewDesignerServices) services;

            SubscribeAndActivate(DoubleClickInput, OnDoubleClick);
            SubscribeAndActivate(EnterKeyDownInput, OnEnter);
        }

        private void OnEnter(object sender, ExecutedToolEventArgs e) {
            DataObject item = _services.SelectionServices.Selection.First();
            var polyline = item as Polyline;
            // Only a lone selected polyline is edited; with two or more selected items nothing
            // happens, even if the first one is a polyline.
            if (_services.SelectionServices.Selection.Count == 1 && polyline != null) {
                if (polyline.Type == ShapeType.Line || polyline.Type == ShapeType.Polyline) {
                    ActivateEdition((Polyline) item);
                }
                
            }
        }

        private void OnDoubleClick(object sender, ExecutedToolEventArgs e) {
            // For a double-click, the parameter carries the model item under the gesture, so the
            // clicked shape is edited whether or not it is selected.
            var tool = (GestureData) e.Parameter;
            var polyline = tool.ModelItem as Polyline;
            if (polyline != null) {
                if (polyline.Type == ShapeType.Line || polyline.Type == ShapeType.Polyline) {
                    
                    ActivateEdition((Polyline)tool.ModelItem);
                }
                
            }
        }

        /// <summary>
        /// Both policies are fetched from the container on every call rather than held in fields.
        /// Edition is activated on the item first, then explicit selection is removed from that
        /// same item.
        /// </summary>
        private void ActivateEdition(Polyline polyline) {
            _services.ContainerServices.GetExportedValue<PolylineEditionAdornerPolicy>().
                      ActivateOnItem(polyline);

            _services.ContainerServices.GetExportedValue<ExplicitSelectionPolicy>().
                      DeactivateItem(polyline);
        }
    }
}
