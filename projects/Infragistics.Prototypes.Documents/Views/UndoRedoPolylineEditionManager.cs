/*
 * Adds polyline control-point selection to undo/redo. The state it captures is the list of
 * selected control-point indices on the provider's active adorner, and restoring a state selects
 * those indices again in order. The static Register builds a manager and calls the base Register,
 * so callers never keep an instance of their own.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Documents.Views.Services.Notices;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Documents.Views {
    public class UndoRedoPolylineEditionManager : UndoRedoStateManager<IEnumerable<int>> {
        private readonly Adorners.PolylineEditionAdornerProvider _adornerProvider;

        public UndoRedoPolylineEditionManager(DesignerServices services, Adorners.PolylineEditionAdornerProvider polylineAdornerProvider)
            : base(services) {
            _adornerProvider = polylineAdornerProvider;
        }

        public static void Register(DesignerServices services, Adorners.PolylineEditionAdornerProvider polylineAdornerProvider) {
            new UndoRedoPolylineEditionManager(services, polylineAdornerProvider).Register();
        }

        protected override IEnumerable<int> GetState() {
            if (_adornerProvider.ActiveAdorner != null) {
                // ToList copies the indices into a snapshot, so later selection changes do not
                // alter a state that has already been stored.
                return _adornerProvider.ActiveAdorner.SelectedControlPoints.ToList();
            }

            // With no active adorner the captured state is the single index -1, not an empty list.
            return new List<int> { -1 };
        }

        protected override void SetState(IEnumerable<int> state) {
            if (_adornerProvider.ActiveAdorner != null) {
                var first = true;
                foreach (var index in state) {
                    // The first index replaces the selection (multiple is false) and each later
                    // index is added to it. For state [2, 5], point 2 is selected alone and then 5
                    // joins it. If no adorner is active when the state is restored, nothing
                    // happens.
                    _adornerProvider.ActiveAdorner.SelectControlPoint(index, multiple: !first);
                    first = false;
                }
            }
        }
    }
}
