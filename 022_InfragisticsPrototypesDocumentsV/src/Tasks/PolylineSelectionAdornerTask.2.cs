/*
 * Switches a selected line or protractor segment polyline from ordinary selection into its editing
 * adorner when the user double-clicks it or presses Enter. Both handlers accept only Polyline
 * models of type LineSegment or ProtractorSegment and pass them to ActivateEdition.
 * ActivateEdition turns the editing policy on for the item and the explicit selection policy off.
 */
using System;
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

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    using System.Linq;

    public class PolylineSelectionAdornerTask : BaseTask
    {
        private readonly ViewDesignerServices _services;

        public PolylineSelectionAdornerTask(DesignerServices services, PolylineSelectionAdorner adorner)
        {
            // The cast requires the services passed in to be ViewDesignerServices, because both
            // handlers reach SelectionServices and ContainerServices through it.
            _services = (ViewDesignerServices)services;

            SubscribeAndActivate(DoubleClickInput, OnDoubleClick, false);
            SubscribeAndActivate(EnterKeyDownInput, OnEnter, false);
        }
        private void OnEnter(object sender, ExecutedToolEventArgs e)
        {
            DataObject selectedModelElement = _services.SelectionServices.Selection.First() as DataObject;
            Polyline polyline = selectedModelElement as Polyline;
            // Enter only acts when exactly one item is selected; with several items selected
            // nothing is edited.
            if (_services.SelectionServices.Selection.Count == 1 &&
                polyline != null)
            {
                if (polyline.Type == ShapeType.LineSegment ||
                    polyline.Type == ShapeType.ProtractorSegment)
                {
                    ActivateEdition((Polyline)selectedModelElement);
                }
            }
        }

        private void OnDoubleClick(object sender, ExecutedToolEventArgs e)
        {
            // Double-click acts on the model item under the gesture rather than on the current
            // selection, so Parameter must carry GestureData.
            var gestureData = (GestureData)e.Parameter;
            Polyline polyline = gestureData.ModelItem as Polyline;

            if (polyline != null)
            {
                if (polyline.Type == ShapeType.LineSegment ||
                    polyline.Type == ShapeType.ProtractorSegment)
                {
                    ActivateEdition((Polyline)gestureData.ModelItem);
                }
            }
        }

        private void ActivateEdition(Polyline polyline)
        {
            // Editing is turned on for the polyline first, and then the explicit selection policy
            // releases the same item.
            _services.ContainerServices.GetExportedValue<PolylineEditionAdornerPolicy>().ActivateOnItem(polyline);
            _services.ContainerServices.GetExportedValue<ExplicitSelectionPolicy>().DeactivateItem(polyline);
        }
    }
}
