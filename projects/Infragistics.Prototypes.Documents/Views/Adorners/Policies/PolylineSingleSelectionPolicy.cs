/*
 * Chooses the Polyline that single-selection adorners act on. It returns a value only when the
 * enabled flag is on, exactly one item is selected, and that item is a Polyline that IsEnabled
 * accepts and that was not just created. Enable, Disable, ActivateOnItem and DeactivateItem all
 * call UpdateActiveItem, which recomputes the choice through GetSelected.
 */
using System.Linq;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions.Collections;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Designers;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class PolylineSingleSelectionPolicy : SingleSelectionPolicy<Polyline>
    {
        private bool _enabled = true;

        public PolylineSingleSelectionPolicy(DesignerServices services)
            : base(services)
        {
        }

        /// <summary>
        /// This is protected so that subclasses overriding GetSelected, such as
        /// RotateAdornerPolicy, can check the same flag.
        /// </summary>
        protected bool Enabled
        {
            get
            {
                return _enabled;
            }
        }

        public void ActivateOnItem(DataObject obj)
        {
            UpdateActiveItem();
        }

        public void DeactivateItem(DataObject obj)
        {
            UpdateActiveItem();
        }

        public void Enable()
        {
            _enabled = true;
            UpdateActiveItem();
        }

        public void Disable()
        {
            _enabled = false;
            UpdateActiveItem();
        }

        protected override Polyline GetSelected()
        {
            if (Services.SelectionServices.Selection.Count == 1 && _enabled)
            {
                var polyLine = Services.SelectionServices.Selection.First() as Polyline;

                // A failed cast, a polyline IsEnabled rejects and a just-created polyline all give
                // null.
                if (polyLine == null || !IsEnabled(polyLine) || IsJustCreated(polyLine))
                {
                    return null;
                }

                return polyLine;
            }

            return null;
        }

        private bool IsJustCreated(Polyline polyLine)
        {
            // A polyline counts as just created when it is a creation-tool shape whose first
            // segment ends exactly at its start point (zero distance); this needs at least one
            // segment.
            return polyLine.Type == ShapeType.CreationTool &&
                   Polyline.Distance(polyLine.StartPoint, polyLine.Segments[0].EndPoint) == 0;
        }
    }
}
